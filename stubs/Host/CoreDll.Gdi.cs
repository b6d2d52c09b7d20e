// Stand-in for the Pocket PC host: coredll.dll's GDI over System.Drawing. Device contexts, pens,
// brushes, fonts, bitmaps and regions live in one table under small integer handles; the lock
// keeps it whole when finalizers delete objects from their own thread.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PlusDraw.Host
{
	public static partial class CoreDll
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct LOGFONT
		{
			public int lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
			public byte lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		class GdiPen { public Pen Pen; }		// Pen null: PS_NULL, no stroke
		class GdiBrush { public Brush Brush; }	// Brush null: NULL_BRUSH, no fill
		class GdiRegion { public Rectangle Rect; }
		class GdiFont
		{
			public LOGFONT Lf;
			Font m_Font;
			// lfHeight < 0 is the character height in pixels, > 0 the cell height.
			public Font Font
			{
				get
				{
					if (m_Font != null)
						return m_Font;
					FontStyle style = (Lf.lfWeight >= 600 ? FontStyle.Bold : 0) | (Lf.lfItalic != 0 ? FontStyle.Italic : 0)
						| (Lf.lfUnderline != 0 ? FontStyle.Underline : 0) | (Lf.lfStrikeOut != 0 ? FontStyle.Strikeout : 0);
					FontFamily family;
					try { family = new FontFamily(Lf.lfFaceName); }
					catch (ArgumentException) { family = FontFamily.GenericSansSerif; }
					// A height of 0 always becomes 12 pixels in this stub.
					float size = Lf.lfHeight < 0 ? -Lf.lfHeight : Lf.lfHeight > 0
						? Lf.lfHeight * family.GetEmHeight(style) / (float)family.GetLineSpacing(style) : 12;
					return m_Font = new Font(family, size, style, GraphicsUnit.Pixel);
				}
			}
		}

		// A window DC draws onto the window (0: the screen, not drawn on); a memory DC onto its bitmap.
		class Dc
		{
			public bool Memory;
			public IntPtr Window;
			public IntPtr[] Handles = new IntPtr[4];	// selected pen, brush, font, bitmap
			public object[] Objects = new object[4];
			public Rectangle? Clip;
			public int TextColor, BkColor = 0xFFFFFF, BkMode = 2;
			Graphics m_Graphics;

			public Bitmap Bitmap { get { return (Bitmap)Objects[3]; } }
			public GdiPen Pen { get { return (GdiPen)Objects[0]; } }
			public GdiBrush Brush { get { return (GdiBrush)Objects[1]; } }
			public GdiFont Font { get { return (GdiFont)Objects[2]; } }

			public Graphics Open()
			{
				Graphics g;
				if (Memory)
					g = m_Graphics ?? (m_Graphics = Graphics.FromImage(Bitmap));
				else if (Window == IntPtr.Zero)
					return null;
				else
					g = Ctl(Window) != null ? Ctl(Window).CreateGraphics() : Graphics.FromHwnd(Window);
				if (Clip.HasValue)
					g.SetClip(Clip.Value);
				else
					g.ResetClip();
				return g;
			}

			public void Close(Graphics g)
			{
				if (!Memory)
					g.Dispose();
			}

			public void Release()
			{
				if (m_Graphics != null)
					m_Graphics.Dispose();
				m_Graphics = null;
			}
		}

		static readonly object s_Lock = new object();
		static readonly Dictionary<int, object> s_Objects = new Dictionary<int, object>();
		static int s_Next = 0x100;	// handles below are stock objects, never deleted
		static readonly StringFormat s_Format = new StringFormat(StringFormat.GenericTypographic);
		static readonly Graphics s_Measure = Graphics.FromImage(new Bitmap(1, 1));

		static CoreDll()
		{
			int[] grey = { 255, 192, 128, 64, 0 };
			for (int i = 0; i < grey.Length; i++)	// WHITE_BRUSH ... BLACK_BRUSH
				s_Objects[i + 1] = new GdiBrush { Brush = new SolidBrush(Color.FromArgb(grey[i], grey[i], grey[i])) };
			s_Objects[5 + 1] = new GdiBrush();	// NULL_BRUSH
			s_Objects[6 + 1] = new GdiPen { Pen = new Pen(Color.White) };
			s_Objects[7 + 1] = new GdiPen { Pen = new Pen(Color.Black) };
			s_Objects[8 + 1] = new GdiPen();	// NULL_PEN
			s_Objects[13 + 1] = new GdiFont { Lf = new LOGFONT { lfHeight = -12, lfWeight = 400, lfFaceName = "Tahoma" } };
			s_Objects[0xFF] = new Bitmap(1, 1, PixelFormat.Format32bppRgb);	// the bitmap of a new memory DC
			s_Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
		}

		internal static IntPtr Add(object o)
		{
			lock (s_Lock)
			{
				s_Objects[++s_Next] = o;
				return (IntPtr)s_Next;
			}
		}

		internal static object Get(IntPtr h)
		{
			object o;
			lock (s_Lock)
				s_Objects.TryGetValue((int)(long)h, out o);
			return o;
		}

		internal static object Remove(IntPtr h)
		{
			object o = Get(h);
			lock (s_Lock)
				if ((long)h >= 0x100)
					s_Objects.Remove((int)(long)h);
			return o;
		}

		static Color Colour(int c)
		{
			return Color.FromArgb(c & 0xFF, (c >> 8) & 0xFF, (c >> 16) & 0xFF);
		}

		static PointF[] Points(IntPtr apt, int count)
		{
			PointF[] points = new PointF[count];
			for (int i = 0; i < count; i++)
				points[i] = new PointF(Marshal.ReadInt32(apt, i * 8), Marshal.ReadInt32(apt, i * 8 + 4));
			return points;
		}

		static int Draw(IntPtr hdc, Action<Dc, Graphics> draw)
		{
			lock (s_Lock)
			{
				Dc dc = Get(hdc) as Dc;
				Graphics g = dc != null ? dc.Open() : null;
				if (g == null)
					return 0;
				try { draw(dc, g); }
				finally { dc.Close(g); }
				return 1;
			}
		}

		static Dc NewDc(bool memory, IntPtr hWnd)
		{
			Dc dc = new Dc { Memory = memory, Window = hWnd };
			foreach (int stock in new[] { 7 + 1, 0 + 1, 13 + 1, 0xFF })	// BLACK_PEN, WHITE_BRUSH, SYSTEM_FONT, 1x1 bitmap
				Select(dc, (IntPtr)stock);
			return dc;
		}

		static int Kind(object o)
		{
			return o is GdiPen ? 0 : o is GdiBrush ? 1 : o is GdiFont ? 2 : o is Bitmap ? 3 : -1;
		}

		static IntPtr Select(Dc dc, IntPtr h)
		{
			object o = Get(h);
			int kind = Kind(o);
			if (kind < 0 || (kind == 3 && !dc.Memory))
				return IntPtr.Zero;
			IntPtr old = dc.Handles[kind];
			dc.Handles[kind] = h;
			dc.Objects[kind] = o;
			if (kind == 3)
				dc.Release();
			return old;
		}

		public static IntPtr GetDC(IntPtr hWnd)
		{
			return Add(NewDc(false, hWnd));
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return Remove(hDC) is Dc ? 1 : 0;
		}

		public static IntPtr CreateCompatibleDC(IntPtr hdc)
		{
			return Add(NewDc(true, IntPtr.Zero));
		}

		public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy)
		{
			return Add(new Bitmap(Math.Max(cx, 1), Math.Max(cy, 1), PixelFormat.Format32bppRgb));
		}

		public static int DeleteDC(IntPtr hdc)
		{
			lock (s_Lock)
			{
				Dc dc = Remove(hdc) as Dc;
				if (dc != null)
					dc.Release();
				return dc != null ? 1 : 0;
			}
		}

		public static IntPtr SelectObject(IntPtr hdc, IntPtr h)
		{
			lock (s_Lock)
			{
				Dc dc = Get(hdc) as Dc;
				if (dc == null)
					return IntPtr.Zero;
				GdiRegion region = Get(h) as GdiRegion;
				if (region != null)
					return (IntPtr)SelectClipRgn(hdc, h);
				return Select(dc, h);
			}
		}

		// A bitmap still selected into a DC is left to the collector.
		public static int DeleteObject(IntPtr ho)
		{
			lock (s_Lock)
			{
				if ((long)ho < 0x100)
					return Get(ho) != null ? 1 : 0;
				object o = Remove(ho);
				Bitmap bitmap = o as Bitmap;
				if (bitmap != null)
				{
					// GDI refuses to delete a bitmap that is still selected into a DC and returns
					// zero. Here the handle has already left the table, and 1 is returned while
					// the bitmap itself stays alive.
					foreach (object other in s_Objects.Values)
						if (other is Dc && ((Dc)other).Bitmap == bitmap)
							return 1;
					bitmap.Dispose();
				}
				return o != null ? 1 : 0;
			}
		}

		public static IntPtr GetStockObject(int i)
		{
			return Get((IntPtr)(i + 1)) != null ? (IntPtr)(i + 1) : IntPtr.Zero;
		}

		public static int GetObjectW(IntPtr h, int c, IntPtr pv)
		{
			GdiFont font = Get(h) as GdiFont;
			// Only fonts are answered. A pen, brush or bitmap handle gives 0, unlike GDI's
			// GetObject, which fills their structures too.
			if (font == null || c < Marshal.SizeOf(typeof(LOGFONT)))
				return 0;
			Marshal.StructureToPtr(font.Lf, pv, false);
			return Marshal.SizeOf(typeof(LOGFONT));
		}

		public static int SetBkMode(IntPtr hdc, int mode)
		{
			Dc dc = Get(hdc) as Dc;
			if (dc == null)
				return 0;
			int old = dc.BkMode;
			dc.BkMode = mode;
			return old;
		}

		public static int SetTextColor(IntPtr hdc, int color)
		{
			Dc dc = Get(hdc) as Dc;
			if (dc == null)
				return -1;	// CLR_INVALID
			int old = dc.TextColor;
			dc.TextColor = color;
			return old;
		}

		// LOGPEN: lopnStyle, lopnWidth (POINT), lopnColor. Width 0 is one pixel.
		public static IntPtr CreatePenIndirect(IntPtr plpen)
		{
			int style = Marshal.ReadInt32(plpen, 0);
			if (style == 5)	// PS_NULL
				return Add(new GdiPen());
			// Only PS_DASH gets a dash pattern here, so PS_DOT, PS_DASHDOT and the other styles
			// draw as solid lines, unlike GDI.
			Pen pen = new Pen(Colour(Marshal.ReadInt32(plpen, 12)), Math.Max(Marshal.ReadInt32(plpen, 4), 1));
			if (style == 1)	// PS_DASH
				pen.DashStyle = DashStyle.Dash;
			return Add(new GdiPen { Pen = pen });
		}

		public static IntPtr CreateSolidBrush(int color)
		{
			return Add(new GdiBrush { Brush = new SolidBrush(Colour(color)) });
		}

		public static IntPtr CreateFontIndirectW(IntPtr lplf)
		{
			return Add(new GdiFont { Lf = (LOGFONT)Marshal.PtrToStructure(lplf, typeof(LOGFONT)) });
		}

		public static int GetDeviceCaps(IntPtr hdc, int index)
		{
			Dc dc = Get(hdc) as Dc;
			Func<Size> size = () => dc != null && dc.Memory ? dc.Bitmap.Size : Screen.PrimaryScreen.Bounds.Size;	// only these two need a screen
			switch (index)
			{
				case 8: return size().Width;		// HORZRES
				case 10: return size().Height;	// VERTRES
				case 12: return 32;				// BITSPIXEL
				case 14: return 1;				// PLANES
				// The stub always reports 96 dots per inch, whatever the display's setting, unlike
				// Windows, which reports the real value. Any other index gives 0.
				case 88: case 90: return 96;	// LOGPIXELSX, LOGPIXELSY
				default: return 0;
			}
		}

		// PATCOPY paints with the brush, BLACKNESS and WHITENESS with black and white.
		public static int PatBlt(IntPtr hdc, int x, int y, int w, int h, int rop)
		{
			return Draw(hdc, (dc, g) =>
			{
				// Only PATCOPY, BLACKNESS and WHITENESS paint anything here. Other raster
				// operations, such as DSTINVERT or PATINVERT, leave the DC untouched, though the
				// call still returns 1.
				Brush brush = rop == 0x42 ? Brushes.Black : rop == 0xFF0062 ? Brushes.White : rop == 0xF00021 ? dc.Brush.Brush : null;
				if (brush != null)
					g.FillRectangle(brush, Rectangle.FromLTRB(Math.Min(x, x + w), Math.Min(y, y + h), Math.Max(x, x + w), Math.Max(y, y + h)));
			});
		}

		// Copies pixels from a memory DC's bitmap.
		public static int BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, int rop)
		{
			lock (s_Lock)
			{
				Dc src = Get(hdcSrc) as Dc;
				if (src == null || !src.Memory)
					return 0;
				src.Open().Flush();
				return Draw(hdc, (dc, g) =>
				{
					Bitmap image = dc.Memory && dc.Bitmap == src.Bitmap ? (Bitmap)src.Bitmap.Clone() : src.Bitmap;
					// The rop argument is ignored, so every BitBlt is a plain source copy, unlike
					// GDI, which applies the given raster operation.
					g.CompositingMode = CompositingMode.SourceCopy;
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					g.DrawImage(image, new Rectangle(x, y, cx, cy), new Rectangle(x1, y1, cx, cy), GraphicsUnit.Pixel);
					g.CompositingMode = CompositingMode.SourceOver;
					if (image != src.Bitmap)
						image.Dispose();
				});
			}
		}

		public static int Polyline(IntPtr hdc, IntPtr apt, int cpt)
		{
			if (cpt < 2)
				return 0;
			PointF[] points = Points(apt, cpt);
			return Draw(hdc, (dc, g) =>
			{
				if (dc.Pen.Pen != null)
					g.DrawLines(dc.Pen.Pen, points);
			});
		}

		public static int Polygon(IntPtr hdc, IntPtr apt, int cpt)
		{
			if (cpt < 2)
				return 0;
			PointF[] points = Points(apt, cpt);
			return Draw(hdc, (dc, g) =>
			{
				if (dc.Brush.Brush != null)
					g.FillPolygon(dc.Brush.Brush, points, FillMode.Alternate);
				if (dc.Pen.Pen != null)
					g.DrawPolygon(dc.Pen.Pen, points);
			});
		}

		// (x, y) is the top left of the text, which turns lfEscapement tenths of a degree counter-clockwise.
		public static int ExtTextOutW(IntPtr hdc, int x, int y, int options, IntPtr lprect, IntPtr lpString, int c, IntPtr lpDx)
		{
			// lpDx is ignored here, so characters keep the font's own advances rather than the
			// spacing GDI would take from that array.
			string text = lpString != IntPtr.Zero ? Marshal.PtrToStringUni(lpString, c) : "";
			Rectangle? rect = null;
			if (lprect != IntPtr.Zero)
				rect = Rectangle.FromLTRB(Marshal.ReadInt32(lprect, 0), Marshal.ReadInt32(lprect, 4), Marshal.ReadInt32(lprect, 8), Marshal.ReadInt32(lprect, 12));
			return Draw(hdc, (dc, g) =>
			{
				if (rect.HasValue && (options & 2) != 0)	// ETO_OPAQUE
					using (Brush back = new SolidBrush(Colour(dc.BkColor)))
						g.FillRectangle(back, rect.Value);
				if (rect.HasValue && (options & 4) != 0)	// ETO_CLIPPED
					g.IntersectClip(rect.Value);
				Font font = dc.Font.Font;
				GraphicsState state = g.Save();
				g.TranslateTransform(x, y);
				g.RotateTransform(-dc.Font.Lf.lfEscapement / 10f);
				if (dc.BkMode == 2)	// OPAQUE
					using (Brush back = new SolidBrush(Colour(dc.BkColor)))
						g.FillRectangle(back, new RectangleF(PointF.Empty, g.MeasureString(text, font, PointF.Empty, s_Format)));
				using (Brush fore = new SolidBrush(Colour(dc.TextColor)))
					g.DrawString(text, font, fore, 0, 0, s_Format);
				g.Restore(state);
			});
		}

		public static int GetTextExtentPoint32W(IntPtr hdc, IntPtr lpString, int c, IntPtr psizl)
		{
			lock (s_Lock)
			{
				Dc dc = Get(hdc) as Dc;
				if (dc == null)
					return 0;
				string text = Marshal.PtrToStringUni(lpString, c);
				SizeF size = s_Measure.MeasureString(text, dc.Font.Font, PointF.Empty, s_Format);
				Marshal.WriteInt32(psizl, 0, (int)Math.Ceiling(size.Width));
				Marshal.WriteInt32(psizl, 4, (int)Math.Ceiling(dc.Font.Font.GetHeight(s_Measure)));
				return 1;
			}
		}

		public static IntPtr CreateRectRgn(int x1, int y1, int x2, int y2)
		{
			return Add(new GdiRegion { Rect = Rectangle.FromLTRB(x1, y1, x2, y2) });
		}

		// Both return the kind of the new clip region: NULLREGION 1, SIMPLEREGION 2 (ERROR 0).
		public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
		{
			Dc dc = Get(hdc) as Dc;
			GdiRegion region = Get(hrgn) as GdiRegion;
			if (dc == null || (hrgn != IntPtr.Zero && region == null))
				return 0;
			dc.Clip = region != null ? region.Rect : (Rectangle?)null;
			return dc.Clip.HasValue && dc.Clip.Value.IsEmpty ? 1 : 2;
		}

		public static int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom)
		{
			Dc dc = Get(hdc) as Dc;
			if (dc == null)
				return 0;
			Rectangle rect = Rectangle.FromLTRB(left, top, right, bottom);
			dc.Clip = dc.Clip.HasValue ? Rectangle.Intersect(dc.Clip.Value, rect) : rect;
			return dc.Clip.Value.IsEmpty ? 1 : 2;
		}
	}
}
