/*
 * Mirrors the framework's DISPPARAMS with unsigned counts so it can be passed to native IDispatch
 * calls, and converts both ways by copying the two pointers and casting the counts; no argument
 * memory is allocated or copied by a conversion.
 */
using System;

namespace Apex.CF.COM.Native
{
	/// <summary>
	/// CF friendly DISPPARAMS
	/// </summary>
	public struct DISPPARAMS : IDisposable
	{
		/// <summary>
		/// pointer to the array of VARIANT arguments
		/// </summary>
		public IntPtr rgvarg;
		/// <summary>
		/// pointer to the array of DISPIDs of named arguments
		/// </summary>
		public IntPtr rgdispidNamedArgs;
		/// <summary>
		/// number of arguments
		/// </summary>
		public uint cArgs;
		/// <summary>
		/// number of named arguments
		/// </summary>
		public uint cNamedArgs;

		/// <summary>
		/// Delegates to the implicit conversion below by assigning the whole struct.
		/// </summary>
		public DISPPARAMS (System.Runtime.InteropServices.DISPPARAMS SystemDisp)
		{
			this = (DISPPARAMS)SystemDisp;
		}

		public static implicit operator DISPPARAMS (System.Runtime.InteropServices.DISPPARAMS SystemDisp)
		{
			DISPPARAMS nativeDisp = new DISPPARAMS();
			nativeDisp.rgvarg = SystemDisp.rgvarg;
			nativeDisp.rgdispidNamedArgs = SystemDisp.rgdispidNamedArgs;
			nativeDisp.cArgs = (uint)SystemDisp.cArgs;
			nativeDisp.cNamedArgs = (uint)SystemDisp.cNamedArgs;			
			return nativeDisp;
		}

		public static implicit operator System.Runtime.InteropServices.DISPPARAMS (DISPPARAMS NativeDisp)
		{
			System.Runtime.InteropServices.DISPPARAMS systemDisp = new System.Runtime.InteropServices.DISPPARAMS();
			systemDisp.rgvarg = NativeDisp.rgvarg;
			systemDisp.rgdispidNamedArgs = NativeDisp.rgdispidNamedArgs;
			systemDisp.cArgs = (int)NativeDisp.cArgs;
			systemDisp.cNamedArgs = (int)NativeDisp.cNamedArgs;
			return systemDisp;
		}

		/// <summary>
		/// Clears (releases underlying resources) all VARIANT parameters. (should only be called when disp params are being used in a callback).
		/// </summary>
		unsafe public void Dispose()
		{
			// Treats rgvarg as a block of cArgs VARIANTs and disposes each one, which clears it
			// through VariantHelper; rgvarg must be valid for at least cArgs entries, and with
			// zero arguments nothing is touched.
			VARIANT* args = (VARIANT*)(rgvarg.ToPointer());
			for( int i = 0; i < cArgs; i++ )
			{
				args[i].Dispose();
			}
		}
	
	}
}
