using System;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using Apex.CF;

using System.Windows.Forms;

namespace Apex.CF
{
	public class FormHelper
	{
		public const string dotNETCFClassName = "#NETCF_AGL_BASE_" ;

		private static bool FindChildByTextPath( ArrayList WindowNames, IntPtr Parent, ref IntPtr ChildFound )
		{
			bool				boReturn = false;
			IntPtr				hWndChild;
			hWndChild = Win32API.WindowsAPI.GetWindow( Parent, Win32API.WindowsAPI.GetWindowCommand.GW_CHILD );
			String				Text = "";
			while( hWndChild != IntPtr.Zero )
			{
				Text = Win32API.WindowsAPI.GetWindowText( hWndChild );
				if( Text == (String)WindowNames[0] )
				{
					if( WindowNames.Count == 1 )
					{
						boReturn		= true;
						ChildFound		= hWndChild;
						break;
					}
					else
					{
						ArrayList		newNames = new ArrayList();
						newNames.AddRange( WindowNames );
						newNames.RemoveAt(0);
						if( FindChildByTextPath( newNames, hWndChild, ref ChildFound ) )
						{
							boReturn	= true;
							break;
						}
					}
				}
				hWndChild = Win32API.WindowsAPI.GetWindow( hWndChild, Win32API.WindowsAPI.GetWindowCommand.GW_HWNDNEXT );
			}
			return boReturn;
		}
		/// <summary>
		/// Get's the window handle for a .NET CF form/dialog.
		/// </summary>
		public static IntPtr GetCFControlWindowHandle( Control control )
		{
			return control.Handle;
			ArrayList			Hierarchy = new ArrayList();
			Control				TheControl = control;

			while( TheControl.Parent != null )
			{
				Hierarchy.Add( TheControl.Text );
				TheControl = TheControl.Parent;
			}
			Hierarchy.Reverse();

			IntPtr				hWndParent;
			IntPtr				hWndControl = IntPtr.Zero;
			hWndParent = Win32API.WindowsAPI.FindWindow( dotNETCFClassName, TheControl.Text );

			if( hWndParent != IntPtr.Zero && Hierarchy.Count > 0 )
			{
				if( !FindChildByTextPath( Hierarchy, hWndParent, ref hWndControl ) )
				{
					hWndControl = IntPtr.Zero;
				}
			}
			else if( hWndParent != IntPtr.Zero )
			{
				hWndControl		= hWndParent;
			}
			return hWndControl;
		}

		public static DialogResult ShowDialog( Form Child, Control Parent )
		{
			ShowDialogAsChild			hlpr = new ShowDialogAsChild( Parent, Child );
			hlpr.Show();
			return hlpr.DialogResult;
		}

		private class ShowDialogAsChild
		{
			private Control				m_Parent;
			private Form				m_Child;
			private string				m_PreviousParentText;
			private string				m_PreviousChildText;
			private bool				m_PreviousChildMinimizeBox;
			private bool				m_PreviousChildMaximizeBox;
			private System.ComponentModel.CancelEventHandler	ClosingEvent;
			private System.ComponentModel.CancelEventHandler	ParentClosingEvent;
			private bool				m_ChildDone;
			private bool				m_ParentClosing;
			private DialogResult		m_DialogResult;
			private Timer				m_Timer;


			public ShowDialogAsChild( Control parent, Form child )
			{
				m_Parent				= parent;
				m_Child					= child;
				ClosingEvent			= new System.ComponentModel.CancelEventHandler( m_Child_Closing );
				ParentClosingEvent		= new System.ComponentModel.CancelEventHandler( m_Parent_Closing );
			}
			public void Show()
			{
				// Place the text of the parent into a local variable so that I can switch back later
				m_PreviousParentText	= m_Parent.Text;
				m_PreviousChildText		= m_Child.Text;
				// copy the text of the parent to the text of the child. this will provide the only way
				// to determine the window handle of a child
				m_Child.Text			= m_PreviousParentText;
				// Let everything button up so that the text is synchronized
				Application.DoEvents();

				// Attach the closing event to the child form; a close from here on ends the loop below
				m_ChildDone				= false;
				m_Child.Closing			+= ClosingEvent;
				((Form)m_Parent).Closing	+= ParentClosingEvent;
				// save off the state of the values, store old ones, push in new ones
				m_PreviousChildMinimizeBox	= m_Child.MinimizeBox;
				if( m_PreviousChildMinimizeBox )
				{
					m_Child.MinimizeBox		= false;
				}
				m_PreviousChildMaximizeBox	= m_Child.MaximizeBox;
				if( m_PreviousChildMaximizeBox )
				{
					m_Child.MaximizeBox		= false;
				}
				// Show the child. Leave the parent visible so that it keeps the subform
				// and the target child window in the same window space
				m_Child.Show();

				// Wipe out the text of the parent. This effectively hides the window
				m_Parent.Text			= "";
				// sync up the text state
				Application.DoEvents();

				// The control pressed to show the child (a toolbar acts on the release) keeps the mouse
				// capture until its handler returns, after this loop: let it go, so the child gets the next press
				foreach( Control Pressed in m_Parent.Controls )
				{
					Pressed.Capture			= false;
				}

				while( !m_ChildDone )
				{
					WindowThreadSleep.Sleep( 10 );
				}
				((Form)m_Parent).Closing	-= ParentClosingEvent;
				if( m_ParentClosing )
				{
					((Form)m_Parent).Close();
				}
			}

			private void Hide()
			{

				if( m_Child.MinimizeBox != m_PreviousChildMinimizeBox )
				{
					m_Child.MinimizeBox		= m_PreviousChildMinimizeBox;
				}
				if( m_Child.MaximizeBox != m_PreviousChildMaximizeBox )
				{
					m_Child.MaximizeBox		= m_PreviousChildMaximizeBox;
				}
				m_Parent.Text			= m_PreviousParentText;
				m_Parent.Show();
				m_Parent.Focus();
				m_Child.Hide();
				m_Child.Text			= m_PreviousChildText;
				m_DialogResult			= m_Child.DialogResult;
			}

			private void m_Child_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
				if( !m_ChildDone )
				{
					m_ChildDone				= true;
					m_Child.Closing -= ClosingEvent;
					e.Cancel				= true;
					Hide();
				}
			}

			// A parent closed while the child is shown (and not kept open by a handler before this one) closes the child
			// first and itself once the loop is done: destroyed in the loop's DoEvents, it would leave an Application.Run
			// of it waiting for good, as Mono's DoEvents drops the quit message that the destruction posts
			private void m_Parent_Closing(object sender, System.ComponentModel.CancelEventArgs e)
			{
				if( !e.Cancel )
				{
					m_ParentClosing			= true;
					e.Cancel				= true;
					m_Child.Close();
				}
			}

			public DialogResult DialogResult
			{
				get { return m_DialogResult; }
			}
		}


	}
}
