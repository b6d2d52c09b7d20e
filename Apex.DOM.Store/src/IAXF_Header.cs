namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Header
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("839BF160-6841-41C4-941B-624743ACBD06")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Header {
        
        /// <summary>
        /// ApexVersion
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Byte ApexVersion { get; set; }
        
        /// <summary>
        /// CreatedBy
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        System.String CreatedBy { get; set; }
        
        /// <summary>
        /// CreatedByVersion
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        System.String CreatedByVersion { get; set; }
        
        /// <summary>
        /// CreationDate
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        System.Int32 CreationDate { get; set; }
        
        /// <summary>
        /// CreationTime
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        System.Int32 CreationTime { get; set; }
        
        /// <summary>
        /// FileVersion
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        System.Byte FileVersion { get; set; }
        
        /// <summary>
        /// Flags
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Int32 Flags { get; set; }
        
        /// <summary>
        /// LastModifiedBy
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        System.String LastModifiedBy { get; set; }
        
        /// <summary>
        /// ModifiedByVersion
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        System.String ModifiedByVersion { get; set; }
        
        /// <summary>
        /// ModifiedDate
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Int32 ModifiedDate { get; set; }
        
        /// <summary>
        /// ModifiedTime
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        System.Int32 ModifiedTime { get; set; }
        
        /// <summary>
        /// ProgramVersionSignature
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        System.String ProgramVersionSignature { get; set; }
        
        /// <summary>
        /// Signature
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        System.String Signature { get; set; }
        
        /// <summary>
        /// Type
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        System.Byte Type { get; set; }
    }
}
