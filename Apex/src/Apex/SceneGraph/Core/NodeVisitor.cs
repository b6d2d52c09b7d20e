using TelleZo;

namespace Apex.SceneGraph.Core
{
    /// <summary>
    /// Defines a dispatcher for the visitor pattern, without a dispatching operator.
    /// </summary>
	public abstract class NodeVisitor    
    {
        /// <summary>
        /// Visits a scene node.
        /// </summary>
        /// <param name="node">The node instance being visited.</param>
        /// <remarks>
        /// <para><strong>NodeVisitor</strong> base class performs no action.</para>
        /// </remarks>
        public virtual void VisitNode( Node node )
        { 
        }
        
        /// <summary>
        /// Visits a geometry node.
        /// </summary>
        /// <param name="geometry">The geometry node being visited.</param>
        public virtual void VisitGeometry( GeometryNode geometry )
        { 
        }
        
        /// <summary>
        /// Visits a HatchColor geometry attribute node.
        /// </summary>
        /// <param name="hatchColor">The geometry attribute node being visited.</param>
        public virtual void VisitHatchColor( HatchColor hatchColor )
        { 
        }

        /// <summary>
        /// Visits a HatchPattern geometry attribute node.
        /// </summary>
        /// <param name="hatchPattern">The geometry attribute node being visited.</param>
        public virtual void VisitHatchPattern( HatchPattern hatchPattern )
        { 
        }

        /// <summary>
        /// Visits a FillColor geometry attribute node.
        /// </summary>
        /// <param name="fillColor">The geometry attribute node being visited.</param>
        public virtual void VisitFillColor( FillColor fillColor ) 
        { 
        }

        /// <summary>
        /// Visits a FillOpacity geometry attribute node.
        /// </summary>
        /// <param name="fillOpacity">The geometry attribute node being visited.</param>
        public virtual void VisitFillOpacity( FillOpacity fillOpacity ) 
        { 
        }

        /// <summary>
        /// Visits a StrokeColor geometry attribute node.
        /// </summary>
        /// <param name="strokeColor">The geometry attribute node being visited.</param>
        public virtual void VisitStrokeColor( StrokeColor strokeColor )
        { 
        }

        /// <summary>
        /// Visits a StrokeOpacity geometry attribute node.
        /// </summary>
        /// <param name="strokeOpacity">The geometry attribute node being visited.</param>
        public virtual void VisitStrokeOpacity( StrokeOpacity strokeOpacity ) 
        { 
        }

        /// <summary>
        /// Visits a StrokePattern geometry attribute node.
        /// </summary>
        /// <param name="strokePattern">The geometry attribute node being visited.</param>
        public virtual void VisitStrokePattern( StrokePattern strokePattern ) 
        { 
        }

        /// <summary>
        /// Visits a StrokeWidth geometry attribute node.
        /// </summary>
        /// <param name="strokeWidth">The geometry attribute node being visited.</param>
        public virtual void VisitStrokeWidth( StrokeWidth strokeWidth ) 
        { 
        }

        /// <summary>
        /// Visits a StrokeLineJoin geometry attribute node.
        /// </summary>
        /// <param name="strokeJoin">The geometry attribute node being visited.</param>
        public virtual void VisitStrokeJoin( StrokeLineJoin strokeJoin ) 
        { 
        }

        /// <summary>
        /// Visits a TextAlignment geometry attribute node.
        /// </summary>
        /// <param name="textAlignment">The geometry attribute node being visited.</param>
        public virtual void VisitTextAlignment( TextAlignment textAlignment ) 
        { 
        }

        /// <summary>
        /// Visits a TextOrientation geometry attribute node.
        /// </summary>
        /// <param name="textOrientation">The geometry attribute node being visited.</param>
        public virtual void VisitTextOrientation( TextOrientation textOrientation ) 
        { 
        }

        /// <summary>
        /// Visits a TextFont geometry attribute node.
        /// </summary>
        /// <param name="textFont">The geometry attribute node being visited.</param>
        public virtual void VisitTextFont( TextFont textFont ) 
        { 
        }

        /// <summary>
        /// Visits a Visibility geometry attribute node.
        /// </summary>
        /// <param name="visibility">The geometry attribute node being visited.</param>
        /// <remarks>
        /// <para><strong>NodeVisitor</strong> base class performs no action.</para>
        /// </remarks>
        public virtual void VisitVisibility( Visibility visibility ) 
        { 
        }

        /// <summary>
        /// Visits a CAD Entity node.
        /// </summary>
        /// <param name="entity">The Entity node instance being visited.</param>
        /// <remarks>
        /// <para><strong>NodeVisitor</strong> base class performs no action.</para>
        /// </remarks>
        public virtual void VisitEntity( TelleZo.Entity entity )
        { 
        }

        /// <summary>
        /// Visits a CAD InsertEntity node.
        /// </summary>
        /// <param name="entity">The node instance being visited.</param>
        public virtual void VisitInsertEntity( TelleZo.InsertEntity entity )
        { 
        }

        /// <summary>
        /// Visits a CAD LinearDimension node.
        /// </summary>
        /// <param name="dim">The node instance being visited.</param>
        public virtual void VisitLinearDimension( TelleZo.LinearDimension dim )
        { 
            VisitEntity( dim );
        }
	}
}
