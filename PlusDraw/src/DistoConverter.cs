/*
 * Translates the unit mode reported with a Disto distance into a linear unit and a display
 * precision. Both public methods are static, keep no state and read only distance.Units, plus the
 * distance value in one case. GetDecimalPlaces calls HasMoreDecimals to widen the precision for
 * the decimal-feet meter-system mode.
 */
using System;
using TelleZo;
using Apex.Disto;
using Apex.Disto.DistoSDK;

namespace PlusDraw
{
    public class DistoConverter
    {
        public static LinearUnits GetLinearUnit(DistoDistance distance)
        {
            // Unmatched modes reach the final else and also yield Meters, so the result is always
            // assigned.
            LinearUnits linearUnit;
            //meter or data not initialized
            if (distance.Units == ResponseDataUnitsDimensionsLengths.MillimeterMode)
            {
                linearUnit = LinearUnits.Meters;
            }
            //different feet and inches units
            else if (distance.Units == ResponseDataUnitsDimensionsLengths.DecimalFeetMeterSystemMode ||
                (distance.Units == ResponseDataUnitsDimensionsLengths.FractionalFeetMeterSystemMode))
            {
                linearUnit = LinearUnits.Feet;
            } 
            //inches
            else if(distance.Units == ResponseDataUnitsDimensionsLengths.DecimalFeetFeetInchMode
                || distance.Units == ResponseDataUnitsDimensionsLengths.DecimalInchMode ||
                (distance.Units == ResponseDataUnitsDimensionsLengths.FeetFractionalInchMode)
                || (distance.Units == ResponseDataUnitsDimensionsLengths.FractionalInchMode))
            {
                linearUnit = LinearUnits.Inches;
            }
            else
            {
                linearUnit = LinearUnits.Meters;
            }


            return linearUnit;
        }

        /// <summary>
        /// Scales Value by 10^DecimalPlaces and reports whether the result sits farther than 0.0001
        /// from a whole number. For example, 1.234 at 2 places gives 123.4, which is off by 0.4, so
        /// the result is true, while 1.23 gives about 123.0, so the result is false. The tolerance
        /// absorbs floating-point error in the scaling.
        /// </summary>
        private static bool HasMoreDecimals(double Value , int DecimalPlaces)
        {
            double x = 0;

            //decimal precision
            x = Value * Math.Pow(10, DecimalPlaces);
            if (Math.Abs(Math.Round(x) - x) <= 0.0001)
            {
                return false;
            }
            return true;
        }

        public static int GetDecimalPlaces(DistoDistance distance)
        {
            //decimal precision
            int decimalPlaces = 0;

            switch (distance.Units) 
            {
                case ResponseDataUnitsDimensionsLengths.DecimalFeetMeterSystemMode:
                    decimalPlaces = 2;

                    // Only this mode adapts to the value: 1.234 gets a third place, while 1.23
                    // stays at 2. At most one place is added.
                    if (HasMoreDecimals(distance.Distance,decimalPlaces))
                    {
                        decimalPlaces++;
                    }
                    
                    break;
                case ResponseDataUnitsDimensionsLengths.MillimeterMode:
                    decimalPlaces = 2;
                    break;
                case ResponseDataUnitsDimensionsLengths.DecimalFeetFeetInchMode:
                    decimalPlaces = 1;
                    break;
                case ResponseDataUnitsDimensionsLengths.DecimalInchMode:
                    decimalPlaces = 1;
                    break;
                case ResponseDataUnitsDimensionsLengths.FractionalFeetMeterSystemMode:
                    decimalPlaces = 4;
                    break;
                case ResponseDataUnitsDimensionsLengths.FeetFractionalInchMode:
                    decimalPlaces = 2;
                    break;
                case ResponseDataUnitsDimensionsLengths.FractionalInchMode:
                    decimalPlaces =2;
                    break;
                // Unlisted modes get 2 places, the same as millimeter mode.
                default:
                    decimalPlaces = 2;
                    break;
            }

            return decimalPlaces;
        }
    }
}
