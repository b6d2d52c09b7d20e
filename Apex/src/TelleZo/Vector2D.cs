using System;
using System.Drawing.Drawing2D;

namespace TelleZo
{
	/// <summary>
	/// An abstract quantified vector.
	/// </summary>
	public partial struct Vector2D
	{
		internal Point2D m_v;

		/// <summary>
		///   Indicates the zero vector.
		/// </summary>
		public static readonly Vector2D Zero;

		/// <summary>
		///   Initializes any Vector to a vector with the same component values as the given Point.
		/// </summary>
		/// <param name="p"> </param>
		public Vector2D(Point2D p)
		{
			m_v = p;
		}

		/// <summary>
		///   Reinterprets a Point as a Vector.
		/// </summary>
		public static explicit operator Vector2D(Point2D p)
		{
			return new Vector2D(p);
		}

		/// <summary>
		///   Gets the x-coordinate component.
		/// </summary>
		public double X
		{
			get { return m_v.X; }
		}

		/// <summary>
		///   Gets the y-coordinate component.
		/// </summary>

		public double Y
		{
			get { return m_v.Y; }
		}

		/// <summary>
		///   Indicates whether this Vector and another are equal. Equality is defined mathematically as all vector components being equal.
		/// </summary>
		/// <param name="v"> The Vector being compared for equality. </param>
		/// <returns>  Returns true if the vectors are equal.</returns>
		public bool Equals(Vector2D v)
		{
			return this.m_v.Equals(v.m_v);
		}

		public override bool Equals(object obj)
		{
			return (obj is Vector2D) && this.Equals((Vector2D) obj);
		}

		/// <summary>
		///   Indicates values are equal.
		/// </summary>
		public static bool operator ==(Vector2D v1, Vector2D v2)
		{
			return v1.Equals(v2);
		}

		/// <summary>
		///   Indicates values not equal.
		/// </summary>
		public static bool operator !=(Vector2D v1, Vector2D v2)
		{
			return !v1.Equals(v2);
		}

		/// <summary>
		///   Returns the hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return m_v.GetHashCode() ^ 0x5a5a5a5a;
		}

		/// <summary>
		///   Converts this instance to a human readable string.
		/// </summary>
		public override string ToString()
		{
			return String.Format("<{0:G6}, {1:G6}>", m_v.X, m_v.Y);
		}

		/// <summary>
		///   Add two vectors together.
		/// </summary>
		public static Vector2D operator +(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.X + rhs.X, lhs.Y + rhs.Y);
		}

		/// <summary>
		///   Subtract two vectors.
		/// </summary>
		public static Vector2D operator -(Vector2D lhs, Vector2D rhs)
		{
			return new Vector2D(lhs.X - rhs.X, lhs.Y - rhs.Y);
		}

		/// <summary>
		///   Negate a vector.
		/// </summary>
		public static Vector2D operator -(Vector2D v)
		{
			return new Vector2D(-v.X, -v.Y);
		}

		/// <summary>
		///   Multiplication of Vector by scalar as "k * v".
		/// </summary>
		public static Vector2D operator *(double k, Vector2D v)
		{
			return new Vector2D(k * v.X, k * v.Y);
		}

		/// <summary>
		///   Multiplication of Vector by scalar as "v * k".
		/// </summary>
		public static Vector2D operator *(Vector2D v, double k)
		{
			return k * v;
		}

		/// <summary>
		///   Division of Vector by scalar as "v / k".
		/// </summary>
		public static Vector2D operator /(Vector2D v, double k)
		{
			return new Vector2D(v.X / k, v.Y / k);
		}

		/// <summary>
		///   Division of scalar by Vector as "k / v".
		/// </summary>
		public static Vector2D operator /(double k, Vector2D v)
		{
			return new Vector2D(k / v.X, k / v.Y);
		}

		/// <summary>
		///   The dot product.
		/// </summary>
		public static double operator *(Vector2D lhs, Vector2D rhs)
		{
			return lhs.X * rhs.X + lhs.Y * rhs.Y;
		}

		public Point2D ToPoint2D()
		{
			return m_v;
		}

		/// <summary>
		///   Indicates if this Vector is zero. Mathematically, zero is defined as all vector components 
		///   being equal to 0.
		/// </summary>
		public bool IsZero
		{
			get { return m_v.AtOrigin; }
		}

		/// <summary>
		///   Gets the magnitude of this vector.
		/// </summary>
		public double Length
		{
			get { return m_v.Rho; }
		}

		/// <summary>
		///   Gets the square of the magnitude of this vector.
		/// </summary>
		public double LengthSquared
		{
			get { return Point2D.Origin.DistanceSquared(m_v); }
		}

		/// <summary>
		///   Returns the angle from the positive x=axis, measured with positive 
		///   counterclockwise and negative clockwise.
		/// </summary>
		/// <returns></returns>
		public Angle Direction
		{
			get { return m_v.Theta; }
		}

		/// <summary>
		///   Unit vector Parallel to this Vector and has magnitude 1.0.
		/// </summary>
		public Vector2D Unit
		{
			get
			{
				if (IsZero)
					throw new Exception("Zero vector has no Unit vector");
				return this / Length;
			}
		}

		/// <summary>
		///   Cross product.
		/// </summary>
		public double CrossZ(Vector2D v)
		{
			Point2D thisV = m_v;
			Point2D thatV = v.m_v;

			return (thisV.X * thatV.Y) - (thisV.Y * thatV.X);
		}

		/// <summary>
		///   Returns the dot product of this vector and another vector.
		/// </summary>
		public double Dot(Vector2D v)
		{
			return this * v;
		}

		/// <summary>
		///   Rotate the vector by an Angle.
		/// </summary>
		public Vector2D Rotate(Angle a)
		{
			return new Vector2D(m_v.Rotate(a));
		}

		/// <summary>
		///   Scale the vector by the specified uniform scale factor.
		/// </summary>
		public Vector2D Scale(double s)
		{
			return Scale(s, s);
		}

		/// <summary>
		///   Scale the vector by the scale factors defined by the scaleX and scaley parameters.
		/// </summary>
		public Vector2D Scale(double scaleX, double scaleY)
		{
			return new Vector2D(m_v.Scale(scaleX, scaleY));
		}

		/// <summary>
		///   Scale a Vector by the scale factors defined by the vectorScale Vector.
		/// </summary>
		public Vector2D Scale(Vector2D vectorScale)
		{
			return new Vector2D(m_v.Scale(vectorScale));
		}

		/// <summary>
		///   Returns an Angle between between two Vectors.
		/// </summary>
		public Angle Angle(Vector2D v)
		{
			return TelleZo.Angle.InnerArc(Direction, v.Direction);
		}
	}
}
