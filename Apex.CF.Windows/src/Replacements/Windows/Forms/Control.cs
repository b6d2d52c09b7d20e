/*
 * Builds the current modifier-key flags by querying the live state of the Shift, Alt and Control
 * keys and OR-ing together those that are down.
 */
using System.Windows.Forms;

namespace Apex.CF.Replacements.Windows.Forms
{
	public class Control
	{
		public static Keys ModifierKeys
		{
			get
			{
				Keys keys = Keys.None;
				// The 0x8000 bit of GetKeyState's result is set while the key is held down.
				if ((Replacements.Windows.Forms.Win32.GetKeyState((int)Keys.ShiftKey) & 0x8000) == 0x8000)
				{
					keys |= Keys.Shift;
				}
				if ((Replacements.Windows.Forms.Win32.GetKeyState((int)Keys.Menu) & 0x8000) == 0x8000)
				{
					keys |= Keys.Alt;
				}
				if ((Replacements.Windows.Forms.Win32.GetKeyState((int)Keys.ControlKey) & 0x8000) == 0x8000)
				{
					keys |= Keys.Control;
				}
				return keys;
			}
		}
    }
}
