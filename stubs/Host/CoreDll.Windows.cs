// Stand-in for the Pocket PC host: coredll.dll's window functions, over Mono's Windows Forms windows
// (a window handle is the Handle of a Control, or of a NativeWindow such as a MessageWindow).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PlusDraw.Host
{
	public static partial class CoreDll
	{
		static readonly Assembly s_Swf = typeof(Control).Assembly;
		static readonly Type s_XplatUI = s_Swf.GetType("System.Windows.Forms.XplatUI");
		static readonly Type s_Hwnd = s_Swf.GetType("System.Windows.Forms.Hwnd");

		// Calls a static member of Mono's internal window layer (by name and argument count).
		internal static object Xplat(Type type, string name, params object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == name && m.GetParameters().Length == args.Length)
					return m.Invoke(null, args);
			throw new MissingMethodException(type.Name, name);
		}

		// Delivers a message to the window's WndProc, as SendMessage does.
		internal static IntPtr Send(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			object m = Enum.ToObject(s_Swf.GetType("System.Windows.Forms.Msg"), msg);
			return (IntPtr)Xplat(s_XplatUI, "SendMessage", hWnd, m, wParam, lParam);
		}

		internal static Control Ctl(IntPtr hWnd)
		{
			try { return Control.FromHandle(hWnd); }
			catch (InvalidCastException) { return null; }	// a NativeWindow that is no Control
		}

		internal static string Str(IntPtr p)
		{
			return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
		}

		static string Text(IntPtr hWnd)
		{
			Control c = Ctl(hWnd);
			if (c != null)
				return c.Text;
			object[] args = { hWnd, null };
			Xplat(s_XplatUI, "GetText", args);
			return (string)args[1];
		}

		// The top-level windows: those of Mono's window table that have no parent window.
		static List<IntPtr> TopLevelWindows()
		{
			List<IntPtr> list = new List<IntPtr>();
			Hashtable table = (Hashtable)s_Hwnd.GetField("windows", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			lock (table)
				foreach (object hwnd in table.Values)
				{
					IntPtr h = (IntPtr)s_Hwnd.GetProperty("Handle").GetValue(hwnd, null);
					Control c = Ctl(h);
					bool top = c != null ? c.Parent == null : s_Hwnd.GetProperty("Parent").GetValue(hwnd, null) == null;
					if (top && !list.Contains(h))
						list.Add(h);
				}
			return list;
		}

		public static int IsWindow(IntPtr hWnd)
		{
			return Xplat(s_Hwnd, "ObjectFromHandle", hWnd) != null ? 1 : 0;
		}

		public static int DestroyWindow(IntPtr hWnd)
		{
			Control c = Ctl(hWnd);
			if (c != null)
				c.Dispose();
			else
				Xplat(s_XplatUI, "DestroyWindow", hWnd);
			return 1;
		}

		public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			Control c = Ctl(hWndChild);
			if (c == null)
				return (IntPtr)Xplat(s_XplatUI, "SetParent", hWndChild, hWndNewParent);
			IntPtr old = c.Parent != null ? c.Parent.Handle : IntPtr.Zero;
			c.Parent = Ctl(hWndNewParent);
			return old;
		}

		public static int MoveWindow(IntPtr hWnd, int x, int y, int width, int height, int bRepaint)
		{
			Control c = Ctl(hWnd);
			if (c == null)
				Xplat(s_XplatUI, "SetWindowPos", hWnd, x, y, width, height);
			else
			{
				c.SetBounds(x, y, width, height);
				if (bRepaint != 0)
					c.Invalidate();
			}
			return 1;
		}

		// A class name asks for a form's window (all forms of the device's runtime share one class);
		// of several windows with the text, a visible one wins, as the top of the z-order would.
		public static IntPtr FindWindowW(IntPtr lpClassName, IntPtr lpWindowName)
		{
			string name = Str(lpWindowName);
			IntPtr found = IntPtr.Zero;
			foreach (IntPtr h in TopLevelWindows())
				if ((name == null || Text(h) == name) && (lpClassName == IntPtr.Zero || Ctl(h) is Form))
				{
					if (Ctl(h) == null || Ctl(h).Visible)
						return h;
					if (found == IntPtr.Zero)
						found = h;
				}
			return found;
		}

		public static IntPtr GetWindow(IntPtr hWnd, int uCmd)
		{
			Control c = Ctl(hWnd);
			if (c == null)
				return IntPtr.Zero;
			if (uCmd == 5)	// GW_CHILD
				return c.Controls.Count > 0 ? c.Controls[0].Handle : IntPtr.Zero;
			if (uCmd == 4)	// GW_OWNER
				return c is Form && ((Form)c).Owner != null ? ((Form)c).Owner.Handle : IntPtr.Zero;
			if (c.Parent == null)
				return IntPtr.Zero;
			Control.ControlCollection siblings = c.Parent.Controls;
			int i = uCmd == 0 ? 0 : uCmd == 1 ? siblings.Count - 1 : siblings.IndexOf(c) + (uCmd == 2 ? 1 : -1);
			return i >= 0 && i < siblings.Count ? siblings[i].Handle : IntPtr.Zero;
		}

		public static int GetWindowTextW(IntPtr hWnd, IntPtr lpString, int nMaxCount)
		{
			if (nMaxCount <= 0)
				return 0;
			string text = Text(hWnd) ?? "";
			if (text.Length > nMaxCount - 1)
				text = text.Substring(0, nMaxCount - 1);
			Marshal.Copy((text + "\0").ToCharArray(), 0, lpString, text.Length + 1);
			return text.Length;
		}

		public static int SetForegroundWindow(IntPtr hWnd)
		{
			Control c = Ctl(hWnd);
			if (c != null && c.FindForm() != null)
				c.FindForm().Activate();
			else
				Xplat(s_XplatUI, "SetForegroundWindow", hWnd);
			return 1;
		}

		// wParam is a 32-bit value; lParam is passed on whole (a pointer, or a 32-bit value that the
		// receiving window reads from its low half).
		public static int SendMessageW(IntPtr hWnd, int Msg, int wParam, IntPtr lParam)
		{
			return (int)(long)Send(hWnd, Msg, (IntPtr)(uint)wParam, lParam);
		}
	}
}
