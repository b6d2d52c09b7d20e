using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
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

        // J1 and J3 on a form, over the DocList.dll stand-in: the list names the .ax2 files of
        // My Documents/Apex (without the extension), and Enter on a selected item raises ItemActivated
        // with that file's path (the stand-in's WM_NOTIFY to the list's notification window).
        [Fact]
        public void ListsTheSketchesAndOpensTheActivatedOne()
        {
            string docs = Path.Combine(Path.GetTempPath(), "plusdraw-doclist-" + Guid.NewGuid().ToString("N"));
            string before = Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");
            Directory.CreateDirectory(Path.Combine(docs, "Apex"));
            string[] files = { "a.ax2", "x.wav", "b.ax2", "y.wav", "notes.txt" };
            for (int i = 0; i < files.Length; i++)                              // newest first: waves between the sketches
            {
                File.WriteAllText(Path.Combine(docs, "Apex", files[i]), "");
                File.SetLastWriteTime(Path.Combine(docs, "Apex", files[i]), DateTime.Now.AddMinutes(-i));
            }
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", docs);   // the stand-in reads it at each call
            try
            {
                using (var form = new Form())
                {
                    var list = new DocumentList();
                    form.Controls.Add(list);
                    list.Bounds = form.ClientRectangle;
                    list.Filter = "Apex v2 files (*.ax2)|*.ax2|Sketches and sounds|*.ax2;*.wav";
                    list.FilterIndex = 0;
                    list.Folder = "Apex";
                    DocumentListNotificationEventArgs opened = null;
                    list.ItemActivated += e => opened = e;
                    form.Show();
                    Application.DoEvents();

                    var names = new List<string>();
                    foreach (DocumentListItem item in list.Items)
                        names.Add(item.Name);
                    names.Sort();
                    Assert.Equal(new[] { "a", "b" }, names);

                    list.Items[1].Selected = true;
                    Control window = list.Controls[0];                  // DocList_Create's window, under the list
                    var enter = Message.Create(window.Handle, 0x0100, (IntPtr)Keys.Enter, IntPtr.Zero);  // WM_KEYDOWN
                    window.PreProcessControlMessage(ref enter);         // as the message loop hands a key press on
                    Application.DoEvents();                             // the list tells its parent once the key is handled
                    Assert.NotNull(opened);
                    Assert.Equal(1, opened.Index);
                    Assert.Equal(Path.Combine(docs, "Apex", list.Items[1].Name + ".ax2"), opened.Pathname);

                    // The second filter lists the wave files too: each wave file once, the selected one once.
                    list.FilterIndex = 1;
                    names.Clear();
                    foreach (DocumentListItem item in list.WaveFileItems)
                        names.Add(item.Name);
                    Assert.Equal(new[] { "x", "y" }, names);
                    list.WaveFileItems[1].Selected = true;
                    Assert.Equal(new object[] { 3 }, list.SelectedWaveFileIndices.Cast<object>());
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", before);
                Directory.Delete(docs, true);
            }
        }
    }
}
