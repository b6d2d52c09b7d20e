using System.Runtime.InteropServices;

namespace Apex.Areas {
    /// <summary>
    /// Coclass interface of AXF_DefinitionClass
    /// </summary>
    [ComImport]
    [Guid("B7CD329A-2BEF-4254-9027-E7596E0CE49D")]
    [CoClass(typeof(AXF_DefinitionClass))]
    public interface AXF_Definition : IAXF_Definition {
    }
}
