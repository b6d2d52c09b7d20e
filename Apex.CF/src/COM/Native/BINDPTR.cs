using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    /// <summary>
    /// DESCKIND from ITypeComp.Bind tells which of these pointers carries the result.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct BINDPTR
    {
        [FieldOffset(0)]
        public IntPtr lpfuncdesc;
        [FieldOffset(0)]
        public IntPtr lpvardesc;
        [FieldOffset(0)]
        public IntPtr lptcomp;
    }

}
