/*
 * Wraps the Win32 list-view control's message interface for managed callers. The enums mirror the
 * LVM_ message codes, the LVN_ notification codes and the flag sets. The structs mirror the native
 * item, column, find and hit-test layouts. Each ListView_ helper sends one message through
 * WindowsAPI.SendMessageW, packing its arguments into wParam and lParam (often with
 * WindowsAPI.MAKELPARAM) and converting the int reply to bool, uint, IntPtr or an enum. The two
 * helpers that pass text build a StringPtr or an LVITEMW, send it, copy out any result and dispose
 * it before returning.
 */
using System;
using System.Runtime.InteropServices;

namespace Apex.CF.Win32API
{
    public class ListViewAPI
    {
        public enum ListViewMessage
        {
            /// <summary>
            /// Every code is an offset from LVM_FIRST (0x1000). The ANSI and wide variants are far
            /// apart: LVM_GETITEMA is 0x1005, while LVM_GETITEMW is 0x1000+75 = 0x104B. The helpers
            /// below use the W codes where a string is involved (GETSTRINGWIDTHW, EDITLABELW,
            /// GETITEMTEXTW).
            /// </summary>
            LVM_FIRST    = 0x1000,     // ListView messages
            LVM_GETBKCOLOR           = LVM_FIRST + 0,
            LVM_SETBKCOLOR           = LVM_FIRST + 1,
            LVM_GETIMAGELIST         = LVM_FIRST + 2,
            LVM_SETIMAGELIST         = LVM_FIRST + 3,
            LVM_GETITEMCOUNT         = LVM_FIRST + 4,
            LVM_GETITEMA             = LVM_FIRST + 5,
            LVM_GETITEMW             = LVM_FIRST + 75,
            LVM_SETITEMA             = LVM_FIRST + 6,
            LVM_SETITEMW             = LVM_FIRST + 76,
            LVM_INSERTITEMA          = LVM_FIRST + 7,
            LVM_INSERTITEMW          = LVM_FIRST + 77,
            LVM_DELETEITEM           = LVM_FIRST + 8,
            LVM_DELETEALLITEMS       = LVM_FIRST + 9,
            LVM_GETCALLBACKMASK      = LVM_FIRST + 10,
            LVM_SETCALLBACKMASK      = LVM_FIRST + 11,
            LVM_GETNEXTITEM          = LVM_FIRST + 12,
            LVM_FINDITEMA            = LVM_FIRST + 13,
            LVM_FINDITEMW            = LVM_FIRST + 83,
            LVM_GETITEMRECT          = LVM_FIRST + 14,
            LVM_SETITEMPOSITION      = LVM_FIRST + 15,
            LVM_GETITEMPOSITION      = LVM_FIRST + 16,
            LVM_GETSTRINGWIDTHA      = LVM_FIRST + 17,
            LVM_GETSTRINGWIDTHW      = LVM_FIRST + 87,
            LVM_HITTEST              = LVM_FIRST + 18,
            LVM_ENSUREVISIBLE        = LVM_FIRST + 19,
            LVM_SCROLL               = LVM_FIRST + 20,
            LVM_REDRAWITEMS          = LVM_FIRST + 21,
            LVM_ARRANGE              = LVM_FIRST + 22,
            LVM_EDITLABELA           = LVM_FIRST + 23,
            LVM_EDITLABELW           = LVM_FIRST + 118,
            LVM_GETEDITCONTROL       = LVM_FIRST + 24,
            LVM_GETCOLUMNA           = LVM_FIRST + 25,
            LVM_GETCOLUMNW           = LVM_FIRST + 95,
            LVM_SETCOLUMNA           = LVM_FIRST + 26,
            LVM_SETCOLUMNW           = LVM_FIRST + 96,
            LVM_INSERTCOLUMNA        = LVM_FIRST + 27,
            LVM_INSERTCOLUMNW        = LVM_FIRST + 97,
            LVM_DELETECOLUMN         = LVM_FIRST + 28,
            LVM_GETCOLUMNWIDTH       = LVM_FIRST + 29,
            LVM_SETCOLUMNWIDTH       = LVM_FIRST + 30,
            LVM_GETHEADER            = LVM_FIRST + 31,
            LVM_CREATEDRAGIMAGE      = LVM_FIRST + 33,
            LVM_GETVIEWRECT          = LVM_FIRST + 34,
            LVM_GETTEXTCOLOR         = LVM_FIRST + 35,
            LVM_SETTEXTCOLOR         = LVM_FIRST + 36,
            LVM_GETTEXTBKCOLOR       = LVM_FIRST + 37,
            LVM_SETTEXTBKCOLOR       = LVM_FIRST + 38,
            LVM_GETTOPINDEX          = LVM_FIRST + 39,
            LVM_GETCOUNTPERPAGE      = LVM_FIRST + 40,
            LVM_GETORIGIN            = LVM_FIRST + 41,
            LVM_UPDATE               = LVM_FIRST + 42,
            LVM_SETITEMSTATE         = LVM_FIRST + 43,
            LVM_GETITEMSTATE         = LVM_FIRST + 44,
            LVM_GETITEMTEXTA         = LVM_FIRST + 45,
            LVM_GETITEMTEXTW         = LVM_FIRST + 115,
            LVM_SETITEMTEXTA         = LVM_FIRST + 46,
            LVM_SETITEMTEXTW         = LVM_FIRST + 116,
            LVM_SETITEMCOUNT         = LVM_FIRST + 47,
            LVM_SORTITEMS            = LVM_FIRST + 48,
            LVM_SETITEMPOSITION32    = LVM_FIRST + 49,
            LVM_GETSELECTEDCOUNT     = LVM_FIRST + 50,
            LVM_GETITEMSPACING       = LVM_FIRST + 51,
            LVM_GETISEARCHSTRINGA    = LVM_FIRST + 52,
            LVM_GETISEARCHSTRINGW    = LVM_FIRST + 117,
            LVM_SETICONSPACING       = LVM_FIRST + 53,
            LVM_SETEXTENDEDLISTVIEWSTYLE= LVM_FIRST + 54,
            LVM_GETEXTENDEDLISTVIEWSTYLE= LVM_FIRST + 55,
            LVM_GETSUBITEMRECT       = LVM_FIRST + 56,
            LVM_SUBITEMHITTEST       = LVM_FIRST + 57,
            LVM_SETCOLUMNORDERARRAY  = LVM_FIRST + 58,
            LVM_GETCOLUMNORDERARRAY  = LVM_FIRST + 59,
            LVM_APPROXIMATEVIEWRECT  = LVM_FIRST + 64,
            LVM_GETSELECTIONMARK     = LVM_FIRST + 66,
            LVM_SETSELECTIONMARK     = LVM_FIRST + 67,
        }
        public enum ListViewNotification
        {
            /// <summary>
            /// Codes count down from -100: LVN_ITEMCHANGED is -101 and LVN_GETDISPINFOW is -100-77
            /// = -177. LVN_LAST (-199) marks the end of the range. Read as an unsigned 32-bit
            /// value, -101 is 0xFFFFFF9B, so a code that is compared as a uint must be cast the
            /// same way.
            /// </summary>
            LVN_FIRST				= -100,       // listview
            LVN_LAST				= -199,
            LVN_ITEMCHANGING		= (LVN_FIRST-0),
            LVN_ITEMCHANGED		    = (LVN_FIRST-1),
            LVN_INSERTITEM		    = (LVN_FIRST-2),
            LVN_DELETEITEM		    = (LVN_FIRST-3),
            LVN_DELETEALLITEMS	    = (LVN_FIRST-4),
            LVN_BEGINLABELEDITA	    = (LVN_FIRST-5),
            LVN_ENDLABELEDITA		= (LVN_FIRST-6),
            LVN_COLUMNCLICK 		= (LVN_FIRST-8),
            LVN_BEGINDRAG 		    = (LVN_FIRST-9),
            LVN_BEGINRDRAG		    = (LVN_FIRST-11),
            LVN_ODCACHEHINT		    = (LVN_FIRST-13),
            LVN_ITEMACTIVATE		= (LVN_FIRST-14),
            LVN_ODSTATECHANGED	    = (LVN_FIRST-15),
            LVN_GETDISPINFOA		= (LVN_FIRST-50),
            LVN_SETDISPINFOA		= (LVN_FIRST-51),
            LVN_ODFINDITEMA		    = (LVN_FIRST-52),
            LVN_KEYDOWN		        = (LVN_FIRST-55),
            LVN_MARQUEEBEGIN        = (LVN_FIRST-56),
            LVN_BEGINLABELEDITW	    = (LVN_FIRST-75),
            LVN_ENDLABELEDITW		= (LVN_FIRST-76),
            LVN_GETDISPINFOW		= (LVN_FIRST-77),
            LVN_SETDISPINFOW		= (LVN_FIRST-78),
            LVN_ODFINDITEMW		    = (LVN_FIRST-79),
        }
        /// <summary>
        /// uNewState and uOldState carry ListViewState bits, and uChanged holds ListViewFlags bits
        /// that name which item attributes changed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NMLISTVIEW
        {
            public WindowsAPI.NMHDR hdr;
	        public int iItem;
	        public int iSubItem;
	        public uint uNewState;
	        public uint uOldState;
	        public uint uChanged;
	        public WindowsAPI.POINT ptAction;
	        public int lParam;
        }
        /// <summary>
        /// The enum is backed by ushort because the helpers place the value in the low word of
        /// lParam. The low byte selects items by state and the second byte by direction, and the
        /// two can be combined: LVNI_SELECTED | LVNI_BELOW is 0x0202.
        /// </summary>
        public enum ListViewNextItemFlag : ushort
        {
            LVNI_ALL             = 0x0000,
            LVNI_FOCUSED         = 0x0001,
            LVNI_SELECTED        = 0x0002,
            LVNI_CUT             = 0x0004,
            LVNI_DROPHILITED     = 0x0008,

            LVNI_ABOVE           = 0x0100,
            LVNI_BELOW           = 0x0200,
            LVNI_TOLEFT          = 0x0400,
            LVNI_TORIGHT         = 0x0800,
        }

        /// <summary>
        /// The reply is a COLORREF, cast to uint so that colours with the top bit set read as
        /// positive.
        /// </summary>
        public static uint ListView_GetBkColor(IntPtr hwnd)
        {
            return (uint)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETBKCOLOR, 0, 0);
        }

        /// <summary>
        /// The colour is cast to int only to fit lParam, and its bits do not change.
        /// </summary>
        public static bool ListView_SetBkColor(IntPtr hwnd, uint clrBk)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETBKCOLOR, 0, (int)clrBk) != 0;
        }
        /// <summary>
        /// These values go as wParam to choose which image list a call reads or replaces.
        /// </summary>
        public enum ListViewImageList
        {
            LVSIL_NORMAL    = 0,
            LVSIL_SMALL     = 1,
            LVSIL_STATE     = 2,
            LVSIL_HEADER    = 3,
        }
        /// <summary>
        /// iImageList selects the list through wParam. The reply is that image list's handle,
        /// widened to IntPtr.
        /// </summary>
        public static IntPtr ListView_GetImageList(IntPtr hwnd, ListViewImageList iImageList)
        {
	        return (IntPtr)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETIMAGELIST, (uint)iImageList, 0);
        }

        /// <summary>
        /// himl goes as lParam through an int cast. The reply is the image list that was in that
        /// slot before.
        /// </summary>
        public static IntPtr ListView_SetImageList(IntPtr hwnd, IntPtr himl, ListViewImageList iImageList)
        {
	        return (IntPtr)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETIMAGELIST, (uint)iImageList, (int)himl);
        }

        public static int  ListView_GetItemCount(IntPtr hwnd)
        {
	        return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETITEMCOUNT, 0, 0);
        }

        /// <summary>
        /// iItem goes as wParam, and any nonzero reply counts as success.
        /// </summary>
        public static bool ListView_DeleteItem(IntPtr hwnd, int iItem)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_DELETEITEM, (uint)iItem, 0) != 0;
        }

        public static bool ListView_DeleteAllItems(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_DELETEALLITEMS, 0, 0) != 0;
        }

        public static uint ListView_GetCallbackMask(IntPtr hwnd)
        {
            return (uint)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETCALLBACKMASK, 0, 0);
        }

        /// <summary>
        /// mask goes as wParam; only ListViewState bits are meaningful here.
        /// </summary>
        public static bool ListView_SetCallbackMask(IntPtr hwnd, ListViewState mask)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETCALLBACKMASK, (uint)mask, 0) != 0;
        }

        /// <summary>
        /// An iStart of -1 is cast to 0xFFFFFFFF, which the control treats as "search from the
        /// start". The flags fill the low word of lParam. The reply is the index found, or -1 when
        /// nothing matches, so a loop that feeds each result back in as iStart walks, for example,
        /// all the selected items.
        /// </summary>
        public static int ListView_GetNextItem(IntPtr hwnd, int iStart, ListViewNextItemFlag flags)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETNEXTITEM, (uint)iStart, 
                WindowsAPI.MAKELPARAM((ushort)flags, 0));
        }

        /// <summary>
        /// x fills the low word of lParam and y the high word. Casting a negative short to ushort
        /// keeps its bits, so x = -5 is sent as 0xFFFB.
        /// </summary>
        public static bool ListView_SetItemPosition(IntPtr hwndLV, int i, short x, short y)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SETITEMPOSITION, (uint)i,
                WindowsAPI.MAKELPARAM((ushort)x, (ushort)y)) != 0;
        }

        /// <summary>
        /// The managed string is copied into a StringPtr, and its pointer is passed as lParam.
        /// Dispose comes after SendMessageW returns because the control reads the buffer during the
        /// call. The reply is the string's width in pixels.
        /// </summary>
        public static int ListView_GetStringWidth(IntPtr hwndLV, string psz)
        {
            StringPtr pszPtr = (StringPtr)psz;
            int ret = WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETSTRINGWIDTHW, 0, (int)pszPtr.AsIntPtr);
            pszPtr.Dispose();
            return ret;
        }

        /// <summary>
        /// fPartialOK becomes 1 or 0 in the low word of lParam. With 1, an item that is already
        /// partly visible is accepted as visible.
        /// </summary>
        public static bool ListView_EnsureVisible(IntPtr hwndLV, int i, bool fPartialOK)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_ENSUREVISIBLE, (uint)i,
                WindowsAPI.MAKELPARAM(fPartialOK ? (ushort)1 : (ushort)0, 0)) != 0;
        }

        /// <summary>
        /// dx is cast to uint only so it can travel in wParam: dx = -10 goes as 0xFFFFFFF6 and
        /// keeps its bits. dy goes as lParam unchanged.
        /// </summary>
        public static bool ListView_Scroll(IntPtr hwndLV, int dx, int dy)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SCROLL, (uint)dx, dy) != 0;
        }

        /// <summary>
        /// iFirst and iLast bound an inclusive range of item indices to redraw.
        /// </summary>
        public static bool ListView_RedrawItems(IntPtr hwndLV, int iFirst, int iLast)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_REDRAWITEMS, (uint)iFirst, iLast) != 0;
        }

        public enum ListViewArrangeCodes : uint
        {
            LVA_DEFAULT         = 0x0000,
            LVA_ALIGNLEFT       = 0x0001,
            LVA_ALIGNTOP        = 0x0002,
            LVA_SNAPTOGRID      = 0x0005
        }
        public static bool ListView_Arrange(IntPtr hwndLV, ListViewArrangeCodes code)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_ARRANGE, (uint)code, 0) != 0;
        }

        /// <summary>
        /// Uses the wide code. The reply is the handle of the edit box used for label editing, or
        /// zero if editing could not start.
        /// </summary>
        public static IntPtr ListView_EditLabel(IntPtr hwndLV, int i)
        {
            return (IntPtr)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_EDITLABELW, (uint)i, 0);
        }

        public static IntPtr ListView_GetEditControl(IntPtr hwndLV)
        {
            return (IntPtr)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETEDITCONTROL, 0, 0);
        }

        public static bool ListView_DeleteColumn(IntPtr hwnd, int iCol)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_DELETECOLUMN, (uint)iCol, 0) != 0;
        }
        
        public static int ListView_GetColumnWidth(IntPtr hwnd, int iCol)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETCOLUMNWIDTH, (uint)iCol, 0);
        }

        /// <summary>
        /// The negative members ask for automatic sizing. The enum is backed by short so each value
        /// fits in one word: LVSCW_AUTOSIZE (-1) becomes 0xFFFF in the low word of lParam with a
        /// zero high word, and LVSCW_AUTOSIZE_USEHEADER (-2) becomes 0xFFFE.
        /// </summary>
        public enum ListViewSetColumnWidthAutoSize : short
        {
            LVSCW_NONE = 0,
            LVSCW_AUTOSIZE = -1,
            LVSCW_AUTOSIZE_USEHEADER = -2,
        }

        public static bool ListView_SetColumnWidth(IntPtr hwnd, int iCol, ListViewSetColumnWidthAutoSize cx)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETCOLUMNWIDTH, (uint)iCol, 
                WindowsAPI.MAKELPARAM((ushort)cx, 0)) != 0;
        }

        /// <summary>
        /// Uses the same packing for an explicit width in pixels; only widths up to 32767 fit in
        /// the short.
        /// </summary>
        public static bool ListView_SetColumnWidth(IntPtr hwnd, int iCol, short cx)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETCOLUMNWIDTH, (uint)iCol,
                WindowsAPI.MAKELPARAM((ushort)cx, 0)) != 0;
        }

        public static IntPtr ListView_GetHeader(IntPtr hwnd)
        {
            return (IntPtr)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETHEADER, 0, 0);
        }

        public static uint ListView_GetTextColor(IntPtr hwnd)
        {
            return (uint)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETTEXTCOLOR, 0, 0);
        }

        public static bool ListView_SetTextColor(IntPtr hwnd, uint clrText)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETTEXTCOLOR, 0, (int)clrText) != 0;
        }

        public static uint ListView_GetTextBkColor(IntPtr hwnd)
        {
            return (uint)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETTEXTBKCOLOR, 0, 0);
        }

        public static bool ListView_SetTextBkColor(IntPtr hwnd, uint clrTextBk)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETTEXTBKCOLOR, 0, (int)clrTextBk) != 0;
        }

        public static int ListView_GetTopIndex(IntPtr hwndLV)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETTOPINDEX, 0, 0);
        }

        /// <summary>
        /// The reply counts the items that fit fully in the visible area in list or report view.
        /// </summary>
        public static int ListView_GetCountPerPage(IntPtr hwndLV)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETCOUNTPERPAGE, 0, 0);
        }

        public static bool ListView_Update(IntPtr hwndLV, int i)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_UPDATE, (uint)i, 0) != 0;
        }

        /// <summary>
        /// Bits 8–11 hold an overlay image index and bits 12–15 hold a state image index. LVIS_ALL
        /// (0xFFFF) covers both, plus the four single-bit states. To read the state image index,
        /// mask with LVIS_STATEIMAGEMASK and shift right by 12.
        /// </summary>
        [Flags]
        public enum ListViewState : uint
        {
            LVIS_NONE               = 0x0000,
            LVIS_FOCUSED            = 0x0001,
            LVIS_SELECTED           = 0x0002,
            LVIS_CUT                = 0x0004,
            LVIS_DROPHILITED        = 0x0008,

            LVIS_OVERLAYMASK        = 0x0F00,
            LVIS_STATEIMAGEMASK     = 0xF000,
            LVIS_ALL                = 0xFFFF
        }
        /// <summary>
        /// Only the bits in mask are reported. For example, a mask of LVIS_SELECTED on an item that
        /// is both selected and focused returns 0x0002.
        /// </summary>
        public static ListViewState ListView_GetItemState(IntPtr hwndLV, int i, ListViewState mask)
        {
            return (ListViewState)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETITEMSTATE, (uint)i, 
                (int)mask);
        }

        /// <summary>
        /// Builds an LVITEMW with a buffer of MAX_PATH characters. It sends the item index as
        /// wParam and the struct as lParam, then copies the text into pszText before Dispose frees
        /// the buffer. The reply is the number of characters written.
        /// </summary>
        public static int ListView_GetItemText(IntPtr hwndLV, int i, int iSubItem, ref string pszText)
        {
            LVITEMW item = new LVITEMW();
            item.iSubItem = iSubItem;
            item.cchTextMax = (int)WindowsAPI.MAX_PATH;
            item.pszText.SetBufferLength(item.cchTextMax);
            int ret = WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETITEMTEXTW, (uint)i, ref item);
            pszText = item.pszText.AsString;
            item.Dispose();
            return ret;
        }

        /// <summary>
        /// The state image index is in bits 12–15. After the shift, index 1 (reply 0x1000) gives 0
        /// and so false, while index 2 (reply 0x2000) gives 1 and so true. The subtraction is
        /// unsigned, so a reply of 0 wraps to 0xFFFFFFFF and also gives true.
        /// </summary>
        public static bool ListView_GetCheckState(IntPtr hwndLV, uint i)
        {
            uint ret = (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETITEMSTATE, i, (int)ListViewState.LVIS_STATEIMAGEMASK);
            return ((ret >> 12)-1) != 0;
        }

        /// <summary>
        /// These flags are sent only through ListView_SetItemCountEx. ListView_SetItemCount sends
        /// an lParam of 0, which equals LVSICF_NONE.
        /// </summary>
        [Flags]
        public enum ListViewSetItemCountFlags : uint
        {
            LVSICF_NONE = 0x00000000,
            LVSICF_NOINVALIDATEALL = 0x00000001,
            LVSICF_NOSCROLL = 0x00000002
        }
        public static void ListView_SetItemCount(IntPtr hwndLV, int cItems)
        {
            WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SETITEMCOUNT, (uint)cItems, 0);
        }

        public static void ListView_SetItemCountEx(IntPtr hwndLV, int cItems, ListViewSetItemCountFlags dwFlags)
        {
            WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SETITEMCOUNT, (uint)cItems, (int)dwFlags);
        }

        /// <summary>
        /// The argument order follows the native message: lPrm goes in wParam and is passed on to
        /// the comparison routine, while pfnCompare, a native function pointer, goes in lParam. The
        /// pointer must stay callable until SendMessageW returns.
        /// </summary>
        public static bool ListView_SortItems(IntPtr hwndLV, IntPtr pfnCompare, int lPrm)
        {
            return WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SORTITEMS, (uint)lPrm, 
                (int)pfnCompare) != 0;
        }

        public static uint ListView_GetSelectedCount(IntPtr hwndLV)
        {
            return (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETSELECTEDCOUNT, 0, 0);
        }

        /// <summary>
        /// Sending 1 (fSmall true) asks for small-icon spacing. The reply packs the horizontal
        /// spacing in its low word and the vertical spacing in its high word.
        /// </summary>
        public static uint ListView_GetItemSpacing(IntPtr hwndLV, bool fSmall)
        {
            return (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETITEMSPACING, (uint)(fSmall ? 1 : 0), 0);
        }

        /// <summary>
        /// cx goes in the low word and cy in the high word of one 32-bit lParam. The reply packs
        /// the previous spacing the same way.
        /// </summary>
        public static uint ListView_SetIconSpacing(IntPtr hwndLV, short cx, short cy)
        {
            return (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SETICONSPACING, 0, (int)WindowsAPI.MAKELONG((ushort)cx, (ushort)cy));
        }

        /// <summary>
        /// A wParam of 0 makes the mask cover every extended style, so dw replaces the whole set.
        /// The reply is the previous style bits.
        /// </summary>
        public static uint ListView_SetExtendedListViewStyle(IntPtr hwndLV, uint dw)
        {
            return (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (int)dw);
        }

        public static uint ListView_GetExtendedListViewStyle(IntPtr hwndLV)
        {
            return (uint)WindowsAPI.SendMessageW(hwndLV, (int)ListViewMessage.LVM_GETEXTENDEDLISTVIEWSTYLE, 0, 0);
        }

        /// <summary>
        /// iCount goes as wParam and the proposed size as two words in lParam; -1 in any of them
        /// tells the control to use its current value. The reply packs the width low and the height
        /// high.
        /// </summary>
        public static uint ListView_ApproximateViewRect(IntPtr hwnd, short iWidth, short iHeight, int iCount)
        {
            return (uint)WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_APPROXIMATEVIEWRECT, (uint)iCount,
                WindowsAPI.MAKELPARAM((ushort)iWidth, (ushort)iHeight));
        }

        /// <summary>
        /// The reply is -1 when no selection mark is set.
        /// </summary>
        public static int ListView_GetSelectionMark(IntPtr hwnd)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_GETSELECTIONMARK, 0, 0);
        }

        /// <summary>
        /// i travels in lParam with wParam 0. The reply is the previous selection mark.
        /// </summary>
        public static int ListView_SetSelectionMark(IntPtr hwnd, int i)
        {
            return WindowsAPI.SendMessageW(hwnd, (int)ListViewMessage.LVM_SETSELECTIONMARK, 0, i);
        }


        /// <summary>
        /// These mask bits go in LVITEMW.mask to name which fields the control should read or fill
        /// in.
        /// </summary>
        [Flags]
        public enum ListViewFlags : uint
        {
            LVIF_NONE = 0x00000000,
            LVIF_TEXT = 0x00000001,
            LVIF_IMAGE = 0x00000002,
            LVIF_PARAM = 0x00000004,
            LVIF_STATE = 0x00000008,
            LVIF_INDENT = 0x00000010,

            LVIF_NORECOMPUTE = 0x00000800,
            LVIF_DI_SETITEM = 0x00001000,
        }
        /// <summary>
        /// LVFI_STRING matches the whole text unless LVFI_PARTIAL is added. LVFI_WRAP continues the
        /// search from the top when it reaches the end.
        /// </summary>
        [Flags]
        public enum ListViewFindInfoFlags : uint
	    {
		    LVFI_NONE = 0x00000000,
		    LVFI_PARAM = 0x00000001,
		    LVFI_STRING = 0x00000002,
		    LVFI_PARTIAL = 0x00000008,
		    LVFI_WRAP = 0x00000020,
		    LVFI_NEARESTXY = 0x00000040,
	    }

        /// <summary>
        /// LVHT_ONITEM combines the icon, label and state-icon bits into 0x0E. LVHT_ABOVE shares
        /// 0x08 with LVHT_ONITEMSTATEICON, so a flags value of 0x08 tests true against both.
        /// </summary>
        [Flags]
        public enum ListViewHitTestInfoFlags : uint
        {
            LVHT_NONE = 0x00000000,

            LVHT_NOWHERE = 0x00000001,
            LVHT_ONITEMICON = 0x00000002,
            LVHT_ONITEMLABEL = 0x00000004,
            LVHT_ONITEMSTATEICON = 0x00000008,
            LVHT_ONITEM = (LVHT_ONITEMICON | LVHT_ONITEMLABEL | LVHT_ONITEMSTATEICON),

            LVHT_ABOVE = 0x00000008,
            LVHT_BELOW = 0x00000010,
            LVHT_TORIGHT = 0x00000020,
            LVHT_TOLEFT = 0x00000040,

        }
        public enum ListViewItemRectCode
        {
            LVIR_BOUNDS = 0,
            LVIR_ICON = 1,
            LVIR_LABEL = 2,
            LVIR_SELECTBOUNDS = 3
        }
        /// <summary>
        /// pt is the input point in client coordinates; the control fills in flags, iItem and
        /// iSubItem.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVHITTESTINFO
        {
            public WindowsAPI.POINT pt;
            public ListViewHitTestInfoFlags flags;
            public int iItem;
            public int iSubItem;
        }

        /// <summary>
        /// mask says which of these fields are valid. pszText owns its buffer, so Dispose frees it
        /// and must come after the last read of the text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVITEMW : IDisposable
        {
            public ListViewFlags mask;
            public int iItem;
            public int iSubItem;
            public ListViewState state;
            public ListViewState stateMask;
            public StringPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int lParam;
            public int iIndent;

            public void Dispose()
            {
                pszText.Dispose();
            }
        }
        /// <summary>
        /// flags decide which of psz, lParam and pt are used; Dispose frees psz.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVFINDINFOW : IDisposable
        {
            public ListViewFindInfoFlags flags;
            public StringPtr psz;
            public int lParam;
            public WindowsAPI.POINT pt;
            public uint vkDirection;

            public void Dispose()
            {
                psz.Dispose();
            }
        }

        [Flags]
        public enum ListViewColumnMask : uint
        {
            LVCF_FMT = 0x0001,
            LVCF_WIDTH = 0x0002,
            LVCF_TEXT = 0x0004,
            LVCF_SUBITEM = 0x0008,
            LVCF_IMAGE = 0x0010,
            LVCF_ORDER = 0x0020
        }

        /// <summary>
        /// The alignment is in the two low bits: fmt &amp; LVCFMT_JUSTIFYMASK gives 0 for left, 1
        /// for right and 2 for centre. The higher bits add image options.
        /// </summary>
        [Flags]
        public enum ListViewColumnFormat : int
        {
            LVCFMT_LEFT = 0,
            LVCFMT_RIGHT = 1,
            LVCFMT_CENTER = 2,
            LVCFMT_JUSTIFYMASK = 0x0003,
            LVCFMT_IMAGE = 0x0800,
            LVCFMT_BITMAP_ON_RIGHT = 0x1000,
            LVCFMT_COL_HAS_IMAGES = 0x8000,
        }

        /// <summary>
        /// Unlike LVITEMW, this struct has no Dispose, so releasing pszText is left to whoever sets
        /// it. mask says which fields the control uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LVCOLUMNW
        {
            public ListViewColumnMask mask;
            public ListViewColumnFormat fmt;
            public int cx;
            public StringPtr pszText;
            public int cchTextMax;
            public int iSubItem;
            public int iImage;
            public int iOrder;
        }
    }
}
