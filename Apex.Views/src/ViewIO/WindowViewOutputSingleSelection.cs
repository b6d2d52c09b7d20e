/*
 * Single-selection input mode for a plan view. A left click on a geometry selects it, shows it on
 * the Selected layer and narrows hit testing to that layer. A later click within 8 pixels of one
 * of its vertices arms a vertex drag, which starts only once the pointer has moved past the pixel
 * tolerance. Delete removes a selected line segment. HideSelection clears the three hit lists
 * together, and the three selection events give listeners the SelectingTool and the hit list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Apex.Views.DrawingTools;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.ViewIO
{
    /// <summary>
    /// Summary description for WindowViewOutputSingleSelection.
    /// </summary>
    public class WindowViewOutputSingleSelection : WindowViewOutput
    {
        private IList m_entityPath; //This variable holds the path to the drawing entity that one of it's lines was clicked on by the user.
        /// <summary>
        /// Hit list from the last geometry selection: [0] is the clicked geometry; for a segment,
        /// [1] is its PolyLine and an optional [2] a Line.
        /// </summary>
        private IList m_segmentGeometries;
        /// <summary>
        /// Hit list from the vertex hit test; [0] is the vertex under the pointer.
        /// </summary>
        private IList m_selectedGeometries;
        private SelectingTool m_selectingTool;

        public delegate void SingleSelectionEventHandler(object sender, SingleSelectionEventArgs e);
        public class SingleSelectionEventArgs: EventArgs
        {
            private SelectingTool m_SelectingTool;
            private IList m_GeometryTree;

            public SingleSelectionEventArgs(SelectingTool selectingTool, IList geometryTree)
            {
                this.m_SelectingTool = selectingTool;
                this.m_GeometryTree = geometryTree;
            }

            public SelectingTool SelectingTool
            {
                get
                {
                    return this.m_SelectingTool;
                }
            }

            public Geometry SelectedGeometry
            {
                get
                {
                    // First entry of the tree, or null when the tree is null or empty.
                    if(m_GeometryTree != null && m_GeometryTree.Count > 0)
                        return (Geometry)m_GeometryTree[0];
                    return null; 

                }
            }

            public IList GeometryTree
            {
                get
                {
                    return this.m_GeometryTree;
                }
            }
        }

        public event SingleSelectionEventHandler OnStartSelection;
        public event SingleSelectionEventHandler OnEndSelection;
        public event SingleSelectionEventHandler OnDeleteSelection;

        protected internal WindowViewOutputSingleSelection(IFrameWindowChildView ActiveView,IDimensionEntry DimEntry)
            : base(ActiveView,DimEntry)
        {
            m_selectedGeometries = null;
            m_segmentGeometries = null;
            m_entityPath = null;
            // Hit testing runs against the whole page until a selection narrows it.
            m_view.InputScene = m_windowview.ViewedPage.PageNode;
        }

        public override void ButtonDownHandler() //User clicked the left mouse button on a valid entity/geometry
        {
            // A second press while a vertex is held acts as a release, so keyboard presses toggle
            // the drag; otherwise the press is hit-tested at the cursor's client position.
            if (m_clickedV != null)
            {
                ButtonUpHandler();
                return;
            }

            System.Drawing.Point p = m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position);
            this.ButtonDownHandler(p.X, p.Y);
        }

        public override void MoveCursor(Angle angle)
        {
            // Before a drag starts, the new cursor position goes to MoveHandler so the distance
            // threshold can start the drag; once it has started, the base moves the tool in steps.
            if (m_clickedV != null && m_moveVertexTool == null)
            {
                base.MoveCursor(angle);
                System.Drawing.Point p = m_view.PointToClient(Apex.CF.Replacements.Windows.Forms.Cursor.Position);
                MoveHandler(p.X,p.Y);
            }
            else
                base.MoveCursor(angle);
        }

        public override void MoveHandler(int x, int y)
        {
            LineSegment lS;
            PolyLine pl;
            IVertex v;

            if (m_moveVertexTool == null)
            {
                // Example: with a tolerance of 0.5 world units, a pointer 0.3 from the vertex is
                // still a click, and a drag begins only beyond 0.5.
                double Distance = m_clickedV.Position.Distance(m_view.ControlToWorldPoint(x, y));
                if (Distance > this.Pixel2WorldTolerance)
                {
                    m_moveVertexTool = new MoveVertexTool(this.m_page);
                    m_moveVertexTool.POBSnapTolerance = this.Pixel2WorldTolerance;
                    if (m_moveVertexTool is MoveEndVertexTool)
                    {
                        IVertex preVertex;
                        v = (IVertex)m_selectedGeometries[0];
                        lS = (LineSegment)m_segmentGeometries[0];
                        pl = (PolyLine)m_segmentGeometries[1];

                        #region FindPreVertex
                        // Finds the vertex before v. If v starts lS, it is the end vertex of the
                        // previous polyline segment, or null when lS is the first segment;
                        // otherwise v ends lS and is used itself.
                        if (lS.V1 == v)
                        {
                            int i = pl.IndexOf(lS);
                            if (i == 0)
                                preVertex = null;
                            else
                            {
                                lS = (LineSegment)pl[i - 1];
                                preVertex = lS.V2;
                            }
                        }
                        else
                        {
                            preVertex = v;
                        }
                        #endregion

                        // With three hit entries the Line at [2] is passed, with two the polyline;
                        // with no preceding vertex, the tool is replaced by a plain vertex move.
                        if (preVertex != null && m_segmentGeometries.Count == 3)
                            ((MoveEndVertexTool)m_moveVertexTool).StartMove((Line)m_segmentGeometries[2], lS, preVertex);
                        else if (preVertex != null && m_segmentGeometries.Count == 2)
                            ((MoveEndVertexTool)m_moveVertexTool).StartMove(pl, lS, preVertex);
                        else
                        {
                            m_moveVertexTool.Dispose();
                            m_moveVertexTool = null;
                            m_moveVertexTool = new MoveVertexTool(this.m_page);
                            m_moveVertexTool.StartMove(m_clickedV);
                        }
                    }
                    else
                    {
                        m_moveVertexTool.StartMove(m_clickedV);
                    }
                }
            }

            // The base rubber-moves only an existing tool, so below the threshold nothing moves.
            base.MoveHandler(x, y);
        }

        public override void ButtonUpHandler()
        {
            base.ButtonUpHandler();
        }

        protected override void WindowViewIO_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ButtonDownHandler(e.X, e.Y);
            }
        }

        protected override void WindowViewIO_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while a vertex is held with the left button down.
            if (m_clickedV != null && e.Button == MouseButtons.Left)
            {
                MoveHandler(e.X, e.Y);
            }
        }

        protected override void WindowViewIO_MouseUp(object sender, MouseEventArgs e)
        {
            ButtonUpHandler();
        }

        protected override void ViewIO_KeyDown(object sender, KeyEventArgs e) 
        {
            // Delete removes the selected line and is not passed on to the base handler.
            if(e.KeyCode == Keys.Delete)
            {
                DeleteSelectedLine();
                return;
            }
            base.ViewIO_KeyDown (sender, e);
        }

        public void HideSelection()
        {
            if (this.m_selectingTool != null)
            {
                // Removes the Selected layer that shows the highlight, if the page has one.
                if (m_windowview.ViewedPage.Layers.Contains(HardLayer.Selected))
                    m_windowview.ViewedPage.Layers.Remove(m_windowview.ViewedPage.Layers[HardLayer.Selected]);
                m_selectingTool.Hide();
                // OnEndSelection fires only when a selection existed, and before the fields are
                // cleared, so listeners still get the tool and the hit list.
                if (OnEndSelection != null)
                {
                    OnEndSelection(this, new SingleSelectionEventArgs(this.m_selectingTool, this.m_segmentGeometries));
                }
            }

            m_selectingTool = null;
            m_entityPath = null;
            m_selectedGeometries = null;
            m_segmentGeometries = null;
            m_view.InputScene = m_windowview.ViewedPage.PageNode;
        }

        /// <summary>
        /// Copies list1, then finds the first index i of list2 not in list1, scanning up to
        /// m_segmentGeometries.Count; if one is found, list2 is appended and i entries are removed
        /// where it starts. Example: list1 [A,B], list2 [A,C] and two segment entries: i is 1, and
        /// [A,B,A,C] loses index 2, giving [A,B,C].
        /// </summary>
        private ArrayList AggregateList(IList list1, IList list2)
        {
            ArrayList theList = new ArrayList(list1);
            int i;
            for (i = 0; i < m_segmentGeometries.Count; i++)
            {
                if (!(list1.Contains(list2[i])))
                    break;
            }
            if (i < m_segmentGeometries.Count)
            {
                theList.AddRange(list2);
                theList.RemoveRange(theList.Count - list2.Count, i);
            }

            return theList;
        }

        public void ButtonDownHandler(int x, int y)
        {
            IList vertexEntityPath;
            // A vertex is sought only while a selection exists, within 8 pixels, through m_view,
            // whose input scene is then the Selected layer. A hit arms the drag through the base,
            // which jumps the cursor onto the vertex.
            if (m_segmentGeometries != null && m_view.FindSelection(out vertexEntityPath, out m_selectedGeometries, x, y, 8, SelectionFilter.Vertex))
            {
                m_clickedV = (IVertex)m_selectedGeometries[0];
                base.ButtonDownHandler();
                return;
            }
            // Any other click clears the old selection before a new 4-pixel hit test over every
            // geometry in the plan view.
            HideSelection();
            if (m_windowview.PlanView.FindSelection(out m_entityPath, out m_segmentGeometries, x, y, 4, SelectionFilter.AllGeometriesWType))
            {
                ArrayList allSelections = new ArrayList();
                allSelections.Add(m_segmentGeometries[0]);
                m_selectingTool = new SelectingTool(m_windowview.ViewedPage.Layers[HardLayer.Selected].LayerNode,allSelections);
                                                    
                m_selectingTool.Show();
                // Narrows later hit tests to the selection layer, so the next click finds only the
                // selected geometry's vertices.
                m_view.InputScene = m_windowview.ViewedPage.Layers[HardLayer.Selected].LayerNode;
                if(OnStartSelection != null)
                {
                    OnStartSelection(this, new SingleSelectionEventArgs(this.m_selectingTool,m_segmentGeometries));
                }
            }
        }

        public void DeleteSelectedLine()
        {
            // Only a selected LineSegment can be deleted; other selections do nothing here.
            if (m_segmentGeometries != null && m_segmentGeometries[0] is LineSegment)
            {
                if (this.m_segmentGeometries.Count > 1)
                {	//The line is only one of the polyline segments
                    DeleteSegmentTool deleteTool = new DeleteSegmentTool(m_page);
                    deleteTool.StartDelete((PolyLine)(m_segmentGeometries[1]), (ILine)m_segmentGeometries[0]);
                    deleteTool.FinishDelete();
                }
                else if (m_entityPath != null && m_entityPath.Count > 0)
                {
                    DeleteGeometryTool deleteTool = new DeleteGeometryTool();
                    deleteTool.StartDelete(((Entity)m_entityPath[0]).Geometry, (IGeometry)m_segmentGeometries[0]);
                    deleteTool.FinishDelete();
                }
                // The tool and hit list are kept because HideSelection clears both fields;
                // listeners get OnEndSelection first, then OnDeleteSelection.
                SelectingTool deletedSelectingTool = this.m_selectingTool;
                IList deletedGeometries = this.m_segmentGeometries;
                HideSelection();
                if(OnDeleteSelection!= null)
                {
                    OnDeleteSelection(this, new SingleSelectionEventArgs(deletedSelectingTool, deletedGeometries));
                }
            }
        }

        public SelectingTool SelectingTool
        {
            get
            {
                return this.m_selectingTool;
            }
        }

        public Geometry SelectedGeometry
        {
            get
            {
                if(m_segmentGeometries != null && m_segmentGeometries.Count > 0)
                    return (Geometry)m_segmentGeometries[0];
                return null;
            }
        }
	}
}
