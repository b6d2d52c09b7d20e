/*
 * Declares the dual COM interface that ACT_StoreClass implements, pairing header and
 * definition-collection properties with LoadFromFile and SaveToFile, each under a fixed dispatch
 * id that the class's forwarding calls reuse.
 */
using Apex.CF.COM;
using System;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF interop
    /// </summary>
    [ComImport]
    [Guid("6D5C0C9C-9D06-4D7F-80CA-EF2D6CFC5CB9")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IACT_Store {
        [DispId(1)]
        AXF_Header Header { get; set; }

        [DispId(2)]
        AXF_Collection Definitions { get; set; }

        [DispId(3)]
        int LoadFromFile(string FileName);

        [DispId(4)]
        int SaveToFile(string FileName);

        [DispId(5)]
        byte DefinitionType { get; set; }

        [DispId(6)]
        int Flags { get; set; }

    }
}
