/*
 * Removes one segment from a polyline in two steps. It first deletes any linear dimensions on the
 * page's dimension layer that are attached to that segment. For a closed polyline, it also
 * stretches the neighbouring segment so the loop stays closed.
 */
using System;
using TelleZo;
using Apex.SceneGraph;
using Apex.DOM;
using System.Collections;

namespace Apex.Views.DrawingTools
{
	public class DeleteSegmentTool : DeleteTool
	{
        private PolyLine m_parentList;
        private ILine m_removedLine;
        private int m_Index;
        private Page m_page;

		public DeleteSegmentTool(Apex.DOM.Page page)
		{
            m_page = page;
		}
        public void StartDelete(TelleZo.PolyLine parentList, ILine removedLine)
        {
            m_parentList = parentList;
            m_removedLine = removedLine;
        }
        public void FinishDelete()
        {
            // The index is taken before removal because it decides below whether the first or last
            // segment of a closed polyline is going.
            m_Index = m_parentList.IndexOf(m_removedLine);
            // Delete any attached linear dimensions first

            ArrayList DimensionsToDelete = new ArrayList();
            Apex.DOM.Layer PageLayer = m_page.Layers[Apex.DOM.HardLayer.Dimension];
            // The cast means every node on the dimension layer is expected to be a
            // LinearDimension.
            foreach (LinearDimension AttachedDimension in PageLayer.LayerNode)
            {
                if (AttachedDimension.Line == m_removedLine)
                {
                    DimensionsToDelete.Add(AttachedDimension);
                }
            }

            // We need to do this because you can't delete items from a collection you're iterating through
            foreach (LinearDimension AttachedDimension in DimensionsToDelete)
            {
                PageLayer.LayerNode.Remove(AttachedDimension);
            }

            // Removing the first segment of a closed polyline moves the last segment's end onto
            // the removed segment's end: for a square A-B, B-C, C-D, D-A, removing A-B turns D-A
            // into D-B, giving the loop B-C-D-B.
            if(m_Index == 0 && m_parentList.IsClosed)
            {
                m_parentList[m_parentList.Count - 1].V2.X = m_removedLine.V2.X;
                m_parentList[m_parentList.Count - 1].V2.Y = m_removedLine.V2.Y;
            }
            else if(m_Index == m_parentList.Count - 1 && m_parentList.IsClosed)
            {
                // Mirror case: removing the last segment moves the first segment's start back onto
                // the removed segment's start.
                m_parentList[0].V1.X = m_removedLine.V1.X;
                m_parentList[0].V1.Y = m_removedLine.V1.Y;
            }
            m_parentList.Remove(m_removedLine);
        }
	}
}
