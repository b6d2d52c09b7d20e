/*
 * The interop helpers the library calls: most forward to the framework's Marshal; a COM object is
 * created through CoCreateInstance; variants are laid out as Apex.CF.COM.Native.VARIANT (an
 * interface in one stands for the wrapper class of its COM class, see GetObjectForInterface), and the
 * interface references held on the managed side are counted by trackAddReference and
 * trackReleaseReference.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Apex.CF.Replacements.Runtime.InteropServices
{
	public sealed class Marshal
	{
		[DllImport("OLE32.DLL")]
		private static extern int CoCreateInstance(ref Guid rclsid, IntPtr pUnkOuter, uint dwClsContext, ref Guid riid, out IntPtr ppv);

		private const uint CLSCTX_INPROC_SERVER = 0x1;

		// interface pointer -> number of references recorded for it
		private static Hashtable m_References = new Hashtable();

		private Marshal()
		{
		}

		public static void CreateCOMInstance(ref Guid clsid, ref Guid iid, out IntPtr ppv)
		{
			int hresult = CoCreateInstance(ref clsid, IntPtr.Zero, CLSCTX_INPROC_SERVER, ref iid, out ppv);
			if (hresult != 0)
				ThrowExceptionForHR(hresult);
		}

		public static void trackAddReference(IntPtr pUnk)
		{
			lock (m_References)
			{
				object count = m_References[pUnk];
				m_References[pUnk] = (count == null) ? 1 : (int)count + 1;
			}
		}

		public static void trackReleaseReference(IntPtr pUnk)
		{
			lock (m_References)
			{
				object count = m_References[pUnk];
				if (count == null)
					return;
				if ((int)count > 1)
					m_References[pUnk] = (int)count - 1;
				else
					m_References.Remove(pUnk);
			}
		}

		public static Guid GenerateGuidForType(System.Type type)
		{
			return System.Runtime.InteropServices.Marshal.GenerateGuidForType(type);
		}

		public static void ThrowExceptionForHR(int errorCode)
		{
			System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(errorCode);
		}

		#region IUnknown
		public static int AddRef(IntPtr pUnk)
		{
			return System.Runtime.InteropServices.Marshal.AddRef(pUnk);
		}

		public static int Release(IntPtr pUnk)
		{
			return System.Runtime.InteropServices.Marshal.Release(pUnk);
		}

		public static int QueryInterface(IntPtr pUnk, ref Guid iid, out IntPtr ppv)
		{
			return System.Runtime.InteropServices.Marshal.QueryInterface(pUnk, ref iid, out ppv);
		}
		#endregion

		#region Memory and strings
		public static IntPtr AllocHGlobal(int cb)
		{
			return System.Runtime.InteropServices.Marshal.AllocHGlobal(cb);
		}

		public static void FreeHGlobal(IntPtr hglobal)
		{
			System.Runtime.InteropServices.Marshal.FreeHGlobal(hglobal);
		}

		public static IntPtr AllocCoTaskMem(int cb)
		{
			return System.Runtime.InteropServices.Marshal.AllocCoTaskMem(cb);
		}

		public static void FreeCoTaskMem(IntPtr ptr)
		{
			System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptr);
		}

		public static IntPtr StringToHGlobalUni(string s)
		{
			return System.Runtime.InteropServices.Marshal.StringToHGlobalUni(s);
		}

		public static IntPtr StringToCoTaskMemUni(string s)
		{
			return System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(s);
		}

		public static string PtrToStringUni(IntPtr ptr)
		{
			return System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr);
		}

		public static IntPtr StringToBSTR(string s)
		{
			return System.Runtime.InteropServices.Marshal.StringToBSTR(s);
		}

		public static string PtrToStringBSTR(IntPtr ptr)
		{
			// a null BSTR (an EXCEPINFO or documentation field left empty) reads as null
			if (ptr == IntPtr.Zero)
				return null;
			return System.Runtime.InteropServices.Marshal.PtrToStringBSTR(ptr);
		}

		public static void FreeBSTR(IntPtr ptr)
		{
			System.Runtime.InteropServices.Marshal.FreeBSTR(ptr);
		}

		public static void Copy(char[] source, int startIndex, IntPtr destination, int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source, startIndex, destination, length);
		}

		public static void Copy(IntPtr source, int[] destination, int startIndex, int length)
		{
			System.Runtime.InteropServices.Marshal.Copy(source, destination, startIndex, length);
		}
		#endregion

		#region Variants
		// The native VARIANT of this library (Apex.CF.COM.Native.VARIANT) is 16 bytes; the
		// framework's is 24 on a 64-bit runtime, so each one goes through a scratch buffer.
		private static unsafe int VariantSize { get { return sizeof(Apex.CF.COM.Native.VARIANT); } }

		public static void GetNativeVariantForObject(object obj, IntPtr pDstNativeVariant)
		{
			// A wrapper of a COM class (its DispatchImpl m_Dispatch) goes as its object's IDispatch.
			for (System.Type type = obj == null ? null : obj.GetType(); type != null && !(obj is Apex.CF.COM.DispatchImpl); type = type.BaseType)
			{
				FieldInfo field = type.GetField("m_Dispatch", BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
					obj = field.GetValue(obj);
			}
			if (obj is Apex.CF.COM.DispatchImpl)
			{
				IntPtr pDispatch;
				((Apex.CF.COM.DispatchImpl)obj).QueryInterface(ref Apex.CF.COM.DispatchImpl.IID_IDispatch, out pDispatch);
				System.Runtime.InteropServices.Marshal.WriteInt64(pDstNativeVariant, (long)VarEnum.VT_DISPATCH);
				System.Runtime.InteropServices.Marshal.WriteIntPtr(pDstNativeVariant, 8, pDispatch);
				return;
			}
			IntPtr scratch = AllocCoTaskMem(2 * VariantSize);
			try
			{
				System.Runtime.InteropServices.Marshal.GetNativeVariantForObject(obj, scratch);
				byte[] bytes = new byte[VariantSize];
				System.Runtime.InteropServices.Marshal.Copy(scratch, bytes, 0, VariantSize);
				System.Runtime.InteropServices.Marshal.Copy(bytes, 0, pDstNativeVariant, VariantSize);
			}
			finally
			{
				FreeCoTaskMem(scratch);
			}
		}

		public static object[] GetObjectsForNativeVariants(IntPtr aSrcNativeVariant, int cVars)
		{
			object[] objects = new object[cVars];
			IntPtr scratch = AllocCoTaskMem(2 * VariantSize);
			try
			{
				byte[] bytes = new byte[VariantSize];
				for (int i = 0; i < cVars; i++)
				{
					IntPtr pVariant = new IntPtr(aSrcNativeVariant.ToInt64() + i * VariantSize);
					short vt = System.Runtime.InteropServices.Marshal.ReadInt16(pVariant);
					if (vt == (short)VarEnum.VT_DISPATCH || vt == (short)VarEnum.VT_UNKNOWN)
					{
						objects[i] = GetObjectForInterface(System.Runtime.InteropServices.Marshal.ReadIntPtr(pVariant, 8), vt == (short)VarEnum.VT_DISPATCH);
						continue;
					}
					System.Runtime.InteropServices.Marshal.Copy(pVariant, bytes, 0, VariantSize);
					System.Runtime.InteropServices.Marshal.Copy(bytes, 0, scratch, VariantSize);
					objects[i] = System.Runtime.InteropServices.Marshal.GetObjectForNativeVariant(scratch);
				}
			}
			finally
			{
				FreeCoTaskMem(scratch);
			}
			return objects;
		}

		// class id -> the wrapper class with that [Guid] and a (DispatchImpl) constructor, or null
		private static Hashtable m_Wrappers = new Hashtable();

		// An IUnknown comes back as an UnknownImpl; an IDispatch as the wrapper class of the object's
		// class, whose id is the guid of the TKIND_COCLASS type info IDispatch.GetTypeInfo gives, or
		// else as a DispatchImpl.
		private static object GetObjectForInterface(IntPtr pUnk, bool dispatch)
		{
			if (pUnk == IntPtr.Zero)
				return null;
			if (!dispatch)
				return new Apex.CF.COM.UnknownImpl(pUnk);
			Apex.CF.COM.DispatchImpl obj = new Apex.CF.COM.DispatchImpl(pUnk);
			Apex.CF.COM.ITypeInfo typeInfo;
			IntPtr pTypeAttr;
			obj.GetTypeInfo(0, 0, out typeInfo);
			typeInfo.GetTypeAttr(out pTypeAttr);
			Guid clsid = (Guid)System.Runtime.InteropServices.Marshal.PtrToStructure(pTypeAttr, typeof(Guid));
			typeInfo.ReleaseTypeAttr(pTypeAttr);
			lock (m_Wrappers)
				if (!m_Wrappers.ContainsKey(clsid))
				{
					m_Wrappers[clsid] = null;
					foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
						if (System.Array.Exists(assembly.GetReferencedAssemblies(), name => name.Name == typeof(Marshal).Assembly.GetName().Name))
							foreach (System.Type type in assembly.GetTypes())
								if (type.IsClass && type.IsDefined(typeof(GuidAttribute), false) && type.GUID == clsid && type.GetConstructor(new System.Type[] { typeof(Apex.CF.COM.DispatchImpl) }) != null)
									m_Wrappers[clsid] = type;
				}
			System.Type wrapper = (System.Type)m_Wrappers[clsid];
			return wrapper == null ? obj : System.Activator.CreateInstance(wrapper, new object[] { obj });
		}
		#endregion
	}
}
