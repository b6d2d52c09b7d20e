using System;
using System.Collections;
using TelleZo.Intersection;

namespace TelleZo
{
	/// <summary>
	/// A chain of line segments; the outline of a room when its end meets its start.
	/// </summary>
	[Serializable]
	public class PolyLine : Geometry, ILine
	{
		private readonly ArrayList m_Segments = new ArrayList();

		public PolyLine()
		{
		}

		#region Segment List

		public int Count
		{
			get { return m_Segments.Count; }
		}

		public ILine this[int index]
		{
			get { return (ILine) m_Segments[index]; }
		}

		public ICollection Segments
		{
			get { return m_Segments; }
		}

		public void Add(ILine line)
		{
			m_Segments.Add(line);
			OnAddedSubGeometry(line);
		}

		public void Remove(ILine line)
		{
			if (m_Segments.Contains(line))
			{
				m_Segments.Remove(line);
				OnRemovedSubGeometry(line);
			}
		}

		public bool Contains(ILine line)
		{
			return m_Segments.Contains(line);
		}

		public int IndexOf(ILine line)
		{
			return m_Segments.IndexOf(line);
		}

		#endregion

		#region ILine Members

		/// <summary>
		/// Gets whether the last segment ends at the position where the first one starts.
		/// </summary>
		public bool IsClosed
		{
			get { return Count != 0 && V1.Position == V2.Position; }
		}

		public IVertex V1
		{
			get { return (Count == 0) ? null : this[0].V1; }
			set { this[0].V1 = value; }
		}

		public IVertex V2
		{
			get { return (Count == 0) ? null : this[Count - 1].V2; }
			set { this[Count - 1].V2 = value; }
		}

		/// <summary>
		/// Gets the sum of the segment lengths (the perimeter of a closed outline).
		/// </summary>
		public double Length
		{
			get
			{
				double length = 0.0;
				foreach (ILine segment in m_Segments)
					length += segment.Length;
				return length;
			}
		}

		public Point2D Interpolate(double u)
		{
			double distance = u * Length;
			foreach (ILine segment in m_Segments)
			{
				double length = segment.Length;
				if (distance <= length)
					return (length == 0.0) ? segment.V1.Position : segment.Interpolate(distance / length);
				distance -= length;
			}
			return V2.Position;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Segments.GetEnumerator();
		}

		#endregion

		#region Geometry Overrides

		/// <summary>
		/// Gets the enclosed area of a closed outline, arc bulges included; zero when open.
		/// </summary>
		public override double Area
		{
			get { return Math.Abs(SignedArea); }
		}

		/// <summary>
		/// Gets 1 for a counter-clockwise closed outline, -1 for a clockwise one, else 0.
		/// </summary>
		public int WindingSign
		{
			get { return Math.Sign(SignedArea); }
		}

		/// <summary>
		/// Gets whether the segments meet only where neighbours join (zero-length segments are ignored).
		/// </summary>
		public override bool IsSimple
		{
			get
			{
				ArrayList segments = new ArrayList();
				foreach (ILine segment in m_Segments)
				{
					if (segment is LineSegment && segment.Length != 0.0)
						segments.Add(segment);
				}

				int n = segments.Count;
				for (int i = 0; i < n; i++)
				{
					for (int j = i + 1; j < n; j++)
					{
						double t0, t1;
						int type = LineIntersection.FindIntersection((LineSegment) segments[i], (LineSegment) segments[j], out t0, out t1);
						bool adjacent = (j == i + 1) || (i == 0 && j == n - 1 && IsClosed);
						if (type == 2 || (type == 1 && !adjacent))
							return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the unique vertices; neighbouring segments share theirs.
		/// </summary>
		public override IVertexCollection VertexSet
		{
			get
			{
				VertexSet vertices = new VertexSet();
				foreach (ILine segment in m_Segments)
					vertices.AddRange(segment.VertexSet);
				return vertices;
			}
		}

		protected override ICollection SubGeometry
		{
			get { return m_Segments; }
		}

		#endregion

		/// <summary>
		/// Shoelace area of the outline plus the circular segment of each arc, positive when
		/// counter-clockwise; a positive bulge turns counter-clockwise and bulges to the right.
		/// </summary>
		private double SignedArea
		{
			get
			{
				if (!IsClosed)
					return 0.0;

				double area = 0.0;
				foreach (ILine segment in m_Segments)
				{
					Point2D p = segment.V1.Position;
					Point2D q = segment.V2.Position;
					area += p.X * q.Y - q.X * p.Y;

					ArcSegment arc = segment as ArcSegment;
					if (arc != null && arc.Bulge != 0.0)
					{
						double theta = Apex.Numerics.Degrees.ToRadians(arc.CentralAngle);
						double r = arc.Radius;
						area += Math.Sign(arc.Bulge) * r * r * (theta - Math.Sin(theta));
					}
				}
				return area * 0.5;
			}
		}
	}
}
