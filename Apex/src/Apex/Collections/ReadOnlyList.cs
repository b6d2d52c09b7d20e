using System;
using System.Collections;

namespace Apex.Collections {
	/// <summary>
	/// Provides a list which can neither be modified nor supports sorting.
	/// </summary>
	[Serializable]
	public class ReadOnlyList: IList {
		private readonly ArrayList m_InnerList;

		protected ReadOnlyList() {
			this.m_InnerList = new ArrayList();
		}

		public ReadOnlyList(ICollection c) {
			this.m_InnerList = new ArrayList(c);
		}

		/// <summary>
		/// Gets the internal list for efficient modification.
		/// </summary>
		protected ArrayList InnerList => m_InnerList;

		// IEnumerable Members

		public virtual IEnumerator GetEnumerator() {
			return m_InnerList.GetEnumerator();
		}

		// ICollection Members

		/// <summary>
		/// Copies entries to another array.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			m_InnerList.CopyTo(array, index);
		}
        
		/// <summary>
		/// Gets the number of elements actually contained in the ReadOnlyList.
		/// </summary>
		public virtual int Count => m_InnerList.Count;

		bool ICollection.IsSynchronized => m_InnerList.IsSynchronized;

		object ICollection.SyncRoot => m_InnerList.SyncRoot;

		// IList Members

		// Addition not supported.
		int IList.Add(object o) => throw new NotSupportedException();

		// Clear not supported.
		void IList.Clear() { }

		// Determines whether an element is in the list.
		bool IList.Contains(object o) {
			return m_InnerList.Contains(o);
		}

		// Determines the index of a specific item in the list.
		int IList.IndexOf(object o) {
			return m_InnerList.IndexOf(o);
		}

		// Insertion not supported.
		void IList.Insert(int index, object o) { }

		// Determines whether the list has a fixed size.
		public virtual bool IsFixedSize => false;

		// Determines whether the list is read-only.
		bool IList.IsReadOnly => true;

		// Element access.
		object IList.this[int index] {
			get {
				return m_InnerList[index];
			}
			set{}
		}
        
		// Removal not supported.
		void IList.Remove(object o) { }

		// Removal not supported.
		void IList.RemoveAt(int index) { }
	}
}
