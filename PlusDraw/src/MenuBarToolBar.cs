using System.Windows.Forms;

namespace PlusDraw
{
	/// <summary>
	/// On the device a form's toolbar lies in the menu bar, outside the form, and never takes the keyboard.
	/// Here it is docked inside the form, where a click would leave the focus on it and the keys would no
	/// longer reach the plan view or the list: it is not selectable, so the focus stays where it was.
	/// </summary>
	internal class MenuBarToolBar : ToolBar
	{
		public MenuBarToolBar()
		{
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
