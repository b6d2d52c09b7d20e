// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.InputPanel: the soft input panel (SIP),
// which takes the bottom of the screen while it is enabled.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		private const int PanelHeight = 80;
		private bool m_Enabled;

		public event EventHandler EnabledChanged;

		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (EnabledChanged != null)
					EnabledChanged(this, EventArgs.Empty);
			}
		}

		public Rectangle Bounds
		{
			get
			{
				Rectangle screen = Screen.PrimaryScreen.WorkingArea;
				return new Rectangle(screen.Left, screen.Bottom - PanelHeight, screen.Width, PanelHeight);
			}
		}

		public Rectangle VisibleDesktop
		{
			get
			{
				Rectangle screen = Screen.PrimaryScreen.WorkingArea;
				if (m_Enabled)
					screen.Height -= PanelHeight;
				return screen;
			}
		}
	}
}
