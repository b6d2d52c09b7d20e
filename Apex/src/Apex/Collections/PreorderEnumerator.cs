using System;
using System.Collections;

namespace Apex.Collections {
	#region Traverser

	/// <summary>
	/// Provides basic traversal behavior.
	/// </summary>
	public abstract class Traverser: IList, IEnumerator {
		protected Traverser(object root) {
			m_Root = root;
			m_Path = new ArrayList();
			this.Reset();
		}

		#region IList Members

		int IList.Add(object value) {
			throw new NotSupportedException();
		}

		void IList.Clear() { }

		/// <summary>
		/// Gets the path.
		/// </summary>
		public IList CurrentPath => this;

		/// <summary>
		/// Gets the depth of the enumerator along the path.
		/// </summary>
		public int Depth => m_CurrentCount - 1;

		/// <summary>
		/// Gets the root (or initial) object.
		/// </summary>
		public object Root => m_Root;

		/// <summary>
		/// Gets the current item in the enumeration.
		/// </summary>
		public object Current => (m_CurrentCount < 1) ? throw new InvalidOperationException("Enumerator is either positioned before first element or after the last one.") : ((IEnumerator)m_Path[m_CurrentCount - 1]).Current;

		/// <summary>
		/// Resets the enumerator to the state it was in at initialization.
		/// </summary>
		public virtual void Reset() {
			this.m_Path.Clear();
			this.MarkCurrent();
			if(this.Root != null) {
				this.Push((new object[]{this.Root}).GetEnumerator());
			}
		}

		public bool Contains(object value) {
			return this.IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of an object along the current path.
		/// </summary>
		public int IndexOf(object value) {
			int i = m_CurrentCount - 1;
			for(; i >= 0; i--) {
				if(((IEnumerator)m_Path[i]).Current == value) {
					i = m_CurrentCount - i - 1;
					break;
				}
			}
			return i;
		}

		void IList.Insert(int index, object value) { }

		bool IList.IsFixedSize => false;

		bool IList.IsReadOnly => true;

		void IList.Remove(object value) { }

		void IList.RemoveAt(int index) { }

		public object this[int index] {
			get {
				return ((IEnumerator)m_Path[m_CurrentCount - index - 1]).Current;
			}
			set{}
		}

		#endregion

		#region ICollection Members

		/// <summary>
		/// Copies the current path into an array.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			int i = 0, j = index;
			while(i < m_CurrentCount) {
				array.SetValue(this[i], j);
				i++;
				j++;
			}
		}

		/// <summary>
		/// Gets the current path length.
		/// </summary>
		public int Count => m_CurrentCount;

		bool ICollection.IsSynchronized => m_Path.IsSynchronized;

		object ICollection.SyncRoot => m_Path.SyncRoot;

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return this;
		}

		#endregion

		#region IEnumerator Members

		public abstract bool MoveNext();

		#endregion

		protected readonly ArrayList m_Path;
		int m_CurrentCount;

		/// <summary>
		/// Gets the children enumerator of an enumerated object.
		/// </summary>
		/// <param name="item">The object from which to get the children to enumerate.</param>
		protected IEnumerator GetChildEnumerator(object item) {
			if(item == EmptyCollection.Enumerator || item == null) {
				return null;
			}
			var enumerable = item as IEnumerable;
			if(enumerable != null) {
				 return enumerable.GetEnumerator();
			}
			return null;
		}

		/// <summary>
		/// Marks the current path.
		/// </summary>
		protected void MarkCurrent() {
			this.m_CurrentCount = m_Path.Count;
		}

		/// <summary>
		/// Pops a pushed enumerator off the path stack.
		/// </summary>
		protected object Pop() {
			int i = this.m_Path.Count - 1;
			object item = m_Path[i];
			m_Path.RemoveAt(i);
			return item;
		}

		/// <summary>
		/// Pops to the marked current item.
		/// </summary>
		protected void PopToCurrent() {
			if(m_Path.Count > m_CurrentCount) {
				this.m_Path.RemoveRange(m_CurrentCount, m_Path.Count - m_CurrentCount);
			}
		}
		
		/// <summary>
		/// Pushes an enumerator onto the path stack.
		/// </summary>
		protected void Push(object enumerator) {
			m_Path.Add(enumerator);
		}

		private readonly object m_Root;
	}
	#endregion

	#region PreorderEnumerator
	public class PreorderEnumerator: Traverser {
		public PreorderEnumerator(object root): base(root) { }

		public override bool MoveNext() {
			bool found = false;
			IEnumerator enumerator = null;
			while(!found && m_Path.Count > 0) {
				enumerator = (IEnumerator)this.Pop();
				found = enumerator.MoveNext();
			}
			if(found) {
				this.Push(enumerator);
				this.MarkCurrent();
				IEnumerator children = GetChildEnumerator(enumerator.Current);
				if(children != null) {
					this.Push(children);
				}
			} else {
				this.MarkCurrent();
			}
			return found;
		}

		/// <summary>
		/// Move up to the parent of the current item.
		/// </summary>
		/// <returns>Returns false if at the root.</returns>
		public bool MoveUp() {
			if(this.Depth < 0 || m_Path.Count == 0) {
				return false;
			}
			this.PopToCurrent();
			this.Pop();
			return this.MoveNext();
		}

		/// <summary>
		/// Skip the children of the current item.
		/// </summary>
		public void SkipChildren() {
			this.PopToCurrent();
		}
	}
	#endregion
}
