/*
 * Defines the stroke-color attribute and a palette that hands out one shared instance per
 * KnownColor. StrokeColors has a single static instance whose indexer fills a static Hashtable on
 * first request. Its named properties read through that indexer, so repeated calls for one color
 * return the same object. Direct construction and the implicit conversion from Color always make
 * new instances, which are never the cached ones.
 */
using System;
using System.Drawing;
using Apex.SceneGraph.Core;


namespace Apex.SceneGraph
{
  //===================================================================================

  [Serializable()]
  public sealed class StrokeColor : ColorAttribute
  {
    /// <summary>
    /// Used only by StrokeColor.None, which is built with no color argument and is a separate
    /// object from StrokeColors.None.
    /// </summary>
    private StrokeColor()
    {
    }

    public StrokeColor(Color color)
    : base(color)
    {}

    public StrokeColor(KnownColor knownColor)
    : base(knownColor)
    {}

    /// <summary>
    /// Each conversion allocates a new instance, so a converted Color is never reference-equal to a
    /// palette entry.
    /// </summary>
    public static implicit operator StrokeColor(Color c)
    { return new StrokeColor(c); }
    
    public static readonly StrokeColor None = new StrokeColor();


    //===================================================================================

    public override void Accept(NodeVisitor nodeVisitor)
    { nodeVisitor.VisitStrokeColor(this); }
  }
 
  [Serializable()]
  public sealed class StrokeColors
  {
    private static System.Collections.Hashtable m_Cache = new System.Collections.Hashtable();
    public StrokeColor this[KnownColor color]
    {
      get
      {
        // A missing key yields null from the Hashtable, which triggers creation; e.g. the first
        // read of Red stores a new instance, and every later read returns that same one.
        StrokeColor c = (StrokeColor)m_Cache[color];
        
        if (c == null)
        {
          c  = new StrokeColor(color);
          m_Cache.Add(color, c);
        }
        return c;        
      }
    }
    
    private StrokeColors() {}

    //===================================================================================

    public static StrokeColors Palette
    { get { return m_Instance; } }

    /// <summary>
    /// Maps to Transparent, not to StrokeColor.None.
    /// </summary>
    public static StrokeColor None              { get { return  Palette[KnownColor.Transparent];}}
    public static StrokeColor Black             { get { return  Palette[KnownColor.Black];}}
    public static StrokeColor Blue              { get { return  Palette[KnownColor.Blue];}}
    public static StrokeColor Red               { get { return  Palette[KnownColor.Red];}}
    public static StrokeColor White             { get { return  Palette[KnownColor.White];}}
    public static StrokeColor Green             { get { return  Palette[KnownColor.Green];}}
    public static StrokeColor Yellow            { get { return  Palette[KnownColor.Yellow];}}
    public static StrokeColor Teal              { get { return  Palette[KnownColor.Teal];}}
    public static StrokeColor Fuchsia           { get { return  Palette[KnownColor.Fuchsia];}}
    public static StrokeColor Silver            { get { return  Palette[KnownColor.Silver];}}
    public static StrokeColor Purple            { get { return  Palette[KnownColor.Purple];}}
    public static StrokeColor Olive             { get { return  Palette[KnownColor.Olive];}}
    public static StrokeColor Maroon            { get { return  Palette[KnownColor.Maroon];}}
    public static StrokeColor Lime              { get { return  Palette[KnownColor.Lime];}}
    public static StrokeColor Gray              { get { return  Palette[KnownColor.Gray];}}
    public static StrokeColor Aqua              { get { return  Palette[KnownColor.Aqua];}} 
    public static StrokeColor Navy              { get { return  Palette[KnownColor.Navy];}}

    /// <summary>
    /// Declared after m_Cache, so the static initializers build the cache before this instance
    /// exists.
    /// </summary>
    private static readonly StrokeColors m_Instance = new StrokeColors();
  }
}
