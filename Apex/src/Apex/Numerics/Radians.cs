/*
 * Converts radians to degrees and holds a shared double-precision constant for numeric code.
 */
namespace Apex.Numerics {
	public sealed class Radians {
		private Radians() { }

		public static double ToDegrees(double a) {
			return a * 57.29577951308232;
		}
	}

	public sealed class Constants {
		private Constants() { }

		public const double Epsilon1d = 2.220446049250313E-16;
	}
}
