/*
 * Turns the WM_NOTIFY messages sent by a document list control into .NET events, using a hidden
 * MessageWindow to receive them. WndProc reads the NMHDR header at lParam and drops notifications
 * whose idFrom differs from DocumentListID. For a matching control, it reads the same pointer
 * again as a DLNHDR, copies iItem and pszPath into a fresh args object, and raises the event for
 * that notification code. Each event stores its subscribers in a private delegate field, changed
 * only through synchronized add/remove accessors and read directly by WndProc. Windows sends
 * WM_NOTIFY to a control's parent, so this window's handle must be the one the list reports to,
 * and the ID must be set before notifications arrive.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using Apex.CF.Win32API;

namespace Apex.CE.UI.DocList
{
	/// <summary>
	/// Summary description for DocumentListNotification.
	/// </summary>
	public delegate void DocumentListNotificationEvent( DocumentListNotificationEventArgs e );

	/// <summary>
	/// Every handled code fills both fields in the same way from the DLNHDR, so a handler gets an
	/// Index and Pathname even for codes such as DLN_NOITEMS or DLN_NOHIT, where they may not name
	/// a real item.
	/// </summary>
	public class DocumentListNotificationEventArgs
	{
		public int Index;
		public string Pathname;
	}

	/// <summary>
	/// One instance serves one list control, chosen by DocumentListID; all event dispatch runs on
	/// the thread that pumps this window's messages.
	/// </summary>
	internal class DocumentListNotification : MessageWindow
	{
		/// <summary>
		/// Compared with NMHDR.idFrom on every WM_NOTIFY. It starts at 0, so before it is set, only
		/// a control whose ID is 0 gets its notifications turned into events.
		/// </summary>
		int m_DocumentListID = 0;
		
		/// <summary>
		/// Leaves the ID at 0; set DocumentListID before the list starts notifying.
		/// </summary>
		public DocumentListNotification()
		{
		}

		public DocumentListNotification( int documentListID )
		{
			m_DocumentListID = documentListID;
		}

		public int DocumentListID
		{
			get
			{
				return m_DocumentListID;
			}
			set
			{
				m_DocumentListID = value;
			}
		}
		
		protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m) 
		{
			// Only WM_NOTIFY is inspected here; every other message reaches base.WndProc
			// unchanged.
			if ( ((WindowsAPI.WindowsMessage)m.Msg) == WindowsAPI.WindowsMessage.NOTIFY )
			{
				// NMHDR is the common header at the start of every WM_NOTIFY lParam, so it is read
				// first to learn the sender ID and the code before the larger structure is read.
				WindowsAPI.NMHDR nHdr =(WindowsAPI.NMHDR)Marshal.PtrToStructure( m.LParam, typeof( WindowsAPI.NMHDR ) );

				// For example, with DocumentListID 5, a notification from control 7 takes the else
				// branch and returns, so it is swallowed and never reaches base.WndProc.
				if ( nHdr.idFrom == DocumentListID )
				{
					DocumentListNotificationEventArgs e = new DocumentListNotificationEventArgs();

					// A matching ID with a code not listed here leaves the switch and falls
					// through to base.WndProc; each listed code raises its event and returns.
					switch ( (DocListAPI.DocListNotification)nHdr.code )
					{
						case DocListAPI.DocListNotification.DLN_ITEMACTIVATED:
						{
							// DLNHDR begins with an NMHDR, so rereading the same lParam as the
							// larger struct gives iItem and pszPath after the header fields
							// already checked. Every case below repeats these three reads
							// unchanged.
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							// The field is read without the lock the accessors take. With no
							// subscribers it is null, so the notification is consumed, because the
							// case still returns instead of reaching base.WndProc.
							if ( ItemActivatedHandler != null ) ItemActivatedHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_ITEMCHANGED:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( ItemChangedHandler != null ) ItemChangedHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_ITEMCHANGING:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( ItemChangingHandler != null ) ItemChangingHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_DELETINGSEL:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( DeletingSelectionHandler != null ) DeletingSelectionHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_FOLDER:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( FolderChangedHandler != null ) FolderChangedHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_FILECHANGEINFO:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( FileChangeInfoHandler != null ) FileChangeInfoHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_NOHIT:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( NoHitHandler != null ) NoHitHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_NOITEMS:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( NoItemsHandler != null ) NoItemsHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_POSTUPDATE:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( PostUpdateHandler != null ) PostUpdateHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_PREDELETESEL:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( PreDeleteSelectionHandler != null ) PreDeleteSelectionHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_PREUPDATE:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( PreUpdateHandler != null ) PreUpdateHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_PRINT:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( PrintHandler != null ) PrintHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_UP:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( UpHandler != null ) UpHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_DOWN:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( DownHandler != null ) DownHandler( e );
							return;
						}
						case DocListAPI.DocListNotification.DLN_ESCAPE:
						{
							DocListAPI.DLNHDR dlNHDR = (DocListAPI.DLNHDR)Marshal.PtrToStructure( m.LParam, typeof( DocListAPI.DLNHDR ) );
							e.Index = dlNHDR.iItem;
							e.Pathname = (string)dlNHDR.pszPath;
							if ( EscapeHandler != null ) EscapeHandler( e );
							return;
						}
					}
				}
				else return;
			}
			// Reached for non-notify messages and for WM_NOTIFY codes from this list that the
			// switch does not handle.
			base.WndProc (ref m);
		}

		/// <summary>
		/// Backing delegate field for DeletingSelection, invoked directly by WndProc on
		/// DLN_DELETINGSEL; the same field-plus-accessor pattern repeats for every event below.
		/// </summary>
		DocumentListNotificationEvent DeletingSelectionHandler;
		public event DocumentListNotificationEvent DeletingSelection
		{
			// Synchronized on an instance accessor locks this object, so concurrent += and -= on
			// any of these events are serialized against each other.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				DeletingSelectionHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				DeletingSelectionHandler -= value;
			}
		}

		DocumentListNotificationEvent FileChangeInfoHandler;
		/// <summary>
		/// Raised for DLN_FILECHANGEINFO, with whatever iItem and pszPath the DLNHDR carries.
		/// </summary>
		public event DocumentListNotificationEvent FileChangeInfo
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				FileChangeInfoHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				FileChangeInfoHandler -= value;
			}
		}

		DocumentListNotificationEvent FolderChangedHandler;
		/// <summary>
		/// Raised for DLN_FOLDER; the handler's Pathname comes from pszPath like every other case.
		/// </summary>
		public event DocumentListNotificationEvent FolderChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				FolderChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				FolderChangedHandler -= value;
			}
		}

		DocumentListNotificationEvent ItemActivatedHandler;
		/// <summary>
		/// Raised for DLN_ITEMACTIVATED.
		/// </summary>
		public event DocumentListNotificationEvent ItemActivated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ItemActivatedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ItemActivatedHandler -= value;
			}
		}

		DocumentListNotificationEvent ItemChangedHandler;
		public event DocumentListNotificationEvent ItemChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ItemChangedHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ItemChangedHandler -= value;
			}
		}

		DocumentListNotificationEvent ItemChangingHandler;
		/// <summary>
		/// Raised for DLN_ITEMCHANGING, while ItemChanged is raised for DLN_ITEMCHANGED; both are
		/// dispatched one at a time, in the order the window receives them.
		/// </summary>
		public event DocumentListNotificationEvent ItemChanging
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ItemChangingHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ItemChangingHandler -= value;
			}
		}

		DocumentListNotificationEvent NoHitHandler;
		public event DocumentListNotificationEvent NoHit
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoHitHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoHitHandler -= value;
			}
		}

		DocumentListNotificationEvent NoItemsHandler;
		/// <summary>
		/// Raised for DLN_NOITEMS; Index here is simply the iItem value the sender placed in the
		/// header.
		/// </summary>
		public event DocumentListNotificationEvent NoItems
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				NoItemsHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				NoItemsHandler -= value;
			}
		}

		DocumentListNotificationEvent PostUpdateHandler;
		public event DocumentListNotificationEvent PostUpdate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				PostUpdateHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				PostUpdateHandler -= value;
			}
		}

		DocumentListNotificationEvent PreDeleteSelectionHandler;
		/// <summary>
		/// Raised for DLN_PREDELETESEL, separate from DeletingSelection, which follows
		/// DLN_DELETINGSEL.
		/// </summary>
		public event DocumentListNotificationEvent PreDeleteSelection
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				PreDeleteSelectionHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				PreDeleteSelectionHandler -= value;
			}
		}

		DocumentListNotificationEvent PreUpdateHandler;
		/// <summary>
		/// Raised for DLN_PREUPDATE; PostUpdate pairs with DLN_POSTUPDATE.
		/// </summary>
		public event DocumentListNotificationEvent PreUpdate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				PreUpdateHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				PreUpdateHandler -= value;
			}
		}

		DocumentListNotificationEvent PrintHandler;
		/// <summary>
		/// Raised for DLN_PRINT.
		/// </summary>
		public event DocumentListNotificationEvent Print
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				PrintHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				PrintHandler -= value;
			}
		}

		DocumentListNotificationEvent UpHandler;
		/// <summary>
		/// Raised for DLN_UP, as Down is for DLN_DOWN.
		/// </summary>
		public event DocumentListNotificationEvent Up
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				UpHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				UpHandler -= value;
			}
		}

		DocumentListNotificationEvent DownHandler;
		public event DocumentListNotificationEvent Down
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				DownHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				DownHandler -= value;
			}
		}

		DocumentListNotificationEvent EscapeHandler;
		/// <summary>
		/// Raised for DLN_ESCAPE, the last code WndProc handles; a new code needs its own case
		/// there as well as a field and event here.
		/// </summary>
		public event DocumentListNotificationEvent Escape
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				EscapeHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				EscapeHandler -= value;
			}
		}
	}
}
