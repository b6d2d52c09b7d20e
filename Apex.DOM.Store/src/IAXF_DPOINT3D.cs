namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_DPOINT3D
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("274FFADB-64AA-4290-A31C-DD3E927E3A1C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_DPOINT3D : Apex.DOM.IAXF_DPOINT2D {
        
        /// <summary>
        /// z
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.Double z { get; set; }
    }
}
