/*
 * Base scene-graph node with no children. Its collection members report empty, throw
 * NotSupportedException or do nothing, and subclasses override them. All nodes share one static
 * NodeChanged event, raised with the changed node or another sender as the source.
 */
using System;
using System.Collections;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph {
	/// <summary>
	/// Provides a base node.
	/// </summary>
	[Serializable]
	public class Node: IEnumerable, ICloneable {
		public static readonly Node Empty = new Node();

		#region Construction

		protected Node() { }

		#endregion

		#region Node Collection Support

		public virtual string Name {
			get { return this.GetType().ToString(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// No index is valid, since Count is 0.
		/// </summary>
		public virtual Node this[int index] {
			get { throw new ArgumentOutOfRangeException(); }
			set { throw new NotSupportedException(); }
		}

		public virtual int Count => 0;

		public virtual IEnumerator GetEnumerator() {
			return Apex.Collections.EmptyCollection.Enumerator;
		}

		public virtual bool Contains(Node n) {
			return false;
		}

		public virtual int IndexOf(Node n) {
			return -1;
		}

		public virtual int Add(Node n) {
			throw new NotSupportedException();
		}

		public virtual void Insert(int index, Node n) {
			throw new NotSupportedException();
		}

		public virtual void RemoveAt(int index) {
			throw new NotSupportedException();
		}

		public virtual void Remove(Node n) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Clear does nothing instead of throwing, so clearing an empty node succeeds.
		/// </summary>
		public virtual void Clear() { }

		#endregion

		#region ICloneable Members

		public virtual void Copy(Node source) {
			throw new NotSupportedException();
		}

		public virtual object Clone() {
			// Returns this instance itself, so clones of a stateless node, including Empty, are
			// shared.
			return this;
		}

		#endregion

		#region Visitor Enabling

		public virtual void Accept(NodeVisitor nodeVisitor) {
			nodeVisitor.VisitNode(this);
		}

		#endregion

		#region Change Handling

		internal static event EventHandler NodeChanged;

		protected virtual void OnChanged() {
			Node.NodeChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Lets other types raise the shared event with any sender, including the null that the
		/// geometry code passes.
		/// </summary>
		internal static void OnChanged(object node) {
			Node.NodeChanged?.Invoke(node, EventArgs.Empty);
		}

		#endregion
	}
}
