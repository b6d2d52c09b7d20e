/*
 * Turns left-button mouse events and keys in a plan view into a two-phase sequence: rubber and
 * finish a line segment with a LineTool, then place that segment's dimension label with a
 * NewDimensionTool. CreateInstance picks one of two nested subclasses from the application's
 * MouseUsage setting. In click-and-drag, clicks switch phases and plain mouse moves drag the
 * geometry; in down-and-drag, geometry follows the mouse only while the left button is held.
 * Enable(LineTool) must run before input arrives: it hooks the tool's events and resets the shared
 * flags m_IsDrawing, m_dimensionTool, m_toolSignaledCompleted and m_lineFinishedOutside. Disable
 * unhooks them and restores the cursor. Ending the algorithm goes through an undoable command that
 * disables window views through the line tool and is added to the document's command list.
 */
using System;
using System.Windows.Forms;

using CAD = TelleZo;
using DOM =  Apex.DOM;
using Views = Apex.Views;
using Apex.Views.ViewIO;
using AppSettings = Apex.AppSettings;
using Apex.Views.DrawingTools;
using Apex.CF.Replacements.Windows.Forms;
using Cursor = Apex.CF.Replacements.Windows.Forms.Cursor;
using Control = Apex.CF.Replacements.Windows.Forms.Control;


namespace Apex.Views.ViewIO
{
    /// <summary>
    /// Abstract
    /// </summary>
    public abstract class WindowViewInput : WindowViewIO
    {
        /// <summary>
        /// Created only by the click-and-drag constructor; that subclass adds it to the view's
        /// KeyUp on a button down while not drawing and removes it in Disable.
        /// </summary>
        private KeyEventHandler m_KeyEventHandler;
        /// <summary>
        /// When it compares unequal to null, it is copied into the DimensionBehavior of every
        /// NewDimensionTool the subclasses create.
        /// </summary>
        private AppSettings.FinalDimensionBehavior m_finalDimensionBehaviorOverride;
        /// <summary>
        /// Only stored and returned through InitialDimensionBehaviorOverride here.
        /// </summary>
        private AppSettings.InitialDimensionBehavior m_initialDimensionBehaviorOverride;
        /// <summary>
        /// Used by down-and-drag only: Enable clears it and the first ButtonDownHandler call sets
        /// it, so every later call first replays a button up.
        /// </summary>
        private bool m_beenDown;

        /// <summary>
        /// Set by Line_Completed and cleared only in Enable; once set, the next finishing step runs
        /// PerformDisableWindowViews instead of starting a new line.
        /// </summary>
        protected bool m_toolSignaledCompleted;
        /// <summary>
        /// The tool that receives RubberMove calls: the line tool while a segment is being drawn,
        /// the dimension tool while a label is being placed.
        /// </summary>
        protected Views.DrawingTools.BaseTool m_rubberingGeo;

        //stupid but permits derived usage
        internal abstract void ButtonUpHandler();

        /// <summary>
        /// MouseUsage is read at call time; any value other than DownAndDrag gives the
        /// click-and-drag variant.
        /// </summary>
        public static WindowViewInput CreateInstance(IFrameWindowChildView ActiveView,
                                                        IDimensionEntry DimEntry)
        {
            WindowViewInput returnValue;

            if (Apex.DOM.Application.theApp.DrawingEnvironment.MouseUsage ==
                                            AppSettings.MouseUsage.DownAndDrag)
            {
                returnValue = new WindowViewInputDownAndDrag(ActiveView, DimEntry);
            }
            else
            {
                returnValue = new WindowViewInputClickAndDrag(ActiveView, DimEntry);
            }

            return returnValue;
        }

        public WindowViewInput(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
            : base(ActiveView, DimEntry)
        {
            // The delegate is kept in a field so Disable can remove the same instance Enable
            // added; Line_Completed is virtual, so a subclass override is what runs.
            this.m_CompletedHandler = new Views.DrawingTools.LineEventHandler(this.Line_Completed);

            // If no drawing method named "Drawing" exists, IndexOf returns -1 and m_DrawingMethod
            // is left untouched.
            int drawingmethod = Apex.DOM.Application.theApp.DrawingEnvironment.DrawingMethods.IndexOf("Drawing");

            if (drawingmethod != -1)
            {
                m_DrawingMethod = Apex.DOM.Application.theApp.DrawingEnvironment.DrawingMethods[drawingmethod];
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Runs its body only once, guarded by the base class's disposed flag; the cursor and view
        /// references are dropped before base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    m_oldcursor = null;
                    m_windowview = null;
                }

                // Dispose of unmanaged resources.
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Right and middle buttons are ignored; the dimension entry is hidden before the shared
        /// down handling so it does not stay visible over the drawing.
        /// </summary>
        protected override void WindowViewIO_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            this.m_DimEntry.Hide();

            ButtonDownHandler();
        }

        /// <summary>
        /// Only a left-button release reaches ButtonUpHandler, which each subclass defines.
        /// </summary>
        protected override void WindowViewIO_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            ButtonUpHandler();
        }

        /// <summary>
        /// Escape ends the algorithm through the undoable disable command and is marked handled;
        /// every other key goes to the base handler.
        /// </summary>
        protected override void ViewIO_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    // end algorithm
                    this.PerformDisableWindowViews();

                    e.Handled = true;

                    break;
                default:
                    base.ViewIO_KeyDown(sender, e);
                    break;
            }
        }
        #endregion

        #region Line Tool Support
        /// <summary>
        /// Assigned by Enable and set to null by Disable, so handlers that use it assume the input
        /// is enabled.
        /// </summary>
        protected LineTool m_lineTool;
        /// <summary>
        /// Non-null from the moment a label is started for a finished segment; click-and-drag sets
        /// it back to null on the next button up.
        /// </summary>
        protected NewDimensionTool m_dimensionTool;

        /// <summary>
        /// True while a segment is being rubbered; in down-and-drag it also stays true while a
        /// label still needs a finishing click.
        /// </summary>
        protected bool m_IsDrawing;
        /// <summary>
        /// Set by the click-and-drag Finish handler and consumed by the next mouse move, which
        /// restarts the line at m_finishPoint.
        /// </summary>
        protected bool m_lineFinishedOutside;

        /// <summary>
        /// The point returned by the last FinishLine call; used to put the cursor back and to
        /// restart the line.
        /// </summary>
        protected CAD.Point2D m_finishPoint;

        /// <summary>
        /// The keys act only while an unfinished label is being placed and the base did not handle
        /// the key; ToLower makes 'R' rotate as well as 'r'.
        /// </summary>
        protected override void ViewInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.ViewInput_KeyPress(sender, e);

            if (e.Handled || m_dimensionTool == null || m_dimensionTool.Finished)
            {
                return;
            }

            switch (Char.ToLower(e.KeyChar))
            {
                case 'r':
                    // rotate during drag dimension
                    m_dimensionTool.Rotate();
                    break;
                case '+':
                    // increase font size
                    m_dimensionTool.AdjustFontSize(true);
                    break;
                case '-':
                    // decrease font size
                    m_dimensionTool.AdjustFontSize(false);
                    break;
                default:
                    // nothing
                    break;
            }
        }
        #endregion
        #region Window View IO
        /// <summary>
        /// After the view changes, the snap tolerance is recalculated so it keeps matching the
        /// current pixel size in world units.
        /// </summary>
        protected override void WorldViewChanged(CAD.PlanView sender, EventArgs e)
        {
            base.WorldViewChanged(sender, e);

            if (m_lineTool != null)
            {
                m_lineTool.POBSnapTolerance = Pixel2WorldTolerance;
            }
        }

        #endregion
        #region Common Protected Methods

        private Views.DrawingTools.LineEventHandler m_CompletedHandler;

        /// <summary>
        /// Only records completion; each subclass decides when that flag ends the algorithm.
        /// </summary>
        protected virtual void Line_Completed(LineTool sender, Views.DrawingTools.LineEventArgs e)
        {
            // currentsegment is not reset, so is used to end operation
            m_toolSignaledCompleted = true;
        }

        private Cursor m_oldcursor;

        /// <summary>
        /// Saves the previous cursor only on the first call, so repeated calls keep the original
        /// for Disable to restore; the icon's hotspot is set to (15, 15).
        /// </summary>
        protected void ShowCrosshairCursor()
        {
            if (m_oldcursor == null)
            {
                m_oldcursor = Cursor.Current;
                Cursor.Current = new Cursor(typeof(System.Drawing.Icon), "Apex.DOM.cursors.crosshair.ico");
                Cursor.Current.HotSpot = new System.Drawing.Point(15, 15);
            }
        }

        /// <summary>
        /// Executing the command and then adding it to the document's command list lets an undo
        /// re-enable the window views; the command captures m_lineTool, so it must be built while
        /// the line tool is set.
        /// </summary>
        protected void PerformDisableWindowViews()
        {
            DOM.Command theCommand = new EnableDisableWindowsCommand(this);

            theCommand.Execute();

            this.m_document.Commands.Add(theCommand);
        }
        #endregion
        #region IWindowViewInput Members

        /// <summary>
        /// Returns at once if already enabled. The tool is stored in both m_lineTool and
        /// m_rubberingGeo before Enable(), and the flags and dimension tool are reset so no state
        /// from an earlier session carries over.
        /// </summary>
        public virtual void Enable(LineTool lineTool)
        {
            if (m_enabled)
            {
                return;
            }

            this.m_rubberingGeo = this.m_lineTool = lineTool;

            Enable();

            m_lineTool.POBSnapTolerance = Pixel2WorldTolerance;

            m_lineTool.Completed += m_CompletedHandler;

            m_view.Focus();

            this.m_toolSignaledCompleted = this.m_lineFinishedOutside = this.m_IsDrawing = false;
            this.m_dimensionTool = null;
        }

        /// <summary>
        /// Does nothing when not enabled; unhooks Completed before m_lineTool is set to null and
        /// puts back the cursor saved by ShowCrosshairCursor.
        /// </summary>
        public override void Disable()
        {
            if (this.m_enabled)
            {
                if (this.m_lineTool != null)
                {
                    m_lineTool.Completed -= m_CompletedHandler;
                }

                Cursor.Current = m_oldcursor;
                m_oldcursor = null;
                this.m_lineTool = null;
                this.m_IsDrawing = false;

                base.Disable();
            }
        }

        /// <summary>
        /// Moves the rubber geometry by a vector whose length is the environment's StepSize and
        /// whose direction is the given angle; m_lineTool must be set.
        /// </summary>
        public override void MoveCursor(CAD.Angle angle)
        {
            base.MoveCursor(angle);

            m_lineTool.RubberMove(new CAD.Vector2D(m_application.DrawingEnvironment.StepSize, angle));
        }

        public LineTool LineTool
        {
            get
            {
                return this.m_lineTool;
            }
        }

        public NewDimensionTool DimensionTool
        {
            get
            {
                return this.m_dimensionTool;
            }
        }

        /// <summary>
        /// Read by the subclasses each time they create a NewDimensionTool.
        /// </summary>
        public AppSettings.FinalDimensionBehavior FinalDimensionBehaviorOverride
        {
            get
            {
                return this.m_finalDimensionBehaviorOverride;
            }
            set
            {
                this.m_finalDimensionBehaviorOverride = value;
            }
        }

        public AppSettings.InitialDimensionBehavior InitialDimensionBehaviorOverride
        {
            get
            {
                return this.m_initialDimensionBehaviorOverride;
            }
            set
            {
                this.m_initialDimensionBehaviorOverride = value;
            }
        }
        #endregion

        /// <summary>
        /// ALLOWS dimension only for bad angle
        /// </summary>
        public class WindowViewInputClickAndDrag : WindowViewInput
        {
            /// <summary>
            /// On_Finish of line
            /// </summary>
            private EventHandler m_onFinishHandler;

            /// <summary>
            /// initialize
            /// </summary>
            /// <param name="ActiveView"></param>
            protected internal WindowViewInputClickAndDrag(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
                : base(ActiveView, DimEntry)
            {
                // The Finish handler is created once so Enable and Disable add and remove the same
                // delegate.
                this.m_onFinishHandler = new EventHandler(On_FinishLine);

                // Enter on key up is treated as a button up, the same as a mouse release.
                m_KeyEventHandler = new KeyEventHandler(ViewInput_KeyUp);
            }

            /// <summary>
            /// Geometry follows the mouse without any button held. Nothing moves when not drawing
            /// or while Shift is down, so Shift freezes the rubber geometry. After an outside
            /// finish, the first move starts a new line at the last finish point.
            /// </summary>
            protected override void WindowViewIO_MouseMove(object sender, MouseEventArgs e)
            {
                if (
                    this.m_IsDrawing == false
                    ||
                    (Control.ModifierKeys & Keys.Shift) == Keys.Shift
                   )
                {
                    return;
                }

                if (this.m_lineFinishedOutside == true)
                {
                    //restart if line finish with click
                    m_lineTool.StartLine(m_finishPoint);
                    m_lineFinishedOutside = false;
                    m_rubberingGeo = m_lineTool;
                }

                CAD.Point2D pt = this.m_view.ControlToWorldPoint(e.X, e.Y);
                this.m_rubberingGeo.RubberMove(pt);
            }

            /// <summary>
            /// Enter behaves like releasing the button; this handler is hooked only after the first
            /// button down.
            /// </summary>
            private void ViewInput_KeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    this.ButtonUpHandler();
                }
            }

            /// <summary>
            /// Only flags the state; the restart happens in WindowViewIO_MouseMove.
            /// </summary>
            private void On_FinishLine(object sender, EventArgs e)
            {
                m_lineFinishedOutside = true;
            }

            /// <summary>
            /// An auto-closed line gets no further click, so ButtonUpHandler is called here to
            /// start its dimension label; otherwise only the completed flag is set.
            /// </summary>
            protected override void Line_Completed(LineTool sender, LineEventArgs e)
            {
                // toolcompleted can be done here as well as in ButtonUpHAndler
                // this way the cursor does not move when first click

                base.Line_Completed(sender, e);

                // during AutoClose, we still need to load the new dimension. So...
                if (e.AutoClosed == true)
                {
                    this.ButtonUpHandler();
                }
            }

            /// <summary>
            /// m_lineTool is assigned by base.Enable, so the Finish handler can only be hooked
            /// after that call.
            /// </summary>
            public override void Enable(Views.DrawingTools.LineTool lineTool)
            {
                base.Enable(lineTool);

                this.m_lineTool.Finish += m_onFinishHandler;
            }

            /// <summary>
            /// Unhooks Finish and KeyUp before base.Disable sets m_lineTool to null.
            /// </summary>
            public override void Disable()
            {
                if (m_lineTool != null)
                {
                    this.m_lineTool.Finish -= m_onFinishHandler;
                }
                m_view.KeyUp -= this.m_KeyEventHandler;

                base.Disable();
            }

            /// <summary>
            /// Trace of one segment: click 1 down shows the crosshair, up starts the line. Click 2
            /// down finishes a non-zero segment, up starts the label. Click 3 down finishes the
            /// label and puts the cursor at m_finishPoint, up starts the next line at the last
            /// segment's end. A zero-length segment is never finished, so a click in place leaves
            /// the line open.
            /// </summary>
            public override void ButtonDownHandler()
            {
                base.ButtonDownHandler();

                if (m_dimensionTool == null)
                {
                    // line stuff

                    if (m_IsDrawing == true)
                    {
                        // if line start and end point are the same then Do NOT finish line!!!
                        if (m_lineTool.CurrentSegment != null &&
                            m_lineTool.CurrentSegment.Length != 0)
                        {
                            // FinishLine's returned point is kept so the cursor can be put back
                            // after the label is placed.
                            this.m_finishPoint = m_lineTool.FinishLine();
                            m_lineFinishedOutside = false;
                        }
                    }
                    else
                    {
                        //start line = up = create line

                        ShowCrosshairCursor();

                        // Reached only on the first down of a session, because m_IsDrawing is
                        // cleared only by Enable and Disable.
                        m_view.KeyUp += m_KeyEventHandler;
                    }
                }
                else
                {
                    // label tool stuff

                    m_dimensionTool.FinishLabel();

                    // create position for next line start! This was moved here from ButtonUpHandler
                    // as sometimes repositioning does occur...?!
                    Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(m_finishPoint));

                    // If the line tool already reported completion, placing this label ends the
                    // algorithm.
                    if (m_toolSignaledCompleted)
                    {
                        this.PerformDisableWindowViews();
                    }
                }

            }

            /// <summary>
            /// Starts a label only when a segment was just finished and no label is active. If the
            /// label needs another click, rubbering switches to it, the cursor jumps to the label
            /// point and the method returns. Otherwise the dimension tool is cleared and the next
            /// line starts.
            /// </summary>
            internal override void ButtonUpHandler()
            {
                if (m_IsDrawing == true && m_dimensionTool == null)
                {
                    // The new dimension tool is bound to the page's Dimension layer.
                    m_dimensionTool = new NewDimensionTool(m_page.Layers[DOM.HardLayer.Dimension]);

                    if (this.m_finalDimensionBehaviorOverride != null)
                    {
                        m_dimensionTool.DimensionBehavior = this.m_finalDimensionBehaviorOverride;
                    }

                    //Done!! start dimension as normal does NOT finish until second click

                    //label tool stuff
                    CAD.Point2D pt = m_dimensionTool.StartLabel(m_lineTool.LastSegment);

                    // A label that finished inside StartLabel needs no placement click, so the
                    // code falls through and starts the next line at once.
                    if (m_dimensionTool.Finished == false)
                    {
                        m_rubberingGeo = m_dimensionTool;

                        Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(pt));
                        return;
                    }
                }

                // temp to be able to end algorithm
                m_dimensionTool = null;

                // A completed line tool ends the algorithm here instead of starting another line.
                if (m_toolSignaledCompleted)
                {
                    this.PerformDisableWindowViews();
                    return;
                }

                // line stuff
                if (m_lineTool.CurrentSegment == null && m_lineTool.LastSegment != null)
                {
                    //reuse last user click 
                    m_lineTool.StartLine(m_lineTool.LastSegment.V2.Position);
                }
                else if (m_lineTool.CurrentSegment == null)
                {
                    // The first line of a session starts at the current cursor position, converted
                    // from screen to client to world coordinates.
                    m_lineTool.StartLine(m_view.ControlToWorldPoint(m_view.PointToClient(Cursor.Position)));
                }

                // From here on, mouse moves rubber the line tool.
                this.m_IsDrawing = true;
                // create rubber geo
                m_rubberingGeo = m_lineTool;
            }
        }

        /// <summary>
        /// Works while the button is held: a press starts the line and the release finishes it. If
        /// its label needs placing, the next press switches to label rubbering and that release
        /// places the label.
        /// </summary>
        public class WindowViewInputDownAndDrag : WindowViewInput
        {
            /// <summary>
            /// On_Finish of line
            /// </summary>
            private EventHandler m_onFinishHandler;

            /// <summary>
            /// no auto close allowed as down and start drawing is a real problem
            /// </summary>
            /// <param name="ActiveView"></param>
            protected internal WindowViewInputDownAndDrag(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
                : base(ActiveView, DimEntry)
            {
                this.m_onFinishHandler = new EventHandler(On_FinishLine);
            }

            #region Event Handling

            /// <summary>
            /// Overrides the base so real mouse downs skip the public ButtonDownHandler and its
            /// replayed button up.
            /// </summary>
            protected override void WindowViewIO_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                this.m_DimEntry.Hide();

                internalButtonDownHandler();
            }

            /// <summary>
            /// The release goes straight to the internal handler because the public ButtonUpHandler
            /// does nothing in this class.
            /// </summary>
            protected override void WindowViewIO_MouseUp(object sender, MouseEventArgs e)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                this.internalButtonUpHandler();
            }

            /// <summary>
            /// Geometry follows the pointer only while the left button is held; hovering with the
            /// button up is ignored.
            /// </summary>
            protected override void WindowViewIO_MouseMove(object sender, MouseEventArgs e)
            {
                // a stylus moves only while down; a mouse also moves up (hovering)
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }

                CAD.Point2D pt = this.m_view.ControlToWorldPoint(e.X, e.Y);
                this.m_rubberingGeo.RubberMove(pt);
            }
            #endregion

            /// <summary>
            /// Any unfinished label from a previous segment is finished first, then a label is
            /// started for the last segment. If it needs no finishing click, the algorithm ends at
            /// once; otherwise drawing stays true and the cursor moves to the label point.
            /// </summary>
            protected override void Line_Completed(LineTool sender, LineEventArgs e)
            {
                base.Line_Completed(sender, e);

                // a wall squared off just before (SquareAutoClose) keeps the label it was given
                if (m_dimensionTool != null && m_dimensionTool.Finished == false)
                {
                    m_dimensionTool.FinishLabel();
                }

                //label tool stuff

                m_dimensionTool = new NewDimensionTool(m_page.Layers[DOM.HardLayer.Dimension]);

                if (this.m_finalDimensionBehaviorOverride != null)
                {
                    m_dimensionTool.DimensionBehavior = this.m_finalDimensionBehaviorOverride;
                }

                //label tool stuff
                CAD.Point2D pt = m_dimensionTool.StartLabel(m_lineTool.LastSegment);

                if (m_dimensionTool.MustCallFinish == false)
                {
                    // after EACH line part the algorithm IS completed
                    this.PerformDisableWindowViews();
                }
                else
                {
                    m_IsDrawing = true;

                    Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(pt));
                }
            }

            /// <summary>
            /// Runs when the line tool raises Finish. If the label needs no finishing click,
            /// m_IsDrawing is cleared so the next press starts a new line. Otherwise m_IsDrawing
            /// stays true, so the next press takes the label branch of internalButtonDownHandler.
            /// </summary>
            private void On_FinishLine(object sender, EventArgs e)
            {
                m_dimensionTool = new NewDimensionTool(m_page.Layers[DOM.HardLayer.Dimension]);

                if (this.m_finalDimensionBehaviorOverride != null)
                {
                    m_dimensionTool.DimensionBehavior = this.m_finalDimensionBehaviorOverride;
                }

                //label tool stuff
                CAD.Point2D pt = m_dimensionTool.StartLabel(m_lineTool.LastSegment);

                if (m_dimensionTool.MustCallFinish == false)
                {
                    m_IsDrawing = false;
                }
                else
                {
                    //position where first down was ... well, where finish point was
                    Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(pt));
                }
            }

            #region Public Protected Methods

            /// <summary>
            /// The crosshair is shown and m_beenDown cleared before base.Enable; the Finish handler
            /// is hooked afterwards, once m_lineTool is set.
            /// </summary>
            public override void Enable(LineTool lineTool)
            {
                this.ShowCrosshairCursor();

                this.m_beenDown = false;

                base.Enable(lineTool);

                this.m_lineTool.Finish += m_onFinishHandler;
            }

            public override void Disable()
            {
                if (this.m_lineTool != null)
                {
                    this.m_lineTool.Finish -= m_onFinishHandler;
                }

                base.Disable();
            }

            /// <summary>
            /// Only downs arrive through this path, so from the second call on a button up is
            /// replayed before each down to keep the down/up pairing.
            /// </summary>
            public override void ButtonDownHandler()
            {
                if (this.m_enabled == true && this.m_beenDown == true)
                {
                    this.internalButtonUpHandler();
                }

                //always a button up and down :(
                if (this.m_enabled == true)
                {
                    this.internalButtonDownHandler();
                    this.m_beenDown = true;
                }
            }

            /// <summary>
            /// Left empty so a base-class call to it cannot add an extra up to the down/up
            /// sequence.
            /// </summary>
            internal override void ButtonUpHandler()
            {
                // do nothing - messes with ButtonDown _ButtonUp Sequence
            }

            #endregion

            /// <summary>
            /// When not drawing, a press is refused while a label is unfinished; otherwise it
            /// starts a line at the last segment's end, or at the cursor if there is none. When
            /// drawing, a press is ignored while a segment is open, and otherwise switches
            /// rubbering to the dimension tool.
            /// </summary>
            private void internalButtonDownHandler()
            {
                base.ButtonDownHandler();

                if (this.m_IsDrawing == false)
                {
                    // no allowed for down and move (multiple lines possible, but not down down)
                    if (m_dimensionTool != null && m_dimensionTool.Finished == false)
                    {
                        return;
                    }

                    //start line

                    // line stuff
                    if (m_lineTool.CurrentSegment == null && m_lineTool.LastSegment != null)
                    {
                        //reuse last user click 
                        m_lineTool.StartLine(m_lineTool.LastSegment.V2.Position);
                    }
                    else if (m_lineTool.CurrentSegment == null)
                    {
                        m_lineTool.StartLine(m_view.ControlToWorldPoint(m_view.PointToClient(Cursor.Position)));
                    }

                    this.m_IsDrawing = true;
                    // create rubber geo
                    m_rubberingGeo = m_lineTool;
                }
                else
                {
                    if (this.m_lineTool.CurrentSegment != null)
                    {
                        return;
                    }
                    this.m_IsDrawing = false;
                    //start label
                    m_rubberingGeo = m_dimensionTool;
                }
            }

            /// <summary>
            /// A release while drawing finishes a non-zero segment, which raises Finish and may
            /// raise Completed; it returns if the tool has completed. A release while not drawing
            /// places the label, puts the cursor back at m_finishPoint and ends the algorithm if
            /// the tool has completed.
            /// </summary>
            private void internalButtonUpHandler()
            {
                if (m_IsDrawing)
                {
                    // if line start and end point are the same then Do NOT finish line!!!
                    if (m_lineTool.CurrentSegment != null && m_lineTool.CurrentSegment.Length != 0)
                    {
                        this.m_finishPoint = m_lineTool.FinishLine();

                        if (m_toolSignaledCompleted == true)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (m_dimensionTool != null)
                    {
                        m_dimensionTool.FinishLabel();
                    }

                    // create position for next line start! This was moved here from ButtonUpHandler
                    // as sometimes repositioning does occur...?!
                    Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(this.m_finishPoint));

                    if (m_toolSignaledCompleted == true)
                    {
                        this.PerformDisableWindowViews();
                    }
                }
            }
        }

        #region Command
        /// <summary>
        /// Captures the line tool when constructed; Execute disables the window views through it
        /// and Unexecute re-enables them, which gives undo for the end of the algorithm.
        /// </summary>
        private class EnableDisableWindowsCommand : DOM.Command
        {
            private LineTool m_lineTool;

            public EnableDisableWindowsCommand(WindowViewInput Outer)
            {
                this.m_lineTool = Outer.m_lineTool;
            }

            public override void Execute()
            {
                this.m_lineTool.DisableWindowViews();
            }

            public override void Unexecute()
            {
                this.m_lineTool.EnableWindowViews();
            }
        }
        #endregion
    }
}
