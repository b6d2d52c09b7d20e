using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Apex.Areas;
using Apex.DOM;
using TelleZo;
using Xunit;
using Application = Apex.DOM.Application;

namespace PlusDraw.Tests.Doc
{
    // PlusDraw started through its Main as a person starts it, over a My Documents of its own. The
    // person's actions are steps run from timers while the program waits in its own modal loops
    // (FormHelper.ShowDialog, message boxes, file dialogs, the list window's Application.Run).
    [Collection("Application")]
    public class DocTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        readonly string docs = Path.Combine(Path.GetTempPath(), "plusdraw-doc-" + Guid.NewGuid().ToString("N"));
        readonly string before = Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");
        readonly string bin = Path.GetDirectoryName(typeof(Form_Document).Assembly.Location);
        Exception failure;
        readonly List<Timer> pending = new List<Timer>();

        public DocTests()
        {
            Directory.CreateDirectory(Path.Combine(docs, "Apex"));
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", docs);
            File.Delete(Path.Combine(bin, "appsettings.xml"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", before);
            Directory.Delete(docs, true);
        }

        string Sketch(string name) { return Path.Combine(docs, "Apex", name + ".ax2"); }

        // PlusDraw.exe [file]; a step that fails closes every window, so the program ends, and is thrown here.
        void Start(params string[] args)
        {
            System.Windows.Forms.Cursor.Position = Point.Empty;             // the mouse rests off the windows: no stray moves
            DateTime end = DateTime.Now.AddSeconds(60);
            When(() => DateTime.Now > end, () => { throw new TimeoutException(); });
            System.Threading.ThreadExceptionEventHandler thrown = (s, e) => failure = failure ?? e.Exception;
            System.Windows.Forms.Application.ThreadException += thrown;     // what Windows Forms would only report
            int left = -1;
            try { typeof(Form_Document).Assembly.EntryPoint.Invoke(null, new object[] { args }); }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= thrown;
                Exit();
                left = pending.Count;           // no step of this test is left to run in the next one
                pending.ForEach(t => t.Dispose());
                pending.Clear();
            }
            if (failure != null)
                throw new Exception("step failed", failure);
            Assert.Equal(1, left);     // every step ran; the watchdog is left
        }

        // Start with a timer that throws out of the program's loop after 30 s: a Main that never returns fails the test.
        void StartBounded()
        {
            var bound = new Timer { Interval = 30000 };
            bound.Tick += (s, e) => { bound.Dispose(); throw new TimeoutException("Main did not return"); };
            bound.Start();
            try { Start(); }
            finally { bound.Dispose(); }
        }

        // A sketch saved through the AXS store, so that the list window opens first.
        void Saved(string name)
        {
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            Document doc = new Application().Documents.Add(Sketch(name));
            doc.Pages.Add().Name = "1";
            doc.Save();
            doc.Close();
        }

        // The process ends: its document window no longer hears the soft cursor, which outlives it here.
        static void Exit()
        {
            foreach (string e in new[] { "PositionChanged", "CurrentChanged" })
                typeof(Apex.CF.Replacements.Windows.Forms.Cursor).GetField(e, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // Runs the step once the program shows what it needs, from the message loop `loops` deep in
        // FormHelper.ShowDialog loops (by default the one it is called from). FormHelper pumps messages once
        // more before its loop starts and only then clears its done flag: a step closing its form there is lost.
        static int Loops { get { return (int)typeof(Apex.CF.WindowThreadSleep).GetField("CurLevel", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); } }
        void When(Func<bool> ready, Action step, int loops = -1)
        {
            loops = loops < 0 ? Loops : loops;
            System.Windows.Forms.Application.DoEvents();     // Mono starts a timer only on a thread that has a message queue
            var timer = new Timer { Interval = 50 };
            pending.Add(timer);
            timer.Tick += (s, e) =>
            {
                if (Loops < loops || !ready())
                    return;
                timer.Dispose();
                pending.Remove(timer);
                try { step(); }
                catch (Exception x)
                {
                    failure = failure ?? x;
                    foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Reverse().ToList())
                        f.Close();
                }
            };
            timer.Start();
        }
        void InSketch(Action<Form_Document> step, int loops = -1) { When(() => Window() != null && Window().Visible && Application.theApp.ActiveDocument != null, () => step(Window()), loops < 0 ? Loops + 1 : loops); }
        void InDialog<T>(Action<T> step) where T : Form { When(() => Open<T>() != null && Open<T>().Visible, () => step(Open<T>()), Loops + 1); }

        static T Open<T>() where T : Form { return System.Windows.Forms.Application.OpenForms.OfType<T>().LastOrDefault(); }
        static Form_Document Window() { return Open<Form_Document>(); }
        static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }
        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);
        }
        static void Toolbar(Form_Document fd, string button)
        {
            Call(Get<ToolBar>(fd, "toolBar_Document"), "OnButtonClick", new ToolBarButtonClickEventArgs(Get<ToolBarButton>(fd, button)));
        }
        // A mouse click on a toolbar button as Mono's ToolBar gets it: the press takes the mouse capture, the release clicks.
        static void Mouse(Form_Document fd, string button)
        {
            var bar = Get<ToolBar>(fd, "toolBar_Document");
            Rectangle r = Get<ToolBarButton>(fd, button).Rectangle;
            Point at = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Mouse(bar, 0x201, at);     // WM_LBUTTONDOWN
            Mouse(bar, 0x202, at);     // WM_LBUTTONUP
        }
        // Keys as Mono's message loop hands them on: to the control that has the form's focus, a digit's WM_CHAR
        // (its character is its key code) after its WM_KEYDOWN.
        static void Type(Form_Document fd, params Keys[] keys)
        {
            foreach (Keys key in keys)
                foreach (int msg in key >= Keys.D0 && key <= Keys.D9 ? new[] { 0x100, 0x102 } : new[] { 0x100 })
                {
                    Control focused = fd.ActiveControl;
                    var m = Message.Create(focused.Handle, msg, (IntPtr)key, IntPtr.Zero);
                    if (focused.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed)
                        Call(focused, "WndProc", m);
                }
        }
        static void Press(Form fd, params Keys[] keys)
        {
            foreach (Keys key in keys)
                Call(fd, "OnKeyDown", new KeyEventArgs(key));
        }
        static string Label(Form fd, string name) { return Get<Label>(fd, name).Text; }
        static void Press(Control c, string text) { c.Controls.OfType<Button>().First(b => b.Text == text).PerformClick(); }
        static void Click(object form, string control) { Call(Get<object>(form, control), "OnClick", EventArgs.Empty); }
        // A mouse message as Mono's X driver hands it to a window: wParam the left button held, lParam the point.
        static void Mouse(Control window, int msg, Point at)
        {
            Call(window, "WndProc", Message.Create(window.Handle, msg, (IntPtr)(msg == 0x202 ? 0 : 1), (IntPtr)(at.Y << 16 | at.X)));
        }

        // Two steps along each side, Enter to fix the wall, Enter to drop its label.
        static void DrawSquare(Form_Document fd)
        {
            foreach (Keys side in new[] { Keys.Right, Keys.Up, Keys.Left, Keys.Down })
                Press(fd, side, side, Keys.Enter, Keys.Enter);
            Assert.Equal("4", Label(fd, "label_Area"));
        }

        // Tab C after the toolbar's Wall height, with the text typed (null: the box left as shown) and closed with ok or Cancel.
        void WallHeight(Form_Document fd, string typed, bool ok)
        {
            InDialog<DocumentWallHeight>(d =>
            {
                if (typed != null)
                    d.WallHeight = typed;
                if (ok)
                    d.Close();
                else
                    Call(Get<MenuItem>(d, "menuItem1"), "OnClick", EventArgs.Empty);
            });
            Toolbar(fd, "toolBarButton_WallHeight");
        }

        // B11, J17, J19, J3, J15, J11, J26: a room drawn with comments and a wall height, saved on closing the window,
        // shown in the list, opened from it with the same pages, rooms, area codes, heights, labels and comments;
        // closing the list window then saves the sketch and the settings (port, unit, recent files) in a closed file.
        [Fact]
        public void SketchClosedIsSavedListedAndOpensFromTheListAsItWasDrawn()
        {
            var comments = new[] { "Smith", "Ground", "Kitchen", "North wall damp" };
            bool shownAndClosed = false;        // the list's step waits for the sketch shown and closed
            InSketch(fd =>
            {
                DrawSquare(fd);
                string[] boxes = { "textBox_OwnerName", "textBox_FloorName", "textBox_RoomName", "textBox_Comments" };
                for (int i = 0; i < 4; i++)
                    Get<TextBox>(fd, boxes[i]).Text = comments[i];
                WallHeight(fd, "2.5", true);
                Assert.Equal(new[] { "2.5", "20", "10" }, new[] { Label(fd, "label_WallHeight"), Label(fd, "label_WallArea"), Label(fd, "label_Volume") });
                fd.Close();
                shownAndClosed = true;
            });
            When(() => shownAndClosed && Open<Form_PlusDraw>() != null && Open<Form_PlusDraw>().Visible && !Window().Visible, () =>
            {
                var list = Get<Apex.CE.UI.DocList.DocumentList>(Open<Form_PlusDraw>(), "m_DocList");
                Assert.Equal("Sketch 1", Assert.Single(list.Items.Cast<Apex.CE.UI.DocList.DocumentListItem>()).Name);
                Assert.True(File.Exists(Sketch("Sketch 1")));
                InSketch(fd =>
                {
                    Document doc = Application.theApp.ActiveDocument;
                    Assert.Equal(Sketch("Sketch 1"), doc.FullName);
                    Page page = Assert.Single(doc.Pages.Cast<Page>());
                    Assert.Same(page, fd.ViewedPage);
                    Assert.Equal("Kitchen", page.Name);
                    Assert.Equal(comments, page.Comments.Cast<string>().Take(4));
                    AreaDefined room = (AreaDefined)Assert.Single(page.AreaCodes);
                    Assert.Equal("GLA1", room.AreaCodeKey);
                    Assert.Equal(2.5, room.Height);
                    Assert.Equal(4, page.Layers[HardLayer.Dimension].LayerNode.Count);
                    Assert.Equal(new[] { "4", "8", "2.5", "20", "10" }, new[] { "label_Area", "label_Perimeter", "label_WallHeight", "label_WallArea", "label_Volume" }.Select(l => Label(fd, l)));
                    Assert.Equal(new[] { "Smith", "Kitchen" }, new[] { Get<TextBox>(fd, "textBox_OwnerName").Text, Get<TextBox>(fd, "textBox_RoomName").Text });
                    Get<TextBox>(fd, "textBox_FloorName").Text = "First";
                    Open<Form_PlusDraw>().Close();
                });
                list.Items[0].Selected = true;
                Control window = list.Controls[0];
                var enter = Message.Create(window.Handle, 0x0100, (IntPtr)Keys.Enter, IntPtr.Zero);
                window.PreProcessControlMessage(ref enter);
            });
            Start();

            string settings;
            using (var closed = new FileStream(Path.Combine(bin, "appsettings.xml"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                settings = new StreamReader(closed).ReadToEnd();
            Assert.Contains("<COMPort>COM8:</COMPort>", settings);
            Assert.Contains("Default=\"Feet\"", settings);
            Assert.Contains("<MRUitem>" + Sketch("Sketch 1") + "</MRUitem>", settings);
            Assert.Equal("First", Application.theApp.Documents.Open(Sketch("Sketch 1")).Pages[0].Comments[1]);
        }

        // J12: the Page dialog adds, inserts, deletes and moves pages in the document as in its list, names them apart,
        // and the plan view shows the one chosen with ok; Cancel keeps the page shown unless it was deleted.
        [Fact]
        public void PagesAreEditedInTheDialogAndTheChosenOneIsShown()
        {
            InSketch(fd =>
            {
                Document doc = Application.theApp.ActiveDocument;
                Func<string[]> names = () => doc.Pages.Cast<Page>().Select(p => p.Name).ToArray();
                InDialog<DocumentPage>(d =>
                {
                    var list = Get<ListBox>(d, "listBox1");
                    Click(d, "button_Add");
                    Click(d, "button_Add");
                    list.SelectedIndex = 1;
                    Click(d, "button_Delete");          // "2": the one before it is selected
                    Assert.Same(doc.Pages[0], d.SelectedPage);
                    list.SelectedIndex = 1;
                    Click(d, "button_Add");
                    Click(d, "button_Insert");          // before the selected "4"
                    Assert.Equal(new[] { "1", "3", "5", "4" }, names());
                    Click(d, "button_Up");
                    Click(d, "button_Down");
                    Click(d, "button_Down");
                    Assert.Equal(new[] { "1", "3", "4", "5" }, names());
                    Assert.Equal(names(), list.Items.Cast<Page>().Select(p => p.Name));
                    Assert.Equal("5", d.SelectedPage.Name);
                    Assert.Equal("5", d.SelectedPage.Comments[2]);   // the room name on tab B
                    d.Close();
                });
                Toolbar(fd, "toolBarButton_Page");
                Assert.Same(doc.Pages[3], fd.ViewedPage);
                Assert.Same(doc.Pages[3].PageNode, fd.PlanView.Scene);

                InDialog<DocumentPage>(d => { Get<ListBox>(d, "listBox1").SelectedIndex = 0; Click(d, "menuItem1"); });
                Toolbar(fd, "toolBarButton_Page");
                Assert.Same(doc.Pages[3], fd.ViewedPage);
                InDialog<DocumentPage>(d => { Click(d, "button_Delete"); Click(d, "menuItem1"); });
                Toolbar(fd, "toolBarButton_Page");
                Assert.Equal(new[] { "1", "3", "4" }, names());
                Assert.Same(doc.Pages[2].PageNode, fd.PlanView.Scene);
                Open<Form_PlusDraw>().Close();
            });
            Start();
        }

        // J12, J20, J2: a toolbar clicks on the release, so the Page dialog waits inside the toolbar's click; the
        // capture that the press took is let go while it waits, or the next press would go to the toolbar, not the dialog.
        [Fact]
        public void DialogOpenedByAToolbarClickGetsTheNextPress()
        {
            InSketch(fd =>
            {
                InDialog<DocumentPage>(d => { Assert.False(Get<ToolBar>(fd, "toolBar_Document").Capture); d.Close(); });
                Mouse(fd, "toolBarButton_Page");
                Open<Form_PlusDraw>().Close();
            });
            Start();
        }

        // J7, J6, J12: a toolbar click leaves the keyboard with the plan view, as the device's menu bar does: after
        // Square, Enter Enter place the last label; after the Page dialog, a digit is typed.
        [Fact]
        public void KeysStillReachThePlanViewAfterAToolbarClick()
        {
            InSketch(fd =>
            {
                Press(fd, Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, Keys.Up, Keys.Up, Keys.Enter, Keys.Enter);
                Mouse(fd, "toolBarButton_SquareAutoClose");
                Type(fd, Keys.Enter, Keys.Enter);
                Assert.Equal("4", Label(fd, "label_Area"));
                InDialog<DocumentPage>(d => d.Close());
                Mouse(fd, "toolBarButton_Page");
                Type(fd, Keys.D7);
                Assert.Equal("7", Get<StatusBar>(fd, "statusBar_Document").Text);
                Open<Form_PlusDraw>().Close();
            });
            Start();
        }

        // J11: Cancel, an emptied box or the box left showing the rounded height leave the height as it was.
        [Fact]
        public void WallHeightIsKeptWhenCancelledEmptiedOrLeftAsShown()
        {
            InSketch(fd =>
            {
                DrawSquare(fd);
                AreaDefined room = (AreaDefined)fd.ViewedPage.AreaCodes[0];
                WallHeight(fd, "2.4999999", true);
                Assert.Equal(new[] { "2.5", "20", "10" }, new[] { Label(fd, "label_WallHeight"), Label(fd, "label_WallArea"), Label(fd, "label_Volume") });
                WallHeight(fd, null, true);
                WallHeight(fd, "", true);
                WallHeight(fd, "3", false);
                Assert.Equal(2.4999999, room.Height);
                Assert.Equal("2.5", Label(fd, "label_WallHeight"));
                Open<Form_PlusDraw>().Close();
            });
            Start();
        }

        // J17, J2, J4: toolbar Save writes the sketch under the name chosen in the save dialog, New with Yes saves
        // a change first, and the sketch opens from the command line as it was saved.
        [Fact]
        public void SavedThroughTheDialogAndOnNewThenOpensFromTheCommandLine()
        {
            InSketch(fd =>
            {
                DrawSquare(fd);
                When(() => Open<Form>().Text == "Save As", () =>
                {
                    Open<Form>().Controls.OfType<ComboBox>().First(c => c.Text == "Sketch 1.ax2").Text = "Kitchen.ax2";
                    Press(Open<Form>(), "Save");
                });
                Toolbar(fd, "toolBarButton_Save");
                Assert.Equal(Sketch("Kitchen"), Application.theApp.ActiveDocument.FullName);
                Assert.True(File.Exists(Sketch("Kitchen")));
                WallHeight(fd, "3", true);
                When(() => Open<Form>().Text == "PlusDraw" && Open<Form>() != fd, () => Press(Open<Form>(), "Yes"));
                Toolbar(fd, "toolBarButton_New");
                Assert.Equal(Sketch("Sketch 1"), Application.theApp.ActiveDocument.FullName);
                Open<Form_PlusDraw>().Close();
            });
            Start();
            Assert.False(File.Exists(Sketch("Sketch 1")));      // unchanged new sketch: nothing to save

            InSketch(fd =>
            {
                Assert.Equal(Sketch("Kitchen"), Application.theApp.ActiveDocument.FullName);
                Assert.Equal(3.0, ((AreaDefined)fd.ViewedPage.AreaCodes[0]).Height);
                Assert.Equal(new[] { "4", "3", "12" }, new[] { Label(fd, "label_Area"), Label(fd, "label_WallHeight"), Label(fd, "label_Volume") });
                fd.Close();
            }, 0);                                                  // the main window, no FormHelper loop
            Start(Sketch("Kitchen"));
        }

        // J26, J25: closing the list window while the first sketch is shown saves the sketch and ends the program;
        // the log beside the program got what was written to Debug.
        [Fact]
        public void ExitWhileTheFirstSketchIsShownSavesItAndTheLogGotTheDebugOutput()
        {
            string marker = "J25 " + Guid.NewGuid();
            InSketch(fd =>
            {
                DrawSquare(fd);
                Debug.WriteLine(marker);
                Open<Form_PlusDraw>().Close();
            });
            Start();
            Assert.True(File.Exists(Sketch("Sketch 1")));
            Assert.Contains(marker, File.ReadAllText(Path.Combine(bin, "PlusDraw.log")));
        }

        // J3: a double click on a sketch in the list, as the list's item area receives it, opens the sketch once.
        // Until the double click's mouse-up is done the item area holds the mouse (every click goes to it) and
        // counts two clicks; the sketch is opened after that, so a click reaching the item area opens nothing.
        [Fact]
        public void DoubleClickOnTheListOpensTheSketchOnce()
        {
            Saved("Sketch 1");
            int opened = 0;
            When(() => Open<Form_PlusDraw>() != null && Open<Form_PlusDraw>().Visible, () =>
            {
                var list = Get<Apex.CE.UI.DocList.DocumentList>(Open<Form_PlusDraw>(), "m_DocList");
                object notification = Get<object>(list, "m_Notification");       // counted before the program opens the sketch
                FieldInfo activated = notification.GetType().GetField("ItemActivatedHandler", Any);
                activated.SetValue(notification, Delegate.Combine(new Apex.CE.UI.DocList.DocumentListNotificationEvent(e => opened++), (Delegate)activated.GetValue(notification)));
                var window = (ListView)list.Controls[0];
                var items = (Control)typeof(ListView).GetField("item_control", Any).GetValue(window);
                Point at = window.Items[0].Bounds.Location + new Size(5, 5);
                InSketch(fd =>
                {
                    When(() => true, () => { Assert.Equal(1, opened); Open<Form_PlusDraw>().Close(); }, 0);
                    Mouse(items, 0x201, at);
                    Mouse(items, 0x202, at);
                });
                foreach (int msg in new[] { 0x201, 0x202, 0x203, 0x202 })     // down, up, double-click down, up
                    Mouse(items, msg, at);
            });
            StartBounded();
            Assert.Equal(1, opened);
        }

        // J26, J2: with the list window in Application.Run, its toolbar's New, a wall, and the list window closed while
        // the sketch is shown: the sketch and the settings are saved and Main returns.
        [Fact]
        public void ExitAfterNewFromTheListSavesTheSketchAndMainReturns()
        {
            Saved("Sketch 1");
            When(() => Open<Form_PlusDraw>() != null && Open<Form_PlusDraw>().Visible, () =>
            {
                Form_PlusDraw list = Open<Form_PlusDraw>();
                InSketch(fd =>
                {
                    Press(fd, Keys.Right, Keys.Right, Keys.Enter, Keys.Enter);
                    list.BeginInvoke(new MethodInvoker(list.Close));     // a message the loop dispatches, as the title-bar close
                });
                Call(Get<ToolBar>(list, "toolBar_PlusDraw"), "OnButtonClick", new ToolBarButtonClickEventArgs(Get<ToolBarButton>(list, "toolBarButton_FileNew")));
            });
            StartBounded();
            Assert.True(File.Exists(Sketch("Sketch 2")));
            Assert.True(File.Exists(Path.Combine(bin, "appsettings.xml")));
        }
    }
}
