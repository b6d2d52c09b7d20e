/*
 * Describes a text font as a drawing attribute. FontAttribute holds family, em size, style and
 * unit, and turns them into a System.Drawing Font scaled by a zoom factor. TextFont is the
 * concrete kind that visitors receive through VisitTextFont.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Apex.SceneGraph.Core;
using TelleZo;

namespace Apex.SceneGraph
{
  //===================================================================================
  public abstract class FontAttribute : DrawingAttribute
  {
    /// <summary>
    /// The three-argument constructor leaves this at default(GraphicsUnit), which is
    /// GraphicsUnit.World.
    /// </summary>
    public readonly GraphicsUnit Unit;
    private readonly FontFamily m_Family;
    private readonly float m_Size;
    private readonly  FontStyle m_Style;

    //===================================================================================

    public FontFamily Family
    { get {return m_Family;} }

    public float Size
    { get {return m_Size;} }

    public FontStyle Style
    { get {return m_Style;} }


    //===================================================================================

    protected FontAttribute(FontFamily family, float emSize, FontStyle style)
    {
      m_Family = family;
      m_Size = emSize;
      m_Style = style;
    }

    protected FontAttribute(FontFamily family, float emSize, FontStyle style, GraphicsUnit unit)
    {
      m_Family = family;
      m_Size = emSize;
      m_Style = style;
      Unit = unit;
    }


    //===================================================================================
    public Font ToFont(float zoom)
    {
      // Creates a new Font on every call, which the caller owns and should dispose; e.g. size 10
      // with zoom 1.5 gives a 15-unit font. Font rejects a non-positive size, so zoom must be
      // positive.
      return new Font(m_Family, m_Size * zoom, Style, Unit);
    }

  }

  //===================================================================================

  public sealed class TextFont : FontAttribute
  {
    public TextFont(FontFamily family, float emSize, FontStyle style) : base(family,emSize,style)
    {
    }

    public TextFont(FontFamily family, float emSize, FontStyle style, GraphicsUnit unit) : base(family,emSize,style,unit)
    {
    }

    //===================================================================================
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitTextFont(this);
    }
  }
}
