using System;
using System.Collections;
using System.Runtime.InteropServices;
using Apex.CF.COM.Native;

namespace Apex.CF.COM
{
    public class EnumVARIANTImpl : UnknownImpl, IEnumVARIANT, IEnumerator
    {
        public Guid IID_IEnumVARIANT = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IEnumVARIANT));

        [DllImport("COMHelper.dll")]
        private static extern uint ax_IEnumVARIANT_Next(IntPtr pThis, uint celt, IntPtr rgVar, out uint pCeltFetched);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IEnumVARIANT_Skip(IntPtr pThis, uint celt);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IEnumVARIANT_Clone(IntPtr pThis, out IntPtr ppEnum);
        [DllImport("COMHelper.dll")]
        private static extern uint ax_IEnumVARIANT_Reset(IntPtr pThis);
        
        private IntPtr m_pEnumVARIANT;
        private object m_Current;
        private bool End;

        /// <summary>
        /// This allows access to the COM objects IEnumVARIANT interface. All methods will be called on this
        /// interface.
        /// </summary>
        protected IntPtr pEnumVARIANT { get {return m_pEnumVARIANT;} }

        #region Constructors
        /// <summary>
        /// Creates a class from a UnknownImpl. 
        /// </summary>
        /// <param name="UnknownObj">An IUnknownImpl object from which to create the class.</param>
        public EnumVARIANTImpl(UnknownImpl UnknownObj) : base(UnknownObj)
        {
            QueryInterface(ref IID_IEnumVARIANT, out this.m_pEnumVARIANT);

            /* 
             * From COM Interop - .NET Style
             * The current position of an enumerator is just before the first element, so the first action 
             * you must perform after creating a ForEach.Enumerator object or calling the Reset method is to call 
             * the MoveNext method to move the enumerator to the first element of the collection.
             */

            m_Current = null;
            End = false;
        }

        /// <summary>
        /// Creates a class from an IntPtr returned as an out from a native method. 
        /// </summary>
        /// <param name="pUnkObj">An IntPtr typically returned from a native COM method as an out param.</param>
        public EnumVARIANTImpl(IntPtr pUnkObj) : base(pUnkObj)
        {
            QueryInterface(ref IID_IEnumVARIANT, out m_pEnumVARIANT);

            /* 
             * From COM Interop - .NET Style
             * The current position of an enumerator is just before the first element, so the first action 
             * you must perform after creating a ForEach.Enumerator object or calling the Reset method is to call 
             * the MoveNext method to move the enumerator to the first element of the collection.
             */

            m_Current = null;
            End = false;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor for the class.
        /// </summary>
        ~EnumVARIANTImpl()
        {
            if (pEnumVARIANT != IntPtr.Zero)
            {
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(m_pEnumVARIANT);
                m_pEnumVARIANT = IntPtr.Zero;
            }
        }
        #endregion

        #region IEnumVARIANT methods
        unsafe void IEnumVARIANT.Next(uint celt, out object[] rgVar, out uint pCeltFetched)
        {
            Native.VARIANT[] VariantArray = new Native.VARIANT[celt];
            VariantArray.Initialize();

            fixed (VARIANT* VArray = &VariantArray[0])
            {
                IntPtr User_VArray = new IntPtr(VArray);

                uint hresult = ax_IEnumVARIANT_Next(pEnumVARIANT, celt, User_VArray, out pCeltFetched);
                
				// If the number of elements returned is 0, nothing was fetched
                if ( hresult != 0 )
                {
                    // If hresult is S_FALSE (1) and nothing was fetched, the end of the enumeration
                    // was reached, so don't throw an exception.
                    // All other error cases, throw an exception.
                    if ( !( hresult == 1 && pCeltFetched == 0 ) )
                        throw new COMException("Exception in IEnumVARIANT.Next", (int)hresult);
                }
                rgVar = Apex.CF.Replacements.Runtime.InteropServices.Marshal.GetObjectsForNativeVariants(User_VArray, (int)celt);
            }

            foreach ( VARIANT tempVariant in VariantArray )
            {
                if ( tempVariant.vt == Native.VARTYPE.VT_DISPATCH || tempVariant.vt == Native.VARTYPE.VT_UNKNOWN )
                {
                    Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(new IntPtr(tempVariant.Data));
                }
                tempVariant.Dispose();
            }
		}

        void IEnumVARIANT.Skip(uint celt)
        {
            uint hresult = ax_IEnumVARIANT_Skip(pEnumVARIANT, celt);

            if ( hresult != 0 )
                throw new COMException("Exception in IEnumVARIANT.Skip", (int)hresult);
        }

        void IEnumVARIANT.Clone(out IEnumVARIANT ppEnum)
        {
            IntPtr ptr;
            
            uint hresult = ax_IEnumVARIANT_Clone(pEnumVARIANT, out ptr);
            
            if ( hresult != 0 )
                throw new COMException("Exception in IEnumVARIANT.Clone", (int)hresult);

            ppEnum = new EnumVARIANTImpl(ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.trackAddReference(ptr);
            Apex.CF.Replacements.Runtime.InteropServices.Marshal.Release(ptr);
        }
        #endregion

        #region IEnumerator methods
        public object Current
        {
            get
            {
                if (End)
                    throw new Exception("Passed the end of the collection.");

                return m_Current;
            }
        }

        public bool MoveNext()
        {
            object[] Objects;
            uint pCeltFetched;
            
            ((IEnumVARIANT)this).Next(1,out Objects, out pCeltFetched);
            
            if (pCeltFetched == 0)
            {
                End = true;
                m_Current = null;
                return false;
            }
            
            m_Current = Objects[0];
            return true;
        }

        public void Reset()
        {
            m_Current = null;
            End = false;
            
            uint hresult = ax_IEnumVARIANT_Reset(pEnumVARIANT);

            if ( hresult != 0 )
                throw new COMException("Exception in IEnumVARIANT.Reset", (int)hresult);
        }
        #endregion
    }
}
