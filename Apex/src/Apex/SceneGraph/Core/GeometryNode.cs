/*
 * Wraps one IGeometry as a scene-graph node: assigning a different reference raises OnChanged,
 * enumeration yields it as the single child, and visitors are sent to VisitGeometry.
 */
using TelleZo;

namespace Apex.SceneGraph.Core
{
  public sealed class GeometryNode : Node
  {
    private IGeometry m_Geometry;
    internal GeometryNode(IGeometry g)
    {
      m_Geometry = g;
    }
    public IGeometry Geometry
    {
      get {return m_Geometry;}
      set {
            if ((value != m_Geometry))
            {
              m_Geometry = value;
              OnChanged();
            }
      }
    }
    public override System.Collections.IEnumerator GetEnumerator()
    {
      // Yields exactly one element, even when the geometry is null.
      return new IGeometry[]{m_Geometry}.GetEnumerator();
    }

    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitGeometry(this);
    }
  }
}
