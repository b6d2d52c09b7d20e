/*
 * Checks the geometry and scene-graph types directly, without a document window. The Room helper
 * builds closed polylines the way rooms are drawn, and several tests measure them, test their
 * shape, interpolate along them or search them with FindNearest. Other tests cover dimension
 * labels, child lists, styles and their attributes, preorder walking, entity copies and a PlanView
 * that snaps and selects over a small scene. Each test builds its own objects. The dimension test
 * swaps the thread culture and restores it. The last test reads Node's static NodeChanged event to
 * check that a disposed view no longer listens to it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using Apex.SceneGraph;
using Apex.SceneGraph.Core;
using TelleZo;
using Xunit;

namespace PlusDraw.Tests.Geometry
{
    public class GeometryTests
    {
        // A room as NewShapeTool builds it: neighbouring walls share vertices, and the last wall
        // ends on a new vertex at the start position (AutoClose).
        static PolyLine Room(params double[] xy)
        {
            // Each pair in xy is a corner, and n corners give n walls. For Room(0,0,4,0,4,3,0,3),
            // the steps i=2, 4 and 6 use the given corners, and i=8 adds the closing wall back to
            // (0,0).
            var pl = new PolyLine();
            IVertex first = new Vertex(xy[0], xy[1]), v = first;
            for (int i = 2; i <= xy.Length; i += 2)
            {
                // The closing wall ends on a new vertex at the first corner's position, not on the
                // first vertex itself.
                IVertex w = i < xy.Length ? new Vertex(xy[i], xy[i + 1]) : new Vertex(first.Position);
                pl.Add(new LineSegment(v, w));
                v = w;
            }
            return pl;
        }

        [Fact]
        public void ClosedRoomsGiveAreaPerimeterAndWinding()
        {
            // For this 4 x 3 rectangle the area is 12 and the perimeter is 4+3+4+3=14. It runs
            // counter-clockwise, so its winding sign is +1.
            PolyLine rect = Room(0, 0, 4, 0, 4, 3, 0, 3);                  // counter-clockwise
            // The area is the 4 x 4 square less its 2 x 2 notch, 16-4=12. The walls measure
            // 4+2+2+2+2+4=16, and going up first makes the outline clockwise.
            PolyLine ell = Room(0, 0, 0, 4, 2, 4, 2, 2, 4, 2, 4, 0);        // clockwise, not convex
            Assert.Equal(12.0, rect.Area, 9);
            Assert.Equal(14.0, rect.Length, 9);
            Assert.Equal(1, rect.WindingSign);
            Assert.Equal(12.0, ell.Area, 9);
            Assert.Equal(16.0, ell.Length, 9);
            Assert.Equal(-1, ell.WindingSign);

            // A half disc of radius 1: the wall (0,0)-(2,0) and an arc back over the top.
            var a = new Vertex(0, 0);
            var b = new Vertex(2, 0);
            var half = new PolyLine();
            half.Add(new LineSegment(a, b));
            // The arc runs from b back to a's position, and a positive bulge turns it
            // counter-clockwise over (1,1). The enclosed area is then π·1²/2, and the length is
            // the diameter plus half the circumference.
            half.Add(new ArcSegment(b, new Vertex(a.Position), 1.0));
            Assert.Equal(Math.PI / 2, half.Area, 9);
            Assert.Equal(2 + Math.PI, half.Length, 9);
        }

        [Fact]
        public void ClosedAndSimpleFollowTheOutline()
        {
            PolyLine open = Room(0, 0, 4, 0, 4, 3);
            // With the closing wall removed, only (0,0)-(4,0)-(4,3) is left. The outline is open,
            // so its area and winding are 0, and it is still simple.
            open.Remove(open[open.Count - 1]);
            Assert.False(open.IsClosed);
            Assert.Equal(0.0, open.Area);
            Assert.Equal(0, open.WindingSign);
            Assert.True(open.IsSimple);

            Assert.True(Room(0, 0, 4, 0, 4, 3, 0, 3).IsClosed);
            Assert.True(Room(0, 0, 4, 0, 4, 3, 0, 3).IsSimple);
            // This corner order makes the walls (0,0)-(4,3) and (4,0)-(0,3), which cross at
            // (2,1.5).
            Assert.False(Room(0, 0, 4, 3, 4, 0, 0, 3).IsSimple);            // bow tie: walls cross
            PolyLine back = Room(0, 0, 4, 0, 2, 0);
            // The remaining walls are (0,0)-(4,0) and (4,0)-(2,0), and the second runs back over
            // the first.
            back.Remove(back[2]);
            Assert.False(back.IsSimple);                                    // a wall doubles back
            // The corner (2,0) lies on the first wall, (0,0)-(4,0).
            Assert.False(Room(0, 0, 4, 0, 4, 3, 2, 0, 0, 3).IsSimple);      // a corner touches a wall

            var line = new Line(Room(0, 0, 4, 0, 4, 3, 0, 3));
            Assert.True(line.IsClosed);
            Assert.Equal(12.0, line.Area, 9);
        }

        [Fact]
        public void SegmentsMeasureAndInterpolate()
        {
            // This is a 3-4-5 triangle, so the length is 5. At 0.25 the point is (1+0.75, 1+1).
            var seg = new LineSegment(new Vertex(1, 1), new Vertex(4, 5));
            Assert.Equal(5.0, seg.Length, 9);
            Assert.Equal(new Point2D(1.75, 2), seg.Interpolate(0.25));

            // A positive bulge turns counter-clockwise from V1 (as Center and the Splitter take
            // it): from (0,0) to (2,0) the half circle passes (1,-1).
            var arc = new ArcSegment(new Vertex(0, 0), new Vertex(2, 0), 1.0);
            // A bulge of 1.0 over a chord of 2 gives a half circle of radius 1.
            Assert.Equal(Math.PI, arc.Length, 9);
            Point2D mid = arc.Interpolate(0.5);
            Assert.Equal(1.0, mid.X, 9);
            Assert.Equal(-1.0, mid.Y, 9);
            var flat = new ArcSegment(new Vertex(0, 0), new Vertex(2, 0), 0.5);
            // Any point on the flatter arc lies at Radius from Center.
            Assert.Equal(flat.Radius, flat.Center.Distance(flat.Interpolate(0.3)), 9);

            PolyLine pl = Room(0, 0, 4, 0, 4, 3, 0, 3);
            // The fraction is of the whole perimeter: 5/14 of 14 is 5. That is the 4-unit first
            // wall plus 1 unit up the second, giving (4,1).
            Assert.Equal(new Point2D(4, 1), pl.Interpolate(5.0 / 14));
        }

        [Fact]
        public void FindNearestReturnsThePathLeafFirst()
        {
            PolyLine room = Room(0, 0, 4, 0, 4, 3, 0, 3);
            var line = new Line(room);
            var single = new LineSegment(new Vertex(10, 0), new Vertex(10, 5));
            var set = new GeometrySet();
            set.Add(line);
            set.Add(new Line(single));

            double d = 0.5;
            // The point is 0.2 from the first wall, inside the 0.5 limit. The path runs leaf first
            // (segment, polyline, Line), and d narrows to the distance found.
            IList path = set.FindNearest(new Point2D(2, 0.2), ref d, GeometryFlag.LineSegment);
            Assert.Equal(new object[] { room[0], room, line }, path.Cast());
            Assert.Equal(0.2, d, 9);

            d = 0.5;
            // The corner (4,3) is about 0.14 away. It is reported as V2 of the second wall,
            // followed by that wall.
            path = set.FindNearest(new Point2D(3.9, 2.9), ref d, GeometryFlag.Point);
            Assert.Same(room[1].V2, path[0]);
            Assert.Same(room[1], path[1]);

            d = 0.5;
            path = set.FindNearest(new Point2D(9.8, 2), ref d, GeometryFlag.LineSegment);
            // A Line that wraps a single segment yields a path holding only that segment.
            Assert.Equal(new object[] { single }, path.Cast());

            d = 0.1;
            // The nearest wall is 1.5 away, beyond 0.1, so the search gives null and leaves d
            // unchanged.
            Assert.Null(set.FindNearest(new Point2D(2, 1.5), ref d, GeometryFlag.LineSegment | GeometryFlag.Point));
            Assert.Equal(0.1, d);

            int nodes = 0;
            // Enumerating the set yields a GeometryNode per geometry, in the order they were
            // added.
            foreach (GeometryNode node in set)
                Assert.Same(set[nodes++], node.Geometry);
            Assert.Equal(2, nodes);
        }

        [Fact]
        public void DimensionLabelFormatsAndFollowsItsLine()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the decimal separator a dot, whatever the machine's
            // setting.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var v2 = new Vertex(3.2, 0);
                var seg = new LineSegment(new Vertex(0, 0), v2);
                var dim = new LinearDimension(seg);
                dim.LabelFormat = "{0:#.@@}m";
                // Under this format 3.2 prints with two decimals. The label starts at the wall's
                // midpoint, (1.6,0).
                Assert.Equal("3.20m", dim.Text);
                dim.TrailingZeroesThreshold = 5;
                // A threshold of 5 makes the same length print without its trailing zero.
                Assert.Equal("3.2m", dim.Text);
                Assert.Equal(new Point2D(1.6, 0), dim.V.Position);

                dim.AlignToLine(Alignment.Left);
                // Left alignment moves the label to the wall's start.
                Assert.Equal(new Point2D(0, 0), dim.V.Position);
                dim.AlignToLine(Alignment.Bottom);
                dim.V.Position = new Point2D(1.6, 0.5);                      // the user drags it

                v2.Position = new Point2D(0, 6);                              // the wall turns
                Assert.Equal("6.00m", dim.Text);
                // The label moves to the new midpoint (0,3) plus the same (0,0.5) offset it was
                // dragged by. Its rotation follows the now vertical wall.
                Assert.Equal(new Point2D(0, 3.5), dim.V.Position);
                Assert.Equal(90.0, Angle.ToDeg(dim.Rotation), 6);

                // With AutoRotate off, the text still follows the new length, but the rotation
                // stays at 90 degrees. The property reads back as TriState.False.
                dim.AutoRotate = TriState.Off;
                v2.Position = new Point2D(6, 0);
                var visitor = new NodeCounter();
                // Accept calls VisitLinearDimension once for the dimension.
                dim.Accept(visitor);
                Assert.Equal(1, visitor.Dimensions);
                Assert.Equal("6.00m", dim.Text);
                Assert.Equal(90.0, Angle.ToDeg(dim.Rotation), 6);
                Assert.Equal(TriState.False, dim.AutoRotate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// This visitor counts its visits to linear dimensions.
        /// </summary>
        class NodeCounter : NodeVisitor
        {
            public int Dimensions;
            public override void VisitLinearDimension(LinearDimension dim) { Dimensions++; }
        }

        [Fact]
        public void CompositeNodesHoldValidatedChildren()
        {
            var parent = new Entity("parent");
            var a = new Entity("a");
            var b = new Entity("b");
            // Add returns the new child's index. Insert at 0 then puts b before a.
            Assert.Equal(0, parent.Add(a));
            parent.Insert(0, b);
            Assert.Equal(new[] { b, a }, new[] { parent[0], parent[1] });
            // A style is rejected as a child with InvalidCastException, and null with
            // ArgumentNullException.
            Assert.Throws<InvalidCastException>(() => parent.Add(new StyleClass()));
            Assert.Throws<ArgumentNullException>(() => parent.Add(null));
            parent.Remove(b);
            // Removing a child that is already gone does not throw and changes nothing.
            parent.Remove(b);
            Assert.Equal(1, parent.Count);
            Assert.Same(a, parent[0]);

            // One attribute of a kind per style; a copied style holds clones of its attributes.
            var style = new StyleClass();
            style.Add(new Placement());
            style.Add(new Placement(Alignment.Top, TriState.True, TriState.False));
            // The second Placement replaces the first, which is why the clone's anchor is Top.
            Assert.Equal(1, style.Count);
            var copy = (StyleClass) style.Clone();
            var p = (Placement) copy[typeof(Placement)];
            Assert.NotSame(style[typeof(Placement)], p);
            Assert.Equal(Alignment.Top, p.Anchor);
        }

        [Fact]
        public void DrawingAttributesGiveTheirStyleSizeAndColor()
        {
            // HatchPattern.Item looks the pattern up by the integer value of the style and returns
            // that same style.
            Assert.Equal(HatchStyle.SolidDiamond, HatchPattern.Item((int) HatchStyle.SolidDiamond).Value);
            Assert.Equal(SystemColors.Window.ToArgb(), new FillColor(KnownColor.Window).Value.ToArgb());
            using (Font font = new TextFont(FontFamily.GenericSansSerif, 0.2f, FontStyle.Bold, GraphicsUnit.Inch).ToFont(2))
            {
                // ToFont(2) doubles the 0.2-inch size to 0.4 and keeps inches as the unit.
                Assert.Equal(0.4f, font.Size, 4);
                Assert.Equal(GraphicsUnit.Inch, font.Unit);
            }
            TextOrientation.Item(0f).Value = Angle.Deg(90);
            // Setting a value on the item for 0 leaves Default at zero.
            Assert.Equal(Angle.Zero, TextOrientation.Default.Value);
        }

        [Fact]
        public void PreorderPathHoldsTheItemsAndMoveUpLeavesTheLevel()
        {
            // The tree is r{p{a{a1}, b}, q}.
            Entity r = new Entity("r"), p = new Entity("p"), a = new Entity("a"), b = new Entity("b"), q = new Entity("q");
            r.Add(p);
            r.Add(q);
            p.Add(a);
            p.Add(b);
            a.Add(new Entity("a1"));
            var pre = new Apex.Collections.PreorderEnumerator(r);
            for (int i = 0; i < 4; i++)
                pre.MoveNext();                                             // r, p, a, a1
            // After four steps the current item is a1. The path holds p at index 2 and does not
            // hold b, which is not on the way to a1.
            Assert.Equal(2, pre.CurrentPath.IndexOf(p));
            Assert.True(pre.CurrentPath.Contains(r));
            Assert.False(pre.CurrentPath.Contains(b));

            // From a (with a child) as from b (without): on to p's next sibling.
            foreach (int steps in new[] { 3, 5 })
            {
                pre.Reset();
                for (int i = 0; i < steps; i++)
                    pre.MoveNext();
                Assert.True(pre.MoveUp());
                Assert.Same(q, pre.Current);
            }
        }

        [Fact]
        public void ACopiedEntityMeasuresAndStylesAsItsSource()
        {
            var wall = new Entity("wall");
            wall.Geometry.Add(new LineSegment(new Vertex(0, 0), new Vertex(4, 3)));
            var copy = new Entity(wall);
            // The copy's Size is the extent of the copied wall from (0,0) to (4,3).
            Assert.Equal(4.0, copy.Size.X);
            Assert.Equal(3.0, copy.Size.Y);
            // The copied entity shares its source's Style object rather than a clone of it.
            Assert.Same(wall.Style, copy.Style);
        }

        // Walls (0,0)-(4,0)-(4,3) with two marks: (1,1)-(1,2) takes no input, and after it
        // (2,1)-(2,2) has no setting of its own, so it takes the walls' (all input).
        [Fact]
        public void PlanViewSnapsAndSelectsEveryKindAndLetsGoOfItsSceneWhenDisposed()
        {
            var room = new Entity();
            room.Geometry.Add(new LineSegment(new Vertex(0, 0), new Vertex(4, 0)));
            room.Geometry.Add(new LineSegment(new Vertex(4, 0), new Vertex(4, 3)));
            var off = new Entity();
            off.Style.Add(InputEnabled.None);
            off.Geometry.Add(new LineSegment(new Vertex(1, 1), new Vertex(1, 2)));
            var on = new Entity();
            var mark = new LineSegment(new Vertex(2, 1), new Vertex(2, 2));
            on.Geometry.Add(mark);
            room.Add(off);
            room.Add(on);
            // The view is 200 x 200 pixels.
            var view = new PlanView { Bounds = new System.Drawing.Rectangle(0, 0, 200, 200) };
            try
            {
                view.RenderEngine = Apex.CE.Render.Win32.Instance;
                view.Scene = room;
                // AnyLine pulls (3,-1) straight onto the wall y=0.
                Assert.Equal(new Point2D(3, 0), view.Tools.Jump(new Point2D(3, -1), Snap.AnyLine));
                Assert.Equal(new Point2D(4, 0), view.Tools.Jump(new Point2D(5, 0), Snap.Guideline));
                // Popping from (3,0.5) at 0 degrees reaches the wall x=4.
                Assert.Equal(new Point2D(4, 0.5), view.Tools.Pop(new Point2D(3, 0.5), Angle.Deg(0), Snap.AnyPoint));

                Assert.Same(mark.V1, view.FindVertexNear(new Vertex(2, 1), 2));
                System.Drawing.Point at = view.WorldToControlPoint(new Point2D(2, 1.5));
                IList entityPath, geometryPath;
                // A 4-pixel pick at the middle of the mark finds the entity "on", which takes the
                // walls' input setting.
                Assert.True(view.FindSelection(out entityPath, out geometryPath, at.X, at.Y, 4, SelectionFilter.AllGeometriesWType));
                Assert.Same(on, entityPath[0]);
            }
            finally
            {
                // The view is disposed in finally, so it lets go of its scene even if an assertion
                // fails.
                view.Dispose();
            }
            // The static NodeChanged event is read by reflection, and a null value means no
            // handlers. No handler left on it may target the disposed view.
            var changed = (Delegate)typeof(Node).GetField("NodeChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            foreach (Delegate handler in changed == null ? new Delegate[0] : changed.GetInvocationList())
                Assert.NotSame(view, handler.Target);
        }
    }

    static class ListExtensions
    {
        /// <summary>
        /// Copying into an object[] lets Assert.Equal compare a path element by element.
        /// </summary>
        public static object[] Cast(this IList list)
        {
            var a = new object[list.Count];
            list.CopyTo(a, 0);
            return a;
        }
    }
}
