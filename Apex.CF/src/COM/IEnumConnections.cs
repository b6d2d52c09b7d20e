/*
 * Declares an enumerator over a connection point's active connections, each returned as a
 * CONNECTDATA pair of sink and cookie.
 */
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("B196B287-BAB4-101A-B69C-00AA00341D07")]
    public interface IEnumConnections : IUnknown
    {

        /// <summary>
        /// PreserveSig stops the runtime from raising an exception when this call returns a failing
        /// HRESULT.
        /// </summary>
        [PreserveSig]
        void Next(uint cConnections, out Native.CONNECTDATA[] rgcd, out uint pcFetched);

        void Skip(uint cConnections);
        void Reset();
        void Clone(out IEnumConnections pEnum);

    }
}
