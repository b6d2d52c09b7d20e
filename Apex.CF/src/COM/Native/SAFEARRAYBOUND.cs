/*
 * Gives one dimension of an array: its element count and lower bound.
 */
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SAFEARRAYBOUND
    {
        public uint cElements;
        public int lLbound;
    }

}
