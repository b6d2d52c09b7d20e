/*
 * Gives the native layout of a type library's attributes: its GUID, locale, target platform,
 * version and flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM.Native
{
    public enum SYSKIND
    {
        SYS_WIN16,
        SYS_WIN32,
        SYS_MAC,
        SYS_WIN64
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TLIBATTR
    {
        public Guid guid;
        public uint lcid;
        public SYSKIND syskind;
        public ushort wMajorVerNum;
        public ushort wMinorVerNum;
        public ushort wLibFlags;
    }

}
