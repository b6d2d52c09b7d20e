/*
 * Maps a scene of entities onto a Device by keeping the view state (viewport, world-to-unit scale,
 * zoom and the resulting world size), drawing a scene with a visitor, and fitting the view to a
 * scene's extent. UpdateView turns viewport, scale and zoom into a device viewport and projection,
 * and the Viewport, WorldToUnitScale and Zoom setters all route through it. FitScene gets the
 * scene's bounds from an extent visitor and passes them to FitWindow, which recentres the view and
 * then adjusts scale and zoom through those same setters. Both visitors share a base that applies
 * drawing attributes and insert transforms to the device while walking.
 */
using System;
using System.Drawing;

using TelleZo;
using Apex.Render;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;

namespace TelleZo
{
	public sealed class CADGraphics
	{
		/// <summary>
		/// Bit flags returned by UpdateView; the combined value 3 is ViewportChanged OR
		/// ProjectionChanged, which is why UpdateView can build its result by adding.
		/// </summary>
		public const int ViewportChanged = 0x00000001;
		public const int ProjectionChanged = 0x00000002;
		public const int ViewportAndProjectionChanged = 0x00000003;
		private readonly Device m_Device;
		/// <summary>
		/// Visible world extent as width and height, recomputed by UpdateView; it stays zero until
		/// the first UpdateView call.
		/// </summary>
		private Vector2D m_WorldSize;
		private float m_WorldToUnitScale;
		private float m_Zoom;
		/// <summary>
		/// Scale divided by zoom, stored by the last UpdateView and used to detect whether a new
		/// call changes the world size.
		/// </summary>
		private double m_Wpi;
		/// <summary>
		/// Each visitor is created on first use, then reused, and holds the device it was built
		/// with.
		/// </summary>
		private RenderVisitor m_RenderVisitor;
		private ExtentVisitor m_ExtentVisitor;

		#region Visitor Class

		/// <summary>
		/// Walks entities, pushing their drawing attributes and insert transforms onto the device;
		/// each subclass decides what to do with a geometry node.
		/// </summary>
		private abstract class Visitor : NodeVisitor
		{
			private const double MinDimLen = 30.0; // 30-pixels ....
			public readonly Device m_Device;
			// Attribute State
			private Color m_HatchColor;
			private bool m_UsingHatch;
			/// <summary>
			/// Square of the device-space length of a MinDimLen-long local vector, set at the start
			/// of each walk.
			/// </summary>
			private double m_MinDimLenSqr;

			public Visitor(Device device)
			{
				m_Device = device;
			}

			/// <summary>
			/// Entry point for a walk: it resets the hatch state from the device and computes the
			/// dimension threshold before any node is visited. A null root does nothing.
			/// </summary>
			public void Render(Entity sceneRoot)
			{
				if (sceneRoot == null)
					return;

				m_HatchColor = m_Device.HatchColor;
				// A transparent device hatch colour is read as no hatch being active;
				// VisitHatchPattern writes Transparent for exactly that case.
				m_UsingHatch = m_HatchColor.A != 0;

				// -- Setup Render Attributes & State.
				Vector2D[] devVectors;
				devVectors = new Vector2D[] {new Vector2D(MinDimLen, 0)};
				// Transformed as a vector, so translation does not affect it; only the current
				// scale and rotation between the two spaces do.
				m_Device.TransformVectors(Space.Local, Space.Device, devVectors);
				m_MinDimLenSqr = devVectors[0].LengthSquared;

				sceneRoot.Accept(this);
			}

			public override void VisitEntity(Entity entity)
			{
				// Pushing here and popping at the end restores the parent's attributes, so an
				// entity's style reaches its own children but not its siblings.
				m_Device.PushAttributes(AttributeFlags.All);

				// -- Process Local Attributes
				foreach (DrawingAttribute attr in entity.Style.NetAttributes)
					attr.Accept(this);

				// -- Render Geometry.
				foreach (GeometryNode gnode in entity.Geometry)
					gnode.Accept(this);

				// -- Render Children.
				foreach (Entity e in entity)
					e.Accept(this);

				m_Device.PopAttributes(1);
			}

			public override void VisitInsertEntity(InsertEntity insertEntity)
			{
				// The transform is pushed so the insert's scale, rotation and offset apply only to
				// this insert and its children.
				m_Device.PushTransform();

				// Apply Transform.
				m_Device.PrependTransform(insertEntity.Scale.X, Angle.ToDeg(insertEntity.Rotation), insertEntity.V.X, insertEntity.V.Y);
				SymbolInsert si = insertEntity as SymbolInsert;
				if (si != null)
				{
					Point2D bp = si.Symbol.BasePoint;
					// This is prepended after the insert transform, so points are first shifted by
					// minus the symbol's base point, which then lands on the insert position V.
					m_Device.PrependTransform(1.0, 0.0, -bp.X, -bp.Y);
				}

				// -- Render the insert.
				VisitEntity(insertEntity);
				
				// Clear Transform.
				m_Device.PopTransform(1);
			}

			public override void VisitLinearDimension(LinearDimension dim)
			{
				// A dimension whose line is shorter than the threshold is skipped entirely,
				// children included; comparing squared lengths avoids square roots.
				double distSquared = dim.Line.V1.Position.DistanceSquared(dim.Line.V2.Position);
				if (distSquared >= m_MinDimLenSqr)
					VisitEntity(dim);
			}

			public override void VisitFillColor(FillColor fillColor)
			{
				m_Device.FillColor = fillColor.Value;
			}

			public override void VisitFillOpacity(FillOpacity fillOpacity)
			{
				m_Device.FillOpacity = fillOpacity.Value;
			}

			public override void VisitHatchColor(HatchColor hatchColor)
			{
				// The colour is remembered even when no hatch is active, so a later pattern picks
				// it up.
				m_HatchColor = hatchColor.Value;
				if (m_UsingHatch)
					m_Device.HatchColor = m_HatchColor;
			}

			public override void VisitHatchPattern(HatchPattern hatchPattern)
			{
				// A none pattern turns hatching off by making the device hatch colour transparent;
				// otherwise the pattern and the remembered colour are applied together.
				m_UsingHatch = !hatchPattern.IsNone;
				if (m_UsingHatch)
				{
					m_Device.HatchPattern = hatchPattern.Value;
					m_Device.HatchColor = m_HatchColor;
				}
				else
				{
					m_Device.HatchColor = Color.Transparent;
				}
			}

			public override void VisitStrokeColor(StrokeColor strokeColor)
			{
				m_Device.StrokeColor = strokeColor.Value;
			}

			public override void VisitStrokeOpacity(StrokeOpacity strokeOpacity)
			{
				m_Device.StrokeOpacity = strokeOpacity.Value;
			}

			public override void VisitStrokePattern(StrokePattern strokePattern)
			{
				m_Device.StrokePattern = strokePattern.ToKnownLinePattern();
			}

			public override void VisitStrokeWidth(StrokeWidth strokeWidth)
			{
				m_Device.StrokeWidth = strokeWidth.Value;
			}

			public override void VisitTextAlignment(TextAlignment textAlignment)
			{
				m_Device.TextAlignment = textAlignment.Value;
			}

			public override void VisitTextFont(TextFont textFont)
			{
				m_Device.FontName = textFont.Family.Name;
				m_Device.FontSize = textFont.Size;
				m_Device.FontStyle = textFont.Style;
			}

			public override void VisitVisibility(Visibility visibility)
			{
				m_Device.Visibility = (bool) visibility;
			}

			public override void VisitStrokeJoin(StrokeLineJoin strokeJoin)
			{
				m_Device.StrokeLineJoin = strokeJoin.Value;
			}
		}
		#endregion
		#region RenderVisitor Class
		private sealed class RenderVisitor : Visitor
		{
			public RenderVisitor(Device device)
				: base(device)
			{
			}
			/// <summary>
			/// Any ILine goes to DrawLine, while text is matched by exact runtime type, so other
			/// geometry, including subclasses of those text types, draws nothing.
			/// </summary>
			public override void VisitGeometry(GeometryNode geometry)
			{
				ILine lseg = geometry.Geometry as ILine;
				if (lseg != null)
				{
					DrawLine(lseg);
				}
				else
				{
					Type t = geometry.Geometry.GetType();

					if (t == typeof(TextVertex))
					{
						m_Device.DrawTextVertex((TextVertex)geometry.Geometry);
					}
					else if (t == typeof(TextLine))
					{
						m_Device.DrawTextLine((TextLine)geometry.Geometry);
					}
				}
			}
			/// <summary>
			/// Also matches exact types; a Line is drawn by recursing on its Current line.
			/// </summary>
			public void DrawLine(ILine line)
			{
				Type t = line.GetType();
				if (t == typeof(ArcSegment))
				{
					m_Device.DrawArcSegment((ArcSegment)line);
				}
				else if (t == typeof(LineSegment))
				{
					m_Device.DrawLineSegment((LineSegment)line);
				}
				else if (t == typeof(Line))
				{
					DrawLine(((Line)line).Current);
				}
				else if (t == typeof(PolyLine))
				{
					m_Device.DrawPolyLine((PolyLine)line);
				}
			}
		}
		#endregion
		#region ExtentVisitor Class
		/// <summary>
		/// Reuses the base walk so insert transforms and attributes still apply, but instead of
		/// drawing it grows a bounding box through the device's ExtentUnion.
		/// </summary>
		private sealed class ExtentVisitor : Visitor
		{
			private double m_MinX;
			private double m_MinY;
			private double m_MaxX;
			private double m_MaxY;

			public ExtentVisitor(Device device)
				: base(device)
			{
			}

			public void GetRenderExtent(Entity sceneRoot, out double minX, out double minY, out double maxX, out double maxY)
			{
				// Starting at +infinity and -infinity lets the first union take the geometry's own
				// bounds; if nothing is visited, minX stays +infinity, which FitWindow checks for.
				m_MinX = double.PositiveInfinity;
				m_MinY = m_MinX;
				m_MaxX = double.NegativeInfinity;
				m_MaxY = m_MaxX;

				Render(sceneRoot);

				minX = m_MinX;
				minY = m_MinY;
				maxX = m_MaxX;
				maxY = m_MaxY;
			}

			public override void VisitGeometry(GeometryNode geometry)
			{
				// The running box is passed by ref so the device can widen it with this geometry.
				m_Device.ExtentUnion(geometry.Geometry, ref m_MinX, ref m_MinY, ref m_MaxX, ref m_MaxY);
			}
		}

		#endregion

		public CADGraphics(Device device)
		{
			m_Device = device;
		}

		public Device Device
		{
			get { return m_Device; }
		}

		/// <summary>
		/// Read from the first and fourth projection values. The setter passes value.X and value.Y
		/// in those same positions and fills the other two from the current WorldSize.
		/// </summary>
		public Point2D WorldLocation
		{
			get
			{
				double minX, minY, maxX, maxY;
				Device.GetProjection(out minX, out minY, out maxX, out maxY);
				return new Point2D(minX, maxY);
			}
			set
			{
				Device.SetProjection(value.X, value.Y + m_WorldSize.Y, value.X + m_WorldSize.X, value.Y);
			}
		}

		public Vector2D WorldSize
		{
			get { return m_WorldSize; }
		}

		public Rectangle Viewport
		{
			get { return Device.Viewport; }
			// Each of these three setters recomputes the whole view through UpdateView, passing
			// the other two values unchanged.
			set { UpdateView(value, m_WorldToUnitScale, m_Zoom); }
		}

		public float WorldToUnitScale
		{
			get { return m_WorldToUnitScale; }
			set { UpdateView(Device.Viewport, value, m_Zoom); }
		}

		public float Zoom
		{
			get { return m_Zoom; }
			set { UpdateView(Device.Viewport, m_WorldToUnitScale, value); }
		}

		/// <summary>
		/// Returns whether location, scale or zoom changed; nothing happens with no constraints or
		/// a null root.
		/// </summary>
		public bool FitScene(Entity sceneRoot, FitConstraint fitConstraints, float viewMargin)
		{
			bool modified = false;

			if (fitConstraints != FitConstraint.None && sceneRoot != null)
			{
				double minX, minY, maxX, maxY;

				GetRenderExtent(sceneRoot, out minX, out minY, out maxX, out maxY);
				modified = FitWindow(minX, minY, maxX, maxY, fitConstraints, viewMargin);
			}

			return modified;
		}

		public bool FitWindow(double minX, double minY, double maxX, double maxY, FitConstraint fitConstraints, float viewMargin)
		{
			if (fitConstraints == FitConstraint.None)
				return false;

			// An extent that is still +infinity means there was nothing to fit.
			if (Double.IsPositiveInfinity(minX))
				return false;

			bool modified = false;

			Point2D p0 = new Point2D(minX, minY);
			Vector2D windowSize = new Vector2D(maxX - minX, maxY - minY);

			Point2D oWorldLoc = this.WorldLocation;
			Vector2D oWorldSize = this.WorldSize;

			// If we will ignore FitConstraint.CenterInView, we must still maintain our center point.
			if ((fitConstraints & FitConstraint.CenterInView) != 0)
			{
				// Moves the view so its centre lands on the scene centre, keeping the current
				// size.
				Point2D sceneCenter = p0.Translate(windowSize*0.5);
				Vector2D offset = new Vector2D(oWorldLoc.Translate(oWorldSize*0.5), sceneCenter);

				oWorldLoc = oWorldLoc.Translate(offset);
				if (oWorldLoc != this.WorldLocation)
				{
					this.WorldLocation = oWorldLoc;
					modified = true;
				}
			}
			else
			{
				// Without centring, the window is made symmetric about the current centre so
				// fitting keeps that centre: with old centre (0,0) and scene x from -2 to 6, dX =
				// 6 and the width becomes 12.
				Point2D oldCenter = oWorldLoc.Translate(oWorldSize * 0.5);

				// -- Calc a symetrical window around the old center point.
				double dX = Math.Max(Math.Abs(minX - oldCenter.X), Math.Abs(maxX - oldCenter.X));
				double dY = Math.Max(Math.Abs(minY - oldCenter.Y), Math.Abs(maxY - oldCenter.Y));
				windowSize = new Vector2D(2 * dX, 2 * dY);
			}

			// if visible extents are actually less than width/height expected, then use fitmargin to show more.
			if(!windowSize.IsZero)
			{
				// Enlarges the window so the scene fills (1 - viewMargin) of it; for example, a
				// margin of 0.2 gives a factor of 1.25.
				windowSize *= 1f / (1f - viewMargin);

				// Adjust X/Y scale to fit in target window area.
				double wpi = this.WorldToUnitScale;

				// Scale out wpi for page.
				if ((fitConstraints & FitConstraint.ScaleOut) != 0)
				{
					// Scales out when the window overflows the view on either axis, using the
					// larger ratio so both axes fit; a 20×10 window in a 10×10 view doubles the
					// scale.
					if (windowSize.X > oWorldSize.X || windowSize.Y > oWorldSize.Y)
					{
						double newX = windowSize.X / oWorldSize.X;
						double newY = windowSize.Y / oWorldSize.Y;

						wpi *= Math.Max(newX, newY);
					}
				}

				// Scale in wpi for page.
				if ((fitConstraints & FitConstraint.ScaleIn) != 0)
				{
					// Scales in only when the window is smaller on both axes; taking the larger
					// ratio keeps the tighter axis inside the view.
					if (windowSize.X < oWorldSize.X && windowSize.Y < oWorldSize.Y)
					{
						double newX = windowSize.X / oWorldSize.X;
						double newY = windowSize.Y / oWorldSize.Y;

						wpi *= Math.Max(newX, newY);
					}
				}

				float newWpi = (float) wpi;
				// Clamped to the range 0.001 to 1000. A change goes through the setter, which
				// recomputes WorldSize, and the zoom step below uses that new size.
				newWpi = Math.Max(newWpi, 0.001F);
				newWpi = Math.Min(newWpi, 1000F);

				if (newWpi != m_WorldToUnitScale)
				{
					this.WorldToUnitScale = newWpi;
					modified = true;

					oWorldSize = this.WorldSize;
				}

				// Get current zoom.
				double zoom = this.Zoom;

				// Zoom Out to show more.
				if ((fitConstraints & FitConstraint.ZoomOut) != 0)
				{
					// Zoom works opposite to scale because UpdateView divides scale by zoom, so a
					// larger zoom shows less world; multiplying by the smaller view/window ratio
					// makes the whole window fit.
					if (windowSize.X > oWorldSize.X || windowSize.Y > oWorldSize.Y)
					{
						double newX = oWorldSize.X / windowSize.X;
						double newY = oWorldSize.Y / windowSize.Y;
						zoom *= Math.Min(newX, newY);
					}
				}

				// Zoom In to show less.
				if ((fitConstraints & FitConstraint.ZoomIn) != 0)
				{
					if (windowSize.X < oWorldSize.X && windowSize.Y < oWorldSize.Y)
					{
						double newX = oWorldSize.X / windowSize.X;
						double newY = oWorldSize.Y / windowSize.Y;
						zoom *= Math.Min(newX, newY);
					}
				}

				// Clamp Zoom.
				Single newZoom = (Single) zoom;
				// Same 0.001 to 1000 clamp as the scale.
				newZoom = Math.Max(newZoom, 0.001F);
				newZoom = Math.Min(newZoom, 1000F);

				if (newZoom != m_Zoom)
				{
					this.Zoom = newZoom;
					modified = true;
				}

			}

			return modified;
		}

		/// <summary>
		/// One ExtentVisitor is shared across calls, and its walk also sets attributes on the
		/// device.
		/// </summary>
		public void GetRenderExtent(Entity sceneRoot, out double minX, out double minY, out double maxX, out double maxY)
		{
			if (m_ExtentVisitor == null)
				m_ExtentVisitor = new ExtentVisitor(m_Device);

			m_ExtentVisitor.GetRenderExtent(sceneRoot, out minX, out minY, out maxX, out maxY);
		}

		public void Render(Entity sceneRoot, Color backColor, Rectangle clipRect)
		{
			m_Device.ViewportClip = clipRect;

			if (backColor.A != 0)
				m_Device.Clear(backColor);

			// Zoom stays 0 until UpdateView has set it, so nothing is drawn before the view is set
			// up, though Show still runs.
			if (m_Zoom > 0)
			{
				if (m_RenderVisitor == null)
					m_RenderVisitor = new RenderVisitor(m_Device);
	
				m_RenderVisitor.Render(sceneRoot);
			}

			m_Device.Show();
		}

		public void Render(Entity sceneRoot, Color backColor)
		{
			this.Render(sceneRoot, backColor, m_Device.Viewport);
		}

		/// <summary>
		/// Returns a ViewportChanged/ProjectionChanged mask. For example, scale 1 and zoom 2 give
		/// wpi 0.5, and at 96 dpi a 960-pixel-wide viewport then spans 0.5/96*960 = 5 world units.
		/// </summary>
		public int UpdateView(Rectangle viewport, float worldToUnitScale, float zoom)
		{
			// Determine device dots per world unit.
			double wpi = worldToUnitScale / zoom;

			// Determine new world size.
			Vector2D windowLength, p;
			double x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0;
			int change;

			// Set when either the viewport or wpi differs, even if the viewport itself is
			// unchanged; this is the only place the world size is recomputed.
			if (viewport != m_Device.Viewport || wpi != m_Wpi)
			{
				change = CADGraphics.ViewportChanged;
				SizeF deviceDpi;
				double dotAspect;

				deviceDpi = m_Device.Dpi;
				dotAspect = wpi/deviceDpi.Width;
				double x = dotAspect * viewport.Width;

				dotAspect = wpi / deviceDpi.Height;
				double y = dotAspect * viewport.Height;

				windowLength = new Vector2D(x, y);
			}
			else
			{
				change = 0;
				windowLength = m_WorldSize;
			}

			if (windowLength != m_WorldSize)
			{
				change += CADGraphics.ProjectionChanged;
				// -- Determine new projection.
				m_Device.GetProjection(out x1, out y1, out x2, out y2);

				// Center new window before extending.
				p = 0.5 * windowLength - 0.5 * m_WorldSize;
				x1 -= p.X;
				y2 -= p.Y;
				x2 = x1 + windowLength.X;
				y1 = y2 + windowLength.Y;
			}

			switch (change)
			{
				case CADGraphics.ViewportChanged:
					m_Device.Viewport = viewport;
					break;
				case CADGraphics.ProjectionChanged:
					m_Device.SetProjection(x1, y1, x2, y2);
					break;
				case CADGraphics.ViewportAndProjectionChanged:
					// If the projection is rejected, the old viewport is put back before
					// rethrowing; the cached fields below are then never updated, so the object
					// keeps its prior view.
					Rectangle oldVPort = m_Device.Viewport;
					m_Device.Viewport = viewport;
					try
					{
						m_Device.SetProjection(x1, y1, x2, y2);
					}
					catch
					{
						m_Device.Viewport = oldVPort;
						throw;
					}
					break;
			}

			// These are stored only after the device has accepted the change.
			m_WorldToUnitScale = worldToUnitScale;
			m_Zoom = zoom;
			m_Wpi = wpi;
			m_WorldSize = windowLength;

			return change;
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Validate()
		{
		}
	}
}
