/*
 * The other half of TypeInfoImpl: function and variable descriptions, member names, implemented
 * interface handles and Invoke. A description stays in the helper's memory; the caller reads it
 * there and hands it back through ReleaseFuncDesc or ReleaseVarDesc.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;
using Marshal = Apex.CF.Replacements.Runtime.InteropServices.Marshal;
using DISPPARAMS = Apex.CF.COM.Native.DISPPARAMS;
using EXCEPINFO = Apex.CF.COM.Native.EXCEPINFO;
using FUNCDESC = Apex.CF.COM.Native.FUNCDESC;
using VARDESC = Apex.CF.COM.Native.VARDESC;

namespace Apex.CF.COM
{
    public partial class TypeInfoImpl
    {
        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_ReleaseFuncDesc(
                            IntPtr pThis,
                            IntPtr pFuncDesc);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeInfo_ReleaseVarDesc(
                            IntPtr pThis,
                            IntPtr pVarDesc);

        /// <summary>
        /// A failing HRESULT throws; a pointer obtained here is handed back to ReleaseFuncDesc of
        /// this same type info once, after which it must not be read.
        /// </summary>
        public void GetFuncDesc(uint index, out IntPtr ppFuncDesc)
        {
            uint hresult = ax_ITypeInfo_GetFuncDesc(pTypeInfo, index, out ppFuncDesc);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetFuncDesc", (int)hresult);
        }

        /// <summary>
        /// Same contract as GetFuncDesc: the pointer goes back through ReleaseVarDesc once it has
        /// been read.
        /// </summary>
        public void GetVarDesc(uint index, out IntPtr ppVarDesc)
        {
            uint hresult = ax_ITypeInfo_GetVarDesc(pTypeInfo, index, out ppVarDesc);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetVarDesc", (int)hresult);
        }

        /// <summary>
        /// The helper returns a CoTaskMem array of cNames BSTRs, capped by cMaxNames; each is
        /// copied into a managed string and freed, so the caller owns no native memory. For a
        /// method Add(a, b) with cMaxNames 3 the result is {"Add", "a", "b"} and pcNames is 3.
        /// </summary>
        public unsafe void GetNames(int memid, out string[] rgBstrNames, uint cMaxNames, out uint pcNames)
        {
            IntPtr rgBstrNames_native;
            int cNames;
            uint hresult = ax_ITypeInfo_GetNames(pTypeInfo, memid, out rgBstrNames_native, cMaxNames, out cNames);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetNames", (int)hresult);

            IntPtr* ppBstr = (IntPtr*)rgBstrNames_native.ToPointer();
            rgBstrNames = new string[cNames];
            for (int i = 0; i < cNames; i++)
            {
                // A zero BSTR comes back as null rather than an empty string.
                rgBstrNames[i] = Marshal.PtrToStringBSTR(ppBstr[i]);
                Marshal.FreeBSTR(ppBstr[i]);
            }
            // The array goes only after its elements are freed, since ppBstr points into it.
            Marshal.FreeCoTaskMem(rgBstrNames_native);
            pcNames = (uint)cNames;
        }

        /// <summary>
        /// The helper gives the reference as an int; it is a type handle widened into an IntPtr,
        /// not an address.
        /// </summary>
        public void GetRefTypeOfImplType(uint index, out IntPtr pRefType)
        {
            int hRefType;
            uint hresult = ax_ITypeInfo_GetRefTypeOfImplType(pTypeInfo, index, out hRefType);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.GetRefTypeOfImplType", (int)hresult);
            pRefType = new IntPtr(hRefType);
        }

        /// <summary>
        /// Calls the member on pvInstance through the type description rather than through
        /// IDispatch. A failing HRESULT throws before the result is examined.
        /// </summary>
        public void Invoke(
            IntPtr pvInstance,
            int memid,
            ushort wFlags,
            ref DISPPARAMS pDispParams,
            out VARIANT pVarResult,
            out EXCEPINFO pExcepInfo,
            out uint puArgErr)
        {
            uint hresult = ax_ITypeInfo_Invoke(
                pTypeInfo,
                pvInstance,
                memid,
                wFlags,
                ref pDispParams,
                out pVarResult,
                out pExcepInfo,
                out puArgErr);

            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.Invoke", (int)hresult);

            // For an interface result Data holds the pointer; it is counted with
            // trackAddReference, as DispatchImpl.Invoke does, so the managed side records the
            // reference it now holds.
            if (pVarResult.vt == VARTYPE.VT_DISPATCH || pVarResult.vt == VARTYPE.VT_UNKNOWN)
                Marshal.trackAddReference(new IntPtr(pVarResult.Data));
        }

        /// <summary>
        /// A failing HRESULT throws.
        /// </summary>
        public void ReleaseFuncDesc(IntPtr pFuncDesc)
        {
            uint hresult = ax_ITypeInfo_ReleaseFuncDesc(pTypeInfo, pFuncDesc);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.ReleaseFuncDesc", (int)hresult);
        }

        /// <summary>
        /// A failing HRESULT throws.
        /// </summary>
        public void ReleaseVarDesc(IntPtr pVarDesc)
        {
            uint hresult = ax_ITypeInfo_ReleaseVarDesc(pTypeInfo, pVarDesc);
            if (hresult != 0)
                throw new COMException("Exception in ITypeInfo.ReleaseVarDesc", (int)hresult);
        }
    }
}
