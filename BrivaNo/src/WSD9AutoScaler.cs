/*
 * Picks tick spacing for a chart axis from a value range and an axis length. Calculate reduces the
 * range to a power of ten times a mantissa and scales the axis length by that mantissa. It then
 * walks a table of step factors until the axis holds enough divisions. It derives the interval,
 * the first labelled value, minor-step values and a decimal count, all exposed as properties.
 */
using System;
using System.Collections.Generic;


namespace BrivaNo
{
    public class WSD9AutoScaler
    {
        /// <summary>
        /// The search stops once AxisLength divided by the scaled step count reaches this value.
        /// </summary>
        public const double DBLimit = 5;
        /// <summary>
        /// Caps the search so it breaks by index 5, which means the last table entry, 0.01, is
        /// never chosen.
        /// </summary>
        public const int IndexLimit = 5;
        /// <summary>
        /// Does not call Calculate, so AxisLength stays 0 and the table stays null until Calculate
        /// or CreateTable runs.
        /// </summary>
        public WSD9AutoScaler()
        {
            MinimumValue = 0;
            MaximumValue = 0;
        }
        public WSD9AutoScaler(double minimumValue, double maximumValue, double axisLength)
        {
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
            AxisLength = axisLength;
            Calculate();
        }

        public void CreateTable()
        {
            // Builds the table only once; later calls keep the existing list.
            if (Table == null)
            {
                Table = new List<double>();
                Table.Add(1);
                Table.Add(0.5);
                Table.Add(0.2);
                Table.Add(0.1);
                Table.Add(0.05);
                Table.Add(0.02);
                Table.Add(0.010);
            }
        }
        public void Calculate()
        {
            CreateTable();

            // Both bounds at zero fall back to the range 0 to 1.
            if (MinimumValue == 0 && MaximumValue == 0)
            {
                MinimumValue = 0;
                MaximumValue = 1;
            }
            else if (MinimumValue == MaximumValue)
            {
                // Equal non-zero bounds: minimum is set 10% of |maximum| below maximum so the
                // difference is positive.
                MinimumValue = MaximumValue - 0.1 * Math.Abs(MaximumValue);
                MaximumValue = 1.0 * MaximumValue;
            }

            DifferenceValue = MaximumValue - MinimumValue;
            Log10Difference = Math.Log10(DifferenceValue);
            // The mantissa lies in [1, 10); a range of 37 gives a mantissa of 3.7 and an exponent
            // of 1.
            Mantissa = Math.Pow(10, Log10Difference - Math.Floor(Log10Difference)); //小数部分
            Exponent = Math.Floor(Log10Difference); //指数部分
            High = Math.Floor(AxisLength / Mantissa);

            int i = 0;
            // Example with range 0 to 37 and AxisLength 10: High is 2, and i = 0 gives 10 / 2 = 5
            // divisions, so the loop stops with Interval 10.
            for (; i <= Table.Count; i++)
            {
                hh = Table[i] * High;
                MajorDivision = AxisLength / hh;
                if (MajorDivision >= DBLimit || (i + 1) > IndexLimit)
                    break;
            }

            sp = Math.Floor(hh);
            Interval = Math.Pow(10, Exponent) * Table[i];
            MajorDivision = Math.Floor(MajorDivision) + 1;
            tf = Math.Floor((MaximumValue - MinimumValue) / Interval * sp);
            Xo = Interval;
            // FirstValue is the smallest multiple of Interval at or above MinimumValue.
            double nn = Math.Ceiling(MinimumValue / Xo);
            FirstValue = Xo * nn;
            Dv = Xo / sp;
            // dd counts minor steps of size Dv from MinimumValue up to FirstValue.
            dd = (FirstValue - MinimumValue) / Dv;
            // Decimals is the absolute value of the floor of log10(Interval), so intervals of 10
            // and 0.1 both give 1.
            Decimals = Math.Abs(Math.Floor(Math.Log(Math.Abs(Interval)) / Math.Log(10)));

        }

        public double MaximumValue { get; set; }
        public double MinimumValue { get; set; }
        public double AxisLength { get; private set; }
        public double DifferenceValue { get; private set; }
        public double Log10Difference { get; private set; }
        public double Mantissa { get; private set; }
        public double Exponent { get; private set; }
        public List<double> Table { get; private set; }
        public double High { get; private set; }
        public double hh { get; private set; }
        public double MajorDivision { get; private set; }
        public double sp { get; private set; }
        public double Interval { get; private set; }
        public double tf { get; private set; }
        public double Xo { get; private set; }
        public double FirstValue { get; private set; }
        public double Dv { get; private set; }
        public double dd { get; private set; }
        public double Decimals { get; private set; }
    }
}
