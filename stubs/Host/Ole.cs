// Stand-in for the Pocket PC host: OLE32.DLL and OLEAUT32.DLL, the core of a small COM runtime.
// A COM object here is a native block holding a pointer to a vtable of QueryInterface, AddRef and
// Release (delegates into Ole32); the COMHelper.dll entry points (ax_<interface>_<method>(pThis, ...))
// find the object by that pointer. The objects served are those of ComStores.cs. VARIANTs have the
// program's layout (Apex.CF.COM.Native.VARIANT: vt, three reserved words, eight data bytes = 16);
// BSTRs are the runtime's own (Marshal.StringToBSTR: a 32-bit byte length before the characters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PlusDraw.Host
{
	public static class Ole32
	{
		internal static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046"),
			IID_IDispatch = new Guid("00020400-0000-0000-C000-000000000046"),
			IID_ITypeInfo = new Guid("00020401-0000-0000-C000-000000000046"),
			IID_IEnumVARIANT = new Guid("00020404-0000-0000-C000-000000000046");
		const int E_NOINTERFACE = unchecked((int)0x80004002), REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		delegate int QueryInterfaceFn(IntPtr pThis, ref Guid riid, out IntPtr ppv);
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		delegate int RefFn(IntPtr pThis);

		static readonly Delegate[] s_Vtbl = { (QueryInterfaceFn)QueryInterface, (RefFn)AddRef, (RefFn)Release };
		static IntPtr s_pVtbl;
		// native block -> the object, while references to it are out
		static readonly Dictionary<IntPtr, ComObject> s_Objects = new Dictionary<IntPtr, ComObject>();
		[ThreadStatic] static int s_Initialized;

		internal static ComObject Find(IntPtr p)
		{
			ComObject o;
			lock (s_Objects)
				return p != IntPtr.Zero && s_Objects.TryGetValue(p, out o) ? o : null;
		}

		// Hands out one more reference to the object; its native block is made for the first.
		internal static IntPtr Ref(ComObject o)
		{
			lock (s_Objects)
			{
				if (s_pVtbl == IntPtr.Zero)
				{
					s_pVtbl = Marshal.AllocHGlobal(s_Vtbl.Length * IntPtr.Size);
					for (int i = 0; i < s_Vtbl.Length; i++)
						Marshal.WriteIntPtr(s_pVtbl, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(s_Vtbl[i]));
				}
				if (o.Refs++ == 0)
				{
					o.Ptr = Marshal.AllocHGlobal(IntPtr.Size);
					Marshal.WriteIntPtr(o.Ptr, s_pVtbl);
					s_Objects[o.Ptr] = o;
				}
				return o.Ptr;
			}
		}

		// One interface pointer serves IUnknown and the object's interface (IDispatch and its duals,
		// IEnumVARIANT or ITypeInfo).
		static int QueryInterface(IntPtr pThis, ref Guid riid, out IntPtr ppv)
		{
			ComObject o = Find(pThis);
			bool ok = o != null && (riid == IID_IUnknown || riid == o.Iid);
			ppv = ok ? Ref(o) : IntPtr.Zero;
			return ok ? 0 : E_NOINTERFACE;
		}

		static int AddRef(IntPtr pThis)
		{
			ComObject o = Find(pThis);
			Ref(o);
			return o.Refs;
		}

		// The last release frees the native block; the object lives on while a store holds it.
		static int Release(IntPtr pThis)
		{
			lock (s_Objects)
			{
				ComObject o = Find(pThis);
				if (--o.Refs == 0)
				{
					s_Objects.Remove(o.Ptr);
					Marshal.FreeHGlobal(o.Ptr);
					o.Ptr = IntPtr.Zero;
				}
				return o.Refs;
			}
		}

		public static int CoInitializeEx(IntPtr pvReserved, int dwCoInit)
		{
			return s_Initialized++ == 0 ? 0 : 1;	// S_OK, then S_FALSE: already initialized
		}

		public static void CoUninitialize()
		{
			if (s_Initialized > 0)
				s_Initialized--;
		}

		public static int CoCreateInstance(IntPtr rclsid, IntPtr pUnkOuter, int dwClsContext, IntPtr riid, IntPtr ppv)
		{
			ComClass c = ComClass.Find((Guid)Marshal.PtrToStructure(rclsid, typeof(Guid)));
			Guid iid = (Guid)Marshal.PtrToStructure(riid, typeof(Guid));
			bool ok = c != null && (iid == IID_IUnknown || iid == IID_IDispatch);
			Marshal.WriteIntPtr(ppv, ok ? Ref(new ComObject(IID_IDispatch, c)) : IntPtr.Zero);
			return c == null ? REGDB_E_CLASSNOTREG : ok ? 0 : E_NOINTERFACE;
		}
	}

	public static class OleAut32
	{
		internal const int VariantSize = 16;
		const short VT_BSTR = 8, VT_DISPATCH = 9, VT_VARIANT = 12, VT_UNKNOWN = 13, VT_BYREF = 0x4000;
		const int DISP_E_BADVARTYPE = unchecked((int)0x80020008), DISP_E_TYPEMISMATCH = unchecked((int)0x80020005);
		// the value type of each VARTYPE VariantChangeType can make (object: an interface)
		static readonly Type[] s_Types = { null, null, typeof(short), typeof(int), typeof(float), typeof(double), null,
			typeof(DateTime), typeof(string), typeof(object), null, typeof(bool), null, typeof(object), typeof(decimal), null,
			typeof(sbyte), typeof(byte), typeof(ushort), typeof(uint), typeof(long), typeof(ulong), typeof(int), typeof(uint) };

		// What a VARIANT holds: a COM object of this runtime, or the value the framework reads from
		// it (through the framework's own VARIANT, 24 bytes on a 64-bit runtime).
		internal static object Read(IntPtr pvarg)
		{
			short vt = Marshal.ReadInt16(pvarg);
			if (vt == VT_DISPATCH || vt == VT_UNKNOWN)
				return Ole32.Find(Marshal.ReadIntPtr(pvarg, 8));
			IntPtr v = Marshal.AllocCoTaskMem(24);
			try
			{
				Copy(pvarg, v);
				Marshal.WriteInt64(v, 16, 0);
				return Marshal.GetObjectForNativeVariant(v);
			}
			finally { Marshal.FreeCoTaskMem(v); }
		}

		internal static void Write(IntPtr pvarg, object value)
		{
			ComObject o = value as ComObject;
			if (o != null)
			{
				Marshal.WriteInt64(pvarg, o.Iid == Ole32.IID_IDispatch ? VT_DISPATCH : VT_UNKNOWN);
				Marshal.WriteIntPtr(pvarg, 8, Ole32.Ref(o));
				return;
			}
			IntPtr v = Marshal.AllocCoTaskMem(24);
			try
			{
				Marshal.GetNativeVariantForObject(value, v);
				Copy(v, pvarg);
			}
			finally { Marshal.FreeCoTaskMem(v); }
		}

		static void Copy(IntPtr from, IntPtr to)
		{
			Marshal.WriteInt64(to, Marshal.ReadInt64(from));
			Marshal.WriteInt64(to, 8, Marshal.ReadInt64(from, 8));
		}

		public static void VariantInit(IntPtr pvarg)
		{
			Marshal.WriteInt16(pvarg, 0);
		}

		public static int VariantClear(IntPtr pvarg)
		{
			short vt = Marshal.ReadInt16(pvarg);
			IntPtr data = Marshal.ReadIntPtr(pvarg, 8);
			if (vt == VT_BSTR)
				SysFreeString(data);
			else if ((vt == VT_DISPATCH || vt == VT_UNKNOWN) && data != IntPtr.Zero)
				Marshal.Release(data);
			Marshal.WriteInt16(pvarg, 0);
			return 0;
		}

		public static int VariantCopy(IntPtr pvargDest, IntPtr pvargSrc)
		{
			if (pvargDest == pvargSrc)
				return 0;
			short vt = Marshal.ReadInt16(pvargSrc);
			IntPtr data = Marshal.ReadIntPtr(pvargSrc, 8);
			VariantClear(pvargDest);
			Copy(pvargSrc, pvargDest);
			if (vt == VT_BSTR && data != IntPtr.Zero)
				Marshal.WriteIntPtr(pvargDest, 8, SysAllocStringByteLen(data, SysStringByteLen(data)));
			else if ((vt == VT_DISPATCH || vt == VT_UNKNOWN) && data != IntPtr.Zero)
				Marshal.AddRef(data);
			return 0;
		}

		// A by-reference source gives the value it points to.
		public static int VariantCopyInd(IntPtr pvarDest, IntPtr pvargSrc)
		{
			int vt = Marshal.ReadInt16(pvargSrc);
			if ((vt & VT_BYREF) == 0)
				return VariantCopy(pvarDest, pvargSrc);
			IntPtr p = Marshal.ReadIntPtr(pvargSrc, 8);
			vt &= ~VT_BYREF;
			if (vt == VT_VARIANT)
				return VariantCopyInd(pvarDest, p);
			int size = "002448888842880011248844"[vt] - '0';	// bytes of each VARTYPE's value
			byte[] bytes = new byte[size];
			Marshal.Copy(p, bytes, 0, size);
			IntPtr v = Marshal.AllocCoTaskMem(VariantSize);
			try
			{
				Marshal.WriteInt64(v, vt);
				Marshal.WriteInt64(v, 8, 0);
				Marshal.Copy(bytes, 0, v + 8, size);
				return VariantCopy(pvarDest, v);
			}
			finally { Marshal.FreeCoTaskMem(v); }
		}

		public static int VariantChangeType(IntPtr pvargDest, IntPtr pvargSrc, short wFlags, int vt)
		{
			return VariantChangeTypeEx(pvargDest, pvargSrc, 0, wFlags, vt);
		}

		// Converts as the framework converts; an interface is kept only as an interface (the caller
		// passes VARIANT_NOVALUEPROP, so no value property is read).
		public static int VariantChangeTypeEx(IntPtr pvargDest, IntPtr pvargSrc, int lcid, short wFlags, int vt)
		{
			Type t = vt >= 0 && vt < s_Types.Length ? s_Types[vt] : null;
			if (t == null)
				return DISP_E_BADVARTYPE;
			object value = Read(pvargSrc);
			try
			{
				if (t == typeof(object) ? !(value is ComObject) : (value = Convert.ChangeType(value, t, lcid == 0 ? CultureInfo.InvariantCulture : new CultureInfo(lcid))) == null)
					return DISP_E_TYPEMISMATCH;
			}
			catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
			{
				return DISP_E_TYPEMISMATCH;
			}
			VariantClear(pvargDest);
			Write(pvargDest, value);
			Marshal.WriteInt16(pvargDest, (short)vt);	// VT_INT, VT_UINT, VT_UNKNOWN as asked
			return 0;
		}

		public static IntPtr SysAllocString(IntPtr sz)
		{
			return sz == IntPtr.Zero ? IntPtr.Zero : Marshal.StringToBSTR(Marshal.PtrToStringUni(sz));
		}

		public static IntPtr SysAllocStringLen(IntPtr pch, int cch)
		{
			return Marshal.StringToBSTR(pch == IntPtr.Zero ? new string('\0', cch) : Marshal.PtrToStringUni(pch, cch));
		}

		public static IntPtr SysAllocStringByteLen(IntPtr psz, int len)
		{
			IntPtr bstr = Marshal.StringToBSTR(new string('\0', (len + 1) / 2));
			if (psz != IntPtr.Zero)
			{
				byte[] bytes = new byte[len];
				Marshal.Copy(psz, bytes, 0, len);
				Marshal.Copy(bytes, 0, bstr, len);
			}
			Marshal.WriteInt32(bstr, -4, len);
			return bstr;
		}

		public static int SysReAllocString(IntPtr pbstr, IntPtr sz)
		{
			return Replace(pbstr, SysAllocString(sz));
		}

		public static int SysReAllocStringLen(IntPtr pbstr, IntPtr pch, int cch)
		{
			return Replace(pbstr, SysAllocStringLen(pch, cch));
		}

		static int Replace(IntPtr pbstr, IntPtr bstr)
		{
			SysFreeString(Marshal.ReadIntPtr(pbstr));
			Marshal.WriteIntPtr(pbstr, bstr);
			return 1;
		}

		public static void SysFreeString(IntPtr bstr)
		{
			if (bstr != IntPtr.Zero)
				Marshal.FreeBSTR(bstr);
		}

		public static int SysStringLen(IntPtr bstr)
		{
			return SysStringByteLen(bstr) / 2;
		}

		public static int SysStringByteLen(IntPtr bstr)
		{
			return bstr == IntPtr.Zero ? 0 : Marshal.ReadInt32(bstr, -4);
		}
	}
}
