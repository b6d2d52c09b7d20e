/*
 * Breaks an arc into equal arc segments collected in a PolyLine, each carrying the bulge for its
 * share of the central angle.
 */
using TelleZo;
using Apex.Numerics;

namespace Apex.Render {
    /// <summary>
    /// Splits arcs into smaller arc segments.
    /// </summary>
    public class Splitter {
        public static PolyLine SplitArc(IVertex V1, IVertex V2, Point2D Center, double CentralAngle, int Segments) {
            PolyLine Points = new PolyLine();

            if (Segments > 0) {
                // Example: a central angle of pi/2 in 3 segments gives pi/6 per step; Segments of
                // zero or less returns an empty PolyLine.
                double SegmentAngle = CentralAngle/Segments;

                Vector2D Start = new Vector2D(Center, V1.Position);
                Vector2D End = Start;
                IVertex v2 = null;
                ArcSegment Arc;
                for (int i = 0; i < Segments; i++) {
                    End = End.Rotate(Angle.Rad(SegmentAngle));
                    // Each segment after the first starts at the previous segment's end vertex
                    // object, so neighbouring segments share vertices.
                    if (v2 != null) {
                        Arc = new ArcSegment(v2, new Vertex(Center + End), Bulge.FromRadians(SegmentAngle));
                        v2 = Arc.V2;
                    } else {
                        Arc = new ArcSegment(new Vertex(Center + Start), new Vertex(Center + End), Bulge.FromRadians(SegmentAngle));
                        v2 = Arc.V2;
                    }

                    Points.Add(Arc);
                    Start = End;
                }
            }
            return Points;
        }

        public static PolyLine SplitArc(ArcSegment Arc, int Segments) {
            // With a bulge that is not positive the endpoints are swapped, so the split starts
            // from V2; CentralAngle is converted from degrees first.
            if (Arc.Bulge > 0) {
                return SplitArc(Arc.V1, Arc.V2, Arc.Center, Degrees.ToRadians(Arc.CentralAngle), Segments);
            }
            return SplitArc(Arc.V2, Arc.V1, Arc.Center, Degrees.ToRadians(Arc.CentralAngle), Segments);

        }
    }
}
