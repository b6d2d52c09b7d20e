// Stand-in for the Pocket PC host: SubClassHelper.dll. It watches a form's window and hands the
// interceptor window the WM_WINDOWPOSCHANGED the device sends when the form is minimized (placed
// behind the window titled "Desktop") and restored (placed on top), packed in WM_COPYDATA.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PlusDraw.Host
{
	public static class SubClassHelper
	{
		[StructLayout(LayoutKind.Sequential)]
		struct WINDOWPOS { public IntPtr hwnd, hwndInsertAfter; public int x, y, cx, cy; public uint flags; }
		[StructLayout(LayoutKind.Sequential)]
		struct COPYDATASTRUCT { public IntPtr dwData; public uint cbData; public IntPtr lpData; }
		[StructLayout(LayoutKind.Sequential)]
		struct MessageInfo { public IntPtr wParam, lParam; }

		const int WM_WINDOWPOSCHANGED = 0x47, WM_COPYDATA = 0x4A;
		static NativeWindow s_Desktop;

		class Hook
		{
			public IntPtr Window, Interceptor;
			public Form Form;
			public bool Minimized;

			public void Resize(object sender, EventArgs e)
			{
				if ((Form.WindowState == FormWindowState.Minimized) == Minimized)
					return;
				Minimized = !Minimized;
				if (Minimized && s_Desktop == null)
				{
					s_Desktop = new NativeWindow();
					s_Desktop.CreateHandle(new CreateParams { Caption = "Desktop" });
				}
				WINDOWPOS pos = new WINDOWPOS { hwnd = Window, hwndInsertAfter = Minimized ? s_Desktop.Handle : IntPtr.Zero,
					x = Form.Left, y = Form.Top, cx = Form.Width, cy = Form.Height, flags = 0x0010 };	// SWP_NOACTIVATE
				IntPtr pPos = Alloc(pos);
				IntPtr pInfo = Alloc(new MessageInfo { wParam = IntPtr.Zero, lParam = pPos });
				IntPtr pData = Alloc(new COPYDATASTRUCT { dwData = (IntPtr)WM_WINDOWPOSCHANGED, cbData = (uint)Marshal.SizeOf(typeof(MessageInfo)), lpData = pInfo });
				try { CoreDll.Send(Interceptor, WM_COPYDATA, Window, pData); }
				finally
				{
					Marshal.FreeHGlobal(pData);
					Marshal.FreeHGlobal(pInfo);
					Marshal.FreeHGlobal(pPos);
				}
			}
		}

		static IntPtr Alloc(object structure)
		{
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(structure));
			Marshal.StructureToPtr(structure, p, false);
			return p;
		}

		public static void ax_CF_SubClassHelper_Create(IntPtr hWndSubClass, IntPtr hWndInterceptor, IntPtr pSubClassHelper)
		{
			Control c = CoreDll.Ctl(hWndSubClass);
			Hook hook = new Hook { Window = hWndSubClass, Interceptor = hWndInterceptor, Form = c != null ? c.FindForm() : null };
			if (hook.Form != null)
			{
				hook.Minimized = hook.Form.WindowState == FormWindowState.Minimized;
				hook.Form.Resize += hook.Resize;
			}
			Marshal.WriteIntPtr(pSubClassHelper, hook.Form != null ? CoreDll.Add(hook) : IntPtr.Zero);
		}

		public static void ax_CF_SubClassHelper_Destroy(IntPtr pSubClassHelper)
		{
			Hook hook = CoreDll.Remove(pSubClassHelper) as Hook;
			if (hook != null)
				hook.Form.Resize -= hook.Resize;
		}

		// Passes the message on to the window's own WndProc.
		public static IntPtr ax_CF_SubClassHelper_CallSubClass(IntPtr pSubClassHelper, IntPtr hwnd, int uMsg, IntPtr wParam, IntPtr lParam)
		{
			return CoreDll.Send(hwnd, uMsg, wParam, lParam);
		}
	}
}
