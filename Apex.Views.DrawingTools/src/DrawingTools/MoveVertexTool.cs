/*
 * Moves a single vertex and keeps closed polylines closed. StartMove gathers the vertex, plus the
 * opposite end of any closed polyline whose start sits at the same position, into m_vertices, and
 * keeps the first open polyline line for POB snapping. RubberMove sets or offsets all gathered
 * vertices together and re-checks the snap. FinishMove wraps the original and final positions in
 * an undoable VertexMoveCommand and removes the rubber layer.
 */
using System;
using System.Collections;

using Apex.Collections;
using TelleZo;
using Apex.DOM;

namespace Apex.Views.DrawingTools
{
	public class MoveVertexTool : ModifyTool
	{
        /// <summary>
        /// Stores the vertex array, the position before the drag, and the position after it, so all
        /// moved vertices can be set to either value.
        /// </summary>
        private class VertexMoveCommand : Command, IDisposable
        {
            private Point2D m_oldPosition;
            private Point2D m_newPosition;
            private IVertex[] m_changedVs;
            private Apex.DOM.Document m_document;
            public VertexMoveCommand(MoveVertexTool Outer)
            {
                m_changedVs = Outer.m_vertices;
                m_oldPosition = Outer.m_origPosition;
                // The new position is read from the first vertex when the command is built, so the
                // command must be created after the drag; every vertex is then given this one
                // position.
                m_newPosition = m_changedVs[0].Position;
                m_document = Outer.m_document;

            }
            public override void Execute()
            {
                foreach (IVertex V in m_changedVs)
                {
                    V.Position = m_newPosition;
                }
                if (m_document != null)
                {
                    m_document.UpdateAllViews();
                }
            }
            /// <summary>
            /// Undo returns every moved vertex to the start position, for example both coincident
            /// end vertices of a closed polyline.
            /// </summary>
            public override void Unexecute()
            {
                Undo();
                if (m_document != null)
                {
                    m_document.UpdateAllViews();
                }
            }
            public virtual void Dispose()
            {
                m_changedVs = null;
                m_document = null;
            }
            protected void Undo()
            {
                foreach (IVertex V in m_changedVs)
                {
                    V.Position = m_oldPosition;
                }
            }
        }

        /// <summary>
        /// Captured by StartInit, so StartInit must run before FinishMove builds its command.
        /// </summary>
        protected Point2D m_origPosition;
        /// <summary>
        /// The first open polyline line containing the vertex; RubberMove snaps its ends to the
        /// point of beginning.
        /// </summary>
        private ILine m_snappingPolyLine;
        /// <summary>
        /// Store the list of moveable vertices in an array to improve performance during mouse
        /// moves (ArrayLists are slower than arrays)
        /// Also to allow retaining a range of them for undo operations
        /// </summary>
        protected IVertex[] m_vertices;
        protected IVertex m_vertex;

        public MoveVertexTool(Apex.DOM.Page Page)
            : base(Page)
        {
        }
        protected override void Dispose(bool disposing)
        {

            if (!disposed)
            {
                // Drops the vertex array and snapping line before the base class disposes.
                this.m_vertices = null;
                this.m_snappingPolyLine = null;
            }
            base.Dispose(disposing);
        }
        protected void StartInit(IVertex V)
        {
            m_vertex = V;
            m_origPosition = V.Position;
        }
        protected void FinishCleanup()
        {
            // The rubber layer is looked up by its hard layer key but removed as the RubberLayer
            // object.
            if (m_page.Layers.Contains(HardLayer.Rubber))
            {
                m_page.Layers.Remove(RubberLayer);
            }
        }
        /// <summary>
        /// Indicate the point to move
        /// </summary>
        public virtual void StartMove(IVertex V)
        {
            // The dragged vertex is always element 0, which is the vertex VertexMoveCommand later
            // reads as the new position.
            ArrayList vertices = new ArrayList(2);
            vertices.Add(V);
            foreach (IGeometry geo in new ContainingGeometries(m_document.DocumentNode, V))
            {
                if (geo is Line)
                {
                    PolyLine parent = ((Line)geo).Current as PolyLine;
                    if (parent != null)
                    {
                        if (parent.IsClosed)
                        {
                            // In a closed polyline, a vertex at the start position takes the other
                            // end along: V2 if V is V1, otherwise V1.
                            if (V.Position == parent.V1.Position)
                            {
                                vertices.Add((V == parent.V1) ? parent.V2 : parent.V1);
                            }
                        }
                        // Only want the first one in the polyline (there can be more than one)
                        // because V2 is always identical to the V1 of the proceeding node
                        // and in the end, only we want to snap, because we're only actually
                        // doing anything about the vertex of the start node (V1) in this subclass
                        else if (m_snappingPolyLine == null)
                        {
                            m_snappingPolyLine = geo as Line;
                        }
                    }
                }
            }
            // Copied into an array so each RubberMove iterates a plain array.
            m_vertices = vertices.ToArray(typeof(IVertex)) as IVertex[];

            StartInit(V);
        }

        public override void RubberMove(Point2D P)
        {
            // Before StartMove there are no vertices and the call does nothing; a null snapping
            // line just removes any POB marker.
            if (m_vertices != null)
            {
                foreach(IVertex v in m_vertices) v.Position = P;
                SnapPOB(m_snappingPolyLine);
            }
        }

        public override void RubberMove(Vector2D V)
        {
            if (m_vertices != null)
            {
                foreach (IVertex v in m_vertices) v.Position += V;
                SnapPOB(m_snappingPolyLine);
            }
        }

        public virtual void FinishMove()
        {
            // Execute re-applies the final position already set by RubberMove, then the command is
            // stored for undo only when a document is attached.
            Command moveCommand = new VertexMoveCommand(this);
            moveCommand.Execute();
            if (m_document != null)
            {
                m_document.Commands.Add(moveCommand);
            }
            FinishCleanup();
        }
        public Point2D OriginalPosition
        {
            get
            {
                return m_origPosition;
            }
        }
        public Point2D CurrentPosition
        {
            get
            {
                return m_vertex.Position;
            }
        }
	}
}
