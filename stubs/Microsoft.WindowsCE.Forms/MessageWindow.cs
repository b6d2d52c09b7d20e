// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.MessageWindow: a hidden window whose
// messages reach WndProc, built over Mono's NativeWindow.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class MessageWindow : IDisposable
	{
		private Receiver m_Receiver;
		private System.Windows.Forms.Message m_Current;

		public MessageWindow()
		{
			m_Receiver = new Receiver(this);
			CreateParams cp = new CreateParams();
			cp.Caption = "";
			m_Receiver.CreateHandle(cp);
		}

		public IntPtr Hwnd
		{
			get { return m_Receiver.Handle; }
		}

		/// <summary>
		/// Only Result passes from m to default handling, which gets the message as received; the
		/// Compact Framework passes m itself.
		/// </summary>
		protected virtual void WndProc(ref Message m)
		{
			m_Current.Result = m.Result;
			m_Receiver.Default(ref m_Current);
			m.Result = m_Current.Result;
		}

		public void Dispose()
		{
			if (m_Receiver.Handle != IntPtr.Zero)
				m_Receiver.ReleaseHandle();
		}

		private class Receiver : NativeWindow
		{
			private MessageWindow m_Owner;

			public Receiver(MessageWindow owner)
			{
				m_Owner = owner;
			}

			public void Default(ref System.Windows.Forms.Message m)
			{
				base.WndProc(ref m);
			}

			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				Message msg = Message.Create(m.HWnd, m.Msg, m.WParam, m.LParam);
				m_Owner.m_Current = m;
				m_Owner.WndProc(ref msg);
				m.Result = msg.Result;
			}
		}
	}
}
