/*
 * Smooths a signal by rebuilding it from its mean plus the first given number of harmonics of a
 * discrete Fourier series. Each cosine and sine coefficient is a sum over all samples, scaled by
 * 2/N, and the output is evaluated at the same N sample points.
 */
namespace QUATETRA.Calculations.Raw {
	using System;

	public class FourierSeries {
		public static float[] Calculate(float[] input, Int32 coefficients) {
			Double[] acoeff = new Double[coefficients];
			Double[] bcoeff = new Double[coefficients];
			Single mean = 0;
			Double theta;
			float[] output;

			for (Int32 i = 0; i < input.Length; i++) {
				mean = mean + input[i];
			}
			// The mean is the zero-order term; an empty input divides 0 by 0 and yields NaN, but
			// the output is then also empty.
			mean = mean / input.Length;
			for (Int32 n = 1; n <= coefficients; n++) {
				for (Int32 i = 0; i < input.Length; i++) {
					theta = 2 * System.Math.PI * n * i / input.Length;
					acoeff[n - 1] = acoeff[n - 1] + input[i] * System.Math.Cos(theta);
					bcoeff[n - 1] = bcoeff[n - 1] + input[i] * System.Math.Sin(theta);
				}
				// Scaling by 2/N turns the raw sums into amplitudes, so a pure cosine of amplitude
				// 3 at harmonic n gives an acoeff[n-1] of about 3.
				acoeff[n - 1] = acoeff[n - 1] * (2.0 / input.Length);
				bcoeff[n - 1] = bcoeff[n - 1] * (2.0 / input.Length);
			}
			output = new float[(input.Length)];
			// With coefficients = 0, every output sample equals the mean.
			for (Int32 i = 0; i < output.Length; i++) {
				output[i] = mean;
				for (Int32 n = 1; n <= coefficients; n++) {
					theta = 2 * System.Math.PI * n * i / output.Length;
					output[i] = output[i] + (float)(acoeff[n - 1] * System.Math.Cos(theta));
					output[i] = output[i] + (float)(bcoeff[n - 1] * System.Math.Sin(theta));
				}
			}
			return output;
		}
	}
}
