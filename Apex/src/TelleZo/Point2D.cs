using System;

namespace TelleZo
{
	/// <summary>
	/// Represents a 2-d cartesian coordinate that is treated as an immutable object.
	/// <remarks>
	/// <seealso cref="Vector2D"/>
	/// </remarks>
	/// </summary>
	public struct Point2D
	{
		internal readonly double m_X; // X-coordinate.
		internal readonly double m_Y; // Y-coordinate.

		/// <summary>
		/// Indicates a 2-d cartesian coordinate.
		/// </summary>
		public static readonly Point2D Origin = new Point2D(0.0, 0.0);

		/// <summary>
		/// Initializes a new instance of a 2-d cartesian coordinate.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public Point2D(double x, double y)
		{
			m_X = x;
			m_Y = y;
		}

		/// <summary>
		/// Initializes a new instance of a 2-d cartesian coordinate.
		/// </summary>
		/// <param name="rho"></param>
		/// <param name="theta"></param>
		public Point2D(double rho, Angle theta)
		{
			m_X = rho * Angle.Cos(theta);
			m_Y = rho * Angle.Sin(theta);
		}

		/// <summary>
		/// Initializes a new instance of a 2-d cartesian coordinate.
		/// </summary>
		/// <param name="v"></param>
		public Point2D(Vector2D v)
		{
			m_X = v.m_v.m_X;
			m_Y = v.m_v.m_Y;
		}

		#region Indexing/Conversion/Properties
		/// <summary>
		/// Gets the x-coordinate.
		/// </summary>
		public double X
		{
			get { return m_X; }
		}

		/// <summary>
		/// Gets the y-coordinate.
		/// </summary>
		public double Y
		{
			get { return m_Y; }
		}

		/// <summary>
		/// Converts this cartesian coordinate to a radial coordinate.
		/// </summary>
		public double Rho
		{
			get { return Math.Sqrt(m_X * m_X + m_Y * m_Y); }
		}

		/// <summary>
		/// Converts this cartesian coordinate to a radial coordinate.
		/// </summary>
		public Angle Theta
		{
			get { return Angle.RiseRun(m_Y, m_X); }
		}

		/// <summary>
		/// Indicates if this coordinate is Origin,</summary>
		public bool AtOrigin
		{
			get { return m_X == 0.0 && m_Y == 0.0; }
		}
		#endregion

		#region Metrics
		/// <summary>
		/// Returns the Direction from this to another coordinates.
		/// <remarks>
		/// Equivalently returns the angle that the vector (p - q) makes
		/// with the x-axis (East), measured in the standard math sense
		/// of positive = counterclockwise, negative = clockwise.
		/// </remarks>
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public Angle Direction(Point2D p)
		{
			return new Vector2D(this, p).Direction;
		}

		/// <summary>
		/// Returns the distance in X between this and another coordinate.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public double DistanceX(Point2D p)
		{
			return Math.Abs(m_X - p.m_X);
		}

		/// <summary>
		/// Returns the distance in Y between this and another coordinate.
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public double DistanceY(Point2D p)
		{
			return Math.Abs(m_Y - p.m_Y);
		}

		/// <summary>
		/// Returns the square of the distance this coordinate is from another coordinate.
		/// </summary>
		/// <param name="q"></param>
		/// <returns></returns>
		public double DistanceSquared(Point2D q)
		{
			if (this.Equals(q))
				return 0.0;
			double dX = m_X - q.m_X;
			double dY = m_Y - q.m_Y;
			return (dX * dX) + (dY * dY);
		}

		/// <summary>
		/// Returns the distance this coordinate is from another coordinate.
		/// </summary>
		/// <param name="q"></param>
		/// <returns></returns>
		public double Distance(Point2D q)
		{
			if (this.Equals(q))
				return 0.0;
			return Math.Sqrt(this.DistanceSquared(q));
		}

		/// <summary>
		/// Liniearly interpolates between this point and point q the point at parameter t.
		/// 
		/// By convention for t=0, this point is return and for t=1 point q is returned.
		/// </summary>
		/// <param name="q"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		public Point2D Interpolate(Point2D q, double t)
		{
			return new Point2D((1.0 - t) * m_X + t * q.m_X, (1.0 - t) * m_Y + t * q.m_Y);
		}

		/// <summary>
		/// Interpolates the x-coordinate for a given y-value by interpolating between
		/// this coordinate and another coordinate.
		/// </summary>
		/// <param name="q"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public Point2D InterpolateX(Point2D q, double y)
		{
			double t = (y - m_Y) / (q.m_Y - m_Y);
			return new Point2D((1.0 - t) * m_X + t * q.m_X, y);
		}

		/// <summary>
		/// Interpolates the y-coordinate for a given x-value by interpolating between
		/// this coordinate and another coordinate.
		/// </summary>
		/// <param name="q"></param>
		/// <param name="x"></param>
		/// <returns></returns>
		public Point2D InterpolateY(Point2D q, double x)
		{
			double t = (x - m_X) / (q.m_X - m_X);
			return new Point2D(x, (1.0 - t) * m_Y + t * q.m_Y);
		}


		#endregion

		#region Affine
		public static Point2D operator +(Point2D p, Vector2D v)
		{
			return p.Translate(v);
		}

		public static Point2D operator -(Point2D p, Vector2D v)
		{
			return new Point2D(p.X - v.X, p.Y - v.Y);
		}

		public static Vector2D operator -(Point2D p2, Point2D p1)
		{
			return new Vector2D(p1, p2);
		}

		public Point2D Scale(double s)
		{
			return Scale(s, s);
		}

		public Point2D Scale(double scaleX, double scaleY)
		{
			return new Point2D(scaleX * m_X, scaleY * m_Y);
		}

		public Point2D Scale(Vector2D v)
		{
			return Scale(v.X, v.Y);
		}

		public static Point2D operator *(double s, Point2D p)
		{
			return p.Scale(s);
		}

		public static Point2D operator *(Point2D p, double s)
		{
			return p.Scale(s);
		}
		#endregion

		#region Equality
		public static bool operator ==(Point2D p1, Point2D p2)
		{
			return p1.Equals(p2);
		}

		public static bool operator !=(Point2D p1, Point2D p2)
		{
			return !p1.Equals(p2);
		}

		public bool Equals(Point2D p)
		{
			return this.m_X == p.m_X && this.m_Y == p.m_Y;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Point2D))
				return false;
			
			return this.Equals((Point2D) obj);
		}

		public override int GetHashCode()
		{
			int yHashCode = m_Y.GetHashCode();
			return (m_X.GetHashCode() ^ ((yHashCode << 16) ^ (yHashCode >> 16)));
		}

		public override string ToString()
		{
			return String.Format("({0}, {1})", m_X, m_Y);
		}
		#endregion

		#region Transform
		public Point2D Translate(Vector2D v)
		{
			return Translate(v.X, v.Y);
		}

		public Point2D Translate(double dx, double dy)
		{
			return new Point2D(m_X + dx, m_Y + dy);
		}

		public Point2D TranslatePolar(double rho, Angle theta)
		{
			return this.Translate(new Vector2D(rho, theta));
		}

		public Point2D Rotate(Angle a)
		{
			a = Angle.Normalize(a);

			if (a == Angle.Zero)
				return this;

			if (a == Angle.Right)
				return new Point2D(-m_Y, m_X);

			if (a == -Angle.Right)
				return new Point2D(m_Y, -m_X);

			if (a == Angle.Straight)
				return new Point2D(-m_X, -m_Y);

			double cos = Angle.Cos(a);
			double sin = Angle.Sin(a);

			return new Point2D(m_X*cos - m_Y*sin, m_X*sin + m_Y*cos);
		}
		#endregion
	}
}
