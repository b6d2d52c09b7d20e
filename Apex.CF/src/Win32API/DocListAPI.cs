/*
 * Wraps a native document-list control. DocList_Create builds the control from a DOCLISTCREATE,
 * and two imports walk its selected wave files. Every other helper sends one DLM_ message through
 * WindowsAPI.SendMessageW and turns the reply into void, bool or int. Four helpers (refresh,
 * update, set filter index, delete selection) treat any nonzero reply as failure and throw; the
 * rest return the reply or drop it. The structures with StringPtr fields implement IDisposable so
 * that those strings can be released.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.Win32API
{
    public class DocListAPI
    {
        [DllImport("DocList.dll")]
        public static extern IntPtr DocList_Create(ref DOCLISTCREATE pDLC);

        public static void DocList_Refresh(IntPtr hwnd)
        {
            // Zero is success here. Any other reply throws, and the exception does not carry the
            // reply code.
            int ret = WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_REFRESH, 0, 0);
            if (ret != 0)
                throw new Exception("Unknown Exception (for now). Robust exception handling currently unimplemented.");
        }

        /// <summary>
        /// szPath is marshalled as an array of 2-byte elements sized to MAX_PATH, so pass a char
        /// buffer of that length and give its length in cchPath. pIndex is passed by reference, so
        /// the index written by this call can be handed on to DocList_GetNextSelectedWaveFile.
        /// </summary>
        [DllImport("DocList.dll")]
        public static extern int DocList_GetFirstSelectedWaveFile(IntPtr hwnd, ref int pIndex, [MarshalAs(UnmanagedType.LPArray, SizeConst = (int)Apex.CF.Win32API.WindowsAPI.MAX_PATH, ArraySubType = UnmanagedType.I2)] char[] szPath, uint cchPath);
        [DllImport("DocList.dll")]
        public static extern int DocList_GetNextSelectedWaveFile(IntPtr hwnd, ref int pIndex, [MarshalAs(UnmanagedType.LPArray, SizeConst = (int)Apex.CF.Win32API.WindowsAPI.MAX_PATH, ArraySubType = UnmanagedType.I2)] char[] szPath, uint cchPath);

        public static void DocList_Update(IntPtr hwnd)
        {
            int ret = WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_UPDATE, 0, 0);
            if (ret != 0)
                throw new Exception("Unknown Exception (for now). Robust exception handling currently unimplemented.");
        }

        /// <summary>
        /// Neither this helper nor DocList_EnableUpdate checks the control's reply, unlike Refresh
        /// and Update.
        /// </summary>
        public static void DocList_DisableUpdate(IntPtr hwnd)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_DISABLEUPDATES, 0, 0);
        }

        public static void DocList_EnableUpdate(IntPtr hwnd)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_ENABLEUPDATES, 0, 0);
        }

        /// <summary>
        /// Only the first member and the last two have explicit values; the rest count up from
        /// 1624. So DLM_UPDATE is 1626, DLM_GETSELCOUNT is 1637 and DLM_SELECTALL is 1646, and
        /// inserting or reordering a member shifts every later implicit code. DLM_GETNEXTITEM
        /// (0x100C) and DLM_SETITEMSTATE (0x102B) equal ListViewAPI's LVM_FIRST+12 and
        /// LVM_FIRST+43.
        /// </summary>
        public enum DocListMessage
        {
            DLM_REFRESH = 1624,
            DLM_SETFILTERINDEX,	
            DLM_UPDATE,
            DLM_DISABLEUPDATES,
            DLM_ENABLEUPDATES,
            DLM_SETSORTORDER,	// DEPRECATED
            DLM_GETSELPATHNAME,	// Assumes prebuilt buffer of length of MAX_PATH
            DLM_SELECTITEM,	// DEPRECATED
            DLM_SETSELECT,	
            DLM_SETONEITEM,	
            DLM_GETNEXTWAVE,	// DEPRECATED
            DLM_GETPREVWAVE,	// DEPRECATED
            DLM_SETFOLDER,	// DEPRECATED
            DLM_GETSELCOUNT,	
            DLM_GETFILTERINDEX,	
            DLM_SETSELPATHNAME,	// DEPRECATED
            DLM_RENAMEMOVE,	
            DLM_SENDIR,	
            DLM_SENDEMAIL,  
            DLM_DELETESEL,	
            DLM_RECEIVEIR,	
            DLM_GETITEMCOUNT,	
            DLM_SELECTALL,	
            DLM_VALIDATEFOLDER,	// DEPRECATED
            DLM_GETNEXTITEM = 0x100C,
            DLM_SETITEMSTATE = 0x102B,	// DEPRECATED
        }

        /// <summary>
        /// DLN_ITEMACTIVATED shares 11000 with DLN_START, so turning that value into a name may
        /// give either one. The other codes follow in order up to DLN_FILECHANGEINFO at 11016.
        /// </summary>
        public enum DocListNotification
        {
            DLN_START = 11000,
            DLN_ITEMACTIVATED = DLN_START,
            DLN_NOITEMS,
            DLN_ESCAPE,
            DLN_UP,
            DLN_DOWN,
            DLN_PREDELETESEL,
            DLN_DELETINGSEL,
            DLN_ITEMCHANGING,
            DLN_ITEMCHANGED,
            DLN_PRINT,
            DLN_COPY,
            DLN_PROP,
            DLN_FOLDER,
            DLN_NOHIT,
            DLN_PREUPDATE,
            DLN_POSTUPDATE,
            DLN_FILECHANGEINFO
        }
        
        /// <summary>
        /// pszPath is the only field that owns memory, so Dispose releases only that field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DLNHDR : IDisposable
        {
            public WindowsAPI.NMHDR nmhdr;
            public int iItem;
            public StringPtr pszPath; //Some whacked out string type.

            public void Dispose()
            {
                pszPath.Dispose(); //Must call to deallocate.
            }
        }
        public enum DOCLISTFLAGS : uint
        {
            DLF_NONE = 0x00000000,
            DLF_SHOWEXTENSION = 0x00000001
        }
        /// <summary>
        /// Dispose frees both strings, so call it only after DocList_Create has returned. Until
        /// then, the native side may still read pszFolder and pstrFilter through the reference it
        /// was given.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DOCLISTCREATE : IDisposable
        {
            public uint dwStructSize;
            public IntPtr hwndParent;
            public StringPtr pszFolder;
            public StringPtr pstrFilter;
            public ushort wFilterIndex;
            public ushort wId;
            public DOCLISTFLAGS dwFlags;

            public void Dispose()
            {
                pszFolder.Dispose();
                pstrFilter.Dispose();
            }
        }

        /// <summary>
        /// Sends no arguments. The result is true when the control's reply is nonzero.
        /// </summary>
        public static bool DocList_SetSortOrder(IntPtr hwnd)
        {
            int ret = WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SETSORTORDER, 0, 0);
            return ret != 0;
        }


        static char[] m_szPath = null;

        /// <summary>
        /// index travels as wParam through an unsigned cast, so -1 is sent as 0xFFFFFFFF bit for
        /// bit. Any nonzero reply throws.
        /// </summary>
        public static void DocList_SetFilterIndex(IntPtr hwnd, int index)
        {
            int ret = WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SETFILTERINDEX, (uint)index, 0);
            if (ret != 0)
                throw new Exception("Unknown Exception (for now). Robust exception handling currently unimplemented.");
        }

        /// <summary>
        /// Returns the control's reply unchanged, read as the current filter index.
        /// </summary>
        public static int DocList_GetFilterIndex(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_GETFILTERINDEX, 0, 0);
        }
        /// <summary>
        /// item travels as wParam, and the reply is not checked.
        /// </summary>
        public static void DocList_SetSelection(IntPtr hwnd, int item)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SETSELECT, (uint)item, 0);
        }

        public static void DocList_DeleteSelection(IntPtr hwnd)
        {
            int ret = WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_DELETESEL, 0, 0);
            if (ret != 0)
                throw new Exception("Unknown Exception (for now). Robust exception handling currently unimplemented.");
        }

        /// <summary>
        /// Returns the raw reply as the selection count. DocList_GetItemCount does the same for the
        /// total item count.
        /// </summary>
        public static int DocList_GetSelectCount(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_GETSELCOUNT, 0, 0);
        }

        /// <summary>
        /// No arguments are sent, and any nonzero reply counts as true.
        /// </summary>
        public static bool DocList_RenameMoveSelectedItems(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_RENAMEMOVE, 0, 0) != 0;
        }

        public static int DocList_GetItemCount(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_GETITEMCOUNT, 0, 0);
        }

        public static void DocList_SelectAll(IntPtr hwnd)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SELECTALL, 0, 0);
        }

        public static bool DocList_ValidateFolder(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_VALIDATEFOLDER, 0, 0) != 0;
        }

        /// <summary>
        /// Uses the same packing as ListViewAPI.ListView_GetNextItem: iStart goes in wParam and the
        /// flags go in the low word of lParam with a zero high word. For example, LVNI_SELECTED
        /// gives an lParam of 0x00000002.
        /// </summary>
        public static int DocList_GetNextItem(IntPtr hwnd, int iStart, ListViewAPI.ListViewNextItemFlag flags)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_GETNEXTITEM, (uint)iStart, 
                WindowsAPI.MAKELPARAM((ushort)flags, 0));
        }

        /// <summary>
        /// This helper and the three after it send the string through the SendMessageW overload
        /// that takes a string lParam, with wParam 0. None of them checks the reply.
        /// </summary>
        public static void DocList_SetFolder(IntPtr hwnd, string pszFolder)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SETFOLDER, 0, pszFolder);
        }

        public static void DocList_SendIR(IntPtr hwnd, string pszPath)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SENDIR, 0, pszPath);
        }

        public static void DocList_SendEMail(IntPtr hwnd, string pszPath)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SENDEMAIL, 0, pszPath);
        }

        public static void DocList_ReceiveIR(IntPtr hwnd, string pszPath)
        {
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_RECEIVEIR, 0, pszPath);
        }

        /// <summary>
        /// pIndex is the item to search on from (-1 for the first); it receives the next WAV file's index.
        /// </summary>
        public static bool DocList_GetNextWaveFile(IntPtr hwnd, ref int pIndex)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_GETNEXTWAVE, 0, ref pIndex) != 0;
        }

        /// <summary>
        /// Only state and stateMask are set, and every other LVITEMW field keeps its default. i
        /// goes as wParam and the struct goes by reference as lParam, which is the layout
        /// LVM_SETITEMSTATE takes; DLM_SETITEMSTATE has the same code.
        /// </summary>
        public static void DocList_SetItemState(IntPtr hwnd, int i, ListViewAPI.ListViewState data, ListViewAPI.ListViewState mask)
        {
            ListViewAPI.LVITEMW item = new ListViewAPI.LVITEMW();
            item.state = data;
            item.stateMask = mask;
            WindowsAPI.SendMessageW(hwnd, (int)DocListMessage.DLM_SETITEMSTATE, (uint)i, ref item);
        }
    }
}
