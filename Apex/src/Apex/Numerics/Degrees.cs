/*
 * Wraps the Math trigonometry functions so they take and return degrees, first normalizing angles
 * into the range above -180 and up to 180. Cos and Sin return exact values at the quarter turns
 * and round other results to 14 decimals. Subtract gives the signed shortest difference between
 * two angles.
 */
using System;

namespace Apex.Numerics {
	/// <summary>
	/// Abstracts the trigonometry functions to use degrees instead of radians.
	/// </summary>
	public sealed class Degrees {
		private Degrees() { }

		private const int TrigRound = 14;

		public static double Cos(double a) {
			a = Normalize(a);
			if(a == 0.0) {
				return 1.0;
			} else if(a == 180.0) {
				return -1.0;
			} else if(a == 90.0 || a == -90.0) {
				return 0.0;
			}
			// Rounding hides tiny errors: Math.Cos of 60 degrees in radians gives
			// 0.5000000000000001, which becomes 0.5.
			return Math.Round(Math.Cos(Degrees.ToRadians(a)), TrigRound);
		}

		public static double Sin(double a) {
			a = Normalize(a);
			if(a == 0.0 || a == 180.0) {
				return 0.0;
			} else if(a == 90.0) {
				return 1.0;
			} else if(a == -90.0) {
				return -1.0;
			}
			return Math.Round(Math.Sin(Degrees.ToRadians(a)), TrigRound);
		}

		public static double Acos(double c) {
			return Radians.ToDegrees(Math.Acos(c));
		}

		public static double Atan(double t) {
			return Radians.ToDegrees(Math.Atan(t));
		}

		public static double Atan(double x, double y) {
			// Takes x first but passes y first to Math.Atan2.
			return Radians.ToDegrees(Math.Atan2(y, x));
		}

		public static bool IsNormalized(float a) {
			return a > -180.0f && a <= 180.0f;
		}

		public static bool IsNormalized(double a) {
			return a > -180.0 && a <= 180.0;
		}

		public static float Normalize(float a) {
			if(IsNormalized(a)) {
				return a;
			}
			// IEEERemainder rounds the quotient to even, so 540 gives 540 - 720 = -180, which the
			// next line maps to 180; 370 gives 10.
			a = (float)Math.IEEERemainder(a, 360.0);
			a = (a == -180.0f) ? 180.0f : a;
			return a;
		}

		public static double Normalize(double a) {
			if(IsNormalized(a)) {
				return a;
			}
			a = Math.IEEERemainder(a, 360.0);
			a = (a == -180.0) ? 180.0 : a;
			return a;
		}
		
		public static double Subtract(double a1, double a2) {
			a1 = Normalize(a1);
			a2 = Normalize(a2);
			double diff = a1 - a2;

			// Example: 170 minus -170 is 340, which is above 180, so -20 is returned; the reverse
			// order gives +20.
			if(a1 >= a2) {
				// Return shorter of inside and outside of circle
				return (diff <= 180.0) ? diff : (diff - 360.0);
			} else {
				return (diff >= -180.0) ? diff : (diff + 360.0);
			}
		}

		public static double ToRadians(double a) {
			return a * 0.017453292519943295;
		}
	}
}
