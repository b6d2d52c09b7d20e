namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Text
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("EB103E4C-FC66-407D-8DCB-C730987F531A")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Text {
        
        /// <summary>
        /// Color
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.Int32 Color { get; set; }
        
        /// <summary>
        /// DimensionType
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Byte DimensionType { get; set; }
        
        /// <summary>
        /// Justification
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.Byte Justification { get; set; }
        
        /// <summary>
        /// LogFont
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        Apex.DOM.AXF_LOGFONT LogFont { get; set; }
        
        /// <summary>
        /// Origin
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Apex.DOM.IAXF_DPOINT2D Origin { get; set; }
        
        /// <summary>
        /// RotationAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Double RotationAngle { get; set; }
        
        /// <summary>
        /// Text
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.String Text { get; set; }
        
        /// <summary>
        /// TextClass
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Byte TextClass { get; set; }
        
        /// <summary>
        /// WorldHeight
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.Double WorldHeight { get; set; }
        
        /// <summary>
        /// WorldWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Double WorldWidth { get; set; }
    }
}
