/*
 * Declares the COM enumerator over VARIANT values, as obtained through DISPID_NEWENUM. It also
 * exposes the .NET IEnumerator contract.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;
using System.Collections;

namespace Apex.CF.COM
{
    [GuidAttribute("00020404-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumVARIANT : IUnknown, IEnumerator
    {
       
        /// <summary>
        /// Fetches up to celt values; pCeltFetched gives the actual count, which is lower at the
        /// end.
        /// </summary>
        void Next(uint celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] out object[] rgVar, out uint pCeltFetched);
        void Skip(uint celt);
        void Reset();
        void Clone(out IEnumVARIANT ppEnum);
    }

}
