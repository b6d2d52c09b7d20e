/*
 * Declares the dual COM collection interface: Item under id 0 is the default member, and
 * GetEnumerator under -4 uses the standard new-enum id, which AXF_CollectionClass reads to build
 * its enumerator.
 */
using Apex.CF.COM;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;

namespace Apex.Areas {
    /// <summary>
    /// Container for AXF Definition collection
    /// </summary>
    [ComImport]
    [Guid("34DBEBF0-CB76-41E3-88AF-14948A2E59BB")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IAXF_Collection : IEnumerable {
        /// <summary>
        /// Restricted hides it from scripting views; new replaces IEnumerable.GetEnumerator so
        /// foreach binds here.
        /// </summary>
        [DispId(-4)]
        [TypeLibFunc((short)System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        new IEnumerator GetEnumerator();

        [DispId(0)]
        object Item(object index);

        [DispId(1)]
        uint Count { get; }

        [DispId(2)]
        void Add(object pNew);

        [DispId(3)]
        void Remove(object index);

        [DispId(4)]
        void Copy(AXF_Collection pCopy);

    }
}
