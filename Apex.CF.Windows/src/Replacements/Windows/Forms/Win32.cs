/*
 * Declares native entry points in coredll.dll for loading, setting, showing, copying, positioning
 * and destroying cursors, loading images and reading key state. The declarations are internal, so
 * only code in this assembly calls them. Control.ModifierKeys reads key state through GetKeyState.
 */
using System;

namespace Apex.CF.Replacements.Windows.Forms
{
	public class Win32
	{
		/// <summary>
		/// EntryPoint binds to the wide-character export LoadCursorW because the managed name
		/// differs from the export name.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint="LoadCursorW")]
		internal static extern IntPtr LoadCursor(IntPtr hInstance, CursorType cursor);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern bool DestroyCursor(IntPtr hCursor);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern IntPtr SetCursor(IntPtr hCursor);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern int ShowCursor(bool bShow);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern IntPtr CopyCursor(IntPtr pcur);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern bool GetCursorPos (
			ref Win32API.WindowsAPI.POINT lpPoint);

		[System.Runtime.InteropServices.DllImport("coredll.dll")]
		internal static extern bool SetCursorPos (
			int x, int y);

		/// <summary>
		/// These values are passed as LoadImage's uType to choose whether a bitmap, icon or cursor
		/// is loaded.
		/// </summary>
		public enum LI_Types : uint
		{
			IMAGE_BITMAP = 0,
			IMAGE_ICON = 1, 
			IMAGE_CURSOR = 2, 
		}

		/// <summary>
		/// Binds to the wide-character LoadImageW, with the name passed as a char array.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint="LoadImageW")]
		internal static extern IntPtr LoadImage( 
			IntPtr hinst, 
			char[] lpszName, 
			LI_Types uType, 
			int cxDesired,
			int cyDesired,
			uint fuLoad );

		/// <summary>
		/// Returns a short whose 0x8000 bit is set while the given virtual key is down.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("coredll.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern short GetKeyState(int virtKey);


	}
}
