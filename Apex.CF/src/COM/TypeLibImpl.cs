/*
 * Wraps a native ITypeLib so managed code can enumerate, look up and search the types in a type
 * library. The constructor queries the wrapped object for ITypeLib, and the finalizer releases
 * that pointer, which every method passes to a COMHelper.dll export. Returned type-info and
 * type-comp pointers become TypeInfoImpl and TypeCompImpl wrappers. Strings move between managed
 * memory and task memory or BSTRs. A nonzero HRESULT becomes COMException, except in
 * GetTypeInfoCount, whose native result is the count itself.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;
using Marshal = Apex.CF.Replacements.Runtime.InteropServices.Marshal;
using TYPEKIND = Apex.CF.COM.Native.TYPEKIND;

namespace Apex.CF.COM
{
    public partial class TypeLibImpl : UnknownImpl, ITypeLib
    {
        /// <summary>
        /// Unlike the other wrappers' IDs, this one is private and is used only by the
        /// constructor's QueryInterface.
        /// </summary>
        private static Guid IID_ITypeLib = Marshal.GenerateGuidForType(typeof(ITypeLib));

        /// <summary>
        /// Returns the number of type infos directly rather than an HRESULT, so it has no failure
        /// check.
        /// </summary>
        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetTypeInfoCount(IntPtr pThis);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetTypeInfo(
                            IntPtr pThis,
                            uint index,
                            out IntPtr ppTInfo);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetTypeInfoType(
                            IntPtr pThis,
                            uint index,
                            out TYPEKIND pTKind);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetTypeInfoOfGuid(
                            IntPtr pThis,
                            ref Guid guid,
                             out IntPtr ppTinfo);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetLibAttr(
                            IntPtr pThis,
                            out IntPtr ppTLibAttr);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetTypeComp(
                            IntPtr pThis,
                            out IntPtr ppTComp);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_GetDocumentation(
                            IntPtr pThis,
                            int index,
                            out IntPtr pBstrName,
                            out IntPtr pBstrDocString,
                            out uint pdwHelpContext,
                            out IntPtr pBstrHelpFile);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_IsName(
                            IntPtr pThis,
                            IntPtr szNameBuf,
                            uint lHashVal,
                            out int pfName);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_FindName(
                            IntPtr pThis,
                            IntPtr szNameBuf,
                            uint lHashVal,
                            out IntPtr ppTInfo,
                            out IntPtr rgMemId,
                            ref ushort pcFound);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeLib_ReleaseTLibAttr(
                            IntPtr pThis,
                            IntPtr pTLibAttr);

        private IntPtr m_pTypeLib;
        /// <summary>
        /// Exposes the raw pointer without adding a reference. The finalizer releases it, so it
        /// stays valid only while this wrapper is alive.
        /// </summary>
        public IntPtr pTypeLib
        {
            get { return m_pTypeLib; }
        }

        public TypeLibImpl(IntPtr pUnkObj)
            : base(pUnkObj)
        {
            // Fills m_pTypeLib, the pointer every method below passes as the native this pointer.
            QueryInterface(ref IID_ITypeLib, out m_pTypeLib);
        }

        ~TypeLibImpl()
        {
            // Releases the queried pointer once and zeroes the field afterward.
            if (m_pTypeLib != IntPtr.Zero)
            {
                Marshal.Release(m_pTypeLib);
                m_pTypeLib = IntPtr.Zero;
            }
        }

        public uint GetTypeInfoCount()
        {
            return ax_ITypeLib_GetTypeInfoCount(pTypeLib);
        }

        /// <summary>
        /// index is zero-based and must be below GetTypeInfoCount().
        /// </summary>
        public void GetTypeInfo(uint index, out ITypeInfo ppTInfo)
        {
            System.IntPtr pTypeInfo;
            uint hresult = ax_ITypeLib_GetTypeInfo(pTypeLib, index, out pTypeInfo);

            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetTypeInfo", (int)hresult);

            // The wrapper queries its own pointer before the reference returned by the native call
            // is released, which keeps the object alive in between.
            ppTInfo = new TypeInfoImpl(pTypeInfo);
            Marshal.trackAddReference(pTypeInfo);
            Marshal.Release(pTypeInfo);
        }

        /// <summary>
        /// Reports the kind of the type at index without creating a wrapper for it.
        /// </summary>
        public void GetTypeInfoType(uint index, out TYPEKIND pTKind)
        {
            uint hresult = ax_ITypeLib_GetTypeInfoType(pTypeLib, index, out pTKind);

            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetTypeInfoType", (int)hresult);
        }

        /// <summary>
        /// Looks the type up by its GUID and wraps the result in the same wrap-then-release order.
        /// </summary>
        public void GetTypeInfoOfGuid(ref Guid guid, out ITypeInfo ppTinfo)
        {
            IntPtr pTypeInfo;
            uint hresult = ax_ITypeLib_GetTypeInfoOfGuid(pTypeLib, ref guid, out pTypeInfo);

            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetTypeInfoOfGuid", (int)hresult);

            ppTinfo = new TypeInfoImpl(pTypeInfo);
            Marshal.trackAddReference(pTypeInfo);
            Marshal.Release(pTypeInfo);
        }

        public void GetTypeComp(out ITypeComp ppTComp)
        {
            System.IntPtr pTComp;
            uint hresult = ax_ITypeLib_GetTypeComp(pTypeLib, out pTComp);

            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.GetLibAttr", (int)hresult);

            // Wraps the library-level type comp; its Bind and BindType then resolve names across
            // the library.
            ppTComp = new TypeCompImpl(pTComp);
            Marshal.trackAddReference(pTComp);
            Marshal.Release(pTComp);
        }

        /// <summary>
        /// index selects a type, and the standard value -1 describes the library itself. Each BSTR
        /// is converted and freed immediately, so the caller receives managed copies only.
        /// </summary>
        public void GetDocumentation(
            int index,
            out string pBstrName,
            out string pBstrDocString,
            out uint pdwHelpContext,
            out string pBstrHelpFile)
        {
            IntPtr pBstrName_native;
            IntPtr pBstrDocString_native;
            IntPtr pBstrHelpFile_native;

            uint hresult = ax_ITypeLib_GetDocumentation(
                pTypeLib,
                index,
                out pBstrName_native,
                out pBstrDocString_native,
                out pdwHelpContext,
                out pBstrHelpFile_native);

            // On failure, all three native pointers are passed to FreeBSTR before the exception is
            // thrown.
            if (hresult != 0)
            {
                Marshal.FreeBSTR(pBstrDocString_native);
                Marshal.FreeBSTR(pBstrHelpFile_native);
                Marshal.FreeBSTR(pBstrName_native);
                throw new COMException("Exception in ITypeLib.GetDocumentation", (int)hresult);
            }

            pBstrName = Marshal.PtrToStringBSTR(pBstrName_native);
            Marshal.FreeBSTR(pBstrName_native);
            
            pBstrDocString = Marshal.PtrToStringBSTR(pBstrDocString_native);
            Marshal.FreeBSTR(pBstrDocString_native);

            pBstrHelpFile = Marshal.PtrToStringBSTR(pBstrHelpFile_native);
            Marshal.FreeBSTR(pBstrHelpFile_native);
        }

        /// <summary>
        /// The name is copied to task memory, freed right after the call, and the result is checked
        /// only afterward.
        /// </summary>
        public void IsName(
            string szNameBuf,
            uint lHashVal,
            out bool pfName)
        {
            IntPtr szNameBuf_native = Marshal.StringToCoTaskMemUni(szNameBuf);
            int pfName_native;
            uint hresult = ax_ITypeLib_IsName(
                pTypeLib,
                szNameBuf_native,
                lHashVal,
                out pfName_native);
            Marshal.FreeCoTaskMem(szNameBuf_native);

            if (hresult != 0)
                throw new COMException("Exception in ITypeLib.IsName", (int)hresult);

            // The native flag is an int, and any nonzero value counts as found: for example, 1
            // gives true and 0 gives false.
            if (pfName_native != 0)
                pfName = true;
            else
                pfName = false;
        }

        /// <summary>
        /// pcFound goes in as the most matches to return and comes back as the number found. For
        /// example, passing 4 when the native call reports 2 yields two-element arrays, where
        /// ppTInfo[i] is the type holding the member with ID rgMemId[i].
        /// </summary>
        public unsafe void FindName(
            string szNameBuf,
            uint lHashVal,
            out ITypeInfo[] ppTInfo,
            out int[] rgMemId,
            ref ushort pcFound)
        {
            IntPtr szNameBuf_native = Marshal.StringToCoTaskMemUni(szNameBuf);
            // The buffers are sized from the incoming pcFound. The helper's out parameters replace
            // both pointers, and whatever they hold afterward is what gets read and freed below.
            IntPtr ppTInfo_native = Marshal.AllocCoTaskMem((sizeof(IntPtr) * (int)pcFound));
            IntPtr rgMemId_native = Marshal.AllocCoTaskMem((sizeof(int) * (int)pcFound));
            uint hresult = ax_ITypeLib_FindName(
                pTypeLib,
                szNameBuf_native,
                lHashVal,
                out ppTInfo_native,
                out rgMemId_native,
                ref pcFound);
            Marshal.FreeCoTaskMem(szNameBuf_native);

            if (hresult != 0)
            {
                Marshal.FreeCoTaskMem(ppTInfo_native);
                Marshal.FreeCoTaskMem(rgMemId_native);
                throw new COMException("Exception in ITypeLib.FindName", (int)hresult);
            }

            // Both arrays are sized from the count returned by the native call, not the count
            // passed in.
            ppTInfo = new ITypeInfo[pcFound];
            rgMemId = new int[pcFound];

            // Entries are read as 32-bit values, both the type-info addresses and the member IDs.
            int* ppTInfo_int = (int*)ppTInfo_native.ToPointer();
            int* rgMemId_int = (int*)rgMemId_native.ToPointer();

            for (int i = 0; i < pcFound; i++)
            {
                System.IntPtr pTInfo;
                pTInfo = new IntPtr(ppTInfo_int[i]);

                // Each match is wrapped before its returned reference is released, the same order
                // used for single results.
                ppTInfo[i] = new TypeInfoImpl(pTInfo);
                Marshal.trackAddReference(pTInfo);
                Marshal.Release(pTInfo);

                rgMemId[i] = rgMemId_int[i];
            }

            // Both native arrays are freed only after every entry has been wrapped and copied.
            Marshal.FreeCoTaskMem(ppTInfo_native);
            Marshal.FreeCoTaskMem(rgMemId_native);
        }
    }
}
