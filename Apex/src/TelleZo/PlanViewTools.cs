using System;
using System.Collections;
using System.Drawing;

using Apex.Render;
using Apex.SceneGraph;
using Apex.Collections;

namespace TelleZo
{
    /// <summary>
    /// Provides methods to access or adjust tool interfaces of a <see cref="PlanView"/>.
    /// </summary>
    public sealed class PlanViewTools
    {
        internal PlanViewTools( PlanView planView )
        {
            m_PlanView = planView;
        }

        /// <summary>
        /// Causes the drawing to fit into or zoom to the workspace area available 
        /// with an optional margin scale.
        /// </summary>
        /// <param name="fitConstraints">The drawing bounds interpretation and 
        /// the change vertically and or horizontally of zoom and location. 
        /// </param>
        /// <param name="viewMargin">
        /// <para>Value is relative to zero, which is absolute fit: limit edges 
        /// of the drawing extent to the workspace edges.  A value of one adds 
        /// two times the smallest horizontal or vertical drawing size around the
        /// drawing (in addition to the zoom 1x border).
        /// </para>
        /// <para>The workspace is the bounds of the current view client area, 
        /// which persists the aspect ratio through all resizes (maximize, restore, 
        /// drag).  The drawing bounds are based on the modelspace knowledge of 
        /// extents.  Floating selections are not used to define bounds unless 
        /// default interpretation flag is changed for a local overload.
        /// </para>
        /// </param>
        public void FitDrawing( FitConstraint fitConstraints, float viewMargin )
        {
            if( m_PlanView.m_CADGraphics.FitScene( m_PlanView.Scene, fitConstraints, viewMargin ) )
            {
                m_PlanView.Invalidate();
                m_PlanView.OnWorldViewChanged();
            }
        }

        /// <summary>
        /// Centers the objects in the view after resetting to zoom state to initial (1x).
        /// </summary>
        public void Center()
        {
            FitDrawing( FitConstraint.CenterInView, 0.0F );
        }

        /// <summary>
        /// Gets the closest nearest member of the snap subset that is further from the reference point than zero distance.
        /// </summary>
        /// <param name="fromPoint">The reference point to search for a new item further from the initial value.</param>
        /// <param name="toNearest">The eligable geometry in the Snap class to check for a possible result.</param>
        /// <returns>The nearest snap point, or the reference point if there is none.</returns>
        public Point2D Jump( Point2D fromPoint, Snap toNearest )
        {
            // Act as iterator for object array:

            Point2D nearest = fromPoint;

            double mindist = Double.PositiveInfinity;

            foreach( object obj in GetSnaps( toNearest ) )
            {
                // A segment offers its point nearest the reference point, a guide point its location.

                Point2D snap;

                if( obj is LineSegment )
                    snap = ((LineSegment) obj).NearestPoint( fromPoint );
                else if( obj is GuidePoint )
                    snap = ((GuidePoint) obj).Point;
                else
                    snap = (Point2D) obj;

                double testdist = fromPoint.DistanceSquared( snap );

                if( testdist < mindist && testdist > 0.0 )
                {
                    nearest = snap;
                    mindist = testdist;
                }

            }

            return nearest;
        }

        /// <summary>
        /// Gets the closest nearest member of the snap subset in a direction that is further from the reference point than zero distance.
        /// </summary>
        /// <param name="fromPoint">The reference point to search for a new item further from the initial value.</param>
        /// <param name="direction">The direction of eligable points relative to the current point.</param>
        /// <param name="toNearest">The eligable geometry in the Snap class to check for a possible result.</param>
        /// <returns>The nearest snap point in the direction, or the reference point if there is none.</returns>
        /// <remarks>The pop principle determines the range of the cast to Top, Left, Right, or Bottom of the current position.</remarks>
        public Point2D Pop( Point2D fromPoint, Angle direction, Snap toNearest )
        {
            Point2D nearest = fromPoint;

            double mindist = Double.PositiveInfinity;

            // For the direction chosen and the snap types eligable (via collection search):

            int dir = Convert.ToInt32( Angle.ToArcDeg( direction ) );

            foreach( object obj in GetSnaps( toNearest ) )
            {
                Point2D pop = fromPoint;
                LineSegment ls = obj as LineSegment;

                if( ls == null )
                {
                    // Else, type doesn't matter, its location does:

                    Point2D p = ( obj is GuidePoint ) ? ((GuidePoint) obj).Point : (Point2D) obj;
                    switch( dir )
                    {
                    case 000:
                    {
                        if( p.X <= fromPoint.X )
                            continue;
                        
                        pop = new Point2D( p.X, fromPoint.Y );
                        break;
                    }
                    case 090:
                    {
                        if( p.Y <= fromPoint.Y )
                            continue;
                        
                        pop = new Point2D( fromPoint.X, p.Y );
                        break;
                    }
                    case 180:
                    {
                        if( p.X > fromPoint.X )
                            continue;
                        
                        pop = new Point2D( p.X, fromPoint.Y );
                        break;
                    }
                    case 270:
                    {
                        if( p.Y > fromPoint.Y )
                            continue;
                        
                        pop = new Point2D( fromPoint.X, p.Y );
                        break;
                    }
                    default:
                        continue;
                    }

                }
                else
                {
                    double x1, y1, x2, y2;

                    ls.GetExtent( out x1, out y1, out x2, out y2 );
                    
                    double x = fromPoint.X;
                    double y = fromPoint.Y;

                    switch( dir )
                    {
                    case 000:
                    {
                        if( x >= x2 || y < y1 || y > y2 || y1 == y2 )
                            continue;

                        pop = ls.V1.Position.InterpolateX( ls.V2.Position, fromPoint.Y );
                        
                        if( pop.X <= fromPoint.X )
                            continue;

                        break;
                    }
                    case 090:
                    {
                        if( y >= y2 || x < x1 || x > x2 || x1 == x2 )
                            continue;

                        pop = ls.V1.Position.InterpolateY( ls.V2.Position, fromPoint.X );

                        if( pop.Y <= fromPoint.Y )
                            continue;
                        
                        break;
                    }
                    case 180:
                    {
                        if( x <= x1 || y < y1 || y > y2 || y1 == y2 )
                            continue;
                        
                        pop = ls.V1.Position.InterpolateX( ls.V2.Position, fromPoint.Y );

                        if( pop.X >= fromPoint.X )
                            continue;
                        
                        break;
                    }
                    case 270:
                    {
                        if( y <= y1 || x < x1 || x > x2 || x1 == x2 )
                            continue;
                        
                        pop = ls.V1.Position.InterpolateY( ls.V2.Position, fromPoint.X );
                        
                        if( pop.Y >= fromPoint.Y )
                            continue;

                        break;
                    }
                    default:
                        continue;
                    }
                }

                double d = fromPoint.DistanceSquared( pop );
                if( d < mindist && d > 0.0 )
                {
                    nearest = pop;
                    mindist = d;
                }
            }

            return nearest;
        }

        private object[] GetSnaps( Snap snap )
        {
            if( snap == 0 || m_PlanView.Scene == null )
                return new object[0];
            
            System.Collections.Hashtable ht = new System.Collections.Hashtable();

            Apex.Collections.PreorderEnumerator preorder = new Apex.Collections.PreorderEnumerator( m_PlanView.Scene );
            
            while( preorder.MoveNext() )
            {
                Entity element = (Entity) preorder.Current;

                // Inserts are skipped together with their children.

                if( element as InsertEntity != null )
                {
                    preorder.SkipChildren(); 
                    continue;
                }

                Apex.Collections.PreorderEnumerator geo = new Apex.Collections.PreorderEnumerator( element.Geometry );
                
                while( geo.MoveNext() )
                {
                    LineSegment ls = geo.Current as LineSegment;

                    if( ls != null )
                    {
                        if( ( snap & Snap.Segment ) != 0 )
                            ht[ls] = null;

                        if( ( snap & Snap.Endpoint ) != 0 )
                        {
                            ht[ls.V1.Position] = null;
                            ht[ls.V2.Position] = null;
                        }

                        if( ( snap & Snap.Midpoint ) != 0 )
                            ht[ls.Interpolate( 0.5 )] = null;

                        if( ( snap & Snap.Guideline ) != 0 )
                        {
                            ht[new GuidePoint( ls.V1.Position )] = null;
                            ht[new GuidePoint( ls.V2.Position )] = null;
                        }

                        geo.SkipChildren();
                    }
                }
            }

            object[] results = new object[ht.Count];
            ht.Keys.CopyTo( results, 0 );

            return results;
        }

        internal void Select( SymbolInsert symbolInsert )
        {

        }

        private readonly PlanView m_PlanView;

    }

}
