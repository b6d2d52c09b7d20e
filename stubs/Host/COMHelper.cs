// Stand-in for the Pocket PC host: COMHelper.dll, which calls a method of a COM interface for the
// program (ax_<interface>_<method>(pThis, arguments...)). Here it answers for the objects of this
// runtime (Ole.cs, ComStores.cs): IDispatch, IEnumVARIANT and the type attributes of ITypeInfo.
using System;
using System.Runtime.InteropServices;
using TYPEATTR = System.Runtime.InteropServices.ComTypes.TYPEATTR;
using TYPEKIND = System.Runtime.InteropServices.ComTypes.TYPEKIND;

namespace PlusDraw.Host
{
	public static class COMHelper
	{
		const int DISPATCH_METHOD = 1, DISPATCH_PROPERTYGET = 2, E_FAIL = unchecked((int)0x80004005),
			DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003), DISP_E_EXCEPTION = unchecked((int)0x80020009);

		public static int ax_IDispatch_GetTypeInfoCount(IntPtr pThis, IntPtr pctinfo)
		{
			Marshal.WriteInt32(pctinfo, 1);
			return 0;
		}

		// The type information of an object describes its class (see ax_ITypeInfo_GetTypeAttr).
		public static int ax_IDispatch_GetTypeInfo(IntPtr pThis, int iTInfo, int lcid, IntPtr ppTInfo)
		{
			Marshal.WriteIntPtr(ppTInfo, Ole32.Ref(new ComObject(Ole32.IID_ITypeInfo, Ole32.Find(pThis).Class)));
			return 0;
		}

		// The arguments lie in DISPPARAMS{rgvarg, rgdispidNamedArgs, cArgs, cNamedArgs} in reverse
		// order; a property put has one, its value. A failing member fills EXCEPINFO's source,
		// description and scode.
		public static int ax_IDispatch_Invoke(IntPtr pThis, int dispIdMember, IntPtr riid, int lcid, short wFlags,
			IntPtr pDispParams, IntPtr pVarResult, IntPtr pExcepInfo, IntPtr puArgErr)
		{
			ComObject o = Ole32.Find(pThis);
			IntPtr rgvarg = Marshal.ReadIntPtr(pDispParams);
			object[] args = new object[Marshal.ReadInt32(pDispParams, 2 * IntPtr.Size)];
			for (int i = 0; i < args.Length; i++)
				args[i] = OleAut32.Read(rgvarg + (args.Length - 1 - i) * OleAut32.VariantSize);
			try
			{
				object result = ComStores.Invoke(o, dispIdMember, wFlags, args);
				if (pVarResult != IntPtr.Zero && (wFlags & (DISPATCH_METHOD | DISPATCH_PROPERTYGET)) != 0)
					OleAut32.Write(pVarResult, result);
				return 0;
			}
			catch (MissingMemberException)
			{
				return DISP_E_MEMBERNOTFOUND;
			}
			catch (Exception e)
			{
				if (pExcepInfo != IntPtr.Zero)
				{
					Marshal.WriteIntPtr(pExcepInfo, IntPtr.Size, Marshal.StringToBSTR(o.Class.Name));
					Marshal.WriteIntPtr(pExcepInfo, 2 * IntPtr.Size, Marshal.StringToBSTR(e.Message));
					Marshal.WriteInt32(pExcepInfo, 7 * IntPtr.Size, E_FAIL);
				}
				return DISP_E_EXCEPTION;
			}
		}

		public static int ax_IEnumVARIANT_Next(IntPtr pThis, int celt, IntPtr rgVar, IntPtr pCeltFetched)
		{
			ComObject e = Ole32.Find(pThis);
			int n = 0;
			for (; n < celt && e.Position < e.Items.Count; n++)
				OleAut32.Write(rgVar + n * OleAut32.VariantSize, e.Items[e.Position++]);
			if (pCeltFetched != IntPtr.Zero)
				Marshal.WriteInt32(pCeltFetched, n);
			return n == celt ? 0 : 1;
		}

		public static int ax_IEnumVARIANT_Skip(IntPtr pThis, int celt)
		{
			ComObject e = Ole32.Find(pThis);
			e.Position += celt;
			if (e.Position <= e.Items.Count)
				return 0;
			e.Position = e.Items.Count;
			return 1;
		}

		public static int ax_IEnumVARIANT_Reset(IntPtr pThis)
		{
			Ole32.Find(pThis).Position = 0;
			return 0;
		}

		public static int ax_IEnumVARIANT_Clone(IntPtr pThis, IntPtr ppEnum)
		{
			ComObject e = Ole32.Find(pThis);
			Marshal.WriteIntPtr(ppEnum, Ole32.Ref(new ComObject(Ole32.IID_IEnumVARIANT, null) { Items = e.Items, Position = e.Position }));
			return 0;
		}

		// TKIND_COCLASS, guid = the CLSID of the class described.
		public static int ax_ITypeInfo_GetTypeAttr(IntPtr pThis, IntPtr ppTypeAttr)
		{
			TYPEATTR attr = new TYPEATTR { guid = Ole32.Find(pThis).Class.Clsid, typekind = TYPEKIND.TKIND_COCLASS,
				memidConstructor = -1, memidDestructor = -1 };
			IntPtr p = Marshal.AllocCoTaskMem(Marshal.SizeOf(attr));
			Marshal.StructureToPtr(attr, p, false);
			Marshal.WriteIntPtr(ppTypeAttr, p);
			return 0;
		}

		public static int ax_ITypeInfo_ReleaseTypeAttr(IntPtr pThis, IntPtr pTypeAttr)
		{
			Marshal.FreeCoTaskMem(pTypeAttr);
			return 0;
		}
	}
}
