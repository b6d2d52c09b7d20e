using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    /// <summary>
    /// DESCKIND from ITypeComp.Bind tells which of these pointers carries the result.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BINDPTR
    {
        public IntPtr lpfuncdesc;
        public IntPtr lpvardesc;
        public IntPtr lptcomp;
    }

}
