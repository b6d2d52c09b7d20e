using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Apex.CE.Render.API;
using Apex.CF.Win32API;
using Apex.Render;
using Apex.SceneGraph;
using TelleZo;
using Xunit;

namespace PlusDraw.Tests.Render
{
    // The CE render engine (Apex.CE.Render): SpaceManager, Splitter, and CEAPIDevice/CEAPIBuffer drawing
    // through coredll's GDI, reached the way the program reaches it (CADGraphics, PlanView).
    public class RenderTests
    {
        static void Near(double x, double y, Point2D p, double tolerance)
        {
            Assert.True(Math.Abs(p.X - x) < tolerance && Math.Abs(p.Y - y) < tolerance, $"({p.X}, {p.Y}) is not ({x}, {y})");
        }

        [Fact]
        public void SpaceManagerCarriesPointsAndVectorsThroughLocalViewProjectionAndViewport()
        {
            var sm = new SpaceManager();
            sm.SetProjectionAsRect(new RealRectangle(0, 0, 10, 5));     // a 10 by 5 world, y up
            sm.SetViewportAsRect(new Rectangle(0, 0, 200, 100));
            sm.TransformLocalView(2, 0, 1, 0);                          // moved by 1 along x, then doubled

            Point2D[] p = { new Point2D(1, 1), new Point2D(-1, 0) };
            sm.TransformPoints(Space.Projection, Space.Local, p);
            Near(4, 2, p[0], 1e-4);
            sm.TransformPoints(Space.Device, Space.Projection, p);
            Near(80, 60, p[0], 1e-3);
            Near(0, 100, p[1], 1e-3);
            PointF[] drawn = { new PointF(1, 1) };
            sm.Transform.TransformPoints(drawn);
            Near(80, 60, new Point2D(drawn[0].X, drawn[0].Y), 1e-3);
            sm.TransformPoints(Space.Local, Space.Device, p);
            Near(1, 1, p[0], 1e-4);
            Near(-1, 0, p[1], 1e-4);

            Vector2D[] v = { new Vector2D(1, 1) };
            sm.TransformVectors(Space.Device, Space.Local, v);          // no translation; y turns down
            Near(40, -40, new Point2D(v[0]), 1e-3);
            sm.TransformVectors(Space.Local, Space.Device, v);
            Near(1, 1, new Point2D(v[0]), 1e-4);

            var turned = new SpaceManager();                            // turned a quarter too: the way back undoes it
            turned.TransformLocalView(2, 90, 1, 0);
            turned.TransformPoints(Space.Projection, Space.Local, p);
            turned.TransformPoints(Space.Local, Space.Projection, p);
            Near(1, 1, p[0], 1e-4);
        }

        [Fact]
        public void SplitArcCutsAnArcIntoEqualArcsOnItsCircleFromStartToEnd()
        {
            var ccw = new ArcSegment(new Point2D(0, 0), 1, Angle.Deg(0), Angle.Deg(90));
            var cw = new ArcSegment(ccw.V2, ccw.V1, -ccw.Bulge);         // the same arc the other way
            foreach (ArcSegment arc in new[] { ccw, cw })
            {
                PolyLine pieces = Apex.Render.Splitter.SplitArc(arc, 3);
                Assert.Equal(3, pieces.Count);
                Near(1, 0, pieces.V1.Position, 1e-9);
                Near(0, 1, pieces.V2.Position, 1e-9);
                for (int i = 0; i < 3; i++)
                {
                    var piece = (ArcSegment)pieces[i];
                    Assert.Equal(30.0, piece.CentralAngle, 4);
                    Assert.Equal(1.0, piece.V2.Position.Distance(new Point2D(0, 0)), 9);
                    Near(0, 0, piece.Center, 1e-4);
                    if (i > 0)
                        Assert.Same(pieces[i - 1].V2, piece.V1);
                }
            }
        }

        // A page as the program keeps it: a square room of 2 by 2 (blue walls, no fill) with a
        // red length label on each wall, and a lime-filled closet with the default black pen.
        static Entity Page()
        {
            var room = new PolyLine();
            IVertex first = new Vertex(-1, -1), v = first;
            foreach (Point2D corner in new[] { new Point2D(1, -1), new Point2D(1, 1), new Point2D(-1, 1), first.Position })
            {
                IVertex w = new Vertex(corner);
                room.Add(new LineSegment(v, w));
                v = w;
            }
            var walls = new Entity();
            walls.Style.Add(new StrokeColor(Color.Blue));
            walls.Style.Add(new StrokeWidth(0.05f));
            walls.Style.Add(FillColor.None);
            walls.Geometry.Add(room);
            var labels = new Entity();
            labels.Style.Add(new FillColor(Color.Red));
            labels.Style.Add(new TextFont(FontFamily.GenericSansSerif, 0.2f, FontStyle.Bold));
            foreach (ILine wall in room.Segments)
                labels.Add(new LinearDimension(wall));
            var closet = new Entity();
            closet.Style.Add(new FillColor(Color.Lime));
            var outline = new PolyLine();
            outline.Add(new LineSegment(new Vertex(1.5, -0.5), new Vertex(2, -0.5)));
            outline.Add(new LineSegment(outline[0].V2, new Vertex(2, 0.5)));
            outline.Add(new LineSegment(outline[1].V2, new Vertex(1.5, 0.5)));
            outline.Add(new LineSegment(outline[2].V2, new Vertex(1.5, -0.5)));
            closet.Geometry.Add(outline);
            var page = new Entity();
            page.Add(walls);
            page.Add(labels);
            page.Add(closet);
            return page;
        }

        static int Count(Bitmap b, Rectangle r, Func<Color, bool> match)
        {
            int n = 0;
            for (int y = r.Top; y < r.Bottom; y++)
                for (int x = r.Left; x < r.Right; x++)
                    if (match(b.GetPixel(x, y)))
                        n++;
            return n;
        }

        static bool Red(Color c) { return c.R > 180 && c.G < 90 && c.B < 90; }
        static bool Blue(Color c) { return c.B > 180 && c.R < 90 && c.G < 90; }

        // 400 by 300 pixels at zoom 1 on yellow: world (0, 0) at (200, 150), 96 pixels a unit, y up.
        static void CheckPage(Bitmap b)
        {
            // Walls in the walls' pen (5 pixels wide), away from the labels at their middles.
            foreach (Point p in new[] { new Point(104, 198), new Point(296, 102), new Point(152, 246), new Point(248, 54) })
                Assert.True(Count(b, new Rectangle(p.X - 2, p.Y - 2, 5, 5), Blue) == 25, $"wall at {p}");
            Assert.Equal(Color.Yellow.ToArgb(), b.GetPixel(200, 150).ToArgb());     // FillColor.None: no brush
            Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(368, 150).ToArgb());       // the closet's brush
            Assert.True(Count(b, new Rectangle(343, 140, 3, 20), c => c.GetBrightness() < 0.2f) >= 20, "closet edge in the black pen");

            // Each label starts at its wall's middle and runs along the wall; the top one and the
            // left one are turned upright, so they sit outside the room.
            Rectangle[] labels = {
                new Rectangle(198, 226, 45, 22), new Rectangle(274, 105, 24, 48),
                new Rectangle(198, 32, 45, 24), new Rectangle(80, 105, 26, 48) };
            int inLabels = 0;
            foreach (Rectangle r in labels)
            {
                int n = Count(b, r, Red);
                Assert.True(n > 15, $"label in {r}: {n} red pixels");
                inLabels += n;
            }
            Assert.Equal(inLabels, Count(b, new Rectangle(Point.Empty, b.Size), Red));
        }

        [Fact]
        public void ExportedBitmapShowsWallsFillsAndLabelsInTheirAttributes()
        {
            // The export's path: Win32.CreatePixelBuffer, CreateDevice, CADGraphics, PixelBuffer.Save.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            using (PixelBuffer pb = Apex.CE.Render.Win32.Instance.CreatePixelBuffer(400, 300))
            using (Device device = Apex.CE.Render.Win32.Instance.CreateDevice(pb))
            {
                var gfx = new CADGraphics(device);
                gfx.UpdateView(new Rectangle(0, 0, 400, 300), 1f, 1f);
                gfx.Render(Page(), Color.Yellow);
                pb.Save(file);
            }
            try
            {
                using (var b = new Bitmap(file))
                {
                    Assert.Equal(new Size(400, 300), b.Size);
                    CheckPage(b);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The device's own font is as tall as its size (a cell height in pixels), and a Reset (as
        // at a resize or Dispose) deletes the font, pen and brush it had selected.
        [Fact]
        public void DeviceFontIsAsTallAsItsSizeAndResetDeletesItsFontPenAndBrush()
        {
            using (var pb = (CEAPIBuffer)Apex.CE.Render.Win32.Instance.CreatePixelBuffer(400, 300))
            using (var device = (CEAPIDevice)Apex.CE.Render.Win32.Instance.CreateDevice(pb))
            {
                new CADGraphics(device).UpdateView(new Rectangle(0, 0, 400, 300), 1f, 1f);
                device.FontName = "Tahoma";
                device.FontSize = 0.5;                                  // 48 pixels
                Point2D at;
                Vector2D across, up;
                device.GetTextWorldInfo(new TextVertex("8", new Point2D(0, 0), 0), out at, out across, out up);
                Assert.Equal(0.5, up.Length, 1.0 / 96);

                // A stock font, NULL_PEN and NULL_BRUSH lent for a moment show the device's own.
                IntPtr[] others = { WindowsAPI.GetStockObject(WindowsAPI.StockObject.SYSTEM_FONT),
                    WindowsAPI.GetStockObject((WindowsAPI.StockObject)8), WindowsAPI.GetStockObject(WindowsAPI.StockObject.NULL_BRUSH) };
                IntPtr[] made = new IntPtr[3];
                for (int i = 0; i < 3; i++)
                    WindowsAPI.SelectObject(pb.DC, made[i] = WindowsAPI.SelectObject(pb.DC, others[i]));
                device.Reset();
                foreach (IntPtr h in made)
                    Assert.Equal(0, WindowsAPI.DeleteObject(h));         // deleted already
            }
        }

        [Fact]
        public void PlanViewShowsTheRoomWallsAndLabelsInItsWindow()
        {
            using (var form = new Form())
            {
                form.FormBorderStyle = FormBorderStyle.None;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(20, 30);
                form.ClientSize = new Size(400, 300);
                var view = new PlanView();
                view.BackColor = Color.Yellow;
                view.Bounds = new Rectangle(0, 0, 400, 300);
                form.Controls.Add(view);
                view.RenderEngine = Apex.CE.Render.Win32.Instance;
                view.Scene = Page();
                form.Show();
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }

                // The device BitBlts its buffer onto the window, so the screen is read, not the control.
                using (var b = new Bitmap(400, 300))
                {
                    using (Graphics g = Graphics.FromImage(b))
                        g.CopyFromScreen(view.PointToScreen(Point.Empty), Point.Empty, view.Size);
                    CheckPage(b);
                }
            }
        }
    }
}
