using System;
using System.Collections;

namespace Apex.Collections {
	/// <summary>
	/// A simple set in which an object may only be included once.
	/// </summary>
	[Serializable]
	public class Set: ICollection, IEnumerable {
		#region Construction

		protected Set() {
			m_HashSet = new Hashtable();
		}

		protected Set(ICollection elements) {
			m_HashSet = new Hashtable(elements.Count);
			AddRange(elements);
		}

		#endregion

		#region ICollection Implementation

		/// <summary>
		/// Copies the set to an array.
		/// </summary>
		/// <param name="array">The array to be populated.</param>
		/// <param name="index">The start index in the array.</param>
		public void CopyTo(Array array, int index) {
			m_HashSet.Keys.CopyTo(array, index);
		}

		/// <summary>
		/// Gets the number of elements contained in the ICollection.
		/// </summary>
		public int Count => m_HashSet.Count;

		/// <summary>
		/// Gets an IEnumerator that enumerates the ICollection.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return ((IEnumerable)m_HashSet.Keys).GetEnumerator();
		}

		/// <summary>
		/// Gets a value indicating whether access to the ICollection is synchronized (thread-safe).
		/// </summary>
		public bool IsSynchronized => false;

		/// <summary>
		/// Gets an object that can be used to synchronize access to the ICollection.
		/// </summary>
		public object SyncRoot => m_HashSet.SyncRoot;

		#endregion

		public bool Contains(object element) {
			return m_HashSet.ContainsKey(element);
		}

		protected virtual void Add(object element) {
			m_HashSet[element] = null;
		}

		public void AddRange(ICollection elements) {
			foreach(object item in elements) {
				this.Add(item);
			}
		}

		private readonly Hashtable m_HashSet;
	}
}
