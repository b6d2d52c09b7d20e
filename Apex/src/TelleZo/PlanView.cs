using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Apex.Render;
using Apex.SceneGraph;

namespace TelleZo
{
	/// <summary>
    /// Represents a spatial two dimensional view of a graphics device surface. The view offers manipulation of 
    /// spatial graphics using an extensive graphics device interface.
	/// </summary>
	public class PlanView : System.Windows.Forms.Control
    {
        /// <summary>
        /// Occurs when the WorldLocation or WorldSize properties of the coordinate space 
        /// are changed, affecting the orientation and observed scale of the view.
        /// </summary>
        public event WorldViewChangedHandler WorldViewChanged;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public PlanView()
        {   
            m_Tools = new PlanViewTools( this );
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( m_Device != null )
                    m_Device.Dispose();

                if( m_Scene != null )
                    Apex.SceneGraph.Node.NodeChanged -= new EventHandler( SceneChanged );
 
                m_InputScene = null;
                m_Scene = null;
                m_Engine = null;
                m_Device = null;
                m_CADGraphics = null;
            }
         
            base.Dispose( disposing );
        }

        /// <summary>
        /// Gets or sets the rendering engine to create additional rendering resources.
        /// Setting it creates the view's device and graphics at zoom 1.
        /// </summary>
        /// <value>The current instance of the rendering engine.</value>
        public Apex.Render.Engine RenderEngine
        {
            get { return m_Engine; }
            set
            {
                if( m_Device != null )
                    m_Device.Dispose();

                System.Drawing.Size size = base.ClientSize;
                m_Engine = value;
                m_Device = value.CreateDevice( this, size.Width, size.Height );
                m_CADGraphics = new CADGraphics( m_Device );
                m_CADGraphics.UpdateView( new Rectangle( 0, 0, size.Width, size.Height ), 1f, 1f );
                m_Zoom = 1.0;
                m_SizeZoom = 1.0;
            }
        }

        /// <summary>
        /// Takes the current client size as the size at zoom 1 and fits the viewport to it,
        /// keeping the world scale and zoom.
        /// </summary>
        public void SetNormalSize()
        {
            System.Drawing.Size size = base.ClientSize;
            m_SizeAtZoom1 = size;
            m_SizeZoom = 1.0;

            if( m_CADGraphics != null && size.Width > 0 && size.Height > 0 )
            {
                m_Zoom = m_CADGraphics.Zoom;
                if( m_CADGraphics.UpdateView( new Rectangle( 0, 0, size.Width, size.Height ), m_CADGraphics.WorldToUnitScale, m_CADGraphics.Zoom ) != 0 )
                {
                    base.Invalidate();
                    OnWorldViewChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual db.
        /// </summary>
        public Entity InputScene
        {
            get { return m_InputScene; }
            set { m_InputScene = value; }
        }

        /// <summary>
        /// Gets or sets the scene to be displayed.
        /// </summary>
        public Entity Scene
        {
            get { return m_Scene; }
            set
            {
                if( value != m_Scene )
                {
                    if( value == null )
                        Apex.SceneGraph.Node.NodeChanged -= new EventHandler( SceneChanged );
                    
                    else if( m_Scene == null )
                        Apex.SceneGraph.Node.NodeChanged += new EventHandler( SceneChanged );
                    
                    m_Scene = value;
                    InputScene = value;
                }
             }
         }

        /// <summary>
        /// Gets a part of the API of the plan view.
        /// </summary>
        /// <value>A container instance for the methods and properties of the derived tool set.</value>
        public PlanViewTools Tools
        {
            get { return m_Tools; }
        }
        
        /// <summary>
        /// Gets or sets the scale of drawing units to window client units.
        /// </summary>
        /// <value>1.0 is CAD 1:1, 0.5 CAD 2:1, etc.</value>
        public float WorldToUnitScale
        {
            get { return m_CADGraphics.WorldToUnitScale; }
            set
            { 
                if( value != m_CADGraphics.WorldToUnitScale )
                {
                    m_CADGraphics.WorldToUnitScale = value;
                    Invalidate();
                    OnWorldViewChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the world (drawing) center of the view.
        /// </summary>
        /// <value>Changes the world center to the specified point value.</value>
        public Point2D WorldLocation
        {
            get { return m_CADGraphics.WorldLocation; }
            set
            {
                if( value != this.WorldLocation )
                {
                    m_CADGraphics.WorldLocation = value;
                    Invalidate();
                    OnWorldViewChanged();
                }
            }
        }

        /// <summary>
        /// Gets the world view size in drawing units.
        /// </summary>
        /// <value>A value of (2.0, 2.0) initially is standard.</value>
        public Vector2D WorldSize
        {
            get { return m_CADGraphics.WorldSize; }
        }
        
        /// <summary>
        /// Gets or sets the world view zoom factor (scale).
        /// </summary>
        /// <value>Initially a value of 1.0 is the standard setting for no zoom.</value>
        public float Zoom
        {
            get { return m_CADGraphics.Zoom; }
            set
            {
                if( value != m_CADGraphics.Zoom )
                {
                    m_CADGraphics.Zoom = value;
                    m_Zoom = value / m_SizeZoom;
                    Invalidate();
                    OnWorldViewChanged();
                }
            }
        }

        /// <summary>
        /// Translates an absolute window control point pixel location to a world point in drawing units.
        /// </summary>
        /// <param name="controlX">The x-coordinate of the control point.</param>
        /// <param name="controlY">The y-coordinate of the control point.</param>
        /// <returns>A point in the world 2D coordinate space.</returns>
        public Point2D ControlToWorldPoint( int controlX, int controlY )
        {
            Point2D[] vec = new Point2D[] { new Point2D( controlX, controlY ) };
            m_Device.TransformPoints( Apex.Render.Space.Local, Apex.Render.Space.Device, vec );
            return vec[0];
        }

        /// <summary>
        /// Translates an absolute window control point to a world point in drawing units.
        /// </summary>
        /// <param name="controlPoint">The control point to translate.</param>
        /// <returns>A point in the world 2D coordinate space.</returns>
        public Point2D ControlToWorldPoint( System.Drawing.Point controlPoint )
        {
            return ControlToWorldPoint( controlPoint.X, controlPoint.Y );
        }

        /// <summary>
        /// Translates a world point in drawing units to an absolute window control pixel location.
        /// </summary>
        /// <param name="worldX">The x-coordinate of the world point.</param>
        /// <param name="worldY">The y-coordinate of the world point.</param>
        /// <returns>An absolute control point relative to top left corner of window.</returns>
        public Point WorldToControlPoint( double worldX, double worldY )
        {
            return WorldToControlPoint( new Point2D( worldX, worldY ) );
        }

        /// <summary>
        /// Translates a size in relative window control pixel units to world size units.
        /// </summary>
        /// <param name="size">The width/height size vector. A different width/height
        /// ratio maintains the original x-axis scale, but does not affect Y-axis scaling.
        /// </param>
        /// <returns>Result of the vector transform.</returns>
        public Vector2D ControlToWorldSize( System.Drawing.Size size )
        {
            Vector2D[] vec = new Vector2D[] { new Vector2D( size.Width, size.Height ) };
            m_Device.TransformVectors( Apex.Render.Space.Local, Apex.Render.Space.Device, vec );
            return vec[0];
        }

        /// <summary>
        /// Translates a size in world size units to relative window control pixel units.
        /// </summary>
        /// <param name="worldSize">The world vector.</param>
        /// <returns>Result of the vector transform.</returns>
        public System.Drawing.Size WorldToControlSize( Vector2D worldSize )
        {
            Vector2D[] vec = new Vector2D[] { worldSize };
            m_Device.TransformVectors( Apex.Render.Space.Device, Apex.Render.Space.Local, vec );
            return new System.Drawing.Size( (int) vec[0].X, (int) vec[0].Y );
        }

		/// <summary>
		/// Translates a world point in drawing units to an absolute window control point.
		/// </summary>
		/// <param name="worldPoint">The world point to translate.</param>
		/// <returns>An absolute control point relative to top left corner of window.</returns>
		public System.Drawing.Point WorldToControlPoint( Point2D worldPoint )
		{
            Point2D[] vec = new Point2D[] {worldPoint};
            m_Device.SetIdentityTransform();
            m_Device.TransformPoints( Apex.Render.Space.Device, Apex.Render.Space.Local, vec );
			// Apply rounding (or floor) at the last possible moment:
			int x = (int) (vec[0].X + 0.5);
			int y = -(int) Math.Floor( 0.5 - vec[0].Y );
            return new Point( x, y );
		}
		
		/// <summary>
		/// Adjusts the scroll bar to approximate the proportion of the factor in the
		/// horizontal and vertical direction.
		/// </summary>
		/// <param name="panFactorX">A value relative to the view to move in the x-direction.</param>
		/// <param name="panFactorY">A value relative to the view to move in the y-direction.</param>
        /// <remarks>
        /// <para>Panning is relitive to the world-view viewport, and is a full screen move in either or both dimentions, or no move at all.</para>
        /// <para>With more precision: 0.1 will move the point by ten percent.</para>
        /// </remarks>
		public void Pan( double panFactorX, double panFactorY )
		{
            WorldLocation = WorldLocation + WorldSize.Scale( panFactorX, panFactorY );
		}

        /// <summary>
        /// Finds the vertex (snap) element in the current view.
        /// </summary>
        /// <param name="nearVertex">The search vertex to skip in the test.</param>
        /// <param name="pixelDistance">The closeness tolerance.</param>
        /// <returns>The closest vertex, if any, within the cursor's pixel distance.</returns>
        public IVertex FindVertexNear( IVertex nearVertex, int pixelDistance )
        {
            if( m_Scene == null )
                return null;
            
            IVertex snapVertex = null;

            const double roundoff = 0.01;

            TelleZo.Vector2D deviceScale = ControlToWorldSize( new System.Drawing.Size( 1, 0 ) );

            // Compute the device tolerance of the pixel distance in world units, and square:

            double snapDistance = ( deviceScale.X * ( pixelDistance + roundoff ) );

            snapDistance *= snapDistance;

            Apex.Collections.PreorderEnumerator preorder = new Apex.Collections.PreorderEnumerator( m_Scene );

            Apex.SceneGraph.InputEnabled inputEnabled = Apex.SceneGraph.InputEnabled.All;
            
            var stack = new System.Collections.Stack();

            int top = -1;

            while( preorder.MoveNext() )
            {
                // Adjust 'inputEnabled' for the current node: the entries of the
                // previous node and of its finished ancestors go, and it starts from its parent's.

                for( int i = preorder.Depth; i <= top; i++ )
                    stack.Pop();

                inputEnabled = ( stack.Count > 0 ) ? (Apex.SceneGraph.InputEnabled) stack.Peek() : Apex.SceneGraph.InputEnabled.All;

                // Iterate current element after adjusting inputEnabled.

                Entity element = (Entity) preorder.Current;

                Apex.SceneGraph.DrawingAttribute attrInputEnabled = element.Style.NetAttributes[ typeof( Apex.SceneGraph.InputEnabled ) ];
                if( attrInputEnabled != null )
                    inputEnabled = (Apex.SceneGraph.InputEnabled) attrInputEnabled;

                stack.Push( inputEnabled );
                top = preorder.Depth;
                
                // Handle inputEnabled attribute value via bitmask read from default top:

                if( (Apex.SceneGraph.InputEnabled.Value) inputEnabled != Apex.SceneGraph.InputEnabled.Value.None )
                {
                    if( element is InsertEntity )
                    {
                        TestSnap( ((InsertEntity) element).V, nearVertex, ref snapVertex, ref snapDistance );
                        preorder.SkipChildren();
                        continue;
                    }

                    foreach( IVertex vertex in element.Geometry.VertexSet )
                        TestSnap( vertex, nearVertex, ref snapVertex, ref snapDistance );
                }
            }
               
            return snapVertex;
        }

        /// <summary>
        /// Retrives the closest selection result from the view.
        /// </summary>
        /// <param name="entityPath">
        /// Initially null, changes to an array of nodes descending 
        /// from the input scene and ending with a geometry node.
        /// </param>
		/// <param name="geometryPath">
		/// Initially null, changes to an array of geometric nodes 
		/// descending from the input scene geometry and ending 
		/// with a geometric leaf node.
		/// </param>
        /// <param name="x">The control location (mouse) X position.</param>
        /// <param name="y">The control location (mouse) Y position.</param>
        /// <param name="proximity">The select-fit pixel distance.</param>
        /// <param name="filter">The group flags that must not be blocked from selection.</param>
        /// <returns>True with a non-null selection vector.</returns>
        /// <remarks>
        /// <para>
        /// If the mouse pointer is two pixels away from the
        /// geometric boundary and proximity is set to 3 then the selection
        /// counts (2 is less than 3); another way to say it: a pointer within three
        /// pixels of the geometric is elligible.
        /// </para>
        /// <para>
        /// An insert entity is not accepted for geometry search, nor are its children.
        /// </para>
        /// </remarks>
		public bool FindSelection( out IList entityPath, out IList geometryPath, int x, int y, int proximity, SelectionFilter filter )
		{
			geometryPath = null;
			entityPath = null;

            if( m_InputScene == null )
                return false;

			Point2D location = ControlToWorldPoint( x, y );
			Vector2D pixelDelta = ControlToWorldSize( new System.Drawing.Size( 1, 0 ) );
			double distance = pixelDelta.X * proximity;

            Apex.Collections.PreorderEnumerator preorder = new Apex.Collections.PreorderEnumerator( m_InputScene );

            Apex.SceneGraph.InputEnabled inputEnabled = Apex.SceneGraph.InputEnabled.All;
            var stack = new System.Collections.Stack();
            int top = -1;

            while( preorder.MoveNext() )
            {
                // Adjust 'inputEnabled' for the current node: the entries of the
                // previous node and of its finished ancestors go, and it starts from its parent's.

                for( int i = preorder.Depth; i <= top; i++ )
                    stack.Pop();

                inputEnabled = ( stack.Count > 0 ) ? (Apex.SceneGraph.InputEnabled) stack.Peek() : Apex.SceneGraph.InputEnabled.All;

                // Iterate current element after adjusting inputEnabled.

                Entity element = (Entity) preorder.Current;

                Apex.SceneGraph.DrawingAttribute attrInputEnabled = element.Style.NetAttributes[typeof( Apex.SceneGraph.InputEnabled )];
                if( attrInputEnabled != null )
                    inputEnabled = (Apex.SceneGraph.InputEnabled) attrInputEnabled;

                stack.Push( inputEnabled );
                top = preorder.Depth;
                
                // Handle inputEnabled attribute value via bitmask read from default top:

                if( (Apex.SceneGraph.InputEnabled.Value) inputEnabled != Apex.SceneGraph.InputEnabled.Value.None )
                {
                    if( element is InsertEntity )
                    {
                        preorder.SkipChildren();
                        continue;
                    }

                    IList list = element.Geometry.FindNearest( location, ref distance, (GeometryFlag) filter );

                    if( list != null )
                    {
                        entityPath = new Apex.Collections.ReadOnlyList( preorder.CurrentPath );
                        geometryPath = list;
                    }
                }
            }

            return entityPath != null;
        }

		/// <summary>
		/// Finds the closest snap vertex using a neighborhood distance tolerance.
		/// </summary>
        /// <param name="g">Geometry to be tested to the specified point and distance tolerance.</param>
        /// <param name="v">The point to find the closest node in the db.</param>
        /// <param name="snapVertex">Unpopulated reference gets the result.</param>
        /// <param name="snapDistance">The squared distance vicinity.</param>
        private void TestSnap( IGeometry g, IVertex v, ref IVertex snapVertex, ref double snapDistance )
        {
            if( g is IVertex )
            {
                IVertex w = (IVertex) g;
                if( w != v )
                {               
                    double distanceSquared = v.Position.DistanceSquared( w.Position );
                    if( distanceSquared < snapDistance )
                    {
                        snapVertex = w;
                        snapDistance = distanceSquared;
                    }
                }
            }
        }

        protected override void OnPaintBackground( PaintEventArgs e )
        {
            // Don't paint background. The plan view stores its image 
            // in a bitmap and toggles the backbuffer. If the background
            // is erased, as part of the normal painting process, then 
            // the area will flicker until the OnPaint occurs.
            
            if( m_CADGraphics == null )
                base.OnPaintBackground( e );
        }

        // <summary>
        // Handle OnPaint event.
        // </summary>
        protected override void OnPaint( PaintEventArgs pe )
        {
            if( m_CADGraphics != null )
            {
                m_IsPaintPending = true;
                m_CADGraphics.Render( m_Scene, this.BackColor, pe.ClipRectangle );
            }

            m_IsPaintPending = false;

            base.OnPaint( pe );
        }

        protected override void OnResize( System.EventArgs e )
        {
            if( m_IsZoomOnResize )
            {
                System.Drawing.Size size = base.ClientSize;

                double w = (double) size.Width / m_SizeAtZoom1.Width;
                double h = (double) size.Height / m_SizeAtZoom1.Height;
                double r = Math.Min( w, h );

                base.OnResize( e );

                if( m_CADGraphics.UpdateView( new Rectangle( 0, 0, size.Width, size.Height ), m_CADGraphics.WorldToUnitScale, (float) ( m_Zoom * r ) ) != 0 )
                {
                    m_SizeZoom = r;
                    base.Invalidate();
                    OnWorldViewChanged();
                }
            }
            else
                base.OnResize( e );
        }
        
        protected void SetSize( System.Drawing.Size newSize )
        {
            if( newSize != base.ClientSize )
            {
                bool wasZoomOnResize = m_IsZoomOnResize;
                m_IsZoomOnResize = false;
                
                try
                { 
                    base.ClientSize = newSize;
                }
                
                catch
                {
                    throw;
                }
                
                finally
                {
                    m_IsZoomOnResize = wasZoomOnResize;
                }
            }
        }
        
        internal void SceneChanged( object sender, System.EventArgs e )
        {
            if( ! m_IsPaintPending )
            {
                Invalidate();
                m_IsPaintPending = true;
            }
        }
        
        internal void OnWorldViewChanged()
        {
            if( this.WorldViewChanged != null )
                WorldViewChanged( this, new EventArgs() );
        }

        private Apex.Render.Engine m_Engine;
        private Apex.Render.Device m_Device;
        
        internal TelleZo.CADGraphics m_CADGraphics;
        
        private Entity m_Scene;
        private Entity m_InputScene;

        private double m_SizeZoom = 1.0;
        private double m_Zoom = 1.0;
        private bool m_IsZoomOnResize = false;
        
        private readonly PlanViewTools m_Tools;
        
        private bool m_IsPaintPending;

        private System.Drawing.SizeF m_SizeAtZoom1;

	}
}
