namespace Apex.DOM {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// IAXF_Collection
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.GuidAttribute("34DBEBF0-CB76-41E3-88AF-14948A2E59BB")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface IAXF_Collection : System.Collections.IEnumerable {
        
        /// <summary>
        /// Count
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        System.Int32 Count { get; }
        
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="pNew">System.Object</param>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Add(object pNew);
        
        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="pCopy">Apex.DOM.AXF_Collection</param>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void Copy(Apex.DOM.AXF_Collection pCopy);
        
        /// <summary>
        /// _NewEnum
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Item
        /// </summary>
        /// <param name="index">System.Object</param>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        object Item(object index);
        
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="index">System.Object</param>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void Remove(object index);
    }
}
