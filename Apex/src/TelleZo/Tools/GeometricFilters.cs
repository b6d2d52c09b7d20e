using System;


namespace TelleZo.Tools
{
	/// <summary>
	/// Filters a point by moving it to a well-defined position on the drawing;
	/// for instance by moving it to nearest intersection of two guidelines.
	/// </summary>
	[Serializable]
	public class PointFilter
	{
		/// <summary>
		/// Initializes a new instance of the PointFilter class.
		/// </summary>
		protected PointFilter()
		{
		}
		/// <summary>
		/// Filters a point by moving it to a well-defined position on the drawing.
		/// </summary>
		/// <param name="point">Point to filter.</param>
		/// <returns>The filtered point.</returns>
		/// <remarks>
		/// <b>Filter</b> is the default filter of the point filter instance and acts as a null-filter; i.e. it returns the input
		/// point as is (without any modification).
		/// </remarks>
		public virtual Point2D Filter(Point2D point)
		{
			return point;
		}
		/// <summary>
		/// A point filter instance which acts as a null-filter; i.e. the filter operation returns the input point as is (without any modification).
		/// </summary>
		public static readonly PointFilter Null = new PointFilter();
	}
	/// <summary>
	/// Filters a point by moving it to the nearest intersection of two intersecting guidelines.
	/// </summary>
	/// <remarks>
	/// The filter operation functions similar to a <see cref="Placement"/> attribute with <b>AutoRotate</b> and <b>AutoFlip</b> specified as false,
	/// but without the orientation (and rotation) restrictions represented by the eight standard <see cref="Alignment"/> values. Instead, the filter changes the
	/// x and/or y position of the point such that the x and/or y values coincides with the closest grid lines. I.e. assuming the default grid phase; any point
	/// resulting after the filter operation is guaranteed to be located on a point (x, y) for which <code>x % <see cref="Precision">precision along the x-axis</see> = 0</code> and
	/// <code>y % <see cref="Precision">precision along the y-axis</see> = 0</code>.
	/// </remarks>
	[Serializable]
	public class GridPointFilter : PointFilter
	{
		/// <summary>
		/// Initializes a new instance of the GridPointFilter class with a specified precision and the origin of the local coordinate system as grid reference origin.
		/// </summary>
		/// <param name="precision">Precision along both the x- and y-axis.</param>
		public GridPointFilter(double precision) : this(precision, Point2D.Origin)
		{
		}
		/// <summary>
		/// Initializes a new instance of the GridPointFilter class with a specified precision and grid reference origin.
		/// </summary>
		/// <param name="precision">Precision along both the x- and y-axis.</param>
		/// <param name="origin">The grid reference origin.</param>
		public GridPointFilter(double precision, Point2D origin)
		{
			if (precision < 0)
				throw new ArgumentOutOfRangeException("'precision' cannot be negative.");
			m_Precision = precision;
			m_Origin = origin;
		}
		/// <summary>
		/// Gets or sets the equal precision along both the x- and y-axis.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><b>Value</b> is negative.</exception>
		public double Precision
		{
			get { return m_Precision; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("'precision' cannot be negative.");
				m_Precision = value;
			}
		}
		/// <summary>
		/// Gets or sets the grid reference origin.
		/// </summary>
		public Point2D Origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}
		/// <summary>
		/// <see cref="PointFilter.Filter">PointFilter.Filter</see>
		/// </summary>
		public override Point2D Filter(Point2D point)
		{
			if (m_Precision == 0)
				return point;
			Vector2D D = new Vector2D(m_Origin, point);
			Vector2D V = new Vector2D(-Math.IEEERemainder(D.X, m_Precision), -Math.IEEERemainder(D.Y, m_Precision));
			return point.Translate(V);
		}
		private Point2D m_Origin;
		private double m_Precision;
	}
}
