/*
 * Removes a geometry from its parent GeometrySet in two steps: StartDelete records the parent and
 * the child, and FinishDelete performs the removal.
 */
using System;
using TelleZo;

namespace Apex.Views.DrawingTools
{
	public class DeleteGeometryTool : DeleteTool
    {
        private TelleZo.GeometrySet m_parentGeometrySet;
        private IGeometry m_removedGeometry;
        private int m_Index;

		public DeleteGeometryTool()
		{
		}
        public void StartDelete(TelleZo.GeometrySet parentGeometrySet, IGeometry removedGeometry)
        {
            this.m_parentGeometrySet = parentGeometrySet;
            this.m_removedGeometry = removedGeometry;
        }
        public void FinishDelete()
        {
            // The index is read before Remove, while the geometry is still in the set.
            this.m_Index = m_parentGeometrySet.IndexOf(m_removedGeometry);
            m_parentGeometrySet.Remove(m_removedGeometry);

        }
    }
}
