/*
 * Accumulates a series of numeric samples and computes their count, minimum, maximum, average,
 * range and sample standard deviation. Add keeps running sums and also stores every value in
 * Samples. Finish turns the sums into results, and Finish(int) recomputes them over only the most
 * recent samples. Clear resets the results and sums but keeps the Samples list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelsaVan
{
    public class WSD9Statistics
    {
        public WSD9Statistics()
        {
            Samples = new List<double>();
            Clear();
        }

        public void Clear()
        {
            Average = 0.0;
            Maximum = 0.0;
            Minimum = 0.0;
            Offset = 0.0;
            Range = 0.0;
            Sample = 0.0;
            Slope = 0.0;
            StdDev = 0.0;
            Sum = 0.0;
            SumSquare = 0.0;
            SumValueSquare = 0.0;
            Value = 0.0;
        }

        public void Add(double value)
        {
            Samples.Add(value);
            Value = value;
            // Sample holds the count as a double. The first value after Clear seeds Minimum and
            // Maximum, so the 0.0 left by Clear is never compared.
            if (Sample < 1.0)
            {
                Minimum = value;
                Maximum = value;
                Sample = 1.0;
            }
            else
            {
                Sample += 1.0;
                Minimum = Math.Min(Minimum, value);
                Maximum = Math.Max(Maximum, value);
            }
            Sum += value;
            SumValueSquare += value * value;
        }

        public void Finish()
        {
            // SumSquare is set from the current Sum, so calling Finish again without Clear keeps
            // StdDev consistent.
            SumSquare = Sum * Sum;
            Average = 0.0;
            if (Sample > 0.0)
            {
                Average = Sum / Sample;
            }
            Range = Maximum - Minimum;
            StdDev = 0.0;
            // At least three samples are needed; otherwise StdDev stays 0. With 1, 2, 3: Sum 6,
            // SumValueSquare 14, SumSquare 36, 14 - 36/3 = 2, 2/(3-1) = 1, so StdDev is 1, Average
            // 2 and Range 2. A negative difference also leaves StdDev at 0.
            if (Sample >= 3.0)
            {
                double value = SumValueSquare - (SumSquare / Sample);
                if (value >= 0.0)
                {
                    StdDev = Math.Sqrt(value / (Sample - 1.0));
                }
            }
        }

        /// <summary>
        /// With fewer stored samples than sampleCount, it falls back to Finish over everything and
        /// returns false. Otherwise it recomputes from the last sampleCount values; e.g. Samples 4,
        /// 1, 2, 3 with sampleCount 3 uses 1, 2, 3. A sampleCount of 0 yields all-zero results and
        /// true.
        /// </summary>
        public bool Finish(int sampleCount)
        {
            bool result = false;

            if (Samples.Count < sampleCount)
            {
                Finish();
                return result;
            }

            // use only last samples
            Clear();
            int start = Samples.Count - sampleCount;
            double value = 0;
            for (int i=start;i<Samples.Count;i++)
            {
                value = Samples[i];
                if (Sample < 1.0)
                {
                    Minimum = value;
                    Maximum = value;
                    Sample = 1.0;
                }
                else
                {
                    Sample += 1.0;
                    Minimum = Math.Min(Minimum, value);
                    Maximum = Math.Max(Maximum, value);
                }
                Sum += value;
                SumValueSquare += value * value;
            }

            SumSquare += Sum * Sum;
            Average = 0.0;
            if (Sample > 0.0)
            {
                Average = Sum / Sample;
            }
            Range = Maximum - Minimum;
            StdDev = 0.0;
            if (Sample >= 3.0)
            {
                double calc = SumValueSquare - (SumSquare / Sample);
                if (calc >= 0.0)
                {
                    StdDev = Math.Sqrt(calc / (Sample - 1.0));
                }
            }

            result = true;
            return result;
        }

        /// <summary>
        /// Returns 0 when no sample has been added.
        /// </summary>
        public double GetLastSampleValue()
        {
            double result = 0;
            if (Samples.Count > 0)
            {
                result = Samples[Samples.Count - 1];
            }
            return result;
        }

        public DateTime CreatedAt  { get; set; }
        public double Sample { get; set; }
        public double Average { get; set; }
        public double Value { get; set; }
        public double StdDev { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Range { get; set; }
        public double Slope { get; set; }
        public double Offset { get; set; }
        public double Sum { get; set; }
        public double SumSquare { get; set; }
        public double SumValueSquare { get; set; }
        public List<double> Samples { get; set; }
    }
}
