/*
 * Converts between a font and a device font handle (HFONT) through the LOGFONT that describes it;
 * sizes go between points and pixels at the screen's vertical resolution.
 */
using System;
using Apex.CF.Win32API;

namespace Apex.CF.Replacements.Drawing
{
	public sealed class Font
	{
		private System.Drawing.Font m_Font;

		public Font(System.Drawing.Font font)
		{
			m_Font = font;
		}

		/// <summary>
		/// GetObjectW fills the LOGFONT and returns 0 for a handle that is not a font, which
		/// throws. A weight at or above bold sets Bold, and each nonzero flag byte adds its style.
		/// </summary>
		public static System.Drawing.Font FromHfont(IntPtr hfont)
		{
			WindowsAPI.LOGFONTW logfont = new WindowsAPI.LOGFONTW();
			if (WindowsAPI.GetObjectW(hfont, System.Runtime.InteropServices.Marshal.SizeOf(typeof(WindowsAPI.LOGFONTW)), ref logfont) == 0)
				throw new ArgumentException("Not a valid font handle.", "hfont");

			System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
			if (logfont.lfWeight >= WindowsAPI.FontWeight.Bold)
				style |= System.Drawing.FontStyle.Bold;
			if (logfont.lfItalic != 0)
				style |= System.Drawing.FontStyle.Italic;
			if (logfont.lfUnderline != 0)
				style |= System.Drawing.FontStyle.Underline;
			if (logfont.lfStrikeOut != 0)
				style |= System.Drawing.FontStyle.Strikeout;

			// lfHeight may be negative (character height) or positive (cell height); Abs treats
			// both as the size, so -16 at 96 dpi gives 16 * 72 / 96 = 12 points.
			return new System.Drawing.Font(logfont.lfFaceName, Math.Abs(logfont.lfHeight) * 72f / ScreenLogPixelsY(), style);
		}

		public IntPtr ToHfont()
		{
			WindowsAPI.LOGFONTW logfont = new WindowsAPI.LOGFONTW();
			// A negative height asks for character height: 12 points at 96 dpi gives -round(12 *
			// 96 / 72) = -16, the inverse of FromHfont.
			logfont.lfHeight = -(int)Math.Round(m_Font.SizeInPoints * ScreenLogPixelsY() / 72f);
			logfont.lfWeight = m_Font.Bold ? WindowsAPI.FontWeight.Bold : WindowsAPI.FontWeight.Normal;
			logfont.lfItalic = (byte)(m_Font.Italic ? 1 : 0);
			logfont.lfUnderline = (byte)(m_Font.Underline ? 1 : 0);
			logfont.lfStrikeOut = (byte)(m_Font.Strikeout ? 1 : 0);
			logfont.lfFaceName = m_Font.Name;
			// The HFONT is a new GDI object that the caller must free with DeleteObject.
			return WindowsAPI.CreateFontIndirectW(ref logfont);
		}

		/// <summary>
		/// Reads the screen DC on each call and releases it after the DPI is read.
		/// </summary>
		private static int ScreenLogPixelsY()
		{
			IntPtr hdc = WindowsAPI.GetDC(IntPtr.Zero);
			int dpi = WindowsAPI.GetDeviceCaps(hdc, WindowsAPI.DeviceCapsIndex.LOGPIXELSY);
			WindowsAPI.ReleaseDC(IntPtr.Zero, hdc);
			return dpi;
		}
	}
}
