using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Coclass interface of AXF_CollectionClass
    /// </summary>
    [ComImport]
    [Guid("34DBEBF0-CB76-41E3-88AF-14948A2E59BB")]
    [CoClass(typeof(AXF_CollectionClass))]
    public interface AXF_Collection : IAXF_Collection {
    }
}
