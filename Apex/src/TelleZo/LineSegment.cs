using System;
using System.Collections;

namespace TelleZo
{
	/// <summary>
	/// A straight line segment between two vertices.
	/// </summary>
	[Serializable]
	public class LineSegment : Geometry, ILine
	{
		protected IVertex m_V1;
		protected IVertex m_V2;

		public LineSegment()
			: this(new Vertex(), new Vertex())
		{
		}

		public LineSegment(IVertex v1, IVertex v2)
		{
			m_V1 = v1;
			m_V2 = v2;
		}

		#region ILine Members

		public bool IsClosed
		{
			get { return false; }
		}

		public IVertex V1
		{
			get { return m_V1; }
			set
			{
				IVertex v = m_V1;
				m_V1 = value;
				OnReplacedSubGeometry(v, value);
			}
		}

		public IVertex V2
		{
			get { return m_V2; }
			set
			{
				IVertex v = m_V2;
				m_V2 = value;
				OnReplacedSubGeometry(v, value);
			}
		}

		/// <summary>
		/// Gets the length of the chord from V1 to V2.
		/// </summary>
		public virtual double Length
		{
			get { return m_V1.Position.Distance(m_V2.Position); }
		}

		public virtual Point2D Interpolate(double u)
		{
			return m_V1.Position.Interpolate(m_V2.Position, u);
		}

		public IEnumerator GetEnumerator()
		{
			return new IVertex[] { m_V1, m_V2 }.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Gets the (not normalized) vector from V1 to V2.
		/// </summary>
		public Vector2D Direction
		{
			get { return new Vector2D(m_V1.Position, m_V2.Position); }
		}

		#region Geometry Overrides

		public override IVertexCollection VertexSet
		{
			get { return new VertexList(new IVertex[] { m_V1, m_V2 }); }
		}

		protected override ICollection SubGeometry
		{
			get { return new IVertex[] { m_V1, m_V2 }; }
		}

		#endregion

		/// <summary>
		/// Gets the point of the segment nearest to a point.
		/// </summary>
		internal Point2D NearestPoint(Point2D p)
		{
			Vector2D d = this.Direction;
			double sqrLength = d.LengthSquared;
			double t = (sqrLength == 0.0) ? 0.0 : new Vector2D(m_V1.Position, p).Dot(d) / sqrLength;
			return m_V1.Position.Interpolate(m_V2.Position, Math.Max(0.0, Math.Min(1.0, t)));
		}

		/// <summary>
		/// Gets the distance from a point to the nearest point of the segment.
		/// </summary>
		internal double Distance(Point2D p)
		{
			return p.Distance(NearestPoint(p));
		}
	}
}
