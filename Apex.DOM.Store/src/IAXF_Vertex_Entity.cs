namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Vertex_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("B95AB44B-230A-4D5A-B07F-A66BCA057109")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Vertex_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// Bulge
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Double Bulge { get; set; }
        
        /// <summary>
        /// EndWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Double EndWidth { get; set; }
        
        /// <summary>
        /// Point
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        Apex.DOM.AXF_DPOINT3D Point { get; set; }
        
        /// <summary>
        /// StartWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Double StartWidth { get; set; }
    }
}
