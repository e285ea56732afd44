/*
 * Designs a linear-phase FIR filter by the Remez exchange (Parks-McClellan) method and runs it
 * over sample arrays. CalculateFIRCoefficients turns RPM, CDM, the band edges, Attenuation and
 * FilterType into normalised bands and an order. remez then builds a dense grid, repeats
 * CalcParms, CalcError and Search until IsDone, samples the fitted amplitude and turns it into
 * taps through FreqSample. FMax and FilterOrder are written as side effects, and
 * CalculateFIRFreqResp and DoFilter read them after calling CalculateFIRCoefficients.
 */
using System;
using System.Linq;
using System.Windows.Forms;


using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.FileIO;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Standard
{
	public class CFIR
	{
		
		private int m_iCDM;
		private int m_iRPM;
		private int m_iAttenuation;
		private int m_iCutoff;
		private int m_iCutoff2;
		private int m_iRejection;
		private int m_iRejection2;
		private double m_dFMax;
		private string m_strFilterType;

		public int m_iFilterOrder;

		public CFIR()
		{
			
		}

		public int CDM
		{
			get { return m_iCDM; }
			set { m_iCDM = value; }
		}

		public int RPM
		{
			get { return m_iRPM; }
			set { m_iRPM = value; }
		}

		public double FMax
		{
			get { return m_dFMax; }
			set { m_dFMax = value; }
		}

		public int Attenuation
		{
			get { return m_iAttenuation; }
			set { m_iAttenuation = value; }
		}

		public int Cutoff
		{
			get { return m_iCutoff; }
			set { m_iCutoff = value; }
		}

		public int Cutoff2
		{
			get { return m_iCutoff2; }
			set { m_iCutoff2 = value; }
		}

		public int Rejection
		{
			get { return m_iRejection; }
			set { m_iRejection = value; }
		}

		public int Rejection2
		{
			get { return m_iRejection2; }
			set { m_iRejection2 = value;}
		}

		public string FilterType
		{
			get { return m_strFilterType; }
			set { m_strFilterType = value; }
		}

		public int FilterOrder
		{
			get { return m_iFilterOrder; }
			set { m_iFilterOrder = value; }
		}

		public double[] CalculateFIRCoefficients()
		{
			double[] bands = new double[6];
			bands[0] = 0.0;
			bands[1] = 0.10;
			bands[2] = 0.20;
			bands[3] = 0.50;

			double[] desired = new double[3];
			desired[0] = 1.0;
			desired[1] = 0.0;
			
			double[] weights = new double[3];
			weights[0] = 1.0;
			weights[1] = 1.0;

			// Edges are divided by FMax, so 0.5 means FMax/2: RPM 2000 and CDM 6 give FMax 200,
			// and a Cutoff of 20 becomes 0.1.
			FMax = (RPM / 60.0) * CDM;
			
			int numBands = 0;
			double transWidth = 0.0;
			// Only the four strings listed by CFilteredFIRTypeProperty match a case; any other
			// value leaves numBands and transWidth at 0.
			switch (FilterType)
			{
				case "Band Pass":
					{
						bands[0] = 0.0;
						bands[1] = Rejection / FMax;
						bands[2] = Cutoff / FMax;
						bands[3] = Cutoff2 / FMax;
						bands[4] = Rejection2 / FMax;
						bands[5] = 0.5;
						desired[0] = 0.0;
						desired[1] = 1.0;
						desired[2] = 0.0;
						weights[0] = 1.0;
						weights[1] = 1.0;
						weights[2] = 1.0;
						numBands = 3;
						transWidth = Math.Min(bands[2] - bands[1], bands[4] - bands[3]);
						break;
					}
				case "High Pass":
					{
						bands[0] = 0.0;
						bands[1] = Rejection / FMax;
						bands[2] = Cutoff / FMax;
						bands[3] = 0.5;				
						desired[0] = 0.0;
						desired[1] = 1.0;
						weights[0] = 1.0;
						weights[1] = 1.0;
						numBands = 2;
						transWidth = bands[2] - bands[1];
						break;
					}
				case "Low Pass":
					{
						bands[0] = 0.0;
						bands[1] = Cutoff / FMax;
						bands[2] = Rejection / FMax;
						bands[3] = 0.5;
						desired[0] = 1.0;
						desired[1] = 0.0;
						weights[0] = 1.0;
						weights[1] = 1.0;
						numBands = 2;
						transWidth = bands[2] - bands[1];
						break;
					}
				case "Notch":
					{
						bands[0] = 0.0;
						bands[1] = Cutoff / FMax;
						bands[2] = Rejection / FMax;
						bands[3] = Rejection2 / FMax;
						bands[4] = Cutoff2 / FMax;
						bands[5] = 0.5;
						desired[0] = 1.0;
						desired[1] = 0.0;
						desired[2] = 1.0;
						weights[0] = 1.0;
						weights[1] = 1.0;
						weights[2] = 1.0;
						numBands = 3;
						transWidth = Math.Min(bands[2] - bands[1], bands[4] - bands[3]);
						break;
					}
			}

			// Kaiser-style order estimate, truncated: Attenuation 60 and transWidth 0.1 give 52 /
			// 1.436 = 36.2, so the order is 36.
			FilterOrder = (int)(((Attenuation - 8.0) / (14.36 * transWidth)));
			// All four shapes are designed as symmetric filters, and numtaps is the order plus
			// one. An even tap count has a zero at half the sample rate, so high pass and notch
			// filters, which pass it, round an odd order up to the next even one.
			if ((FilterType == "High Pass" || FilterType == "Notch") && FilterOrder % 2 != 0)
			{
				FilterOrder++;
			}
			double[] kCoeffs = remez(FilterOrder + 1, numBands, bands, desired, weights, FilteredFIRFilterType.BandPass);
			return kCoeffs;

		}
		

		/// <summary>
		/// Gives 1000 dB values from 0 to 0.5 of the sample rate; a magnitude of exactly 0 becomes
		/// negative infinity.
		/// </summary>
		public double[] CalculateFIRFreqResp()
		{
			double[] kCoeffs = CalculateFIRCoefficients();
			// Returns the magnitude of the FIR response in dB

			double[] dResponse;
			// The order, not the tap count, is passed, so tap FilterOrder/2 is taken as the
			// centre.
			dResponse = FirFreqResp(1000, kCoeffs, FilterOrder, 0.5);

			for (int i = 0; i < dResponse.Length; i++)
			{
				dResponse[i] = 20 * Math.Log10(Math.Abs(dResponse[i]));
			}
			return dResponse;
		}

		/*******************************************************
		* NUMTAPS -       Number of filter coefficients        *
		* NUMBAND -       Number of bands in filter            *
		* BANDS -         User-specified band edges [2*NUMBAND]*
		* DESIRED -       Desired gain for given band          *
		* WEIGHTS -       Weighting given to each band         *
		* TYPE -          Type of filter                       *
		*******************************************************/

		private double[] remez(int numtaps, int numband, double[] bands,
					double[] desired, double[] weights, FilteredFIRFilterType type)
		{
			bool bSymmetric = (type == FilteredFIRFilterType.BandPass);
			int r = numtaps / 2; // For odd or NEGATIVE symmetry filters
			// An odd symmetric filter needs one more cosine term: 37 taps give r = 18 + 1 = 19, so
			// 20 extremals.
			if (numtaps % 2 != 0 & bSymmetric)
			{
				r++;
			}

			/* Find the sequence of Extremal Frequencies */
			int gridsize = 0;
			// Points per band are 32*r times its width, rounded the same way as the step count in
			// CreateDenseGrid with delf = 1/(32r), so the arrays fit exactly; r 19 with bands
			// 0..0.1 and 0.2..0.5 gives 61 + 182 = 243.
			for (int i = 0; i < numband; i++)
			{
				gridsize += (int)((32 * r * (bands[2 * i + 1] - bands[2 * i])) + 0.5);
			}
			if (!bSymmetric)
			{
				gridsize--;
			}

			double[] Grid = new double[gridsize];
			double[] D = new double[gridsize];
			double[] W = new double[gridsize];
			double[] E = new double[gridsize];
			int[] Ext = new int[r + 1];
			double[] taps = new double[r + 1];
			double[] x = new double[r + 1];
			double[] y = new double[r + 1];
			double[] ad = new double[r + 1];

			CreateDenseGrid(r, numtaps, numband, bands, desired, weights, gridsize, Grid, D, W, bSymmetric);
			InitialGuess(r, Ext, gridsize);

			/* Fix grid */
			if (bSymmetric)
			{
				// An even tap count forces a cos(pi f) factor into the amplitude; dividing D and
				// multiplying W by it leaves a plain cosine fit, and the same factor is put back
				// when taps are sampled below.
				if (numtaps % 2 == 0)
				{
					for (int i = 0; i < gridsize; i++)
					{
						double c = Math.Cos(Math.PI * Grid[i]);
						D[i] /= c;
						W[i] *= c;
					}
				}
			}
			else
			{
				if (numtaps % 2 == 0)
				{
					for (int i = 0; i < gridsize; i++)
					{
						double c = Math.Sin(Math.PI * Grid[i]);
						D[i] /= c;
						W[i] *= c;
					}
				}
				else
				{
					for (int i = 0; i < gridsize; i++)
					{
						double c = Math.Sin(2.0 * Math.PI * Grid[i]);
						D[i] /= c;
						W[i] *= c;
					}
				}
			}

			/* Perform the Remez Exchange Algorithm */
			int itrMax = 40;
			int iteration;
			// Each pass solves for the alternating fit on Ext, measures the weighted error over
			// the whole grid and moves Ext to its peaks; after 40 passes the last Ext is used
			// anyway.
			for (iteration = 0; iteration < itrMax; iteration++)
			{
				CalcParms(r, Ext, Grid, D, W, ad, x, y);
				CalcError(r, ad, x, y, gridsize, Grid, D, W, E);
				Search(r, Ext, gridsize, E);
				if (IsDone(r, Ext, E))
				{
					break;
				}
			}
			if (iteration == itrMax)
			{
				MessageBox.Show("Reached Maximum iteration count.\nResults may be bad.\n",
						"FIR Filter", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			/* Calculate the impulse response */
			CalcParms(r, Ext, Grid, D, W, ad, x, y);

			// Samples the amplitude at f = i/numtaps, for i from 0 to numtaps/2, and FreqSample
			// inverts these samples into taps.
			for (int i = 0; i <= (numtaps / 2); i++)
			{
				double c;
				if (bSymmetric)
				{
					if (numtaps % 2 != 0)
					{
						c = 1;
					}
					else
					{
						c = Math.Cos(Math.PI * i / numtaps);
					}
				}
				else
				{
					if (numtaps % 2 != 0)
					{
						c = Math.Sin(2.0 * Math.PI * i / numtaps);
					}
					else
					{
						c = Math.Sin(Math.PI * i / numtaps);
					}
				}
				taps[i] = ComputeA(((double)i) / numtaps, r, ad, x, y) * c;
			}

			// Only the first numtaps entries are written; the rest stay zero.
			double[] impulseReturn = new double[1000];

			FreqSample(numtaps, taps, impulseReturn, bSymmetric);

			return impulseReturn;

		}

		/********************
		* FINDTHEFILTER     *
		********************/
		private void FreqSample(int N, double[] A, double[] h, bool bSymmetric)
		{
			int n;
			double x, val;
			// M is the centre of symmetry: for 37 taps M = 18, and tap n is the inverse DFT of the
			// samples at offset n - 18.
			double M = (N - 1.0) / 2;
			if (bSymmetric)
			{
				if (N % 2 != 0)
				{
					for (n = 0; n < N; n++)
					{
						val = A[0];
						x = 2.0 * Math.PI * (n - M) / N;
						for (int k = 1; k <= M; k++)
						{
							val += 2.0 * A[k] * Math.Cos(x * k);
						}
						h[n] = val / N;
					}
				}
				else
				{
					for (n = 0; n < N; n++)
					{
						val = A[0];
						x = 2.0 * Math.PI * (n - M) / N;
						for (int k = 1; k <= N / 2 - 1; k++)
						{
							val += 2.0 * A[k] * Math.Cos(x * k);
						}
						h[n] = val / N;
					}
				}
			}
			else
			{
				if (N % 2 != 0)
				{
					for (n = 0; n < N; n++)
					{
						val = 0;
						x = 2.0 * Math.PI * (n - M) / N;
						for (int k = 1; k <= M; k++)
						{
							val += 2.0 * A[k] * Math.Sin(x * k);
						}
						h[n] = val / N;
					}
				}
				else
				{
					for (n = 0; n < N; n++)
					{
						val = A[N / 2] * Math.Sin(Math.PI * (n - M));
						x = 2.0 * Math.PI * (n - M) / N;
						for (int k = 1; k <= N / 2 - 1; k++)
						{
							val += 2.0 * A[k] * Math.Sin(x * k);
						}
						h[n] = val / N;
					}
				}
			}
		}

		/// <summary>
		/// Converged when all extremal errors have nearly equal magnitude, that is when (max - min)
		/// / max is below 0.0001.
		/// </summary>
		private bool IsDone(int r, int[] Ext, double[] E)
		{
			int k;
			double min, max;
			min = max = Math.Abs(E[Ext[0]]);
			for (k = 1; k <= r; k++)
			{
				double absVal = Math.Abs(E[Ext[k]]);
				if (absVal < min)
				{
					min = absVal;
				}
				if (absVal > max)
				{
					max = absVal;
				}
			}
			if (((max - min) / max) < 0.0001)
				return true;
			return false;
		}

		/// <summary>
		/// x holds cos(2 pi f) at each extremal, and ad holds the barycentric weights 1 / product
		/// of 2(x[i] - x[k]).
		/// </summary>
		private void CalcParms(int r, int[] Ext, double[] Grid, double[] D, double[] W,
							double[] ad, double[] x, double[] y)
		{
			int j, k;
			double denom, numer, xi;
			for (int i = 0; i <= r; i++)
			{
				x[i] = Math.Cos(2.0 * Math.PI * Grid[Ext[i]]);
			}

			// The product over every k except i is taken in iMax interleaved strides, each k once;
			// for r up to 15, iMax is 1.
			int iMax = (r - 1) / 15 + 1;
			for (int i = 0; i <= r; i++)
			{
				denom = 1;
				xi = x[i];
				for (j = 0; j < iMax; j++)
				{
					for (k = j; k <= r; k += iMax)
					{
						if (k != i)
						{
							denom *= 2.0 * (xi - x[k]);
						}
					}
				}

				// Tiny denominators are clamped to 1e-5 so ad stays finite.
				if (Math.Abs(denom) < 0.00001)
				{
					denom = 0.00001;
				}

				ad[i] = 1.0 / denom;
			}

			numer = denom = 0;
			double sign = 1;
			for (int i = 0; i <= r; i++)
			{
				numer += ad[i] * D[Ext[i]];
				denom += sign * ad[i] / W[Ext[i]];
				sign = -sign;
			}
			double deltaval = numer / denom;

			sign = 1;
			for (int i = 0; i <= r; i++)
			{
				// deltaval is the signed ripple; the targets alternate D - delta/W, D + delta/W,
				// so the weighted error is ±deltaval at each extremal.
				y[i] = D[Ext[i]] - sign * deltaval / W[Ext[i]];
				sign = -sign;
			}
		}

		private void CalcError(int r, double[] ad, double[] x, double[] y,
				int gridsize, double[] Grid, double[] D, double[] W,
				double[] E)
		{
			for (int i = 0; i < gridsize; i++)
			{
				// E = W(D - A) uses D and W as rescaled by the fix-grid step.
				double A = ComputeA(Grid[i], r, ad, x, y);
				E[i] = W[i] * (D[i] - A);
			}
		}

		/// <summary>
		/// Barycentric interpolation in x = cos(2 pi f) through the nodes (x[i], y[i]); within 1e-7
		/// of a node, that node's y is returned to avoid dividing by nearly zero.
		/// </summary>
		private double ComputeA(double freq, int r, double[] ad, double[] x, double[] y)
		{
			int i; double xc;
			double Ar, num, den;

			den = num = 0;
			xc = Math.Cos(2.0 * Math.PI * freq);
			for (i = 0; i <= r; i++)
			{
				Ar = xc - x[i];
				if (Math.Abs(Ar) < 1e-7)
				{
					num = y[i];
					den = 1;
					break;
				}
				Ar = ad[i] / Ar;
				den += Ar;
				num += Ar * y[i];
			}
			return num / den;
		}

		private void CreateDenseGrid(int r, int numtaps, int numbands, double[] bands, 
								double[] desired, double[] weights, int gridsize, 
								double[] Grid, double[] D, double[] W, bool bSymmetric)
		{
			int j, k, band;
			int m;

			double delf = 0.5 / (16 * r);			// There are 16 points in maximum deviation
			if (!bSymmetric && delf > bands[0])		// frequency range for every one point in grid
				bands[0] = delf;					// (bSymmetric means pos. impulse response)

			j = 0;
			for (band = 0; band < numbands; band++)
			{
				Grid[j] = bands[2 * band];
				double lowf = bands[2 * band];
				double highf = bands[2 * band + 1];
				k = (int)((highf - lowf) / delf + 0.5);
				for (m = 0; m < k; m++)
				{
					D[j] = desired[band];
					W[j] = weights[band];
					Grid[j] = lowf;
					lowf += delf;
					j++;
				}
				// The last point of each band lands exactly on its upper edge: 61 points spaced
				// 1/608 from 0 end at 0.0987 and are moved to 0.1.
				Grid[j - 1] = highf;
			}

			// Odd antisymmetric filters have a sin(2 pi f) factor that is zero at 0.5, so their
			// top grid point is kept below it.
			if (!bSymmetric && Grid[gridsize - 1] > 0.5 - delf
				&& numtaps % 2 != 0)
			{
				Grid[gridsize - 1] = 0.5 - delf;
			}
		}

		/// <summary>
		/// Spreads the r+1 extremals evenly: gridsize 243 and r 19 give indices 0, 12, 25, ...,
		/// 242.
		/// </summary>
		private void InitialGuess(int r, int[] Ext, int gridsize)
		{
			for (int i = 0; i <= r; i++)
			{
				Ext[i] = i * (gridsize - 1) / r;
			}
		}

		/// <summary>
		/// Zero-phase amplitude of a symmetric filter centred on tap iN/2: twice the sum of h[n]
		/// cos(w(n - iN/2)) over n up to (iN-1)/2, plus the centre tap when iN is even; iN 36
		/// doubles taps 0..17 and adds tap 18.
		/// </summary>
		private double[] FirFreqResp(int iNp, double[] pCoeff, int iN, double dRange)
		{
			int iL = ((iN - 1) / 2);
			double dM = (iN / 2.0);
			double dWc = (2.0 * Math.PI * dRange) / ((float)(iNp - 1));
			double dFreqRes;

			double[] dResult = new double[iNp];

			for (int i = 0; i < iNp; i++)
			{
				dFreqRes = 0;
				double dWn = (i * dWc);
				for (int n = 0; n <= iL; n++)
				{
					dFreqRes += pCoeff[n] * Math.Cos(dWn*(n - dM));
				}

				dFreqRes = 2.0 * dFreqRes;

				if ((iN & 1) == 0)
					dFreqRes += pCoeff[iN / 2];
				dResult[i] = dFreqRes;
			}

			return dResult;
		}

		/// <summary>
		/// Keeps each grid point, ends included, whose error is a positive peak or a negative
		/// trough, then drops one per pass until r+1 remain: the smaller end when signs alternate
		/// and exactly one is extra, otherwise the smallest one seen before the first same-sign
		/// pair.
		/// </summary>
		private void Search(int r, int[] Ext, int gridsize, double[] E)

		{
			int i, j, k, l, extra;
			int[] foundExt = new int[2 * r];
			k = 0;

			if ((E[0] > 0.0 && E[0] > E[1]) || (E[0] < 0.0 && E[0] < E[1]))
				foundExt[k++] = 0;

			for (i = 1; i < gridsize - 1; i++)
			{
				if ((E[i] >= E[i - 1] && E[i] > E[i + 1] && E[i] > 0.0) ||
							(E[i] <= E[i - 1] && E[i] < E[i + 1] && E[i] < 0.0))
					foundExt[k++] = i;
			}

			j = gridsize - 1;
			if ((E[j] > 0.0 && E[j] > E[j - 1]) || (E[j] < 0.0 && E[j] < E[j - 1]))
				foundExt[k++] = j;

			for (extra = k - (r + 1); extra > 0; extra--)
			{
				int tmp;
				if (E[foundExt[0]] > 0.0)
					tmp = 1;
				else
					tmp = 0;

				int up; l = 0;
				int alt = 1;

				for (j = 1; j < k; j++)
				{
					if (Math.Abs(E[foundExt[j]]) < Math.Abs(E[foundExt[l]]))
						l = j;
					if (tmp == 1 && E[foundExt[j]] < 0.0) tmp = 0;
					else if (tmp != 1 && E[foundExt[j]] > 0.0) tmp = 1;
					else
					{
						alt = 0;
						break;
					}
				}
				if (alt == 1 && extra == 1)
				{
					if (Math.Abs(E[foundExt[k - 1]]) < Math.Abs(E[foundExt[0]]))
						up = k - 1;
					else up = 0;
				}
				else up = l;

				for (j = up; j < k; j++)
					foundExt[j] = foundExt[j + 1];
				k--;
			}

			for (i = 0; i <= r; i++)
				Ext[i] = foundExt[i];
		}

		/// <summary>
		/// Convolves with FilterOrder+1 taps and writes each sum FilterOrder/2 places earlier to
		/// undo the delay; with order 36 the sum at i lands at i-18, while samples 0..17 and the
		/// last 18 keep raw input. input needs at least FilterOrder samples.
		/// </summary>
		public float[] DoFilter(float[] input)
		{
			double[] dCoeff = CalculateFIRCoefficients();
			int i;
			int iSize = input.Length;
			int j, iHalfRange;
			
			float sum;

			float[] ret = new float[iSize];

			iHalfRange = FilterOrder;

			for (i = 0; i < iHalfRange; i++)
			{
				ret[i] = input[i];
			}
			int shift = iHalfRange / 2;
			for (; i < iSize; i++)
			{
				sum = 0.0f;

				for (j = 0; j <= FilterOrder; j++)
				{
					sum += input[i - j] * ((float)dCoeff[j]);
				}

				ret[i - shift] = sum;
			}

			i = iSize - shift;
			for (; i < iSize; i++)
			{
				ret[i] = input[i];
			}

			return ret;
		}
	}
}
