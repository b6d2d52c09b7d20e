/*
 * Declares the COM connection point interface. A client registers its sink with Advise and later
 * passes the returned cookie to Unadvise.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("B196B286-BAB4-101A-B69C-00AA00341D07")]
    public interface IConnectionPoint : IUnknown
    {
        /// <summary>
        /// Method order sets the native vtable slots, so members must not be reordered.
        /// </summary>
        void GetConnectionInterface(out Guid pIID);
        void GetConnectionPointContainer(out IConnectionPointContainer ppCPC);
        /// <summary>
        /// Keep pdwCookie, because it is the only handle that Unadvise accepts.
        /// </summary>
        void Advise([In] IntPtr pUnkSink, out uint pdwCookie);
        void Unadvise(uint dwCookie);
        void EnumConnections(out IEnumConnections ppEnum);
    }


}
