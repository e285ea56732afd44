/*
 * Static summary statistics over double arrays; each throws on an empty array, variance and
 * standard deviation through GetAverage.
 */
using System;

namespace QuadaLio
{
    public class Statistics
    {
        /// <summary>
        /// Holds no state; every member is static.
        /// </summary>
        public Statistics()
        {
        }

        public static double GetAverage(double[] data)
        {
            if (data.Length == 0)
                throw new System.Exception("Invalid data length");

            double sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += data[i];
            }
            return sum / data.Length;
        }

        /// <summary>
        /// Population variance: divides by n, not n − 1. For {1, 3}: mean 2, squared deviations 1
        /// and 1, result 2/2 = 1.
        /// </summary>
        public static double GetVariance(double[] data)
        {
            double var = 0;
            double average = Statistics.GetAverage(data);
            for (int i = 0; i < data.Length; i++)
            {
                var += Math.Pow(data[i] - average, 2);
            }
            return var / data.Length;
        }

        public static double GetStdDev(double[] data)
        {
            return Math.Sqrt(GetVariance(data));
        }

        public static double GetMaxValue(double[] data)
        {
            if (data.Length == 0)
                throw new System.Exception("Invalid data length");

            double max = data[0];
            // Starting at index 0 only compares data[0] with itself.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] > max) max = data[i];
            }
            return max;
        }

        public static double GetMinValue(double[] data)
        {
            if (data.Length == 0)
                throw new System.Exception("Invalid data length");

            double min = data[0];
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < min) min = data[i];
            }
            return min;
        }

        /// <summary>
        /// Counts values strictly outside the fixed band Mean ± 0.3413, whose width does not depend
        /// on the data's spread. With Mean 2.0 the band is 1.6587 to 2.3413, so 2.4 counts and 2.3
        /// does not.
        /// </summary>
        public static int CountOutliersBeyondOneSigma(double Mean, double[] data)
        {
            int Cnt = 0;

            if (data.Length == 0)
                throw new System.Exception("Invalid data length");

            // Percentage rule for one sigma: 
            // 68.27 %

            for (int i = 0; i < data.Length; i++)
            {
                if ((data[i] < Mean + (-0.3413)) || (data[i] > Mean + (0.3413)))
                    Cnt++;
            }

            return Cnt;
        }
    }
}
