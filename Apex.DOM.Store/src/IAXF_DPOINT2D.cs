namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_DPOINT2D
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("619E1655-B101-4A00-99D5-8AEE078D29D6")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_DPOINT2D {
        
        /// <summary>
        /// x
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Double x { get; set; }
        
        /// <summary>
        /// y
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.Double y { get; set; }
    }
}
