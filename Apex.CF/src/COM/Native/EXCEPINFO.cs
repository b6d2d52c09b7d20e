/*
 * Mirrors the framework's EXCEPINFO, holding the source, description and help file text as raw
 * BSTR pointers. Converting from the framework form allocates three new BSTRs from the strings,
 * and whoever holds the result must release them with Dispose. Converting back reads the strings
 * out of the BSTRs without freeing them. The other fields are copied with casts between signed and
 * unsigned types.
 */
using System;
using System.Runtime.InteropServices;
namespace Apex.CF.COM.Native
{
	/// <summary>
	/// CF friendly version of EXCEPINFO
	/// </summary>
	public struct EXCEPINFO : IDisposable
	{
		/// <summary>
		/// Error code.
		/// </summary>
		public ushort wCode;
		/// <summary>
		/// For CF developers, this alternate code may be used.
		/// </summary>
		public ushort wReserved;
		/// <summary>
		/// BSTR pointer to the source of the exception, eg "Excel.Application"
		/// </summary>
		public IntPtr bstrSource;
		/// <summary>
		/// BSTR ptr to a description of the exception
		/// </summary>
		public IntPtr bstrDescription;
		/// <summary>
		/// BSTR ptr to help file path
		/// </summary>
		public IntPtr bstrHelpFile;
		/// <summary>
		/// Help file context
		/// </summary>
		public uint dwHelpContext;
		/// <summary>
		/// reserved argument
		/// </summary>
		public IntPtr pvReserved;
		/// <summary>
		/// IntPtr to deferred fill in function
		/// </summary>
		public IntPtr pfnDeferredFillIn;
		/// <summary>
		/// system error code, see GetLasterror, corresponds to SCODE on Win32
		/// </summary>
		public int scode;

        /// <summary>
        /// Goes through the implicit conversion, so it allocates the same three BSTRs.
        /// </summary>
        public EXCEPINFO(System.Runtime.InteropServices.EXCEPINFO SystemExcp)
        {
            this = (EXCEPINFO)SystemExcp;
        }

        public static implicit operator EXCEPINFO(System.Runtime.InteropServices.EXCEPINFO SystemExcp)
        {
            EXCEPINFO nativeExcp = new EXCEPINFO();
            // Casting reinterprets the short bits as ushort, so -1 becomes 65535.
            nativeExcp.wCode = (ushort)SystemExcp.wCode;
            nativeExcp.wReserved = (ushort)SystemExcp.wReserved;
            // Each string becomes a separately owned BSTR.
            nativeExcp.bstrSource = Apex.CF.Replacements.Runtime.InteropServices.Marshal.StringToBSTR(SystemExcp.bstrSource);
            nativeExcp.bstrDescription = Apex.CF.Replacements.Runtime.InteropServices.Marshal.StringToBSTR(SystemExcp.bstrDescription);
            nativeExcp.bstrHelpFile = Apex.CF.Replacements.Runtime.InteropServices.Marshal.StringToBSTR(SystemExcp.bstrHelpFile);
            nativeExcp.dwHelpContext = (uint)SystemExcp.dwHelpContext;
            nativeExcp.pvReserved = SystemExcp.pvReserved;
            nativeExcp.pfnDeferredFillIn = SystemExcp.pfnDeferredFillIn;
            // The framework struct's scode is not read; the converted value always starts with
            // scode 0.
            nativeExcp.scode = 0;
            return nativeExcp;
        }

        public static implicit operator System.Runtime.InteropServices.EXCEPINFO(EXCEPINFO NativeExcp)
        {
            System.Runtime.InteropServices.EXCEPINFO systemExcp = new System.Runtime.InteropServices.EXCEPINFO();
            // A ushort code above 32767 becomes negative as a short, for example 0x8000 becomes
            // -32768, with the bits kept.
            systemExcp.wCode = (short)NativeExcp.wCode;
            systemExcp.wReserved = (short)NativeExcp.wReserved;
            // The native BSTRs stay allocated after this conversion, and scode is not carried into
            // the result.
            systemExcp.bstrSource = Apex.CF.Replacements.Runtime.InteropServices.Marshal.PtrToStringBSTR(NativeExcp.bstrSource);
            systemExcp.bstrDescription = Apex.CF.Replacements.Runtime.InteropServices.Marshal.PtrToStringBSTR(NativeExcp.bstrDescription);
            systemExcp.bstrHelpFile = Apex.CF.Replacements.Runtime.InteropServices.Marshal.PtrToStringBSTR(NativeExcp.bstrHelpFile);
            systemExcp.dwHelpContext = (int)NativeExcp.dwHelpContext;
            systemExcp.pvReserved = NativeExcp.pvReserved;
            systemExcp.pfnDeferredFillIn = NativeExcp.pfnDeferredFillIn;
            return systemExcp;
        }

        public void Dispose()
        {
            // Each pointer is freed only when it is non-zero and is then zeroed, so a second
            // Dispose on the same variable frees nothing; a copy of the struct taken earlier still
            // holds the old pointers.
            if (bstrSource != System.IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeBSTR(bstrSource);
                bstrSource = System.IntPtr.Zero;
            }
            if (bstrDescription != System.IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeBSTR(bstrDescription);
                bstrDescription = System.IntPtr.Zero;
            }
            if (bstrHelpFile != System.IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeBSTR(bstrHelpFile);
                bstrHelpFile = System.IntPtr.Zero;
            }
        }
	}
}
