using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [GuidAttribute("00020401-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITypeInfo : IUnknown
    {

        /// <summary>
        /// Describes one COM type: its attributes, functions, variables, names, implemented
        /// interfaces, and the type library that contains it. Pointers handed out by GetTypeAttr,
        /// GetFuncDesc and GetVarDesc must be given back through the matching Release method. Related types are reached in two
        /// steps: GetRefTypeOfImplType returns a handle, and GetRefTypeInfo turns that handle into
        /// a type. Method order matches the native vtable, so members must stay in this sequence.
        /// </summary>
        void GetTypeAttr(out IntPtr ppTypeAttr);
        void GetTypeComp(out ITypeComp ppTComp);
        void GetFuncDesc(uint index, out IntPtr ppFuncDesc);
        void GetVarDesc(uint index, out IntPtr ppVarDesc);

        /// <summary>
        /// cMaxNames caps how many names are returned, and pcNames reports how many were written.
        /// </summary>
        void GetNames(int memid, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.BStr, SizeParamIndex = 2)] out string[] rgBstrNames, uint cMaxNames, out uint pcNames);
        /// <summary>
        /// The returned handle is only meaningful when passed to GetRefTypeInfo on this same
        /// object.
        /// </summary>
        void GetRefTypeOfImplType(uint index, out IntPtr pRefType);
        void GetImplTypeFlags(uint index, out int pImplTypeFlags);

        void GetIDsOfNames([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 1)] string[] rgszNames, uint cNames, out int[] pMemId);
        /// <summary>
        /// pvInstance is the object being invoked through this type's description.
        /// </summary>
        void Invoke(IntPtr pvInstance, int memid, ushort wFlags, ref Native.DISPPARAMS pDispParams, out Native.VARIANT pVarResult, out Native.EXCEPINFO pExcepInfo, out uint puArgErr);

        void GetDocumentation(int memid, out string pBstrName, out string pBstrDocString, out uint pdwHelpContext, out string pBstrHelpFile);
        void GetDllEntry(int memid, Native.INVOKEKIND invKind, [MarshalAs(UnmanagedType.BStr)] out string pBstrDllName, [MarshalAs(UnmanagedType.BStr)] out string pBstrName, out ushort pwOrdinal);

        void GetRefTypeInfo(IntPtr hRefType, out ITypeInfo ppTInfo);
        void AddressOfMember(int memid, Native.INVOKEKIND invKind, out IntPtr ppv);
        /// <summary>
        /// pUnkOuter is for aggregation; riid selects the interface that ppvObj returns.
        /// </summary>
        void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObj);

        void GetMops(int memid, [MarshalAs(UnmanagedType.BStr)] out string pBstrMops);
        void GetContainingTypeLib(out ITypeLib ppTLib, out uint pIndex);
        /// <summary>
        /// Every pointer from GetTypeAttr must come back here exactly once, after the caller is
        /// done reading it.
        /// </summary>
        void ReleaseTypeAttr(IntPtr pTypeAttr);
        void ReleaseFuncDesc(IntPtr pFuncDesc);
        void ReleaseVarDesc(IntPtr pVarDesc);
    }
}
