/*
 * The other half of TypeLibImpl: the library's attributes, copied out of the helper's memory and
 * handed back to it at once.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    public partial class TypeLibImpl
    {
        public unsafe void GetLibAttr(out TLIBATTR ppTLibAttr)
        {
            IntPtr pTLibAttr;
            uint hresult = ax_ITypeLib_GetLibAttr(pTypeLib, out pTLibAttr);
            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetLibAttr", (int)hresult);

            ppTLibAttr = *(TLIBATTR*)pTLibAttr.ToPointer();
            ax_ITypeLib_ReleaseTLibAttr(pTypeLib, pTLibAttr);
        }
    }
}
