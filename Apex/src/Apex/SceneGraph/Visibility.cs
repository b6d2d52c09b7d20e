/*
 * Offers the only two Visibility instances, read as a bool through an explicit cast, and routes
 * visitors to VisitVisibility.
 */
using System;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
    /// <summary>
    /// Shows or hides the nodes it applies to.
    /// </summary>
    [Serializable]
    public sealed class Visibility : DrawingAttribute
    {
        public static readonly Visibility True = new Visibility( true );

        public static readonly Visibility False = new Visibility( false );

        public static Visibility Default
        {
            get { return True; }
        }

        /// <summary>
        /// Private, so True and False are the only instances and can be compared by reference.
        /// </summary>
        private Visibility( bool value )
        {
            m_Value = value;
        }

        private readonly bool m_Value;

        /// <summary>
        /// A null argument throws NullReferenceException, since the field is read directly.
        /// </summary>
        public static explicit operator bool( Visibility visibility )
        {
            return visibility.m_Value;
        }

        public override void Accept( NodeVisitor nodeVisitor )
        {
            nodeVisitor.VisitVisibility( this );
        }
    }
}
