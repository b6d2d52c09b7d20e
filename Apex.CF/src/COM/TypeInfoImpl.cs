/*
 * Exposes a native ITypeInfo through managed methods that forward to COMHelper.dll exports. The
 * constructor queries the wrapped object for ITypeInfo, and the finalizer releases that pointer.
 * Each method here passes the pointer as the native this pointer and turns a nonzero HRESULT into
 * COMException. Names go out as task-memory Unicode copies, and strings come back as BSTRs that
 * are converted and then freed. Returned type-comp, type-info and type-lib pointers are wrapped
 * and their native reference released, while GetTypeAttr, AddressOfMember and CreateInstance hand
 * raw pointers back to the caller.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;
using Marshal = Apex.CF.Replacements.Runtime.InteropServices.Marshal;
using DISPPARAMS = Apex.CF.COM.Native.DISPPARAMS;
using EXCEPINFO = Apex.CF.COM.Native.EXCEPINFO;
using INVOKEKIND = Apex.CF.COM.Native.INVOKEKIND;

namespace Apex.CF.COM
{
    public partial class TypeInfoImpl : UnknownImpl, ITypeInfo
    {
        /// <summary>
        /// Interface ID given to QueryInterface in the constructor; it is a shared, mutable public
        /// static.
        /// </summary>
        public static Guid IID_ITypeInfo = Marshal.GenerateGuidForType(typeof(ITypeInfo));

        /// <summary>
        /// The helpers mirror ITypeInfo methods with the interface pointer prepended, and each
        /// returns the HRESULT as uint.
        /// </summary>
        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetTypeAttr(
                            IntPtr pThis,
                            out IntPtr ppTypeAttr);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetTypeComp(
                            IntPtr pThis,
                            out IntPtr ppTComp);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetFuncDesc(
                            IntPtr pThis,
                            uint index,
                            out IntPtr ppFuncDesc);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetVarDesc(
                            IntPtr pThis,
                            uint index,
                            out IntPtr ppVarDesc);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetNames(
                            IntPtr pThis,
                            int memid,
                            out IntPtr rgBstrNames,
                            uint cMaxNames,
                            out int pcNames);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetRefTypeOfImplType(
                            IntPtr pThis,
                            uint index,
                            out int pRefType);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetImplTypeFlags(
                            IntPtr pThis,
                            uint index,
                            out int pImplTypeFlags);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetIDsOfNames(
                            IntPtr pThis,
                            IntPtr rgszNames,
                            uint cNames,
                            IntPtr pMemId);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_Invoke(
                            IntPtr pThis,
                            IntPtr pvInstance,
                            int memid,
                            ushort wFlags,
                            ref DISPPARAMS pDispParams,
                            out VARIANT pVarResult,
                            out EXCEPINFO pExcepInfo,
                            out uint puArgErr);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetDocumentation(
                            IntPtr pThis,
                            int memid,
                            out IntPtr pBstrName,
                            out IntPtr pBstrDocString,
                            out uint pdwHelpContext,
                            out IntPtr pBstrHelpFile);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetDllEntry(
                            IntPtr pThis,
                            int memid,
                            INVOKEKIND invKind,
                            out IntPtr pBstrDllName,
                            out IntPtr pBstrName,
                            out ushort pwOrdinal);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetRefTypeInfo(
                            IntPtr pThis,
                            uint hRefType,
                            out IntPtr ppTInfo);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_AddressOfMember(
                            IntPtr pThis,
                            int memid,
                            INVOKEKIND invKind,
                            out IntPtr ppv);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_CreateInstance(
                            IntPtr pThis,
                            IntPtr pUnkOuter,
                            ref Guid riid,
                            out IntPtr ppvObj);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetMops(
                            IntPtr pThis,
                            int memid,
                            out IntPtr pBstrMops);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_GetContainingTypeLib(
                            IntPtr pThis,
                            out IntPtr ppTLib,
                            out uint pIndex);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_ReleaseTypeAttr(
                            IntPtr pThis,
                            IntPtr pTypeAttr);

        private IntPtr m_pTypeInfo;
        protected IntPtr pTypeInfo
        {
            get { return m_pTypeInfo; }
        }

        public TypeInfoImpl(IntPtr pUnkObj)
            : base(pUnkObj)
        {
            // Fills m_pTypeInfo, the pointer every method below hands to the native helpers.
            QueryInterface(ref IID_ITypeInfo, out m_pTypeInfo);
        }

        ~TypeInfoImpl()
        {
            // Releases the queried pointer once and zeroes the field so it no longer refers to a
            // released interface.
            if (m_pTypeInfo != IntPtr.Zero)
            {
                Marshal.Release(m_pTypeInfo);
                m_pTypeInfo = IntPtr.Zero;
            }
        }

        /// <summary>
        /// The TYPEATTR pointer is returned raw. Under ITypeInfo rules it belongs to the type info
        /// and goes back through ReleaseTypeAttr on this same object rather than being freed
        /// directly.
        /// </summary>
        public void GetTypeAttr(out IntPtr ppTypeAttr)
        {
            uint hresult = ax_ITypeInfo_GetTypeAttr(pTypeInfo, out ppTypeAttr);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetTypeAttr", (int)hresult);
        }

        public void GetTypeComp(out ITypeComp ppTComp)
        {
            System.IntPtr pTComp;
            uint hresult = ax_ITypeInfo_GetTypeComp(pTypeInfo, out pTComp);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetTypeComp", (int)hresult);

            // The wrapper is created first and the returned reference released afterward, so the
            // object stays alive while the wrapper queries its own pointer. There is no null check
            // here, unlike Bind.
            ppTComp = new TypeCompImpl(pTComp);
            Marshal.trackAddReference(pTComp);
            Marshal.Release(pTComp);
        }

        /// <summary>
        /// The flags come straight from the native call for the implemented interface at index.
        /// </summary>
        public void GetImplTypeFlags(uint index, out int pImplTypeFlags)
        {
            uint hresult = ax_ITypeInfo_GetImplTypeFlags(pTypeInfo, index, out pImplTypeFlags);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetImplTypeFlags", (int)hresult);
        }

        /// <summary>
        /// rgszNames must hold at least cNames entries. The method builds a native array of name
        /// pointers, each one a task-memory Unicode copy, and passes a buffer for the IDs. It then
        /// copies cNames ints back and frees every allocation on both the success and the failure
        /// path. For cNames = 2, the method makes two string copies plus the pointer array and the
        /// ID buffer, and pMemId[i] comes back as the ID reported for rgszNames[i].
        /// </summary>
        public unsafe void GetIDsOfNames(string[] rgszNames, uint cNames, out int[] pMemId)
        {
            System.IntPtr pStr = Marshal.AllocCoTaskMem(sizeof(IntPtr) * (int)cNames);
            // Slots are written through an int pointer, so each name address is stored as a 32-bit
            // value and read back the same way when it is freed.
            int* ppStr = (int*)pStr.ToPointer();
            for (int i = 0; i < cNames; i++)
                ppStr[i] = Marshal.StringToCoTaskMemUni(rgszNames[i]).ToInt32();

            // Sized at sizeof(IntPtr) per name, which is at least the four bytes each int ID
            // needs.
            IntPtr pMemId_native = Marshal.AllocCoTaskMem(sizeof(IntPtr) * (int)cNames);
            uint hresult = ax_ITypeInfo_GetIDsOfNames(pTypeInfo, pStr, cNames, pMemId_native);

            // On failure, the ID buffer, each name copy and the pointer array are all released
            // before the exception leaves.
            if (hresult != 0)
            {
                Marshal.FreeCoTaskMem(pMemId_native);
                for (int i = 0; i < cNames; i++)
                    Marshal.FreeCoTaskMem(new IntPtr(ppStr[i]));
                Marshal.FreeCoTaskMem(pStr);
                throw new COMException("Exception in ITypeInfo.GetIDsOfNames", (int)hresult);
            }
            
            // Only cNames ints are copied out, even if the buffer is larger.
            pMemId = new int[cNames];
            Marshal.Copy(pMemId_native, pMemId, 0, (int)cNames);
            Marshal.FreeCoTaskMem(pMemId_native);

            for (int i = 0; i < cNames; i++)
                Marshal.FreeCoTaskMem(new IntPtr(ppStr[i]));
            Marshal.FreeCoTaskMem(pStr);
        }

        /// <summary>
        /// memid selects the member, and the standard MEMBERID_NIL (-1) asks about the type itself.
        /// Each returned BSTR becomes a managed copy. On failure, none of them is converted or
        /// freed.
        /// </summary>
        public void GetDocumentation(
            int memid,
            out string pBstrName,
            out string pBstrDocString,
            out uint pdwHelpContext,
            out string pBstrHelpFile)
        {
            IntPtr pBstrName_native;
            IntPtr pBstrDocString_native;
            IntPtr pBstrHelpFile_native;

            uint hresult = ax_ITypeInfo_GetDocumentation(
                pTypeInfo,
                memid,
                out pBstrName_native,
                out pBstrDocString_native,
                out pdwHelpContext,
                out pBstrHelpFile_native);

            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetDocumentation", (int)hresult);

            // Every string is converted before any FreeBSTR runs, because a freed BSTR has nothing
            // left to read.
            pBstrName = Marshal.PtrToStringBSTR(pBstrName_native);
            pBstrDocString = Marshal.PtrToStringBSTR(pBstrDocString_native);
            pBstrHelpFile = Marshal.PtrToStringBSTR(pBstrHelpFile_native);

            Marshal.FreeBSTR(pBstrName_native);
            Marshal.FreeBSTR(pBstrDocString_native);
            Marshal.FreeBSTR(pBstrHelpFile_native);
        }

        /// <summary>
        /// Returns the DLL and entry-point names of a member as managed copies. pwOrdinal is set
        /// directly by the native call.
        /// </summary>
        public void GetDllEntry(
            int memid,
            INVOKEKIND invKind,
            out string pBstrDllName,
            out string pBstrName,
            out ushort pwOrdinal)
        {
            IntPtr pBstrDllName_native;
            IntPtr pBstrName_native;

            uint hresult = ax_ITypeInfo_GetDllEntry(
                pTypeInfo,
                memid,
                invKind,
                out pBstrDllName_native,
                out pBstrName_native,
                out pwOrdinal);

            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetDllEntry", (int)hresult);

            // Both BSTRs are converted and then freed, so the caller only ever holds managed
            // strings.
            pBstrDllName = Marshal.PtrToStringBSTR(pBstrDllName_native);
            pBstrName = Marshal.PtrToStringBSTR(pBstrName_native);

            Marshal.FreeBSTR(pBstrDllName_native);
            Marshal.FreeBSTR(pBstrName_native);
        }

        /// <summary>
        /// The handle reaches native code as 32 bits: ToInt32, then a cast to uint. For example,
        /// new IntPtr(-2) becomes 4294967294. On a 64-bit process, ToInt32 throws OverflowException
        /// for a value outside the Int32 range.
        /// </summary>
        public void GetRefTypeInfo(IntPtr hRefType, out ITypeInfo ppTInfo)
        {
            System.IntPtr pTInfo;
            uint hresult = ax_ITypeInfo_GetRefTypeInfo(pTypeInfo, (uint)hRefType.ToInt32(), out pTInfo);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetRefTypeInfo", (int)hresult);

            // Same order as GetTypeComp: wrap first, then drop the reference the native call
            // returned.
            ppTInfo = new TypeInfoImpl(pTInfo);
            Marshal.trackAddReference(pTInfo);
            Marshal.Release(pTInfo);
        }

        /// <summary>
        /// ppv is whatever address the native call reports; it is passed back unchanged and is not
        /// wrapped.
        /// </summary>
        public void AddressOfMember(int memid, INVOKEKIND invKind, out IntPtr ppv)
        {
            uint hresult = ax_ITypeInfo_AddressOfMember(pTypeInfo, memid, invKind, out ppv);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.AddressOfMember", (int)hresult);
        }

        /// <summary>
        /// The new object's pointer is handed back raw. It is recorded with trackAddReference but,
        /// unlike the wrapped results in this class, it is not released, so the caller holds that
        /// reference.
        /// </summary>
        public void CreateInstance(IntPtr pUnkOuter, ref Guid riid, out IntPtr ppvObj)
        {
            uint hresult = ax_ITypeInfo_CreateInstance(pTypeInfo, pUnkOuter, ref riid, out ppvObj);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.CreateInstance", (int)hresult);
            Marshal.trackAddReference(ppvObj);
        }

        /// <summary>
        /// The single BSTR is converted to a managed string and then freed.
        /// </summary>
        public void GetMops(int memid, out string pBstrMops)
        {
            IntPtr pBstrMops_native;
            uint hresult = ax_ITypeInfo_GetMops(pTypeInfo, memid, out pBstrMops_native);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetMops", (int)hresult);
            pBstrMops = Marshal.PtrToStringBSTR(pBstrMops_native);
            Marshal.FreeBSTR(pBstrMops_native);
        }

        /// <summary>
        /// pIndex is set by the native call to this type's position within the containing library,
        /// which is then wrapped in a TypeLibImpl.
        /// </summary>
        public void GetContainingTypeLib(out ITypeLib ppTLib, out uint pIndex)
        {
            System.IntPtr pTLib;
            uint hresult = ax_ITypeInfo_GetContainingTypeLib(pTypeInfo, out pTLib, out pIndex);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetContainingTypeLib", (int)hresult);
            
            ppTLib = new TypeLibImpl(pTLib);
            Marshal.trackAddReference(pTLib);
            Marshal.Release(pTLib);
        }

        /// <summary>
        /// pTypeAttr should be a pointer obtained from GetTypeAttr on this object; after this call
        /// it is no longer usable.
        /// </summary>
        public void ReleaseTypeAttr(IntPtr pTypeAttr)
        {
            uint hresult = ax_ITypeInfo_ReleaseTypeAttr(pTypeInfo, pTypeAttr);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.ReleaseTypeAttr", (int)hresult);
        }

    }
}
