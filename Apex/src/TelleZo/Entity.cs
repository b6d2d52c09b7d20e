using System;
using Apex.SceneGraph.Core;
using Apex.SceneGraph;

namespace TelleZo
{
  /// <summary>
  /// Represents a generic high-level drawing entity that has a style, children, and an optional geometry.
  /// </summary>
  [Serializable()]
  public class Entity : GroupNode
  {
    private StyleClass m_Style;
    private GeometrySet m_Geometry;

    /// <summary>
    /// Constructs a new entity with a new style, an empty geometry set, and no initial child capacity.
    /// </summary>
    public Entity(): this(new StyleClass(), new GeometrySet(), 0)
    {}

    /// <summary>
    /// Constructs a new entity with the specified name.
    /// </summary>
    /// <param name="name">The name of the entity.  Cannot be null; Use String.Empty.</param>
    public Entity(string name)
    :this()
    {
      if (name == null)
        throw new System.ArgumentNullException("name", "Use String.Empty");
        
      this.Name = name;            
    }
    
    /// <summary>
    /// The Copy constructor.
    /// </summary>
    /// <param name="src">The item to duplicate.</param>
    public Entity(Entity src)
    :base(src)
    {
      if (src == null)
        throw new System.ArgumentNullException("src");

      // The style and geometry are shared, as the child entities are.
      m_Style = src.m_Style;
      m_Geometry = src.m_Geometry;
    }

    internal Entity(StyleClass styleClass, IGeometry geometry, int initialChildCapacity)
    :base(initialChildCapacity)
    {
      m_Style = (styleClass == null) ? new StyleClass() : styleClass;
      
      if (geometry == null)
        m_Geometry = GeometrySet.EmptySet.Instance;
      else
      {
        GeometrySet gs = geometry as GeometrySet;
        
        if (gs == null)
        {
          gs = new GeometrySet();
          if (geometry != TelleZo.Geometry.Empty)
            gs.Add(geometry);
        }
        m_Geometry = gs;
      }
    }
  
    /// <summary>
    /// Gets and sets the geometry of the entity.
    /// </summary>
    public GeometrySet Geometry
    {
      get {return m_Geometry;}
      set
      {
        if (value == null)
          throw new ArgumentNullException("value");
        if (value != m_Geometry)
        {
          m_Geometry = value;
          OnChanged();
        }
      }
    }

    /// <summary>
    /// Gets the size of the entity.  Setting the size is not supported.
    /// </summary>
    public virtual Vector2D Size
    {
      get { 
        double minX, minY, maxX, maxY;
        GetExtent(out minX, out minY, out maxX, out maxY);
        if (double.IsInfinity(minX))
          return Vector2D.Zero;
        return new Vector2D(maxX-minX, maxY-minY);
      }
      set {
        throw new System.InvalidOperationException("The size cannot be set on this entity.");
      }
    }

    /// <summary>
    /// Gets and sets the style of the entity.
    /// The value cannot be null.
    /// </summary>
    public StyleClass Style
    {
      get {return m_Style;}
      set {if (value == null) throw new ArgumentNullException("value");
           if (value != m_Style)
           {m_Style = value; OnChanged();}
           }
    }

    /// <summary>
    /// Gets and sets the child entity at the specified index.
    /// </summary>
    public new Entity this[int index] 
    { 
      get { return (Entity)base[index];}
      set { base[index] = value;}
    }

    /// <summary>
    /// Gets the extents of the entity, including all geometry and children.
    /// </summary>
    public virtual void GetExtent(out double minX, out double minY, out double maxX, out double maxY)
    {
      GetLocalExtent(out minX, out minY, out maxX, out maxY);
    }

    /// <summary>
    /// Translates the entity and all child entities by the specified vector.
    /// </summary>
    public virtual void Translate(Vector2D vector)
    {
      IGeometry geom = Geometry;
      if (geom != null)
        geom.Translate(vector);
        
      foreach (Entity child in this)
        child.Translate(vector);
    }
        
    #region Overrides of GroupNode
    
    /// <summary>
    /// Accepts a node visitor.
    /// </summary>
    /// <param name="nodeVisitor">The visitor to accept.</param>
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitEntity(this);
    }
    
    /// <summary>
    /// Determines whether the specified child node is valid.
    /// </summary>
    /// <param name="child">The child node to validate.</param>
    /// <exception cref="InvalidCastException">If child is not of type Entity.</exception>
    protected override void OnValidateChild(Node child)
    {
      base.OnValidateChild(child);
      if (!(child is Entity))
        throw new InvalidCastException("Child objects must be type Entity, but object is type " + child.GetType().Name);
    }
    
    #endregion
    
    #region Protected Interface

    /// <summary>
    /// Gets the extents of the geometry combined with the extents of all child entities.
    /// </summary>
    protected void GetLocalExtent(out double minX, out double minY, out double maxX, out double maxY)
    {
      Geometry.GetExtent(out minX, out minY, out maxX, out maxY);
      
      double cMinX, cMinY, cMaxX, cMaxY;
      foreach (Entity child in this)
      {
        child.GetExtent(out cMinX, out cMinY, out cMaxX, out cMaxY);
        minX = Math.Min(cMinX, minX);
        minY = Math.Min(cMinY, minY);
        maxX = Math.Max(cMaxX, maxX);
        maxY = Math.Max(cMaxY, maxY);
      }
    }
    #endregion

  }
}
