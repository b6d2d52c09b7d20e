/*
 * Declares an enumerator over a container's connection points, with the usual Next, Skip, Reset
 * and Clone cursor operations.
 */
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;


namespace Apex.CF.COM
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [GuidAttribute("B196B285-BAB4-101A-B69C-00AA00341D07")]
    public interface IEnumConnectionPoints : IUnknown

    {
        /// <summary>
        /// Asks for up to cConnections items; pcFectched reports how many actually came back.
        /// </summary>
        void Next(uint cConnections, out IConnectionPoint[] ppCP, out uint pcFectched);
        void Skip(uint cConnections);
        void Reset();
        void Clone(out IEnumConnectionPoints ppEnum);
    }


}
