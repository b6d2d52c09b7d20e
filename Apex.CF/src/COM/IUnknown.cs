/*
 * Declares the root COM interface, with reference counting and interface lookup.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("00000000-0000-0000-C000-000000000046")]
    public interface IUnknown
    {
        /// <summary>
        /// A failing HRESULT here surfaces as an exception, for example when the interface is not
        /// supported.
        /// </summary>
        void QueryInterface(ref Guid iid, out IntPtr ppv);
        /// <summary>
        /// PreserveSig returns the new reference count directly instead of treating it as an
        /// HRESULT.
        /// </summary>
        [PreserveSig]
        int AddRef();

        [PreserveSig]
        int Release();
    }

}
