using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using TelleZo;
using Apex.SceneGraph;

namespace Apex.Render
{
	/// <summary>
	/// Represents a render target.
	/// </summary>
	public abstract class Device : IDisposable
	{
        /// <summary>
        /// Gets the engine associated with this device.
        /// </summary>
        /// <exception cref="NotImplementedException">
        /// Method is not supported by this target.
        /// </exception>
        public virtual Engine Engine
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
		/// Resets all attribute, renderstate, and pipeline values to their default values.
		/// </summary>
        public abstract void Reset();
        
        /// <summary>
        /// Redraws the contents back-buffer, making it the currently displayed image.
        /// </summary>
        /// <remarks><para>If the target is a PixelBuffer then <strong>Show</strong> will have no effect.</para></remarks>
		public abstract void Show();
        
        /// <summary>
        /// Clears the target device to the specified color.
        /// </summary>
        /// <param name="color">The new background color.</param>
		public abstract void Clear( Color color );

        /// <summary>
        /// Gets or sets the <strong>Color</strong> used to fill objects.
        /// </summary>
		public abstract System.Drawing.Color FillColor
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the background opacity. The alpha channel value (transparency) of the fill color. 0 is transparent; 255 is fully opaque.
        /// </summary>
        public abstract byte FillOpacity
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the <strong>Color</strong> used to draw filled and shaded objects.
		/// </summary>
        public abstract System.Drawing.Color HatchColor
        {
            get;
            set;
        }

	    /// <summary>
	    /// Gets or sets the predefined hatch style used to draw filled and shaded objects.
	    /// </summary>
		public abstract HatchStyle HatchPattern
		{
            get;
            set;
		}

		/// <summary>
		/// Gets or sets the <strong>Color</strong> used to draw objects.
		/// </summary>
        public abstract System.Drawing.Color StrokeColor
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the opaqueness of the stroke color. 0 is transparent, 255 is fully opaque.
		/// </summary>
		public abstract byte StrokeOpacity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the line joint type used in a draw call.
		/// </summary>
	    public abstract LineJoin StrokeLineJoin
		{
     		get;
     		set;
		}

		/// <summary>
		/// Gets or sets the width used to draw lines and curves.
		/// </summary>
	    public abstract double StrokeWidth
		{
     		get;
     		set;
		}

        /// <summary>
        /// Gets or sets the predefined line pattern used in a draw call.
        /// </summary>
        public abstract KnownLinePattern StrokePattern
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display font family name.
        /// </summary>
        public abstract string FontName
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the em size of the font used to draw text. The default is 10.8 points (equivalent to 36 pixels at 96 dpi).
		/// </summary>
		public abstract double FontSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the style <strong>FontStyle</strong> of the text font used to draw text.
		/// </summary>
	    public abstract FontStyle FontStyle
		{
     		get;
     		set;
		}

        /// <summary>
        /// Gets or sets the alignment of drawn text.
        /// </summary>
		public abstract Alignment TextAlignment
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets a value indicating visibility.
        /// </summary>
        public abstract bool Visibility
        {
            get;
            set;
        }

		/// <summary>
		/// Sets the <strong>SmoothingMode</strong> for anti-aliasing.
		/// </summary>
		public abstract SmoothingMode SmoothingMode
		{
     		get;
     		set;
		}

		/// <summary>
		/// Copies the top of the attribute stack and pushes it.
		/// </summary>
        public abstract void PushAttributes( AttributeFlags flags );

		/// <summary>
		/// Removes a specified number of items from the top of the attribute stack.
		/// </summary>
		/// <param name="count">The number of items to pop from the stack.</param>
		public abstract void PopAttributes( int count );

		/// <summary>
		/// Resets the transform to identity.
		/// </summary>
		public abstract void SetIdentityTransform();

        /// <summary>
        /// Transforms the rendering origin and axes in unit-world coordinates.
        /// </summary>
        /// <param name="m11">Cos rotation: 2d ccw.</param>
        /// <param name="m12">Sin rotation: 2d ccw.</param>
        /// <param name="e21">Sin rotation: 2d ccw.</param>
        /// <param name="e22">Cos rotation: 2d ccw.</param>
        /// <param name="dx">Scaled translation: device x.</param>
        /// <param name="dy">Scaled translation: device y.</param>
        public abstract void SetTransform( double m11, double m12, double e21, double e22, double dx, double dy );

        /// <summary>
        /// Transforms the rendering origin and axes in unit-world coordinates.
        /// </summary>
        /// <param name="scale">Isotropic scale uniformly scales in x and y.</param>
        /// <param name="rotation"><strong>Angle.StraightLeft</strong> to reverse direction: 2d ccw.</param>
        /// <param name="dx">Scaled translation: device x.</param>
        /// <param name="dy">Scaled translation: device y.</param>
        public abstract void PrependTransform( double scale, double rotation, double dx, double dy );

		/// <summary>
		/// Copies the top of the transformation stack and pushes it.
		/// </summary>
		public abstract void PushTransform();

		/// <summary>
		/// Pops the specified number of items off the transformation stack.
		/// </summary>
		/// <param name="count">The number of items to pop off this transformation stack.</param>
        public abstract void PopTransform( int count );

        /// <summary>
		/// Sets the local projection to an orthographic 2d world space.  The local origin (0, 0) will appear
		/// align to the center of the render target device.  Positive world X-distance to the right of center.
		/// Positive world Y-distance above (up) center.  If right equals (left + 2) and bottom equals (top + 2) 
		/// then a normal zoom (no zoom or pan) is in effect.
        /// </summary>
        /// <param name="left">Left is the projection space length between the center and the left.</param>
        /// <param name="top">Top is the projection space length between the center and the top.</param>
        /// <param name="right">Right is the projection space length between the center and the right.</param>
        /// <param name="bottom">Bottom is the projection space length between the center and the bottom.</param>
        public abstract void SetProjection( double left, double top, double right, double bottom );

		/// <summary>
		/// Gets the current local projection space.
		/// </summary>
        /// <param name="left">Left is the projection space length between the center and the left.</param>
        /// <param name="top">Top is the projection space length between the center and the top.</param>
        /// <param name="right">Right is the projection space length between the center and the right.</param>
        /// <param name="bottom">Bottom is the projection space length between the center and the bottom.</param>
        public abstract void GetProjection( out double left, out double top, out double right, out double bottom );
                    
		/// <summary>
		/// Gets the dimensions of the render target.
		/// </summary>
		/// <value>Equivalent to the size of the initializing engine parameter or Viewport.Size.</value>
		public abstract Size Size
		{
			get;
		}

		/// <summary>
		/// Gets or sets the device context rectangle representing the drawable area being mapped to the projection.
		/// </summary>
        /// <value>The geometry space mapped intially to all of the viewport.</value>
        public abstract Rectangle Viewport
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the device context rectangle representing the drawable area being cliped.
		/// </summary>
        /// <remarks><para>The viewport clip can only reduce the viewport area.</para></remarks>
        public abstract Rectangle ViewportClip
        {
            get;
            set;
        }

		/// <summary>
		/// Transforms a set of vector pairs from one coordinate space to another coordinate space.
		/// </summary>
		/// <param name="toSpace">Specifies the destination space.</param>
		/// <param name="fromSpace">Specifies the source space.</param>
        /// <param name="vectors">The transform input-output vector; index zero is the origin.</param>
        public abstract void TransformVectors( Space toSpace, Space fromSpace, Vector2D[] vectors );
        
		/// <summary>
		/// Transforms a set of points from one coordinate space to another coordinate space.
		/// </summary>
		/// <param name="toSpace">Specifies the space to convert the data to.</param>
		/// <param name="fromSpace">Specifies the space that the current data is in.</param>
        /// <param name="points">The transform input-output point.</param>
        public abstract void TransformPoints( Space toSpace, Space fromSpace, Point2D[] points );
        
        /// <summary>
        /// Tests the visibility state of attributes.
        /// </summary>
        /// <param name="flags">The set of attributes to test.</param>
        public abstract bool IsInvisible( AttributeFlags flags );

		/// <summary>
		/// Draws a head-tail sequence of line segments.
		/// </summary>
        /// <param name="polyLine">The geomery to be drawn.</param>
        public abstract void DrawPolyLine( PolyLine polyLine );

        /// <summary>
        /// Draws a straight boundary.
        /// </summary>
        /// <param name="lineSegment">The boundary to be drawn.</param>
        public abstract void DrawLineSegment( LineSegment lineSegment );

        /// <summary>
        /// Draws a curved boundary represented as an arc.
        /// </summary>
        /// <param name="arcSegment">The boundary to be drawn.</param>
        public abstract void DrawArcSegment( ArcSegment arcSegment );

        /// <summary>
        /// Draws a text vertex.
        /// </summary>
        /// <param name="textVertex">The vertex to be drawn.</param>
        public abstract void DrawTextVertex( TextVertex textVertex );

        /// <summary>
        /// Draws a text vertex sequence representing a multi-line string.
        /// </summary>
        /// <param name="textLine">The text line to be drawn.</param>
        public abstract void DrawTextLine( TextLine textLine );

        /// <summary>
        /// Copies a block of pixel data from a pixel buffer to the drawing surface, optionally scaling the image.
        /// </summary>
        /// <param name="fromBuffer">The pixel buffer as the source of pixels.</param>
        /// <param name="fromRect">The source pixel dimensions.</param>
        /// <param name="toPoint">The device coordinates of the top-left corner of the copy result.</param>
        public abstract void DrawPixelBlock( Apex.Render.PixelBuffer fromBuffer, Rectangle fromRect, Point toPoint );
        
        /// <summary>
        /// Start recording commands into a meta-file instead of performing 
        /// the normal graphics commands required to draw image. 
        /// </summary>
        /// <param name="compileOnly">If true, commands issued after this method return 
        /// will be compiled and cached but not rendered.
        /// </param>
        /// <remarks><strong>Note:</strong> another alternative is to use the 
        /// MetaSceneGroup class.
        /// </remarks>
        public abstract void BeginMetaScene( bool compileOnly );
        
        /// <summary>
        /// Cease recording commands into a meta-file and redirect all further 
        /// graphics commands to their normal destination.
        /// </summary>
        public abstract MetaScene EndMetaScene();

        /// <summary>
        /// Renders a meta-file which has been compiled and cached by a previous 
        /// call to BeginMetaScene and EndMetaScene using the compileOnly flag.
        /// </summary>
        public abstract void DrawMetaScene( MetaScene metaScene );

        /// <summary>
        /// Extents of a geometry instance are accumulated into a union of its bounds if the union 
        /// it is not a strict superset. This method does not recurse into aggregation geometry.
        /// </summary>
        public abstract void ExtentUnion( IGeometry g, ref double minX, ref double minY, ref double maxX, ref double maxY );

        /// <summary>
        /// Occurs when the render target device is resized.
        /// </summary>
		public abstract event System.EventHandler SizeChanged;

        /// <summary>
        /// Gets the dpi resolution associated with the renderer.
        /// </summary>
        /// <value>The value from the gdi surface associated with the view.</value>
        public virtual System.Drawing.SizeF Dpi
        {
            get { return new SizeF( 96.0f, 96.0f ); }
        }
        
        /// <summary>
        /// Releases the resources consumed by the object.
        /// </summary>
        public virtual void Dispose()
        {
            ;
        }

        /// <summary>
        /// Gets a value indicating if this device is disposed.
        /// </summary>
        /// <value><strong>True</strong> when the device is disposed.</value>
		public virtual bool IsDisposed { get { return false; } }
	}

	/// <summary>
	/// Provides a factory to create render device instances and manages life time of the resources.
	/// </summary>
	public abstract class Engine
	{
		/// <summary>
		/// Creates a screen device to draw a view, and window buffer for the image.
		/// </summary>
		/// <param name="control">The window control.</param>
		/// <param name="bufferWidth">The width of the image.</param>
		/// <param name="bufferHeight">The height of the image.</param>
		/// <returns>
		/// The newly created device instance.
		/// </returns>
        public abstract Apex.Render.Device CreateDevice( System.Windows.Forms.Control control, int bufferWidth, int bufferHeight );

        /// <summary>
        /// Creates a render target device.
        /// </summary>
        /// <param name="pixelBuffer">The pixel buffer target.</param>
        /// <returns>A render target device for the specified buffer.</returns>
        public abstract Device CreateDevice( PixelBuffer pixelBuffer );

        /// <summary>
        /// Creates a pixel buffer.
        /// </summary>
        /// <param name="width">The pixel width of the buffer.</param>
        /// <param name="height">The pixel height of the buffer.</param>
        public abstract PixelBuffer CreatePixelBuffer( int width, int height );
	}

    /// <summary>
    /// Represents an two dimensional array of pixels.
    /// </summary>
    public abstract class PixelBuffer : System.IDisposable
    {
        /// <summary>
        /// Gets the source render engine.
        /// </summary>
        /// <exception cref="NotImplementedException">Method is not supported by this target.</exception>
        public virtual Engine Engine
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets the width of the pixel buffer.
        /// </summary>
        public abstract int Width 
        {
            get;
        }
        
        /// <summary>
        /// Gets the height of the pixel buffer.
        /// </summary>
        public abstract int Height
        {
            get;
        }

        /// <summary>
        /// Lets the server resource for this instance to be released.
        /// </summary>
        public virtual void Dispose()
        {
            ;
        }

        /// <summary>
        /// Saves the resource to a file.
        /// </summary>
        /// <param name="filename">The full filename path.</param>
        public virtual void Save(string filename)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a value indicating if this pixel buffer is disposed.
        /// </summary>
        /// <value><strong>True</strong> when the pixel buffer is disposed.</value>
        public virtual bool IsDisposed { get { return false; } }
    }

    /// <summary>
    /// Represents a pre-transformed scene compiled by a render device.
    /// </summary>
    public abstract class MetaScene : System.IDisposable
    {
        /// <summary>
        /// Gets the source render engine.
        /// </summary>
        /// <exception cref="NotImplementedException">Method is not supported by this target.</exception>
        public virtual Engine Engine
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets a value indicating if the metascene is disposed.
        /// </summary>
        public virtual bool IsDisposed { get { return false; } }

        /// <summary>
        /// Frees resources held by this object.
        /// </summary>
        public virtual void Dispose()
        { 
        }
    }
}
