/*
 * A view of one row of a DocumentList that holds only the list and the row index; name and
 * selection are read and written through the list's native window on each access, so the item
 * follows whatever row occupies that index.
 */
using System;
using Apex.CF.Win32API;

namespace Apex.CE.UI.DocList
{
	/// <summary>
	/// Summary description for DocListItem.
	/// </summary>
	public class DocumentListItem
	{
		DocumentList m_DocumentList;
		int m_Index;

		public DocumentListItem ( DocumentList parent, int index )
		{
			m_DocumentList = parent;
			m_Index = index;
		}

		public DocumentList DocumentList
		{
			get
			{
				return m_DocumentList;
			}
		}

		public int Index
		{
			get
			{
				return m_Index;
			}
		}
		
		public string Name
		{
			get
			{
				string strName = null;
				// Reads column 0 of the row; the string stays null if nothing is written into it.
				ListViewAPI.ListView_GetItemText( m_DocumentList.DocListHandle, m_Index, 0, ref strName );

				return strName;
			}
		}

		public bool Selected
		{
			get
			{
				// The next selected row after Index-1 is this row only if this row is selected;
				// for row 0 the search starts at -1.
				if ( DocListAPI.DocList_GetNextItem( m_DocumentList.DocListHandle, Index-1, ListViewAPI.ListViewNextItemFlag.LVNI_SELECTED ) == Index )
					return true;
				return false;
			}
			set
			{
				if ( value == true )
				{
					DocListAPI.DocList_SetItemState( m_DocumentList.DocListHandle, Index, ListViewAPI.ListViewState.LVIS_SELECTED, ListViewAPI.ListViewState.LVIS_SELECTED );
				}
				else
				{
					// The mask limits the change to the selected bit, clearing it without touching
					// other state bits.
					DocListAPI.DocList_SetItemState( m_DocumentList.DocListHandle, Index, ListViewAPI.ListViewState.LVIS_NONE, ListViewAPI.ListViewState.LVIS_SELECTED );
				}
			}
		}
	}
}
