using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Coclass interface of AXF_HeaderClass
    /// </summary>
    [ComImport]
    [Guid("839BF160-6841-41C4-941B-624743ACBD06")]
    [CoClass(typeof(AXF_HeaderClass))]
    public interface AXF_Header : IAXF_Header {
    }
}
