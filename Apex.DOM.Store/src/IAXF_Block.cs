namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Block
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("2DBB673C-99FB-493D-AC17-21831DA747D5")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Block {
        
        /// <summary>
        /// BasePoint
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        Apex.DOM.IAXF_DPOINT2D BasePoint { get; set; }
        
        /// <summary>
        /// Block_Layer
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.String Block_Layer { get; set; }
        
        /// <summary>
        /// Blockname
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.String Blockname { get; set; }
        
        /// <summary>
        /// Entities
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        Apex.DOM.AXF_Collection Entities { get; set; }
        
        /// <summary>
        /// Position
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Byte Position { get; set; }
    }
}
