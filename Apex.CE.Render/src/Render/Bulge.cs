/*
 * Converts between an arc's sweep angle and its bulge value through the tangent of a quarter of
 * the angle; the radian forms pass through the degree forms.
 */
using System;

using Apex.Numerics;

namespace Apex.Render {
    /// <summary>
    /// Converts between arc bulge values and angles.
    /// </summary>
    public class Bulge {
        public static double FromDegrees(double degrees) {
            return Math.Tan(Degrees.ToRadians(degrees / 4));
        }

        public static double FromRadians(double radians) {
            return FromDegrees(Radians.ToDegrees(radians));
        }

        public static double ToDegrees(double bulge) {
            // The bulge's sign is dropped, so both arc directions give the same angle.
            return 4 * Degrees.Atan(Math.Abs(bulge));
        }

        public static double ToRadians(double bulge) {
            return Degrees.ToRadians(Bulge.ToDegrees(bulge));
        }
    }
}
