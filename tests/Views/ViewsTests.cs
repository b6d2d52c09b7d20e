/*
 * Tests that join a page, a PlanView and the drawing tools through a small form, DocumentWindow,
 * which is both the child view and the dimension entry handed to the view input and output. Each
 * test builds a new Application and sketch with NewSketch, then plays keys and stylus events by
 * reflection into the PlanView's protected handlers. The window starts in output mode. On an empty
 * page it creates a NewShapeTool and presses Enter, so drawing has begun before the test's first
 * step. EnableInput and DisableInput swap CurrentView between input and output, and
 * ActiveEntityCreated attaches a GLA1 area code to each new entity.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Apex.AppSettings;
using Apex.Areas;
using Apex.DOM;
using Apex.Views;
using Apex.Views.DrawingTools;
using Apex.Views.ViewIO;
using TelleZo;
using Xunit;
using Application = Apex.DOM.Application;
using SoftCursor = Apex.CF.Replacements.Windows.Forms.Cursor;

namespace PlusDraw.Tests.Views
{
    // The drawing tools and the view input/output, joined to a page the way 015 joins them:
    // Form_Document's ViewedPage setter, EnableInput/DisableInput and ActiveEntityCreated, and
    // PlusDrawWindowViewInput (a WindowViewInputDownAndDrag); keys and the stylus reach the PlanView.
    [Collection("Application")]
    public class ViewsTests
    {
        /// <summary>
        /// The window's input view: it adds nothing to the down-and-drag base except its
        /// constructor.
        /// </summary>
        class ViewInput : WindowViewInput.WindowViewInputDownAndDrag
        {
            public ViewInput(IFrameWindowChildView view, IDimensionEntry dimEntry) : base(view, dimEntry) { }
        }

        /// <summary>
        /// The window passes itself as both view and dimension entry, so its members are what the
        /// input and output see of the window.
        /// </summary>
        class DocumentWindow : Form, IFrameWindowChildView, IDimensionEntry
        {
            public readonly PlanView View = new PlanView();
            public WindowViewIO CurrentView;
            WindowViewInput m_ViewInput;
            WindowViewOutput m_ViewOutput;
            LineTool m_ActiveLineTool;
            readonly Page m_ViewedPage;

            public DocumentWindow(Page page)
            {
                // Client size and view bounds match, so the whole 400 by 400 view maps to world
                // coordinates.
                ClientSize = new Size(400, 400);
                View.Bounds = new Rectangle(0, 0, 400, 400);
                Controls.Add(View);
                View.RenderEngine = Apex.CE.Render.Win32.Instance;
                Show();
                // Registers the window in the document's Views before the scene and views are set
                // up.
                page.OwnerDocument.Views.Add(this);
                m_ViewedPage = page;
                View.Scene = page.PageNode;
                m_ViewInput = new ViewInput(this, this);
                m_ViewOutput = WindowViewOutput.CreateInstance(this, this);
                // Input is created but output is enabled first; the tool later switches to input
                // through EnableInput.
                CurrentView = m_ViewOutput;
                CurrentView.Enable();
                // Puts the shared soft cursor at the view's centre (200, 200), in screen
                // coordinates.
                SoftCursor.Position = View.PointToScreen(new Point(200, 200));
                double minX, minY, maxX, maxY;
                page.PageNode.GetExtent(out minX, out minY, out maxX, out maxY);
                // An infinite extent means the page holds no geometry; only then does a wall tool
                // start.
                if (double.IsInfinity(minX))
                {
                    // Assigned before EnableWindowViews, because EnableInput subscribes to
                    // m_ActiveLineTool.
                    m_ActiveLineTool = new NewShapeTool(page.Layers[HardLayer.DefinedArea]);
                    m_ActiveLineTool.EnableWindowViews();
                    Key(Keys.Enter);
                }
            }

            public Page ViewedPage { get { return m_ViewedPage; } }
            public PlanView PlanView { get { return View; } }
            public FrameWindow ParentWindow { get; set; }
            public Point2D SymbolInsertPoint { get { return Point2D.Origin; } }
            public void SetActiveViewAndDocument() { }

            /// <summary>
            /// Output is disabled before input is enabled, so only one view handles events at a
            /// time.
            /// </summary>
            public void EnableInput(LineTool linetool)
            {
                m_ActiveLineTool.ActiveEntityCreated += ActiveEntityCreated;
                // Converts the default tolerance, a width in control pixels, to world units
                // through the view's current scale.
                m_ActiveLineTool.POBSnapTolerance = View.ControlToWorldSize(new Size(Application.theApp.DrawingEnvironment.DefaultTolerance, 0)).X;
                m_ViewOutput.Disable();
                m_ViewInput.Enable(linetool);
                CurrentView = m_ViewInput;
            }

            /// <summary>
            /// Must follow EnableInput: it unsubscribes from m_ActiveLineTool and then clears it.
            /// </summary>
            public void DisableInput()
            {
                m_ActiveLineTool.ActiveEntityCreated -= ActiveEntityCreated;
                m_ActiveLineTool = null;
                m_ViewOutput.Enable();
                m_ViewInput.Disable();
                CurrentView = m_ViewOutput;
            }

            /// <summary>
            /// GLA1 must exist in the area code table that NewSketch loads from axwdda1.xml.
            /// </summary>
            void ActiveEntityCreated(object sender, EventArgs e)
            {
                AreaDefined areaDefined = new AreaDefined(Application.theApp.Documents.AreaCodeTable["GLA1"]);
                areaDefined.AreaCodeNode = m_ActiveLineTool.ActiveEntity;
                m_ViewedPage.AreaCodes.Add(areaDefined);
            }

            // Typed lengths are 015's KeyboardDimensionEntry; these paths never open it.
            void IDimensionEntry.Show(char FirstDigit, WindowViewIO CurrentView) { }
            void IDimensionEntry.Hide() { }
            bool IDimensionEntry.Active { get { return false; } }
            void IDimensionEntry.InvalidateViewInput() { }

            public void Key(Keys key) { Raise("OnKeyDown", new KeyEventArgs(key)); }
            public void Type(char c) { Raise("OnKeyPress", new KeyPressEventArgs(c)); }
            /// <summary>
            /// Converts a world point to view pixels and sends a single left-button event, for
            /// example "MouseDown" to OnMouseDown.
            /// </summary>
            public void Stylus(string what, Point2D world)
            {
                Point p = View.WorldToControlPoint(world);
                Raise("On" + what, new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
            void Raise(string method, EventArgs e)
            {
                // Protected handlers such as OnKeyDown are inherited, so lookup on the view's
                // runtime type finds them with NonPublic and Instance.
                View.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(View, new object[] { e });
            }
        }

        /// <summary>
        /// Each call makes a fresh Application and document in the temp folder with the given
        /// selection method.
        /// </summary>
        static DocumentWindow NewSketch(SelectionMethod selection)
        {
            Apex.CF.Replacements.Windows.Forms.Application.ProductVersion = "1.0.0.0";
            // Deleting appsettings.xml makes the Application start from its default settings.
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "appsettings.xml"));
            Application app = new Application();
            app.Tables.AreaCodeTableSource = Path.Combine(app.PathName, "axwdda1.xml");
            app.DrawingEnvironment.SelectionMethod = selection;
            Document doc = app.Documents.Add(Path.Combine(Path.GetTempPath(), "Sketch 1.ax2"));
            return new DocumentWindow(doc.Pages.Add());
        }

        // Two steps along each side, Enter to fix the wall, Enter to drop its label (placement "Manual").
        static PolyLine DrawSquare(DocumentWindow window)
        {
            // Each side is two arrow steps long, so the room is a 2 by 2 square with area 4.
            foreach (Keys side in new[] { Keys.Right, Keys.Up, Keys.Left, Keys.Down })
            {
                window.Key(side);
                window.Key(side);
                window.Key(Keys.Enter);
                window.Key(Keys.Enter);
            }
            // The room is the only entity on the DefinedArea layer; its first geometry is a Line
            // whose Current is the outline.
            Entity room = (Entity)Assert.Single(window.ViewedPage.Layers[HardLayer.DefinedArea].LayerNode);
            return Assert.IsType<PolyLine>(((Line)room.Geometry[0]).Current);
        }

        [Fact]
        public void RoomDrawnWithTheKeysClosesWithALabelOnEachWallAndTheAreaCode()
        {
            using (DocumentWindow window = NewSketch(SelectionMethod.NoSelection))
            {
                // The first point is set; RubberedLines "Temporary": the wall is only rubber-banded so far.
                Page page = window.ViewedPage;
                Assert.True(((WindowViewInput)window.CurrentView).LineTool.RubberLineVisible);
                Assert.Equal(0, page.Layers[HardLayer.DefinedArea].LayerNode.Count);
                window.Type('r');   // no label is being placed: nothing to rotate
                PolyLine walls = DrawSquare(window);

                // Four walls of length 2 close the square: 2 times 2 gives area 4.
                Assert.Equal(4, walls.Count);
                Assert.True(walls.IsClosed);
                Assert.Equal(4.0, walls.Area, 9);
                Assert.IsAssignableFrom<WindowViewOutput>(window.CurrentView);   // the tool has ended
                // Once the tool has ended, the temporary Rubber layer has been removed.
                Assert.False(page.Layers.Contains(HardLayer.Rubber));

                Entity labels = page.Layers[HardLayer.Dimension].LayerNode;
                Assert.Equal(4, labels.Count);
                // Labels are stored in the same order as the walls they measure.
                for (int i = 0; i < 4; i++)
                    Assert.Same(walls[i], ((LinearDimension)labels[i]).Line);
                Assert.StartsWith("2", ((LinearDimension)labels[0]).Text);

                AreaDefined area = (AreaDefined)Assert.Single(page.AreaCodes);
                Assert.Equal("GLA1", area.AreaCodeKey);
                Assert.Same(page.Layers[HardLayer.DefinedArea].LayerNode[0], area.AreaCodeNode);
            }
        }

        [Fact]
        public void CornerDraggedWithTheStylusMovesBothEndsOfTheOutline()
        {
            using (DocumentWindow window = NewSketch(SelectionMethod.NoSelection))
            {
                PolyLine walls = DrawSquare(window);
                // V1 is the start of the first wall and also the closing end, so moving it moves
                // both ends of the outline.
                Point2D start = walls.V1.Position;
                Point2D to = start + new Vector2D(-1, 0);
                window.Stylus("MouseDown", start);
                // The intermediate move at half the distance makes this a drag rather than a tap.
                window.Stylus("MouseMove", start + new Vector2D(-0.5, 0));
                window.Stylus("MouseMove", to);
                window.Stylus("MouseUp", to);

                Assert.True(walls.IsClosed);
                Assert.True(walls.V1.Position.Distance(to) < 0.02);
                // With the first wall running right from V1, the outline becomes a trapezoid with
                // parallel sides 3 and 2 and height 2, so its area is 5.
                Assert.Equal(5.0, walls.Area, 1);

                // The end-vertex move started on the outline itself (a room read from a file holds it bare), undone and redone.
                Point2D topLeft = walls[2].V2.Position;
                Commands commands = window.ViewedPage.OwnerDocument.Commands;
                MoveEndVertexTool tool = new MoveEndVertexTool(window.ViewedPage);
                // StartMove, RubberMove and FinishMove run in that order; the move is then
                // undoable through the document's Commands.
                tool.StartMove(walls, (LineSegment)walls[1], walls[1].V2);
                tool.RubberMove(new Vector2D(0, 1));
                tool.FinishMove();
                commands.UnDo();
                Assert.True(walls[2].V2.Position.Distance(topLeft) < 1e-9);
                commands.ReDo();
                Assert.True(walls[2].V2.Position.Distance(topLeft + new Vector2D(0, 1)) < 1e-9);
            }
        }

        [Fact]
        public void SelectedWallIsDeletedWithItsLabel()
        {
            // With SingleSelection, the output view is a WindowViewOutputSingleSelection, which
            // the handler below relies on.
            using (DocumentWindow window = NewSketch(SelectionMethod.SingleSelection))
            {
                PolyLine walls = DrawSquare(window);
                ILine bottom = walls[0];
                IGeometry deleted = null;
                ((WindowViewOutputSingleSelection)window.CurrentView).OnDeleteSelection += (sender, e) => deleted = e.SelectedGeometry;
                // A tap half a unit along the first wall selects it.
                window.Stylus("MouseDown", bottom.V1.Position + new Vector2D(0.5, 0));
                window.Stylus("MouseUp", bottom.V1.Position + new Vector2D(0.5, 0));
                window.Key(Keys.Delete);

                // Deleting the wall also removes its label: 4 walls and 4 labels become 3 and 3.
                Assert.Equal(3, walls.Count);
                Assert.Equal(-1, walls.IndexOf(bottom));
                Assert.Same(bottom, deleted);
                Entity labels = window.ViewedPage.Layers[HardLayer.Dimension].LayerNode;
                Assert.Equal(3, labels.Count);
                foreach (LinearDimension label in labels)
                    Assert.NotSame(bottom, label.Line);

                // A lone segment selected, then its end clicked: Delete still takes it from its entity.
                Entity lone = new Entity();
                // A two-unit segment one unit below the first wall, in its own entity on the
                // DefinedArea layer.
                LineSegment wall = new LineSegment(new Vertex(bottom.V1.Position + new Vector2D(0, -1)), new Vertex(bottom.V1.Position + new Vector2D(2, -1)));
                lone.Geometry.Add(wall);
                window.ViewedPage.Layers[HardLayer.DefinedArea].LayerNode.Add(lone);
                // The first tap selects the segment at its middle; the second tap lands on its end
                // vertex V2.
                window.Stylus("MouseDown", wall.V1.Position + new Vector2D(1, 0));
                window.Stylus("MouseUp", wall.V1.Position + new Vector2D(1, 0));
                window.Stylus("MouseDown", wall.V2.Position);
                window.Stylus("MouseUp", wall.V2.Position);
                window.Key(Keys.Delete);
                // Delete removes the segment even after the end tap, leaving its entity with no
                // geometry.
                Assert.Equal(0, lone.Geometry.Count);
                Assert.Same(wall, deleted);
            }
        }
    }
}
