/*
 * Computes summary figures over a series of samples: mean, spread, extremes, last value, and the
 * spread, minimum or maximum as a percentage of the mean. The ArrayList methods parse each
 * element's text, quietly skip anything that does not parse as a double, and each make their own
 * pass, so COV and LNV re-run the mean and the other helpers. The GetStatistics overloads do
 * everything in one pass over float arrays and return the results through out parameters; the
 * eight-output version adds MNV on top of the jagged seven-output one.
 */
using System;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for Statistics.
	/// </summary>
	public class Statistics
	{
		#region Methods

		/// <summary>
		/// Sums only the entries that parse and divides by their count. For example {"2", "x", "4"}
		/// gives 3, and a list with nothing parseable gives 0.
		/// </summary>
		public static double CalculateMean(System.Collections.ArrayList data){
			int iTemp = 0;
			double dMean = 0;
			for(int i=0; i<data.Count; i++)
			{
				double dData = 0;
				try
				{
					dData = double.Parse(data[i].ToString());
					dMean += dData;
					iTemp++;
				}
				catch
				{
					continue;
				}
			}
			if(iTemp>0)
				return dMean/iTemp;
			return 0;
		}

		/// <summary>
		/// Uses the mean of the squares minus the square of the mean, and returns 0 when that is
		/// not above zero. For {2, 4}: the squares average 10, minus 9 gives 1, and the square root
		/// is 1. An empty list gives 0, because the NaN from 0/0 fails the &gt; 0 test.
		/// </summary>
		public static double CalculateStandardDeviation(System.Collections.ArrayList data){
			int iTemp = 0;
			double dMean = 0;
			double dStandardDeviation = 0;
			dMean = Statistics.CalculateMean(data);
			for(int i=0; i<data.Count; i++)
			{
				double dData = 0;
				try
				{
					dData = double.Parse(data[i].ToString());
					dStandardDeviation += (dData*dData);
					iTemp++;
				}
				catch
				{
					continue;
				}
			}
			dStandardDeviation = dStandardDeviation/iTemp;
			dStandardDeviation = dStandardDeviation - dMean*dMean;
			if(dStandardDeviation > 0)
				return Math.Sqrt(dStandardDeviation);
			return 0;
		}

		/// <summary>
		/// Starts at double.MinValue, so an empty or wholly unparseable list returns
		/// double.MinValue rather than 0.
		/// </summary>
		public static double CalculateMaximum(System.Collections.ArrayList data){
			double dMax = double.MinValue;
			for(int i=0; i<data.Count; i++)
			{
				try
				{
					double dData = double.Parse(data[i].ToString());
					if(dData>dMax)dMax=dData;
				}
				catch
				{
					continue;
				}
			}
			return dMax;
		}

		/// <summary>
		/// Starts at double.MaxValue, so an empty or wholly unparseable list returns
		/// double.MaxValue rather than 0.
		/// </summary>
		public static double CalculateMinimum(System.Collections.ArrayList data){
			double dMin = double.MaxValue;
			for(int i=0; i<data.Count; i++)
			{
				try
				{
					double dData = double.Parse(data[i].ToString());
					if(dData<dMin)dMin=dData;
				}
				catch
				{
					continue;
				}
			}
			return dMin;
		}

		/// <summary>
		/// Standard deviation as a percentage of the mean. For example, a deviation of 1 and a mean
		/// of 3 gives about 33.3; a zero mean returns 0 instead of dividing.
		/// </summary>
		public static double CalculateCOV(System.Collections.ArrayList data){
			double dSTD = Statistics.CalculateStandardDeviation(data);
			double dMean = Statistics.CalculateMean(data);
			if(dMean != 0){
				return (dSTD/dMean*100);
			}
			return 0;
		}

		/// <summary>
		/// Minimum as a percentage of the mean, so {2, 4} gives 2 / 3 * 100, about 66.7. An empty
		/// list has a mean of 0 and so returns 0 despite its double.MaxValue minimum.
		/// </summary>
		public static double CalculateLNV(System.Collections.ArrayList data){
			double dMin = Statistics.CalculateMinimum(data);
			double dMean = Statistics.CalculateMean(data);
			if(dMean != 0){
				return (dMin/dMean*100);
			}
			return 0;
		}

		/// <summary>
		/// For an empty list the index is -1, which throws and is caught, so the result is 0; an
		/// unparseable last element also gives 0.
		/// </summary>
		public static double CalculateLast(System.Collections.ArrayList data){
			try{
				return double.Parse(data[data.Count-1].ToString());
			}
			catch{
				return 0;
			}
		}

		/// <summary>
		/// Single pass that accumulates the sum, the sum of squares, the extremes and the last
		/// value. Math.Abs before the square root turns a small negative variance from rounding
		/// into a small deviation instead of NaN. With an empty array the mean stays 0, so COV and
		/// LNV stay 0, while the maximum and minimum keep their MinValue and MaxValue starting
		/// points.
		/// </summary>
		public static void GetStatistics(float[] data, out double dMean, out double dMaximum, out double dMinimum, out double dStandardDeviation, out double dCOV, out double dLNV, out double dLast){
			dMean = 0;
			dMaximum = double.MinValue;
			dMinimum = double.MaxValue;
			dStandardDeviation = 0;
			dCOV = 0;
			dLNV = 0;
			dLast = 0;
			int count = 0;

			for (int i=0; i<data.Length; i++) {
				float fData	= data[i];
				dMean							+= fData;
				dStandardDeviation				+= fData*fData;
				count++;
				if(fData > dMaximum){
					dMaximum=fData;
				}
				if(fData < dMinimum){
					dMinimum=fData;
				}
				dLast = fData;
			}
			if(count != 0){
				dMean /= count;
				dStandardDeviation /= count;
				dStandardDeviation -= dMean*dMean;
				dStandardDeviation = Math.Sqrt(Math.Abs(dStandardDeviation));
			}
			if(dMean != 0){
				dCOV = dStandardDeviation/dMean*100;
				dLNV = dMinimum/dMean*100;
			}
		}

    /// <summary>
    /// Same arithmetic as the flat version, but it walks every inner array in order and treats the
    /// jagged array as one series; dLast ends as the final element of the last non-empty row. A
    /// null row throws inside the try, and the outputs keep whatever partial values they held.
    /// </summary>
    public static void GetStatistics(float[][] data, out double dMean, out double dMaximum, out double dMinimum, out double dStandardDeviation, out double dCOV, out double dLNV, out double dLast){
      dMean = 0;
      dMaximum = double.MinValue;
      dMinimum = double.MaxValue;
      dStandardDeviation = 0;
      dCOV = 0;
      dLNV = 0;
      dLast = 0;

      try {
        int count = 0;
        float fData = 0.0f;
        for( int i=0; i<data.Length; i++ ) {
          for( int k=0; k<data[i].Length; k++ ) {
            fData			         = data[i][k];
            dMean							+= fData;
            dStandardDeviation += fData * fData;
            count++;
            if( fData > dMaximum ) {
              dMaximum = fData;
            }
            if( fData < dMinimum ) {
              dMinimum = fData;
            }
            dLast = fData;
          }
        }
        if( count != 0 ) {
          dMean /= count;
          dStandardDeviation /= count;
          dStandardDeviation -= dMean*dMean;
          dStandardDeviation = Math.Sqrt( Math.Abs( dStandardDeviation ) );
        }
        if( dMean != 0 ) {
          dCOV = dStandardDeviation / dMean * 100;
          dLNV = dMinimum / dMean * 100;
        }
      } catch (Exception e) {
        System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop );
      }
    }

    /// <summary>
    /// Runs the seven-output overload, then sets MNV to the maximum over the mean times 100. A
    /// maximum of 4 and a mean of 3 give about 133.3, and a zero mean leaves MNV at 0. The outputs
    /// are assigned first, so every out parameter has a value even on the catch path.
    /// </summary>
    public static void GetStatistics(float[][] data, out double dMean, out double dMaximum, out double dMinimum, out double dStandardDeviation, out double dCOV, out double dLNV, out double dMNV, out double dLast){
      dMean = 0;
      dMaximum = double.MinValue;
      dMinimum = double.MaxValue;
      dStandardDeviation = 0;
      dCOV = 0;
      dLNV = 0;
      dMNV = 0;
      dLast = 0;

      try {
				GetStatistics(data, out dMean, out dMaximum, out dMinimum, out dStandardDeviation, out dCOV, out dLNV, out dLast);

				if ( dMean != 0 ) {
					dMNV = dMaximum / dMean * 100;
				}
			} catch (Exception e) {
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop );
			}
		}
		#endregion
  }
}
