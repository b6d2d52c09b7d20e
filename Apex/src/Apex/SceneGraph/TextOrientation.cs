/*
 * Text rotation as a mutable drawing attribute holding an Angle. Item always builds a new
 * instance, while Default returns one shared zero-angle instance. The Value setter raises
 * OnChanged only when the angle actually differs.
 */
using Apex.SceneGraph.Core;
using TelleZo;

namespace Apex.SceneGraph
{
  //===================================================================================

  public sealed class TextOrientation : DrawingAttribute
  {
    /// <summary>
    /// Shared by every caller of Default, so setting Value on it changes the default orientation
    /// for all of them.
    /// </summary>
    private static TextOrientation cm_Default = new TextOrientation(Angle.Zero);
    private Angle m_Value;
    
    //===================================================================================
    public static TextOrientation Default { get {return cm_Default;}}

    //===================================================================================
    private TextOrientation(Angle a)
    {
      m_Value = a;
    }

    //===================================================================================
    public static TextOrientation Item(Angle a)
    {
        return new TextOrientation(a);
    }

    //===================================================================================
    public static TextOrientation Item(float degrees)
    {
      // Degrees go through Angle.Deg and then the Angle overload, so each call also returns a
      // fresh instance.
      return Item(Angle.Deg(degrees));
    }

    //===================================================================================
    public Angle Value
    {
      get {return m_Value;}
      set 
      {
        if (value != m_Value)
        {
          m_Value = value;
          OnChanged();
        }
      }
    }

    //===================================================================================
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitTextOrientation(this);
    }
  }
}
