/*
 * Contains helpers for the FFT knock trace that find the length of a window before its trailing
 * run and compute magnitudes from interleaved value pairs.
 */
using System;
namespace Calculations.FFTKnock
{
	public static class FFTKnockUtilities
	{
		/// <summary>
		/// Example: for [1,2,5,5,5], index 1 is the first value from the end that differs from the
		/// last value, so the method returns 2. Index 0 is never compared.
		/// </summary>
		public static int CalculateTimeBasedSize(float[] KnockWindowData)
		{
			int nOrd = KnockWindowData.Length;
			float nlastdata = KnockWindowData[nOrd - 1];
			for (int j = nOrd - 2; j > 0; j--)
			{
				if (KnockWindowData[j] != nlastdata)
				{
					nOrd = j + 1;
					break;
				}
			}
			return nOrd;
		}
		public static float CalcEnergy(float[] af, int idx)
		{
			int i = 2 * idx;
			int j = i + 1;
			// Example: the values 3 and 4 give a magnitude of 5.
			return (float)Math.Sqrt(af[i] * af[i] + af[j] * af[j]);
		}
	}
}
