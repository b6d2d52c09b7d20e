using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    /// <summary>
    /// Holds the IDL flags that describe how a parameter is passed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct IDLDESC
    {
        public uint dwReserved;
        public ushort wIDLFlags; // IDLFLAG_*
    }


}
