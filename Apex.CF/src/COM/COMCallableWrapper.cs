/*
 * Exposes a managed object to native COM callers through a bridge object created in COMHelper.DLL.
 * Each constructor registers a named window message, creates the bridge for one or more dispatch
 * interface IDs, then hands the bridge this message window's handle and that message. Invoke
 * resolves a DISPID by scanning the wrapped type's methods for a matching DispIdAttribute. It then
 * calls the method with arguments converted from the native VARIANT array and writes each argument
 * back into that array. The finalizer destroys the bridge.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace Apex.CF.COM
{
	public class COMCallableWrapper : MessageWindow
	{
		/// <summary>
		/// RegisterWindowMessage returns the same id for the same string across the system, so both
		/// sides can agree on the message.
		/// </summary>
		private const string m_InvokeMessage= "ax_Invoke";
		private object m_WrappedObject;
		private Type m_WrappedType;
		/// <summary>
		/// Filled by ax_CF_CCWBridge_Create and handed out through MarshalObjRef.
		/// </summary>
		private IntPtr m_pCF_CCWBridge;
		private uint m_InvokeMsg;

		public IntPtr MarshalObjRef 
		{
			get {return m_pCF_CCWBridge;}
		}

		[ DllImport("CoreDll.dll") ]  
		private static extern uint RegisterWindowMessage(char[] lpString);  
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_Create(ref IntPtr ppCF_CCWBridge, ref Guid riid, int IIDCount);
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_Create(ref IntPtr ppCF_CCWBridge, Guid[] riid, int IIDCount);
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_Destroy(IntPtr pCF_CCWBridge);
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_SetMessageWindow(IntPtr pThis, IntPtr MessageWindow, uint InvokeMessage);
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_GetInvokeInfo(IntPtr pThis, out Int32 dispidMember, out Guid riid, out uint lcid, out UInt16 wFlags, out Native.DISPPARAMS pdispparams);
		[DllImport("COMHelper.DLL")]
		private static extern uint ax_CF_CCWBridge_SetReturnInfo(IntPtr pThis, ref Native.DISPPARAMS pdispparams, ref Native.VARIANT pvarResult, ref Native.EXCEPINFO pexcepinfo, ref uint puArgErr);

		public COMCallableWrapper(object WrappedObject, Type WrappedType, Guid DispInterfaceId)
		{
			m_WrappedType = WrappedType;
			m_WrappedObject = WrappedObject;
			m_InvokeMsg = RegisterWindowMessage(m_InvokeMessage.ToCharArray());
            
			// Passing the single GUID by ref with a count of 1 lets the native side read it as a
			// one-element array.
			uint rc = ax_CF_CCWBridge_Create(ref m_pCF_CCWBridge, ref DispInterfaceId, 1);
			if ( rc != 0 )
				throw new COMException("Error in ax_CF_CCWBridge_Create.", (int)rc);

			// Must follow creation because it needs the bridge pointer; Hwnd is this
			// MessageWindow's handle.
			rc = ax_CF_CCWBridge_SetMessageWindow(m_pCF_CCWBridge, this.Hwnd, m_InvokeMsg);
			if ( rc != 0 )
				throw new COMException("Error in ax_CF_CCWBridge_SetMessageWindow.", (int)rc);
		}

		public COMCallableWrapper(object WrappedObject, Type WrappedType, Guid[] DispInterfaceId)
		{
			m_WrappedType = WrappedType;
			m_InvokeMsg = RegisterWindowMessage(m_InvokeMessage.ToCharArray());
			m_WrappedObject = WrappedObject;
            
			uint rc = ax_CF_CCWBridge_Create(ref m_pCF_CCWBridge, DispInterfaceId, DispInterfaceId.Length);
			if ( rc != 0 )
				throw new COMException("Error in ax_CF_CCWBridge_Create.", (int)rc);

			rc = ax_CF_CCWBridge_SetMessageWindow(m_pCF_CCWBridge, this.Hwnd, m_InvokeMsg);
			if ( rc != 0 )
				throw new COMException("Error in ax_CF_CCWBridge_SetMessageWindow.", (int)rc);
		}

		/// <summary>
		/// No other member calls ax_CF_CCWBridge_Destroy, so the bridge lives until this object is
		/// finalized.
		/// </summary>
		~COMCallableWrapper()
		{
			ax_CF_CCWBridge_Destroy(m_pCF_CCWBridge);
		}

		protected uint Invoke(Int32 dispIdMember, ref Guid riid, uint lcid, System.Runtime.InteropServices.INVOKEKIND wFlags, 
			ref System.Runtime.InteropServices.DISPPARAMS pDispParams, out object pvarResult, out System.Runtime.InteropServices.EXCEPINFO pexcepinfo, out uint puArgErr)
		{
			pvarResult = null;
			pexcepinfo = new System.Runtime.InteropServices.EXCEPINFO();
			puArgErr = 0;

			// On a normal return, rc is always overwritten: with S_OK after a successful call, or
			// with DISP_E_MEMBERNOTFOUND when no method matches.
			uint rc = 1;
			Type t = m_WrappedType;

			MethodInfo MI = null;
			MethodInfo[] MIs = t.GetMethods();
			for (int i=0; i< MIs.Length; i++ )
			{
				Object[] DispAttr = MIs[i].GetCustomAttributes(typeof(DispIdAttribute), true);
				if ( DispAttr.Length > 0 && ((DispIdAttribute)DispAttr[0]).Value == dispIdMember )
				{
					MI = MIs[i];
					// Forces the loop to end at the first match, so if two methods share a DispId,
					// the first one GetMethods returns wins.
					i = MIs.Length;
				}
			}

			if ( MI != null )
			{
				Object[] args = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GetObjectsForNativeVariants(pDispParams.rgvarg, pDispParams.cArgs);

				try
				{
					// The method's return value is not kept, so pvarResult stays null.
					MI.Invoke(m_WrappedObject, args);
					rc = (uint)Native.HRESULT.S_OK;
				}
				catch ( Exception e )
				{
					throw e;
				}

				unsafe
				{
					// Each managed argument is converted back into its own native slot, so changes
					// the method made to the args array reach the caller's DISPPARAMS.
					for ( int i = 0; i < args.Length; i++ )
					{
						// Get a pointer to the native variant.
						Native.VARIANT* ParamPtr = (Native.VARIANT*)pDispParams.rgvarg.ToPointer();
						Native.VARIANT* Param = ParamPtr + i;
						
						// Addref the DISPATCH and UNKNOWN native types
						if ( (*Param).vt == Native.VARTYPE.VT_DISPATCH || (*Param).vt == Native.VARTYPE.VT_UNKNOWN )
						{
							// Tracks a reference on the interface pointer the slot holds before it
							// is overwritten.
							Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(new IntPtr((*Param).Data));
						}

						// Convert the object to a native variant.
						IntPtr pVariant = new IntPtr((void*)Param);
						Apex.CF.Replacements.Runtime.InteropServices.Marshal.GetNativeVariantForObject(args[i], pVariant);

						// Release the DISPATCH and UNKNOWN native types
						if ( (*Param).vt == Native.VARTYPE.VT_DISPATCH || (*Param).vt == Native.VARTYPE.VT_UNKNOWN )
						{
							// This runs after conversion, so it acts on the pointer the slot now
							// holds, which may differ from the one tracked above.
							Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackReleaseReference(new IntPtr((*Param).Data));
						}
					}
				}
			}
			else
			{
				rc = (uint)Native.HRESULT.DISP_E_MEMBERNOTFOUND;
			}

			return rc;
		}

	}
}
