/*
 * Centred moving average over WindowSize samples, updated by adding the incoming sample and
 * subtracting the outgoing one. The first mid samples are counted twice to fill the window at the
 * start.
 */
using System.Windows.Forms;

using QUATETRA.Configuration;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Standard
{
	public class CFixedPoint
	{
		private int m_iWindowSize;
		
		public CFixedPoint()
		{
		}

		public int WindowSize
		{
			get { return m_iWindowSize; }
			set { m_iWindowSize = value; }
		}

		public float[] DoFilter(float[] input)
		{
			int inPos = 0;
			int wd = 0;
			int wdStart = 0;
			int mid = (WindowSize - 1) / 2;
			float avg = 0f;
			float sum = 0f;
			int iSize = input.Length;
			float[] ret = new float[iSize];


			for (; wd < mid; wd++)
				sum += input[wd];
			sum *= 2.0f;
			sum += input[wd];
			wd++;

			while (wd < WindowSize)
			{
				avg = sum / WindowSize;
				ret[inPos] = avg;
				sum += input[wd];
				sum -= input[wdStart];
				inPos++;
				wd++;
				wdStart++;
			}

			// The warm-up subtractions removed the doubled copies, so the sum is now
			// input[0..WindowSize-1] and the real trailing edge restarts at 0.
			wdStart = 0;
			while (wd < iSize)
			{
				avg = sum / WindowSize;
				ret[inPos++] = avg;
				sum += input[wd++];
				sum -= input[wdStart++];
			}

			for (; inPos < iSize; inPos++)
			{
				avg = sum / WindowSize;
				ret[inPos] = avg;
				
				sum -= input[wdStart];
				sum *= (1.0f + 1.0f / (WindowSize - 1));
				wdStart++;
			}

			return ret;
		}
	}
}
