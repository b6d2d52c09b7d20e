/*
 * Declares name binding against type information. It resolves a name to a function, a variable or
 * a nested type compiler.
 */
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    [GuidAttribute("00020403-0000-0000-C000-000000000046")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITypeComp : IUnknown
    {
        /// <summary>
        /// pDescKind tells which BINDPTR field holds the result, and the ppTInfo it returns belongs
        /// with that result.
        /// </summary>
        void Bind([In][MarshalAs(UnmanagedType.LPWStr)] string szName, uint lHashVal, ushort wFlags, out ITypeInfo ppTInfo, out Native.DESCKIND pDescKind, out Native.BINDPTR pBindPtr);
        void BindType([In][MarshalAs(UnmanagedType.LPWStr)] string szName, uint lHashVal, out ITypeInfo ppTInfo, out ITypeComp ppTComp);


    }

}
