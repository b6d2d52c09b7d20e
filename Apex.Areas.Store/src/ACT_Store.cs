using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Coclass interface of ACT_StoreClass
    /// </summary>
    [ComImport]
    [Guid("6D5C0C9C-9D06-4D7F-80CA-EF2D6CFC5CB9")]
    [CoClass(typeof(ACT_StoreClass))]
    public interface ACT_Store : IACT_Store {
    }
}
