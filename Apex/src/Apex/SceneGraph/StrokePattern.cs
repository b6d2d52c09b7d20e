/*
 * Hands out one shared StrokePattern per KnownLinePattern. Each is created lazily in a static
 * array indexed by the enum's integer value. Because Item reuses stored instances, patterns
 * obtained through it can be compared by reference.
 */
using System.Drawing.Drawing2D;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
  //===================================================================================

  public sealed class StrokePattern : DrawingAttribute
  {
    //===================================================================================

    private static readonly StrokePattern[] m_Cache = new StrokePattern[typeof(KnownLinePattern).GetMembers().Length];
    /// <summary>
    /// Returns the cached Continuous instance, creating it on first use.
    /// </summary>
    public static StrokePattern Default {get {return Item(KnownLinePattern.Continuous);}}

    public override string Name
    { get {return this.ToString();} }

    public static StrokePattern Item(KnownLinePattern klp)
    {
      // The enum value must lie between zero and the array length minus one, or the array access
      // throws.
      int index = (int)klp;
      StrokePattern item = m_Cache[index];
      if (item == null)
      {
        item = new StrokePattern(klp);
        m_Cache[index] = item;
      }
      return item;
    }


    //===================================================================================

    private readonly KnownLinePattern m_Value;

    //===================================================================================

    private StrokePattern(KnownLinePattern klp)
    {
      m_Value = klp;
    }

    //===================================================================================

    public KnownLinePattern ToKnownLinePattern()
    {
      return m_Value;
    }

    /// <summary>
    /// Gives the enum name, which Name also returns.
    /// </summary>
    public override string ToString()
    {
      return m_Value.ToString();
    }

    //===================================================================================
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitStrokePattern(this);
    }
  }
}
