using System;

namespace TelleZo
{
	public partial struct Vector2D
	{
		/// <summary>
		///   Initializes a vector from its x- and y-components.
		/// </summary>
		public Vector2D(double x, double y)
		{
			m_v = new Point2D(x, y);
		}

		/// <summary>
		///   Initializes the vector leading from one point to another (to - from).
		/// </summary>
		public Vector2D(Point2D from, Point2D to)
		{
			m_v = new Point2D(to.X - from.X, to.Y - from.Y);
		}

		/// <summary>
		///   Initializes a vector from its length and direction.
		/// </summary>
		public Vector2D(double length, Angle direction)
		{
			m_v = new Point2D(length, direction);
		}
	}
}
