/*
 * Base input handler for dragging existing vertices of drawings in a window view. A press on a
 * vertex (m_clickedV, set by subclasses) jumps the screen cursor onto that vertex and swaps in a
 * crosshair cursor. Moves then rubber-band the MoveVertexTool once a subclass has created it.
 * Button-up finishes the move, raises OnMovedVertex and restores the cursor, as does every
 * UpdateViews from the document. CreateInstance picks the single-selection or no-selection
 * subclass from the drawing environment's selection method.
 */
using System;
using Apex.Views.DrawingTools;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.ViewIO
{
    /// <summary>
    /// Summary description for WindowViewOutput.
    /// </summary>
    public abstract class WindowViewOutput: WindowViewIO
    {
        #region "Events"

        public delegate void MovedVertexEventHandler(object sender, MovedVertexEventArgs e);

        public class MovedVertexEventArgs: EventArgs
        {
            private MoveVertexTool m_MoveVertexTool;

            public MovedVertexEventArgs(MoveVertexTool moveVertexTool)
            {
                this.m_MoveVertexTool = moveVertexTool;
            }

            public MoveVertexTool MoveVertexTool
            {
                get
                {
                    return this.m_MoveVertexTool;
                }
            }
        }

        public event MovedVertexEventHandler OnMovedVertex;
        #endregion;

        /// <summary>
        /// Cursor saved when the crosshair was shown; non-null means the crosshair is active, and
        /// both the show and hide methods use it as their flag.
        /// </summary>
        private Apex.CF.Replacements.Windows.Forms.Cursor m_oldcursor;		
        private Apex.CF.Replacements.Windows.Forms.Cursor m_editcursor;
        protected MoveVertexTool m_moveVertexTool; //This tool is used to modify nodes(verticies) of existing drawings.
        protected IVertex m_clickedV;

        protected WindowViewOutput(IFrameWindowChildView ActiveView, IDimensionEntry DimEntry)
            : base(ActiveView,DimEntry)
        {
            m_editcursor = new Apex.CF.Replacements.Windows.Forms.Cursor(typeof(System.Drawing.Icon),"Apex.DOM.cursors.crosshair.ico");		
            m_editcursor.HotSpot = new System.Drawing.Point(15,15);
            // Every UpdateViews raised by the document restores the normal cursor through
            // OnMoveComplete.
            m_document.UpdateViews += new EventHandler(OnMoveComplete);			
        }

        protected override void Dispose( bool disposing )
        {
            if(!disposed)
            {
                m_oldcursor = m_editcursor = null;
                base.Dispose(disposing);
            }
        }


        protected void ShowCrosshairCursor()
        {
            // Returns early when already showing, so a second call cannot overwrite the saved
            // cursor with the crosshair itself.
            if (m_oldcursor != null)
            {
                return;
            }

            m_oldcursor = Apex.CF.Replacements.Windows.Forms.Cursor.Current;
            Apex.CF.Replacements.Windows.Forms.Cursor.Current = m_editcursor;
        }

        protected void HideCrosshairCursor()
        {
            if (m_oldcursor != null)
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Current = m_oldcursor;
                m_oldcursor = null;
            }
        }

        private void OnMoveComplete(object sender, EventArgs e)
        {
            this.HideCrosshairCursor();
        }

        public override void ButtonDownHandler()
        {
            // Acts only once a subclass has set m_clickedV: the vertex position is converted from
            // world to control to screen coordinates, and the cursor is placed there before the
            // crosshair appears.
            if (m_clickedV != null)
            {
                Apex.CF.Replacements.Windows.Forms.Cursor.Position = m_view.PointToScreen(m_view.WorldToControlPoint(m_clickedV.Position));
                ShowCrosshairCursor();
                base.ButtonDownHandler();
            }
        }

        public virtual void ButtonUpHandler()
        {
            m_clickedV = null;

            HideCrosshairCursor();
            // Finishes the move before raising OnMovedVertex and only then drops the tool, because
            // the event args carry m_moveVertexTool and would otherwise get null.
            if (m_moveVertexTool != null)
            {
                m_moveVertexTool.FinishMove();
                RaiseOnMovedVertex();
                m_moveVertexTool = null;
            }
        }

        public virtual void RaiseOnMovedVertex()
        {
            if(this.OnMovedVertex != null)
            {
                this.OnMovedVertex(this, new MovedVertexEventArgs(m_moveVertexTool));
            }
        }

        public override void MoveCursor(Angle angle)
        {
            base.MoveCursor(angle);
            // While a drag is in progress, each cursor step also rubber-moves the vertex by a
            // vector of StepSize length in the given direction.
            if (m_moveVertexTool != null)
            {
                m_moveVertexTool.RubberMove(new Vector2D(m_application.DrawingEnvironment.StepSize, angle));
            }
        }

        public virtual void MoveHandler(int x, int y)
        {
            if (m_moveVertexTool != null)
            {
                m_moveVertexTool.RubberMove(m_view.ControlToWorldPoint(x, y));
            }
        }
        protected override void WorldViewChanged(PlanView sender, EventArgs e)
        {
            base.WorldViewChanged (sender, e);
            // Keeps the tool's snap tolerance, in world units, matched to the pixel tolerance
            // after the view changes.
            if(m_moveVertexTool != null)
                m_moveVertexTool.POBSnapTolerance = this.Pixel2WorldTolerance;
        }


        public static WindowViewOutput CreateInstance(IFrameWindowChildView ActiveView,IDimensionEntry DimEntry)
        {
            WindowViewOutput io;
            // SingleSelection gives WindowViewOutputSingleSelection; every other setting gives
            // WindowViewOutputNoSelection.
            if(Apex.DOM.Application.theApp.DrawingEnvironment.SelectionMethod == Apex.AppSettings.SelectionMethod.SingleSelection)
                io = new WindowViewOutputSingleSelection(ActiveView,DimEntry);
            else
                io = new WindowViewOutputNoSelection(ActiveView,DimEntry);
            return io;
        }

        public MoveVertexTool MoveVertexTool
        {
            get{return this.m_moveVertexTool;}
        }

    }
}
