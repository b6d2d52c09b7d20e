/*
 * Wraps the OLE Automation variant functions so that a failing call raises a COMException instead
 * of returning a raw HRESULT. It also keeps a reference count in the library's Marshal replacement
 * in step with interface pointers held in variants. Clearing records a release before the native
 * clear drops the pointer. Copying and type changes record an added reference after the native
 * call succeeds, and only when the result holds an IDispatch or IUnknown. The BSTR allocation
 * functions are exposed as internal imports for the other marshalling code.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;
namespace Apex.CF.COM
{
	internal class VariantHelper
	{
		[DllImport("OLEAUT32.DLL")]
		private static extern void VariantInit(ref VARIANT pvarg);

		[DllImport("OLEAUT32.DLL")]
		private static extern uint VariantClear(ref VARIANT pvarg);

		[DllImport("OLEAUT32.DLL")]
		private static extern uint VariantCopy(ref VARIANT pvargDest, ref VARIANT pvargSrc);

		[DllImport("OLEAUT32.DLL")]
		private static extern uint VariantCopyInd(ref VARIANT pvarDest, ref VARIANT pvargSrc);

		[DllImport("OLEAUT32.DLL")]
		private static extern uint VariantChangeType(ref VARIANT pvargDest, ref VARIANT pvargSrc, VariantChangeFlags wFlags, VarEnum vt);

		[DllImport("OLEAUT32.DLL")]
		private static extern uint VariantChangeTypeEx(ref VARIANT pvargDest, ref VARIANT pvargSrc, uint lcid, VariantChangeFlags wFlags, VarEnum vt);

		[DllImport("OLEAUT32.DLL")]
		internal static extern IntPtr SysAllocString(IntPtr sz);

		[DllImport("OLEAUT32.DLL")]
		internal static extern uint SysReAllocString(IntPtr pbstr, IntPtr sz);

		[DllImport("OLEAUT32.DLL")]
		internal static extern IntPtr SysAllocStringLen(IntPtr pch, uint cch);

		[DllImport("OLEAUT32.DLL")]
		internal static extern uint SysReAllocStringLen(IntPtr pbstr, IntPtr pch, uint cch);

		[DllImport("OLEAUT32.DLL")]
		internal static extern void SysFreeString(IntPtr bstr);

		[DllImport("OLEAUT32.DLL")]
		internal static extern uint SysStringLen(IntPtr bstr);

		[DllImport("OLEAUT32.DLL")]
		internal static extern uint SysStringByteLen(IntPtr bstr);

		[DllImport("OLEAUT32.DLL")]
		internal static extern IntPtr SysAllocStringByteLen(IntPtr psz, uint len);

		/// <summary>
		/// The methods below pass only VARIANT_NOVALUEPROP, which stops an object variant from
		/// being coerced by reading its default value property.
		/// </summary>
		[Flags]
		private enum VariantChangeFlags:ushort
		{
			VARIANT_NOVALUEPROP     = 0x0001,
			VARIANT_ALPHABOOL       = 0x0002,
			VARIANT_NOUSEROVERRIDE  = 0x0004,
		}

		internal static void InitializeVariant(ref VARIANT pvarg)
		{
			VariantInit(ref pvarg);
		}

		internal static void ClearVariant(ref VARIANT pvarg)
		{
			// The release is recorded while vt still names the interface type, because
			// VariantClear resets the variant and leaves nothing to check afterwards; any non-zero
			// HRESULT is thrown, including success codes other than zero.
			if (pvarg.vt == VARTYPE.VT_DISPATCH ||
				pvarg.vt == VARTYPE.VT_UNKNOWN)
			{
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackReleaseReference((IntPtr)pvarg.Data);
			}

			uint hr = VariantClear (ref pvarg);

			if (hr != 0)
			{
				throw new COMException("Error in VariantClear.", (int)hr);
			}
		}

		/// <summary>
		/// A failed VariantCopy throws before any reference is recorded, so the tracked count rises
		/// only for a copy that exists.
		/// </summary>
		internal static void CopyVariant(ref VARIANT pvargDest, ref VARIANT pvargSrc)
		{
			uint hr = VariantCopy (ref pvargDest, ref pvargSrc);

			if (hr != 0)
			{
				throw new COMException("Error in VariantCopy.", (int)hr);
			}

			if (pvargDest.vt == VARTYPE.VT_DISPATCH ||
				pvargDest.vt == VARTYPE.VT_UNKNOWN)
			{
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference((IntPtr)pvargDest.Data);
			}
		}

		/// <summary>
		/// Works like CopyVariant, but a by-reference source is followed so the destination
		/// receives the value it points to, and the reference check runs on that resolved type.
		/// </summary>
		internal static void CopyVariantInd(ref VARIANT pvarDest, ref VARIANT pvargSrc)
		{
			uint hr = VariantCopyInd (ref pvarDest, ref pvargSrc);

			if (hr != 0)
			{
				throw new COMException("Error in VariantCopyInd.", (int)hr);
			}

			if (pvarDest.vt == VARTYPE.VT_DISPATCH ||
				pvarDest.vt == VARTYPE.VT_UNKNOWN)
			{
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference((IntPtr)pvarDest.Data);
			}
		}

		/// <summary>
		/// Converts with the default locale rules, while ChangeVariantTypeEx does the same under a
		/// locale id the caller gives; a conversion to VT_DISPATCH or VT_UNKNOWN records a new
		/// reference on the result.
		/// </summary>
		internal static void ChangeVariantType(ref VARIANT pvargDest, ref VARIANT pvargSrc, VarEnum vt)
		{
			uint hr = VariantChangeType (ref pvargDest, ref pvargSrc, VariantChangeFlags.VARIANT_NOVALUEPROP, vt);

			if (hr != 0)
			{
				throw new COMException("Error in VariantChangeType.", (int)hr);
			}

			if (pvargDest.vt == VARTYPE.VT_DISPATCH ||
				pvargDest.vt == VARTYPE.VT_UNKNOWN)
			{
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference((IntPtr)pvargDest.Data);
			}
		}
	
		internal static void ChangeVariantTypeEx(ref VARIANT pvargDest, ref VARIANT pvargSrc, uint lcid, VarEnum vt)
		{
			uint hr = VariantChangeTypeEx (ref pvargDest, ref pvargSrc, lcid, VariantChangeFlags.VARIANT_NOVALUEPROP, vt);

			if (hr != 0)
			{
				throw new COMException("Error in VariantChangeTypeEx.", (int)hr);
			}

			if (pvargDest.vt == VARTYPE.VT_DISPATCH ||
				pvargDest.vt == VARTYPE.VT_UNKNOWN)
			{
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference((IntPtr)pvargDest.Data);
			}
		}
	}
}
