/*
 * Declares the dual COM interface for one area definition, with seventeen read-write properties
 * whose dispatch ids AXF_DefinitionClass repeats. As a ComImport interface, its vtable order
 * follows declaration order, so reordering members breaks early-bound callers even when the ids
 * stay the same.
 */
using Apex.CF.COM;
using System;
using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Definition class
    /// </summary>
    [ComImport]
    [Guid("B7CD329A-2BEF-4254-9027-E7596E0CE49D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IAXF_Definition {
        [DispId(1)]
        string AreaCode { get; set; }

        [DispId(2)]
        string AreaDescription { get; set; }

        [DispId(3)]
        string AreaName { get; set; }

        [DispId(4)]
        byte CalcType { get; set; }

        [DispId(5)]
        byte DimensionType { get; set; }

        [DispId(6)]
        ushort FillColor { get; set; }

        [DispId(7)]
        ushort FillPattern { get; set; }

        [DispId(8)]
        byte Hidden { get; set; }

        [DispId(9)]
        ushort LineColor { get; set; }

        /// <summary>
        /// Nested collection type, so a definition holds child items through the same interface the
        /// store uses for Definitions.
        /// </summary>
        [DispId(10)]
        AXF_Collection Members { get; set; }

        [DispId(11)]
        double Multiplier { get; set; }

        [DispId(12)]
        byte PostArea { get; set; }

        [DispId(13)]
        byte PostDescription { get; set; }

        [DispId(14)]
        string SegmentStyle { get; set; }

        [DispId(15)]
        string SubtractAreaCode { get; set; }

        [DispId(16)]
        double WallHeight { get; set; }

        [DispId(17)]
        double WallWidth { get; set; }

    }
}
