using System;
using System.Runtime.InteropServices;
using System.Runtime;

namespace Apex.CF.COM
{
	public class UnknownImpl : IUnknown
    {
        public static Guid IID_IUnknown = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IUnknown));

        private IntPtr m_pUnknown = IntPtr.Zero;
        protected IntPtr pUnknown { get {return m_pUnknown;} }

        #region Constructors
        /// <summary>
        /// Creates an instance of the COM class with the given class id. 
        /// </summary>
        /// <param name="ClsId">The class id of the COM class to create.</param>
        protected UnknownImpl(Guid ClsId)
        {
            COMHelper.InitializeCOM();
			COMHelper.CreateCOMInstance(ref ClsId, ref UnknownImpl.IID_IUnknown, out m_pUnknown);
        }

        /// <summary>
        /// Creates a class from a IUnknownImpl. 
        /// </summary>
        /// <param name="UnknownObj">An IUnknownImpl object from which to create the class.</param>
        public UnknownImpl(UnknownImpl UnknownObj)
        {
			COMHelper.InitializeCOM();
			Apex.CF.Replacements.Runtime.InteropServices.Marshal.QueryInterface(UnknownObj.pUnknown, ref UnknownImpl.IID_IUnknown, out this.m_pUnknown);
		}

        /// <summary>
        /// Creates a class from an IntPtr returned as an out from a native method. 
        /// </summary>
        /// <param name="pUnkObj">An IntPtr typically returned from a native COM method as an out param.</param>
        public UnknownImpl(IntPtr pUnkObj)
        {
            COMHelper.InitializeCOM();
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.QueryInterface(pUnkObj, ref UnknownImpl.IID_IUnknown, out this.m_pUnknown);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor for the class.
        /// </summary>
        ~UnknownImpl()
        {
            if ( pUnknown != IntPtr.Zero )
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(m_pUnknown);
                m_pUnknown = IntPtr.Zero;
                COMHelper.UninitializeCOM();
            }
        }
        #endregion

        #region IUnknown methods
        public int AddRef()
        {
            return Apex.CF.Replacements.Runtime.InteropServices.Marshal.AddRef(pUnknown);
        }
        
        public int Release()
        {
            return Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(pUnknown);
        }

        public void QueryInterface(ref Guid iid,  out IntPtr ppv)
        {
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.QueryInterface(pUnknown, ref iid, out ppv);
        }
        #endregion
	}
}
