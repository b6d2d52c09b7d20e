using System;
using System.Runtime.InteropServices;

using Apex.CF.Win32API;
using Microsoft.WindowsCE.Forms;

namespace Apex.CF
{
	public class SubclassHelper : MessageWindow
	{
		#region Unmanaged imports and stuff
		[DllImport("SubClassHelper.dll", EntryPoint="ax_CF_SubClassHelper_Create")]
		private static extern void ax_CF_SubClassHelper_Create( IntPtr hWndSubClass, IntPtr hWndInterceptor, out IntPtr pSubClassHelper );

		[DllImport("SubClassHelper.dll", EntryPoint="ax_CF_SubClassHelper_Destroy")]
		private static extern void ax_CF_SubClassHelper_Destroy( IntPtr pSubClassHelper );

        [DllImport("SubClassHelper.dll", EntryPoint="ax_CF_SubClassHelper_CallSubClass")]
		private static extern IntPtr ax_CF_SubClassHelper_CallSubClass( IntPtr pSubClassHelper, IntPtr hwnd, uint uMsg, IntPtr wParam, IntPtr lParam );


		private struct MessageInfo
		{
			public IntPtr wParam;
			public IntPtr lParam;
		};

		public delegate void RecievedMessageEventHandler( object sender, ref RecievedMessageEventArgs e);
		#endregion

		public class RecievedMessageEventArgs : EventArgs
		{
			private bool m_Processed;
			private Message m_Message;
			internal RecievedMessageEventArgs( Message message, bool processed )
			{
				m_Message			= message;
				m_Processed			= processed;
			}
			/// <summary>
			/// Use this to determine if the message was processed or not. Of course, if you use this
			/// you will need to set the value.
			/// </summary>
			public bool Processed
			{
				get { return m_Processed; }
				set { m_Processed = value; }
			}
			/// <summary>
			/// Use this to get access to the Message so that you can determine if it is the message you are looking for.
			/// /// </summary>
			public Message Message
			{
				get { return m_Message; }
				set { m_Message = value; }
			}

		}

		private IntPtr m_hwndSubClass;
		private IntPtr m_NativeSubClassHelper;
		public event RecievedMessageEventHandler RecievedMessage;


		/// <summary>
		/// Creates an instance of the SubClassHelper that represents the window by <paramref name="hWnd">handle</paramref>.
		/// The helper is fully functional when the constructor returns.
		/// </summary>
		/// <param name="hWnd"></param>
		public SubclassHelper( IntPtr hWnd )
		{
			// Need a valid handle
			m_hwndSubClass			= hWnd;
			if( m_hwndSubClass == IntPtr.Zero )
			{
				throw new ArgumentNullException();
			}

			ax_CF_SubClassHelper_Create( m_hwndSubClass, Hwnd, out m_NativeSubClassHelper );

		}

		/// <summary>
		/// Creates an instance of the SubClassHelper that subclasses the native .NET CF Form derived class
		/// represented by <paramref name="form"/>. If there is no form, then an exception is thrown.
		/// The helper is fully functional when the constructor returns.
		/// </summary>
		/// <remarks>
		/// The SubClassHelper only subclasses the native window handle of the form. The entire .NET CF form infrastructure
		/// is not effected. For instance, if the SubClassHelper does subclass a .NET CF Form, and then a message is
		/// processed to resize the form, the .NET CF Form will most likely not resize its controls.
		/// </remarks>
		/// <param name="form">The .NETCF Form to subclass</param>
		public SubclassHelper( System.Windows.Forms.Form form )
		{
			m_hwndSubClass			= FormHelper.GetCFControlWindowHandle( form );
			if( m_hwndSubClass == IntPtr.Zero )
			{
				throw new ArgumentException("Unable to get window handle for form");
			}

			ax_CF_SubClassHelper_Create( m_hwndSubClass, Hwnd, out m_NativeSubClassHelper );
		}


		~SubclassHelper()
		{
			Dispose(false);
		}
		public new void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose( bool disposing )
		{
			ax_CF_SubClassHelper_Destroy( m_NativeSubClassHelper );
			m_hwndSubClass			= IntPtr.Zero;
			// call base inside of our own dispose so that everything is released
			// correctly
			base.Dispose();
		}
		protected override void WndProc(ref Message m)
		{
			if( m.Msg == 0x004a && m.WParam == m_hwndSubClass )
			{
				Message			msg = new Message();
				msg.Result		= IntPtr.Zero;
				msg.HWnd		= m.WParam;

				Win32API.WindowsAPI.COPYDATASTRUCT		cds = (Win32API.WindowsAPI.COPYDATASTRUCT)Marshal.PtrToStructure( m.LParam, typeof(Win32API.WindowsAPI.COPYDATASTRUCT) );
				msg.Msg			= (int)cds.dwData;

				MessageInfo		message = (MessageInfo)Marshal.PtrToStructure( cds.lpData, typeof( MessageInfo ) );
				msg.WParam		= message.wParam;
				msg.LParam		= message.lParam;

				if( RecievedMessage != null )
				{
					RecievedMessageEventArgs				args = new RecievedMessageEventArgs( msg, false );
					RecievedMessage( this, ref args);
					if( args.Processed )
					{
						m.Result		= args.Message.Result;
					}
					else
					{
						m.Result		= ax_CF_SubClassHelper_CallSubClass( m_NativeSubClassHelper, msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam );
					}
				}
				else
				{
					m.Result		= ax_CF_SubClassHelper_CallSubClass( m_NativeSubClassHelper, msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam );
				}
				// message handling complete
				return;
			}
		}
	}
}
