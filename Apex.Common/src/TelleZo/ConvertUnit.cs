/*
 * Converts linear measurements among inches, feet and meters in float and double precision,
 * returning NaN when either unit is Undefined or unrecognised. The To method picks the target-unit
 * converter and passes the source unit through, so each conversion is a single multiply or divide.
 */
namespace TelleZo {
    public sealed class ConvertUnit {
        /// <summary>
        /// The private constructor keeps the class static-only; every member is a static
        /// conversion.
        /// </summary>
        private ConvertUnit() {}

        public static float ToInch(float Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                return Value;
            case LinearUnits.Feet:
                return Value * 12.0f;
            case LinearUnits.Meters:
                return Value * 39.37008f;
            // Undefined or any integer cast to LinearUnits outside the enum lands here, so callers
            // must check for NaN rather than expect zero.
            default:
                return float.NaN;
            }
        }

        public static float ToFeet(float Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                // Inches are divided by 12 rather than multiplied by a rounded reciprocal, so the
                // only rounding is in the division itself.
                return Value / 12.0f;
            case LinearUnits.Feet:
                return Value;
            case LinearUnits.Meters:
                return Value * 3.28084f;
            default:
                return float.NaN; 
            }
        }

        public static float ToMeter(float Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                return Value * 0.0254f;
            case LinearUnits.Feet:
                return Value * 0.3048f;
            case LinearUnits.Meters:
                return Value;
            default:
                return float.NaN; 
            }
        }

        public static double ToInch(double Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                return Value;
            case LinearUnits.Feet:
                return Value * 12.0;
            case LinearUnits.Meters:
                return Value * 39.370079040527344;
            default:
                return double.NaN;
            }
        }

        public static double ToFeet(double Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                return Value / 12.0;
            case LinearUnits.Feet:
                return Value;
            case LinearUnits.Meters:
                return Value * 3.2808399200439453;
            default:
                return double.NaN; 
            }
        }

        public static double ToMeter(double Value, LinearUnits Unit) {
            switch(Unit) {
            case LinearUnits.Inches:
                return Value * 0.02539999969303608;
            case LinearUnits.Feet:
                return Value * 0.30480000376701355;
            case LinearUnits.Meters:
                return Value;
            default:
                return double.NaN; 
            }
        }

        /// <summary>
        /// Example: To(Feet, 2, Meters) calls ToFeet(2, Meters), giving 2 × 3.28084 ≈ 6.56 feet; an
        /// Undefined target returns NaN before the source unit is looked at.
        /// </summary>
        public static double To(LinearUnits ToUnit, double Value, LinearUnits FromUnit) {
            switch(ToUnit) {
            case LinearUnits.Inches:
                return ToInch(Value, FromUnit);
            case LinearUnits.Feet:
                return ToFeet(Value, FromUnit);
            case LinearUnits.Meters:
                return ToMeter(Value, FromUnit);
            default:
                return double.NaN;
            }
        }

    }
    /*****************
     * Enumerations
     *****************/
    public enum AreaUnits : int { 
		/// <summary>
		/// Only square feet is defined besides Undefined, and nothing in ConvertUnit converts
		/// areas.
		/// </summary>
		Undefined = 0,
		SquareFeet = 1
	}

	public enum LinearUnits : int {
		/// <summary>
		/// Undefined is zero, so a default-initialised LinearUnits value converts to NaN in every
		/// method.
		/// </summary>
		Undefined = 0, 
		Feet = 1, 
		Inches = 2, 
        Meters = 3
	}
}
