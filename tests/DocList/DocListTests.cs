using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Apex.CE.UI.DocList;
using Xunit;

namespace PlusDraw.Tests.DocList
{
    public class DocListTests
    {
        // DocList.dll tells its parent (the list's notification window) that an item was opened:
        // WM_NOTIFY with a DLNHDR as the host lays it out under x64 (NMHDR {hwndFrom@0, idFrom@8,
        // code@12}, iItem@16, pszPath@24 as UTF-16). The list window itself is [B8]'s stand-in.
        [Fact]
        public void ItemActivatedNotificationGivesIndexAndPath()
        {
            var list = new DocumentList();
            object window = typeof(DocumentList).GetField("m_Notification", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
            window.GetType().GetProperty("DocumentListID").SetValue(window, 102);   // as CreateDocListWindow sets it
            MethodInfo wndProc = typeof(Microsoft.WindowsCE.Forms.MessageWindow).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            DocumentListNotificationEventArgs got = null;
            int raised = 0;
            list.ItemActivated += e => { got = e; raised++; };

            IntPtr path = Marshal.StringToHGlobalUni("/home/u/My Documents/Apex/Sketch 2.ax2");
            IntPtr hdr = Marshal.AllocHGlobal(32);
            try
            {
                foreach (int id in new[] { 102, 7 })                              // ours, then another control's
                {
                    Marshal.WriteIntPtr(hdr, 0, IntPtr.Zero);
                    Marshal.WriteInt32(hdr, 8, id);
                    Marshal.WriteInt32(hdr, 12, 11000);                          // DLN_ITEMACTIVATED
                    Marshal.WriteInt32(hdr, 16, 3);
                    Marshal.WriteIntPtr(hdr, 24, path);
                    var m = Microsoft.WindowsCE.Forms.Message.Create(IntPtr.Zero, 0x004E, IntPtr.Zero, hdr);
                    wndProc.Invoke(window, new object[] { m });
                }
            }
            finally { Marshal.FreeHGlobal(hdr); Marshal.FreeHGlobal(path); }

            Assert.Equal(1, raised);
            Assert.Equal(3, got.Index);
            Assert.Equal("/home/u/My Documents/Apex/Sketch 2.ax2", got.Pathname);
        }
    }
}
