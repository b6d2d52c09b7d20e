// Stand-in for the Pocket PC host: coredll.dll's registry (a per-user .reg text file), special
// folders, key state and cursor.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PlusDraw.Host
{
	public static partial class CoreDll
	{
		#region Registry
		// The store is a file in regedit's export layout, e.g.
		//   [HKEY_LOCAL_MACHINE\SOFTWARE\Widcomm\BtConfig\Applications\0001]
		//   "ComPortNumber"=dword:00000008
		//   "Name"="text"
		// named by PLUSDRAW_REGISTRY (default ~/.plusdraw/registry.reg). It is read at each call.
		class RegKey { public string Path; }

		static readonly string[] s_Roots = { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" };

		static string[] RegistryLines()
		{
			string file = System.Environment.GetEnvironmentVariable("PLUSDRAW_REGISTRY");
			if (string.IsNullOrEmpty(file))
				file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".plusdraw/registry.reg");
			return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		}

		// The values of the key, or null if there is no such key (a key exists if it or a subkey is listed).
		static Dictionary<string, object> ReadKey(string key)
		{
			Dictionary<string, object> values = null, current = null;
			bool exists = false;
			foreach (string raw in RegistryLines())
			{
				string line = raw.Trim();
				bool unnamed = line.StartsWith("@=");
				if (line.StartsWith("["))
				{
					string name = line.Trim('[', ']');
					bool same = string.Equals(name, key, StringComparison.OrdinalIgnoreCase);
					exists |= same || name.StartsWith(key + "\\", StringComparison.OrdinalIgnoreCase);
					current = same ? (values = values ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)) : null;
				}
				else if (current != null && (line.StartsWith("\"") || unnamed))
				{
					int end = unnamed ? 1 : line.IndexOf("\"=", 1) + 1;
					if (end <= 0)
						continue;
					string name = unnamed ? "" : line.Substring(1, end - 2), data = line.Substring(end + 1);
					// Only dword: and quoted string values are read here; other value kinds of the
					// export layout, such as hex: data, are skipped and so read as missing, though
					// the Windows registry holds them.
					if (data.StartsWith("dword:", StringComparison.OrdinalIgnoreCase))
						current[name] = Convert.ToUInt32(data.Substring(6), 16);
					else if (data.StartsWith("\""))
						current[name] = data.Substring(1, data.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
				}
			}
			return exists ? values ?? new Dictionary<string, object>() : null;
		}

		static string KeyPath(IntPtr hKey)
		{
			uint root = (uint)(long)hKey - 0x80000000;
			if (root < s_Roots.Length)
				return s_Roots[root];
			RegKey key = Get(hKey) as RegKey;
			return key != null ? key.Path : null;
		}

		public static int RegOpenKeyExW(IntPtr hKey, IntPtr lpSubKey, int ulOptions, int samDesired, IntPtr phkResult)
		{
			string path = KeyPath(hKey), sub = Str(lpSubKey);
			Marshal.WriteIntPtr(phkResult, IntPtr.Zero);
			if (path == null)
				return 6;	// ERROR_INVALID_HANDLE
			if (!string.IsNullOrEmpty(sub))
				path += "\\" + sub.Trim('\\');
			if (ReadKey(path) == null)
				return 2;	// ERROR_FILE_NOT_FOUND
			Marshal.WriteIntPtr(phkResult, Add(new RegKey { Path = path }));
			return 0;
		}

		public static int RegCloseKey(IntPtr hKey)
		{
			return Remove(hKey) is RegKey ? 0 : 6;
		}

		public static int RegQueryValueExW(IntPtr hKey, IntPtr lpValueName, IntPtr lpReserved, IntPtr lpType, IntPtr lpData, IntPtr lpcbData)
		{
			string path = KeyPath(hKey);
			Dictionary<string, object> values = path != null ? ReadKey(path) : null;
			object value;
			if (values == null)
				return 6;
			if (!values.TryGetValue(Str(lpValueName) ?? "", out value))
				return 2;
			byte[] bytes = value is uint ? BitConverter.GetBytes((uint)value) : System.Text.Encoding.Unicode.GetBytes((string)value + "\0");
			if (lpType != IntPtr.Zero)
				Marshal.WriteInt32(lpType, value is uint ? 4 : 1);	// REG_DWORD, REG_SZ
			if (lpData != IntPtr.Zero)
			{
				if (lpcbData == IntPtr.Zero)
					return 87;	// ERROR_INVALID_PARAMETER
				if (Marshal.ReadInt32(lpcbData) < bytes.Length)
				{
					Marshal.WriteInt32(lpcbData, bytes.Length);
					return 234;	// ERROR_MORE_DATA
				}
				Marshal.Copy(bytes, 0, lpData, bytes.Length);
			}
			if (lpcbData != IntPtr.Zero)
				Marshal.WriteInt32(lpcbData, bytes.Length);
			return 0;
		}
		#endregion

		// My Documents (CSIDL_PERSONAL) is the folder named by PLUSDRAW_MYDOCUMENTS (default
		// ~/My Documents) and always exists, as on the device; other folders are the desktop's own.
		public static int SHGetSpecialFolderPath(IntPtr hwndOwner, IntPtr lpszPath, int nFolder, int fCreate)
		{
			string path;
			if (nFolder == 5)
			{
				path = System.Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "My Documents");
				fCreate = 1;
			}
			else
				try { path = System.Environment.GetFolderPath(nFolder == 0x16 ? System.Environment.SpecialFolder.Favorites : (System.Environment.SpecialFolder)nFolder); }
				catch (ArgumentException) { path = ""; }
			if (path == "" || path.Length >= 260)	// MAX_PATH
				return 0;
			if (fCreate != 0)
				Directory.CreateDirectory(path);
			Marshal.Copy((path + "\0").ToCharArray(), 0, lpszPath, path.Length + 1);
			return 1;
		}

		// The high bit: the key is down; the low bit: Caps Lock, Num Lock or Scroll Lock is on.
		public static int GetKeyState(int nVirtKey)
		{
			Keys modifiers = Control.ModifierKeys;
			MouseButtons buttons = Control.MouseButtons;
			// Only Shift, Ctrl, Alt and the three mouse buttons can read as down in this stub; any
			// other key always reads as up, unlike Windows, which tracks every virtual key.
			bool down = nVirtKey == 0x10 ? (modifiers & Keys.Shift) != 0
				: nVirtKey == 0x11 ? (modifiers & Keys.Control) != 0
				: nVirtKey == 0x12 ? (modifiers & Keys.Alt) != 0
				: nVirtKey == 0x01 ? (buttons & MouseButtons.Left) != 0
				: nVirtKey == 0x02 ? (buttons & MouseButtons.Right) != 0
				: nVirtKey == 0x04 && (buttons & MouseButtons.Middle) != 0;
			// The low toggle bit is set here only for the three lock keys, while Windows reports
			// it for any key that has been toggled.
			bool on = (nVirtKey == 0x14 || nVirtKey == 0x90 || nVirtKey == 0x91) && Control.IsKeyLocked((Keys)nVirtKey);
			return (down ? 0x8000 : 0) | (on ? 1 : 0);
		}

		#region Cursor
		static readonly Dictionary<int, IntPtr> s_SystemCursors = new Dictionary<int, IntPtr>();
		static IntPtr s_Cursor;
		static int s_ShowCount;

		// System cursors by IDC_ number; the program's module holds no cursor resources here.
		public static IntPtr LoadCursorW(IntPtr hInstance, int lpCursorName)
		{
			IntPtr h;
			if (hInstance != IntPtr.Zero)
				return IntPtr.Zero;
			lock (s_SystemCursors)
				if (!s_SystemCursors.TryGetValue(lpCursorName, out h))
				{
					Cursor cursor;
					switch (lpCursorName)
					{
						case 32513: cursor = Cursors.IBeam; break;
						case 32514: cursor = Cursors.WaitCursor; break;
						case 32515: cursor = Cursors.Cross; break;
						case 32516: cursor = Cursors.UpArrow; break;
						case 32642: cursor = Cursors.SizeNWSE; break;
						case 32643: cursor = Cursors.SizeNESW; break;
						case 32644: cursor = Cursors.SizeWE; break;
						case 32645: cursor = Cursors.SizeNS; break;
						case 32646: cursor = Cursors.SizeAll; break;
						case 32648: cursor = Cursors.No; break;
						case 32649: cursor = Cursors.Hand; break;
						case 32650: cursor = Cursors.AppStarting; break;
						case 32651: cursor = Cursors.Help; break;
						// An unknown IDC number gives the arrow cursor in this stub, unlike
						// Windows, where LoadCursor fails and returns null.
						default: cursor = Cursors.Arrow; break;
					}
					s_SystemCursors[lpCursorName] = h = Add(cursor);
				}
			return h;
		}

		public static int DestroyCursor(IntPtr hCursor)
		{
			return s_SystemCursors.ContainsValue(hCursor) || Remove(hCursor) is Cursor ? 1 : 0;
		}

		public static IntPtr CopyCursor(IntPtr pcur)
		{
			Cursor cursor = Get(pcur) as Cursor;
			return cursor != null ? Add(cursor) : IntPtr.Zero;
		}

		// Like SetCursor, Cursor.Current sets the shape until the pointer moves; returns the previous one.
		public static IntPtr SetCursor(IntPtr hCursor)
		{
			IntPtr old = s_Cursor;
			s_Cursor = hCursor;
			Cursor.Current = Get(hCursor) as Cursor;
			return old;
		}

		public static int ShowCursor(int bShow)
		{
			if (bShow != 0)
				Cursor.Show();
			else
				Cursor.Hide();
			return bShow != 0 ? ++s_ShowCount : --s_ShowCount;
		}

		public static int GetCursorPos(IntPtr lpPoint)
		{
			Point p = Cursor.Position;
			Marshal.WriteInt32(lpPoint, 0, p.X);
			Marshal.WriteInt32(lpPoint, 4, p.Y);
			return 1;
		}

		public static int SetCursorPos(int x, int y)
		{
			Cursor.Position = new Point(x, y);
			return 1;
		}

		// Only LR_LOADFROMFILE images: a bitmap (a GDI bitmap handle), an icon or a cursor.
		public static IntPtr LoadImageW(IntPtr hinst, IntPtr lpszName, int uType, int cxDesired, int cyDesired, int fuLoad)
		{
			string file = (fuLoad & 0x10) != 0 ? Str(lpszName) : null;
			if (file == null || !File.Exists(file))
				return IntPtr.Zero;
			if (uType == 0)
				return Add(new Bitmap(file));
			if (uType == 1)
				return Add(cxDesired > 0 ? new Icon(file, cxDesired, cyDesired) : new Icon(file));
			// Any type other than 0 and 1 is loaded as a cursor file here, and cxDesired and
			// cyDesired are ignored for bitmaps and cursors, which LoadImage would size to them.
			return Add(new Cursor(file));
		}
		#endregion
	}
}
