namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("E69C0FEC-3F0B-4297-85B6-F1BDAC24D22C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Entity {
        
        /// <summary>
        /// Color
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.Int32 Color { get; set; }
        
        /// <summary>
        /// Extrusion
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        Apex.DOM.IAXF_DPOINT2D Extrusion { get; set; }
        
        /// <summary>
        /// Layer
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.String Layer { get; set; }
        
        /// <summary>
        /// LineName
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.String LineName { get; set; }
        
        /// <summary>
        /// LowerLeftCorner
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Apex.DOM.IAXF_DPOINT2D LowerLeftCorner { get; set; }
        
        /// <summary>
        /// Thickness
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.Double Thickness { get; set; }
        
        /// <summary>
        /// UpperRightCorner
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        Apex.DOM.IAXF_DPOINT2D UpperRightCorner { get; set; }
        
        /// <summary>
        /// VertexTextIndex
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.UInt16 VertexTextIndex { get; set; }
    }
}
