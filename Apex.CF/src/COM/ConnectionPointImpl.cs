using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM
{
	public class ConnectionPointImpl : UnknownImpl, IConnectionPoint
	{
		public Guid IID_IConnectionPoint = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IConnectionPoint));
        
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPoint_GetConnectionInterface(IntPtr pThis, out Guid pIID);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPoint_GetConnectionPointContainer(IntPtr pThis, out IntPtr ppCPC);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPoint_Advise(IntPtr pThis, IntPtr pUnkSink, out uint pdwCookie);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPoint_Unadvise(IntPtr pThis, uint dwCookie);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IConnectionPoint_EnumConnections(IntPtr pThis, out IntPtr ppEnum);

        private IntPtr m_pConnectionPoint;

        /// <summary>
        /// This allows access to the COM objects IConnectionPoint interface. All methods will be called on this
        /// interface.
        /// </summary>
        protected IntPtr pConnectionPoint { get {return m_pConnectionPoint;} }

        #region Constructors
        /// <summary>
        /// Creates an instance of the COM class with the given class id. 
        /// </summary>
        /// <param name="ClsId">The class id of the COM class to create.</param>
        public ConnectionPointImpl(Guid ClsId) : base(ClsId)
        {
            QueryInterface(ref IID_IConnectionPoint, out m_pConnectionPoint);
        }

        /// <summary>
        /// Creates a class from a IUnknownImpl. 
        /// </summary>
        /// <param name="UnknownObj">An IUnknownImpl object from which to create the class.</param>
        public ConnectionPointImpl(UnknownImpl UnknownObj) : base(UnknownObj)
        {
            QueryInterface(ref IID_IConnectionPoint, out m_pConnectionPoint);
        }

		/// <summary>
		/// Creates a class from a ConnectionPointImpl. 
		/// </summary>
		/// <param name="ConnectionPointObj">A ConnectionPointImpl object from which to create the class.</param>
		public ConnectionPointImpl(ConnectionPointImpl ConnectionPointObj) : base(ConnectionPointObj)
		{
			QueryInterface(ref IID_IConnectionPoint, out m_pConnectionPoint);
		}

		/// <summary>
        /// Creates a class from an IntPtr returned as an out from a native method. 
        /// </summary>
        /// <param name="pUnkObj">An IntPtr typically returned from a native COM method as an out param.</param>
        public ConnectionPointImpl(IntPtr pUnkObj) : base(pUnkObj)
        {
            QueryInterface(ref IID_IConnectionPoint, out m_pConnectionPoint);
        }
        #endregion
        
		#region Destructor
        /// <summary>
        /// Destructor for the class.
        /// </summary>
        ~ConnectionPointImpl()
        {
            if (pConnectionPoint != IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(m_pConnectionPoint);
                m_pConnectionPoint = IntPtr.Zero;
            }
        }
        #endregion
        
		#region IConnectionPoint methods
        public void GetConnectionInterface(out Guid pIID)
        {
            uint hresult = ax_IConnectionPoint_GetConnectionInterface(pConnectionPoint, out pIID); 

            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPoint.GetConnectionInterface.", (int)hresult);
        }
        
        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            IntPtr Ptr = IntPtr.Zero;

            uint hresult = ax_IConnectionPoint_GetConnectionPointContainer(pConnectionPoint, out Ptr);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPoint.GetConnectionPointContainer.", (int)hresult);

            ppCPC = new ConnectionPointContainerImpl(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(Ptr);
        }
        
        public void Advise(IntPtr pUnkSink, out uint pdwCookie)
        {
            uint hresult = ax_IConnectionPoint_Advise(pConnectionPoint, pUnkSink, out pdwCookie);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPoint.Advise.", (int)hresult);
        }
        
        public void Unadvise(uint dwCookie)
        {
            uint hresult = ax_IConnectionPoint_Unadvise(pConnectionPoint, dwCookie);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPoint.Unadvise.", (int)hresult);
        }
        
        public void EnumConnections(out IEnumConnections ppEnum)
        {
            IntPtr Ptr = IntPtr.Zero;

            uint hresult = ax_IConnectionPoint_EnumConnections(pConnectionPoint, out Ptr);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IConnectionPoint.EnumConnections.", (int)hresult);

            ppEnum = (IEnumConnections)System.Runtime.InteropServices.Marshal.GetTypedObjectForIUnknown(Ptr, typeof(IEnumConnections));
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(Ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(Ptr);
        }
        #endregion
	}
}
