/*
 * Stroke width as a length attribute, with shared Hairline and None instances and a text round
 * trip. ToString writes "Hairline" or the number, and Parse maps those back onto the shared
 * instances where it can.
 */
using System;
using Apex.SceneGraph.Core;
using TelleZo;

namespace Apex.SceneGraph
{
  //===================================================================================

  [Serializable()]
  public class StrokeWidth :LengthAttribute
  {
    public StrokeWidth(float width) : base(width)
    {
    }

    public static readonly StrokeWidth Hairline = new StrokeWidth(HairlineValue);
    public static readonly StrokeWidth None = new StrokeWidth(0F);

    public override string ToString()
    {
      return (IsHairline) ? "Hairline" : Value.ToString();
    }

    public static StrokeWidth Parse(string s)
    {
      if (s == "Hairline")
        return Hairline;
      // float.Parse uses the current culture and throws on text that is not a number; e.g. "3" is
      // neither 0 nor the hairline value and falls through to a new StrokeWidth(3).
      float v = float.Parse(s);
      if (v == 0)
        return None;
      if (v == StrokeWidth.HairlineValue)
        return Hairline;

      return new StrokeWidth(v);
    }

    //===================================================================================

    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitStrokeWidth(this);
    }
  }
}
