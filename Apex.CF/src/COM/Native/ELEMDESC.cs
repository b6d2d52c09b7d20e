/*
 * Describes one parameter or return value: its type plus flags.
 */
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ELEMDESC
    {
        public TYPEDESC tdesc;
        public uint dwPointer;
        public ushort wFlags;

    }
}
