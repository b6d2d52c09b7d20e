/*
 * Keeps one shared TextAlignment per Alignment value, built once in the static constructor. The
 * constructor probes integers 0 through 15 and stores an instance only where Alignment defines
 * that value. It then copies the named statics out of the same array, so Item(Alignment.Left) and
 * Left are one object. Item indexes the array directly: an undefined value within range returns
 * null, and a value outside 0 to 15 throws IndexOutOfRangeException.
 */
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
        // Combinations not declared as their own Alignment member are skipped and leave a null
        // slot.
        if (Enum.IsDefined(typeof(Alignment), i))
          Cache[i] = new TextAlignment((Alignment)i);
      }
      Left = Cache[(int)Alignment.Left];
      Right = Cache[(int)Alignment.Right];
      Top = Cache[(int)Alignment.Top];
      Bottom = Cache[(int)Alignment.Bottom];
      TopLeft = Cache[(int)Alignment.TopLeft];
      TopRight = Cache[(int)Alignment.TopRight];
      BottomLeft = Cache[(int)Alignment.BottomLeft];
      BottomRight = Cache[(int)Alignment.BottomRight];
      Center = Cache[(int)Alignment.Center];
    }
    
    /// <summary>
    /// These have no initializers, so the static constructor's assignments are their only values.
    /// </summary>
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
