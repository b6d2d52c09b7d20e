/*
 * Vertex collection backed by an ArrayList, kept in insertion order with duplicates allowed.
 * Count, enumeration and copying go straight to the inner list, and its vertex set is a VertexSet
 * built from the list.
 */
using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// ArrayList of vertices. No particular characteristics are enforced.
	/// </summary>
	internal class VertexList : Geometry, IVertexCollection
	{
		protected readonly ArrayList InnerList;

		public static readonly VertexList EmptySet = new VertexList();

		public VertexList()
		{
			this.InnerList = new ArrayList();
		}

		public VertexList(ICollection vertices)
		{
			this.InnerList = new ArrayList(vertices);
		}

		#region Geometry Overrides

		public override bool IsSimple
		{
			// Reading IsSimple on a plain list throws NotSupportedException.
			get { throw new NotSupportedException(); }
		}

		public override IVertexCollection VertexSet
		{
			// Builds a new set from the current contents on each read.
			get { return new VertexSet(this); }
		}

		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get { return this.InnerList.IsSynchronized; }
		}

		public int Count
		{
			get { return this.InnerList.Count; }
		}

		public object SyncRoot
		{
			get { return this.InnerList.SyncRoot;}
		}

		public void CopyTo(Array array, int index)
		{
			this.InnerList.CopyTo(array, index);
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return this.InnerList.GetEnumerator();
		}

		#endregion

		#region IVertexCollection Members
		public void Add(IVertex vertex)
		{
			// Nulls are refused here; AddRange adds the given collection's items as they come.
			if (vertex == null)
				throw new ArgumentNullException("vertex");

			this.InnerList.Add(vertex);
		}

		public void AddRange(IVertexCollection vertices)
		{
			this.InnerList.AddRange(vertices);
		}

		public IVertex this[int index]
		{
			// Casts on read; an index outside 0..Count-1 throws from the ArrayList.
			get { return (IVertex) this.InnerList[index]; }
		}
		#endregion
	}
}
