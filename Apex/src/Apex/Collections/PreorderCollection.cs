using System.Collections;

namespace Apex.Collections {
	/// <summary>
	/// Provides a preorder enumeration of a tree.
	/// </summary>
	/// <remarks>
	/// Ensure that the tree does not contain cycles before using this enumeration!
	/// </remarks>
	public class PreorderCollection: IEnumerable {
		public PreorderCollection(object root) {
			m_Root = root;
		}

		#region IEnumerable Members

		public PreorderEnumerator GetEnumerator() {
			return new PreorderEnumerator(m_Root);
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}

		#endregion

		readonly object m_Root;
	}
}
