/*
 * Exercises the replacement Cursor's static Position and Current, whose values and change events
 * are shared by the whole process, and then checks real screen pixels, so these tests need a
 * display. DrawCurrent is expected to paint into a control's client area at Position minus the
 * cursor's HotSpot. A white panel is captured from the screen and compared, point by point for the
 * fallback cross and against a reference bitmap for the icon. The last two tests check that
 * WindowThreadSleep lets WinForms timer ticks run and that a SubclassHelper lets
 * WM_WINDOWPOSCHANGED (0x47) reach the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using Cursor = Apex.CF.Replacements.Windows.Forms.Cursor;

namespace PlusDraw.Tests.CF
{
    // The software cursor (Apex.CF.Windows src/Replacements/Windows/Forms/Cursor.cs).
    public class CursorTests
    {
        [Fact]
        public void SettingPositionOrCurrentRaisesItsEventWhenItChanges()
        {
            // Each counter counts how often its event fired, and each is expected to end at
            // exactly 1.
            int moved = 0, changed = 0;
            EventHandler onMove = (s, e) => moved++, onChange = (s, e) => changed++;
            Cursor.PositionChanged += onMove;
            Cursor.CurrentChanged += onChange;
            try
            {
                // Offsetting from the current position by (7, 3) guarantees a real change,
                // whatever position earlier tests left in the shared static state.
                Point p = new Point(Cursor.Position.X + 7, Cursor.Position.Y + 3);
                Cursor.Position = p;
                // Setting the same point again must not raise PositionChanged, so moved stays at
                // 1.
                Cursor.Position = p;
                Assert.Equal(p, Cursor.Position);
                Assert.Equal(1, moved);
                // The file name does not exist; the test only needs a distinct Cursor object, and
                // it expects construction not to throw.
                Cursor c = new Cursor(typeof(Icon), "no such.ico");
                Cursor.Current = c;
                Cursor.Current = c;
                Assert.Same(c, Cursor.Current);
                Assert.Equal(1, changed);
            }
            finally
            {
                // The events are static, so the handlers are removed even on failure; otherwise
                // later tests that move the cursor would keep running these lambdas.
                Cursor.PositionChanged -= onMove;
                Cursor.CurrentChanged -= onChange;
            }
        }

        /// <summary>
        /// Copies what is actually on screen over the control's client area, so the form has to be
        /// shown and painted before this is called.
        /// </summary>
        static Bitmap Shot(Control c)
        {
            Bitmap b = new Bitmap(c.Width, c.Height);
            using (Graphics g = Graphics.FromImage(b))
                g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, c.Size);
            return b;
        }

        /// <summary>
        /// Counts a pixel as dark when its HSB brightness is below one half, which separates black
        /// strokes from the white panel background.
        /// </summary>
        static bool Dark(Bitmap b, int x, int y)
        {
            return b.GetPixel(x, y).GetBrightness() < 0.5f;
        }

        [Fact]
        public void DrawCurrentDrawsAtPositionMinusHotSpotInClientCoordinates()
        {
            using (Form form = new Form())
            {
                // A borderless form placed by hand keeps the panel's screen position predictable
                // for PointToScreen and CopyFromScreen.
                form.FormBorderStyle = FormBorderStyle.None;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(30, 40);
                form.ClientSize = new Size(300, 200);
                Panel panel = new Panel();
                panel.BackColor = Color.White;
                panel.Bounds = new Rectangle(20, 10, 260, 180);
                form.Controls.Add(panel);
                form.Show();
                // Lets the form and panel paint their white background before the cursors are
                // drawn over it and captured.
                Application.DoEvents();

                // Without its icon the cursor is a cross through the hot spot, 21 pixels wide here.
                Cursor cross = new Cursor("no such.cur", 21);
                // With the hot spot at (5, 7) and the position at panel point (40, 30), the
                // 21-pixel image starts at (35, 23). Its horizontal stroke therefore runs along y
                // 30 from x 35 to 55, and its vertical stroke along x 40 from y 23 to 43, as the
                // asserts below check.
                cross.HotSpot = new Point(5, 7);
                Cursor.Current = cross;
                Cursor.Position = panel.PointToScreen(new Point(40, 30));
                Cursor.DrawCurrent(panel);
                // The icon comes from the manifest resources of the type's assembly (Mono's System.Drawing).
                Cursor icon = new Cursor(typeof(Icon), "Information.ico");
                // Hot spot (4, 4) at panel point (124, 64) puts the icon's top-left at (120, 60),
                // where the reference bitmap below draws it.
                icon.HotSpot = new Point(4, 4);
                Cursor.Current = icon;
                Cursor.Position = panel.PointToScreen(new Point(124, 64));
                Cursor.DrawCurrent(panel);

                using (Bitmap shot = Shot(panel))
                {
                    Assert.True(Dark(shot, 35, 30) && Dark(shot, 55, 30) && Dark(shot, 40, 23) && Dark(shot, 40, 43));
                    // These points lie one pixel beyond each end of the strokes, and (39, 29) sits
                    // off both strokes, so the cross must be neither longer nor thicker than
                    // expected.
                    Assert.False(Dark(shot, 34, 30) || Dark(shot, 56, 30) || Dark(shot, 40, 22) || Dark(shot, 40, 44) || Dark(shot, 39, 29));

                    Bitmap expected = new Bitmap(shot.Width, shot.Height);
                    using (Icon ico = new Icon(typeof(Icon).Assembly.GetManifestResourceStream("Information.ico")))
                    using (Graphics g = Graphics.FromImage(expected))
                    {
                        g.Clear(Color.White);
                        // The reference is white with the same icon drawn at its natural size at
                        // (120, 60), the spot the hot spot arithmetic predicts.
                        g.DrawIcon(ico, new Rectangle(new Point(120, 60), ico.Size));
                    }
                    // Only the 100x100 area from (100, 45) is compared; it holds the icon and lies
                    // clear of the cross, which ends at x 55.
                    int differ = 0, drawn = 0;
                    for (int x = 100; x < 200; x++)
                        for (int y = 45; y < 145; y++)
                        {
                            Color a = shot.GetPixel(x, y), b = expected.GetPixel(x, y);
                            // drawn counts the reference's non-white pixels, so an icon that
                            // failed to load cannot pass as white matching white.
                            if (b.ToArgb() != Color.White.ToArgb()) drawn++;
                            // A summed RGB difference of up to 24 is tolerated for small rendering
                            // differences between the on-screen result and the reference.
                            if (Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) > 24) differ++;
                        }
                    Assert.True(drawn > 100);
                    Assert.Equal(0, differ);
                }
            }
        }

        // Beside the cursor, two other CF helpers of Apex.CF.Windows: WindowThreadSleep keeps the window
        // answering while it waits, and a SubclassHelper with no handler hands the window its message back.
        [Fact]
        public void SleepPumpsMessagesUntilItsTimeoutEnds()
        {
            Application.DoEvents();
            int ticks = 0;
            // This is the WinForms Timer, whose Tick arrives through the message queue. It can
            // only count while Sleep pumps messages, and 500 ms at 50 ms leaves room for several
            // ticks where one is enough.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) => ticks++;
                timer.Start();
                Apex.CF.WindowThreadSleep.Sleep(500);
            }
            Assert.True(ticks > 0);
        }

        class Spy : Form
        {
            public int Moves;
            /// <summary>
            /// Counts every WM_WINDOWPOSCHANGED (0x47) that reaches the form, then passes it on so
            /// the form behaves normally.
            /// </summary>
            protected override void WndProc(ref Message m) { if (m.Msg == 0x47) Moves++; base.WndProc(ref m); }
        }

        [Fact]
        public void SubclassHelperWithoutHandlerPassesTheMessageToTheWindow()
        {
            using (Spy form = new Spy())
            {
                Apex.CF.SubclassHelper helper = new Apex.CF.SubclassHelper(form);
                form.WindowState = FormWindowState.Minimized;
                // The count is reset after minimizing, so only messages that follow the Resize
                // raised below are counted.
                form.Moves = 0;
                // OnResize is protected, so it is invoked through reflection to raise the form's
                // Resize event while it is minimized.
                typeof(Form).GetMethod("OnResize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                // The helper is disposed before the assert; the test expects exactly one position
                // message to have reached WndProc.
                helper.Dispose();
                Assert.Equal(1, form.Moves);
            }
        }
    }
}
