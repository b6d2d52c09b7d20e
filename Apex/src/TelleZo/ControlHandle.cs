/*
 * A vertex kept in an InsertEntity's local coordinates, whose Position reports the matching world
 * point through that entity's transform.
 */
using System;

namespace TelleZo
{
  //===================================================================================
  [Serializable()]
  public abstract class ControlHandle : Vertex
  {
    public readonly InsertEntity Target;

    protected ControlHandle(InsertEntity target, Point2D localPosition)
    :base(localPosition)
    {
      Target = target;
    }    

    public Point2D LocalPosition
    { get {return base.Position;} }

    public override Point2D Position
    { get {
      // The order is scale, rotate, then translate by the insertion vertex; e.g. local (1,0) with
      // scale (2,3), zero rotation and the vertex at (5,5) gives (7,5).
      Point2D v = base.Position;
      v = v.Scale(Target.Scale);
      v = v.Rotate(Target.Rotation);
      return v.Translate((Vector2D)Target.V.Position);} }    
  }
}
