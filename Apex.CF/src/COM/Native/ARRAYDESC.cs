/*
 * Gives the native layout of an array type description: element type, dimension count and bounds.
 */
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ARRAYDESC
    {
        public TYPEDESC tdescElem;
        public ushort cDims;
        public SAFEARRAYBOUND rgbounds;
    }

}
