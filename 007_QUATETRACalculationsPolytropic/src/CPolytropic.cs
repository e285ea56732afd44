/*
 * Turns a pressure trace into one polytropic index. GetAverage averages pressure over two angle
 * ranges, and Calculate forms n = (ln p_end - ln p_start) / (ln V_start - ln V_end). Calculate
 * leaves the result at 0 when the volumes match or either average is not positive, so Math.Log
 * only ever sees positive values and the divisor is never 0.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Polytropic
{
	// extensible polytropic calculations engine
	// all calculation specific code should go in
	// the calling calculation object
	[Serializable]
	public class CPolytropic
	{
		#region Delegates
		public delegate void MessageDisplayer(string strMessage, int iIndentLevel);
		#endregion

		#region Construction / Deconstruction
		public CPolytropic()
		{
		}
		#endregion

		#region Static Operations
		public static int Calculate(out float poly,
			float[] pressure,
			float[] angles,
			float startStart,
			float startEnd,
			float endStart,
			float endEnd,
			float volumeStart,
			float volumeEnd,
			MessageDisplayer display,
			int indentLevel)
		{
			// The out value is set first so callers get 0 whenever the guard below fails.
			poly = 0;

			float startPressure =(float)GetAverage(pressure, angles, startStart, startEnd);
			float endPressure = (float)GetAverage(pressure, angles, endStart, endEnd);
			if ((volumeStart != volumeEnd) && (startPressure > 0) && (endPressure > 0))
			{
				// Example: averages of 10 and 20 with volumes 0.6 and 0.3 give ln 2 / ln 2 = 1.0.
				poly = (float)((Math.Log(endPressure) - Math.Log(startPressure)) / (Math.Log(volumeStart) - Math.Log(volumeEnd)));
			}
			
			return 0;
		}

		/// <summary>
		/// Expects angles in ascending order: the loop stops at the first angle above fEnd and sums
		/// the samples from fStart to fEnd inclusive. Example: angles -92 to -88 in steps of 1 with
		/// the range -91 to -89 average three samples. An empty range, including fStart greater
		/// than fEnd, returns 0.
		/// </summary>
		private static double GetAverage(float[] trace, float[] angles, float fStart, float fEnd)
		{
			float sum = 0;
			try
			{
				int counter = 0;
				for (int i = 0; i < angles.Length; i++)
				{
					if (angles[i] > fEnd)
					{
						break;
					}
					if (angles[i] >= fStart)
					{
						sum += trace[i];
						counter++;
					}
				}
				if(counter != 0)
				{
					sum /= counter;
				}
			}
			catch(Exception err)
			{
				// An exception, such as a trace shorter than the angle array, shows a message box
				// and returns whatever sum had built up so far.
				MessageBox.Show(
					"Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			return sum;
		}
		#endregion
	}
}
