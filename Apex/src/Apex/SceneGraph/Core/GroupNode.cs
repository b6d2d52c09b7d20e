using System;

namespace Apex.SceneGraph.Core
{
    /// <summary>
    /// Represents a collection of nodes in no particulat order.
    /// </summary>
    [Serializable]
	public abstract class GroupNode : CompositeNode
	{
        /// <summary>
        /// Initializes an instance of the node.
        /// </summary>
		protected GroupNode()
		{
		    m_Name = String.Empty;
		}

	    protected GroupNode( int capacity ) : base( capacity )
        {
            m_Name = String.Empty;
        }

        /// <summary>
        /// Copy-constructs an instance of the node.
        /// </summary>
        /// <param name="source">A copy of the group node specified.</param>
		protected GroupNode( GroupNode source ) : base( source )
		{
		    m_Name = source.m_Name;
		}

		/// <summary>
		/// Gets or sets the group name identifier.
		/// </summary>
		/// <value>Any string. <strong>String.Empty</strong> is the default.</value>
		public override string Name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>
		/// Duplictates the instance values from the source node.
		/// </summary>
		/// <param name="source">The source node to duplicate from.</param>
		/// <remarks>
		/// <para>After this method returns the instance has the same name and child nodes.</para>
		/// </remarks>
		public override void Copy( Node source )
		{
			if( this != source )
			{
				GroupNode gn = (GroupNode) source;
				m_Name = gn.m_Name;
				CopyChildNodes( gn );
			}
		}

		private string m_Name;     // Identifies many things, i.e all block names, etc.

	}
}
