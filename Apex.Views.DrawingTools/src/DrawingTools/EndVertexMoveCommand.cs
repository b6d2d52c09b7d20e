using TelleZo;

namespace Apex.Views.DrawingTools
{
	public partial class MoveEndVertexTool
	{
        private partial class EndVertexMoveCommand
        {
            /// <summary>
            /// The move is already done by the rubber moves: keep the line pairs (the tool clears its own list
            /// when it is disposed) and the whole move from the original position, for Unexecute/Execute.
            /// </summary>
            public EndVertexMoveCommand(MoveEndVertexTool Outer)
            {
                m_linePairs = new System.Collections.ArrayList(Outer.m_linePairs);
                m_newVector = new Vector2D(Outer.m_origPosition, Outer.m_vertex.Position);
                m_document = Outer.m_document;
            }
        }
	}
}
