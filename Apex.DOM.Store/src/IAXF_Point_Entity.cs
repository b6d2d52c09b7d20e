namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Point_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("4A063AFC-93A0-4322-8387-F05F8EDDA675")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Point_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// symbol
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.Int32 symbol { get; set; }
        
        /// <summary>
        /// x
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Double x { get; set; }
        
        /// <summary>
        /// xaxis
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.Double xaxis { get; set; }
        
        /// <summary>
        /// y
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Double y { get; set; }
        
        /// <summary>
        /// z
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Double z { get; set; }
    }
}
