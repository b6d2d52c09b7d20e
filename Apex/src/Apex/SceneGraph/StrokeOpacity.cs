/*
 * Holds a stroke opacity as a byte fixed at construction and forwards itself to the visitor's
 * VisitStrokeOpacity.
 */
using System;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
  //===================================================================================

  [Serializable()]
  public class StrokeOpacity : DrawingAttribute
  {
    /// <summary>
    /// Every byte from 0 to 255 is accepted as given; nothing clamps or checks it.
    /// </summary>
    public readonly byte Value;

    //===================================================================================

    public StrokeOpacity(byte v)
    {
      Value = v;
    }

    //===================================================================================

    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitStrokeOpacity(this);
    }

    //===================================================================================
  }
}
