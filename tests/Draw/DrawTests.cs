/*
 * Drives a sketch window end to end without a message loop. The Sketch fixture writes or removes
 * appsettings.xml beside the assembly, builds an Application, opens a document in a Form_Document
 * and shows it. The tests then reach its non-public key, key-press, mouse and toolbar handlers
 * through the reflection helpers Call and Field, and read back the page's area codes, dimension
 * labels and result labels. Because the settings file, the Dir folder and the static soft cursor
 * are shared, the tests sit in the "Application" collection, which xUnit runs one test at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Apex.AppSettings;
using Apex.Areas;
using Apex.DOM;
using Apex.Views.ViewIO;
using TelleZo;
using Xunit;
using Application = Apex.DOM.Application;
using SoftCursor = Apex.CF.Replacements.Windows.Forms.Cursor;

namespace PlusDraw.Tests.Draw
{
    // Drawing and reading a room in the document window, as Form_PlusDraw joins it: a new sketch
    // opened in a Form_Document, keys and the stylus on its plan view, its toolbar, zoom menu and tabs.
    [Collection("Application")]
    public class DrawTests
    {
        /// <summary>
        /// Every Sketch opens its file here. The folder is created on each construction and never
        /// removed, so tests using the default name reuse one path.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "plusdraw-draw");

        /// <summary>
        /// Owns one document window for a test; dispose it so the window is torn down and unhooked
        /// from the static cursor events.
        /// </summary>
        class Sketch : IDisposable
        {
            public readonly Form_Document Form;
            public readonly Application App;

            /// <summary>
            /// settings is raw XML placed inside an AppSettings root, and null means no settings
            /// file at all. selection is applied to the drawing environment before the window
            /// opens. name picks the file under Dir.
            /// </summary>
            public Sketch(string settings = null, SelectionMethod selection = SelectionMethod.NoSelection, string name = "Sketch 1.ax2")
            {
                Apex.CF.Replacements.Windows.Forms.Application.ProductName = "PlusDraw";
                Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
                string appSettings = Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "appsettings.xml");
                // Removing the file first keeps an earlier test's settings from carrying over;
                // File.Delete does not throw when the file is absent.
                File.Delete(appSettings);
                if (settings != null)
                    File.WriteAllText(appSettings, "<?xml version=\"1.0\"?><AppSettings>" + settings + "</AppSettings>");
                App = new Application();
                // The area code table is looked up under the application's own path, so the file
                // must ship beside it.
                App.Tables.AreaCodeTableSource = Path.Combine(App.PathName, "axwdda1.xml");
                App.DrawingEnvironment.SelectionMethod = selection;
                Directory.CreateDirectory(Dir);
                // As the list window does: the sketch opened, then the window shown.
                Form = new Form_Document(null);
                Form.OpenDocument(Path.Combine(Dir, name), true);
                Form.Show();
            }

            public Page Page { get { return Form.ViewedPage; } }

            /// <summary>
            /// Each key goes straight to the form's OnKeyDown, with no KeyUp. A modifier can travel
            /// inside the value, as Keys.Down | Keys.Control does, and then shows in
            /// KeyEventArgs.Modifiers.
            /// </summary>
            public void Keys(params Keys[] keys)
            {
                foreach (Keys key in keys)
                    Call(Form, "OnKeyDown", new KeyEventArgs(key));
            }

            /// <summary>
            /// Each character reaches OnKeyPress; digits, '.' and Back are how a wall length is
            /// typed.
            /// </summary>
            public void Type(string text)
            {
                foreach (char c in text)
                    Call(Form, "OnKeyPress", new KeyPressEventArgs(c));
            }

            /// <summary>
            /// what is the handler suffix, such as "MouseDown". The world point becomes a whole
            /// control pixel, which is why stylus tests compare positions with a tolerance.
            /// </summary>
            public void Stylus(string what, Point2D world, MouseButtons button = MouseButtons.Left)
            {
                Point p = Form.PlanView.WorldToControlPoint(world);
                Call(Form.PlanView, "On" + what, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            }

            /// <summary>
            /// A press, a single move halfway along, a move onto the end and a release.
            /// </summary>
            public void Drag(Point2D from, Point2D to)
            {
                Stylus("MouseDown", from);
                Stylus("MouseMove", from + new Vector2D(from, to) / 2);
                Stylus("MouseMove", to);
                Stylus("MouseUp", to);
            }

            /// <summary>
            /// Raises the toolbar's click handler with the button held in the named field, as a tap
            /// on that button would.
            /// </summary>
            public void Click(string button)
            {
                Call(Field(Form, "toolBar_Document"), "OnButtonClick", new ToolBarButtonClickEventArgs((ToolBarButton)Field(Form, button)));
            }

            /// <summary>
            /// The named field must be a Control, or the cast throws.
            /// </summary>
            public string Text(string control) { return ((Control)Field(Form, control)).Text; }

            // The room drawn so far: the outline of the page's area code.
            public PolyLine Walls
            {
                get
                {
                    // Takes the last area code on the page. Its first geometry is either the
                    // outline itself or a Line whose Current is the outline; any other type makes
                    // the cast throw.
                    Entity room = ((AreaDefined)Page.AreaCodes[Page.AreaCodes.Count - 1]).AreaCodeNode;
                    IGeometry g = room.Geometry[0];
                    return (g as PolyLine) ?? (PolyLine)((Line)g).Current;
                }
            }

            /// <summary>
            /// The dimension layer's node; in these tests each of its children is a LinearDimension
            /// for one wall.
            /// </summary>
            public Entity Labels { get { return Page.Layers[HardLayer.Dimension].LayerNode; } }

            /// <summary>
            /// True while the wall tool's input view is current; closing a room or Escape makes it
            /// false.
            /// </summary>
            public bool Drawing { get { return Form.CurrentView is WindowViewInput; } }

            /// <summary>
            /// Only valid while Drawing is true; otherwise the cast throws.
            /// </summary>
            public Apex.Views.DrawingTools.LineTool Tool { get { return ((WindowViewInput)Form.CurrentView).LineTool; } }

            /// <summary>
            /// Delegates built over the same target and method compare equal, so these removals
            /// detach the handlers the window added. Without them the static cursor would keep
            /// calling a disposed form in later tests.
            /// </summary>
            public void Dispose()
            {
                // The window listens to the (static) soft cursor for good.
                SoftCursor.PositionChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "Cursor_PositionChanged");
                SoftCursor.CurrentChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, "Cursor_CurrentChanged");
                Form.Abort();
                Form.Dispose();
            }
        }

        /// <summary>
        /// GetMethod with these flags sees protected members inherited from base types but not
        /// their private ones. It returns null when the method is absent, and Invoke then throws;
        /// an overloaded name throws AmbiguousMatchException.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        /// <summary>
        /// Private fields of base types are not found, so the field has to be declared on the
        /// object's runtime type.
        /// </summary>
        static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        // One step a press; Enter fixes the wall, the second Enter drops its label.
        static void Square(Sketch s)
        {
            // Each arrow plus its numpad twin moves two steps, giving a 2 ft wall. The four walls
            // enclose 2 × 2 = 4 square feet, and the last Enter pair closes the room.
            s.Keys(Keys.Right, Keys.NumPad6, Keys.Enter, Keys.Enter, Keys.Up, Keys.NumPad8, Keys.Enter, Keys.Enter,
                   Keys.Left, Keys.NumPad4, Keys.Enter, Keys.Enter, Keys.Down, Keys.NumPad2, Keys.Enter, Keys.Enter);
        }

        [Fact]
        public void J5_RoomDrawnWithTheKeysIsLabelledAndClosedWithItsAreaCode()
        {
            using (Sketch s = new Sketch())
            {
                Assert.True(s.Drawing);
                s.Stylus("MouseMove", s.Form.PlanView.ControlToWorldPoint(5, 5), MouseButtons.None);   // a mouse hovering
                Square(s);
                PolyLine walls = s.Walls;
                // A closed 2 ft square: four walls and an area of 4.
                Assert.Equal(4, walls.Count);
                Assert.True(walls.IsClosed);
                Assert.Equal(4.0, walls.Area, 9);
                Assert.Equal(4, s.Labels.Count);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Same(walls[i], ((LinearDimension)s.Labels[i]).Line);
                    Assert.Equal("2.0 ft", ((LinearDimension)s.Labels[i]).Text);
                }
                // Closing the room assigns exactly one area code.
                Assert.Equal("GLA1", ((AreaDefined)Assert.Single(s.Page.AreaCodes)).AreaCodeKey);
                Assert.False(s.Drawing);
                Assert.Equal("4", s.Text("label_Area"));
            }
            // Labels not placed by hand: each wall gets its label as it is fixed.
            using (Sketch s = new Sketch("<Dimensions><Final Placement=\"AutoOutside\" /></Dimensions>"))
            {
                // With automatic placement one Enter both fixes a wall and labels it: two steps
                // right give 2.0 ft, then one step up gives 1.0 ft.
                s.Keys(Keys.Right, Keys.NumPad6, Keys.Enter, Keys.Up, Keys.Enter);
                Assert.Equal(2, s.Labels.Count);
                Assert.Equal("2.0 ft", ((LinearDimension)s.Labels[0]).Text);
                Assert.Equal("1.0 ft", ((LinearDimension)s.Labels[1]).Text);
            }
        }

        [Fact]
        public void J5_RoomDrawnWithTheStylusClosesOnItsFirstPoint()
        {
            using (Sketch s = new Sketch())
            {
                // The first point is where the wall tool started, under the cursor shown.
                Point2D a = s.Form.PlanView.ControlToWorldPoint(s.Form.PlanView.PointToClient(SoftCursor.Position));
                // The tool's first vertex must lie within 0.05 of the cursor position.
                Assert.True(a.Distance(s.Tool.CurrentSegment.V1.Position) < 0.05);
                Point2D b = a + new Vector2D(3, 0), c = a + new Vector2D(3, 2);
                s.Drag(a, b);
                s.Drag(b, b + new Vector2D(0.5, 0.5));   // places the label
                s.Drag(b, c);
                s.Drag(c, c + new Vector2D(0.5, 0.5));
                s.Drag(c, a + new Vector2D(0.01, -0.01));   // within the snap tolerance of the first point
                s.Drag(a, a + new Vector2D(0.5, 0.5));
                PolyLine walls = s.Walls;
                // Walls from a to b (3 right) and b to c (2 up), closed back to a, make a right
                // triangle of area 3 × 2 / 2 = 3.
                Assert.Equal(3, walls.Count);
                Assert.True(walls.IsClosed);
                Assert.Equal(3.0, walls.Area, 2);   // the stylus lands on whole pixels
                Assert.Equal(3, s.Labels.Count);
                Assert.False(s.Drawing);
            }
        }

        [Fact]
        public void J7_TwoWallsAtARightAngleAreSquaredOffTheRestAutoClosed()
        {
            // Runs once turning up and once turning down, so squaring off works on either side of
            // the first wall.
            foreach (Keys turn in new[] { Keys.Up, Keys.Down })
                using (Sketch s = new Sketch())
                {
                    // A 2 ft wall right, then a 1 ft wall turned by 90 degrees.
                    s.Keys(Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, turn, Keys.Enter, Keys.Enter);
                    s.Click("toolBarButton_SquareAutoClose");
                    s.Keys(Keys.Enter, Keys.Enter);
                    PolyLine walls = s.Walls;
                    Assert.Equal(4, walls.Count);
                    Assert.True(walls.IsClosed);
                    // Squaring off adds the two missing sides of a 2 × 1 rectangle, so four walls
                    // and an area of 2.
                    Assert.Equal(2.0, walls.Area, 9);
                    Assert.Equal(4, s.Labels.Count);
                    foreach (LinearDimension label in s.Labels)
                        Assert.DoesNotContain("0.0", label.Text);
                    Assert.False(s.Drawing);
                }
            using (Sketch s = new Sketch())
            {
                // NumPad7 turns diagonally, not at a right angle, so the button only closes the
                // outline: three walls.
                s.Keys(Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, Keys.NumPad7, Keys.Enter, Keys.Enter);
                s.Click("toolBarButton_SquareAutoClose");
                s.Keys(Keys.Enter, Keys.Enter);
                Assert.Equal(3, s.Walls.Count);
                Assert.True(s.Walls.IsClosed);
                Assert.Equal(3, s.Labels.Count);
            }
        }

        [Fact]
        public void J14_CornerMovedByATypedLengthAndWithTheStylusIsSaved()
        {
            using (Sketch s = new Sketch())
            {
                Square(s);
                Document doc = s.App.ActiveDocument;
                // Saving first makes Saved true, so the later edits can be seen to dirty the
                // document.
                s.Form.SaveDocument();
                Assert.True(doc.Saved);
                // The cursor is on the first corner, where the room was closed: grab it, type 1.5 and Left, drop it.
                PolyLine walls = s.Walls;
                Point2D first = walls.V1.Position;
                // Enter grabs the corner under the cursor; the typed 1.5 and Left then move it.
                s.Keys(Keys.Enter);
                s.Type("1.5");
                s.Keys(Keys.Left, Keys.Enter);
                Assert.Equal(0, walls.V1.Position.Distance(first + new Vector2D(-1.5, 0)), 9);
                // The closed outline's first and last vertices move together.
                Assert.Equal(walls.V1.Position, walls.V2.Position);
                // Moving corner (0,0) to (-1.5,0) adds a triangle with base 1.5 and height 2, so 4
                // + 1.5 = 5.5.
                Assert.Equal("5.5", s.Text("label_Area"));
                Assert.False(doc.Saved);

                s.Form.SaveDocument();
                Point2D corner = walls[1].V2.Position;   // top right
                s.Drag(corner, corner + new Vector2D(1, 0));
                Assert.True(walls[1].V2.Position.Distance(corner + new Vector2D(1, 0)) < 0.05);
                // Dragging (2,2) to (3,2) makes the outline (-1.5,0), (2,0), (3,2), (0,2), whose
                // shoelace area is 13 / 2 = 6.5; pixel rounding is why only "6." is checked.
                Assert.StartsWith("6.", s.Text("label_Area"));
                Assert.False(doc.Saved);
            }
        }

        [Fact]
        public void J14_SelectedWallShowsItsLabelAndIsDeleted()
        {
            using (Sketch s = new Sketch(selection: SelectionMethod.SingleSelection))
            {
                Square(s);
                Document doc = s.App.ActiveDocument;
                s.Form.SaveDocument();
                PolyLine walls = s.Walls;
                ILine bottom = walls[0];
                // The midpoint of the bottom wall, 1 ft along its 2 ft.
                Point2D middle = bottom.V1.Position + new Vector2D(1, 0);
                s.Stylus("MouseDown", middle);
                s.Stylus("MouseUp", middle);
                // A tap on a wall selects it, and the status bar shows its length.
                Assert.Equal("2.0 ft", s.Text("statusBar_Document"));
                s.Keys(Keys.Delete);
                Assert.Equal(3, walls.Count);
                Assert.Equal(3, s.Labels.Count);
                Assert.Equal("6.83~", s.Text("label_Perimeter"));   // the outline closed again across the gap
                Assert.False(doc.Saved);
            }
        }

        [Fact]
        public void J6_TypedLengthShowsInTheStatusBarAndGivesAWallOfExactlyThatLength()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (Sketch s = new Sketch())
                {
                    s.Type("2.57");   // '.' is taken as the culture's separator
                    Assert.Equal("2,57", s.Text("statusBar_Document"));
                    s.Keys(Keys.Back);
                    // Back removes the last typed character.
                    Assert.Equal("2,5", s.Text("statusBar_Document"));
                    // A direction key takes the typed 2.5 as the length and clears the status bar;
                    // NumPad9 points up and to the right.
                    s.Keys(Keys.NumPad9);
                    Assert.Equal("", s.Text("statusBar_Document"));
                    s.Keys(Keys.Enter, Keys.Enter);
                    ILine wall = ((LinearDimension)Assert.Single(s.Labels)).Line;
                    // The typed length is kept exactly, to 12 decimals, even on a diagonal.
                    Assert.Equal(2.5, wall.Length, 12);
                    Assert.Equal(45.0, Angle.ToDeg(wall.V1.Position.Direction(wall.V2.Position)), 9);
                    Assert.Equal("2,5 ft", ((LinearDimension)s.Labels[0]).Text);
                }
            }
            finally
            {
                // Restores the thread's culture so later tests on this thread format numbers as
                // before.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void J8_DeleteRemovesTheRubberThenTheLastWallEscEndsTheToolWithResults()
        {
            using (Sketch s = new Sketch())
            {
                // Fixes 2 ft right and 1 ft up, then Left starts a 1 ft rubber wall.
                s.Keys(Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, Keys.Up, Keys.Enter, Keys.Enter, Keys.Left);
                Assert.Equal(1.0, s.Tool.CurrentSegment.Length, 9);
                // The first Delete drops only the rubber wall, so both labels remain.
                s.Keys(Keys.Delete);
                Assert.Equal(2, s.Labels.Count);
                Assert.True(s.Tool.CurrentSegment == null || s.Tool.CurrentSegment.Length == 0);
                // The second Delete removes the last fixed wall, the 1 ft one, together with its
                // label.
                s.Keys(Keys.Delete);
                Assert.Equal(1, s.Labels.Count);
                Assert.Equal(2.0, s.Tool.LastSegment.Length, 9);
                s.Keys(Keys.Up, Keys.Up, Keys.Enter, Keys.Enter);
                // Escape ends an open outline of two 2 ft walls: perimeter 2 + 2 = 4, and area 0
                // because it never closed.
                s.Keys(Keys.Escape);
                Assert.False(s.Drawing);
                Assert.Equal("4", s.Text("label_Perimeter"));
                Assert.Equal("0", s.Text("label_Area"));
                // Undoing the end of the tool takes the drawing up again.
                s.App.ActiveDocument.Commands.UnDo();
                Assert.True(s.Drawing);
            }
        }

        [Fact]
        public void J5_CtrlArrowPopsTheCursorAndTheRubberWallOntoTheWallBelow()
        {
            using (Sketch s = new Sketch())
            {
                // Fixes 4 ft right and 3 ft up, then Left starts a rubber wall along the top.
                s.Keys(Keys.Right, Keys.Right, Keys.Right, Keys.Right, Keys.Enter, Keys.Enter, Keys.Up, Keys.Up, Keys.Up, Keys.Enter, Keys.Enter, Keys.Left);
                Point2D first = s.Walls.V1.Position;
                // Ctrl is set in the keyboard state as well as in the key value, and released in
                // finally so no later test sees it held.
                Hold(Keys.ControlKey, true);
                try
                {
                    s.Keys(Keys.Down | Keys.Control);
                }
                finally
                {
                    Hold(Keys.ControlKey, false);
                }
                Point2D cursor = s.Form.PlanView.ControlToWorldPoint(s.Form.PlanView.PointToClient(SoftCursor.Position));
                // Compared to one decimal, since the cursor sits on a whole pixel.
                Assert.Equal(first.Y, cursor.Y, 1);   // on the bottom wall
                Assert.True(s.Tool.CurrentSegment.V2.Position.Distance(cursor) < 1e-9);
                s.Keys(Keys.Enter, Keys.Enter);
                Assert.True(s.Tool.LastSegment.V2.Position.Distance(cursor) < 1e-9);
            }
        }

        // A modifier held as Mono's X11 keyboard keeps it, which the host's GetKeyState reads.
        static void Hold(Keys key, bool down)
        {
            // Works only with Mono's X11 backend, which keeps a static Keyboard object. Its key
            // state table is indexed by virtual key code, and 0x80 is the pressed bit that
            // GetKeyState reports.
            object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            state[(int)key] = down ? (byte)0x80 : (byte)0;
        }

        [Fact]
        public void J13_ZoomScalesTheFittedRoomAndTheScrollBarsPanIt()
        {
            using (Sketch s = new Sketch())
            {
                PlanView v = s.Form.PlanView;
                s.Type("40");
                // The typed 40 makes this a 40 ft wall.
                s.Keys(Keys.Right, Keys.Enter, Keys.Enter);
                ILine wall = ((LinearDimension)s.Labels[0]).Line;
                // Fitted while drawing: the wall fills the view less its margin.
                Assert.True(v.ClientRectangle.Contains(v.WorldToControlPoint(wall.V1.Position)));
                Assert.True(v.ClientRectangle.Contains(v.WorldToControlPoint(wall.V2.Position)));
                HScrollBar h = (HScrollBar)Field(s.Form, "hScrollBar_Document");
                foreach (int percent in new[] { 50, 75, 100, 125, 150, 200, 300, 400 })
                {
                    ((MenuItem)Field(s.Form, "menuItem_" + percent + "P")).PerformClick();
                    // Each menu item sets the zoom to its percent over 100, so 150 gives 1.5.
                    Assert.Equal(percent / 100f, v.Zoom);
                    // The horizontal scroll bar appears only when the zoom exceeds 100 percent.
                    Assert.Equal(percent > 100, h.Visible);
                    double across = v.WorldToControlPoint(wall.V2.Position).X - v.WorldToControlPoint(wall.V1.Position).X;
                    // At 100 percent the fitted wall spans 85 to 95 percent of the view's width,
                    // and that share scales with the zoom; at 200 it spans about 1.8 view widths.
                    Assert.InRange(across / v.Width / (percent / 100.0), 0.85, 0.95);
                }
                // Scrolled fully left, the wall's start is on screen.
                h.Value = 0;
                Assert.True(v.ClientRectangle.Contains(v.WorldToControlPoint(wall.V1.Position)));
                // Scrolled to the right, the far end shows and the start has left the view.
                h.Value = h.Maximum - h.LargeChange;
                Assert.True(v.ClientRectangle.Contains(v.WorldToControlPoint(wall.V2.Position)));
                Assert.False(v.ClientRectangle.Contains(v.WorldToControlPoint(wall.V1.Position)));
            }
        }

        [Fact]
        public void J16_ResultsTabShowsAreaPerimeterHeightWallAreaAndVolume()
        {
            using (Sketch s = new Sketch())
            {
                s.Type("3");
                s.Keys(Keys.Right, Keys.Enter, Keys.Enter);
                ((AreaDefined)s.Page.AreaCodes[0]).Height = 2.5;
                s.Type("2.25");
                s.Keys(Keys.Up, Keys.Enter, Keys.Enter);
                s.Type("3");
                s.Keys(Keys.Left, Keys.Enter, Keys.Enter);
                s.Type("2.25");
                s.Keys(Keys.Down, Keys.Enter, Keys.Enter);
                // A 3 × 2.25 room with a height of 2.5 gives area 6.75, perimeter 2 × (3 + 2.25) =
                // 10.5, wall area 10.5 × 2.5 = 26.25 and volume 6.75 × 2.5 = 16.875, shown as
                // "16.88~".
                Assert.Equal("6.75 ft² 10.5 ft 2.5 ft 26.25 ft² 16.88~ ft³", Results(s));
            }
        }

        /// <summary>
        /// Joins the value and unit labels of the five results with single spaces.
        /// </summary>
        static string Results(Sketch s)
        {
            string text = "";
            foreach (string name in new[] { "Area", "Perimeter", "WallHeight", "WallArea", "Volume" })
                text += " " + s.Text("label_" + name) + " " + s.Text("label_" + name + "Unit");
            return text.Trim();
        }

        [Fact]
        public void J23_UnitsOfTheSettingsAndOfAnOpenedSketch()
        {
            string file;
            using (Sketch s = new Sketch("<Units Default=\"Meters\" />"))
            {
                s.Type("2");
                s.Keys(Keys.Right, Keys.Enter, Keys.Enter);
                Assert.Equal("2.0 m", ((LinearDimension)s.Labels[0]).Text);
                // Continues the 2 m wall with 1 m up, 2 m left and 1 m down, making a 2 × 1 room
                // of area 2 and perimeter 6. No height is set, so wall area and volume are 0.
                s.Keys(Keys.Up, Keys.Enter, Keys.Enter, Keys.Left, Keys.Left, Keys.Enter, Keys.Enter, Keys.Down, Keys.Enter, Keys.Enter);
                Assert.Equal("2 m² 6 m 0 m 0 m² 0 m³", Results(s));
                // The saved path is kept so the second sketch can open the file later.
                file = s.App.ActiveDocument.FullName;
                s.Form.CloseDocument();
            }
            // A separate name keeps the inches sketch from reusing the metres sketch's file in
            // Dir.
            using (Sketch s = new Sketch("<Units Default=\"Inches\" />", name: "Sketch 2.ax2"))
            {
                // Under inches one step is 1 in.
                s.Keys(Keys.Right, Keys.Enter, Keys.Enter);
                Assert.Equal("1.0 in", ((LinearDimension)s.Labels[0]).Text);
                Assert.Equal("inch", s.Text("label_PerimeterUnit"));
                s.Form.OpenDocument(file, false);
                // The opened sketch keeps its own metres, whatever units the settings give.
                Assert.Equal("2 m² 6 m 0 m 0 m² 0 m³", Results(s));
                Assert.Equal("2.0 m", ((LinearDimension)s.Labels[0]).Text);
            }
        }
    }
}
