/*
 * Stores an angle as raw degrees and never normalizes it on construction. Factory methods turn
 * degrees, degrees-minutes-seconds, radians or a rise/run slope into that value. Arc and Normalize
 * map it into [0,360) or (-180,180] on demand, and the conversions, classifiers and InnerArc build
 * on them. Arithmetic and comparison operators act on the unnormalized degrees, so 350° compares
 * greater than 10°.
 */
using System;

namespace TelleZo
{
	/// <summary>
	/// Represents an angle, stored internally as degrees.
	/// </summary>
	public struct Angle
	{
		public const int CounterClockwise = 1;

		public const int Clockwise = -1;

		const double RadToDeg = 180.0 / Math.PI;

		const double DegToRad =  Math.PI / 180.0;
		
		readonly double degrees;

		public static readonly Angle Zero = Deg(0);

		public static readonly Angle Full = Deg(360);

		public static readonly Angle Straight = Deg(180);

		public static readonly Angle Right = Deg(90);

		public static readonly Angle NaN = new Angle(Double.NaN);

		public static readonly Angle PositiveInfinity = new Angle(Double.PositiveInfinity);

		public static readonly Angle NegativeInfinity = new Angle(Double.NegativeInfinity);

		private Angle(double deg) =>
			this.degrees = deg;

		public static Angle Deg(double degrees) =>
			new Angle(degrees);

		/// <summary>
		/// Minutes and seconds take the sign of the degrees, so (-10, 30, 0) gives -10.5, not -9.5.
		/// </summary>
		public static Angle Deg(int degrees, int minutes, int seconds)
		{
			if (degrees >= 0)
				return Deg(degrees + (minutes + seconds / 60d) / 60d);
			else
				return Deg(degrees - (minutes + seconds / 60d) / 60d);
		}

		public static Angle Rad(double radians) =>
			new Angle(radians * RadToDeg);

		/// <summary>
		/// Atan2 yields [-π, π]; -π occurs only for a negative run with a negative-zero rise and is
		/// mapped to Straight, so results always lie in (-180,180].
		/// </summary>
		public static Angle RiseRun(double rise, double run)
		{
			double rad = Math.Atan2(rise, run);
			if (rad != -Math.PI)
				return Rad(rad);
			else
				return Straight;
		}

		public static Angle Atan(double d) =>
			Rad(Math.Atan(d));

		/// <summary>
		/// Maps to [0,360). IEEERemainder returns [-180,180], so negatives get 360 added: 450 → 90,
		/// -90 → 270, 540 → -180 → 180.
		/// </summary>
		public static Angle Arc(Angle a)
		{
			if (a.degrees >= 0 && a.degrees < 360)
				return a;
			double deg = Math.IEEERemainder(a.degrees, 360);
			if (deg < 0) deg += 360;
			return new Angle(deg);
		}

		/// <summary>
		/// Maps to (-180,180]. IEEERemainder can return exactly -180 (540/360 = 1.5 rounds to 2,
		/// giving -180), which is flipped to 180; 270 becomes -90.
		/// </summary>
		public static Angle Normalize(Angle a)
		{
			if (a.degrees > -180 && a.degrees <= 180)
				return a;
			double deg = Math.IEEERemainder(a.degrees, 360);
			if (deg == -180) deg = 180;
			return new Angle(deg);
		}

		public static double ToDeg(Angle a) =>
			a.degrees;

		public static double ToRad(Angle a) =>
			a.degrees * DegToRad;

		public static double ToArcDeg(Angle a) =>
			Arc(a).degrees;

		/// <summary>
		/// Degrees and minutes are floored and seconds rounded, so rounding can give 60 seconds and
		/// needs carrying. Example: 10.99999° gives 10°, 59', 59.964" → 60", then carried to
		/// 11°0'0".
		/// </summary>
		public static void ToArcDeg(Angle a, out int degrees, out int minutes, out int seconds)
		{
			double deg = Arc(a).degrees;
			double d = Math.Floor(deg);
			deg = 60d * (deg - d);
			double m = Math.Floor(deg);
			deg = 60d * (deg - m);
			double s = Math.Round(deg);
			
			degrees = (int)d;
			minutes = (int)m;
			seconds = (int)s;

			// Special case for bad rounding:
			if (seconds == 60)
			{
				seconds = 0;
				minutes++;
			}
			if (minutes == 60)
			{
				minutes = 0;
				degrees++;
			}
			// A carry from 359°59'59.6" would reach 360, which wraps to 0 to stay in the [0,360)
			// range.
			if (degrees == 360)
				degrees = 0;
		}

		/// <summary>
		/// The classifiers use the absolute raw degrees without normalizing: -30 is acute, 350 and
		/// 400 are reflex, and exactly 90 or 180 satisfy none of them.
		/// </summary>
		public bool IsAcute =>
			Abs(this) < Right;

		public bool IsObtuse
		{
			get
			{
				Angle abs = Abs(this);
				return abs > Right && abs < Straight;
			}
		}

		public bool IsReflex =>
			Abs(this) > Straight;

		public override string ToString() =>
			degrees.ToString();

		public override bool Equals(object obj)
		{
			if (!(obj is Angle)) return false;
			return this == (Angle)obj;
		}

		public override int GetHashCode() =>
			degrees.GetHashCode() ^ 933692982;

		/// <summary>
		/// Infinite angles never compare equal, not even to themselves. NaN is also never equal,
		/// because the != test is true for NaN.
		/// </summary>
		public static bool operator ==(Angle lhs, Angle rhs)
		{
			if (lhs.degrees != rhs.degrees) return false;
			return !Double.IsInfinity(lhs.degrees);
		}

		public static bool operator !=(Angle lhs, Angle rhs)
		{
			return !(lhs == rhs);
		}

		public static Angle operator -(Angle a) =>
			new Angle(-a.degrees);

		public static Angle operator +(Angle lhs, Angle rhs) =>
			new Angle(lhs.degrees + rhs.degrees);

		public static Angle operator -(Angle lhs, Angle rhs) =>
			new Angle(lhs.degrees - rhs.degrees);

		public static Angle operator *(double s, Angle a) =>
			new Angle(s * a.degrees);

		public static Angle operator *(Angle a, double s) =>
			new Angle(s * a.degrees);

		public static Angle operator /(Angle a, double s) =>
			new Angle(a.degrees / s);

		public static bool operator <(Angle lhs, Angle rhs) =>
			lhs.degrees < rhs.degrees;

		public static bool operator >(Angle lhs, Angle rhs) =>
			lhs.degrees > rhs.degrees;

		public static bool operator <=(Angle lhs, Angle rhs) =>
			lhs.degrees <= rhs.degrees;

		public static bool operator >=(Angle lhs, Angle rhs) =>
			lhs.degrees >= rhs.degrees;

		public static Angle Abs(Angle a) =>
			new Angle(Math.Abs(a.degrees));

		public static int Sign(Angle a) =>
			Math.Sign(a.degrees);

		/// <summary>
		/// Gives the smaller gap between two directions, in [0,180]: 350 and 10 differ by 340,
		/// which normalizes to -20 and returns 20.
		/// </summary>
		public static Angle InnerArc(Angle a, Angle b) =>
			Abs(Normalize(a - b));

		/// <summary>
		/// Each call converts degrees to radians first, so Math.Sin sees the unnormalized value.
		/// </summary>
		public static double Sin(Angle a) =>
			Math.Sin(a.degrees * DegToRad);

		public static double Cos(Angle a) =>
			Math.Cos(a.degrees * DegToRad);

		public static double Tan(Angle a) =>
			Math.Tan(a.degrees * DegToRad);

		public static bool IsNaN(Angle a) =>
			Double.IsNaN(a.degrees);

		public static bool IsPositiveInfinity(Angle a) =>
			Double.IsPositiveInfinity(a.degrees);

		public static bool IsNegativeInfinity(Angle a) =>
			Double.IsNegativeInfinity(a.degrees);

		public static bool IsInfinity(Angle a) =>
			Double.IsInfinity(a.degrees);
	}
}
