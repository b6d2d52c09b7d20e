/*
 * Collects a length typed on the plan view's keyboard and applies it when a direction key is
 * pressed. Typing a digit sets Distance, and the first non-empty value calls Show, which hooks the
 * KeyPress and KeyDown handlers and takes keyboard input away from the parent's current view; Hide
 * reverses both steps and clears the text. KeyPress appends a character only while the text still
 * parses as a number. KeyDown maps arrow and numpad keys to angles, then either steps the cursor
 * or calls ArrowControl to move the cursor and the active rubber line or vertex that distance from
 * a start point. For drawing views it then sets the dimension label formats to the chosen unit.
 */
using System;
using System.Windows.Forms;

using TelleZo;
using Apex.SceneGraph;
using Apex.Views;
using Apex.Views.ViewIO;
using Apex.Views.DrawingTools;
using Apex.AppSettings;

namespace PlusDraw
{
	public class KeyboardDimensionEntry : IDimensionEntry
	{
		/// <summary>
		/// Plan view whose key events are hooked while the entry is active, and which converts
		/// between world, control and screen coordinates.
		/// </summary>
		private PlanView m_KeyInput;
		private WindowViewIO m_CurrentView;
		private string m_Distance;
		private int m_cursorOffset;
		/// <summary>
		/// When true, a typed length is measured from the end of the current segment or the
		/// vertex's current position; when false, from the segment start or the vertex's original
		/// position.
		/// </summary>
		private bool m_Additive;
		private IViewIOable m_Parent;
		private KeyPressEventHandler m_KeyPressHandler;
		private KeyEventHandler m_KeyHandler;

		public KeyboardDimensionEntry(PlanView keyInput, IViewIOable parent)
		{
			m_Parent = parent;
			m_Additive = true;
			m_KeyInput = keyInput;
			m_KeyHandler = new KeyEventHandler(m_KeyInput_KeyDown);
			m_KeyPressHandler = new KeyPressEventHandler(m_KeyInput_KeyPress);
			m_KeyInput.WorldViewChanged +=new WorldViewChangedHandler(m_KeyInput_WorldViewChanged);
			// Width in control pixels of one drawing step; it is recomputed on WorldViewChanged
			// because zooming changes it.
			m_cursorOffset = m_KeyInput.WorldToControlSize(new Vector2D(Apex.DOM.Application.theApp.DrawingEnvironment.StepSize, 0)).Width;
			m_CurrentView = null;
			m_Distance = "";
			m_Active = false;
			m_MeasurementUnit = LinearUnits.Meters;
		}

		/// <summary>
		/// Does nothing when already active. The view captured here is the one Hide later gives
		/// keyboard input back to.
		/// </summary>
		private void Show()
		{
			if (!m_Active)
			{
				m_CurrentView = m_Parent.CurrentView;
	            if (m_KeyInput != null)
		        {
                    m_KeyInput.KeyPress += m_KeyPressHandler;
                    m_KeyInput.KeyDown += m_KeyHandler;
				}
                if (m_CurrentView != null)
                {
                    m_CurrentView.DisableKeyboardInput();
                }
				m_Active = true;
			}
		}

		/// <summary>
		/// AddCharacter already activates the entry through the Distance setter when the text was
		/// empty; the explicit Show still activates it when the first character is rejected and
		/// Distance stays empty.
		/// </summary>
		public void Show(char FirstDigit, WindowViewIO CurrentView)
		{
			AddCharacter(FirstDigit);
			Show();
		}

		public void InvalidateViewInput()
		{
		}

		private bool m_Active;
		public bool Active
		{
			get
			{
				return m_Active;
			}
		}

		/// <summary>
		/// Clearing Distance after deactivating does not reopen the entry, because the setter calls
		/// Show only when the old text was empty.
		/// </summary>
		public void Hide()
		{
			if (m_Active)
			{
				if (m_KeyInput != null)
				{
					m_KeyInput.KeyPress -= m_KeyPressHandler;
					m_KeyInput.KeyDown -= m_KeyHandler;
				}
                if (m_CurrentView != null)
                {
                    m_CurrentView.EnableKeyboardInput();
                }
                m_Active = false;
            }
			Distance = "";
		}

		public bool Additive
		{
			get
			{
				return m_Additive;
			}
			set
			{
				m_Additive = value;
			}
		}

		public WindowViewIO CurrentView
		{
			get
			{
				return m_CurrentView;
			}
			set
			{
				m_CurrentView = value;
			}
		}

		/// <summary>
		/// Direction keys set an angle in degrees (0 right, 90 up, numpad diagonals in 45-degree
		/// steps) and mark the event handled, and only they reach the move code after the switch.
		/// Back, Enter and Delete leave Handled false.
		/// </summary>
		private void m_KeyInput_KeyDown(object sender, KeyEventArgs e)
		{
			double direction = 0.0;
			e.Handled = false;
			switch (e.KeyCode)
			{
				case Keys.NumPad1:
					direction = 225.0;
					e.Handled = true;
					break;
				case Keys.Down:
						direction = 270.0;
					e.Handled = true;
					break;
				case Keys.NumPad2:
					direction = 270.0;
					e.Handled = true;
					break;
				case Keys.NumPad3:
					direction = 315.0;
					e.Handled = true;
					break;
				case Keys.Left:
					direction = 180.0;
					e.Handled = true;
					break;
				case Keys.NumPad4:
					direction = 180.0;
					e.Handled = true;
					break;
				case Keys.Right:
					direction = 0.0;
					e.Handled = true;
					break;
				case Keys.NumPad6:
					direction = 0.0;
					e.Handled = true;
					break;
				case Keys.NumPad7:
					direction = 135.0;
					e.Handled = true;
					break;
				case Keys.Up:
					direction = 90.0;
					e.Handled = true;
					break;
				case Keys.NumPad8:
					direction = 90.0;
					e.Handled = true;
					break;
				case Keys.NumPad9:
					direction = 45.0;
					e.Handled = true;
					break;
				// Backspace drops the last character; when there is nothing left to drop, it
				// closes the entry.
				case Keys.Back:
					if (Distance.Length != 0)
					{
						Distance = Distance.Remove(Distance.Length-1, 1);
					}
					else
					{
						Hide();
					}
					break;
				// Enter acts as a button press in the current view, then closes the entry.
				case Keys.Enter:
                    m_CurrentView.ButtonDownHandler();
                    Hide();
					break;
				// In a drawing view Delete removes the last line segment and closes the entry; in
				// a single-selection view it deletes the selected line and leaves the entry open.
				case Keys.Delete:
                    if (m_CurrentView is PlusDrawWindowViewInput)
                    {
                        (m_CurrentView as PlusDrawWindowViewInput).RemoveLastLineSegment();
                        Hide();
                    }
                    else if (m_CurrentView is WindowViewOutputSingleSelection)
                    {
                        (m_CurrentView as WindowViewOutputSingleSelection).DeleteSelectedLine();
                    }
					break;
			}

			if (e.Handled)
			{
				double distance = 0.0;
				// Text that is empty or fails to parse gives zero.
				if (Distance != null && Distance != "")
				{
					try
					{
						distance = double.Parse(Distance);
					}
					catch (Exception exception)
					{
                        distance = 0.0;
                        exception.Equals(e);
					}
				}
				// Hiding first gives keyboard input back to the view and clears the text. The
				// length is already held in the local, and m_CurrentView stays set for the calls
				// below.
				Hide();
				// Zero means no length was typed, so the cursor steps once in that direction; for
				// example, typing 2.5 then Up calls ArrowControl(2.5, 90) instead.
				if (distance == 0.0)
				{
					m_CurrentView.MoveCursor(Angle.Deg(direction));
				}
				else
				{
					ArrowControl(distance, direction);
				}
				// In a drawing view both dimension behaviors take the entry's unit and that unit's
				// first suffix. The initial one reformats the rubber line's label now, and the
				// final one becomes the view's override.
				if (m_CurrentView is WindowViewInput)
				{
					WindowViewInput wv = (WindowViewInput)m_CurrentView;

					InitialDimensionBehavior initial = Apex.DOM.Application.theApp.DimensionBehavior.Initial;
					initial.Unit = m_MeasurementUnit;
					initial.Suffix = Apex.DOM.Application.theApp.UnitSettings.GetSuffixList(m_MeasurementUnit)[0];
					if (wv.LineTool.RubberLine.DimensionLabel != null)
					{
						wv.LineTool.RubberLine.DimensionLabel.LabelFormat = initial.MakeFormat();
					}

					FinalDimensionBehavior final = Apex.DOM.Application.theApp.DimensionBehavior.Final;
					final.Unit = m_MeasurementUnit;
					final.Suffix = Apex.DOM.Application.theApp.UnitSettings.GetSuffixList(m_MeasurementUnit)[0];
					wv.FinalDimensionBehaviorOverride = final;
				}
			}
		}

		/// <summary>
		/// Picks a start point by view type (current segment, active entity's first line, grabbed
		/// vertex or selected segment, otherwise the world point under the mouse cursor), adds the
		/// offset, moves the pointer there and rubber-moves the active tool.
		/// </summary>
		public void ArrowControl(double distance, double direction)
		{
			PlanView planView = m_CurrentView.WindowView.PlanView;
			Point2D startPoint;
			if (m_CurrentView is WindowViewInput)
			{
				WindowViewInput wv = (WindowViewInput)m_CurrentView;
				if (wv.LineTool != null && wv.LineTool.CurrentSegment != null)
				{
					startPoint = (m_Additive ? wv.LineTool.CurrentSegment.V2.Position : wv.LineTool.CurrentSegment.V1.Position);
				}
				else
				{
					// With no current segment, a line continues from V2 of the active entity's
					// first line.
					if (wv.LineTool != null && wv.LineTool.ActiveEntity != null && wv.LineTool.ActiveEntity.Geometry.Count > 0 && wv.LineTool.ActiveEntity.Geometry[0] is ILine)
					{
						ILine line = (ILine)wv.LineTool.ActiveEntity.Geometry[0];
						startPoint = line.V2.Position;
					}
					else
					{
						startPoint = m_KeyInput.ControlToWorldPoint(m_KeyInput.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
					}
				}
			}
			else if (m_CurrentView is WindowViewOutput)
			{
				WindowViewOutput wv = (WindowViewOutput)m_CurrentView;
				if (wv.MoveVertexTool == null)
				{
					// A corner grabbed but not moved yet gets its move tool from a step, taken back: the length moves it
					System.Drawing.Point cursor = Apex.CF.Replacements.Windows.Forms.Cursor.Position;
					wv.MoveCursor(Angle.Deg(direction));
					Apex.CF.Replacements.Windows.Forms.Cursor.Position = cursor;
					if (wv.MoveVertexTool != null)
						wv.MoveVertexTool.RubberMove(wv.MoveVertexTool.OriginalPosition);
				}
				if (wv.MoveVertexTool != null)
				{
					startPoint = (m_Additive ? wv.MoveVertexTool.CurrentPosition : wv.MoveVertexTool.OriginalPosition);
				}
				else if (wv is WindowViewOutputSingleSelection)
				{
					WindowViewOutputSingleSelection wos = (WindowViewOutputSingleSelection)wv;
					if (wos.SelectedGeometry is LineSegment)
					{
						LineSegment ls = (LineSegment)wos.SelectedGeometry;
						// A selected segment is measured from V1, because the code below moves V2.
						startPoint = ls.V1.Position;
					}
					else 
					{
						startPoint = m_KeyInput.ControlToWorldPoint(m_KeyInput.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
					}
				}
				else
				{
					startPoint = m_KeyInput.ControlToWorldPoint(m_KeyInput.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
				}
			}
			else
			{
				startPoint = m_KeyInput.ControlToWorldPoint(m_KeyInput.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position));
			}
			// Offset of length distance at the given angle; start plus offset is the target.
			Vector2D v = new Vector2D(distance, Angle.Deg(direction));
			startPoint += v;
			
			// The pointer goes to the target, converted from world to control and then to screen
			// coordinates.
			Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_KeyInput.PointToScreen(m_KeyInput.WorldToControlPoint(startPoint));
			if (m_CurrentView is WindowViewInput)
			{
				WindowViewInput wvi = (WindowViewInput)m_CurrentView;
				if (wvi.LineTool != null)
				{
					// The line tool gets the offset v, while the selected-segment branch below
					// passes the absolute target point.
					wvi.LineTool.RubberMove(v);
				}
			}
			else
			{
				WindowViewOutput wvo = (WindowViewOutput)m_CurrentView;
				if (wvo.MoveVertexTool != null)
				{
					wvo.MoveVertexTool.RubberMove(v);
				}
				else if (wvo is WindowViewOutputSingleSelection)
				{
					WindowViewOutputSingleSelection wos = (WindowViewOutputSingleSelection)wvo;
					if (wos.SelectedGeometry is LineSegment)
					{
						// A temporary move tool drags V2 to the target in one step, so the segment
						// ends up exactly distance long from V1; the view is then told that a
						// vertex moved.
						LineSegment ls = (LineSegment)wos.SelectedGeometry;
						MoveVertexTool tool = new MoveVertexTool(CurrentView.WindowView.ViewedPage);
						tool.StartMove(ls.V2);
						tool.RubberMove(startPoint);
						tool.FinishMove();
						wos.RaiseOnMovedVertex();
					}
				}
			}
		}

		private TelleZo.LinearUnits m_MeasurementUnit;

		private EventHandler m_DistanceTextChanged;

		/// <summary>
		/// Setting a different value raises DistanceTextChanged with null args, and going from
		/// empty to non-empty activates the entry.
		/// </summary>
		public string Distance
		{
			get
			{
				return m_Distance;
			}
			set
			{
				if (m_Distance != value)
				{
					if (m_Distance == null || m_Distance == "")
					{
						Show();
					}
					m_Distance = value;
                    if (m_DistanceTextChanged != null)
                    {
                        m_DistanceTextChanged(this, null);
                    }
                                  }
			}
		}

	    public TelleZo.LinearUnits MeasurementUnit
		{
			get
			{
				return m_MeasurementUnit;
			}
			set
			{
				m_MeasurementUnit = value;
			}
		}

		/// <summary>
		/// Accepts a character only if the text with it added still parses as a number in the
		/// current culture. For example, with separator '.', "1.2" plus '.' gives "1.2.", which
		/// fails and returns false; a lone minus sign is rejected the same way.
		/// </summary>
		public bool AddCharacter(char character)
		{
			string c = "" + character;
			// '.' is always taken as the decimal key and swapped for the culture's separator, and
			// a leading separator gets a 0 first, so ".5" is kept as "0.5".
			if (c == "." || c == System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
			{
				if (c != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
				{
					c = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				}
				// The 0 goes through the Distance setter, so it already raises the change event
				// and activates the entry.
				if (Distance.Length == 0)
				{
					Distance += "0";
				}
			}

			bool returnValue = false;
			string placeHolder = Distance;
			placeHolder += c;
			bool success = false;
			try
			{
				double.Parse(placeHolder);
				success = true;
			}
			catch (Exception e)
			{
				e.Equals(e);
			}
			if (success)
			{
				Distance = placeHolder;
				returnValue = true;
			}
			return returnValue;
		}

		/// <summary>
		/// Rejected characters stay unhandled and pass on to the plan view.
		/// </summary>
		private void m_KeyInput_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (AddCharacter(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void m_KeyInput_WorldViewChanged(PlanView sender, EventArgs e)
		{
			m_cursorOffset = m_KeyInput.WorldToControlSize(new Vector2D(Apex.DOM.Application.theApp.DrawingEnvironment.StepSize, 0)).Width;
		}

		#region IDimensionEntry Members


		/// <summary>
		/// Add and remove are synchronized on the instance.
		/// </summary>
		public event EventHandler DistanceTextChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m_DistanceTextChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m_DistanceTextChanged -= value;
			}
		}


		#endregion
	}

}
