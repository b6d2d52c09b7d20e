/*
 * A text label entity whose geometry is one TextVertex holding text, position and rotation, and
 * Text, Rotation and V read and write through it. Auto-flip is kept in a Placement entry in the
 * entity's style. That entry is created on demand and removed again once it returns to its
 * default.
 */
using System;
using System.Diagnostics;
using Apex.SceneGraph;

namespace TelleZo
{
  [Serializable()]
  public class VertexLabel : Entity
  {
    public VertexLabel() : this(new Vertex(), string.Empty)
    {
    }
    public VertexLabel(IVertex v, string text)
    : base(new StyleClass(), new GeometrySet(), 0)
    {
      if (v == null)
        throw new ArgumentNullException("v");
      if (text == null)
        throw new ArgumentNullException("text");
        
      // TextVertex assumes this item stays at Geometry[0].
      Geometry.Add(new TextVertex(text, v));
    }

    public TriState AutoFlip
    {
      get
      {
        Placement p = Placement;
        // A label with no Placement reads as Indeterminate.
        return (p == null) ? TriState.Indeterminate : p.AutoFlip;
      }

      set
      {
        if (value == TriState.Indeterminate)
        {
          Placement p = Placement;
          if (p != null)
          {
            p.AutoFlip = TriState.Indeterminate;
            // Dropping a default Placement keeps the style from holding an entry that changes
            // nothing.
            if (p.IsDefault)
              Placement = null;
          }
        }
        else
        {
          Placement p = GetPlacement();
          p.AutoFlip = value;
          // Stores the placement back, which matters when GetPlacement has just created it.
          Placement = p;
        }
      }
    }

    public string Text
    { 
      get {return TextVertex.Text;}
      set {TextVertex.Text = value;}
    }
    
    public Angle Rotation
    {
      get {return Angle.Deg(TextVertex.Rotation);}
      // The TextVertex keeps degrees as a float, so the converted angle is narrowed to single
      // precision.
      set {TextVertex.Rotation = Convert.ToSingle(Angle.ToDeg(value));} 
    }

    public IVertex V
    {
      get {return TextVertex.V;}
      set {TextVertex.V = value;}
    }

    /// <summary>
    /// Fixed at 1; assignments are ignored.
    /// </summary>
    public float Scale
    {
      get {return 1;}
      set {}
    }                    
    
    public Apex.SceneGraph.TextOrientation TextOrientation
    {
      get {return this.Style[typeof(Apex.SceneGraph.TextOrientation)] as Apex.SceneGraph.TextOrientation;}
      set {this.Style[typeof(Apex.SceneGraph.TextOrientation)] = value;}
    }

    public override void Translate(Vector2D vector)
    {
      V.Translate(vector);
    }
    
    internal TextVertex TextVertex
    {
      get {
            // The assert runs only in debug builds; otherwise a first item that is not a
            // TextVertex makes this return null.
            Debug.Assert(this.Geometry[0] is TextVertex);
            return this.Geometry[0] as TextVertex;
      }
    }
    
    internal Placement Placement
    {
      get {return this.Style[typeof(Placement)] as Placement;}
      set {this.Style[typeof(Placement)] = value;}

    }
    
    internal Placement GetPlacement()
    {
      Placement p = Placement;
      if (p == null)
        p = new Placement();
      return p;
    }      


  }
}
