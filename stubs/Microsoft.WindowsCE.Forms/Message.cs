// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.Message: a window message as the host delivers it.
using System;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		private IntPtr m_HWnd;
		private int m_Msg;
		private IntPtr m_WParam;
		private IntPtr m_LParam;
		private IntPtr m_Result;

		public IntPtr HWnd { get { return m_HWnd; } set { m_HWnd = value; } }
		public int Msg { get { return m_Msg; } set { m_Msg = value; } }
		public IntPtr WParam { get { return m_WParam; } set { m_WParam = value; } }
		public IntPtr LParam { get { return m_LParam; } set { m_LParam = value; } }
		public IntPtr Result { get { return m_Result; } set { m_Result = value; } }

		public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			Message m = new Message();
			m.m_HWnd = hWnd;
			m.m_Msg = msg;
			m.m_WParam = wparam;
			m.m_LParam = lparam;
			return m;
		}
	}
}
