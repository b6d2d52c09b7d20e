/*
 * Pairs a connected sink with the cookie returned by Advise.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CONNECTDATA
    {
        public IntPtr pUnk;
        public uint dwCookie;
    }

}
