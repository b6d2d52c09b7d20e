using System;
using System.Collections;

namespace Apex.SceneGraph.Core
{
    /// <summary>
    /// Represents a node with an ordered list of child nodes.
    /// </summary>
    /// <remarks>
    /// <para>A node may be the child of several composites (attributes are shared), so no parent is kept.</para>
    /// </remarks>
    [Serializable]
    public abstract class CompositeNode : Node
    {
        private readonly ArrayList m_Children;

        protected CompositeNode() : this( 0 )
        {
        }

        protected CompositeNode( int capacity )
        {
            m_Children = new ArrayList( capacity );
        }

        /// <summary>
        /// Copy-constructs the node with clones of the source child nodes.
        /// </summary>
        protected CompositeNode( CompositeNode source ) : this( source.Count )
        {
            foreach( Node n in source )
                m_Children.Add( n.Clone() );
        }

        public override Node this[int index]
        {
            get { return (Node) m_Children[index]; }
            set
            {
                OnValidateChild( value );
                m_Children[index] = value;
                OnChanged();
            }
        }

        public override int Count => m_Children.Count;

        public override IEnumerator GetEnumerator()
        {
            return m_Children.GetEnumerator();
        }

        public override bool Contains( Node n )
        {
            return m_Children.Contains( n );
        }

        public override int IndexOf( Node n )
        {
            return m_Children.IndexOf( n );
        }

        public override int Add( Node n )
        {
            OnValidateChild( n );
            int index = m_Children.Add( n );
            OnChanged();
            return index;
        }

        public override void Insert( int index, Node n )
        {
            OnValidateChild( n );
            m_Children.Insert( index, n );
            OnChanged();
        }

        public override void RemoveAt( int index )
        {
            m_Children.RemoveAt( index );
            OnChanged();
        }

        public override void Remove( Node n )
        {
            int index = m_Children.IndexOf( n );
            if( index != -1 )
                RemoveAt( index );
        }

        public override void Clear()
        {
            m_Children.Clear();
            OnChanged();
        }

        /// <summary>
        /// Validates a node before it becomes a child; throws if it cannot be one.
        /// </summary>
        protected virtual void OnValidateChild( Node child )
        {
            if( child == null )
                throw new ArgumentNullException( "child" );
        }

        /// <summary>
        /// Replaces the child nodes by clones of the source child nodes.
        /// </summary>
        protected void CopyChildNodes( CompositeNode source )
        {
            m_Children.Clear();
            foreach( Node n in source )
                m_Children.Add( n.Clone() );
            OnChanged();
        }
    }
}
