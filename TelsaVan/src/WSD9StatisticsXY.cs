/*
 * Pairs two sample series and fits a least-squares line y = Slope·x + Offset, with a correlation
 * coefficient. Values are added in pairs. Finish must run after the last Add, because it finishes
 * both series and then derives SumXY, Slope, Offset and Correlation in that order, each using the
 * ones before it.
 */
using System;
using System.Linq;

namespace TelsaVan
{
    public class WSD9StatisticsXY
    {
        public WSD9StatisticsXY()
        {
            StatisticsX = new WSD9Statistics();
            StatisticsY = new WSD9Statistics();
        }

        public double Add(double valueX, double valueY)
        {
            StatisticsX.Add(valueX);
            StatisticsY.Add(valueY);

            return StatisticsX.Sample;
        }

        public void Finish()
        {
            StatisticsX.Finish();
            StatisticsY.Finish();
            SumXY = CalculateSumXY();
            Slope = CalculateSlope();
            Offset = CalculateOffset();
            Correlation = CalculateCorrelation();
        }

        private double CalculateSumXY()
        {
            double value = 0.0;
            double x = 0.0;
            double y = 0.0;

            // Pairs the last Sample values of each list; the start is above 0 only after Clear,
            // which resets the count but keeps Samples.
            int startX = StatisticsX.Samples.Count() - (int)StatisticsX.Sample;
            int startY = StatisticsY.Samples.Count() - (int)StatisticsY.Sample;

            for (int i = 0; i < StatisticsX.Sample; i++)
            {
                x = StatisticsX.Samples[startX + i];
                y = StatisticsY.Samples[startY + i];
                value += (x * y);
            }

            return value;
        }

        private double CalculateSlope()
        {
            double result = 0.0;

            double offsetValue = StatisticsX.Sample;
            // For x 1, 2, 3 and y 2, 4, 6: SumXY 28, 28 - 6·12/3 = 4, 14 - 36/3 = 2, so Slope is 2
            // and Offset is (12 - 2·6)/3 = 0. A zero cross-product sum or a negative x spread
            // gives Slope 0.
            double cxySum = SumXY - StatisticsX.Sum * StatisticsY.Sum / offsetValue;
            double cxSquareSum = StatisticsX.SumValueSquare - StatisticsX.SumSquare / offsetValue;
            if (cxSquareSum < 0)
            {
                result = 0;
            }
            else if (Math.Abs(cxySum) > 0)
            {
                result = cxySum / cxSquareSum;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        private double CalculateOffset()
        {
            double offsetValue = StatisticsX.Sample;
            return (StatisticsY.Sum - Slope * StatisticsX.Sum) / offsetValue;
        }

        private double CalculateCorrelation()
        {
            double result = 0.0;
            // Scales the slope by the ratio of the standard deviations; for the example above,
            // 2·1/2 = 1. The result is 0 whenever Y has fewer than three samples, since its StdDev
            // is then 0.
            if (StatisticsY.StdDev != 0.0)
            {
                result = Slope * StatisticsX.StdDev / StatisticsY.StdDev;
            }
            return result;
        }

        public WSD9Statistics StatisticsX { get; set; }
        public WSD9Statistics StatisticsY { get; set; }
        public double Slope { get; set; }
        public double Offset { get; set; }
        public double Correlation { get; set; }
        public double SumXY { get; set; }
        public double SumXY2 { get; set; }
    }
}
