/*
 * Declares the dual COM interface for the file header: fourteen read-write properties under ids 1
 * to 14 that AXF_HeaderClass forwards by the same ids. Because the interface is ComImport and
 * dual, both the declaration order and the ids must stay fixed for vtable and IDispatch callers.
 */
using Apex.CF.COM;
using System;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Header class
    /// </summary>
    [ComImport]
    [Guid("839BF160-6841-41C4-941B-624743ACBD06")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IAXF_Header {
        [DispId(1)]
        byte ApexVersion { get; set; }

        [DispId(2)]
        string CreatedBy { get; set; }

        [DispId(3)]
        string CreatedByVersion { get; set; }

        /// <summary>
        /// Date and time are held in two separate uint properties, each set and read on its own.
        /// </summary>
        [DispId(4)]
        uint CreationDate { get; set; }

        [DispId(5)]
        uint CreationTime { get; set; }

        [DispId(6)]
        byte FileVersion { get; set; }

        [DispId(7)]
        uint Flags { get; set; }

        [DispId(8)]
        string LastModifiedBy { get; set; }

        [DispId(9)]
        string ModifiedByVersion { get; set; }

        [DispId(10)]
        uint ModifiedDate { get; set; }

        [DispId(11)]
        uint ModifiedTime { get; set; }

        [DispId(12)]
        string ProgramVersionSignature { get; set; }

        [DispId(13)]
        string Signature { get; set; }

        [DispId(14)]
        byte Type { get; set; }

    }
}
