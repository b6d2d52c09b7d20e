namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Ellipse_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("D881B03B-CB8C-41F2-A0A5-01CBCD9FEE59")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Ellipse_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// Center
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        Apex.DOM.AXF_DPOINT3D Center { get; set; }
        
        /// <summary>
        /// EndAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.Double EndAngle { get; set; }
        
        /// <summary>
        /// MajorAxisVector
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        Apex.DOM.IAXF_DPOINT2D MajorAxisVector { get; set; }
        
        /// <summary>
        /// MinorAxisLength
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Double MinorAxisLength { get; set; }
        
        /// <summary>
        /// StartAngle
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Double StartAngle { get; set; }
    }
}
