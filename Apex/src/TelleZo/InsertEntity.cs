/*
 * An entity placed at a vertex with a per-axis scale and a rotation, mapping its local geometry
 * into world coordinates. GetExtent transforms the corners of the local extent by scale, then
 * rotation, then translation, the same order ControlHandle uses. Size works from the base class's
 * extent rather than this override: reading it multiplies by the scale, and writing it derives a
 * new scale. Scale, Rotation and V raise OnChanged only when the new value differs, and Translate
 * moves the vertex alone.
 */
using System;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;

namespace TelleZo
{
  [Serializable()]
  public class InsertEntity : Entity
  {
    private Vector2D m_Scale;
    private Angle m_Rotation;
    /// <summary>
    /// The insertion point; Translate moves it in place, and its Position supplies the translation.
    /// </summary>
    private IVertex m_Vertex;
    
    /// <summary>
    /// Constructs an insertion entity at the specified vertex v.
    /// </summary>
    /// <param name="v">The vertex.</param>
    public InsertEntity(IVertex v)
    :this(new Vector2D(1,1), Angle.Zero, v)
    {
    }

    /// <summary>
    /// Constructs an insertion entity with the specified scale, rotation, and vertex v.
    /// </summary>
    /// <param name="scale">The positional scale.</param>
    /// <param name="rotation">The rotation.</param>
    /// <param name="v">The vertex.</param>
    public InsertEntity(Vector2D scale, Angle rotation, IVertex v)
    {
      m_Scale = scale;
      m_Rotation = rotation;
      m_Vertex = v;
    }
    
    /// <summary>
    /// Gets and sets the rotation.
    /// </summary>
    public Angle Rotation
    {
      get {return m_Rotation;}
      set {if (value != m_Rotation)
           {m_Rotation = value; OnChanged();}
      }
    }

    /// <summary>
    /// Gets and sets the positional scale.
    /// </summary>
    public Vector2D Scale
    {
      get {return m_Scale;}
      set {if (value != m_Scale)
           {m_Scale = value; OnChanged();}
      }
    }

    public override void GetExtent(out double minX, out double minY, out double maxX, out double maxY)
    {
      GetLocalExtent(out minX, out minY, out maxX, out maxY);

      // An infinite minX marks an empty extent, which is returned unchanged.
      if (!double.IsInfinity(minX))
      {
        // All four corners are needed because, after rotation, any of them can become the new
        // minimum or maximum.
        VertexList bounds = new VertexList(
                              new Vertex[]{
                                            new Vertex(minX, minY),
                                            new Vertex(minX, maxY),
                                            new Vertex(maxX, minY),
                                            new Vertex(maxX, maxY)
                                          });
        bounds.Scale(Scale);
        bounds.Rotate(Rotation);
        bounds.Translate((Vector2D)V.Position);
        bounds.GetExtent(out minX, out minY, out maxX, out maxY);
      }
    }


    //===================================================================================

    /// <summary>
    /// Gets and sets the scaled size of the insert.
    /// </summary>
    public override Vector2D Size
    {
      get { 
        double minX, minY, maxX, maxY;
        // Calls the base extent, so this class's rotation and translation are not applied here.
        base.GetExtent(out minX, out minY, out maxX, out maxY);
        if (double.IsInfinity(minX))
          return Vector2D.Zero;

        return new Vector2D(maxX-minX, maxY-minY).Scale(m_Scale);
      }
      
      set {
        double minX, minY, maxX, maxY;
        base.GetExtent(out minX, out minY, out maxX, out maxY);
        if (double.IsInfinity(minX))
          throw new InvalidOperationException("Cannot change the scaled size of an InsertEntity that has no geometry.");
        
        // E.g. a base extent 4 wide and 2 high with a requested size of (8,1) gives sx = 2 and sy
        // = 0.5.
        double width = maxX - minX;
        double height = maxY - minY;
        double sx, sy;
        // A zero-width extent cannot be stretched, so only a requested width of 0 is allowed, and
        // that axis keeps a scale of 1.
        if (width == 0)
        {
          if (value.X == 0)
            sx = 1;
          else      
            throw new System.InvalidOperationException("Cannot change the scaled width of an insertion entity that has zero width.");
        }
        else
          sx = value.X/width; 
          
        if (height == 0)
        {
          if (value.Y == 0)
            sy = 1;
          else      
            throw new System.InvalidOperationException("Cannot change the scaled height of an insertion entity that has zero height.");
        }
        else
          sy = value.Y/height; 

        // Assigning through Scale raises OnChanged only if the computed scale differs from the
        // current one.
        Scale = new Vector2D(sx, sy);
      }
    }


    //===================================================================================
    public override void Translate(Vector2D vector)
    {
      // Only the insertion vertex moves; scale, rotation and the local geometry stay as they are.
      m_Vertex.Translate(vector);
    }

    public IVertex V
    {
      get {return m_Vertex;}
      set {if (value != m_Vertex) {m_Vertex = value; OnChanged(); }}
    }

    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitInsertEntity(this);
    }

  }
}
