/*
 * Supplies named cursors as static properties, and every read builds a new Cursor rather than
 * returning a shared one. Most properties pass a CursorType identifier to the Cursor constructor.
 * HSplit, VSplit, the NoMove set and the Pan set pass a name string instead. Every property passes
 * 0 as the second argument. Because instances are not cached, two reads of the same property give
 * two distinct objects, and each caller owns the one it gets.
 */
namespace Apex.CF.Replacements.Windows.Forms
{
	/// <summary>
	/// Summary description for Cursors.
	/// </summary>
	public sealed class Cursors
	{
		// static fields -> static properties
		public static Cursor AppStarting
		{
			// Each getter constructs a new Cursor on every read, so repeated reads in a loop
			// create repeated objects.
			get
			{
				return new Cursor(CursorType.IDC_APPSTARTING, 0);
			}
		}
		public static Cursor Arrow
		{
			get
			{
				return new Cursor(CursorType.IDC_ARROW, 0);
			}
		}
		public static Cursor Cross
		{
			get
			{
				return new Cursor(CursorType.IDC_CROSS, 0);
			}
		}
		public static Cursor Default
		{
			get
			{
				return new Cursor(CursorType.IDC_DEFAULT, 0);
			}
		}
		public static Cursor Hand
		{
			get
			{
				return new Cursor(CursorType.IDC_HAND, 0);
			}
		}
		public static Cursor Help
		{
			get
			{
				return new Cursor(CursorType.IDC_HELP, 0);
			}
		}
		public static Cursor HSplit
		{
			get
			{
				// Uses the string overload of the Cursor constructor with a dotted name ending in
				// .cur instead of a CursorType value.
				return new Cursor("System.Windows.Forms.hsplit.cur", 0);
			}
		}
		public static Cursor IBeam
		{
			get
			{
				return new Cursor(CursorType.IDC_IBEAM, 0);
			}
		}
		public static Cursor No
		{
			get
			{
				return new Cursor(CursorType.IDC_NO, 0) ;
			}
		}
		public static Cursor NoMove2D
		{
			get
			{
				return new Cursor("System.Windows.Forms.nomove2d.cur", 0);
			}
		}
		/// <summary>
		/// NoMove2D, NoMoveHoriz and NoMoveVert differ only in the name string they pass.
		/// </summary>
		public static Cursor NoMoveHoriz
		{
			get
			{
				return new Cursor("System.Windows.Forms.nomoveh.cur", 0);
			}
		}
		public static Cursor NoMoveVert
		{
			get
			{
				return new Cursor("System.Windows.Forms.nomovev.cur", 0);
			}
		}
		/// <summary>
		/// All eight Pan properties follow the same pattern and differ only in the compass-point
		/// name inside the string.
		/// </summary>
		public static Cursor PanEast
		{
			get
			{
				return new Cursor("System.Windows.Forms.east.cur", 0);
			}
		}
		public static Cursor PanNE
		{
			get
			{
				return new Cursor("System.Windows.Forms.ne.cur", 0);
			}
		}
		public static Cursor PanNorth
		{
			get
			{
				return new Cursor("System.Windows.Forms.north.cur", 0);
			}
		}
		public static Cursor PanNW
		{
			get
			{
				return new Cursor("System.Windows.Forms.nw.cur", 0);
			}
		}
		public static Cursor PanSE
		{
			get
			{
				return new Cursor("System.Windows.Forms.se.cur", 0);
			}
		}
		public static Cursor PanSouth
		{
			get
			{
				return new Cursor("System.Windows.Forms.south.cur", 0);
			}
		}
		public static Cursor PanSW
		{
			get
			{
				return new Cursor("System.Windows.Forms.sw.cur", 0);
			}
		}
		public static Cursor PanWest
		{
			get
			{
				return new Cursor("System.Windows.Forms.west.cur", 0);
			}
		}
		/// <summary>
		/// The Size properties map one-to-one onto the matching CursorType resize identifiers.
		/// </summary>
		public static Cursor SizeAll
		{
			get
			{
				return new Cursor(CursorType.IDC_SIZEALL, 0);
			}
		}
		public static Cursor SizeNESW
		{
			get
			{
				return new Cursor(CursorType.IDC_SIZENESW, 0);
			}
		}
		public static Cursor SizeNS
		{
			get
			{
				return new Cursor(CursorType.IDC_SIZENS, 0);
			}
		}
		public static Cursor SizeNWSE
		{
			get
			{
				return new Cursor(CursorType.IDC_SIZENWSE, 0);
			}
		}
		public static Cursor SizeWE
		{
			get
			{
				return new Cursor(CursorType.IDC_SIZEWE, 0);
			}
		}
		public static Cursor UpArrow
		{
			get
			{
				return new Cursor(CursorType.IDC_UPARROW, 0);
			}
		}
		public static Cursor VSplit
		{
			get
			{
				return new Cursor("System.Windows.Forms.vsplit.cur", 0);
			}
		}
		/// <summary>
		/// A new instance is returned on each read, so code that shows the wait cursor and later
		/// restores another one should keep its own reference rather than reading this property
		/// again to compare.
		/// </summary>
		public static Cursor WaitCursor
		{
			get
			{
				return new Cursor(CursorType.IDC_WAIT, 0);
			}
		}
	}
}
