namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Page
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("4B6A3C4B-93A0-4057-A9B2-EA1B169EC5BF")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Page {
        
        /// <summary>
        /// Areas
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        Apex.DOM.AXF_Collection Areas { get; set; }
        
        /// <summary>
        /// Blocks
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        Apex.DOM.AXF_Collection Blocks { get; set; }
        
        /// <summary>
        /// Entities
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        Apex.DOM.AXF_Collection Entities { get; set; }
        
        /// <summary>
        /// FilterDimensions
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.Int32 FilterDimensions { get; set; }
        
        /// <summary>
        /// FilterFreeForm
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Int32 FilterFreeForm { get; set; }
        
        /// <summary>
        /// FilterIcons
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Int32 FilterIcons { get; set; }
        
        /// <summary>
        /// FilterText
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Int32 FilterText { get; set; }
        
        /// <summary>
        /// PrintHeight
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.Double PrintHeight { get; set; }
        
        /// <summary>
        /// PrintWidth
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        System.Double PrintWidth { get; set; }
        
        /// <summary>
        /// Scale
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.Double Scale { get; set; }
        
        /// <summary>
        /// Text
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        Apex.DOM.AXF_Collection Text { get; set; }
    }
}
