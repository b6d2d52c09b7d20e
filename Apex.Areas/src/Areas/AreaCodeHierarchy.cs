/*
 * Makes an area code a node in a tree. Each AreaCodeHierarchy holds its child codes in an
 * AreaCodeCollection. It exposes them through the non-generic IList members, which cast incoming
 * objects to AreaCode and pass them on to that collection.
 */
using System.Xml.Serialization;
using Apex.SceneGraph;
using Apex.Collections;
using TelleZo;
using Apex.CF;

namespace Apex.Areas
{
	public class AreaCodeHierarchy : AreaCode, IList
	{
		/// <summary>
		/// Both constructors create this, so Count, SubAreaCodes and the IList members never see
		/// null.
		/// </summary>
		private AreaCodeCollection m_subareas;

		#region IList Members

		object IList.this[int index]
		{
			get { return this.m_subareas[index]; }
			// The cast throws InvalidCastException for a non-null value that is not an AreaCode,
			// before the collection is touched.
			set { this.m_subareas[index] = (AreaCode) value; }
		}

		void IList.Remove(object value)
		{
			m_subareas.Remove((AreaCode) value);
		}

		void IList.RemoveAt(int index)
		{
			m_subareas.RemoveAt(index);
		}

		int IList.Add(object value)
		{
			return m_subareas.Add((AreaCode) value);
		}

		void IList.Insert(int index, object value)
		{
			m_subareas.Insert(index, (AreaCode) value);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this.m_subareas.GetEnumerator();
		}

		#endregion

		public int Count
		{
			get { return this.m_subareas.Count; }
		}

		public AreaCodeHierarchy()
		{
			m_subareas = new AreaCodeCollection();
		}

		public AreaCodeHierarchy(string Code) : base(Code)
		{
			m_subareas = new AreaCodeCollection();
		}

		public AreaCodeCollection SubAreaCodes
		{
			get { return m_subareas; }
		}
	}
}
