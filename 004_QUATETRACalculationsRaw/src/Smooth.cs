/*
 * Applies a centred moving average to a signal, using a window of 2·HalfWindow+1 samples. Near
 * each end the window shrinks symmetrically so that it never runs past the array.
 */
namespace QUATETRA.Calculations.Raw {
	using System;

	public class Smooth {
		public static float[] Calculate(float[] input, Int32 windowSize) {
			Int32 HalfWindow;
			Int32 lowTerm;
			Int32 highTerm;
			Int32 points;
			float[] output = new Single[input.Length];

			// Integer division rounds an even window down; 5 gives 2, and 4 gives 1, which makes
			// an effective window of 3.
			HalfWindow = (windowSize - 1) / 2;
			for (Int32 i = 0; i < input.Length; i++) {
				if (i - HalfWindow >= 0 && i + HalfWindow < input.Length) {
					lowTerm = i - HalfWindow;
					highTerm = i + HalfWindow;
					output[i] = 0;
					for (Int32 j = lowTerm; j <= highTerm; j++) {
						output[i] = output[i] + input[j];
					}
					output[i] = output[i] / (float)(highTerm - lowTerm + 1);
				}
				else if (i - HalfWindow < 0) {
					lowTerm = i - Math.Min(i, input.Length - 1 - i);
					highTerm = i + Math.Min(i, input.Length - 1 - i);
					output[i] = 0;
					for (Int32 j = lowTerm; j <= highTerm; j++) {
						output[i] = output[i] + input[j];
					}
					points = highTerm - lowTerm + 1;
					output[i] = output[i] / (float)points;
				}
				else if (i + HalfWindow >= input.Length) {
					lowTerm = 2 * i - input.Length + 1;
					highTerm = input.Length - 1;
					output[i] = 0;
					for (Int32 j = lowTerm; j <= highTerm; j++) {
						output[i] = output[i] + input[j];
					}
					points = highTerm - lowTerm + 1;
					output[i] = output[i] / (float)points;
				}
				else {
					output[i] = input[i];
				}
			}

			return output;
		}
	}
}
