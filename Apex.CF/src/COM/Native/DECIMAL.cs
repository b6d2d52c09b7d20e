using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    /// <summary>
    /// Gives the native layout of the 96-bit COM decimal: a scale, a sign, a high 32-bit part and a
    /// low 64-bit part.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DECIMAL
    {
        public ushort wReserved;
        public byte scale;
        public byte sign;
        public uint Hi32;
        public ulong Lo64;
    }

}
