namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_LOGFONT
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("92A06C51-CFB1-4CE3-AB49-8BFD68716195")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_LOGFONT {
        
        /// <summary>
        /// CharSet
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Byte CharSet { get; set; }
        
        /// <summary>
        /// ClipPrecision
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Byte ClipPrecision { get; set; }
        
        /// <summary>
        /// Escapement
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.Int32 Escapement { get; set; }
        
        /// <summary>
        /// FaceName
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        System.String FaceName { get; set; }
        
        /// <summary>
        /// Height
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Int32 Height { get; set; }
        
        /// <summary>
        /// Italic
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.Byte Italic { get; set; }
        
        /// <summary>
        /// Orientation
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.Int32 Orientation { get; set; }
        
        /// <summary>
        /// OutPrecision
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Byte OutPrecision { get; set; }
        
        /// <summary>
        /// PitchAndFamily
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.Byte PitchAndFamily { get; set; }
        
        /// <summary>
        /// Quality
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Byte Quality { get; set; }
        
        /// <summary>
        /// StrikeOut
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.Byte StrikeOut { get; set; }
        
        /// <summary>
        /// Underline
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Byte Underline { get; set; }
        
        /// <summary>
        /// Weight
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        System.Int32 Weight { get; set; }
        
        /// <summary>
        /// Width
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.Int32 Width { get; set; }
    }
}
