using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM
{
	public class ConnectionPointContainerImpl : UnknownImpl, IConnectionPointContainer
    {
        public static Guid IID_IConnectionPointContainer = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IConnectionPointContainer));
        
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPointContainer_EnumConnectionPoints(IntPtr pThis, out IntPtr ppEnum);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPointContainer_FindConnectionPoint(IntPtr pThis, ref Guid riid, out IntPtr ppCP);

        private IntPtr m_pConnectionPointContainer;

        /// <summary>
        /// This allows access to the COM objects IConnectionPointContainer interface. All methods will be called on this
        /// interface.
        /// </summary>
        protected IntPtr pConnectionPointContainer { get {return m_pConnectionPointContainer;} }

        #region Constructors
        /// <summary>
        /// Creates an instance of the COM class with the given class id. 
        /// </summary>
        /// <param name="ClsId">The class id of the COM class to create.</param>
        public ConnectionPointContainerImpl(Guid ClsId) : base(ClsId)
        {
            QueryInterface(ref IID_IConnectionPointContainer, out m_pConnectionPointContainer);
        }

        /// <summary>
        /// Creates a class from a IUnknownImpl. 
        /// </summary>
        /// <param name="UnknownObj">An IUnknownImpl object from which to create the class.</param>
        public ConnectionPointContainerImpl(UnknownImpl UnknownObj) : base(UnknownObj)
        {
            QueryInterface(ref IID_IConnectionPointContainer, out m_pConnectionPointContainer);
		}

		/// <summary>
		/// Creates a class from a ConnectionPointContainerImpl. 
		/// </summary>
		/// <param name="ConnectionPointContainerObj">A ConnectionPointContainerImpl object from which to create the class.</param>
		public ConnectionPointContainerImpl(ConnectionPointContainerImpl ConnectionPointContainerObj) : base(ConnectionPointContainerObj)
		{
			QueryInterface(ref IID_IConnectionPointContainer, out m_pConnectionPointContainer);
		}

		/// <summary>
        /// Creates a class from an IntPtr returned as an out from a native method. 
        /// </summary>
        /// <param name="pUnkObj">An IntPtr typically returned from a native COM method as an out param.</param>
        public ConnectionPointContainerImpl(IntPtr pUnkObj) : base(pUnkObj)
        {
            QueryInterface(ref IID_IConnectionPointContainer, out m_pConnectionPointContainer);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor for the class.
        /// </summary>
        ~ConnectionPointContainerImpl()
        {
            if (pConnectionPointContainer != IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(m_pConnectionPointContainer);
                m_pConnectionPointContainer = IntPtr.Zero;
            }
        }
        #endregion

        #region IConnectionPointContainer methods
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            IntPtr Ptr;
            
            uint hresult = ax_IConnectionPointContainer_EnumConnectionPoints(pConnectionPointContainer, out Ptr);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPointContainer.EnumConnectionPoints.", (int)hresult);

            ppEnum = (IEnumConnectionPoints)System.Runtime.InteropServices.Marshal.GetTypedObjectForIUnknown(Ptr, typeof(IEnumConnectionPoints));
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(Ptr);
        }

        public void FindConnectionPoint(ref Guid riid,  out IConnectionPoint ppCP)
        {
            IntPtr Ptr;
            
            uint hresult = ax_IConnectionPointContainer_FindConnectionPoint(pConnectionPointContainer, ref riid, out Ptr);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPointContainer.FindConnectionPoint.", (int)hresult);

            ppCP = new ConnectionPointImpl(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(Ptr);
        }
        #endregion
	}
}
