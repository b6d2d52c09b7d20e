using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Apex.Disto;
using Apex.DOM;
using TelleZo;
using Xunit;
using Application = Apex.DOM.Application;

namespace PlusDraw.Tests.DistoJobs
{
    // The laser meter as PlusDraw joins it: the list window (Form_PlusDraw) opens the connection on
    // the port of appsettings.xml and hands it to the sketch window; the device is played by lines
    // appended to the file the DistoSDK stand-in maps the port to.
    [Collection("Application")]
    public class DistoJobsTests : IDisposable
    {
        readonly string m_Folder = Path.Combine(Path.GetTempPath(), "plusdraw-disto-" + Guid.NewGuid().ToString("N"));
        readonly Form_PlusDraw m_List;
        readonly Form_Document m_Sketch;
        readonly string m_MyDocuments = Environment.GetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS");

        public DistoJobsTests()
        {
            Directory.CreateDirectory(m_Folder);
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", m_Folder);
            Environment.SetEnvironmentVariable("PLUSDRAW_DISTO_COM6", Device("COM6"));
            Environment.SetEnvironmentVariable("PLUSDRAW_DISTO_COM9", Device("COM9"));
            string dir = Path.GetDirectoryName(typeof(Application).Assembly.Location);
            File.WriteAllText(Path.Combine(dir, "appsettings.xml"), "<?xml version=\"1.0\"?><AppSettings><Disto><COMPort>COM6:</COMPort></Disto></AppSettings>");
            // The X pointer out of the way: new windows cascade, and one mapped under the pointer
            // gets mouse moves, which move the rubber wall as the stylus would.
            System.Windows.Forms.Cursor.Position = System.Drawing.Point.Empty;
            m_List = new Form_PlusDraw();
            m_Sketch = Field<Form_Document>(m_List, "m_Form_Document");
        }

        // The windows are only hidden: a closed sketch window would stay subscribed to the soft
        // cursor's static events with its plan view gone, and the next one made would fail there.
        public void Dispose()
        {
            m_Sketch.DistoConnection.CloseConnection();
            m_Sketch.Hide();
            m_List.Hide();
            Environment.SetEnvironmentVariable("PLUSDRAW_MYDOCUMENTS", m_MyDocuments);
            Directory.Delete(m_Folder, true);
        }

        string Device(string port)
        {
            string file = Path.Combine(m_Folder, port);
            File.WriteAllText(file, "");
            return file;
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(object form, string button)
        {
            ToolBarButton b = Field<ToolBarButton>(form, button);
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b.Parent, new object[] { new ToolBarButtonClickEventArgs(b) });
        }

        static bool Wait(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; System.Threading.Thread.Sleep(10))
                System.Windows.Forms.Application.DoEvents();
            return done();
        }

        // Each line is one reply of the device on COM6; the connection reads one reply per tick.
        void Play(params string[] lines)
        {
            foreach (string line in lines)
                File.AppendAllText(Path.Combine(m_Folder, "COM6"), line + "\r\n");
        }

        static void Expect<T>(T expected, Func<T> actual)
        {
            Wait(() => Equals(expected, actual()));
            Assert.Equal(expected, actual());
        }

        // While a dialog is open: once it shows, the person acts; a dialog left open is closed after 10 s.
        static void WhenShown(Form dialog, Action act)
        {
            Timer timer = new Timer { Interval = 100 };
            int ticks = 0;
            timer.Tick += (o, e) =>
            {
                if (!dialog.Visible)
                {
                    if (ticks > 0)
                        timer.Stop();
                }
                else if (++ticks == 3)
                    act();
                else if (ticks > 100)
                    dialog.Close();
            };
            timer.Start();
        }

        string Entry { get { return Field<KeyboardDimensionEntry>(m_Sketch, "m_KeyboardDimensionEntry").Distance; } }
        string StatusBar { get { return Field<StatusBar>(m_Sketch, "statusBar_Document").Text; } }

        static int Walls(Page page)
        {
            int walls = 0;
            foreach (Entity room in page.Layers[HardLayer.DefinedArea].LayerNode)
                for (int i = 0; i < room.Geometry.Count; i++)
                    walls += ((Line)room.Geometry[i]).Current is PolyLine ? ((PolyLine)((Line)room.Geometry[i]).Current).Count : 1;
            return walls;
        }

        // J9: a horizontal, slope or entered distance fills the length entry; the sketch takes the
        // device's unit once; device keys act as NumPad directions, Enter and Delete.
        [Fact]
        public void MeasuredLengthsAndDeviceKeysDrawWalls()
        {
            // Before any sketch is open a measurement and a key change nothing and break nothing.
            Play("32..00+00003000", "5000..00+00000263");
            Wait(() => false);                                          // both are read, one a tick
            m_List.NewDocument();
            m_Sketch.Show();
            Page page = m_Sketch.ViewedPage;
            Assert.Equal("", Entry);
            Assert.Equal(LinearUnits.Feet, page.WorldStandardUnits);

            Play("?", "@E204", "32..00+00001500");                      // ready, error, horizontal 1500 mm
            Expect("1.5", () => Entry);
            Assert.Equal("1.5", StatusBar);
            Assert.Equal(LinearUnits.Meters, page.WorldStandardUnits);
            Play("5000..00+00000263", "5000..00+00000005", "5000..00+00000005");    // right, Enter, Enter (label)
            Expect(1, () => Walls(page));

            Play("31..00+00002000");                                    // slope
            Expect("2", () => Entry);
            Play("5000..00+00000260", "5000..00+00000005", "5000..00+00000005");    // up, Enter, Enter
            Expect(2, () => Walls(page));
            PolyLine walls = (PolyLine)((Line)((Entity)page.Layers[HardLayer.DefinedArea].LayerNode[0]).Geometry[0]).Current;
            Assert.Equal(1.5, walls[0].V2.Position.X - walls[0].V1.Position.X, 5);
            Assert.Equal(2.0, walls[1].V2.Position.Y - walls[1].V1.Position.Y, 5);
            Assert.Equal(3.5, walls.Length, 5);

            Play("30..12+00001205");                                    // entered, in 1/10 inch
            Expect("120.5", () => Entry);
            Assert.Equal(LinearUnits.Meters, page.WorldStandardUnits);  // the unit is set once
            Play("5000..00+00000267");                                  // Delete: the last wall goes
            Expect(1, () => Walls(page));
            Assert.Equal("", Entry);
        }

        // J10: the list window's COM-port button; Cancel changes nothing, OK keeps the port in the
        // settings (appsettings.xml, written at exit) and reopens the connection on it.
        [Fact]
        public void ComPortChosenInTheListWindowIsKeptAndReopened()
        {
            DocumentCOMPort dialog = Field<DocumentCOMPort>(m_List, "m_Form_DocumentCOMPort");
            ComboBox ports = Field<ComboBox>(dialog, "comboBox_COMPort");
            DistoConnection disto = m_Sketch.DistoConnection;
            Assert.Equal("COM6:", disto.ConnectionName);
            foreach (string button in new[] { "button_Cancel", "button_OK" })
            {
                WhenShown(dialog, () =>
                {
                    Assert.Equal("COM6:", ports.SelectedItem);
                    ports.SelectedItem = "COM9:";
                    Field<Button>(dialog, button).PerformClick();
                });
                Click(m_List, "toolBarButton_COMPortChoose");
                Assert.Equal(button == "button_OK" ? "COM9:" : "COM6:", disto.ConnectionName);
            }
            Assert.True(disto.IsReady);
            Assert.Equal("COM9:", m_Sketch.DistoCOMPort);
            Assert.Equal("COM9:", Application.theApp.AppSettingsXMLdocument.SelectSingleNode("AppSettings/Disto/COMPort").InnerText);
        }

        // J11: a measurement while the wall-height dialog is open fills it and closes it; the height
        // goes to the results tab, not to the length entry.
        [Fact]
        public void MeasurementFillsAndClosesTheWallHeightDialog()
        {
            m_List.NewDocument();
            m_Sketch.Show();
            Form dialog = Field<Form>(m_Sketch, "m_Form_DocumentWallHeight");
            WhenShown(dialog, () => Play("32..00+00002500"));
            Click(m_Sketch, "toolBarButton_WallHeight");
            Assert.Equal("2.5", Field<Label>(m_Sketch, "label_WallHeight").Text);
            Assert.Equal("", Entry);
        }

        // J11 typed, in the window of the command-line start (PlusDraw.exe <file>), which has no meter.
        [Fact]
        public void WallHeightIsTypedInASketchWindowWithoutMeter()
        {
            Form_Document sketch = new Form_Document(null);
            sketch.OpenDocument(Path.Combine(m_Folder, "Sketch 9.ax2"), true);
            sketch.Show();
            DocumentWallHeight dialog = Field<DocumentWallHeight>(sketch, "m_Form_DocumentWallHeight");
            WhenShown(dialog, () => { dialog.WallHeight = "2.4"; dialog.Close(); });
            Click(sketch, "toolBarButton_WallHeight");
            Assert.Equal("2.4", Field<Label>(sketch, "label_WallHeight").Text);
            sketch.Hide();
        }

        // J21: minimizing the list window closes the connection, restoring it reopens it. With no
        // window manager under Xvfb, Mono neither changes the state nor raises Resize by itself: the
        // test sets the state and raises Resize as the window manager's change would.
        [Fact]
        public void MinimizingTheListClosesTheMeterAndRestoringReopensIt()
        {
            DistoConnection disto = m_Sketch.DistoConnection;
            Assert.True(disto.IsReady);
            foreach (FormWindowState state in new[] { FormWindowState.Minimized, FormWindowState.Normal })
            {
                m_List.WindowState = state;
                typeof(Form).GetMethod("OnResize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_List, new object[] { EventArgs.Empty });
                Expect(state == FormWindowState.Normal, () => disto.IsReady);
            }
            Assert.Equal("COM6:", disto.ConnectionName);
        }
    }
}
