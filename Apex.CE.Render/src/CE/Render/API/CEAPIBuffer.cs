using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Apex.Render;
using Apex.CF.Win32API;

namespace Apex.CE.Render.API
{
	public sealed class CEAPIBuffer : PixelBuffer, IDisposable
	{
		IntPtr hDC, hBitmap, NullBitmap;
		int m_Width, m_Height;
		public IntPtr DC { get { return hDC; } }

		bool m_Disposed = false;
		public CEAPIBuffer(int width, int height)
		{
			m_Width = width;
			m_Height = height;

			IntPtr hScreenDC = WindowsAPI.GetDC(IntPtr.Zero);

			hDC = WindowsAPI.CreateCompatibleDC(hScreenDC);
			hBitmap = WindowsAPI.CreateCompatibleBitmap(hScreenDC, this.Width, this.Height);

			WindowsAPI.ReleaseDC(IntPtr.Zero, hScreenDC);

			NullBitmap = WindowsAPI.SelectObject(hDC, hBitmap);
		}

		public CEAPIBuffer(IntPtr hblitDC, int width, int height)
		{
			m_Width = width;
			m_Height = height;

			hDC = WindowsAPI.CreateCompatibleDC(hblitDC);
			hBitmap = WindowsAPI.CreateCompatibleBitmap(hblitDC, this.Width, this.Height);

			NullBitmap = WindowsAPI.SelectObject(hDC, hBitmap);
		}

		~CEAPIBuffer() { Dispose(); }

		public override void Dispose()
		{
			if (!m_Disposed)
			{
				m_Disposed = true;
				WindowsAPI.DeleteObject(WindowsAPI.SelectObject(hDC, NullBitmap));
				WindowsAPI.DeleteDC(hDC);
				hDC = hBitmap = NullBitmap = IntPtr.Zero;
			}
		}

		public override Engine Engine { get { return Win32.Instance; } }
		public override bool IsDisposed { get { return m_Disposed; } }

		public override int Width { get { return m_Width;	} }
		public override int Height { get { return m_Height; } }

		#region Copy Pixel Buffer

		//Bitmaps are aligned on DWORD boundaries, that is a bitmap 
		//can start only on byte 0, 4, 8... This function returnes 
		//the number of bytes per raster line.
		private static int BytesPerLine(int nWidth, int nBitsPerPixel)
		{
			return (((nWidth * nBitsPerPixel) + 31) & ~31) / 8;
		}

		// Writes the buffer as a 32 bits per pixel bitmap file: BITMAPFILEHEADER, BITMAPINFOHEADER
		// and the rows bottom-up, as GetDIBits gives them.
		public override void Save(string filename)
		{
			int sizeImage = BytesPerLine(m_Width, 32) * m_Height;
			byte[] info = new byte[40];
			BitConverter.GetBytes(info.Length).CopyTo(info, 0);
			BitConverter.GetBytes(m_Width).CopyTo(info, 4);
			BitConverter.GetBytes(m_Height).CopyTo(info, 8);
			BitConverter.GetBytes((short)1).CopyTo(info, 12);
			BitConverter.GetBytes((short)32).CopyTo(info, 14);
			byte[] bits = new byte[sizeImage];

			// the bitmap must not be selected into a DC while its bits are read
			WindowsAPI.SelectObject(hDC, NullBitmap);
			WindowsAPI.GetDIBits(hDC, hBitmap, 0, (uint)m_Height, bits, info, 0);
			WindowsAPI.SelectObject(hDC, hBitmap);

			using (BinaryWriter writer = new BinaryWriter(File.Create(filename)))
			{
				writer.Write((ushort)0x4D42);
				writer.Write(14 + info.Length + sizeImage);
				writer.Write(0);
				writer.Write(14 + info.Length);
				writer.Write(info);
				writer.Write(bits);
			}
		}

		#endregion
	}
}
