/*
 * Draws scene geometry into an off-screen GDI buffer and copies it to a window with BitBlt, as a
 * Device built on raw Win32 calls. The target is either a control's window DC plus a buffer
 * created here, or a buffer supplied by the caller. Reset builds the buffer, fresh attributes and
 * a new space manager, then selects a font, pen and brush into the buffer's DC. Attribute setters
 * store values in a RenderAttributes object and, while auto update is on, rebuild the matching GDI
 * object; transform changes go through SpaceChanged so font height and pen width follow the
 * current scale. Drawing methods map model coordinates through the space manager, round to whole
 * pixels and call GDI, and Show copies the clip rectangle of the buffer to the window.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;

using Apex;
using Apex.CF;
using Apex.Render;
using Apex.CF.Win32API;
using TelleZo;
using Apex.SceneGraph;
#endregion


namespace Apex.CE.Render.API
{
	public sealed partial class CEAPIDevice : Apex.Render.Device, IDisposable
	{

		#region Fields
		/// <summary>
		/// Set once by Dispose(bool), so later Dispose calls do nothing; IsDisposed reports it.
		/// </summary>
		private bool Disposed = false;
		private const int ArcEstimate = 16;  // number of line segments used to estimate an arc or circle
		#endregion


		#region  Private Members
		// structural elements necessary to allow resolution of handles to check validity
		private IntPtr m_hWnd_BlitDevice;
		/// <summary>
		/// Window DC taken with GetDC by the control constructor and kept for the device's life;
		/// zero for a buffer-only device, and released in Dispose only if the window still exists.
		/// </summary>
		private IntPtr m_hDC_BlitDevice;
		/// <summary>
		/// True only for the control constructor; it gates buffer recreation in Reset and on
		/// resize, the BitBlt in Show, and whether ResetBuffer disposes the buffer, so a caller's
		/// buffer is never disposed here.
		/// </summary>
		private bool m_ValidWindow;
		/// <summary>
		/// Width and height used to size a newly created buffer and reported by Size; the resize
		/// handler refreshes them from the control's client rectangle.
		/// </summary>
		private int m_Width;
		private int m_Height;
		/// <summary>
		/// Off-screen target; every drawing call writes to its DC.
		/// </summary>
		private CEAPIBuffer m_Buffer = null;

		// state stack
		private RenderAttributes m_Attributes;
		/// <summary>
		/// When false, FontChanged, PenChanged and BrushChanged return without touching GDI, so the
		/// Attributes setter and Reset can set many values and rebuild the objects once at the end.
		/// </summary>
		private bool m_AutoUpdateAttributes = true;
		/// <summary>
		/// Holds the records pushed by PushAttributes; Reset replaces it with an empty stack.
		/// </summary>
		private Stack m_AttributeStack;
		/// <summary>
		/// Background mode returned by the first SetBkMode on the current buffer; zero means none
		/// is saved yet, and ResetBuffer restores it and zeroes it again.
		/// </summary>
		private WindowsAPI.BackgroundMode m_OldBackgroundMode = 0;
		/// <summary>
		/// The font the buffer DC held before the first font made here was selected; while
		/// non-zero, one of this device's fonts is selected, so later changes swap it out and
		/// delete it, and ResetBuffer selects this original back.
		/// </summary>
		private IntPtr m_OldFont = IntPtr.Zero;
		private IntPtr m_Font = IntPtr.Zero;
		/// <summary>
		/// LOGFONTW from the latest CreateFont; text drawing copies it to build rotated fonts, and
		/// an lfHeight that is not positive makes both text methods return without drawing.
		/// </summary>
		private WindowsAPI.LOGFONTW m_CachedLogfont;
		/// <summary>
		/// Original pen of the buffer DC, tracked like m_OldFont.
		/// </summary>
		private IntPtr m_OldPen = IntPtr.Zero;
		private IntPtr m_Pen = IntPtr.Zero;
		/// <summary>
		/// Original brush of the buffer DC, tracked like m_OldFont.
		/// </summary>
		private IntPtr m_OldBrush = IntPtr.Zero;
		private IntPtr m_Brush = IntPtr.Zero;
		/// <summary>
		/// Maps model coordinates to buffer pixels; its Transform converts points, text offsets,
		/// font height and pen width, and Reset replaces it with a new instance.
		/// </summary>
		private SpaceManager m_Space;

		// the projection window
		private RealRectangle m_ProjectionWindow;

		// the viewport and clip viewport
		// the clip viewport must be a subset of the viewport
		private System.Drawing.Rectangle m_Viewport;
		/// <summary>
		/// Rectangle that Show copies; the DC clip region is the viewport intersected with it.
		/// </summary>
		private System.Drawing.Rectangle m_ViewportClip;

		// reuseable local buffer
		private int m_PolySize = 1024;

		/// <summary>
		/// Scratch array reused by DrawPolyLine; PolyCapacity replaces it by doubling m_PolySize,
		/// so its length must stay equal to m_PolySize.
		/// </summary>
		private System.Drawing.PointF [] m_Poly = new System.Drawing.PointF [1024];

		/// <summary>
		/// Scratch arrays reused by every DrawLineSegment call instead of allocating two points
		/// each time.
		/// </summary>
		private PointF [] Line = new PointF [2];
		private WindowsAPI.POINT [] LineOut = new WindowsAPI.POINT [2];
		private PointF [] ArcPoints = new PointF [3];

		/// <summary>
		/// Rebuilds the buffer at the control's new client size: restore and dispose the old
		/// buffer, create one from the window DC, set transparent background, reselect font, pen
		/// and brush, then raise SizeChanged. The projection and viewport are left as they were,
		/// unlike Reset.
		/// </summary>
		private void blitDevice_Resize(object sender, EventArgs e)
		{
			this.m_Width = ((System.Windows.Forms.Control)sender).ClientRectangle.Width;
			this.m_Height = ((System.Windows.Forms.Control)sender).ClientRectangle.Height;
			// ResetBuffer restores the DC's original objects and disposes the old buffer before it
			// is replaced.
			if (this.m_Buffer != null)
				this.ResetBuffer();
			if ((this.m_ValidWindow) && (this.m_hDC_BlitDevice != IntPtr.Zero))
				this.m_Buffer = new CEAPIBuffer(this.m_hDC_BlitDevice,this.m_Width, this.m_Height);
				
			// ResetBuffer left the saved mode at zero, so this first SetBkMode on the fresh buffer
			// records the mode to restore later.
			if (this.m_OldBackgroundMode == 0)
				this.m_OldBackgroundMode = WindowsAPI.SetBkMode(this.m_Buffer.DC, WindowsAPI.BackgroundMode.Transparent);
			else
				WindowsAPI.SetBkMode(this.m_Buffer.DC, WindowsAPI.BackgroundMode.Transparent);

			// The new DC holds none of this device's objects and the saved originals were zeroed,
			// so each Changed method records the new DC's defaults and selects a freshly built
			// object.
			this.AttributesChanged();
		
			
			if (this.SizeChanged != null)
			{
				this.SizeChanged(this, new EventArgs());
			}
		}
		#endregion

		#region  Construction/Destruction
		/// <summary>
		/// Binds to a control's window: finds its handle, takes its DC for the device's lifetime,
		/// hooks Resize, and lets Reset create a width by height buffer. Throws if no window handle
		/// is found.
		/// </summary>
		public CEAPIDevice(System.Windows.Forms.Control blitDevice, int width, int height)
		{
			this.m_hWnd_BlitDevice = FormHelper.GetCFControlWindowHandle(blitDevice);
			if (this.m_hWnd_BlitDevice == IntPtr.Zero)
			{
				throw new Exception("Bah - Unable to find the planview's window handle - I really need to fix this.");
			}
			else
			{
				this.m_hDC_BlitDevice = WindowsAPI.GetDC(m_hWnd_BlitDevice);
				m_ValidWindow = true;
			}
			// Starting from zero makes the first SetBkMode and the first SelectObject of each kind
			// record the DC's own defaults.
			m_OldBackgroundMode = 0;
			m_OldFont = m_Font = m_OldPen = m_Pen = m_OldBrush = m_Brush = IntPtr.Zero;
			this.m_Width = width;
			this.m_Height = height;
			// The control's event now holds a reference to this device through the handler
			// delegate.
			blitDevice.Resize += new EventHandler(blitDevice_Resize);
			this.Reset();
		}
		/// <summary>
		/// Draws into the caller's buffer with no window: Show does nothing, Dpi reads the buffer
		/// DC, and ResetBuffer restores the DC's objects without disposing the buffer.
		/// </summary>
		public CEAPIDevice(CEAPIBuffer cfBuffer)
		{
			this.m_ValidWindow = false;
			this.m_hWnd_BlitDevice = this.m_hDC_BlitDevice = IntPtr.Zero;
			m_OldFont = m_Font = m_OldPen = m_Pen = m_OldBrush = m_Brush = IntPtr.Zero;
			this.m_Buffer = cfBuffer;
			this.m_Width = cfBuffer.Width;
			this.m_Height = cfBuffer.Height;
			this.Reset();
		}
		/// <summary>
		/// Runs only when Dispose was not called; the false argument skips buffer handling and only
		/// deletes tracked GDI objects and releases the window DC.
		/// </summary>
		~CEAPIDevice()
		{
			this.Dispose(false);
		}
		/// <summary>
		/// For font, pen and brush whose original was saved, selecting the original back returns
		/// this device's object, which is deleted at once. Then the background mode is restored
		/// and, for a window device, the buffer is disposed. m_Buffer is not cleared here; callers
		/// replace it or set it to null.
		/// </summary>
		private void ResetBuffer()
		{
			if (m_Buffer != null)
			{
				if (m_OldFont != IntPtr.Zero)
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, m_OldFont));
				}

				if (m_OldPen != IntPtr.Zero)
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, m_OldPen));
				}

				if (m_OldBrush != IntPtr.Zero)
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, m_OldBrush));
				}
				this.m_OldFont = this.m_OldPen = this.m_OldBrush = IntPtr.Zero;

				if (m_OldBackgroundMode != 0)
				{
					WindowsAPI.SetBkMode(m_Buffer.DC, m_OldBackgroundMode);
					m_OldBackgroundMode = 0;
				}
	
				if ((m_ValidWindow) && (this.m_Buffer != null))
				{
					m_Buffer.Dispose();
				}
			}
		}
		/// <summary>
		/// Deletes the six handles directly without selecting anything out of a DC, then zeroes
		/// them. In Reset it runs after ResetBuffer, when the three saved originals are already
		/// zero.
		/// </summary>
		private void ReleaseAttributes()
		{
			if (m_OldFont != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_OldFont);
			if (m_Font != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_Font);
			if (m_OldPen != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_OldPen);
			if (m_Pen != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_Pen);
			if (m_OldBrush != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_OldBrush);
			if (m_Brush != IntPtr.Zero)
				WindowsAPI.DeleteObject(m_Brush);
			m_OldFont = m_Font = m_OldPen = m_Pen = m_OldBrush = m_Brush = IntPtr.Zero;
		}
		/// <summary>
		/// Runs its body once. With Disposing true it suppresses finalization and restores then
		/// drops the buffer; in both cases it deletes tracked handles and releases the window DC.
		/// </summary>
		private void Dispose(bool Disposing)
		{
			if(this.Disposed == false)
			{
				this.Disposed = true;
				if(Disposing == true)
				{
					// if disposing, get rid of managed resources
					GC.SuppressFinalize(this);

					// forget buffer
					if (m_Buffer != null)
					{
						ResetBuffer();
						m_Buffer = null;
					}
				}

				// clean up unmanaged resources
				ReleaseAttributes();

				// IsWindow returning zero means the window is gone, and the DC is then not
				// released against that handle.
				if ((m_hDC_BlitDevice != IntPtr.Zero) && (WindowsAPI.IsWindow(m_hWnd_BlitDevice) != 0))
					WindowsAPI.ReleaseDC(m_hWnd_BlitDevice,m_hDC_BlitDevice);
			}
		}
		public override void Dispose()
		{
			Dispose(true);
		}
		#endregion

		#region  State Change Event Handlers
		/// <summary>
		/// Font height and pen width come from the transform scale, so both are rebuilt; a solid
		/// brush has no size and is left alone.
		/// </summary>
		private void SpaceChanged()
		{
			if (this.m_AutoUpdateAttributes)
			{
				FontChanged();
				PenChanged();
			}
		}
		/// <summary>
		/// Rebuilds all three GDI objects after many attribute values changed together.
		/// </summary>
		private void AttributesChanged()
		{
			if (this.m_AutoUpdateAttributes)
			{
				FontChanged();
				PenChanged();
				BrushChanged();
			}
		}
		/// <summary>
		/// On the first call SelectObject returns the DC's original font, which is saved for
		/// ResetBuffer; on later calls it returns this device's previous font, which is deleted
		/// right away, so one created font is selected at a time.
		/// </summary>
		private void FontChanged()
		{

			if (this.m_AutoUpdateAttributes)
			{
				if (m_OldFont == IntPtr.Zero)
				{
					m_OldFont = WindowsAPI.SelectObject(m_Buffer.DC, this.CreateFont());
					// A handle value of -1 is not recorded as the original; m_OldFont stays zero
					// so the next call again takes this first-selection path.
					if (m_OldFont.ToInt32() == -1)
					{
						m_OldFont = System.IntPtr.Zero;
					}
				}
				else
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, this.CreateFont()));
				}
			}
		}
		/// <summary>
		/// Same select-and-swap scheme as FontChanged, for the pen.
		/// </summary>
		private void PenChanged()
		{
			if (this.m_AutoUpdateAttributes)
			{
				if (this.m_OldPen == IntPtr.Zero)
				{
					this.m_OldPen = WindowsAPI.SelectObject(this.m_Buffer.DC, this.CreatePen());
					if (m_OldPen.ToInt32() == -1)
					{
						m_OldPen = System.IntPtr.Zero;
					}
				}
				else
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(this.m_Buffer.DC, this.CreatePen()));
				}
			}
		}
		/// <summary>
		/// Same select-and-swap scheme as FontChanged, for the brush.
		/// </summary>
		private void BrushChanged()
		{
			if (this.m_AutoUpdateAttributes)
			{
				if (this.m_OldBrush == IntPtr.Zero)
				{
					this.m_OldBrush = WindowsAPI.SelectObject(this.m_Buffer.DC, this.CreateBrush());
					if (m_OldBrush.ToInt32() == -1)
					{
						m_OldBrush = System.IntPtr.Zero;
					}
				}
				else
				{
					WindowsAPI.DeleteObject(WindowsAPI.SelectObject(this.m_Buffer.DC, this.CreateBrush()));
				}
			}
		}

		#endregion

		#region  State Change Helper Methods
		/// <summary>
		/// Integer arithmetic: 13 pixels at 96 DPI gives 13 * 72 / 96 = 936 / 96 = 9 points, the
		/// fraction dropped.
		/// </summary>
		private int PointSizeFromPixelSize(int PixelHeight)
		{
			// inverse of the standard formula for converting point size to pixel height
			return System.Math.Abs(PixelHeight) * 72 / WindowsAPI.GetDeviceCaps(m_Buffer.DC, WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
		}
		/// <summary>
		/// Example at 96 DPI: 10 points gives 10 * 96 / 72 = 13 after integer division, returned as
		/// -13; Reset stores that as the initial FontSize.
		/// </summary>
		private int PixelSizeFromPointSize(int PointHeight)
		{
			// standard formula for converting point size to pixel height
			return -System.Math.Abs(PointHeight * WindowsAPI.GetDeviceCaps(m_Buffer.DC, WindowsAPI.DeviceCapsIndex.LOGPIXELSY) / 72);
		}
		private IntPtr CreateFont()
		{
			return CreateFont(this.FontName, this.FontSize, this.FontStyle);
		}
		/// <summary>
		/// Builds a LOGFONTW, keeps it in m_CachedLogfont and creates the font from it. Each style
		/// test is an equality, so only a single-style value sets its field; a combined value such
		/// as Bold | Italic leaves Normal weight and the other flags zero.
		/// </summary>
		private IntPtr CreateFont(string FontName, double FontSize, System.Drawing.FontStyle FontStyle)
		{
			m_CachedLogfont = new Apex.CF.Win32API.WindowsAPI.LOGFONTW();
			m_CachedLogfont.lfFaceName = FontName;
			if (FontStyle == System.Drawing.FontStyle.Bold)
				m_CachedLogfont.lfWeight = WindowsAPI.FontWeight.Bold;
			else
				m_CachedLogfont.lfWeight = WindowsAPI.FontWeight.Normal;
			if (FontStyle == System.Drawing.FontStyle.Italic)
				m_CachedLogfont.lfItalic = 1;
			if (FontStyle == System.Drawing.FontStyle.Strikeout)
				m_CachedLogfont.lfStrikeOut = 1;
			if (FontStyle == System.Drawing.FontStyle.Underline)
				m_CachedLogfont.lfUnderline = 1;

			// Height comes from the length of the vector (0, FontSize) after transformation, so
			// rotation in the transform does not change it; with FontSize 2.5 and a uniform scale
			// of 4 the length is 10.
			PointF [] points = new PointF[1];
			points[0].X = 0;
			points[0].Y = (float)FontSize;
			this.m_Space.Transform.TransformVectors(points);
			Vector2D vector = new Vector2D(points[0].X, points[0].Y);

			// The sign of FontSize is lost here, so the negative initial size from
			// PixelSizeFromPointSize still yields a positive height. A length of 0.4 rounds to 0
			// and is lifted to 1 below; a length of exactly 0 stays 0 and disables text drawing.
			m_CachedLogfont.lfHeight = (int)System.Math.Abs(System.Math.Round(vector.Length));


			// non-zero sized objects shouldn't screw up when rounding this off
			if ((System.Math.Abs(vector.Length) > 0) && (m_CachedLogfont.lfHeight == 0))
				m_CachedLogfont.lfHeight = 1;
			
			return WindowsAPI.CreateFontIndirectW(ref m_CachedLogfont);
		}
		private IntPtr CreatePen()
		{
			return CreatePen(StrokeColor, StrokeLineJoin, StrokeOpacity, StrokePattern, StrokeWidth);
		}
		/// <summary>
		/// A zero opacity or zero alpha yields a PS_NULL pen, so strokes vanish while fills still
		/// draw. Otherwise the pen uses only the RGB channels, since a GDI pen has no transparency.
		/// </summary>
		private IntPtr CreatePen(Color StrokeColor, LineJoin StrokeLineJoin, byte StrokeOpacity, KnownLinePattern StrokePattern, double StrokeWidth)
		{
			WindowsAPI.LOGPEN lp= new WindowsAPI.LOGPEN();
			if ((StrokeOpacity != 0) && (StrokeColor.A != 0))
			{
				lp.lopnColor = WindowsAPI.RGB(StrokeColor.R,StrokeColor.G,StrokeColor.B);
				// Each listed dashed or dotted pattern maps to the one PS_DASH style; any other
				// value gets a solid pen.
				switch (StrokePattern)
				{
					case KnownLinePattern.Dash:
					case KnownLinePattern.Dash3:
					case KnownLinePattern.Dash3Space:
					case KnownLinePattern.Dot:
					case KnownLinePattern.Dot2:
					case KnownLinePattern.Dot2Space:
					case KnownLinePattern.DotSpace:
					case KnownLinePattern.Hidden:
					case KnownLinePattern.HiddenSpace:
					case KnownLinePattern.HiddenX2:
						// These are all dashed lines of various types:
						lp.lopnStyle = WindowsAPI.PenStyle.PS_DASH;
						break;
					case KnownLinePattern.Solid:
					default:
						lp.lopnStyle = WindowsAPI.PenStyle.PS_SOLID;
						break;
				}

				// Width is the transformed length of (0, StrokeWidth), rounded with Math.Round's
				// to-even rule: StrokeWidth 0.5 at scale 3 gives 1.5, then 2; 0.25 at scale 2
				// gives 0.5, then 0. A GDI pen width of 0 draws one pixel wide.
				if (this.m_Space != null)
				{
					PointF [] points = new PointF[1];
					points[0].X = 0;
					points[0].Y = (float)StrokeWidth;
					this.m_Space.Transform.TransformVectors(points);
					Vector2D vector = new Vector2D(points[0].X, points[0].Y);

					lp.lopnWidth.x = (int)System.Math.Round(vector.Length);
				}
				else
				{
					lp.lopnWidth.x = 0;
				}
			}
			else
			{
				lp.lopnStyle = WindowsAPI.PenStyle.PS_NULL;
			}

			return WindowsAPI.CreatePenIndirect(ref lp);
		}
		private IntPtr CreateBrush()
		{
			return CreateBrush(FillColor, FillOpacity, HatchColor, HatchPattern);
		}
		/// <summary>
		/// Returns a solid brush of the fill's RGB when fill opacity and alpha are both non-zero,
		/// otherwise the stock NULL_BRUSH, so polygons then draw as outlines only.
		/// </summary>
		private IntPtr CreateBrush(Color FillColor, byte FillOpacity, Color HatchColor, HatchStyle HatchPattern)
		{
			if ((FillOpacity != 0) && (FillColor.A != 0))
			{
				return WindowsAPI.CreateSolidBrush(WindowsAPI.RGB(FillColor.R,FillColor.G,FillColor.B));
			} 

			return WindowsAPI.GetStockObject(WindowsAPI.StockObject.NULL_BRUSH);
		}
		#endregion

		#region  RenderApi Implementation
		/// <summary>
		/// Reads DPI from the window DC first, then the buffer DC, and falls back to the base class
		/// when neither exists.
		/// </summary>
		public override SizeF Dpi
		{
			get
			{
				if (this.m_hDC_BlitDevice!= IntPtr.Zero)
				{
					int xDpi = WindowsAPI.GetDeviceCaps(m_hDC_BlitDevice, WindowsAPI.DeviceCapsIndex.LOGPIXELSX);
					int yDpi = WindowsAPI.GetDeviceCaps(m_hDC_BlitDevice, WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
					return new SizeF(xDpi, yDpi);
				}
				else if (m_Buffer != null)
				{
					int xDpi = WindowsAPI.GetDeviceCaps(m_Buffer.DC, WindowsAPI.DeviceCapsIndex.LOGPIXELSX);
					int yDpi = WindowsAPI.GetDeviceCaps(m_Buffer.DC, WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
					return new SizeF(xDpi, yDpi);
				}
				else
					return base.Dpi;
			}
		}
		/// <summary>
		/// Takes the screen DC with GetDC(Zero) and releases it before returning.
		/// </summary>
		static public SizeF DesktopDpi
		{
			get
			{
				IntPtr desktopDC = WindowsAPI.GetDC(System.IntPtr.Zero); // get dc for entire screen
				int xDpi = WindowsAPI.GetDeviceCaps(desktopDC, WindowsAPI.DeviceCapsIndex.LOGPIXELSX);
				int yDpi = WindowsAPI.GetDeviceCaps(desktopDC, WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
				WindowsAPI.ReleaseDC(System.IntPtr.Zero, desktopDC);
				return new SizeF(xDpi, yDpi);
			}
		}
		public override Size Size
		{
			get
			{
				return new Size(this.m_Width, this.m_Height);
			}
		}
		public override event EventHandler SizeChanged;
		public override Apex.Render.Engine Engine
		{
			get
			{
				return Apex.CE.Render.Win32.Instance;
			}
		}
		public override bool IsDisposed
		{
			get
			{
				return this.Disposed;
			}
		}
		/// <summary>
		/// Order matters: restore and drop the old buffer and handles, create a new buffer for a
		/// window device, set transparent background, then rebuild attributes and space with auto
		/// update off. For a buffer-only device the same caller buffer is kept. The auto-computed
		/// transform is off while projection and viewport are set, so it is computed once when
		/// turned back on.
		/// </summary>
		public override void Reset()
		{
			// remake buffer
			if (this.m_Buffer != null)
				this.ResetBuffer();
			this.ReleaseAttributes();
			if ((this.m_ValidWindow) && (this.m_hDC_BlitDevice != IntPtr.Zero))
				this.m_Buffer = new CEAPIBuffer(this.m_hDC_BlitDevice,this.m_Width, this.m_Height);
				
			if (this.m_OldBackgroundMode == 0)
				this.m_OldBackgroundMode = WindowsAPI.SetBkMode(this.m_Buffer.DC, WindowsAPI.BackgroundMode.Transparent);
			else
				WindowsAPI.SetBkMode(this.m_Buffer.DC, WindowsAPI.BackgroundMode.Transparent);

			this.m_AttributeStack = new Stack();
			this.m_AutoUpdateAttributes = false;
			// m_Attributes becomes the new object first, so the setter copies that object into
			// itself; with auto update off none of its setters build GDI objects.
			this.Attributes = this.m_Attributes = new RenderAttributes();
			// Stored in pixel units from the current DC's DPI, also recorded as the record's
			// InitialFontSize.
			this.Attributes.FontSize = Attributes.InitialFontSize = PixelSizeFromPointSize(10);
			this.m_Space = new Apex.Render.SpaceManager();
			this.m_Space.AutoComputeTransform = false;
			this.SetProjection(0, this.m_Buffer.Height, this.m_Buffer.Width, 0);
			// The Viewport setter also sets the DC clip region and ViewportClip to the full
			// buffer.
			this.Viewport = new Rectangle(0, 0, this.m_Buffer.Width, this.m_Buffer.Height);
			this.m_Space.AutoComputeTransform = true;
			// Auto update is still off here, so this call does nothing; the AttributesChanged
			// below builds the font, pen and brush.
			this.SpaceChanged();
			
			this.m_AutoUpdateAttributes = true;
			this.AttributesChanged();
		}
		/// <summary>
		/// Copies only the clip rectangle from buffer to window, at the same coordinates on both
		/// sides; a buffer-only device does nothing.
		/// </summary>
		public override void Show()
		{
			if ((m_ValidWindow) && (m_hDC_BlitDevice != System.IntPtr.Zero))
				WindowsAPI.BitBlt(m_hDC_BlitDevice, m_ViewportClip.Left, m_ViewportClip.Top, m_ViewportClip.Width, m_ViewportClip.Height, m_Buffer.DC, m_ViewportClip.Left, m_ViewportClip.Top, WindowsAPI.Rop.SRCCOPY);
		}


		/// <summary>
		/// Fills the viewport, limited by the DC clip region, with the RGB of an opaque color;
		/// alpha 0 does nothing and any other alpha is treated as opaque. The temporary brush is
		/// swapped back out and deleted, so the tracked brush stays selected.
		/// </summary>
		public override void Clear(Color color)
		{
			if (color.A != 0)
			{
				IntPtr solidBrush = WindowsAPI.CreateSolidBrush(WindowsAPI.RGB(color.R,color.G,color.B));
				IntPtr oldBrush = WindowsAPI.SelectObject(m_Buffer.DC, solidBrush);
				WindowsAPI.PatBlt(m_Buffer.DC, m_Viewport.Left, m_Viewport.Top, m_Viewport.Width, m_Viewport.Height, WindowsAPI.Rop.PATCOPY);
				WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, oldBrush));
			}
		}
		#endregion
		#region InvalidCEAPIProperties
				/// <summary>
				/// HCenter is Left | Right and VCenter is Top | Bottom, so a center test passes
				/// only when both bits are set. AlignmentFlagSet compares these values with
				/// Apex.SceneGraph.Alignment by integer, so both must share this bit layout.
				/// </summary>
				[Flags]
		private enum RealTextAlignments
		{
			None	= 0x00,
			Left	= 0x01,
			Right	= 0x02,
			HCenter = 0x03,
			Top		= 0x04,
			Bottom	= 0x08,
			VCenter = 0x0C
		}
		#endregion
		#region  Attribute Properties
		/// <summary>
		/// The setter copies each field into the current record through its property, with auto
		/// update off, then rebuilds GDI objects once; the record object itself is not replaced.
		/// SmoothingMode is not among the copied fields.
		/// </summary>
		public RenderAttributes Attributes
		{
			get
			{
				return m_Attributes;
			}
			set
			{
				bool OldAutoUpdateAttributes = this.m_AutoUpdateAttributes;
				this.m_AutoUpdateAttributes = false;
				this.FillColor = value.FillColor;
				this.FillOpacity = value.FillOpacity;
				this.FontName = value.FontName;
				this.FontSize = value.FontSize;
				this.FontStyle = value.FontStyle;
				this.HatchColor = value.HatchColor;
				this.HatchPattern = value.HatchPattern;
				this.StrokeColor = value.StrokeColor;
				this.StrokeLineJoin = value.StrokeLineJoin;
				this.StrokeOpacity = value.StrokeOpacity;
				this.StrokePattern = value.StrokePattern;
				this.StrokeWidth = value.StrokeWidth;
				this.TextAlignment = value.TextAlignment;
				this.Visibility = value.Visibility;
				this.m_AutoUpdateAttributes = OldAutoUpdateAttributes;
				AttributesChanged();
			}
		}
		/// <summary>
		/// Fixed mask reported to callers; it does not change with the current attributes.
		/// </summary>
		public AttributeFlags SupportedAttributes  
		{ 
			get 
			{ 
				return  AttributeFlags.Stroke 
					| AttributeFlags.StrokeColor
					| AttributeFlags.Fill
					| AttributeFlags.FillColor
					| AttributeFlags.Font
					| AttributeFlags.FontName
					| AttributeFlags.FontSize
					| AttributeFlags.FontStyle
					| AttributeFlags.Alignment
					| AttributeFlags.TextAlignment;
			} 
		}
		/// <summary>
		/// Also used as the text color by DrawTextVertex and DrawTextLine.
		/// </summary>
		public override System.Drawing.Color FillColor 
		{
			get
			{
				return m_Attributes.FillColor;
			}
			set
			{
				m_Attributes.FillColor = value;
				BrushChanged();
			}
		}
		public override byte FillOpacity 
		{
			get
			{
				return m_Attributes.FillOpacity;
			}
			set
			{
				m_Attributes.FillOpacity = value;
				BrushChanged();
			}
		}
		public override string FontName
		{
			get
			{
				return m_Attributes.FontName;
			}
			set
			{
				m_Attributes.FontName = value;
				FontChanged();
			}
		}
		/// <summary>
		/// In model units; CreateFont converts it to pixels through the current transform.
		/// </summary>
		public override double FontSize 
		{
			get
			{
				return m_Attributes.FontSize;
			}
			set
			{
				m_Attributes.FontSize = value;
				FontChanged();
			}
		}

		public override System.Drawing.FontStyle FontStyle 
		{
			get
			{
				return m_Attributes.FontStyle;
			}
			set
			{
				m_Attributes.FontStyle = value;
				FontChanged();
			}
		}
		public override System.Drawing.Color HatchColor 
		{
			get
			{
				return m_Attributes.HatchColor;
			}
			set
			{
				m_Attributes.HatchColor = value;
				BrushChanged();
			}
		}
		public override System.Drawing.Drawing2D.HatchStyle HatchPattern 
		{
			get
			{
				return m_Attributes.HatchPattern;
			}
			set
			{
				m_Attributes.HatchPattern = value;
				BrushChanged();
			}
		}
		/// <summary>
		/// Stored only; no GDI state depends on it.
		/// </summary>
		public override System.Drawing.Drawing2D.SmoothingMode SmoothingMode 
		{
			get
			{
				return m_Attributes.SmoothingMode;
			}
			set
			{
				m_Attributes.SmoothingMode = value;
			}
		}
		public override System.Drawing.Color StrokeColor 
		{
			get
			{
				return m_Attributes.StrokeColor;
			}
			set
			{
				m_Attributes.StrokeColor = value;
				PenChanged();
			}
		}
		public override byte StrokeOpacity 
		{
			get
			{
				return m_Attributes.StrokeOpacity;
			}
			set
			{
				m_Attributes.StrokeOpacity = value;
				PenChanged();
			}
		}
		public override System.Drawing.Drawing2D.LineJoin StrokeLineJoin 
		{
			get
			{
				return m_Attributes.StrokeLineJoin;
			}
			set
			{
				m_Attributes.StrokeLineJoin = value;
				PenChanged();
			}
		}
		public override double StrokeWidth 
		{
			get
			{
				return m_Attributes.StrokeWidth;
			}
			set
			{
				m_Attributes.StrokeWidth = value;
				PenChanged();
			}
		}
		public override KnownLinePattern StrokePattern 
		{ 
			get 
			{ 
				return m_Attributes.StrokePattern;
			}
			set 
			{ 
				m_Attributes.StrokePattern = value;
				PenChanged();
			}
		}
		/// <summary>
		/// Stored only; read by PositionAlignedText when placing text.
		/// </summary>
		public override Apex.SceneGraph.Alignment TextAlignment 
		{
			get
			{
				return m_Attributes.TextAlignment;
			}
			set
			{
				m_Attributes.TextAlignment = value;
			}
		}
		public override bool Visibility 
		{
			get
			{
				return m_Attributes.Visibility;
			}
			set
			{
				m_Attributes.Visibility = value;
			}
		}
		#endregion


		#region  State Transformation
		/// <summary>
		/// Pushes the result of Clone while Flags holds the given mask, then sets the live record's
		/// Flags back to All.
		/// </summary>
		public override void PushAttributes(AttributeFlags flags)
		{
			m_Attributes.Flags = flags;
			m_AttributeStack.Push(m_Attributes.Clone());

			m_Attributes.Flags = AttributeFlags.All;
		}
		/// <summary>
		/// Pops count entries and applies the last one popped. After pushes A, B, C,
		/// PopAttributes(2) pops C then B and applies B. A count of 0 applies a fresh default
		/// record, and popping an empty Stack throws InvalidOperationException.
		/// </summary>
		public override void PopAttributes(int count)
		{
			RenderAttributes oldAttributes = null;
			for (int ptr = 0; ptr < count; ptr++)
			{
				oldAttributes = (RenderAttributes)m_AttributeStack.Pop();
			}
			if (oldAttributes != null)
				Attributes = oldAttributes;
			else
				Attributes = new RenderAttributes();
		}
		/// <summary>
		/// Every transform change that alters the local view calls SpaceChanged so font height and
		/// pen width are rebuilt at the new scale.
		/// </summary>
		public override void PrependTransform(double scale, double rotation, double dx, double dy)
		{
			m_Space.TransformLocalView(scale, rotation, dx, dy);
			SpaceChanged();
		}

		public override void SetIdentityTransform()
		{
			m_Space.LocalView = new RealMatrixF();
			SpaceChanged();
		}

		public override void SetTransform(double m11, double m12, double e21, double e22, double dx, double dy)
		{
			m_Space.LocalView = new RealMatrixF((float)m11, (float)m12, (float)e21, (float)e22, (float)dx, (float)dy);
			SpaceChanged();
		}
		
		/// <summary>
		/// Saving the view does not change it, so nothing is rebuilt.
		/// </summary>
		public override void PushTransform()
		{
			m_Space.PushLocalView();
		}
		public override void PopTransform(int count)
		{
			m_Space.PopLocalView(count);
			SpaceChanged();
		}
		public override void GetProjection(out double left, out double top, out double right, out double bottom)
		{
			left = this.m_ProjectionWindow.Left;
			top = this.m_ProjectionWindow.Top;
			right = this.m_ProjectionWindow.Right;
			bottom = this.m_ProjectionWindow.Bottom;
		}
		/// <summary>
		/// Sets the clip region to the rectangle and deletes the temporary region, then routes
		/// through ViewportClip, which rebuilds the same clip, before updating the space manager.
		/// </summary>
		public override System.Drawing.Rectangle Viewport 
		{
			get
			{
				return m_Viewport;
			}
			set
			{
				IntPtr newViewport = WindowsAPI.CreateRectRgn(value.Left, value.Top, value.Right, value.Bottom);
				WindowsAPI.SelectClipRgn(m_Buffer.DC, newViewport);
				WindowsAPI.DeleteObject(newViewport);

				m_Viewport = value;
				ViewportClip = value;
				
				m_Space.SetViewportAsRect(this.m_Viewport);
				SpaceChanged();
			}
		}
		/// <summary>
		/// Resets the clip to the whole viewport and intersects it with the value, so clipping
		/// never exceeds the viewport. With viewport 0..100 and clip 50..200, drawing is clipped to
		/// 50..100, while m_ViewportClip keeps the full value that Show copies.
		/// </summary>
		public override System.Drawing.Rectangle ViewportClip 
		{
			get
			{
				return m_ViewportClip;
			}
			set
			{
				IntPtr oldViewport = WindowsAPI.CreateRectRgn(m_Viewport.Left, m_Viewport.Top, m_Viewport.Right, m_Viewport.Bottom);
				WindowsAPI.SelectClipRgn(m_Buffer.DC, oldViewport);
				WindowsAPI.DeleteObject(oldViewport);
				WindowsAPI.IntersectClipRect(m_Buffer.DC, value.Left, value.Top, value.Right, value.Bottom);
				m_ViewportClip = value;
			}
		}
		#endregion





		#region  Drawing Methods
		public override void TransformPoints(Space toSpace, Space fromSpace, TelleZo.Point2D[] points)
		{
			m_Space.TransformPoints(toSpace, fromSpace, points);
		}
		public override void TransformVectors(Space toSpace, Space fromSpace, TelleZo.Vector2D[] vectors)
		{
			m_Space.TransformVectors(toSpace, fromSpace, vectors);
		}
		/// <summary>
		/// Returns false for any flags, so callers never skip drawing on this device's account.
		/// </summary>
		public override bool IsInvisible(AttributeFlags flags)
		{
			return false;
		}
		#region ExtentUnion
		/// <summary>
		/// Grows the box to include the point; the box may start inverted, with min above max.
		/// </summary>
		private void PointExtentUnion(Point2D point, ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			minX = (minX < point.X) ? minX : point.X;
			minY = (minY < point.Y) ? minY : point.Y;
			maxX = (maxX > point.X) ? maxX : point.X;
			maxY = (maxY > point.Y) ? maxY : point.Y;
		}
		/// <summary>
		/// Most geometry reports its own extent. Text also adds the four corners of its world-space
		/// box from GetTextWorldInfo; the TextVertex branch repeats DrawTextVertex's rotation flip
		/// so the box matches the drawn text.
		/// </summary>
		public override void ExtentUnion(TelleZo.IGeometry g, ref double minX, ref double minY, ref double maxX, ref double maxY)
		{
			if (g is LineSegment)
			{
				g.ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
			}
			else if (g is ArcSegment)
			{
				g.ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
			}
			else if (g is PolyLine)
			{
				g.ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
			}
			else if (g is TextLine)
			{
				g.ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
				Vector2D horizontal;
				Vector2D vertical;
				Point2D position;
				this.GetTextWorldInfo((TelleZo.TextLine)g, out position, out horizontal, out vertical);
				Vector2D diag = horizontal + vertical;
				this.PointExtentUnion(position, ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(horizontal), ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(vertical), ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(diag), ref minX, ref minY, ref maxX, ref maxY);
			}
			else if (g is TextVertex)
			{
				// A new vertex from the same text, position and rotation, so changing its rotation
				// leaves the caller's geometry untouched.
				TextVertex TextVertex = ((TelleZo.TextVertex)g);
				TextVertex = new TextVertex(TextVertex.Text, TextVertex.V.Position, TextVertex.Rotation);
				bool ctrOneEighty = false;
				float LastRotation = 0;
				Apex.SceneGraph.Alignment ctrLastAlignment = 0;
				bool ctrAlignment = false;
				// Wraps into [0, 360): -30 becomes 330 and 450 becomes 90.
				double WrappedRotation = TextVertex.Rotation;
				while (WrappedRotation >= 360.0)
					WrappedRotation -= 360.0;
				while (WrappedRotation < 0.0)
					WrappedRotation += 360;
				// Angles in (90, 180) gain 180 and those in [180, 270] lose 180, so 135 becomes
				// 315 and 200 becomes 20.
				if ((WrappedRotation > 90.0) && (WrappedRotation < 180.0))
				{
					LastRotation = TextVertex.Rotation;
					TextVertex.Rotation += 180;
					ctrOneEighty = true;
				}
				else if ((WrappedRotation >= 180.0) && (WrappedRotation <= 270.0))
				{
					LastRotation = TextVertex.Rotation;
					TextVertex.Rotation -= 180;
					ctrOneEighty = true;
				}
				else if ((WrappedRotation > 270.0) && (WrappedRotation < 360.0))
				{
					ctrAlignment = true;
					ctrLastAlignment = this.Attributes.TextAlignment;
					if (!AlignmentFlagSet(this.Attributes.TextAlignment, RealTextAlignments.VCenter))
					{
						if (AlignmentFlagSet(this.Attributes.TextAlignment, RealTextAlignments.Bottom))
						{
							this.Attributes.TextAlignment = (this.Attributes.TextAlignment ^ Apex.SceneGraph.Alignment.Bottom) | Apex.SceneGraph.Alignment.Top;
						}
						else if (AlignmentFlagSet(this.Attributes.TextAlignment, RealTextAlignments.Top))
						{
							this.Attributes.TextAlignment = (this.Attributes.TextAlignment ^ Apex.SceneGraph.Alignment.Top) | Apex.SceneGraph.Alignment.Bottom;
						}
					}
				}
				((Geometry)TextVertex).ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
				Vector2D horizontal;
				Vector2D vertical;
				Point2D position;
				this.GetTextWorldInfo(TextVertex, out position, out horizontal, out vertical);
				Vector2D diag = horizontal + vertical;
				this.PointExtentUnion(position, ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(horizontal), ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(vertical), ref minX, ref minY, ref maxX, ref maxY);
				this.PointExtentUnion(position.Translate(diag), ref minX, ref minY, ref maxX, ref maxY);

				if (ctrOneEighty)
				{
					TextVertex.Rotation = LastRotation;
				}
				// Attributes returns m_Attributes, so this undoes the swap on that same record.
				if (ctrAlignment)
				{
					this.m_Attributes.TextAlignment = ctrLastAlignment;
				}
			}
			else
			{
				g.ExtentUnion(ref minX, ref minY, ref maxX, ref maxY);
			}
		}
		#endregion
		/// <summary>
		/// Doubles until the size fits: at 1024, a request for 3000 goes to 2048, then 4096. The
		/// old array is dropped without copying, since callers refill it.
		/// </summary>
		private void PolyCapacity(int newSize)
		{
			// increase capacity to accommodate new size
			bool newPolyNeeded = false;
			while (newSize > m_PolySize)
			{
				m_PolySize *= 2;
				newPolyNeeded = true;
			}
			
			// replace old, undersized array
			if (newPolyNeeded)
			{
				m_Poly = new PointF[m_PolySize];
			}
		}
		/// <summary>
		/// Copies the start vertex of each segment; an open polyline also needs the last segment's
		/// end vertex, so three open segments give four points. Points are transformed in place,
		/// rounded to whole pixels, then a closed one goes to Polygon, which fills with the brush,
		/// and an open one to Polyline.
		/// </summary>
		public override void DrawPolyLine(PolyLine polyLine)
		{
			int segmentCount = polyLine.Count;
			if (polyLine.IsClosed)
				PolyCapacity(segmentCount);
			else
				PolyCapacity(segmentCount + 1);
			int dest = 0;
			foreach(ILine Line in polyLine.Segments)
			{
				m_Poly[dest].X = (float)Line.V1.X;
				m_Poly[dest].Y = (float)Line.V1.Y;
				dest++;
				// True only after the last segment's start point, which is when the end point
				// fills the extra slot.
				if ((dest == segmentCount) && (!polyLine.IsClosed))
				{
					m_Poly[dest].X = (float)Line.V2.X;
					m_Poly[dest].Y = (float)Line.V2.Y;
				}
			}
			if (!polyLine.IsClosed)
				segmentCount ++;
			m_Space.Transform.TransformPoints(m_Poly, segmentCount);

			// Allocated fresh on each call, unlike m_Poly.
			WindowsAPI.POINT [] points = new WindowsAPI.POINT[segmentCount];

			for (int i = 0; i < segmentCount; i++)
			{
				points[i].x = (int)System.Math.Round(m_Poly[i].X);
				points[i].y = (int)System.Math.Round(m_Poly[i].Y);
			}

			if (polyLine.IsClosed)
				WindowsAPI.Polygon(m_Buffer.DC, points, points.Length);
			else
				WindowsAPI.Polyline(m_Buffer.DC, points, points.Length);
		}
		public override void DrawLineSegment(LineSegment lineSegment)
		{
			Line[0].X = (float)(lineSegment.V1.X);
			Line[0].Y = (float)(lineSegment.V1.Y);
			Line[1].X = (float)(lineSegment.V2.X);
			Line[1].Y = (float)(lineSegment.V2.Y);
			// Both ends are mapped to pixels and rounded, then drawn with the current pen.
			m_Space.Transform.TransformPoints(Line);
			LineOut[0].x = (int)System.Math.Round(Line[0].X);
			LineOut[0].y = (int)System.Math.Round(Line[0].Y);
			LineOut[1].x = (int)System.Math.Round(Line[1].X);
			LineOut[1].y = (int)System.Math.Round(Line[1].Y);
			
			WindowsAPI.Polyline(m_Buffer.DC, LineOut, 2);
		}
		/// <summary>
		/// A central angle in [0, 0.0001] is drawn as the straight chord; a negative angle falls
		/// outside that range and is split into a polyline.
		/// </summary>
		public override void DrawArcSegment(ArcSegment arcSegment)
		{
			if ((0 <= arcSegment.CentralAngle) && (arcSegment.CentralAngle <= .0001))
			{
				this.DrawLineSegment(arcSegment);
				return;
			}

			DrawPolyLine(Apex.Render.Splitter.SplitArc(arcSegment,ArcEstimate));
		}
		/// <summary>
		/// True when every bit of the mask is set: Left | Top (0x05) tested against HCenter (0x03)
		/// gives 0x01, so false.
		/// </summary>
		private bool AlignmentFlagSet(Apex.SceneGraph.Alignment alignment, CEAPIDevice.RealTextAlignments realAlignment)
		{
			if (((int)alignment & (int)realAlignment) == (int)realAlignment)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Moves the anchor backward along the size vectors. Horizontally, Left alone means no
		/// shift, Right alone the full width, and other cases half. Vertically, Top alone means the
		/// full height, Bottom alone none, and other cases half. With width 40 along +x and Right,
		/// x moves by -40.
		/// </summary>
		public Point2D PositionAlignedText(Vector2D horizontalSize, Vector2D verticalSize, IVertex vertex)
		{
			Point2D position = vertex.Position;
			if (!AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Left) || AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.HCenter))
			{
				if (AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Right) && !AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.HCenter))
				{
					position = position.TranslatePolar(-horizontalSize.Length, horizontalSize.Direction);
				}
				else
				{
					position = position.TranslatePolar(-horizontalSize.Length / 2.0, horizontalSize.Direction);
				}
			}
			if (AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Top) && !AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.VCenter))
			{
				position = position.TranslatePolar(-verticalSize.Length, verticalSize.Direction);
			}
			else if (!AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Bottom) || AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.VCenter))
			{
				position = position.TranslatePolar(-verticalSize.Length / 2.0, verticalSize.Direction);
			}
			return position;
		}
		/// <summary>
		/// Horizontal placement uses the line itself: Left starts at V1, Right ends at V2, and
		/// other cases center on the midpoint. Vertical placement follows the vertex version.
		/// </summary>
		public Point2D PositionAlignedText(Vector2D horizontalSize, Vector2D verticalSize, ILine line)
		{
			Vector2D lineVector = new Vector2D(line.V1.Position, line.V2.Position);
			Point2D position;
			if (AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Left) && !AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.HCenter))
			{
				position = line.V1.Position;
			}
			else if (AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Right) && !AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.HCenter))
			{
				position = line.V2.Position.TranslatePolar(-horizontalSize.Length, horizontalSize.Direction);
			}
			else
			{
				position = line.Interpolate(0.5).TranslatePolar(-horizontalSize.Length / 2.0, horizontalSize.Direction);
			}
			if (AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Top) && !AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.VCenter))
			{
				position = position.TranslatePolar(-verticalSize.Length, verticalSize.Direction);
			}
			else if (!AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.Bottom) || AlignmentFlagSet(this.TextAlignment, CEAPIDevice.RealTextAlignments.VCenter))
			{
				position = position.TranslatePolar(-verticalSize.Length / 2.0, verticalSize.Direction);
			}
			return position;
		}
		/// <summary>
		/// Text size vectors are rotated by the vertex rotation in degrees, and the aligned corner
		/// is returned; position plus the horizontal and vertical vectors spans the text box.
		/// </summary>
		public void GetTextWorldInfo(TextVertex textVertex, out Point2D position, out Vector2D horizontalSize, out Vector2D verticalSize)
		{
			this.GetTransformedTextSize(textVertex.Text, out horizontalSize, out verticalSize);
			Angle angle = Angle.Deg(textVertex.Rotation);
			horizontalSize = horizontalSize.Rotate(angle);
			verticalSize = verticalSize.Rotate(angle);
			position = this.PositionAlignedText(horizontalSize, verticalSize, textVertex.V);
		}

		/// <summary>
		/// Same as the vertex version, except the size vectors are rotated to the line's direction.
		/// </summary>
		public void GetTextWorldInfo(TextLine textLine, out Point2D position, out Vector2D horizontalSize, out Vector2D verticalSize)
		{
			this.GetTransformedTextSize(textLine.Text, out horizontalSize, out verticalSize);
			Vector2D lineVector = new Vector2D(textLine.Line.V1.Position, textLine.Line.V2.Position);
			horizontalSize = horizontalSize.Rotate(lineVector.Direction);
			verticalSize = verticalSize.Rotate(lineVector.Direction);
			position = this.PositionAlignedText(horizontalSize, verticalSize, textLine.Line);
		}
		/// <summary>
		/// Applies the same rotation flip and alignment swap as ExtentUnion, finds the aligned box,
		/// then draws from the corner reached by adding the vertical vector, using a rotated copy
		/// of the cached font when needed.
		/// </summary>
		public override void DrawTextVertex(TextVertex textVertex)
		{
			// skip if no font
			if (!(m_CachedLogfont.lfHeight > 0)) return;

			// properly position text being rotated
			TextVertex TextVertex = textVertex;
			// Works on a copy so the rotation changes below never reach the scene's vertex.
			TextVertex = new TextVertex(TextVertex.Text, TextVertex.V.Position, TextVertex.Rotation);
			bool ctrOneEighty = false;
			bool ctrAlignment = false;
			Apex.SceneGraph.Alignment ctrLastAlignment = 0;
			float LastRotation = 0;
			double WrappedRotation = TextVertex.Rotation;
			while (WrappedRotation >= 360.0)
				WrappedRotation -= 360.0;
			while (WrappedRotation < 0.0)
				WrappedRotation += 360;
			if ((WrappedRotation > 90.0) && (WrappedRotation < 180.0))
			{
				LastRotation = TextVertex.Rotation;
				TextVertex.Rotation += 180;
				ctrOneEighty = true;
			}
			else if ((WrappedRotation >= 180.0) && (WrappedRotation <= 270.0))
			{
				LastRotation = TextVertex.Rotation;
				TextVertex.Rotation -= 180;
				ctrOneEighty = true;
			}
			else if ((WrappedRotation > 270.0) && (WrappedRotation < 360.0))
			{
				ctrAlignment = true;
				ctrLastAlignment = this.Attributes.TextAlignment;
				if (!AlignmentFlagSet(this.Attributes.TextAlignment, CEAPIDevice.RealTextAlignments.VCenter))
				{
					if (AlignmentFlagSet(this.Attributes.TextAlignment, CEAPIDevice.RealTextAlignments.Bottom))
					{
						this.Attributes.TextAlignment = (this.Attributes.TextAlignment ^ Apex.SceneGraph.Alignment.Bottom) | Apex.SceneGraph.Alignment.Top;
					}
					else if (AlignmentFlagSet(this.Attributes.TextAlignment, CEAPIDevice.RealTextAlignments.Top))
					{
						this.Attributes.TextAlignment = (this.Attributes.TextAlignment ^ Apex.SceneGraph.Alignment.Top) | Apex.SceneGraph.Alignment.Bottom;
					}
				}
			}
			
			Vector2D horizontal;
			Vector2D vertical;
			Point2D position;
			this.GetTextWorldInfo(TextVertex, out position, out horizontal, out vertical);

			position = position.Translate(vertical);

			PointF [] points = new PointF[1];
			points[0].X = (float)position.X;
			points[0].Y = (float)position.Y;
			this.m_Space.Transform.TransformPoints(points);

			PointF [] v = new PointF[1];
			v[0].X = (float)horizontal.X;
			v[0].Y = (float)horizontal.Y;
			this.m_Space.Transform.TransformVectors(v);

			// Y is negated because buffer rows grow downward while GDI escapement is measured
			// counterclockwise.
			Vector2D newVector = new Vector2D((double)v[0].X, (double)-v[0].Y);

            float angle = Convert.ToSingle(Angle.ToArcDeg(newVector.Direction));
			WindowsAPI.LOGFONTW currentFont;
			IntPtr oldFont = IntPtr.Zero;
			// A zero angle draws with the font already selected; otherwise a temporary font is
			// built from the cached LOGFONTW.
			if (angle != 0)
			{
				currentFont = m_CachedLogfont;
				// GDI takes tenths of a degree, so 30 degrees becomes 300.
				currentFont.lfEscapement = currentFont.lfOrientation = (int)Math.Round(angle * 10.0);
				oldFont = WindowsAPI.SelectObject(m_Buffer.DC, WindowsAPI.CreateFontIndirectW(ref currentFont));
			}

			// set text color
			uint oldTextColor = WindowsAPI.SetTextColor(m_Buffer.DC, WindowsAPI.RGB(this.FillColor.R, this.FillColor.G, this.FillColor.B));

			// The text color comes from FillColor and is restored after the call; the pixel origin
			// is the rounded transformed point.
			WindowsAPI.ExtTextOutW(m_Buffer.DC, (int)Math.Round(points[0].X), (int)Math.Round(points[0].Y), 0, IntPtr.Zero, TextVertex.Text.ToCharArray(), (uint) TextVertex.Text.Length, IntPtr.Zero);
			// restore text color
			WindowsAPI.SetTextColor(m_Buffer.DC, oldTextColor);

			// Selecting the saved font back returns the temporary rotated font, which is deleted,
			// leaving the tracked font selected.
			if (angle != 0)
				WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, oldFont));

			if (ctrOneEighty)
			{
				TextVertex.Rotation = LastRotation;
			}
			// Attributes returns m_Attributes, so this restores the alignment that was swapped
			// above.
			if (ctrAlignment)
			{
				this.m_Attributes.TextAlignment = ctrLastAlignment;
			}
		}
		/// <summary>
		/// Like DrawTextVertex without the rotation flip or alignment swap: the angle comes from
		/// the line direction and alignment is taken relative to the line.
		/// </summary>
		public override void DrawTextLine(TextLine textLine)
		{
			if (!(m_CachedLogfont.lfHeight > 0)) return;
			Vector2D horizontal;
			Vector2D vertical;
			Point2D position;
			this.GetTextWorldInfo(textLine, out position, out horizontal, out vertical);
			position = position.Translate(vertical);

			PointF [] points = new PointF[1];
			points[0].X = (float)position.X;
			points[0].Y = (float)position.Y;
			this.m_Space.Transform.TransformPoints(points);

			PointF [] v = new PointF[1];
			v[0].X = (float)horizontal.X;
			v[0].Y = (float)horizontal.Y;
			m_Space.Transform.TransformVectors(v);
			Vector2D newVector = new Vector2D((double)v[0].X, (double)-v[0].Y);

            float angle = Convert.ToSingle(Angle.ToArcDeg(newVector.Direction));
			WindowsAPI.LOGFONTW currentFont;
			IntPtr oldFont = IntPtr.Zero;
			if (angle != 0)
			{
				currentFont = m_CachedLogfont;
				currentFont.lfEscapement = currentFont.lfOrientation = (int)Math.Round(angle * 10.0);
				oldFont = WindowsAPI.SelectObject(m_Buffer.DC, WindowsAPI.CreateFontIndirectW(ref currentFont));
			}




			// set text color
			uint oldTextColor = WindowsAPI.SetTextColor(m_Buffer.DC, WindowsAPI.RGB(this.FillColor.R, this.FillColor.G, this.FillColor.B));

			WindowsAPI.ExtTextOutW(m_Buffer.DC, (int)Math.Round(points[0].X), (int)Math.Round(points[0].Y), 0, IntPtr.Zero, textLine.Text.ToCharArray(), (uint) textLine.Text.Length, IntPtr.Zero);

			// restore text color
			WindowsAPI.SetTextColor(m_Buffer.DC, oldTextColor);
			
			// restore old font
			if (angle != 0)
				WindowsAPI.DeleteObject(WindowsAPI.SelectObject(m_Buffer.DC, oldFont));
		}
		/// <summary>
		/// Accepts only CEAPIBuffer sources and throws otherwise. toPoint is relative to the
		/// viewport origin, so viewport (10, 20) and toPoint (5, 5) write at (15, 25); the copy is
		/// limited by the DC clip region.
		/// </summary>
		public override void DrawPixelBlock(PixelBuffer fromBuffer, System.Drawing.Rectangle fromRect, System.Drawing.Point toPoint)
		{
			if (!(fromBuffer is CEAPIBuffer))
			{
				throw new InvalidOperationException();
			}

			CEAPIBuffer cfBufferFrom = (CEAPIBuffer)fromBuffer;

			int dest_x = this.Viewport.X + toPoint.X;
			int dest_y = this.Viewport.Y + toPoint.Y;

			int width = fromRect.Width;
			int height = fromRect.Height;

			int source_x = fromRect.Left;
			int source_y = fromRect.Top;

			WindowsAPI.BitBlt(m_Buffer.DC, dest_x, dest_y,  width, height, cfBufferFrom.DC, source_x, source_y, WindowsAPI.Rop.SRCCOPY);
		}

		#endregion
	}
}
