using System;
using Apex.SceneGraph.Core;

namespace Apex.SceneGraph
{
  //===================================================================================

  public sealed class TextAlignment : DrawingAttribute
  {
    public readonly Alignment Value;
    
    //===================================================================================
    
    private static readonly TextAlignment[] Cache;
    static TextAlignment()
    {
      const int MaxID = 15;
      Cache = new TextAlignment[MaxID + 1];
      for (int i = 0; i <= MaxID; i++)
      {
        if (Enum.IsDefined(typeof(Alignment), i))
          Cache[i] = new TextAlignment((Alignment)i);
      }
      Left = Cache[(int)Alignment.CENTER_LEFT];
      Right = Cache[(int)Alignment.CENTER_RIGHT];
      Top = Cache[(int)Alignment.TOP_CENTER];
      Bottom = Cache[(int)Alignment.BOTTOM_CENTER];
      TopLeft = Cache[(int)Alignment.TOP_LEFT];
      TopRight = Cache[(int)Alignment.TOP_RIGHT];
      BottomLeft = Cache[(int)Alignment.BOTTOM_LEFT];
      BottomRight = Cache[(int)Alignment.BOTTOM_RIGHT];
      Center = Cache[(int)Alignment.CENTER_CENTER];
    }
    
    public static readonly TextAlignment Center;
    public static readonly TextAlignment Left;
    public static readonly TextAlignment Right;
    public static readonly TextAlignment Top;
    public static readonly TextAlignment Bottom;
    public static readonly TextAlignment TopLeft;
    public static readonly TextAlignment TopRight;
    public static readonly TextAlignment BottomLeft;
    public static readonly TextAlignment BottomRight;

    //===================================================================================
    private TextAlignment(Alignment a)
    {Value = a;}

    //===================================================================================
    public static TextAlignment Item(Alignment a)
    {return Cache[(int)a];}

    //===================================================================================
    public override void Accept(NodeVisitor nodeVisitor)
    {
      nodeVisitor.VisitTextAlignment(this);
    }
  }
}
