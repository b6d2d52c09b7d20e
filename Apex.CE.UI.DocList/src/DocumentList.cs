/*
 * Wraps a native DocList window in a .NET CF control. The native window is created when the
 * control first gets a parent, moved under the control's own window and sized to it, and destroyed
 * on dispose. Folder, filter, filter index and font are kept in fields and pushed to the window
 * while it exists; the filter is only passed at creation, so changing it rebuilds the window.
 * Items, wave items and selection snapshots are read live through DocListAPI by index, and every
 * event is forwarded to the DocumentListNotification object. Until the window exists, counts are 0
 * and most actions do nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.WindowsCE.Forms;
using Apex.CF;
using Apex.CF.Replacements.Drawing;
using Apex.CF.Replacements.Text;
using Apex.CF.Win32API;

namespace Apex.CE.UI.DocList
{
	/// <summary>
	/// Summary description for DocumentList.
	/// </summary>
	public class DocumentList : System.Windows.Forms.Control
	{
		#region DocList View

		/// <summary>
		/// Zero whenever no native window exists; most members test it before calling DocListAPI.
		/// </summary>
		IntPtr DocListhwnd			= IntPtr.Zero;
		/// <summary>
		/// The HFONT last made by the Font setter; it is deleted when the next one replaces it.
		/// </summary>
		IntPtr hFont			= IntPtr.Zero;

		const ushort DefaultDocListID	= 102;
		ushort m_DocListId		= DefaultDocListID;
		const string DefaultFolder	= "";
		string m_Folder			= DefaultFolder;
		/// <summary>
		/// Pairs of description and pattern, each ended by a null character, as DocList_Create
		/// receives them.
		/// </summary>
		const string DefaultFilter		= "(*.*)\0*.*\0";
		string m_Filter			= DefaultFilter;
		int m_FilterIndex		= 0;
		DocumentListNotification m_Notification;

		/// <summary>
		/// The Handle to the DocList child window.
		/// </summary>
		internal IntPtr DocListHandle
		{
			get
			{
				return DocListhwnd;
			}
		}

		/// <summary>
		/// Does nothing if a window already exists, so reparenting the control does not create a
		/// second one.
		/// </summary>
		void CreateDocListWindow ()
		{
			if ( this.DocListhwnd == IntPtr.Zero )
			{
				m_Notification.DocumentListID = m_DocListId;
				DocListAPI.DOCLISTCREATE dlCreate = new DocListAPI.DOCLISTCREATE();
				dlCreate.dwStructSize = (uint)Marshal.SizeOf(dlCreate);
				// The window is created under the notification object's window and only afterwards
				// moved under this control.
				dlCreate.hwndParent = m_Notification.Hwnd;
				dlCreate.wId = DocListId;
				dlCreate.pszFolder = (StringPtr)m_Folder;
				dlCreate.pstrFilter = (StringPtr)m_Filter;
				dlCreate.wFilterIndex = (ushort)m_FilterIndex;

				DocListhwnd = DocListAPI.DocList_Create( ref dlCreate );

				// The struct is disposed right after the create call, before either of the throws
				// below can skip it.
				dlCreate.Dispose();

				if ( DocListhwnd == IntPtr.Zero )
					throw new Exception( "Couldn't create the DocList window." );

				if ( DocListAPI.DocList_ValidateFolder( DocListhwnd ) == false )
					throw new InvalidOperationException( "The folder is invalid." );

				IntPtr hwnd = FormHelper.GetCFControlWindowHandle( this );

				if ( hwnd == IntPtr.Zero )
					throw new Exception( "Couldn't initialize the DocList window." );
				
				// Reparenting and sizing to the control's full client area make the DocList fill
				// the control.
				WindowsAPI.SetParent( DocListhwnd, hwnd );
				WindowsAPI.MoveWindow( DocListhwnd, 0, 0, this.Width, this.Height, 0 );

				DocListAPI.DocList_Update( DocListhwnd );

				// The control's Font is taken from the DocList's own font, or the system font if
				// it reports none; assigning it runs the setter below, which sends a new HFONT
				// back to the window.
				IntPtr hfont = (IntPtr)WindowsAPI.SendMessageW( DocListhwnd, (uint)WindowsAPI.WindowsMessage.GETFONT, 0, 0 );
				if ( hfont != IntPtr.Zero )
					this.Font = Apex.CF.Replacements.Drawing.Font.FromHfont( hfont );
				else
					this.Font = Apex.CF.Replacements.Drawing.Font.FromHfont( WindowsAPI.GetStockObject( WindowsAPI.StockObject.SYSTEM_FONT ) );
			}

		}

		void DestroyDocListView ()
		{
			// IsWindow guards against a handle whose window is already gone; the field is cleared
			// either way.
			if ( DocListhwnd != IntPtr.Zero && WindowsAPI.IsWindow( DocListhwnd ) != 0 )
			{
				WindowsAPI.DestroyWindow( DocListhwnd );
			}
			DocListhwnd = IntPtr.Zero;
		}
		#endregion

		public DocumentList()
		{
			this.m_Notification		= new DocumentListNotification();
			this.m_Items			= new DocumentListItemCollection( this );
			this.m_WaveFileItems	= new WaveItemCollection( this );
		}

		protected override void Dispose(bool disposing)
		{
			// Runs whether or not disposing is true, so a finalizer call also destroys the native
			// window.
			this.DestroyDocListView();
			base.Dispose (disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			if ( DocListhwnd != IntPtr.Zero )
			{
				// The selection is snapshotted before the move and refresh, then set again on
				// every index still below the item count.
				SelectedIndexCollection nSelIdx = SelctedIndices;
				WindowsAPI.MoveWindow( DocListhwnd, 0, 0, this.Width, this.Height, 0 );
				DocListAPI.DocList_Refresh( DocListhwnd );

				foreach ( int nIdx in nSelIdx )
					if ( nIdx < Items.Count ) Items[nIdx].Selected = true;
			}
			base.OnResize (e);
		}

		public override void Refresh()
		{
			DocListAPI.DocList_Refresh( DocListhwnd );
			base.Refresh ();
		}

		public override System.Drawing.Font Font
		{
			get
			{
				// Each read rebuilds base.Font from the stored HFONT, so the value reflects the
				// last font set.
				if ( hFont != IntPtr.Zero )
					base.Font = Apex.CF.Replacements.Drawing.Font.FromHfont( hFont );
				return base.Font;
			}
			set
			{
				base.Font = value;
				Apex.CF.Replacements.Drawing.Font replFount = new Apex.CF.Replacements.Drawing.Font( base.Font );
				IntPtr newHFont = replFount.ToHfont();
				if ( DocListhwnd != IntPtr.Zero )
				{
					// The window gets the new font before the old HFONT is deleted, so it never
					// holds a deleted handle.
					WindowsAPI.SendMessageW( DocListhwnd, (uint)WindowsAPI.WindowsMessage.SETFONT, (uint)newHFont.ToInt32(), 0 );
				}
				if ( hFont != IntPtr.Zero ) WindowsAPI.DeleteObject( hFont );
				hFont = newHFont;
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			// The native window needs a parent window to exist, so creation waits for the first
			// parent.
			CreateDocListWindow();
			base.OnParentChanged (e);
		}

		/// <summary>
		/// Id of the document list.
		/// </summary>
		internal ushort DocListId
		{
			get
			{
				return m_DocListId;
			}
		}

		/// <summary>
		/// Get/Set the root folder of the document list.
		/// </summary>
		public string Folder
		{
			get
			{
				return m_Folder;
			}
			set
			{
				// With a window, the new folder is tried first; if the DocList rejects it the old
				// folder is restored, the exception thrown and m_Folder left unchanged. Without a
				// window the value is only validated at creation.
				if ( DocListhwnd != IntPtr.Zero )
				{
					DocListAPI.DocList_SetFolder( DocListhwnd, value );
					if ( DocListAPI.DocList_ValidateFolder( DocListhwnd ) == false )
					{
						DocListAPI.DocList_SetFolder( DocListhwnd, m_Folder );
						throw new InvalidOperationException("The folder is invalid.");
					}
				}
				m_Folder = value;
			}
		}

		/// <summary>
		/// Get/Set the filter of the document list.
		/// </summary>
		public string Filter
		{
			get
			{
				// The stored form uses null separators; callers see them as '|', e.g. the default
				// comes back as "(*.*)|*.*|".
				return m_Filter.Replace( '\0', '|' );
			}
			set
			{
				// "(*.*)|*.*" becomes "(*.*)\0*.*" and gains a final null, giving "(*.*)\0*.*\0";
				// a value already ending in '|' gains no extra null.
				m_Filter = value.Replace( '|', '\0' );
				if ( m_Filter.EndsWith("\0") == false ) m_Filter += "\0";
				if ( Parent != null )
				{
					// The filter reaches the DocList only through DocList_Create, so a new filter
					// needs a rebuilt window.
					DestroyDocListView();
					CreateDocListWindow();
				}
			}
		}

		/// <summary>
		/// Get/Set the filter index of the document list.
		/// </summary>
		public int FilterIndex
		{
			get
			{
				return m_FilterIndex;
			}
			set
			{
				if ( DocListhwnd != IntPtr.Zero )
				{
					DocListAPI.DocList_SetFilterIndex( DocListhwnd, value );
					// The index is read back, so the field holds what the DocList accepted rather
					// than the value passed.
					m_FilterIndex = DocListAPI.DocList_GetFilterIndex( DocListhwnd );

					DocListAPI.DocList_Refresh( DocListhwnd );
				}
				else m_FilterIndex = value;
			}
		}

		/// <summary>
		/// Get the Document List Item collection
		/// </summary>
		public DocumentListItemCollection Items
		{
			get
			{
				return m_Items;
			}
		}

		/// <summary>
		/// Get the selected items' indices.
		/// </summary>
		public SelectedIndexCollection SelctedIndices
		{
			get
			{
				// Each read builds a new snapshot by querying every item's selection, so store the
				// result instead of reading it repeatedly.
				return new SelectedIndexCollection( m_Items );
			}
		}

		DocumentListItemCollection m_Items = null;

		/// <summary>
		/// Get the Document List Wave Items collection
		/// </summary>
		public WaveItemCollection WaveFileItems
		{
			get
			{
				return m_WaveFileItems;
			}
		}

		/// <summary>
		/// Get the selected wave files indices.
		/// </summary>
		public SelectedIndexCollection SelectedWaveFileIndices
		{
			get
			{
				// The indices collected here are positions in the whole list, since the wave
				// collection's items carry their list index.
				return new SelectedIndexCollection( m_WaveFileItems );
			}
		}

		WaveItemCollection m_WaveFileItems = null;

		/// <summary>
		/// Deletes the selected items
		/// </summary>
		public void DeleteSelection()
		{
			if ( DocListhwnd != IntPtr.Zero )
				DocListAPI.DocList_DeleteSelection( DocListhwnd );
		}

		/// <summary>
		/// Receive an IR file.
		/// </summary>
		public void ReceiveIR()
		{
			if ( DocListhwnd != IntPtr.Zero )
				DocListAPI.DocList_ReceiveIR( DocListhwnd, null );
		}
		
		/// <summary>
		/// Rename/Move items
		/// </summary>
		/// <returns>
		///	The Object Locator Dialog box appears for each item in the list that is selected.
		/// When the user selects a folder the operation performed on the item depends on the
		/// folder selected.
		///
		///	Destination				ObjectLocator Folder	Operation performed
		///	Internal memory folders	Valid folder			Move item to destination
		///	Storage cards			Valid folder : extension must match item to rename	Move item to destination
		///	Internal memory folders	Not a valid folder		Rename item
		///	Storage cards			Not a valid foldler		Rename item
		///	Inbox					Any						No move or rename operation is performed
		///
		///	If only one item is selected the Object Locator window will be positionned on that item.
		/// </returns>
		public bool RenameMoveSelectedItems()
		{
			if ( DocListhwnd != IntPtr.Zero )
				return DocListAPI.DocList_RenameMoveSelectedItems( DocListhwnd );
			return false;
		}
	
		/// <summary>
		/// Select all the items in the current folder
		/// </summary>
		public void SelectAll()
		{
			if ( DocListhwnd != IntPtr.Zero )
				DocListAPI.DocList_SelectAll( DocListhwnd );
		}
		
		/// <summary>
		/// Send the selected items
		/// </summary>
		public void SendEMail( string Path )
		{
			if ( DocListhwnd != IntPtr.Zero )
				DocListAPI.DocList_SendEMail( DocListhwnd, Path );
		}
		
		/// <summary>
		/// Send an IR file.
		/// </summary>
		public void SendIR ( string Path )
		{
			if ( DocListhwnd != IntPtr.Zero )
				DocListAPI.DocList_SendIR( DocListhwnd, Path );
		}

		#region Events
		/// <summary>
		/// Every event below only adds or removes the handler on the notification object, which
		/// raises them.
		/// </summary>
		public event DocumentListNotificationEvent DeletingSelection
		{
			add
			{
				m_Notification.DeletingSelection += value;
			}
			remove
			{
				m_Notification.DeletingSelection -= value;
			}
		}
		public event DocumentListNotificationEvent FolderChanged
		{
			add
			{
				m_Notification.FolderChanged += value;
			}
			remove
			{
				m_Notification.FolderChanged -= value;
			}
		}
		public event DocumentListNotificationEvent ItemActivated
		{
			add
			{
				m_Notification.ItemActivated += value;
			}
			remove
			{
				m_Notification.ItemActivated -= value;
			}
		}
		public event DocumentListNotificationEvent ItemChanged
		{
			add
			{
				m_Notification.ItemChanged += value;
			}
			remove
			{
				m_Notification.ItemChanged -= value;
			}
		}
		public event DocumentListNotificationEvent ItemChanging
		{
			add
			{
				m_Notification.ItemChanging += value;
			}
			remove
			{
				m_Notification.ItemChanging -= value;
			}
		}
		public event DocumentListNotificationEvent NoItems
		{
			add
			{
				m_Notification.NoItems += value;
			}
			remove
			{
				m_Notification.NoItems -= value;
			}
		}
		public event DocumentListNotificationEvent PreDeleteSelection
		{
			add
			{
				m_Notification.PreDeleteSelection += value;
			}
			remove
			{
				m_Notification.PreDeleteSelection -= value;
			}
		}

		public event DocumentListNotificationEvent Up
		{
			add
			{
				m_Notification.Up += value;
			}
			remove
			{
				m_Notification.Up -= value;
			}
		}
		public event DocumentListNotificationEvent Down
		{
			add
			{
				m_Notification.Down += value;
			}
			remove
			{
				m_Notification.Down -= value;
			}
		}
		public event DocumentListNotificationEvent Escape
		{
			add
			{
				m_Notification.Escape += value;
			}
			remove
			{
				m_Notification.Escape -= value;
			}
		}
		#endregion

		public class DocumentListItemCollection : IEnumerable
		{
			protected DocumentList m_Parent;
			internal DocumentListItemCollection( DocumentList parent )
			{
				// A null parent is rejected at construction, so m_Parent is never null afterwards.
				if ( parent == null ) throw new NullReferenceException();
				m_Parent = parent;
			}

			public virtual DocumentListItem this[int Index]
			{
				get
				{
					// A new item is made on each access and holds only the index, so it describes
					// whatever row holds that index at the time of use.
					if ( Index >= 0 && Index < Count ) return new DocumentListItem( m_Parent, Index );
					throw new IndexOutOfRangeException();
				}
			}

			public virtual int Count
			{
				get
				{
					// The count is asked of the window on every access; without a window it is 0.
					if ( m_Parent.DocListHandle != IntPtr.Zero )
						return DocListAPI.DocList_GetItemCount( m_Parent.DocListHandle );
					else
						return 0;
				}
			}

			public virtual IEnumerator GetEnumerator()
			{
				return new DocumentListItemEnumerator( this );
			}

			internal class DocumentListItemEnumerator : IEnumerator
			{
				DocumentListItemCollection m_Parent;

				/// <summary>
				/// -1 means before the first item and -2 past the last; once -2 is reached MoveNext
				/// keeps returning false until Reset.
				/// </summary>
				int Index = -1;

				public DocumentListItemEnumerator( DocumentListItemCollection parent )
				{
					m_Parent = parent;
				}

				public void Reset()
				{
					Index = -1;
				}
				public object Current
				{
					get
					{
						// Count is re-read here, so an item removed since MoveNext makes Current
						// throw.
						if ( Index >= 0 && Index < m_Parent.Count ) return m_Parent[Index];
						if ( Index == -2 ) throw new IndexOutOfRangeException( "Passed the end of the collection." );
						throw new IndexOutOfRangeException( "Before the beggining of the collection." );
					}
				}

				public bool MoveNext()
				{
					if ( Index != -2 )
						if ( ++Index < m_Parent.Count ) return true;

					Index = -2;
					return false;
				}
			}
		}

		public class WaveItemCollection : DocumentListItemCollection
		{
			internal WaveItemCollection ( DocumentList parent ) : base ( parent )
			{
			}


			/// <summary>
			/// Wave files are found by walking DocList_GetNextWaveFile from -1. For wave files at
			/// list positions 2, 5 and 7, Index 1 skips position 2 on the first step (Index drops
			/// to 0) and returns the item at position 5, whose Index is 5, not 1.
			/// </summary>
			public override DocumentListItem this[int Index]
			{
				get
				{
					if ( Index >= 0 )
					{
						// the Index-th wave file, counted from the first
						int index = -1;
						// Unlike Count, this walk does not check for a missing window first.
						while ( DocListAPI.DocList_GetNextWaveFile( m_Parent.DocListHandle, ref index ) )
							if ( Index-- == 0 ) return new DocumentListItem( m_Parent, index );
					}
					throw new IndexOutOfRangeException();
				}
			}

			public override int Count
			{
				get
				{
					int index = -1, count = 0;
					if ( m_Parent.DocListHandle != IntPtr.Zero )
						while ( DocListAPI.DocList_GetNextWaveFile( m_Parent.DocListHandle, ref index ) ) ++count;
					return count;
				}
			}
		}

		public class SelectedIndexCollection : System.Collections.CollectionBase
		{
			internal SelectedIndexCollection( DocumentListItemCollection Items )
			{
				if ( Items == null ) throw new NullReferenceException();

				// Captured once at construction; later selection changes are not reflected.
				foreach ( DocumentListItem dli in Items )
				{
					if ( dli.Selected ) InnerList.Add( dli.Index );
				}
			}

			public int this[int Index]
			{
				get
				{
					// The stored values are boxed ints, so the cast cannot fail on values added
					// above.
					return (int)List[Index];
				}
			}

		}
		
	}
}
