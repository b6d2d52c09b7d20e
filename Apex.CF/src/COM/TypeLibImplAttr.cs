/*
 * The other half of TypeLibImpl: the library's attributes, read by the caller in the helper's memory
 * and handed back to it through ReleaseTLibAttr.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    public partial class TypeLibImpl
    {
        public void GetLibAttr(out IntPtr ppTLibAttr)
        {
            uint hresult = ax_ITypeLib_GetLibAttr(pTypeLib, out ppTLibAttr);
            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetLibAttr", (int)hresult);
        }

        public void ReleaseTLibAttr(IntPtr pTLibAttr)
        {
            ax_ITypeLib_ReleaseTLibAttr(pTypeLib, pTLibAttr);
        }
    }
}
