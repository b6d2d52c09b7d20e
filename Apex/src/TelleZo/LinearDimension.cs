using System;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;

namespace TelleZo
{
  /// <summary>
  /// A label showing the length of a line. The label follows the line: its text, its position
  /// (relative to the point of the line it is aligned to) and, unless AutoRotate is off, its
  /// rotation are brought up to date whenever it is drawn or its text is read.
  /// </summary>
  [Serializable()]
  public class LinearDimension : VertexLabel
  {
    private readonly ILine m_Line;
    private Alignment m_Alignment = Alignment.Center;
    private Point2D m_AnchorPoint;

    public LinearDimension(ILine line)
    : base(new Vertex(line.Interpolate(0.5)), string.Empty)
    {
      m_Line = line;
      m_AnchorPoint = V.Position;
      Update();
    }

    /// <summary>
    /// Gets the measured line.
    /// </summary>
    public ILine Line
    {
      get {return m_Line;}
    }

    /// <summary>
    /// Gets the label text: the length of the line in the label format.
    /// </summary>
    public new string Text
    {
      get {Update(); return base.Text;}
    }

    /// <summary>
    /// Gets or sets the composite format of the length; each '@' is a decimal digit that is
    /// shown as a trailing zero unless the length is below the TrailingZeroesThreshold.
    /// </summary>
    public string LabelFormat
    {
      get {return GetFormat().LabelFormat;}
      set {DimensionFormat f = GetFormat(); f.LabelFormat = value; Format = f; Update();}
    }

    public float TrailingZeroesThreshold
    {
      get {return GetFormat().TrailingZeroesThreshold;}
      set {DimensionFormat f = GetFormat(); f.TrailingZeroesThreshold = value; Format = f; Update();}
    }

    public TriState AutoRotate
    {
      get
      {
        Placement p = Placement;
        return (p == null) ? TriState.Indeterminate : p.AutoRotate;
      }

      set
      {
        if (value == TriState.Indeterminate)
        {
          Placement p = Placement;
          if (p != null)
          {
            p.AutoRotate = TriState.Indeterminate;
            if (p.IsDefault)
              Placement = null;
          }
        }
        else
        {
          Placement p = GetPlacement();
          p.AutoRotate = value;
          Placement = p;
        }
        Update();
      }
    }

    public Alignment Anchor
    {
      get
      {
        Placement p = Placement;
        return (p == null) ? Alignment.None : p.Anchor;
      }
      set
      {
        Placement p = GetPlacement();
        p.Anchor = value;
        Placement = p;
      }
    }

    /// <summary>
    /// Places the label on the line: at V1 for a left, at V2 for a right, else at the middle.
    /// </summary>
    public void AlignToLine(Alignment alignment)
    {
      m_Alignment = alignment;
      m_AnchorPoint = GetAnchorPoint();
      V.Position = m_AnchorPoint;
      Update();
    }

    public override void Accept(NodeVisitor nodeVisitor)
    {
      Update();
      nodeVisitor.VisitLinearDimension(this);
    }

    private void Update()
    {
      DimensionFormat f = GetFormat();
      double length = m_Line.Length;
      base.Text = String.Format(f.LabelFormat.Replace('@', (length < f.TrailingZeroesThreshold) ? '#' : '0'), length);

      Point2D anchor = GetAnchorPoint();
      if (anchor != m_AnchorPoint)
      {
        V.Position = V.Position + new Vector2D(m_AnchorPoint, anchor);
        m_AnchorPoint = anchor;
      }

      if (AutoRotate != TriState.False)
        Rotation = m_Line.V1.Position.Direction(m_Line.V2.Position);
    }

    private Point2D GetAnchorPoint()
    {
      // The two low bits of an alignment are its left (1) and right (2) halves.
      switch ((int)m_Alignment & 3)
      {
        case 1:
          return m_Line.V1.Position;
        case 2:
          return m_Line.V2.Position;
        default:
          return m_Line.Interpolate(0.5);
      }
    }

    private DimensionFormat Format
    {
      get {return this.Style[typeof(DimensionFormat)] as DimensionFormat;}
      set {this.Style[typeof(DimensionFormat)] = value;}
    }

    private DimensionFormat GetFormat()
    {
      DimensionFormat f = Format;
      if (f == null)
        f = new DimensionFormat();
      return f;
    }
  }
}
