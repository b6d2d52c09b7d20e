/*
 * Declares access to a COM type library. Its types are indexed from 0 to GetTypeInfoCount() minus
 * one, and can also be looked up by GUID or by name.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    [GuidAttribute("00020402-0000-0000-C000-000000000046")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITypeLib : IUnknown
    {
        /// <summary>
        /// Returns the count directly instead of through an out parameter, and that count bounds
        /// the index given to GetTypeInfo and GetTypeInfoType.
        /// </summary>
        [PreserveSig]
        uint GetTypeInfoCount();
        void GetTypeInfo(uint index, out ITypeInfo ppTInfo);
        void GetTypeInfoType(uint index, out Native.TYPEKIND pTKind);
        void GetTypeInfoOfGuid([In] ref Guid guid, out ITypeInfo ppTinfo);
        void GetLibAttr(out IntPtr ppTLibAttr);

        void GetTypeComp(out ITypeComp ppTComp);

        /// <summary>
        /// An index of -1 asks for documentation of the library itself rather than of one of its
        /// types.
        /// </summary>
        void GetDocumentation(int index, 
            [MarshalAs(UnmanagedType.BStr)] out string pBstrName, 
            [MarshalAs(UnmanagedType.BStr)] out string pBstrDocString, 
            out uint pdwHelpContext, 
            [MarshalAs(UnmanagedType.BStr)] out string pBstrHelpFile);
        void IsName([In][MarshalAs(UnmanagedType.LPWStr)]string szNameBuf, uint lHashVal, out bool pfName);

        /// <summary>
        /// On input, pcFound is how many matches the caller can accept; on output, it is how many
        /// were found. ppTInfo and rgMemId are filled pairwise.
        /// </summary>
        void FindName([In][MarshalAs(UnmanagedType.LPWStr)]string szNameBuf, uint lHashVal, 
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface, SizeParamIndex = 4)] out ITypeInfo[] ppTInfo,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] out int[] rgMemId, ref ushort pcFound);
        /// <summary>
        /// Every pointer from GetLibAttr must come back here exactly once, after the caller is done
        /// reading it.
        /// </summary>
        [PreserveSig]
        void ReleaseTLibAttr(IntPtr pTLibAttr);
    }

}
