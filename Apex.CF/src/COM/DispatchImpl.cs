using System;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
	public partial class DispatchImpl : UnknownImpl, IDispatch
    {
        public static Guid IID_IDispatch = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IDispatch));

        [DllImport("COMHelper.DLL")]
        private static extern uint ax_IDispatch_GetTypeInfoCount(IntPtr pThis, out uint pctinfo);
        [DllImport("COMHelper.DLL")]
        private static extern uint ax_IDispatch_GetTypeInfo(IntPtr pThis, uint iTInfo, uint lcid, out IntPtr ppTInfo);
        [DllImport("COMHelper.DLL")]
        private static extern uint ax_IDispatch_GetIDsOfNames(IntPtr pThis, ref Guid riid, IntPtr rgszNames, uint cNames, uint lcid, IntPtr rgDispId);
        [DllImport("COMHelper.DLL")]
        private static extern uint ax_IDispatch_Invoke(IntPtr pThis, Int32 dispIdMember, ref Guid riid, uint lcid, UInt16 wFlags, ref Native.DISPPARAMS pDispParams, ref Native.VARIANT pVarResult, ref Native.EXCEPINFO pExcepInfo, ref uint puArgError);

        private IntPtr m_pDispatch = IntPtr.Zero;

        /// <summary>
        /// This allows access to the COM objects IDispatch interface. All methods will be called on this
        /// interface.
        /// </summary>
        protected IntPtr pDispatch { get {return m_pDispatch;} }

        #region Constructors
        /// <summary>
        /// Creates an instance of the COM class with the given class id. 
        /// </summary>
        /// <param name="ClsId">The class id of the COM class to create.</param>
        public DispatchImpl(Guid ClsId) : base(ClsId)
        {
            QueryInterface(ref IID_IDispatch, out m_pDispatch);
        }

        /// <summary>
        /// Creates a class from a IUnknownImpl. 
        /// </summary>
        /// <param name="UnknownObj">An IUnknownImpl object from which to create the class.</param>
        public DispatchImpl(UnknownImpl UnknownObj) : base(UnknownObj)
        {
            QueryInterface(ref IID_IDispatch, out this.m_pDispatch);
        }

        /// <summary>
        /// Creates a class from a IDispatchImpl. 
        /// </summary>
        /// <param name="DispObj">An IDispatchImpl object from which to create the class.</param>
        public DispatchImpl(DispatchImpl DispObj) : base(DispObj)
        {
            QueryInterface(ref IID_IDispatch, out this.m_pDispatch);
        }

        /// <summary>
        /// Creates a class from an IntPtr returned as an out from a native method. 
        /// </summary>
        /// <param name="pUnkObj">An IntPtr typically returned from a native COM method as an out param.</param>
        public DispatchImpl(IntPtr pUnkObj) : base(pUnkObj)
        {
            QueryInterface(ref IID_IDispatch, out m_pDispatch);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor for the class.
        /// </summary>
        ~DispatchImpl()
        {
            if (pDispatch != IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(m_pDispatch);
                m_pDispatch = IntPtr.Zero;
            }
        }
        #endregion

        #region IDispatch methods
        public void GetTypeInfoCount(out uint pctinfo)
        { 
			uint hresult = ax_IDispatch_GetTypeInfoCount(pDispatch, out pctinfo);
			if ( hresult != 0 )
				throw new COMException("Exception in IDispatch.GetTypeInfoCount", (int)hresult);
        }

        public void GetTypeInfo(uint iTInfo, uint lcid, out ITypeInfo ppTInfo)
        {
			IntPtr ptr;
			uint hresult = ax_IDispatch_GetTypeInfo(pDispatch, iTInfo, lcid, out ptr);
			if ( hresult != 0 )
				throw new COMException("Exception in IDispatch.GetTypeInfo", (int)hresult);

			ppTInfo = new TypeInfoImpl(ptr);
			Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(ptr);
			Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(ptr);
		}

        public void GetIDsOfNames(ref Guid riid, string[] rgszNames, uint cNames, uint lcid, out Int32[] rgDispId)
        {
			unsafe 
			{                       
				IntPtr NamesArray = Apex.CF.Replacements.Runtime.InteropServices.Marshal.AllocCoTaskMem(sizeof(IntPtr) * rgszNames.Length);
				int* Names = (int*) NamesArray.ToPointer();

				for ( int i = 0; i < rgszNames.Length; i++ )
					Names[i] = Apex.CF.Replacements.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(rgszNames[i]).ToInt32();

				IntPtr DispIdArray = Apex.CF.Replacements.Runtime.InteropServices.Marshal.AllocCoTaskMem(4 * rgszNames.Length);
				uint hresult = ax_IDispatch_GetIDsOfNames(pDispatch, ref riid, NamesArray, cNames, lcid, DispIdArray);

				if ( hresult != 0 )
				{
					Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(DispIdArray);
					
					for ( int i = 0; i < rgszNames.Length; i++ )
						Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(new IntPtr(Names[i]));
					
					Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(NamesArray);

					throw new COMException("Exception in IDispatch.GetIDsOfNames", (int)hresult);
				}

				rgDispId = new Int32[rgszNames.Length];
				Apex.CF.Replacements.Runtime.InteropServices.Marshal.Copy(DispIdArray, rgDispId, 0, rgszNames.Length);

				Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(DispIdArray);
			
				for ( int i = 0; i < rgszNames.Length; i++ )
					Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(new IntPtr(Names[i]));

				Apex.CF.Replacements.Runtime.InteropServices.Marshal.FreeCoTaskMem(NamesArray);
			}
		}

		#endregion

		/// <summary>
		/// Invoke the IDispatch get property method.
		/// </summary>
		/// <param name="dispIdMember">The dispId of the COM object's property.</param>
		/// <returns>The value of the property.</returns>
		public object Prop_get(Int32 dispIdMember)
		{
			System.Runtime.InteropServices.EXCEPINFO pexcepinfo;
			uint puArgErr;
			System.Runtime.InteropServices.DISPPARAMS pDispParams = new System.Runtime.InteropServices.DISPPARAMS();

			object pvarResult = null;

			Guid riid = Guid.Empty;

			this.Invoke(dispIdMember, ref riid, (uint)0, System.Runtime.InteropServices.INVOKEKIND.INVOKE_PROPERTYGET, 
				ref pDispParams, out pvarResult, out pexcepinfo, out puArgErr);
				
			if ( puArgErr != 0 )
				throw new COMException("Exception info from Prop_get.", new System.Exception(pexcepinfo.bstrDescription));

			return pvarResult;
		}
	}
}
