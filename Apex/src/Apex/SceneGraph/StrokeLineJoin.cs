/*
 * Wraps a GDI+ LineJoin value as an immutable drawing attribute that reports to the visitor's
 * VisitStrokeJoin. Four static instances cover the common joins, while Item builds a fresh one on
 * every call.
 */
using System;
using System.Drawing.Drawing2D;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
  //===================================================================================

  [Serializable()]
  public sealed class StrokeLineJoin : DrawingAttribute
  {
    public readonly LineJoin Value;

    //===================================================================================

    public static readonly StrokeLineJoin Bevel  = new StrokeLineJoin(LineJoin.Bevel);
    public static readonly StrokeLineJoin Miter  = new StrokeLineJoin(LineJoin.Miter);
    public static readonly StrokeLineJoin MiterClipped = new StrokeLineJoin(LineJoin.MiterClipped);
    public static readonly StrokeLineJoin Round  = new StrokeLineJoin(LineJoin.Round);

    /// <summary>
    /// Returns a new object each time, so Item(LineJoin.Round) is not the same reference as Round.
    /// </summary>
    public static StrokeLineJoin Item(LineJoin lineJoin)
    { return new StrokeLineJoin(lineJoin);   }

    private StrokeLineJoin(LineJoin lineJoin)
    {Value = lineJoin;}

    //===================================================================================

    public override string ToString()
    {
      // Yields the enum name, such as "MiterClipped".
      return Value.ToString();
    }

    //===================================================================================
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitStrokeJoin(this);
    }
  }
}
