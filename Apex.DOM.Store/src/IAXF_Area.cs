namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Area
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("1FCBF958-84BD-4F33-B073-04E4C907BD34")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Area {
        
        /// <summary>
        /// AreaDescription
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.String AreaDescription { get; set; }
        /// <summary>
        /// AreaIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        System.Int32 AreaIndex { get; set; }
        
        /// <summary>
        /// AreaName
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        System.String AreaName { get; set; }
        
        /// <summary>
        /// AreaNameIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        System.Int32 AreaNameIndex { get; set; }
        
        /// <summary>
        /// AreaSquareFeetIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        System.Int32 AreaSquareFeetIndex { get; set; }
        
        /// <summary>
        /// AreaType
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.String AreaType { get; set; }
        
        /// <summary>
        /// AverageWallHeight
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Double AverageWallHeight { get; set; }
        
        /// <summary>
        /// CalcType
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Byte CalcType { get; set; }
        
        /// <summary>
        /// Closed
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.Byte Closed { get; set; }
        
        /// <summary>
        /// EntityIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        System.UInt16 EntityIndex { get; set; }
        
        /// <summary>
        /// FillColor
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Int32 FillColor { get; set; }
        
        /// <summary>
        /// FillIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        System.UInt16 FillIndex { get; set; }
        
        /// <summary>
        /// FillPattern
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.UInt16 FillPattern { get; set; }
        
        /// <summary>
        /// LineStyle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.Byte LineStyle { get; set; }
        
        /// <summary>
        /// Multiplier
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.Double Multiplier { get; set; }
        
        /// <summary>
        /// Perimiter
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.Double Perimiter { get; set; }
        
        /// <summary>
        /// PosNeg
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Byte PosNeg { get; set; }
        
        /// <summary>
        /// PreEntityIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        System.UInt16 PreEntityIndex { get; set; }
        
        /// <summary>
        /// SquareFeet
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        System.Double SquareFeet { get; set; }
        
        /// <summary>
        /// SubtractFrom
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        System.String SubtractFrom { get; set; }
        
        /// <summary>
        /// SubtractFromList
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        Apex.DOM.AXF_Collection SubtractFromList { get; set; }
        
        /// <summary>
        /// WallArea
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.Double WallArea { get; set; }
    }
}
