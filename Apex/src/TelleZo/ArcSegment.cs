/*
 * Models a circular arc over the two inherited vertices. Its curve is set by a bulge equal to the
 * tangent of a quarter of the swept angle, so zero is straight and one is a semicircle. Length,
 * radius, centre and central angle are all recomputed from the bulge and the chord on each read.
 * Interpolate uses Center and CentralAngle to rotate the first vertex about the centre. Setting a
 * bulge through a constructor or the property runs Validate.
 */
#region Using directives

using System;

#endregion

namespace TelleZo
{
	[Serializable]
	public class ArcSegment :
		LineSegment
	{
		#region Fields

		private double m_Bulge;

		#endregion

		#region Constructors

		public ArcSegment()
			: base() {}

		public ArcSegment(IVertex v1, IVertex v2)
			: base(v1, v2) {}

		public ArcSegment(double x1, double y1, double x2, double y2)
			: this(new Vertex(x1, y1), new Vertex(x2, y2))
		{}

		public ArcSegment(IVertex v1, IVertex v2, double bulge)
			: base(v1, v2)
		{
			m_Bulge = bulge;
			Validate();
		}

		/// <summary>
		/// A 180 degree sweep gives tan(45°) = 1.
		/// </summary>
		public ArcSegment(IVertex v1, IVertex v2, Angle sweepAngle)
			: this(v1, v2, Angle.Tan(sweepAngle * 0.25)) {}

		public ArcSegment(Point2D center, double radius, Angle startAngle, Angle endAngle)
			: this(new Vertex(center.Translate(new Vector2D(radius, startAngle))),
				   new Vertex(center.Translate(new Vector2D(radius, endAngle))),
				   endAngle - startAngle) {}

		#endregion

		#region Properties

		public override double Length
		{
			get
			{
				double chordLength = base.Length;

				if (m_Bulge == 0)
					return chordLength;

				// This is half the central angle, so a bulge of 1 gives π/2 and a length of π/2
				// times the chord.
				double subtendedAngle = Math.Atan(Math.Abs(m_Bulge)) * 2.0;

				return subtendedAngle / Math.Sin(subtendedAngle) * chordLength;
			}
		}

		#endregion

		public override Point2D Interpolate(double u)
		{
			if (Math.Abs(Bulge) < float.Epsilon)
				return base.Interpolate(u);

			Vector2D radius = new Vector2D(Center, V1.Position);

			// A positive bulge turns counter-clockwise from V1 (as Center and Splitter take it), so
			// u is negated only for a negative bulge.
			if (Bulge < 0.0)
				u *= -1.0;

			radius = radius.Rotate(Angle.Deg(CentralAngle * u));

			return Center.Translate(radius);
		}

		#region Properties

		public double Bulge
		{
			get { return m_Bulge; }
			set
			{
				if (double.IsNaN(value) || double.IsInfinity(value))
					throw new NotFiniteNumberException();

				if (value != m_Bulge)
				{
					double formerValue = m_Bulge;
					m_Bulge = value;

					// If Validate throws, the former bulge is restored, so OnChanged runs only for
					// accepted values.
					try
					{
						Validate();
					}
					catch
					{
						m_Bulge = formerValue;
						throw;
					}

					OnChanged();
				}
			}
		}

		public double CentralAngle
		{
			get { return 4.0 * Apex.Numerics.Degrees.Atan(Math.Abs(m_Bulge)); }
		}

		public double Radius
		{
			get
			{
				return m_V1.Position.Distance(m_V2.Position) / (2.0 * Math.Sin(2.0 * Math.Atan(Math.Abs(m_Bulge))));
			}
		}

		public Point2D Center
		{
			get
			{
				Vector2D sep = new Vector2D(m_V1.Position, m_V2.Position);
				Point2D pCenter = Chord.Interpolate(0.5);

				// For a bulge of 1, tan(2·atan 1) is tan 90°, so the chord midpoint is returned
				// directly.
				if (m_Bulge == 1.0)
					return pCenter;

				double d = sep.Length * 0.5 / Math.Tan(2.0 * Math.Atan(m_Bulge));

				if (d == 0.0)
					return pCenter;

				// A zero bulge makes the tangent zero and d infinite, so a straight segment has no
				// centre.
				if (double.IsInfinity(d))
					throw new NotFiniteNumberException("Center of arc's defining circle is infintely distant.");

				sep = (sep.Rotate(Angle.Right).Unit) * d;

				return pCenter.Translate(sep);
			}
		}

		public LineSegment Chord
		{
			get { return new LineSegment(V1, V2); }
		}

		#endregion
		#region Methods

		protected void Validate()
		{
			if (double.IsInfinity(Length))
				throw new NotFiniteNumberException("Arc length is infinite.");
		}

		#endregion
	}
}
