namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Polyline_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("977D578A-D480-45F1-82BC-99CFB3F2A65B")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Polyline_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// DefaultEndWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Double DefaultEndWidth { get; set; }
        
        /// <summary>
        /// DefaultStartWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Double DefaultStartWidth { get; set; }
        
        /// <summary>
        /// PolylineFlag
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Int32 PolylineFlag { get; set; }
        
        /// <summary>
        /// Vertices
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        Apex.DOM.AXF_Collection Vertices { get; set; }
    }
}
