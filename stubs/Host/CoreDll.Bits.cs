// Stand-in for the Pocket PC host: coredll.dll's GetDIBits over System.Drawing. The rows of a
// bitmap are copied out as 32-bit pixels (blue, green, red, unused), bottom-up unless the
// BITMAPINFOHEADER's height is negative; other bit counts are not written.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace PlusDraw.Host
{
	public static partial class CoreDll
	{
		public static int GetDIBits(IntPtr hdc, IntPtr hbm, int start, int cLines, IntPtr lpvBits, IntPtr lpbmi, int usage)
		{
			lock (s_Lock)
			{
				Bitmap bitmap = Get(hbm) as Bitmap;
				if (bitmap == null || lpvBits == IntPtr.Zero || Marshal.ReadInt16(lpbmi, 14) != 32)
					return 0;
				bool topDown = Marshal.ReadInt32(lpbmi, 8) < 0;
				int lines = Math.Max(0, Math.Min(cLines, bitmap.Height - start));
				BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
				byte[] row = new byte[bitmap.Width * 4];
				for (int i = 0; i < lines; i++)
				{
					int y = topDown ? start + i : bitmap.Height - 1 - start - i;
					Marshal.Copy((IntPtr)((long)data.Scan0 + (long)y * data.Stride), row, 0, row.Length);
					Marshal.Copy(row, 0, (IntPtr)((long)lpvBits + (long)i * row.Length), row.Length);
				}
				bitmap.UnlockBits(data);
				return lines;
			}
		}
	}
}
