namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Circle_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("39FFB1DE-3636-4813-9CD8-882783C7F691")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Circle_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// Center
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        Apex.DOM.IAXF_DPOINT2D Center { get; set; }
        
        /// <summary>
        /// Radius
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Double Radius { get; set; }
    }
}
