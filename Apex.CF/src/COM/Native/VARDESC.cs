/*
 * Holds one variable's or constant's description as filled by ITypeInfo.GetVarDesc. oInst_lpvarValue
 * is the instance offset of a variable, or a pointer to the VARIANT value of a constant (VAR_CONST).
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    public enum VARKIND
    {
        VAR_PERINSTANCE,
        VAR_STATIC,
        VAR_CONST,
        VAR_DISPATCH
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VARDESC
    {
        public int memid;
        public IntPtr lpstrSchema;
        public IntPtr oInst_lpvarValue;
        public ELEMDESC elemdescVar;
        public ushort wVarFlags;
        public VARKIND varkind;
    }

}
