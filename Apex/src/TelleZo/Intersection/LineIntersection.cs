/*
 * Intersects two line segments and returns 0 for none, 1 for a single point or 2 for an
 * overlapping range, with t0 and t1 as segment parameters, or NaN when no intersection is found.
 */
using TelleZo;

namespace TelleZo.Intersection
{
	internal sealed partial class LineIntersection
	{
		internal static int FindIntersection(LineSegment seg0, LineSegment seg1, out double t0, out double t1)
		{
			double xMin_0, yMin_0, xMax_0, yMax_0;
			seg0.GetExtent(out xMin_0, out yMin_0, out xMax_0, out yMax_0);

			double xMin_1, yMin_1, xMax_1, yMax_1;
			seg1.GetExtent(out xMin_1, out yMin_1, out xMax_1, out yMax_1);

			int type;
			// Cheap rejection: segments whose bounding boxes don't overlap cannot meet.
			if (!Intersection.AA_Rect_Rect(xMin_0, xMax_0, yMin_0, yMax_0, xMin_1, xMax_1, yMin_1, yMax_1))
			{
				type = 0;
				t0 = t1 = double.NaN;
			}
			else
			{
				Vector2D e;
				double sqrLen0;
				type = Find(seg0.V1.Position, seg0.Direction, seg1.V1.Position, seg1.Direction, out e, out sqrLen0, out t0, out t1);

				if (type != 0)
				{
					if (type == 1)
					{
						// A crossing of the infinite lines counts only if it lies within both
						// segments' 0..1 parameter range.
						if (t0 < 0 || t0 > 1.0 || t1 < 0 || t1 > 1.0)
						{
							type = 0;

							// NaN is used to indicate that the return values are invalid.
							t0 = t1 = double.NaN;
						}
					}
					else   // Parallel case.
					{
						double d = seg0.Direction.Dot(seg1.Direction);

						double p0, p1;
						// Orders the projected span so that p0 <= p1 whichever way the two
						// segments point.
						if (d > 0)
						{
							p0 = e.Dot(seg0.Direction);
							p1 = p0 + d;
						}
						else
						{
							p1 = e.Dot(seg0.Direction);
							p0 = p1 + d;
						}

						// The span is compared with seg0's range 0..sqrLen0; for example, sqrLen0
						// = 4, p0 = -1 and p1 = 2 give t0 = 0 and t1 = 0.5.
						if (p1 < 0 || p0 > sqrLen0)
						{
							type = 0;
						}
						else if(p1 > 0.0)
						{
							if(p0 < sqrLen0)
							{
								double ood;
								type = 2;

								ood = 1.0 / sqrLen0;
								t0 = p0 < 0 ? 0 : p0*ood;
								t1 = p1 > sqrLen0 ? 1 : p1*ood;
							}
							else
							{
								// In the touching cases only t0 is set here, and t1 keeps the
								// value Find returned.
								type = 1;		// Only touching at one point.
								t0 = 1.0;
							}
						}
						else
						{
							type = 1;			// Only touching at one point.
							t0 = 0.0;
						}
					} // if parallel.
				}
			} // if bounds overlap.

			return type;
		}
	}
}
