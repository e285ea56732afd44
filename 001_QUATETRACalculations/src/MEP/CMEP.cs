using System;

namespace QUATETRA.Calculations.MEP
{
	/// <summary>
	/// Shared integration and crossover helpers for the MEP calculations.
	/// </summary>
	public class CMEP
	{
		// This function calculates a lg from TDCf to TDCi (in degrees)
		public static float Calculate(float caStart, float caEnd, float[] angles, float[] pressure, float[] dVol, bool bCheckPartialCycle)
		{
			double lg = 0.0f;
			// Extrapolates one step before the first sample so sample 0 gets a step width, e.g.
			// angles -360 and -359 give -361 and a 1 degree step.
			float caBefore = (2 * angles[0]) - angles[1];
			float caNow = 0.0f;

			if (bCheckPartialCycle)
			{
				int i = 0;
				float prevPressure = pressure[i];
				// Needs at least 10 pressure samples; every sample is compared with sample 0.
				for (i = 1; i < 10; i++)
				{
					if ((float)Math.Abs(prevPressure - pressure[i]) > 1.0f)
					{
						break;
					}
				}

                // check to see if there are at least 10 pressures with the same value!?
				if (i >= 10)
				{
					return 0.0f;
				}
			}

			for (int j = 0; j < angles.Length; j++)
			{
				caNow = caBefore;
				caBefore = angles[j];

				// calculate the loop gross for this chunk
				if ((caBefore >= caStart) && (caBefore < caEnd))
				{
					lg += pressure[j] * dVol[j] * (caBefore - caNow);
				}
			}
			return (float)(lg * Math.PI / (180));	// integrate and convert to total pressure in pascal-rads
		}

		public static float GetCrossPoint(float[] pressure, float[] angles)
		{
			// Two passes: first a 10 degree sweep from -180 to -60, then a 1 degree sweep within
			// ±5 of the first result.
			int[] lowerCA = { -180, 0 };
			int[] higherCA = { -60, 0 };
			int[] incremCA = { 10, 1 };    //degrees
			int k;
			double crossPoint = 0.0;
			double pressureSum, temp;
			// Holds the tied best angles; 13 covers the 13 coarse steps from -180 to -60 and the
			// 11 fine steps.
			double[] crossPointArray = new double[13];

			for (int i = 0; i < 13; i++)
				crossPointArray[i] = Double.MaxValue;

			for (int i = 0; i < 2; i++)
			{
				crossPoint = 0.0;
				k = 0;
				pressureSum = Double.MaxValue;
				for (int j = lowerCA[i]; j <= higherCA[i]; j += incremCA[i])
				{
					temp = Math.Abs(GetAtCA(j, pressure, angles) - GetAtCA(j + 360, pressure, angles));
					if (temp < pressureSum)
					{
						pressureSum = temp;
						// A new minimum restarts the tie list at slot 0.
						crossPointArray[k = 0] = j;
					}
					else if (temp == pressureSum)
					{
						crossPointArray[++k] = j;
					}
				}

				for (int j = 0; j <= k; j++)
				{
					crossPoint += crossPointArray[j];
				}

				// average for calculating the center
				crossPoint /= (k + 1);

				// shrink the range for obtaining the eventual cross point (CA)
				lowerCA[1] = (int)(crossPoint) - 5;
				higherCA[1] = (int)(crossPoint) + 5;
			}
			return (float)crossPoint;
		}

		private static float GetAtCA(int iAngle, float[] pressure, float[] angles)
		{
			for (int i = 0; i < angles.Length; i++)
				if (angles[i] >= iAngle)
					return pressure[i];
			return 0.0f;
		}
	}
}
