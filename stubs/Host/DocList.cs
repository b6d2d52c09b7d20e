// Stand-in for the Pocket PC host: DocList.dll, the shell's document list. DocList_Create makes a real
// list window (a Windows Forms ListView) showing the files of a folder under My Documents that match
// the filter, newest first; the window answers the DLM_ and list-view messages sent to its handle, and
// when a person opens an item (double click or Enter) it sends WM_NOTIFY DLN_ITEMACTIVATED to the
// parent window named at creation.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PlusDraw.Host
{
	public static class DocList
	{
		// DOCLISTCREATE { DWORD dwStructSize; HWND hwndParent; LPCTSTR pszFolder, pstrFilter;
		// WORD wFilterIndex, wId; DWORD dwFlags; } laid out with natural alignment.
		public static IntPtr DocList_Create(IntPtr pDLC)
		{
			int p = IntPtr.Size;
			ListWindow list = new ListWindow();
			list.m_Parent = Marshal.ReadIntPtr(pDLC, p);
			list.m_Folder = CoreDll.Str(Marshal.ReadIntPtr(pDLC, 2 * p)) ?? "";
			list.m_Filter = Strings(Marshal.ReadIntPtr(pDLC, 3 * p));
			list.m_FilterIndex = (ushort)Marshal.ReadInt16(pDLC, 4 * p);
			list.m_Id = (ushort)Marshal.ReadInt16(pDLC, 4 * p + 2);
			list.m_ShowExtension = (Marshal.ReadInt32(pDLC, 4 * p + 4) & 1) != 0;	// DLF_SHOWEXTENSION
			list.Parent = CoreDll.Ctl(list.m_Parent);
			list.Fill();
			return list.Handle;
		}

		// The strings of a double-NUL-terminated list ("Name (*.ax2)\0*.ax2\0\0").
		static List<string> Strings(IntPtr p)
		{
			List<string> strings = new List<string>();
			for (int at = 0; p != IntPtr.Zero; at += 2 * (strings[strings.Count - 1].Length + 1))
			{
				string s = Marshal.PtrToStringUni(IntPtr.Add(p, at));
				if (s.Length == 0)
					break;
				strings.Add(s);
			}
			return strings;
		}

		class ListWindow : ListView
		{
			internal IntPtr m_Parent, m_HFont;
			internal string m_Folder;
			internal List<string> m_Filter;	// description, pattern(s), description, ...
			internal int m_FilterIndex, m_Id;
			internal bool m_ShowExtension;

			public ListWindow()
			{
				View = View.Details;
				HeaderStyle = ColumnHeaderStyle.None;
				FullRowSelect = true;
				MultiSelect = false;
				Font = CoreDll.FontOf(CoreDll.GetStockObject(13));	// SYSTEM_FONT: a window's own font, never its parent's
				Columns.Add("Name", 100);
				Columns.Add("Date", 80, HorizontalAlignment.Right);
			}

			string FolderPath()
			{
				IntPtr buffer = Marshal.AllocHGlobal(2 * 260);
				try
				{
					CoreDll.SHGetSpecialFolderPath(IntPtr.Zero, buffer, 5, 0);	// CSIDL_PERSONAL
					return Path.Combine(CoreDll.Str(buffer), m_Folder.Replace('\\', '/').Trim('/'));
				}
				finally { Marshal.FreeHGlobal(buffer); }
			}

			internal void Fill()
			{
				List<FileInfo> files = new List<FileInfo>();
				string dir = FolderPath();
				int i = 2 * m_FilterIndex + 1;
				if (Directory.Exists(dir))
					foreach (string pattern in (i < m_Filter.Count ? m_Filter[i] : "*.*").Split(';'))
						files.AddRange(new DirectoryInfo(dir).GetFiles(pattern.Trim()));
				files.Sort(delegate(FileInfo a, FileInfo b)
				{
					int c = b.LastWriteTime.CompareTo(a.LastWriteTime);
					return c != 0 ? c : string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);
				});
				BeginUpdate();
				Items.Clear();
				foreach (FileInfo f in files)
				{
					ListViewItem item = Items.Add(m_ShowExtension ? f.Name : Path.GetFileNameWithoutExtension(f.Name));
					item.SubItems.Add(f.LastWriteTime.ToShortDateString());
					item.Tag = f.FullName;
				}
				EndUpdate();
			}

			protected override void OnResize(EventArgs e)
			{
				base.OnResize(e);
				Columns[0].Width = Math.Max(ClientSize.Width - Columns[1].Width - 4, 20);
			}

			// A double click or Enter on an item. Mono raises a double click from the mouse-up of the list's item
			// area, which still holds the mouse and counts two clicks until that returns: the parent is told once
			// the click is done, or the sketch it opens would get no clicks and the next click would open it again.
			protected override void OnItemActivate(EventArgs e)
			{
				base.OnItemActivate(e);
				ListViewItem item = SelectedItems.Count > 0 ? SelectedItems[0] : FocusedItem;
				if (item != null)
					BeginInvoke(new MethodInvoker(delegate { Notify(11000, item.Index); }));	// DLN_ITEMACTIVATED
			}

			// WM_NOTIFY to the parent with a DLNHDR { NMHDR { hwndFrom; UINT idFrom; int code; } int iItem; LPCTSTR pszPath; }.
			void Notify(int code, int index)
			{
				int n = IntPtr.Size + 8;	// sizeof(NMHDR)
				IntPtr path = Marshal.StringToHGlobalUni((string)Items[index].Tag);
				IntPtr hdr = Marshal.AllocHGlobal(n + 2 * IntPtr.Size);
				try
				{
					Marshal.WriteIntPtr(hdr, 0, Handle);
					Marshal.WriteInt32(hdr, IntPtr.Size, m_Id);
					Marshal.WriteInt32(hdr, IntPtr.Size + 4, code);
					Marshal.WriteInt32(hdr, n, index);
					Marshal.WriteIntPtr(hdr, n + IntPtr.Size, path);
					CoreDll.Send(m_Parent, 0x004E, (IntPtr)m_Id, hdr);	// WM_NOTIFY
				}
				finally
				{
					Marshal.FreeHGlobal(hdr);
					Marshal.FreeHGlobal(path);
				}
			}

			// wParam and most lParams are 32-bit values: only their low half counts.
			protected override void WndProc(ref Message m)
			{
				int w = (int)(long)m.WParam, l = (int)(long)m.LParam;
				switch (m.Msg)
				{
					case 1624:	// DLM_REFRESH
					case 1626:	// DLM_UPDATE
						Fill();
						m.Result = IntPtr.Zero;
						return;
					case 1625:	// DLM_SETFILTERINDEX
						m_FilterIndex = w;
						Fill();
						m.Result = IntPtr.Zero;
						return;
					case 1636:	// DLM_SETFOLDER
						m_Folder = CoreDll.Str(m.LParam) ?? "";
						Fill();
						return;
					case 1634:	// DLM_GETNEXTWAVE: lParam int*, the item to search on from (-1 for the first)
						m.Result = (IntPtr)NextWave(m.LParam);
						return;
					case 1638:	// DLM_GETFILTERINDEX
						m.Result = (IntPtr)m_FilterIndex;
						return;
					case 1645:	// DLM_GETITEMCOUNT
					case 0x1004:	// LVM_GETITEMCOUNT
						m.Result = (IntPtr)Items.Count;
						return;
					case 1647:	// DLM_VALIDATEFOLDER
						m.Result = (IntPtr)(Directory.Exists(FolderPath()) ? 1 : 0);
						return;
					case 0x100C:	// LVM_GETNEXTITEM (DLM_GETNEXTITEM): wParam start, lParam LVNI_ flags
						m.Result = (IntPtr)NextItem(w, l & 0xFFFF);
						return;
					case 0x102B:	// LVM_SETITEMSTATE (DLM_SETITEMSTATE): wParam item (-1 all), lParam LVITEM*
						SetItemState(w, m.LParam);
						m.Result = (IntPtr)1;
						return;
					case 0x1073:	// LVM_GETITEMTEXTW: wParam item, lParam LVITEM*
						m.Result = (IntPtr)GetItemText(w, m.LParam);
						return;
					case 0x0030:	// WM_SETFONT
						m_HFont = m.WParam;
						Font = CoreDll.FontOf(m_HFont) ?? Font;
						return;
					case 0x0031:	// WM_GETFONT
						m.Result = m_HFont;
						return;
				}
				base.WndProc(ref m);
			}

			int NextItem(int start, int flags)
			{
				for (int i = Math.Max(start + 1, 0); i < Items.Count; i++)
					if (((flags & 1) == 0 || Items[i].Focused) && ((flags & 2) == 0 || Items[i].Selected))	// LVNI_FOCUSED, LVNI_SELECTED
						return i;
				return -1;
			}

			// The next item after *pIndex that is a .wav file: its index goes to *pIndex (1), or there is none (0).
			int NextWave(IntPtr pIndex)
			{
				for (int i = Math.Max(Marshal.ReadInt32(pIndex) + 1, 0); i < Items.Count; i++)
					if (((string)Items[i].Tag).EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
					{
						Marshal.WriteInt32(pIndex, i);
						return 1;
					}
				return 0;
			}

			// LVITEM { UINT mask; int iItem, iSubItem; UINT state, stateMask; LPTSTR pszText; int cchTextMax; ... }
			static int TextOffset
			{
				get { return (20 + IntPtr.Size - 1) & ~(IntPtr.Size - 1); }
			}

			void SetItemState(int index, IntPtr lvi)
			{
				int state = Marshal.ReadInt32(lvi, 12), mask = Marshal.ReadInt32(lvi, 16);
				for (int i = 0; i < Items.Count; i++)
					if (index == -1 || index == i)
					{
						if ((mask & 1) != 0)	// LVIS_FOCUSED
							Items[i].Focused = (state & 1) != 0;
						if ((mask & 2) != 0)	// LVIS_SELECTED
							Items[i].Selected = (state & 2) != 0;
					}
			}

			int GetItemText(int index, IntPtr lvi)
			{
				int sub = Marshal.ReadInt32(lvi, 8), max = Marshal.ReadInt32(lvi, TextOffset + IntPtr.Size);
				IntPtr text = Marshal.ReadIntPtr(lvi, TextOffset);
				if (index < 0 || index >= Items.Count || sub < 0 || sub >= Items[index].SubItems.Count || text == IntPtr.Zero || max <= 0)
					return 0;
				string s = Items[index].SubItems[sub].Text;
				if (s.Length > max - 1)
					s = s.Substring(0, max - 1);
				Marshal.Copy((s + "\0").ToCharArray(), 0, text, s.Length + 1);
				return s.Length;
			}
		}
	}

	public static partial class CoreDll
	{
		// The font of a font handle made by CreateFontIndirectW or a stock font (null for other handles).
		internal static Font FontOf(IntPtr hFont)
		{
			GdiFont font = Get(hFont) as GdiFont;
			return font != null ? font.Font : null;
		}
	}
}
