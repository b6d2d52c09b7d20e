/*
 * Declares P/Invoke bindings into coredll.dll, the Windows CE core library, for GDI drawing,
 * window management and message sending, with the structures, enums and packing helpers their
 * parameters need. Every method is static on one class, so callers use them directly and no state
 * is shared. Handles come back as IntPtr, and each acquired one must go through its matching
 * release: GetDC with ReleaseDC, CreateCompatibleDC with DeleteDC, and created pens, brushes,
 * fonts, bitmaps and regions with DeleteObject. Text entry points bind to the W forms with Unicode
 * marshaling, so strings and char arrays cross as UTF-16.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.Win32API
{
    public class WindowsAPI
    {
        /// <summary>
        /// The Win32 path length limit in characters, counting the terminating null; it also sizes
        /// the buffer GetWindowText reads titles into.
        /// </summary>
        public const uint MAX_PATH = 260;

        #region Structures
        /// <summary>
        /// Sequential layout keeps the declared field order, so these structs can be passed by ref
        /// or out to the native calls below; reordering or adding fields breaks that marshaling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public uint idFrom;
            public int code;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public uint cbData;
            public IntPtr lpData;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPOS
        {
            public IntPtr hwnd;
            public IntPtr hwndInsertAfter;
            public int x;
            public int y;
            public int cx;
            public int cy;
            public uint flags;
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct LOGPEN
        {
            public PenStyle lopnStyle;
            /// <summary>
            /// GDI reads only x as the pen width and ignores y.
            /// </summary>
            public POINT lopnWidth;
            /// <summary>
            /// A COLORREF value, as built by RGB.
            /// </summary>
            public uint lopnColor;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOGFONTW
        {
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            public FontWeight lfWeight;
            public byte lfItalic;
            public byte lfUnderline;
            public byte lfStrikeOut;
            public byte lfCharSet;
            public byte lfOutPrecision;
            public byte lfClipPrecision;
            public byte lfQuality;
            public byte lfPitchAndFamily;
            /// <summary>
            /// ByValTStr with the Unicode char set embeds 32 UTF-16 characters inline, matching the
            /// native face-name array; the last slot holds the terminator, so names longer than 31
            /// characters are cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }
        #endregion

        #region Enumerations
        public enum PenStyle : uint
        {
            PS_SOLID = 0,
            PS_DASH = 1,
            PS_NULL = 5
        }
        public enum FontWeight : int
        {
            DontCare = 0,
            Normal = 400,
            Bold = 700
        }
        public enum BackgroundMode : int
        {
            Transparent = 1,
            Opaque = 2
        }
        public enum StockObject : int
        {
            NULL_BRUSH = 5,
            SYSTEM_FONT = 13
        }
        public enum DeviceCapsIndex : int
        {
            LOGPIXELSX = 88,
            LOGPIXELSY = 90
        }
        /// <summary>
        /// Raster operation codes for BitBlt and PatBlt: SRCCOPY copies the source pixels, PATCOPY
        /// paints with the brush selected into the destination.
        /// </summary>
        public enum Rop : uint
        {
            SRCCOPY = 0x00CC0020,
            PATCOPY = 0x00F00021
        }
        public enum GetWindowCommand : uint
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5
        }
        public enum WindowsMessage : int
        {
            SETFONT = 0x0030,
            GETFONT = 0x0031,
            WM_WINDOWPOSCHANGED = 0x0047,
            NOTIFY = 0x004E
        }
        #endregion

        #region Macros
        /// <summary>
        /// Packs a COLORREF with red in the low byte, then green, then blue, and a zero high byte;
        /// RGB(255, 128, 0) gives 0x000080FF.
        /// </summary>
        public static uint RGB(byte r, byte g, byte b)
        {
            return (uint)(r | (g << 8) | (b << 16));
        }

        /// <summary>
        /// MAKELONG(0x0010, 0x0020) gives 0x00200010; the shift is done in int, so a high word of
        /// 0x8000 or more sets the sign bit, but the uint cast keeps the same bits.
        /// </summary>
        public static uint MAKELONG(ushort low, ushort high)
        {
            return (uint)(low | (high << 16));
        }

        /// <summary>
        /// Reinterprets the packed value as int to fit SendMessageW's int lParam; a high word of
        /// 0x8000 or more gives a negative number with the same bits.
        /// </summary>
        public static int MAKELPARAM(ushort low, ushort high)
        {
            return (int)MAKELONG(low, high);
        }
        #endregion

        #region GDI
        /// <summary>
        /// With IntPtr.Zero this returns the screen DC, as ConvertPage uses it; each DC obtained
        /// here must be returned through ReleaseDC with the same hWnd.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("coredll.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);
        [DllImport("coredll.dll")]
        public static extern int DeleteDC(IntPtr hdc);
        /// <summary>
        /// Returns the object of the same kind that was selected before; put it back before
        /// deleting the new object or the DC, because GDI does not delete an object that is still
        /// selected.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);
        [DllImport("coredll.dll")]
        public static extern int DeleteObject(IntPtr ho);
        /// <summary>
        /// Stock objects belong to the system and must not be passed to DeleteObject.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr GetStockObject(StockObject i);
        /// <summary>
        /// Bound only for LOGFONTW, so it reads a font handle's description; c should be the
        /// marshaled size of LOGFONTW.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetObjectW", CharSet = CharSet.Unicode)]
        public static extern int GetObjectW(IntPtr h, int c, ref LOGFONTW pv);
        [DllImport("coredll.dll")]
        public static extern BackgroundMode SetBkMode(IntPtr hdc, BackgroundMode mode);
        [DllImport("coredll.dll")]
        public static extern uint SetTextColor(IntPtr hdc, uint color);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreatePenIndirect(ref LOGPEN plpen);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateSolidBrush(uint color);
        [DllImport("coredll.dll", EntryPoint = "CreateFontIndirectW", CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFontIndirectW(ref LOGFONTW lplf);
        [DllImport("coredll.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, DeviceCapsIndex index);
        [DllImport("coredll.dll")]
        public static extern int PatBlt(IntPtr hdc, int x, int y, int w, int h, Rop rop);
        [DllImport("coredll.dll")]
        public static extern int BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, Rop rop);
        /// <summary>
        /// cpt is the number of points used from apt and must not exceed its length; Polygon joins
        /// the last point back to the first, Polyline does not.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int Polyline(IntPtr hdc, POINT[] apt, int cpt);
        [DllImport("coredll.dll")]
        public static extern int Polygon(IntPtr hdc, POINT[] apt, int cpt);
        /// <summary>
        /// lprect and lpDx are raw pointers, so callers pass IntPtr.Zero when they have no clip
        /// rectangle or spacing array; c counts the chars drawn, so lpString needs no terminator.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "ExtTextOutW", CharSet = CharSet.Unicode)]
        public static extern int ExtTextOutW(IntPtr hdc, int x, int y, uint options, IntPtr lprect, char[] lpString, uint c, IntPtr lpDx);
        /// <summary>
        /// Measures the first c chars in logical units using the font selected into hdc.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode)]
        public static extern int GetTextExtentPoint32W(IntPtr hdc, char[] lpString, int c, out SIZE psizl);
        [DllImport("coredll.dll")]
        public static extern IntPtr CreateRectRgn(int x1, int y1, int x2, int y2);
        [DllImport("coredll.dll")]
        public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
        [DllImport("coredll.dll")]
        public static extern int IntersectClipRect(IntPtr hdc, int left, int top, int right, int bottom);
        /// <summary>
        /// lpbmi holds a raw BITMAPINFO header plus room for the colour table, which GDI reads or
        /// fills as the call requires.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int GetDIBits(IntPtr hdc, IntPtr hbm, uint start, uint cLines, byte[] lpvBits, byte[] lpbmi, uint usage);
        #endregion

        #region Windows
        [DllImport("coredll.dll")]
        public static extern int IsWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        public static extern int DestroyWindow(IntPtr hWnd);
        [DllImport("coredll.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("coredll.dll")]
        public static extern int MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, int bRepaint);
        /// <summary>
        /// Either argument may be null to match any class or any title.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("coredll.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, GetWindowCommand uCmd);
        [DllImport("coredll.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)]
        public static extern int GetWindowTextW(IntPtr hWnd, [Out] char[] lpString, int nMaxCount);
        [DllImport("coredll.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Reads into a fixed MAX_PATH buffer; GetWindowTextW copies at most 259 chars plus a
        /// terminator and returns the count without it, so longer titles are cut, and a failed call
        /// or bad handle returns 0, giving an empty string.
        /// </summary>
        public static string GetWindowText(IntPtr hWnd)
        {
            char[] text = new char[MAX_PATH];
            int length = GetWindowTextW(hWnd, text, text.Length);
            return new string(text, 0, length);
        }

        /// <summary>
        /// The four overloads share the SendMessageW entry point and differ only in how lParam is
        /// marshaled: an int by value (MAKELPARAM packs two words), a pointer to an int the
        /// receiver can write back, a pointer to a UTF-16 string, or a pointer to a list-view item
        /// struct.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
        public static extern int SendMessageW(IntPtr hWnd, uint Msg, uint wParam, int lParam);
        [DllImport("coredll.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
        public static extern int SendMessageW(IntPtr hWnd, uint Msg, uint wParam, ref int lParam);
        [DllImport("coredll.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
        public static extern int SendMessageW(IntPtr hWnd, uint Msg, uint wParam, string lParam);
        [DllImport("coredll.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)]
        public static extern int SendMessageW(IntPtr hWnd, uint Msg, uint wParam, ref ListViewAPI.LVITEMW lParam);
        #endregion
    }
}
