/*
 * Declares the container that hands out connection points, each looked up by the outgoing
 * interface's IID.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("B196B284-BAB4-101A-B69C-00AA00341D07")]
    public interface IConnectionPointContainer : IUnknown
    {
        void EnumConnectionPoints(out IEnumConnectionPoints ppEnum);
        /// <summary>
        /// riid names the outgoing interface whose connection point is wanted.
        /// </summary>
        void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP);
    }

}
