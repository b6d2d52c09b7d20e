/*
 * Wraps a native ITypeComp interface so managed callers can bind names through it. The constructor
 * queries the wrapped object for ITypeComp and keeps that pointer until the finalizer releases it.
 * Bind and BindType pass the pointer to helper exports in COMHelper.dll. Each call copies the name
 * into task memory, frees the copy after the call, throws COMException for a nonzero result, and
 * wraps any returned interface pointer in a new TypeInfoImpl or TypeCompImpl.
 */
using System;
using System.Runtime.InteropServices;

using Apex.CF.COM.Native;
using Marshal = Apex.CF.Replacements.Runtime.InteropServices.Marshal;
using DESCKIND = Apex.CF.COM.Native.DESCKIND;
using BINDPTR = Apex.CF.COM.Native.BINDPTR;

namespace Apex.CF.COM
{
	public class TypeCompImpl : UnknownImpl, ITypeComp
	{
        /// <summary>
        /// Interface ID passed by ref to QueryInterface in the constructor; it is a public mutable
        /// static, so every instance shares the same value.
        /// </summary>
        public static Guid IID_ITypeComp = Marshal.GenerateGuidForType(typeof(ITypeComp));

        /// <summary>
        /// Each helper takes the raw ITypeComp pointer as its first argument and returns the
        /// HRESULT as an unsigned value.
        /// </summary>
        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeComp_Bind(
                            IntPtr pThis,
                            IntPtr szName,
                            uint lHashVal,
                            ushort wFlags,
                            out IntPtr ppTInfo,
                            out DESCKIND pDescKind,
                            out BINDPTR pBindPtr);

        [DllImport("COMHelper.dll")]
        private static extern uint ax_ITypeComp_BindType(
                            IntPtr pThis,
                            IntPtr szName,
                            uint lHashVal,
                            out IntPtr ppTInfo,
                            out IntPtr ppTComp);

        private IntPtr m_pTypeComp;
        protected IntPtr pTypeComp
        {
            get { return m_pTypeComp; }
        }

		public TypeCompImpl(IntPtr pUnkObj) :
            base(pUnkObj)
		{
            // Fills m_pTypeComp, which every later call passes as the native this pointer.
            QueryInterface(ref IID_ITypeComp, out m_pTypeComp);
		}

        ~TypeCompImpl()
        {
            // Releases the queried pointer once and zeroes the field, so it no longer refers to a
            // released interface.
            if (m_pTypeComp != IntPtr.Zero)
            {
                Marshal.Release(m_pTypeComp);
                m_pTypeComp = IntPtr.Zero;
            }
        }
		
		public void Bind(
            string szName,
            uint lHashVal,
            ushort wFlags,
            out ITypeInfo ppTInfo,
            out DESCKIND pDescKind,
            out BINDPTR pBindPtr)
		{
            IntPtr szName_native = Marshal.StringToCoTaskMemUni(szName);
            IntPtr pTInfo_native;

			uint hresult = ax_ITypeComp_Bind(
                pTypeComp, 
                szName_native,
                lHashVal,
                wFlags,
                out pTInfo_native,
                out pDescKind,
                out pBindPtr);

            // The name copy is freed before the result is checked, so it is released on the
            // failure path as well.
            Marshal.FreeCoTaskMem(szName_native);

            // Any nonzero HRESULT becomes a COMException carrying that code.
            if (hresult != 0)
                throw new COMException("Exception in ITypeComp.Bind", (int)hresult);

            // A null native pointer leaves ppTInfo null. Otherwise the wrapper is built before the
            // returned reference is released, because releasing first could free the object before
            // the wrapper queries it.
            ppTInfo = null;
            if (pTInfo_native != IntPtr.Zero)
            {
                ppTInfo = new TypeInfoImpl(pTInfo_native);
                Marshal.trackAddReference(pTInfo_native);
                Marshal.Release(pTInfo_native);
            }
		}
		
		public void BindType(
            string szName,
            uint lHashVal,
            out ITypeInfo ppTInfo,
            out ITypeComp ppTComp)
		{
            IntPtr szName_native = Marshal.StringToCoTaskMemUni(szName);
            IntPtr pTInfo_native;
            IntPtr pTComp_native;

			uint hresult = ax_ITypeComp_BindType(
                pTypeComp, 
                szName_native,
                lHashVal,
                out pTInfo_native,
                out pTComp_native);

            Marshal.FreeCoTaskMem(szName_native);

            if (hresult != 0)
                throw new COMException("Exception in ITypeComp.BindType", (int)hresult);

            ppTInfo = null;
            if (pTInfo_native != IntPtr.Zero)
            {
                ppTInfo = new TypeInfoImpl(pTInfo_native);
                Marshal.trackAddReference(pTInfo_native);
                Marshal.Release(pTInfo_native);
            }

            // The type-comp result follows the same wrap-then-release order and yields either a
            // nested TypeCompImpl or null.
            ppTComp = null;
            if (pTComp_native != IntPtr.Zero)
            {
                ppTComp = new TypeCompImpl(pTComp_native);
                Marshal.trackAddReference(pTComp_native);
                Marshal.Release(pTComp_native);
            }
        }
	}
}
