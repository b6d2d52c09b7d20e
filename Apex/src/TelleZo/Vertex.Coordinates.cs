/*
 * Builds a vertex from x and y by wrapping them in a Point2D.
 */
using System;

namespace TelleZo
{
	public partial class Vertex
	{
		public Vertex(double x, double y)
			: this(new Point2D(x, y))
		{
		}
	}
}
