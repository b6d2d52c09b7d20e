using System;
using System.Drawing;

namespace Apex.CF.Replacements.Windows.Forms
{
	/// <summary>
	/// A software cursor: the Pocket PC has no pointer, so the position is kept here, moved by the
	/// stylus, the keys and the Disto, and the current cursor is drawn onto a control when it paints.
	/// </summary>
	public sealed class Cursor
	{
		private static Cursor m_Current;
		private static Point m_Position;

		public static event EventHandler PositionChanged;
		public static event EventHandler CurrentChanged;

		private IntPtr m_hCursor;
		private Icon m_Icon;
		private int m_Size;
		private Point m_HotSpot;

		/// <summary>
		/// A system cursor, drawn as a cross. size is the side in pixels it is drawn at, 0 for the cursor size.
		/// </summary>
		public Cursor(CursorType type, int size)
		{
			m_hCursor	= Win32.LoadCursor(IntPtr.Zero, type);
			m_Size		= size;
		}

		/// <summary>
		/// A cursor from an icon among this assembly's resources. size as above, 0 for the icon's own size.
		/// </summary>
		public Cursor(string resourceName, int size) : this(typeof(Cursor), resourceName)
		{
			m_Size		= size;
		}

		/// <summary>
		/// A cursor from an icon among the resources of the assembly that holds type; without such a
		/// resource a cross is drawn.
		/// </summary>
		public Cursor(System.Type type, string resource)
		{
			System.IO.Stream stream = type.Assembly.GetManifestResourceStream(resource);
			if (stream != null)
			{
				m_Icon = new Icon(stream);
			}
		}

		/// <summary>
		/// The point of the image, from its top left, that sits on Position.
		/// </summary>
		public Point HotSpot
		{
			get { return m_HotSpot; }
			set { m_HotSpot = value; }
		}

		public static Cursor Current
		{
			get { return m_Current; }
			set
			{
				if (m_Current != value)
				{
					m_Current = value;
					if (CurrentChanged != null)
						CurrentChanged(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The cursor's position in screen coordinates.
		/// </summary>
		public static Point Position
		{
			get { return m_Position; }
			set
			{
				if (m_Position != value)
				{
					m_Position = value;
					if (PositionChanged != null)
						PositionChanged(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Draws the current cursor onto control, its hot spot on Position.
		/// </summary>
		public static void DrawCurrent(System.Windows.Forms.Control control)
		{
			Cursor cursor = m_Current;
			if (cursor == null)
				return;
			Point pt = control.PointToClient(m_Position);
			pt.X -= cursor.m_HotSpot.X;
			pt.Y -= cursor.m_HotSpot.Y;
			Size size;
			if (cursor.m_Size > 0)
				size = new Size(cursor.m_Size, cursor.m_Size);
			else if (cursor.m_Icon != null)
				size = cursor.m_Icon.Size;
			else
				size = System.Windows.Forms.SystemInformation.CursorSize;

			using (Graphics g = control.CreateGraphics())
			{
				if (cursor.m_Icon != null)
				{
					g.DrawIcon(cursor.m_Icon, new Rectangle(pt, size));
				}
				else
				{
					// a cross through the hot spot
					g.DrawLine(Pens.Black, pt.X, pt.Y + cursor.m_HotSpot.Y, pt.X + size.Width - 1, pt.Y + cursor.m_HotSpot.Y);
					g.DrawLine(Pens.Black, pt.X + cursor.m_HotSpot.X, pt.Y, pt.X + cursor.m_HotSpot.X, pt.Y + size.Height - 1);
				}
			}
		}
	}
}
