/*
 * Turns each cycle's FFT spectrum into a weighted trace. Samples inside the sampling decimation
 * windows are thinned, each bin is optionally scaled by an A-weighting factor, and then it is
 * multiplied by an attenuation curve given in dB and interpolated with a cubic spline.
 * PreCalculate finds the FFT, tqca, trtime and vol parents and reads the global properties. It
 * also builds that spline from a built-in 17-point table or from a user file of "frequency,dB"
 * lines. For each cycle, Calculate locates the windows on the tqca angle trace, decimates the FFT
 * data and works out the bin width from trtime. The first cycle's bin width is kept for SetFile,
 * which uses it as the horizontal scale.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.NVH
{
	public class CCNLTrace : CCalculation
	{
		private CCalculation m_fft;
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		private CCalculation m_vol;

		/// <summary>
		/// Set only when the A-Weighting property evaluates to exactly "1".
		/// </summary>
		private bool m_bAWeighting;
		private string m_strSAFType;
		private string m_strSAFFile;
		/// <summary>
		/// Bin width in Hz for the cycle being processed; bin i sits at i times this value.
		/// </summary>
		private float m_fFreqStep;
		/// <summary>
		/// Bin width of cycle 0, kept as the output file's horizontal scale; it is 0 until cycle 0
		/// has been calculated.
		/// </summary>
		private float m_fFreqStep1;

		/// <summary>
		/// These are crank angle bounds from the FFT start and end angle properties, used to check
		/// that the window ends after it starts.
		/// </summary>
		private int m_iStart;
		private int m_iEnd;

		/// <summary>
		/// Spline knots are 1-based: index 0 is a placeholder, and indices 1..Length-1 hold
		/// ascending frequencies in Hz, with m_afSplineY holding their attenuation in dB.
		/// </summary>
		private float[] m_afSplineX;
		private float[] m_afSplineY;
		/// <summary>
		/// Second derivative at each knot, filled by Spline and read by Splint.
		/// </summary>
		private float[] m_afSplineD2Y;

		private CSampling m_Sampling;
		/// <summary>
		/// Sample index of each window's start and end on the angle trace, -1 while not found.
		/// Inside a window, every step-th sample from the start is kept.
		/// </summary>
		private int m_Window1StartOffset;
		private int m_Window1EndOffset;
		private int m_Window1Step;
		private int m_Window2StartOffset;
		private int m_Window2EndOffset;
		private int m_Window2Step;

		public CCNLTrace()
		{
			try
			{
				base.Name = "CNLTrace";
				base.Settings.Type = CalculationTypes.Trace;
				base.Settings.Group = "NVH";
				base.Settings.EnableCylinder = true;
				base.Settings.UnitType = "PRESSURE";
				base.GlobalProperties.Add(new CCNLAWeightingProperty());
				base.GlobalProperties.Add(new CCNLAttenuationFunctionTypeProperty());
				base.GlobalProperties.Add(new CCNLUserDefinedAttenuationFunction());
				base.GlobalProperties.Add(new CFFTStartAngleProperty());
				base.GlobalProperties.Add(new CFFTEndAngleProperty());
				m_fFreqStep1 = 0;

				// -1 marks an offset not yet located. ComputeDecimationOffsets searches only
				// offsets that are still negative, and a -1 pair never matches any index in
				// ConvertArrayData.
				m_Window1StartOffset = -1;
				m_Window1EndOffset = -1;
				m_Window1Step = 1;

				m_Window2StartOffset = -1;
				m_Window2EndOffset = -1;
				m_Window2Step = 1;
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}

		} // Constructor

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, 
			CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				iRetValue += base.AddDependency(testObj, "FFT", calcList, calculations, globalProperties, display, iIndentLevel);
				iRetValue += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iRetValue += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iRetValue += base.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iRetValue;
			} // catch

			return iRetValue;
		} // AddDependencies

		/// <summary>
		/// Returns a new array with every sample outside the windows and, inside a window, only the
		/// samples at multiples of its step from the window start. E.g. window 1 on indices 10..20
		/// with step 2 keeps 10, 12, ..., 20 (6 of 11). Window 1 wins where the two windows
		/// overlap.
		/// </summary>
		private float[] ConvertArrayData(float[] Data)
		{
			ArrayList alData = new ArrayList();

			for(int i = 0; i < Data.Length; ++i)
			{
				if(i >= m_Window1StartOffset && i <= m_Window1EndOffset)
				{
					if((i - m_Window1StartOffset) % m_Window1Step == 0)
						alData.Add(Data[i]);
				} // if
				else if(i >= m_Window2StartOffset && i <= m_Window2EndOffset)
				{
					if((i - m_Window2StartOffset) % m_Window2Step == 0)
						alData.Add(Data[i]);
				} // else if
				else
				{
					alData.Add(Data[i]);
				} // else
			} // for

			float[] afRetValue = new float[alData.Count];
			alData.CopyTo(afRetValue);

			return afRetValue;
		} // ConvertArrayData

		/// <summary>
		/// Finds where each enabled window starts and ends on cycle 0's tqca angle trace and sets
		/// each step from the resolution ratio. Returns the number of window edges it could not
		/// locate. Offsets found in an earlier cycle are kept, so the search in practice runs once
		/// per run.
		/// </summary>
		private int ComputeDecimationOffsets(MessageDisplayer2 display, int iIndentLevel)
		{
			if(!m_Sampling.Window1.Enabled && !m_Sampling.Window2.Enabled)
				return 0;

			int iRetValue = 0;
			float[] afAngle = m_tqca.Data[0];

			// Find offsets for start of windows
			for(int i = 0; i < afAngle.Length; ++i)
			{
				if(m_Sampling.Window1.Enabled)
				{
					// The start is the first angle at or past Window.Start. The end search runs
					// only on later samples, so the end index always follows the start index.
					if(m_Window1StartOffset < 0)
					{
						if(afAngle[i] >= m_Sampling.Window1.Start)
						{
							m_Window1StartOffset = i;
						} // if
					} // if
					else if(m_Window1EndOffset < 0)
					{
						if(afAngle[i] >= (m_Sampling.Window1.Start + m_Sampling.Window1.Length))
						{
							m_Window1EndOffset = i;
						} // if
					} // else if
				} // if

				if(m_Sampling.Window2.Enabled)
				{
					if(m_Window2StartOffset < 0)
					{
						if(afAngle[i] >= m_Sampling.Window2.Start)
						{
							m_Window2StartOffset = i;
						} // if
					} // if
					else if(m_Window2EndOffset < 0)
					{
						if(afAngle[i] >= (m_Sampling.Window2.Start + m_Sampling.Window2.Length))
						{
							m_Window2EndOffset = i;
						} // if
					} // else if
				} // if
			} // for i

			if(m_Sampling.Window1.Enabled)
			{
				// The ratio is truncated to an integer: 4.0 gives a step of 4, and 2.9 gives 2.
				m_Window1Step = (int)(m_Sampling.BaseResolution / m_Sampling.Window1.Resolution);
				if(m_Window1StartOffset < 0)
				{
					display.Invoke("*** ERROR *** Unable to locate start of decimation window 1", iIndentLevel + 1);
					++iRetValue;
				} // if
				else if(m_Window1EndOffset < 0)
				{
					display.Invoke("*** ERROR *** Unable to locate end of decimation window 1", iIndentLevel + 1);
					++iRetValue;
				} // else
			} // if

			if(m_Sampling.Window2.Enabled)
			{
				m_Window2Step = (int)(m_Sampling.BaseResolution / m_Sampling.Window2.Resolution);
				if(m_Window2StartOffset < 0)
				{
					display.Invoke("*** ERROR *** Unable to locate start of decimation window 2", iIndentLevel + 1);
					++iRetValue;
				} // if
				else if(m_Window2EndOffset < 0)
				{
					display.Invoke("*** ERROR *** Unable to locate end of decimation window 2", iIndentLevel + 1);
					++iRetValue;
				} // else
			} // if

			return iRetValue;
		} // ComputeDecimationOffsets

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				m_fft = base.Parents.Find("FFT", testObj);
				if(m_fft == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "FFT.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if

				m_Sampling = testObj.Sampling;

				m_tqca = base.Parents.Find("tqca", testObj);
				if(m_tqca == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if

				m_trtime = base.Parents.Find("trtime", testObj);
				if(m_trtime == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if

				m_vol = base.Parents.Find("vol", testObj);
				if(m_vol == null)
				{
					display.Invoke("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if

				// Logging on this calculation is pushed to the tqca, trtime and vol parents; the
				// FFT parent is left unchanged.
				if(base.Log)
				{
					m_tqca.Log = true;
					m_trtime.Log = true;
					m_vol.Log = true;
				} // if

				CCalculationProperty prop = base.GlobalProperties.Find("CNL A-Weighting");
				if(prop == null)
				{
					display.Invoke("*** ERROR *** Unable to find A-Weighting property.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if
				m_bAWeighting = (prop.Calculate() == "1");

				prop = base.GlobalProperties.Find("CNL Attenuation Function Type");
				if(prop == null)
				{
					display.Invoke("*** ERROR *** Unable to find Attenation Function Type property.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if
				m_strSAFType = prop.Calculate();

				prop = base.GlobalProperties.Find("User Defined Attenuation Function");
				if(prop == null)
				{
					display.Invoke("*** ERROR *** Unable to find User Defined Attenuation Function property.", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if
				m_strSAFFile = prop.Calculate();

				prop = base.GlobalProperties.Find("FFT Start Angle");
				if(prop == null)
				{
					display.Invoke("*** ERROR *** Unable to find FFT start angle property", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if
				// Int32.Parse throws on a fractional or empty value, and the catch below reports
				// it.
				m_iStart = Int32.Parse(prop.Calculate());

				prop = base.GlobalProperties.Find("FFT End Angle");
				if(prop == null)
				{
					display.Invoke("*** ERROR *** Unable to fin FFT end angle property", iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // if
				m_iEnd = Int32.Parse(prop.Calculate());

				// The output takes its size from the FFT calculation.
				base.SetDataSize(m_fft);

				if(m_strSAFType == "Standard")
				{
					iRetValue += SetSplineX(display, iIndentLevel);
					iRetValue += SetSplineY(display, iIndentLevel);
				} // if
				else if(m_strSAFType == "User Defined")
				{
					iRetValue += SetSAFSplines(display, iIndentLevel);
				} // else if
				else
				{
					display.Invoke(string.Format("*** ERROR *** Unknown SAF type '{0}'", m_strSAFType), iIndentLevel + 1);
					++iRetValue;
					base.CancelProcessing(display, iIndentLevel);
					return iRetValue;
				} // else

				// One second derivative per knot. Passing n = Length-1 and 1e31 for both end
				// slopes gives zero second derivatives at both ends.
				m_afSplineD2Y = new float[m_afSplineX.Length];
				iRetValue += Spline(m_afSplineX, m_afSplineY, m_afSplineD2Y.Length-1, 1.0E31F, 1.0E31F, m_afSplineD2Y, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iRetValue;
			} // catch

			return iRetValue;
		} // PreCalculate

		/// <summary>
		/// Loads user knots from m_strSAFFile as trimmed, non-blank lines of the form
		/// "frequency,dB". Lines without a comma, or that fail to parse, are dropped without
		/// notice. An error is counted only when no line survives. The frequencies must ascend for
		/// the bisection in Splint.
		/// </summary>
		private int SetSAFSplines(MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;

			StreamReader sr = null;

			if(!File.Exists(m_strSAFFile))
			{
				display.Invoke(string.Format("*** ERROR *** SAF file '{0}' was not found", m_strSAFFile), iIndentLevel + 1);
				++iRetValue;
			} // if
			else
			{
				string strPoint;
				ArrayList alPoints = new ArrayList();
				sr = new StreamReader(m_strSAFFile);
				while((strPoint = sr.ReadLine()) != null)
				{
					strPoint =  strPoint.Trim();
					if(strPoint.Length == 0)
						continue;

					alPoints.Add(strPoint);
				} // while

				sr.Close();

				ArrayList alFreqs = new ArrayList();
				ArrayList alValues = new ArrayList();
				
				for(int i = 0; i < alPoints.Count; ++i)
				{
					strPoint = (string)alPoints[i];
					int iComma = strPoint.IndexOf(',');
					if(iComma >= 0)
					{
						try
						{
							// The text splits at the first comma, so "1000,-97" gives 1000 Hz and
							// -97 dB; float.Parse follows the current culture's decimal separator.
							float fFreq = float.Parse(strPoint.Substring(0, iComma));
							float fDB = float.Parse(strPoint.Substring(iComma+1));
							alFreqs.Add(fFreq);
							alValues.Add(fDB);
						} // try
						catch(Exception) {}	// ignore
					} // if
				} // for

				if(alFreqs.Count != alValues.Count || alFreqs.Count == 0)
				{
					display.Invoke(string.Format("*** ERROR *** SAF File '{0}' contains invalid data", m_strSAFFile), iIndentLevel + 1);
					++iRetValue;
				} // if
				else
				{
					// A (0, 0) placeholder at index 0 makes both arrays 1-based like the built-in
					// table; the spline code never reads index 0.
					alFreqs.Insert(0, 0f);
					alValues.Insert(0, 0f);

					m_afSplineX = new float[alFreqs.Count];
					alFreqs.CopyTo(m_afSplineX);

					m_afSplineY = new float[alValues.Count];
					alValues.CopyTo(m_afSplineY);
				} // if
			} // else

			return iRetValue;
		} // SetSAFSplines

		private int SetSplineX(MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				// Array starts at index 1
				m_afSplineX = new float[18];
				// The knot frequencies ascend from 200 Hz to 8000 Hz, as the bisection in Splint
				// requires.
				m_afSplineX[1] = 200;
				m_afSplineX[2] = 250;
				m_afSplineX[3] = 315;
				m_afSplineX[4] = 400;
				m_afSplineX[5] = 500;
				m_afSplineX[6] = 630;
				m_afSplineX[7] = 800;
				m_afSplineX[8] = 1000;
				m_afSplineX[9] = 1250;
				m_afSplineX[10] = 1600;
				m_afSplineX[11] = 2000;
				m_afSplineX[12] = 2500;
				m_afSplineX[13] = 3150;
				m_afSplineX[14] = 4000;
				m_afSplineX[15] = 5000;
				m_afSplineX[16] = 6300;
				m_afSplineX[17] = 8000;
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				base.Status = CalculationStatus.Done;
				++iRetValue;
			} // catch

			return iRetValue;
		}// SetSplineX

		private int SetSplineY(MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				// Array starts at index 1
				m_afSplineY = new float[18];
				// Paired index by index with m_afSplineX, e.g. -97 dB at 1000 Hz.
				m_afSplineY[1] = -130.2f;
				m_afSplineY[2] = -124.9f;
				m_afSplineY[3] = -119.9f;
				m_afSplineY[4] = -114.7f;
				m_afSplineY[5] = -109.8f;
				m_afSplineY[6] = -105.1f;
				m_afSplineY[7] = -100.8f;
				m_afSplineY[8] = -97;
				m_afSplineY[9] = -94;
				m_afSplineY[10] = -92;
				m_afSplineY[11] = -91.1f;
				m_afSplineY[12] = -90.9f;
				m_afSplineY[13] = -91.5f;
				m_afSplineY[14] = -95;
				m_afSplineY[15] = -99;
				m_afSplineY[16] = -107.3f;
				m_afSplineY[17] = -117.1f;
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iRetValue;
			} // catch

			return iRetValue;
		} // SetSplineY

		/// <summary>
		/// Solves for the second derivative at 1-based knots 1..n into afY2. yp1 and ypn are the
		/// end slopes, and a value above 0.99e30 sets that end's second derivative to zero instead.
		/// A forward sweep stores intermediate terms in u, then back-substitution fills afY2. The
		/// frequencies in afX must be strictly ascending so that no interval width is zero.
		/// </summary>
		private int Spline(float[] afX, float[] afY, int n, float yp1, float ypn, float[] afY2, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				int i, k;
				float p, qn, sig, un;
				float[] u = new float[n];

				if(yp1 > 0.99E30)
					afY2[1]=u[1]=0.0f;
				else
				{
					afY2[1]=-0.5f;
					u[1]=(3.0f/(afX[2]-afX[1]))*((afY[2]-afY[1])/(afX[2]-afX[1])-yp1);
				}// if

				for(i=2; i<=n-1; ++i)
				{
					sig=(afX[i]-afX[i-1])/(afX[i+1]-afX[i-1]);
					p=sig*afY2[i-1]+2.0f;
					afY2[i]=(sig-1.0f)/p;
					u[i]=(afY[i+1]-afY[i])/(afX[i+1]-afX[i]) - (afY[i]-afY[i-1])/(afX[i]-afX[i-1]);
					u[i]=(6.0f*u[i]/(afX[i+1]-afX[i-1])-sig*u[i-1])/p;
				} // for

				if (ypn > 0.99E30)
                    qn=un=0.0f;
				else
				{
                    qn=0.5f;
					un=(3.0f/(afX[n]-afX[n-1]))*(ypn-(afY[n]-afY[n-1])/(afX[n]-afX[n-1]));
				} // else

				// Each second derivative depends on the next one, so this pass has to run downward
				// from n-1.
				afY2[n]=(un-qn*u[n-1])/(qn*afY2[n-1]+1.0f);
				for(k=n-1;k>=1;--k) 
					afY2[k]=afY2[k]*afY2[k+1]+u[k];
				u=null;
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				base.Status = CalculationStatus.Done;
				++iRetValue;
			} // catch

			return iRetValue;
		}// Spline

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				// If any window cannot be located, the calculation ends for this run with Status
				// set to Done.
				if(ComputeDecimationOffsets(display, iIndentLevel) != 0)
				{
					base.Status = CalculationStatus.Done;
					return 1;
				} // if

				float[] afFftData = ConvertArrayData(m_fft.Data[iCurrentCycle]);
				float[] afDataNew = new float[afFftData.Length];
				afFftData.CopyTo(afDataNew, 0);

				// Sets m_fFreqStep for this cycle; this must happen before the loop below places
				// each bin at its frequency.
				iRetValue += CalculateCycleFreqStep(iCurrentCycle, display, iIndentLevel);

				if(iCurrentCycle == 0)
					m_fFreqStep1 = m_fFreqStep;

				double f2 = 424.36;
				double f1 = 11599.29;
				double f3 = 1.4884e+08;
				double f4 = 544496.41;
				double dNorm = 0.794346396;

				for(int i = 0; i < afDataNew.Length; ++i)
				{
					double dFreq = m_fFreqStep * i;

					// The factor scales with the fourth power of frequency, so bin 0 (0 Hz) is
					// multiplied by zero; dividing by dNorm rescales the whole curve.
					if(m_bAWeighting)
					{
						double dF2 = dFreq * dFreq;
						double dRa = f3 * Math.Pow(dFreq, 4) / ((dF2 + f2) * (dF2 + f3) * Math.Pow((dF2 + f1), 0.5) * Math.Pow((dF2 + f4), 0.5));
						dRa /= dNorm;
						afDataNew[i] = (float)(afDataNew[i] * dRa);
					} // if

					// interpolate the structure attenuation function (dStructFunc)
					double dStructFunc;
					// Outside the knot range, Splint extrapolates from the first or last interval.
					Splint(m_afSplineX, m_afSplineY, m_afSplineD2Y, m_afSplineD2Y.Length-1, dFreq, out dStructFunc, display, iIndentLevel);
					// Converts dB to an amplitude ratio: -97 dB at 1000 Hz gives 10^(-4.85), about
					// 1.41e-5.
					dStructFunc = Math.Pow(10.0, dStructFunc / 20.0);

					afDataNew[i] = (float)(afDataNew[i] * dStructFunc);
				} // for

				// The cycle's output becomes the weighted array, whose length is the decimated FFT
				// length.
				base.Data[iCurrentCycle] = afDataNew;
			}
			catch(Exception e)
			{
				MessageBox.Show("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
				base.Status = CalculationStatus.Done;
				++iRetValue;
			} // catch

			return iRetValue;
		}// Calculate

		/// <summary>
		/// Checks that the time at the FFT start angle comes before the time at the end angle, then
		/// sets m_fFreqStep. The angle and time traces are decimated the same way, so the index
		/// where the angle reaches m_iStart picks the matching time. The end search continues from
		/// that index.
		/// </summary>
		private int CalculateCycleFreqStep(int iCycle, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;

			try
			{
				float[] afAngle = ConvertArrayData(m_tqca.Data[0]);
				float[] afTime = ConvertArrayData(m_trtime.Data[iCycle]);
				float fT1 = afTime[0];
				float fT2 = afTime[(afTime.Length - 1)];

				int i;
				for(i = 0; i < afAngle.Length; ++i)
				{
					if(afAngle[i] >= m_iStart)
					{
						fT1 = afTime[i];
						break;
					} // if
				} // for

				for(; i < afAngle.Length; ++i)
				{
					if(afAngle[i] >= m_iEnd)
					{
						fT2 = afTime[i];
						break;
					} // if
				} // for

				// If neither angle is found, fT1 and fT2 stay at the ends of the trace, so the
				// check passes.
				if(fT1 >= fT2)
				{
					display.Invoke("ERROR: Invalid time index", iIndentLevel + 1);
					++iRetValue;
					base.Status = CalculationStatus.Done;
					return iRetValue;
				} // if

				// The FFT zero-pads the window over the whole cycle, so the bin width is 1 / cycle
				// duration of its Length samples, as in CFFT.
				float[] afCycleTime = m_trtime.Data[iCycle];
				// E.g. 1000 samples spanning 0.0999 s: 999 / (0.0999 * 1000) = 10 Hz per bin. This
				// step uses the raw, undecimated trtime samples.
				m_fFreqStep = (float)(afCycleTime.Length - 1) / ((afCycleTime[afCycleTime.Length - 1] - afCycleTime[0]) * afCycleTime.Length);
			}
			catch(Exception e)
			{
				MessageBox.Show("*** ERROR *** Exception Caunght!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
				base.Status = CalculationStatus.Done;
				++iRetValue;
			} // catch

			return iRetValue;
		} // CalculateCycleFreqStep

		/// <summary>
		/// Bisection over knots 1..n finds the pair klo, khi that brackets fFreq, and the cubic is
		/// built from the two knot values and their second derivatives. E.g. 1000 Hz on the
		/// built-in table narrows to klo 8 (1000 Hz) and khi 9, where A = 1 and B = 0, so the
		/// result is exactly -97.
		/// </summary>
		private int Splint(float[] afX, float[] afY, float[] afD2Y, int n, double fFreq, out double dStructFunc, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			dStructFunc = 0.0;
			try
			{
				int klo = 1;
				int khi = n;
				while(khi - klo > 1)
				{
					int k = (khi + klo) >> 1;
					if(afX[k] > fFreq)
						khi = k;
					else
						klo = k;
				} // while
				
				float h = (float)afX[khi] - (float)afX[klo];
				// Equal neighbouring frequencies make h zero; this case is reported and counted.
				if(h == 0.0)
				{
					display.Invoke("Bad afX", iIndentLevel + 1);
					++iRetValue;
				} // if

				float A = (float)((afX[khi] - fFreq)/h);
				float B = (float)((fFreq - afX[klo])/h);
				dStructFunc = A * afY[klo] + B * afY[khi] + ((A*A*A-A)*afD2Y[klo] + (B*B*B-B)*afD2Y[khi]) * (h*h)/6.0;
			}	// try
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iRetValue;
			} // catch

			return iRetValue;
		} // Splint

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			try
			{
				m_fft = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
				m_afSplineX = null;
				m_afSplineY = null;
				m_afSplineD2Y = null;
				
				// Resetting to -1 makes ComputeDecimationOffsets search again on the next run. The
				// steps are recomputed there whenever a window is enabled.
				m_Window1StartOffset = -1;
				m_Window1EndOffset = -1;
				m_Window2StartOffset = -1;
				m_Window2EndOffset = -1;
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				base.Status = CalculationStatus.Done;
				++iRetValue;
			}

			return iRetValue;
		} // PostCalculate()

		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			strFileName = "";
			try
			{
				iRetValue += base.SetFile(out strFileName, file, display, iIndentLevel);

				// Overrides the base settings: the horizontal axis is scaled by cycle 0's bin
				// width, so every cycle is plotted on that grid even if its own bin width
				// differed.
				file.HorzUnits.Name = "Frequency (Hz) Based on RPM of First Cycle";
				file.HorzUnits.Scale = m_fFreqStep1;
			}
			catch(Exception e)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" +
					e.ToString() + "\n", iIndentLevel);
				++iRetValue;
			} // catch

			return iRetValue;
		} // SetFile
	} // CCNLTrace
} // QUATETRA.Calculations.NVH
