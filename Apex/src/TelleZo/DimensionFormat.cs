using System;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;

namespace TelleZo
{
  public sealed class DimensionFormat : DrawingAttribute
  {
    private string m_LabelFormat;
    private float m_TrailingZeroesMin;

    //===================================================================================

    /// <summary>
    /// Constructs a DimensionFormat object using the format "{0:#####.@}".
    /// </summary>
    public DimensionFormat()
    :this("{0:#####.@}", 0F)
    {}

    /// <summary>
    /// Constructs a DimensionFormat using the specified label format.
    /// </summary>
    /// <param name="labelFormat">The label format.</param>
    public DimensionFormat(string labelFormat)
    :this(labelFormat, Single.NaN)
    {}

    //===================================================================================

    /// <summary>
    /// Constructs a dimension format using the specified label format and threshold value.
    /// </summary>
    /// <param name="labelFormat">The label format.</param>
    /// <param name="trailingZeroesThreshold">The distance less than which trailing zeroes will be eliminated.</param>
    public DimensionFormat(string labelFormat, float trailingZeroesThreshold)
    {
      m_LabelFormat = labelFormat;
      m_TrailingZeroesMin = trailingZeroesThreshold;
    }

    //===================================================================================

    /// <summary>
    /// The label format.
    /// </summary>
    public string LabelFormat 
    { 
      get {return m_LabelFormat;}
      set {if (value != m_LabelFormat) 
           {m_LabelFormat = value; OnChanged();}}
    }
 
    /// <summary>
    /// Gets or sets the threshold below which trailing zeroes are eliminated.
    /// </summary>
    public float TrailingZeroesThreshold 
    { 
      get {return m_TrailingZeroesMin;}
      set {if (value != m_TrailingZeroesMin) 
          {m_TrailingZeroesMin = value; OnChanged();}}
    }
 
    //===================================================================================

    public override object Clone()
    {
      return MemberwiseClone();
    }

    //===================================================================================
    public static DimensionFormat Default
    { get {return new DimensionFormat();} }
  }
}
