/*
 * Base input handler for a plan view: it builds its event delegates up front, attaches them to the
 * view only while enabled, and detaches them on disable or dispose. Arrow and numpad keys turn
 * into an angle, and that angle either moves the cursor one grid step in screen pixels or, with
 * Ctrl or Ctrl+Shift held, jumps it to a point found by the view's Pop tool with one of two snap
 * modes. Typed digits open the dimension entry. Enter records the cursor as the last down point in
 * world coordinates, a value shared by every handler instance.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using TelleZo;
using Apex.AppSettings;

namespace Apex.Views.ViewIO
{
	/// <summary>
	/// 	This class is the base class used for any view i/o handlers.
	/// </summary>
	public abstract class WindowViewIO : IDisposable
	{

		#region Private Variables
		protected bool disposed = false;
		protected bool m_enabled = false;
		/// <summary>
		/// Set only by the constructor and cleared on dispose; WindowView returns it.
		/// </summary>
		protected IFrameWindowChildView m_windowview;
		protected TelleZo.PlanView m_view;
		protected ResourceManager m_resources;
		protected Apex.DOM.Application m_application;
		protected Apex.DOM.Document m_document;
		protected Apex.DOM.Page m_page;
        private MouseEventHandler m_MouseDownHandler;
        private MouseEventHandler m_MouseMoveHandler;
        private MouseEventHandler m_MouseUpHandler;
		private KeyEventHandler m_KeyDownHandler;
		/// <summary>
		/// Kept in a field so that Dispose can remove the same delegate instance that the
		/// constructor attached.
		/// </summary>
		private WorldViewChangedHandler m_worldViewChangedHandler;
		protected IDimensionEntry m_DimEntry;
		private KeyPressEventHandler m_KeyPressHandler;
		/// <summary>
		/// Static, so every handler reads and writes one shared last down point.
		/// </summary>
		private static Point2D m_lastDownPoint;
		private static bool m_lastDownPointSet;
		/// <summary>
		/// The grid step size as a width in control pixels. For example, a step of 5 world units at
		/// 2 pixels per unit gives 10 pixels.
		/// </summary>
		private int m_cursorOffset;
		#endregion

		/// <summary>
		/// 	The view i/o handler constructor.
		/// 
		/// 	This will typically be called from a controller - it requires the
		/// active view and a dimension entry to be passed to it.
		/// </summary>
		/// <param name="ActiveView">
		/// 	This is the <see cref="IFrameWindowChildView"/> that the new i/o handler 
		/// will be associated with.
		/// </param>
		/// <param name="DimEntry">
		/// 	This is the <see cref="IDimensionEntry"/> used for typed dimension input.
		/// </param>
		public WindowViewIO(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
		{
			this.m_application = Apex.DOM.Application.theApp;
			// The page must be set before the owner document is read from it.
			this.m_page = ActiveView.ViewedPage;
			this.m_document = m_page.OwnerDocument;
			this.m_view = ActiveView.PlanView;
			this.m_windowview = ActiveView;
			this.m_DimEntry = DimEntry;
			this.m_worldViewChangedHandler = new WorldViewChangedHandler(this.WorldViewChanged);
			// This is the only event attached at construction; it stays attached while the handler
			// is disabled, until Dispose.
			m_view.WorldViewChanged += this.m_worldViewChangedHandler;
            // The input delegates are only created here; Enable attaches them, so the handler
            // starts out inert.
            m_MouseDownHandler = new MouseEventHandler(this.WindowViewIO_MouseDown);
            m_MouseMoveHandler = new MouseEventHandler(this.WindowViewIO_MouseMove);
            m_MouseUpHandler = new MouseEventHandler(this.WindowViewIO_MouseUp);
			m_KeyDownHandler = new KeyEventHandler(this.ViewIO_KeyDown);
			m_KeyPressHandler = new KeyPressEventHandler(this.ViewInput_KeyPress);
			// This needs m_view and m_application, which are assigned above.
			m_cursorOffset = m_view.WorldToControlSize(
				 new Vector2D(m_application.DrawingEnvironment.StepSize, 0)).Width;
		}

		/// <summary>
		/// 	This is the destructor for the i/o handler.
		/// </summary>
		~WindowViewIO()
		{
			// From the finalizer, managed references are left alone and only the disposed flag is
			// set.
			Dispose(false);
		}

		/// <summary>
		/// 	This method is used to deterministically release the resources
		/// used by the i/o handler.  Since the handler has object references, 
		/// it is important that it be disposed of properly.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// 	This is the actual dispose handler.  If the <see cref="Dispose()"/> 
		/// method is called, then disposing will be true.  If the destructor 
		/// calls this method, then disposing will be false.
		/// </summary>
		/// <param name="disposing">
		/// 	This field indicates whether the shutdown request came from the 
		/// destructor or from a call to the <see cref="Dispose()"/> method.
		/// If the parameter has a value of false, then no managed resources
		/// should be released - the GC will do it automatically.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					// Disable runs before m_view is cleared because it unsubscribes from the view
					// and hides the dimension entry.
					Disable();
					m_view.WorldViewChanged -= this.m_worldViewChangedHandler;
					m_document = null;
					m_resources = null;
					m_view = null;
					m_windowview = null;
					m_MouseDownHandler = null;
					m_MouseMoveHandler = null;
					m_MouseUpHandler = null;
					m_KeyDownHandler = null;
				}
				// Setting the flag makes any later call a no-op, so disposing twice does no harm.
				disposed = true;
			}
		}

		/// <summary>
		/// 	This method recalculates the cursor step offset when the
		/// world view of the associated view changes.
		/// </summary>
		protected virtual void WorldViewChanged(PlanView sender, EventArgs e)
		{
			// A zoom or pan changes how many pixels one step covers, so the offset is recomputed
			// here.
			this.m_cursorOffset = m_view.WorldToControlSize(
				 new Vector2D(m_application.DrawingEnvironment.StepSize, 0)).Width;
		}

		protected abstract void WindowViewIO_MouseDown(object sender, MouseEventArgs e);
		protected abstract void WindowViewIO_MouseMove(object sender, MouseEventArgs e);
		protected abstract void WindowViewIO_MouseUp(object sender, MouseEventArgs e);

        public DrawingMethod DrawingMethod
        {
            get
            {
                return m_DrawingMethod;
            }
        }

		protected virtual void ViewIO_KeyDown(object sender, KeyEventArgs e)
		{
			// Angles are in degrees, measured counterclockwise from the right (0), so up is 90.
			// Keys that do not match a case leave Handled false and skip the move block.
			double angle = 0;
			switch (e.KeyCode)
			{
				#region Key handling
				case System.Windows.Forms.Keys.Up:
				case System.Windows.Forms.Keys.NumPad8:
				{
					angle = 90;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.Down:
				case System.Windows.Forms.Keys.NumPad2:
				{
					angle = 270;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.Left:
				case System.Windows.Forms.Keys.NumPad4:
				{
					angle = 180;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.Right:
				case System.Windows.Forms.Keys.NumPad6:
				{
					angle = 0;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.NumPad1:
				{
					angle = 225;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.NumPad3:
				{
					angle = 315;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.NumPad7:
				{
					angle = 135;
					e.Handled = true;
					break;
				}
				case System.Windows.Forms.Keys.NumPad9:
				{
					angle = 45;
					e.Handled = true;
					break;
				}
				// NumPad5 leaves Handled false, so it neither moves the cursor nor reaches the
				// Return branch.
				case System.Windows.Forms.Keys.NumPad5:
				{
					//no action
					break;
				}
				#endregion
			}
			//----------------------------------------------------------
			if (e.Handled == true)
			{
				Angle angToUse = Angle.Deg(angle);
				// The cursor's screen position is converted to client and then to world
				// coordinates so that Pop works in drawing space.
				Point2D wp = m_view.ControlToWorldPoint(m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
				bool popDefault = DOM.Application.theApp.DrawingEnvironment.PopDefaultKeyChord;
				// PopDefaultKeyChord swaps which snap each modifier chord uses: with it set, Ctrl
				// alone gives proximity snap and Ctrl+Shift gives polar snap; with it clear, the
				// two are reversed.
				Snap popKey = popDefault ? Snap.PolarSnap : Snap.ProximitySnap;
				Snap proxKey = popDefault ? Snap.ProximitySnap : Snap.PolarSnap;
				// This is an exact match, so it is true only when Ctrl is the sole modifier;
				// Ctrl+Shift falls through to the next test.
				if (Apex.CF.Replacements.Windows.Forms.Control.ModifierKeys == Keys.Control)
				{
					// The snapped world point goes back through control to screen coordinates to
					// reposition the real cursor.
					Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_view.PointToScreen(
						m_view.WorldToControlPoint(
						m_view.Tools.Pop(wp, Angle.Deg(angle), proxKey)));
					this.FollowCursor();
				}
				else if (((Keys.Shift & Apex.CF.Replacements.Windows.Forms.Control.ModifierKeys) == Keys.Shift) &&
					 ((Keys.Control & Apex.CF.Replacements.Windows.Forms.Control.ModifierKeys) == Keys.Control))
				{
					Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_view.PointToScreen(
						m_view.WorldToControlPoint(
						m_view.Tools.Pop(wp, Angle.Deg(angle), popKey)));
					this.FollowCursor();
				}
				else
				{
					// With no modifier, or with modifiers other than the two chords, the cursor
					// moves one plain step.
					this.MoveCursor(angToUse);
				}
			}
			else if (e.KeyCode == Keys.Return)
			{
				// Enter acts like a button press at the current cursor position.
				this.ButtonDownHandler();
				e.Handled = true;
			}
		}

		/// <summary>
		/// 	This is the key press handler that opens the dimension entry
		/// when a digit or decimal point is typed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void ViewInput_KeyPress(object sender, KeyPressEventArgs e)
		{
			Char KeyChar = e.KeyChar;
			// Only digits and the decimal point start numeric entry; any other character passes
			// through unhandled.
			if ((KeyChar >= '0' && KeyChar <= '9') || KeyChar == '.')
			{
				// While the entry is already open, keys are left unhandled so they reach it rather
				// than reopening it.
				if (!m_DimEntry.Active)
				{
					// The typed character is passed in as the first input, and this handler is
					// passed in along with it.
					m_DimEntry.Show(KeyChar, this);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Subclasses can override this; the base version only records the point.
		/// </summary>
		public virtual void ButtonDownHandler()
		{
			//n.b. store the last down position in
			// world coordinates, and flag as a valid down point
			m_lastDownPoint =
				 m_view.ControlToWorldPoint(m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
			m_lastDownPointSet = true;
		}

		/// <summary>
		/// 	This method enables the i/o handler so that it begins reacting to
		/// events from the associated view element.
		/// </summary>
		public virtual void Enable()
		{
			if (m_enabled == false)
			{
				// Mouse events are skipped when the drawing method excludes "Mouse". Keyboard
				// events are always attached.
				if (m_DrawingMethod == null || !m_DrawingMethod.Excludes.Contains("Mouse"))
				{
                    m_view.MouseDown += this.m_MouseDownHandler;
                    m_view.MouseMove += this.m_MouseMoveHandler;
                    m_view.MouseUp += this.m_MouseUpHandler;
				}
				m_view.KeyDown += this.m_KeyDownHandler;
				m_view.KeyPress += this.m_KeyPressHandler;
				m_enabled = true;
			}
		}

		/// <summary>
		/// 	This method disables the i/o handler so that it stops reacting to
		/// events from the associated view element.
		/// </summary>
		public virtual void Disable()
		{
			if (m_enabled == true)
			{
				// Removing a delegate that was never added does nothing, so this is fine when
				// mouse input was excluded.
				m_view.MouseDown -= m_MouseDownHandler;
				m_view.MouseMove -= m_MouseMoveHandler;
				m_view.MouseUp -= m_MouseUpHandler;
				m_view.KeyDown -= m_KeyDownHandler;
				m_view.KeyPress -= m_KeyPressHandler;
				m_DimEntry.Hide();
				m_enabled = false;
			}
		}

		/// <summary>
		/// 	This method enables events from the i/o handler's view element
		/// that are attributable to the keyboard.
		/// </summary>
		public virtual void EnableKeyboardInput()
		{
			// These attach only while enabled; while disabled they do nothing, and Enable attaches
			// the keys itself.
			if (m_enabled)
			{
				m_view.KeyDown += this.m_KeyDownHandler;
				m_view.KeyPress += this.m_KeyPressHandler;
			}
			return;
		}

		/// <summary>
		/// 	This method disables events from the i/o handler's view element
		/// that are attributable to the keyboard.
		/// </summary>
		public virtual void DisableKeyboardInput()
		{
			if (m_enabled)
			{
				m_view.KeyDown -= m_KeyDownHandler;
				m_view.KeyPress -= m_KeyPressHandler;
			}
			return;
		}

		///<summary>
		///
		/// Moves the position of the mouse cursor towards
		/// angle from its current position
		///
		/// </summary>
		///
		public virtual void MoveCursor(Angle angle)
		{
			// The vector is built from the pixel step and the angle, and its X and Y become pixel
			// offsets.
			Vector2D vDir = new Vector2D(m_cursorOffset, angle);
			System.Drawing.Point screenPoint = Apex.CF.Replacements.Windows.Forms.Cursor.Position;
			// Y is negated because screen Y grows downward. For Up (90 degrees) with a 10 pixel
			// step, the offset is (0, -10), which moves the cursor up.
			screenPoint.Offset(Convert.ToInt32(vDir.X), Convert.ToInt32(vDir.Y) * -1);
			Apex.CF.Replacements.Windows.Forms.Cursor.Position = screenPoint;
		}

		/// <summary>
		/// The pointer moves to a cursor put somewhere, and the view follows it as it follows the
		/// stylus; a hovering mouse does not.
		/// </summary>
		private void FollowCursor()
		{
			System.Drawing.Point pt = m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position);
			this.WindowViewIO_MouseMove(m_view, new MouseEventArgs(MouseButtons.Left, 0, pt.X, pt.Y, 0));
		}

		/// <summary>
		/// 	This method returns the <see cref="IFrameWindowChildView"/> that the i/o
		/// handler is using.
		/// </summary>
		public IFrameWindowChildView WindowView
		{
			get
			{
				return m_windowview;
			}
		}

		///<summary>
		///
		/// Converts a device tolerance into modeless world tolerence
		/// Used in proximity snapping.
		///
		/// </summary>
		///
		public double Pixel2WorldTolerance
		{
			get
			{
				// The setting's DefaultTolerance, taken as a horizontal size in pixels, is
				// converted to world units, and its X is the tolerance in drawing units.
				return
					 m_view.ControlToWorldSize
							(new System.Drawing.Size(Apex.DOM.Application.theApp.DrawingEnvironment.DefaultTolerance, 0)).X;
			}
		}

		public TelleZo.Point2D LastButtonDownPoint
		{
			get
			{
				// Until a down point has been recorded, this returns the centre of the visible
				// world area; because the flag stays false, that centre is recomputed on each
				// read.
				if (m_lastDownPointSet == false)
				{
					m_lastDownPoint = m_view.WorldLocation + (m_view.WorldSize / 2);
				}
				return m_lastDownPoint;
			}
		}

		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
		}

        /// <summary>
        /// Null by default, which Enable treats as allowing mouse input.
        /// </summary>
        protected DrawingMethod m_DrawingMethod = null;
    }
}
