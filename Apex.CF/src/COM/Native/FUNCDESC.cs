using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    /// <summary>
    /// Holds one function's description as filled by ITypeInfo.GetFuncDesc. lprgelemdescParam
    /// points to cParams ELEMDESC entries, and cParamsOpt of those are optional; elemdescfunc
    /// describes the return value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FUNCDESC
    {
        public int memid;
        public IntPtr lprgscode;
        public IntPtr lprgelemdescParam;
        public FUNCKIND funckind;
        public INVOKEKIND invkind;
        public CALLCONV callconv;
        public short cParams;
        public short cParamsOpt;
        /// <summary>
        /// oVft is the function's offset within the virtual function table.
        /// </summary>
        public short oVft;
        public short cScodes;
        public ELEMDESC elemdescfunc;
        public ushort wFuncFlags;       
    }

}
