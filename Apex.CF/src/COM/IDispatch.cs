/*
 * Declares COM late binding. A caller turns member names into DISPIDs with GetIDsOfNames and
 * passes one to Invoke, along with packed arguments in DISPPARAMS.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [GuidAttribute("00020400-0000-0000-C000-000000000046")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDispatch : IUnknown
    {

        void GetTypeInfoCount(out uint pctinfo);
        void GetTypeInfo(uint iTInfo, uint lcid, [MarshalAs(UnmanagedType.Interface)] out ITypeInfo ppTInfo);
        /// <summary>
        /// The DISPIDs returned here are what Invoke takes as dispIdMember; the standard reserves
        /// riid and expects an empty GUID.
        /// </summary>
        void GetIDsOfNames(ref Guid riid, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr, SizeParamIndex = 2)] string[] rgszNames, uint cNames, uint lcid, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] out int[] rgDispId);
        /// <summary>
        /// On failure, pExcepInfo carries the error details and puArgErr gives the index of the
        /// argument that was rejected.
        /// </summary>
        void Invoke(int dispIdMember, ref Guid riid, uint lcid, System.Runtime.InteropServices.INVOKEKIND wFlags, [In] ref System.Runtime.InteropServices.DISPPARAMS pDispParams, out object pVarResult, out System.Runtime.InteropServices.EXCEPINFO pExcepInfo, out uint puArgErr);
    }

}
