namespace Apex.DOM {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Line_Entity
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("6D9EFE25-58AA-42C0-82D8-BC577C8B299C")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Line_Entity : Apex.DOM.IAXF_Entity {
        
        /// <summary>
        /// End
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        Apex.DOM.IAXF_DPOINT2D End { get; set; }
        
        /// <summary>
        /// Start
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        Apex.DOM.IAXF_DPOINT2D Start { get; set; }
    }
}
