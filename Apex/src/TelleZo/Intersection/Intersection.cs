using TelleZo;

namespace TelleZo.Intersection
{
	internal sealed class Intersection
	{
		private Intersection()
		{
		}

		/// <summary>
		/// Tests whether two axis-aligned rectangles overlap (touching counts).
		/// </summary>
		internal static bool AA_Rect_Rect(double xMin0, double xMax0, double yMin0, double yMax0, double xMin1, double xMax1, double yMin1, double yMax1)
		{
			return xMax0 >= xMin1 && xMax1 >= xMin0 && yMax0 >= yMin1 && yMax1 >= yMin0;
		}
	}

	internal sealed partial class LineIntersection
	{
		private const double SqrEpsilon = 1e-10;

		/// <summary>
		/// Intersects the lines p0 + t0*d0 and p1 + t1*d1.
		/// Returns 0 for distinct parallel lines, 1 for one crossing (at t0, t1) and 2 for the same
		/// line; e is p1 - p0 and sqrLen0 is |d0|².
		/// </summary>
		internal static int Find(Point2D p0, Vector2D d0, Point2D p1, Vector2D d1, out Vector2D e, out double sqrLen0, out double t0, out double t1)
		{
			e = new Vector2D(p0, p1);
			sqrLen0 = d0.LengthSquared;
			double sqrLen1 = d1.LengthSquared;
			double kross = d0.CrossZ(d1);

			if (kross * kross > SqrEpsilon * sqrLen0 * sqrLen1)
			{
				t0 = e.CrossZ(d1) / kross;
				t1 = e.CrossZ(d0) / kross;
				return 1;
			}

			t0 = t1 = double.NaN;
			kross = e.CrossZ(d0);
			if (kross * kross > SqrEpsilon * sqrLen0 * e.LengthSquared)
				return 0;

			return 2;
		}
	}
}
