/*
 * Wraps a read-only Point2D, and guide points compare and hash solely by that point.
 */
using System;

namespace TelleZo
{
	internal sealed class GuidePoint
	{
		public readonly Point2D Point;
		
		public GuidePoint(Point2D point)
		{
			Point = point;
		}

		public override bool Equals(object obj)
		{
			GuidePoint compare = obj as GuidePoint;
			// Null or any non-GuidePoint object is never equal.
			if(compare == null)
				return false;
			return Point.Equals(compare.Point);
		}
		public override int GetHashCode()
		{
			return Point.GetHashCode() ^ 0xa5a5;
		}
	}
}
