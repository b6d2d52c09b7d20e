/*
 * Line-drawing and editing tools share point-of-beginning (POB) snapping here. When a moved end
 * vertex comes within POBSnapTolerance of the start vertex, it is placed exactly on the start, and
 * a "POB" text marker is shown on the rubber layer. LineTool adds the drawing state on top of
 * that. It also turns input on or off for the page views showing this page, and raises events when
 * the line changes, completes, or its views are enabled.
 */
using System;
using TelleZo;
using Apex.DOM;
namespace Apex.Views.DrawingTools
{
    public abstract class POBSnappableTool : BaseTool
    {
        public POBSnappableTool(Apex.DOM.Page Page)
            : base (Page)
        {
            // The marker is created once per tool and is moved by pointing it at a vertex rather
            // than by being recreated.
            m_POBtext = new TextVertex("POB", 0, 0);
        }
        /// <summary>
        /// Checks to see whether we come back to X-Y planar location of previous vertex
        /// </summary>
        /// <param name="Line">The line whose end points we want to snap</param>
        protected void SnapPOB(ILine Line)
        {
            // With no line there is nothing to snap, so any marker is removed.
            if (Line != null)
            {
                SnapPOB(Line.V1, Line.V2);
            }
            else
            {
                RemovePOB();
            }
        }
        /// <summary>
        /// Checks to see whether we come back to X-Y planar location of previous vertex
        /// </summary>
        protected void SnapPOB(IVertex V1, IVertex V2)
        {
            if (V1 != null && V2 != null)
            {
                // With the default tolerance of 1, V1 at (0,0) and V2 at (0.6,0.8) are 1.0 apart
                // and snap, and V2 is moved exactly onto V1.
                if (V1.Position.Distance(V2.Position) <= POBSnapTolerance)
                {
                    // Show a marker to indicate that we're about to go to Point Of Beginning
                    V2.Position = V1.Position;
                    m_POBtext.V = V2;
                    // The containment check keeps the marker from being added to the rubber
                    // geometry more than once.
                    if (!RubberLayer.LayerNode.Geometry.Contains(m_POBtext))
                    {
                        RubberLayer.LayerNode.Geometry.Add(m_POBtext);
                    }
                    return;
                }
            }
            // A null vertex or a distance beyond the tolerance removes the marker.
            RemovePOB();
        }
        protected void RemovePOB()
        {
            // Guarded so the call does nothing when no marker is showing.
            if (RubberLayer.LayerNode.Geometry.Contains(m_POBtext))
            {
                RubberLayer.LayerNode.Geometry.Remove(m_POBtext);
            }
        }

        private TextVertex m_POBtext;
        /// <summary>
        /// Public and measured in the same units as vertex positions; it can be changed per tool.
        /// </summary>
        public double POBSnapTolerance = 1;
    }
    public abstract class LineTool : POBSnappableTool
    {
        protected Entity m_activeEntity;
        /// <summary>
        /// The layer for which this drawing tool is acting
        /// </summary>
        protected Layer m_activeLayer;
        protected Line m_line;
        protected IVertex m_EndVertex;
        protected IVertex m_BeginVertex;
        protected ILine m_iline;
        protected double m_bulge;
        protected bool m_enabled;
        protected RubberLine m_rubberLine;

        public abstract void StartLine(Point2D EndPoint);
        public abstract Point2D FinishLine();

        public RubberLine RubberLine
        {
            get
            {
                return m_rubberLine;
            }
        }

        public LineTool(Layer ActiveLayer)
            :base(ActiveLayer.OwnerPage)
        {
            m_activeLayer = ActiveLayer;
        }
        /// <summary>
        /// Clears the drawing references only on an explicit dispose, then lets the base class
        /// finish.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                m_EndVertex = null;
                m_line = null;
                m_iline = null;
                m_rubberLine = null;
                m_document = null;
            }
            base.Dispose(Disposing);
        }

        public ILine CurrentSegment
        {
            get
            {
                return m_iline;
            }

        }
        public Entity ActiveEntity
        {
            get
            {
                return m_activeEntity;
            }
        }

        public double Bulge
        {
            set
            {
                m_bulge = value;
            }
        }

        public bool WindowViewsEnabled
        {
            get
            {
                return m_enabled;
            }
        }

        /// <summary>
        /// While a polyline is being drawn this is its last segment; for a single line it is the
        /// line itself; with no line it is null.
        /// </summary>
        public ILine LastSegment
        {
            get
            {
                if (m_line != null)
                {
                    PolyLine prev = m_line.Current as PolyLine;
                    if (prev != null)
                    {
                        return prev[prev.Count - 1];
                    }
                    return m_line.Current;
                }
                return null;
            }
        }

        public bool RubberLineVisible
        {
            get
            {
                // Requires a rubber line to exist.
                return m_rubberLine.Visible;
            }
        }

        #region Hiding/Showing the rubber line information
        /// <summary>Show the information in the rubber line</summary>
        public void EnableWindowViews()
        {
            IPageView v;
            // Only page views showing this tool's page receive input, and the ViewsEnabledChanged
            // event fires after the flag is set.
            foreach (Apex.DOM.IView v2 in m_document.Views)
            {
                v = v2 as IPageView;
                if (v != null && v.ViewedPage == m_page)
                {
                    v.EnableInput(this);
                }
            }
            m_enabled = true;
            OnViewsEnabled();

        }
        /// <summary>Hide the information in the rubber line</summary>
        public void DisableWindowViews()
        {
            IPageView v;
            foreach (Apex.DOM.IView v2 in m_document.Views)
            {
                v = v2 as IPageView;
                if (v != null && v.ViewedPage == m_page)
                {
                    v.DisableInput();
                }
            }
            m_enabled = false;
            // Disabling also takes the rubber layer off the page, so rubber-band geometry on it is
            // no longer shown.
            if (m_page.Layers.Contains(HardLayer.Rubber))
            {
                m_page.Layers.Remove(RubberLayer);
            }
            OnViewsEnabled();
        }
        #endregion
        /// <summary>
        /// Used only when chaining, after active entity has been created but
        /// before second vertex has been added - see AutoDimTool.StartLine()
        /// </summary>
        public event System.EventHandler ActiveEntityCreated;
        public event LineEventHandler Line;
        public event LineEventHandler Completed;
        public event EventHandler ViewsEnabledChanged;

        protected void OnActiveEntityCreated()
        {
            // Each raiser checks for subscribers before invoking.
            if (ActiveEntityCreated != null) 
            {
                ActiveEntityCreated(this, new EventArgs());
            }
        }
        protected void OnLine(LineEventArgs e)
        {
            if (Line != null) 
            {
                Line(this, e);
            }
            // All views are redrawn after every line change, even when no handler is attached.
            m_document.UpdateAllViews();
        }
        protected void OnComplete(LineEventArgs e)
        {
            if (Completed != null) 
            {
                Completed(this, e);
            }
        }
        protected void OnViewsEnabled()
        {
            if (ViewsEnabledChanged != null)
            {
                ViewsEnabledChanged(this, new EventArgs());
            }
        }

    }
}
