/*
 * Supplies a single shared rendering engine that creates CEAPIDevice and CEAPIBuffer objects,
 * either for drawing into a control with a given buffer size or for drawing into a pixel buffer it
 * created.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Apex.Render;
using Apex.CF.Win32API;
using Apex.CE.Render.API;

using Apex.CF;


namespace Apex.CE.Render
{
	public sealed class Win32 : Apex.Render.Engine
	{
		public static readonly Apex.Render.Engine Instance = new Win32();

		private Win32() { }

		public override Apex.Render.Device CreateDevice(Control control, int bufferWidth, int bufferHeight)
		{
			return new CEAPIDevice(control, bufferWidth, bufferHeight);
		}

		public override Apex.Render.PixelBuffer CreatePixelBuffer(int width, int height)
		{
			return new CEAPIBuffer(width, height);
		}

		public override Apex.Render.Device CreateDevice(Apex.Render.PixelBuffer pixelBuffer)
		{
			// Only a CEAPIBuffer, such as CreatePixelBuffer returns, can back a device; any other
			// PixelBuffer type, or null, throws.
			if (pixelBuffer is CEAPIBuffer == false) throw new InvalidOperationException();

			return new CEAPIDevice((CEAPIBuffer)pixelBuffer);
		}
	}
}
