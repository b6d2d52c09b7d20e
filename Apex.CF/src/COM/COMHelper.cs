/*
 * Initializes COM on the calling thread and creates COM objects through ole32. InitializeCOM joins
 * the thread to the multithreaded apartment and must run before that thread uses COM. Each
 * successful call, including one that reports the thread was already initialized, needs one
 * matching UninitializeCOM on the same thread. CreateCOMInstance forwards to
 * Marshal.CreateCOMInstance, which creates an in-process server and throws on a failing HRESULT.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.COM
{
    public class COMHelper
    {
        [FlagsAttribute]
        private enum CLSCTX: uint
        {
            CLSCTX_INPROC_SERVER = 0x1,
            CLSCTX_INPROC_HANDLER = 0x2,
            CLSCTX_LOCAL_SERVER = 0x4,
            CLSCTX_INPROC_SERVER16 = 0x8,
            CLSCTX_REMOTE_SERVER = 0x10,
            CLSCTX_INPROC_HANDLER16 = 0x20,
            CLSCTX_RESERVED1 = 0x40,
            CLSCTX_RESERVED2 = 0x80,
            CLSCTX_RESERVED3 = 0x100,
            CLSCTX_RESERVED4 = 0x200,
            CLSCTX_NO_CODE_DOWNLOAD = 0x400,
            CLSCTX_RESERVED5 = 0x800,
            CLSCTX_NO_CUSTOM_MARSHAL = 0x1000,
            CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
            CLSCTX_NO_FAILURE_LOG = 0x4000,
            CLSCTX_DISABLE_AAA = 0x8000,
            CLSCTX_ENABLE_AAA = 0x10000,
            CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000
        }
        /// <summary>
        /// Only COINIT_MULTITHREADED is passed, and its value 0 sets no flag bits.
        /// </summary>
        [FlagsAttribute]
        private enum COINIT: uint
        {
            COINIT_MULTITHREADED = 0x0,
            COINIT_APARTMENTTHREADED = 0x2,
            COINIT_DISABLE_OLE1DDE = 0x4,
            COINIT_SPEED_OVER_MEMORY = 0x8
        }
        
        [DllImport("OLE32.DLL")]
        private static extern uint CoInitializeEx(IntPtr pvReserved, COINIT dwCoInit);
        [DllImport("OLE32.DLL")]
        private static extern void CoUninitialize();

        /// <summary>
        /// Failure HRESULTs have the high bit set, so read as uint they are far above 1, while
        /// S_FALSE (already initialized) passes.
        /// </summary>
        internal static void InitializeCOM()
        {
			//Initialize COM for this thread.
            uint hresult = CoInitializeEx(IntPtr.Zero, COINIT.COINIT_MULTITHREADED);
            
            // If hresult is S_OK (0x00000000) or S_FALSE (0x00000001) then continue. Else, throw an exceptions.
            if ( hresult > 1 )
                Apex.CF.Replacements.Runtime.InteropServices.Marshal.ThrowExceptionForHR((int)hresult);
        }

        /// <summary>
        /// Call once for each InitializeCOM that returned without throwing.
        /// </summary>
        internal static void UninitializeCOM()
        {
            CoUninitialize();
        }

		internal static void CreateCOMInstance(ref Guid rclsid, ref Guid riid, out IntPtr ppv) 
		{
			Apex.CF.Replacements.Runtime.InteropServices.Marshal.CreateCOMInstance(ref rclsid, ref riid, out ppv);
		}
    }
}
