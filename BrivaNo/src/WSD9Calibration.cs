/*
 * Converts masses between kilograms and scale units with one factor per unit: 1000 for grams,
 * 2.2046 for pounds and 1 for anything else, including UnitUnknown. ConvertToKilogram divides by
 * the factor and ConvertToUnit multiplies by it, so each undoes the other; 2204.6 lb gives 1000 kg
 * and back.
 */
using System;

namespace BrivaNo
{
    public static class WSD9Calibration
    {
        #region calibration constants

        /// <summary>
        /// The F suffix makes these literals floats that are widened to double; 1000 and 1 are
        /// exact in either type.
        /// </summary>
        public const double massUnitSlopeGram = 1000.0F;
        public const double massUnitSlopeKilogram = 1.0F;
        public const double massUnitSlopePound = 2.2046;

        #endregion

        #region cal calculations

        public static double ConvertToKilogram(double mass, ScaleUnitEnum unit)
        {
            Double slope = 0;
            switch (unit)
            {
                case ScaleUnitEnum.UnitGr:
                    slope = massUnitSlopeGram;
                    break;

                case ScaleUnitEnum.UnitLb:
                    slope = massUnitSlopePound;
                    break;

                case ScaleUnitEnum.UnitUnknown:
                default:
                    slope = massUnitSlopeKilogram;
                    break;
            }
            return mass / (slope);
        }

        public static double ConvertToUnit(double mass, ScaleUnitEnum unit)
        {
            Double slope = 0;
            switch (unit)
            {
                case ScaleUnitEnum.UnitGr:
                    slope = massUnitSlopeGram;
                    break;

                case ScaleUnitEnum.UnitLb:
                    slope = massUnitSlopePound;
                    break;

                case ScaleUnitEnum.UnitUnknown:
                default:
                    slope = massUnitSlopeKilogram;
                    break;
            }
            return mass * slope;
        }
        
        #endregion

    }
}
