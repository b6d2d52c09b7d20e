using System;

namespace Apex.SceneGraph.Core
{
    /// <summary>
    /// Represents a container for attribute nodes.
    /// </summary>
    /// <remarks>
    /// <para>There is only one node of a given attribute in the set.</para>
    /// </remarks>
    [Serializable]
    public class AttributeSet : GroupNode
    {
        public AttributeSet()
        {
        }

        /// <summary>
        /// Used in draw list minimization and aggregate copy.
        /// </summary>
        public AttributeSet( AttributeSet source ) : base( source )
        {
        }

        /// <summary>
        /// Get or set a drawing attribute by its type.
        /// </summary>
        public DrawingAttribute this[Type index]
        {
            get { return GetAttr( index ); }
            set
            {
                if( value != null && value.GetType() != index )
                    throw new ArgumentException( "Drawing attribute value type does not match index type." );

                if( value != null )
                    Add( value );
                else
                    Remove( index );
            }
        }

        /// <summary>
        /// Adds an attribute to the style.
        /// </summary>
        /// <param name="a">Attribute to copy into the style.</param>
        /// <remarks>
        /// <para>To work with an instance directly rather than by reference,
        /// do not call this method until all attribute settings are complete.</para>
        /// </remarks>
        public void Add( DrawingAttribute a )
        {
            SetAttr( a );
        }

        /// <summary>
        /// Adds the contents of an attributeset to this one.
        /// </summary>
        /// <param name="attributeSet">
        /// Attributes to be copied into this set.
        /// </param>
        public AttributeSet AddSet( AttributeSet attributeSet )
        {
            foreach( Node n in attributeSet )
                Add( n as DrawingAttribute );

            return this;
        }

#region old

        /// <summary>
        /// Removes an attribute from the style.
        /// </summary>
        /// <param name="attrType">
        /// The attribute to remove 
        /// which must be a derived type of 
        /// <see cref="DrawingAttribute"/>.
        /// </param>
        public void Remove( Type attrType )
        {
            if( attrType == null )
                throw new ArgumentNullException( "attrType" );
            
            if( ! attrType.IsSubclassOf( typeof( DrawingAttribute ) ) )
                throw new ArgumentException( "Only drawing attributes can be removed.", "attrType" );

            RemoveAttr( attrType );
        }

        private DrawingAttribute GetAttr( Type t )
        {
            if( t == null )
                throw new ArgumentNullException();

            if( ! t.IsSubclassOf( typeof( DrawingAttribute ) ) )
                throw new ArgumentException( "Index must be a drawing attribute.", "index" );

            int i = FindNodeType( t );

            if( i == -1 )
                return null;

            return this[i] as DrawingAttribute;
        }
        
        private void SetAttr( DrawingAttribute a )
        {
            if( a == null )
                return;
            
            int i = FindNodeType( a.GetType() );
            
            if( i == -1 )
            {
                base.Add( a );
                return;
            }

            this[i] = a;
        }

        private void RemoveAttr( Type t )
        {
            int i = FindNodeType( t );

            if( i != -1 )
                RemoveAt( i );
        }

#endregion old

#region new

        private int FindNodeType( Type t )
        {
            int i = 0;
            foreach( Node n in this )
            {
                if( n.GetType() == t )
                    return i;
                i++;
            }

            return -1;
        }

#endregion new

    }
}
