// Stand-in for the Pocket PC host: aygshell.dll, the shell's dialog helper.
using System;

namespace PlusDraw.Host
{
	public static class Aygshell
	{
		// SHInitDialog sizes a dialog to the Pocket PC screen; here the dialog keeps its own size.
		public static int SHInitDialog(IntPtr pshidi)
		{
			return 1;
		}
	}
}
