/*
 * The calling half of DispatchImpl: IDispatch.Invoke over the COM helper, and the late-bound
 * method call and property assignment built on it. Arguments go to the object as a block of native
 * VARIANTs in reverse order, as IDispatch expects, and are cleared after the call.
 */
using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
	public partial class DispatchImpl
	{
		#region IDispatch methods
		public void Invoke(int dispIdMember, ref Guid riid, uint lcid, System.Runtime.InteropServices.INVOKEKIND wFlags, 
			ref System.Runtime.InteropServices.DISPPARAMS pDispParams, out object pVarResult, out System.Runtime.InteropServices.EXCEPINFO pExcepInfo, out uint puArgErr)
		{
			Native.DISPPARAMS DispParams = pDispParams;
			Native.VARIANT VarResult = new Native.VARIANT();
			Native.EXCEPINFO ExcepInfo = new Native.EXCEPINFO();
			puArgErr = 0;

			VariantHelper.InitializeVariant(ref VarResult);
			uint hresult = ax_IDispatch_Invoke(pDispatch, dispIdMember, ref riid, lcid, (UInt16)wFlags, ref DispParams, ref VarResult, ref ExcepInfo, ref puArgErr);

			// The strings are read out of the native exception info, which is then freed.
			pExcepInfo = ExcepInfo;
			ExcepInfo.Dispose();

			if ( hresult != 0 )
				throw new COMException(pExcepInfo.bstrDescription != null ? pExcepInfo.bstrDescription : "Exception in IDispatch.Invoke", (int)hresult);

			if ( VarResult.vt == VARTYPE.VT_DISPATCH || VarResult.vt == VARTYPE.VT_UNKNOWN )
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(new IntPtr(VarResult.Data));

			unsafe
			{
				pVarResult = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GetObjectsForNativeVariants(new IntPtr(&VarResult), 1)[0];
			}
			VarResult.Dispose();
		}
		#endregion

		/// <summary>
		/// Invoke a method of the COM object.
		/// </summary>
		/// <param name="dispIdMember">The dispId of the COM object's method.</param>
		/// <param name="args">The arguments of the method, in their declared order.</param>
		/// <returns>The method's return value.</returns>
		public object Invoke(Int32 dispIdMember, params object[] args)
		{
			return this.DispInvoke(dispIdMember, System.Runtime.InteropServices.INVOKEKIND.INVOKE_FUNC, args, false);
		}

		/// <summary>
		/// Invoke the IDispatch put property method.
		/// </summary>
		/// <param name="dispIdMember">The dispId of the COM object's property.</param>
		/// <param name="value">The new value of the property.</param>
		public void Prop_set(Int32 dispIdMember, object value)
		{
			this.DispInvoke(dispIdMember, System.Runtime.InteropServices.INVOKEKIND.INVOKE_PROPERTYPUT, new object[] { value }, true);
		}

		private object DispInvoke(Int32 dispIdMember, System.Runtime.InteropServices.INVOKEKIND wFlags, object[] args, bool PropertyPut)
		{
			System.Runtime.InteropServices.EXCEPINFO pexcepinfo;
			uint puArgErr;
			System.Runtime.InteropServices.DISPPARAMS pDispParams = new System.Runtime.InteropServices.DISPPARAMS();
			object pvarResult = null;
			Guid riid = Guid.Empty;
			int VariantSize;
			unsafe { VariantSize = sizeof(Native.VARIANT); }

			pDispParams.cArgs = args.Length;
			pDispParams.rgvarg = Apex.CF.Replacements.Runtime.InteropServices.Marshal.AllocCoTaskMem(VariantSize * Math.Max(args.Length, 1));
			for ( int i = 0; i < args.Length; i++ )
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.GetNativeVariantForObject(args[args.Length - 1 - i], new IntPtr(pDispParams.rgvarg.ToInt64() + i * VariantSize));

			// The value of a property put is the named argument DISPID_PROPERTYPUT.
			if ( PropertyPut )
			{
				pDispParams.cNamedArgs = 1;
				pDispParams.rgdispidNamedArgs = Apex.CF.Replacements.Runtime.InteropServices.Marshal.AllocCoTaskMem(4);
				unsafe { *(int*)pDispParams.rgdispidNamedArgs.ToPointer() = (int)DISPID.DISPID_PROPERTYPUT; }
			}

			try
			{
				this.Invoke(dispIdMember, ref riid, (uint)0, wFlags, ref pDispParams, out pvarResult, out pexcepinfo, out puArgErr);
			}
			finally
			{
				Native.DISPPARAMS Args = pDispParams;
				Args.Dispose();
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(pDispParams.rgvarg);
				if ( pDispParams.rgdispidNamedArgs != IntPtr.Zero )
					Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(pDispParams.rgdispidNamedArgs);
			}

			if ( puArgErr != 0 )
				throw new COMException("Exception info from Invoke.", new System.Exception(pexcepinfo.bstrDescription));

			return pvarResult;
		}
	}
}
