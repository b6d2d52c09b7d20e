/*
 * Drags the end vertex (V2) of a polyline segment and, with it, the V2 of every later segment in
 * that polyline, so the tail of the polyline shifts by the drag vector. StartMove collects
 * container/segment pairs in m_linePairs; each container is either a Line whose Current is a
 * PolyLine or a PolyLine itself. RubberMove applies each incremental vector to every pair.
 * FinishMove records an EndVertexMoveCommand that can replay or reverse the same shift.
 */
using System;
using System.Collections;

using Apex.Collections;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.DrawingTools
{
	public partial class MoveEndVertexTool : MoveVertexTool
	{
		public MoveEndVertexTool(Apex.DOM.Page Page):base(Page)
		{
            // Capacity 1, because the explicit StartMove overloads each add exactly one pair.
            m_linePairs = new ArrayList(1);
		}
        protected override void Dispose(bool disposing)
        {

            if (!disposed)
            {
                // The list is emptied only on an explicit dispose, but the reference is dropped in
                // both cases.
                if (disposing) m_linePairs.Clear();
                m_linePairs = null;
            }
            base.Dispose (disposing);
        }

        /// <summary>
        /// Indicate the point to move
        /// </summary>
        public override void StartMove(IVertex V)
        {
            // Find the lines that have this V as their end point,
            // so we can move it
            m_vertex = V;
            LineSegment FirstLinePart = null;
            // A LineSegment ending at V is remembered, and the next Line in the enumeration whose
            // Current is a PolyLine is paired with it; the remembered segment is then cleared, so
            // each segment is paired at most once.
            foreach (IGeometry Geo in new ContainingGeometries(m_document.DocumentNode, V))
            {
                if (Geo is LineSegment)
                {
                    // Must be line to have a Vertex, and we want the first one only
                    if (V == ((LineSegment)Geo).V2)
                    {
                        FirstLinePart = Geo as LineSegment;
                    }
                }
                else if (FirstLinePart != null && Geo is Line && ((Line)Geo).Current is PolyLine)
                {
                    LineList LinePair = new LineList();
                    LinePair.Add((Line)Geo);
                    LinePair.Add(FirstLinePart);
                    m_linePairs.Add(LinePair);
                    FirstLinePart = null;
                }
            }
            // Shrinks the list's capacity to the number of pairs found.
            m_linePairs.TrimToSize();

            StartInit(V);
        }
        public void StartMove(TelleZo.PolyLine polyLine, LineSegment lineSegment, IVertex vertex)
        {
            m_vertex = vertex;
            LineList LinePair = new LineList();
            LinePair.Add(polyLine);
            LinePair.Add(lineSegment);
            m_linePairs.Add(LinePair);
            m_linePairs.TrimToSize();

            StartInit(vertex);
        }
        public void StartMove(TelleZo.Line line, LineSegment lineSegment, IVertex vertex)
        {
            m_vertex = vertex;
            LineList LinePair = new LineList();
            LinePair.Add(line);
            LinePair.Add(lineSegment);
            m_linePairs.Add(LinePair);
            m_linePairs.TrimToSize();

            StartInit(vertex);
        }

        public override void RubberMove(Point2D P)
        {
            // The point is turned into a displacement from the vertex's current position, so both
            // overloads work incrementally.
            RubberMove(new Vector2D(m_vertex.Position, P));
        }

        public override void RubberMove(Vector2D V)
        {
            foreach (LineList LinePair in m_linePairs)
            {

                // A Line container is resolved to its current PolyLine; pairs whose container is
                // neither type are skipped.
                if(LinePair[0] is Line)
                {
                    MoveV2ofSegment(((Line)LinePair[0]).Current as PolyLine, LinePair[1], V);
                }
                else if(LinePair[0] is PolyLine)
                {
                    MoveV2ofSegment((PolyLine)LinePair[0], LinePair[1], V);
                }
            }
            base.RubberMove (V);
        }

        public override void FinishMove()
        {
            // Execute is not called here because the rubber moves have already applied the shift,
            // and executing would add the vector a second time.
            if (m_document != null)
            {
                m_document.Commands.Add(new EndVertexMoveCommand(this));
                m_document.UpdateAllViews();
            }
            FinishCleanup();
        }

        private partial class EndVertexMoveCommand : Command, IDisposable
        {
            private Vector2D m_newVector;
            private ArrayList m_linePairs;
            private Apex.DOM.Document m_document;
            public override void Execute()
            {
                foreach (LineList LinePair in m_linePairs)
                {
                    Apex.Views.DrawingTools.MoveEndVertexTool.MoveV2ofSegment(LinePair[0] is Line ? ((Line)LinePair[0]).Current as PolyLine : (PolyLine)LinePair[0], LinePair[1], m_newVector);
                }
            }
            public override void Unexecute()
            {
                PolyLine IPL;
                foreach (LineList LinePair in m_linePairs)
                {
                    IPL = LinePair[0] is Line ? ((Line)LinePair[0]).Current as PolyLine : (PolyLine)LinePair[0];
                    // Undo applies the same shift with the vector negated, restoring every tail
                    // vertex.
                    Apex.Views.DrawingTools.MoveEndVertexTool.MoveV2ofSegment(IPL, LinePair[1], m_newVector * -1);
                }
                if (m_document != null)
                {
                    m_document.UpdateAllViews();
                }
            }
            public void Dispose()
            {
                m_document = null;
                m_linePairs = null;
            }
        }

        private ArrayList m_linePairs;

        #region Utility methods
        private static void MoveV2ofSegment(PolyLine polyLine, ILine Segment, Vector2D Vector)
        {
            // This would be a closed PL where V1 = V2 from the start
            if (polyLine.V1 == polyLine.V2)
            {
                polyLine.V1 = new Vertex(polyLine.V1.Position);
            }

            // Shifts V2 from the given segment to the end: with segments s0 to s3 and Segment =
            // s1, the V2 of s1, s2 and s3 each move by Vector.
            for (int i = polyLine.IndexOf(Segment); i < polyLine.Count; i++)
            {
                ILine CurrentSegment = polyLine[i];
                CurrentSegment.V2.Position += Vector;
            }
        }

        #endregion
    }
}
