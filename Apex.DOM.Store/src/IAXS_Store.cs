namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXS_Store
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("FDFB4F99-42B6-47CC-A14A-7939D5684D20")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXS_Store {
        
        /// <summary>
        /// LoadFromFile
        /// </summary>
        /// <param name="FileName">System.String</param>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Int32 LoadFromFile(string FileName);
        
        /// <summary>
        /// SaveToFile
        /// </summary>
        /// <param name="FileName">System.String</param>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.Int32 SaveToFile(string FileName);
        
        /// <summary>
        /// AXFormIdentifier
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Int32 AXFormIdentifier { get; set; }
        
        /// <summary>
        /// Comments
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        Apex.DOM.AXF_Collection Comments { get; set; }
        
        /// <summary>
        /// CommentTable
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        Apex.DOM.AXF_Collection CommentTable { get; set; }
        
        /// <summary>
        /// Header
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        Apex.DOM.AXF_Header Header { get; set; }
        
        /// <summary>
        /// Measurement
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.Byte Measurement { get; set; }
        
        /// <summary>
        /// NextArea
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Int32 NextArea { get; set; }
        
        /// <summary>
        /// Pages
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        Apex.DOM.AXF_Collection Pages { get; set; }
        
        /// <summary>
        /// SubjectInfo
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Apex.DOM.AXF_Subject SubjectInfo { get; set; }
        
        /// <summary>
        /// WholePage
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.Byte WholePage { get; set; }
    }
}
