using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Apex.DOM;
using Apex.Views.DrawingTools;
using Apex.Views.ViewIO;
using Xunit;
using Application = Apex.DOM.Application;

namespace PlusDraw.Tests.Start
{
    // PlusDraw started as README says: Form_PlusDraw.Main, with or without a file. Each test plays the
    // person from timers inside the program's own message loops (the pseudo-modal document window,
    // message boxes, Application.Run), clicking toolbar buttons as Mono's ToolBar does on a click.
    [Collection("Application")]
    public class StartTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static Exception s_Failure;

        static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

        static void Click(Form form, string toolBar, string button)
        {
            typeof(ToolBar).GetMethod("UIAPerformClick", Any).Invoke(Field(form, toolBar), new[] { Field(form, button) });
        }

        static T Open<T>() where T : Form
        {
            return System.Windows.Forms.Application.OpenForms.OfType<T>().Single(f => f.Visible);
        }

        // A step runs once, from its own timer, so that it may block in a modal loop while later steps run.
        static void Later(Action step, int ms = 300)
        {
            Timer timer = new Timer { Interval = ms };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                try { step(); }
                catch (Exception x)
                {
                    s_Failure = s_Failure ?? (x is TargetInvocationException ? x.InnerException : x);
                    CloseAll();
                }
            };
            timer.Start();
        }

        static void CloseAll()
        {
            List<Form> forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
            foreach (Form form in forms.Where(f => f.Visible && !(f is Form_PlusDraw)))
                form.Close();
            Later(() => { foreach (Form form in forms.OfType<Form_PlusDraw>()) form.Close(); });
        }

        static void Answer(DialogResult result)
        {
            Later(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Visible && f.GetType().Name == "MessageBoxForm").DialogResult = result);
        }

        // Main with the sketch folder My Documents = docs; the first step runs once a window of type
        // T is shown, that is, once the program waits for a person.
        static void Run<T>(string docs, Action first, params string[] args) where T : Form
        {
            s_Failure = null;
            string before = Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", docs);
            Action wait = null;
            wait = () => Later(System.Windows.Forms.Application.OpenForms.OfType<T>().Any(f => f.Visible) ? first : wait, 200);
            wait();
            Timer watchdog = new Timer { Interval = 60000 };
            watchdog.Tick += (s, e) => { watchdog.Stop(); s_Failure = s_Failure ?? new TimeoutException(); CloseAll(); };
            watchdog.Start();
            try { typeof(Form_PlusDraw).GetMethod("Main", Any).Invoke(null, new object[] { args }); }
            catch (Exception) when (s_Failure != null) { }
            finally
            {
                watchdog.Dispose();
                Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", before);
                ForgetClosedDocuments();
            }
            if (s_Failure != null)
                throw new Exception("step failed", s_Failure);
        }

        // A document window listens to the shared soft cursor as long as the process lives (the program
        // makes one per run); the windows that this run closed are let go here.
        static void ForgetClosedDocuments()
        {
            foreach (string name in new[] { "PositionChanged", "CurrentChanged" })
            {
                FieldInfo field = typeof(Apex.CF.Replacements.Windows.Forms.Cursor).GetField(name, Any);
                Delegate handlers = (Delegate)field.GetValue(null);
                foreach (Delegate handler in handlers == null ? new Delegate[0] : handlers.GetInvocationList())
                    if (handler.Target is Form_Document && ((Form)handler.Target).IsDisposed)
                        handlers = Delegate.Remove(handlers, handler);
                field.SetValue(null, handlers);
            }
        }

        static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "plusdraw-start-" + Guid.NewGuid().ToString("N"));
        }

        static void AssertNewSketchDrawing(Form_Document document, string docs, string name)
        {
            Document doc = Application.theApp.ActiveDocument;
            Assert.Equal(Path.Combine(docs, "Apex", name), doc.FullName);
            Assert.True(document.Visible);
            Assert.Equal("1", Assert.Single(doc.Pages.Cast<Page>()).Name);
            Assert.Same(doc.Pages[0], document.ViewedPage);
            WindowViewInput input = Assert.IsAssignableFrom<WindowViewInput>(document.CurrentView);
            Assert.IsType<NewShapeTool>(input.LineTool);
        }

        static void Key(Form_Document document, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", Any).Invoke(document, new object[] { new KeyEventArgs(key) });
        }

        // J1 and J2: no Apex folder and no sketch, so the list window opens Sketch 1 at once with the wall
        // tool on page "1"; a wall makes it unsaved, and the document toolbar's New, answered Yes, saves it
        // and opens Sketch 2; closed untouched, Sketch 2 is not written, so the list's New makes it again.
        [Fact]
        public void StartOpensSketch1AndNewNumbersTheNext()
        {
            string docs = NewFolder(), apex = Path.Combine(docs, "Apex");
            Directory.CreateDirectory(docs);
            string settings = Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "appsettings.xml");
            File.Delete(settings);
            Form_PlusDraw list = null;
            Form_Document document = null;
            Run<Form_Document>(docs, () =>
            {
                list = Open<Form_PlusDraw>();
                document = (Form_Document)Field(list, "m_Form_Document");
                Assert.True(Directory.Exists(apex));
                Assert.True(File.Exists(settings));
                Assert.True(list.Visible);
                Assert.Equal(3, ((ToolBar)Field(list, "toolBar_PlusDraw")).Buttons.Count);
                AssertNewSketchDrawing(document, docs, "Sketch 1.ax2");
                Assert.True(Application.theApp.ActiveDocument.Saved);

                Key(document, Keys.Right);
                Key(document, Keys.Right);
                Key(document, Keys.Enter);
                Assert.False(Application.theApp.ActiveDocument.Saved);
                Answer(DialogResult.Yes);
                Click(document, "toolBar_Document", "toolBarButton_New");
                Assert.True(File.Exists(Path.Combine(apex, "Sketch 1.ax2")));
                AssertNewSketchDrawing(document, docs, "Sketch 2.ax2");
                document.Close();
                Later(() =>
                {
                    Assert.False(document.Visible);
                    Assert.Equal(new[] { "Sketch 1.ax2" }, Directory.GetFiles(apex).Select(Path.GetFileName));
                    Later(() =>
                    {
                        AssertNewSketchDrawing(document, docs, "Sketch 2.ax2");
                        document.Close();
                        Later(() => list.Close());
                    });
                    Click(list, "toolBar_PlusDraw", "toolBarButton_FileNew");
                });
            });
            Assert.True(list.IsDisposed);
            Assert.True(File.Exists(settings));
            Directory.Delete(docs, true);
        }
        // J4: PlusDraw.exe <file> opens that sketch (made here by the program's own Save through the AXS
        // store) in the document window, without the list; closing the window ends the program.
        [Fact]
        public void FileOnTheCommandLineOpensInTheDocumentWindow()
        {
            string docs = NewFolder(), file = Path.Combine(docs, "Kitchen.ax2");
            Directory.CreateDirectory(docs);
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            Document doc = new Application().Documents.Add(file);
            doc.Pages.Add().Name = "1";
            doc.Pages[0].Comments.Add("Owner: Smith");
            doc.Pages.Add().Name = "2";
            doc.Save();
            doc.Close();
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "";
            Form_Document document = null;
            Run<Form_Document>(docs, () =>
            {
                document = Open<Form_Document>();
                Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.OfType<Form_PlusDraw>(), f => f.Visible);
                Document opened = Application.theApp.ActiveDocument;
                Assert.Equal(file, opened.FullName);
                Assert.Equal(new[] { "1", "2" }, opened.Pages.Cast<Page>().Select(p => p.Name));
                Assert.Same(opened.Pages[0], document.ViewedPage);
                Assert.Equal("Owner: Smith", ((TextBox)Field(document, "textBox_OwnerName")).Text);
                document.Close();
            }, file);
            Assert.True(document.IsDisposed);
            Directory.Delete(docs, true);
        }

        // J2 and J4: in the window of PlusDraw.exe <file>, New after a wall, answered Yes, saves that file
        // and opens the next free Sketch N in the same window, the program running on.
        [Fact]
        public void NewInTheWindowOfTheCommandLineStartSavesAndOpensTheNextSketch()
        {
            string docs = NewFolder(), apex = Path.Combine(docs, "Apex"), file = Path.Combine(apex, "Kitchen.ax2");
            Directory.CreateDirectory(apex);
            File.WriteAllText(Path.Combine(apex, "Sketch 1.ax2"), "");
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            Document doc = new Application().Documents.Add(file);
            doc.Pages.Add().Name = "1";
            doc.Save();
            doc.Close();
            string saved = File.ReadAllText(file);
            Form_Document document = null;
            Run<Form_Document>(docs, () =>
            {
                document = Open<Form_Document>();
                Assert.True(document.CurrentView is WindowViewInput);
                Key(document, Keys.Right);
                Key(document, Keys.Right);
                Key(document, Keys.Enter);
                Answer(DialogResult.Yes);
                Click(document, "toolBar_Document", "toolBarButton_New");
                Assert.NotEqual(saved, File.ReadAllText(file));
                AssertNewSketchDrawing(document, docs, "Sketch 2.ax2");
                Assert.Same(document, Open<Form_Document>());
                document.Close();
            }, file);
            Assert.True(document.IsDisposed);
            Directory.Delete(docs, true);
        }

        // J20: the list window's About shows the version of the program's assembly, the one that the
        // start also gives the CF Application (ProductVersion, stamped on every sketch).
        [Fact]
        public void AboutShowsTheProgramsVersion()
        {
            string docs = NewFolder(), version = typeof(Form_PlusDraw).Assembly.GetName().Version.ToString();
            Directory.CreateDirectory(Path.Combine(docs, "Apex"));
            File.WriteAllText(Path.Combine(docs, "Apex", "Kitchen.ax2"), "");
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "";
            Run<Form_PlusDraw>(docs, () =>
            {
                Form_PlusDraw list = Open<Form_PlusDraw>();
                Assert.Equal(version, Apex.CF.Replacements.Windows.Forms.Application.ProductVersion);
                Later(() =>
                {
                    PlusDrawAbout about = Open<PlusDrawAbout>();
                    Assert.True(about.Visible);
                    Assert.Equal(version, ((Label)Field(about, "label_Version")).Text);
                    about.Close();
                    Later(() => list.Close());
                });
                Click(list, "toolBar_PlusDraw", "toolBarButton_About");
            });
            Assert.Equal("1.0.0.0", version);
            Directory.Delete(docs, true);
        }

        // J22: Arrows shows and hides the status bar below the tabs; with the soft keyboard up the document
        // keeps out of it, and after a resize the controls fill the window above the toolbar.
        [Fact]
        public void ArrowsSoftKeyboardAndResizeLayTheDocumentOut()
        {
            string docs = NewFolder();
            Directory.CreateDirectory(docs);
            Run<Form_Document>(docs, () =>
            {
                Form_Document document = Open<Form_Document>();
                Control panel = (Control)Field(document, "panel_Document"), tabs = (Control)Field(document, "tabControl1");
                Control status = (Control)Field(document, "statusBar_Document"), bar = (Control)Field(document, "toolBar_Document");
                Assert.Equal(new Rectangle(0, 0, document.ClientSize.Width, bar.Top), panel.Bounds);
                Assert.True(status.Visible);
                Assert.Equal(panel.ClientSize.Height - status.Height, tabs.Height);
                Click(document, "toolBar_Document", "toolBarButton_Arrows");
                Assert.False(status.Visible);
                Assert.Equal(panel.ClientRectangle, tabs.Bounds);
                Click(document, "toolBar_Document", "toolBarButton_Arrows");
                Assert.True(status.Visible);
                Assert.Equal(panel.ClientSize.Height - status.Height, tabs.Height);

                var sip = (Microsoft.WindowsCE.Forms.InputPanel)Field(document, "m_InputPanel");
                document.Top = sip.Bounds.Top - 100;
                sip.Enabled = true;
                Assert.Equal(sip.Bounds.Top, panel.RectangleToScreen(panel.ClientRectangle).Bottom);
                sip.Enabled = false;
                document.Top = 0;
                document.ClientSize = new Size(400, 350);
                Later(() =>
                {
                    Assert.Equal(new Rectangle(0, 0, 400, bar.Top), panel.Bounds);
                    Assert.Equal(350, bar.Bottom);
                    Assert.Equal(panel.ClientSize.Height - status.Height, tabs.Height);
                    document.Close();
                    Later(() => Open<Form_PlusDraw>().Close());
                });
            });
            Directory.Delete(docs, true);
        }

        // A picture button (the page dialog's buttons) painted before its image is set shows its border.
        [Fact]
        public void PictureButtonWithoutImagePaintsItsBorder()
        {
            using (PictureButton button = new PictureButton())
            using (Bitmap shot = new Bitmap(button.Width, button.Height))
            {
                button.DrawToBitmap(shot, button.ClientRectangle);
                Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(0, 0).ToArgb());
            }
        }
    }
}
