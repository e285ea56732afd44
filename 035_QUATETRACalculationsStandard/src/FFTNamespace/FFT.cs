/*
 * Turns one cycle of a raw trace into an amplitude spectrum. FFTGlobalClass gives an in-place
 * radix-2 transform on 1-based double arrays: realft treats n real samples as n/2 complex ones,
 * transforms them with four1 and unpacks the positive-frequency half. CFFT caches its parents and
 * the start and end angles in PreCalculate. Its Calculate works out the frequency step on cycle 0,
 * zeroes samples outside the crank-angle window and hands a copy to rdft. rdft resamples the copy
 * to a power-of-two length, calls realft and writes bin magnitudes back in place. SetFile then
 * labels the horizontal axis with that step.
 */
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Units;

namespace FFTNamespace
{
    using System;

    /// <summary>
    /// These routines index from 1, so element 0 of any array passed in is never touched, and the
    /// array needs one element more than the data it holds.
    /// </summary>
    public static class FFTGlobalClass
    {
        /// <summary>
        /// Complex points are interleaved, with the real part at an odd index and the imaginary
        /// part at the next even index, for nn points in fftResult[1..2nn]. Exceptions are shown in
        /// a message box and not rethrown, so callers get no error count.
        /// </summary>
        private static void four1(double[] fftResult, ulong nn)
        {
	        try
	        {
		        /*
		        Replaces data[1..2*nn] by its discrete Fourier transform.
		        data is a complex array of length nn or, equivalently, a real array of length 2*nn. nn MUST
		        be an integer power of 2 (this is not checked for!).
		        */

		        ulong n, mmax, m, j, istep, i;
		
		        double wtemp, wr, wpr, wpi, wi, theta;
		        double tempr, tempi;

		        // n counts doubles, and j tracks the bit-reversed position of i. For nn=4 the only
		        // swap is between the pairs at 3,4 and 5,6, that is complex points 1 and 2,
		        // because binary 01 reversed is 10.
		        n = nn << 1;
		        j = 1;

		        for (i = 1; i < n; i += 2) {
			        if (j > i) {
				        double swap = fftResult[j];
				        fftResult[j] = fftResult[i];
				        fftResult[i] = swap;
				        swap = fftResult[(j)+1];
				        fftResult[(j)+1] = fftResult[(i)+1];
				        fftResult[(i)+1] = swap;
			        }
			        m = nn;
			        // This increments j in bit-reversed order: leading set bits are cleared from
			        // the top, then the first clear bit is set.
			        while (m >= 2 && j > m) {
				        j -= m;
				        m >>= 1;
			        }
			        j += m;
		        }
		        mmax = 2;

		        // Each pass doubles the butterfly span mmax, from 2 up to n, merging transforms of
		        // half the length.
		        while (n > mmax) {
			        istep = mmax << 1;
			        // theta = 2π/mmax is the twiddle angle step for this span; its positive sign
			        // fixes the sign of the transform's exponent.
			        theta = 6.28318530717959/mmax;

			        wtemp = Math.Sin(0.5*theta);
			        // wpr = −2·sin²(θ/2) = cos θ − 1 and wpi = sin θ let the twiddle w = wr + i·wi
			        // be rotated by θ without calling Sin and Cos on every step. Using cos θ − 1
			        // keeps precision when θ is small.
			        wpr = -2.0*wtemp*wtemp;
			        wpi = Math.Sin(theta);
			        wr = 1.0;
			        wi = 0.0;

			        for (m = 1; m < mmax; m += 2) {
				        i = m;
				        while (i <= n) {
					        // Butterfly: the point at j, mmax doubles after i, is multiplied by w,
					        // then subtracted from and added to the point at i.
					        j = i + mmax;

					        tempr = wr*fftResult[j] - wi*fftResult[(j)+1];
					        tempi = wr*fftResult[(j)+1] + wi*fftResult[j];
					        fftResult[j] = fftResult[i] - tempr;
					        fftResult[(j)+1] = fftResult[(i)+1] - tempi;
					        fftResult[i] += tempr;
					        fftResult[(i)+1] += tempi;

					        i += istep;
				        }

				        // wtemp keeps the old wr so that wi is updated from the value before
				        // rotation; together the two lines multiply w by e^{iθ}.
				        wr = (wtemp = wr)*wpr - wi*wpi + wr;
				        wi = wi*wpr + wtemp*wpi + wi;
			        }
			        mmax = istep;
		        }
	        }
	        catch (System.Exception e)
	        {
		        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
	        }
        }

        public static void realft(double[] fftResult, int iLength)
        {
	        try
	        {
		        /*
		        Calculates the Fourier transform of a set of iLength real data points. Replaces this data (which
		        is stored in array data[1..n]) by the positive frequency half of its complex Fourier transform.
		        The real-valued first and last components of the complex transform are returned as elements
		        data[1] and data[2], respectively. iLength must be a power of 2.
		        */

		        ulong i, i1, i2, i3, i4, np3;

		        double h1r, h1i, h2r, h2i;
		        double theta;

		        double c1 = 0.5;
		        double c2 = -0.5;

		        // θ = π/(n/2) = 2π/n, the angle step used to unpack the n/2-point complex result.
		        theta=3.141592653589793/((double) (iLength >> 1));

		        // The n real samples are transformed as n/2 complex points, even samples as real
		        // parts and odd samples as imaginary parts; the loop below separates the two
		        // interleaved transforms.
		        four1(fftResult, (ulong) iLength >> 1);

		        double wtemp = Math.Sin(0.5*theta);
		        double wpr = -2.0*wtemp*wtemp;
		        double wpi = Math.Sin(theta);
		        // w starts at angle θ rather than 0, because frequency 0 is handled after the
		        // loop.
		        double wr = 1.0+wpr;
		        double wi = wpi;

		        // i3 and i4 mirror i1 and i2 from the end. For n=16, np3=19: i=2 gives i1=3, i2=4,
		        // i3=15, i4=16, and i=4 gives 7, 8, 11, 12. The loop stops at n/4 because each
		        // step fills a mirrored pair.
		        np3=(ulong)(iLength + 3);

		        for (i = 2; i <= (ulong) (iLength >> 2); i++) 
		        {
			        i4 = 1+(i3=np3-(i2=1+(i1=i+i-1)));
			        // h1 is the half-sum (even-sample part) and h2 the half-difference (odd-sample
			        // part) of a bin and its mirrored conjugate; c2 = −0.5 selects the forward
			        // direction.
			        h1r=c1*(fftResult[i1]+fftResult[i3]);
			        h1i=c1*(fftResult[i2]-fftResult[i4]);
			        h2r = -c2*(fftResult[i2]+fftResult[i4]);
			        h2i=c2*(fftResult[i1]-fftResult[i3]);

			        // Even and odd parts are recombined with twiddle w, and both mirrored bins are
			        // written at once.
			        fftResult[i1]=h1r+wr*h2r-wi*h2i;
			        fftResult[i2]=h1i+wr*h2i+wi*h2r;
			        fftResult[i3]=h1r-wr*h2r+wi*h2i;
			        fftResult[i4] = -h1i+wr*h2i+wi*h2r;

			        wr=(wtemp=wr)*wpr-wi*wpi+wr;
			        wi=wi*wpr+wtemp*wpi+wi;
		        }

		        // The frequency-0 and Nyquist terms are both real, so they are packed into
		        // elements 1 and 2 as their sum and difference.
		        fftResult[1]=(h1r=fftResult[1])+fftResult[2];
		        fftResult[2]=h1r-fftResult[2];
	        }
            catch (System.Exception e)
	        {
		        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
    }
}

namespace QUATETRA.Calculations.Standard
{
    using System;
    using FFTNamespace;

    /// <summary>
    /// Amplitude spectrum of the raw trace with samples outside the start/end crank-angle window
    /// zeroed; bin spacing comes from the time span of the whole first cycle.
    /// </summary>
    public class CFFT : CCalculation
    {
        /// <summary>
        /// Parent references cached by PreCalculate and cleared by PostCalculate.
        /// </summary>
        private CCalculation m_raw = null;
        private CCalculation m_tqca = null;
        private CCalculation m_trtime = null;
        private CCalculation m_vol = null;
        /// <summary>
        /// Crank-angle window bounds, parsed as whole numbers from the global properties.
        /// </summary>
        private int m_iStart	= 0;
        private int m_iEnd		= 0;
        /// <summary>
        /// Bin spacing set on cycle 0 by CalculateFreqStep and read by SetFile.
        /// </summary>
        private float m_fFreqStep = 0;

        public CFFT()
        {
            this.Name = "FFT";
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Standard";
            this.Settings.UnitType = "PRESSURE";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableIntakeManifold = true;
            this.Settings.EnableExhaustManifold = true;
            this.Settings.EnableGenericTestObject = true;

            // PreCalculate reads the window from global properties named "FFT Start Angle" and
            // "FFT End Angle" and cancels if either cannot be found.
            this.GlobalProperties.Add(new CFFTStartAngleProperty());
            this.GlobalProperties.Add(new CFFTEndAngleProperty());
        }

        public override int AddDependencies(
            CTestObject testObj, 
            CCalculationCollection calcList, 
            CCalculations calculations, 
            CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, 
            int iIndentLevel)
        {
            int iResult = 0; 
            try
            {
	            iResult += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
	            iResult += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
	            iResult += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
	            // Volume is required only for cylinders; for other test objects m_vol is never
	            // looked up and stays null.
	            if (testObj is CCylinder != false)
	            {
		            iResult += base.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
	            }
            }
            catch (System.Exception e)
            {
	            display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
	            iResult++;
            }
            return iResult;
        }

        /// <summary>
        /// PreCalculate.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
	            m_raw = Parents.Find("RAW", testObj);
	            if (null == m_raw)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW" + ".", iIndentLevel + 1);
		            iResult++;
		            CancelProcessing(display, iIndentLevel);
		            return iResult;
	            }
	            m_tqca = Parents.Find("tqca", testObj);
	            if (null == m_tqca)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
		            iResult++;
		            CancelProcessing(display, iIndentLevel);
		            return iResult;
	            }
	            m_trtime = Parents.Find("trtime", testObj);
	            if (null == m_trtime)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
		            iResult++;
		            CancelProcessing(display, iIndentLevel);
		            return iResult;
	            }
	            if (testObj is CCylinder != false)
	            {
		            m_vol = Parents.Find("vol", testObj);
		            if (null == m_vol)
		            {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
			            iResult++;
			            CancelProcessing(display, iIndentLevel);
			            return iResult;
		            }
	            }
	            CCalculationProperty prop = GlobalProperties.Find("FFT Start Angle");
	            if (null == prop)
	            {
		            display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
		            iResult++;
		            CancelProcessing(display, iIndentLevel);
		            return iResult;
	            }
	            // A value that is not an integer makes int.Parse throw; the catch below counts it
	            // as one error without cancelling.
	            m_iStart = int.Parse(prop.Calculate());
	            prop = GlobalProperties.Find("FFT End Angle");
	            if (null == prop)
	            {
		            display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
		            iResult++;
		            CancelProcessing(display, iIndentLevel);
		            return iResult;
	            }
	            m_iEnd = int.Parse(prop.Calculate());

	            if (Log)
	            {
		            m_tqca.Log = true;
		            m_trtime.Log = true;
		            if (null != m_vol)
		            {
			            m_vol.Log = true;
		            }
	            }

	            SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
	            iResult++;
            }
            return iResult;
        }


        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
	            float[] pRaw = m_raw.Data[iCurrentCycle];
	            float[] tqca = m_tqca.Data[0];
	
	            float[] output = new float[pRaw.Length];
	            // Work is done on a copy, so the zeroing and the in-place transform leave the RAW
	            // parent's data unchanged.
	            pRaw.CopyTo(output, 0);

	            // The frequency step comes from the first cycle only and is reused for every later
	            // cycle's axis.
	            if (0 == iCurrentCycle)
	            {
		            iResult += CalculateFreqStep(display, iIndentLevel);
	            }

	            for (int i=0; i<output.Length; i++)
	            {
		            // Bounds are inclusive: with start −30 and end 90, a sample at −31 is zeroed
		            // and one at −30 is kept. tqca comes from its first cycle and must be at least
		            // as long as the raw cycle.
		            if (tqca[i] < m_iStart || tqca[i] > m_iEnd)
		            {
			            output[i] = 0;
		            }
	            }

	            // rdft overwrites output with magnitudes, or leaves it unchanged when the length
	            // is outside 16 to 32768.
	            rdft(output);

	            this.Data[iCurrentCycle] = output;
            }
            catch (System.Exception e)
            {
	            display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
	            iResult++;
            }
            return iResult;
        }

        private int CalculateFreqStep(MessageDisplayer2 display, int iIndentLevel)
        {
	        int iResult = 0;
	        try
	        {
		        float[] tqca = m_tqca.Data[0];
		        float[] trtime = m_trtime.Data[0];

		        // start is the time of the first sample at or past the start angle, falling back
		        // to the first time. The end search continues from that index, so end cannot come
		        // from an earlier sample.
		        float start = trtime[0];
		        int i;
		        for (i=0; i<tqca.Length; i++)
		        {
			        if (tqca[i] >= m_iStart)
			        {
				        start = trtime[i];
				        break;
			        }
		        }

		        float end = trtime[trtime.Length-1];
		        for ( ; i<tqca.Length; i++)
		        {
			        if (tqca[i] >= m_iEnd)
			        {
				        end = trtime[i];
				        break;
			        }
		        }

		        // These two times only check that the window is neither empty nor reversed; the
		        // step itself uses the whole trace. For example, 720 samples over 0.06 s give
		        // 719/(0.06×720) ≈ 16.64 Hz.
		        if (start >= end)
		        {
			        display("*** ERROR *** Invalid time index", iIndentLevel+1);
			        iResult++;
			        CancelProcessing(display, iIndentLevel);
			        return iResult;
		        }

		        // Bin spacing is 1 / cycle duration, since the zero-padded transform spans the
		        // whole trace of trtime.Length samples.
		        m_fFreqStep = (float) (trtime.Length - 1) / ((trtime[trtime.Length-1] - trtime[0]) * trtime.Length);
	        }
	        catch (System.Exception e)
	        {
		        // Unlike the other catches, this one shows a message box, cancels processing and
		        // counts one error.
		        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                CancelProcessing(display, iIndentLevel);
                iResult++;
	        }
	        return iResult;
        }

        private void rdft(float[] output)
        {
	        try
	        {
		        // Lengths below 16 or above 32768 return early, leaving output as the windowed
		        // time-domain copy.
		        int nSamples = output.Length;
		        if (nSamples < (1<<4) || nSamples > (1<<15))
		        {
			        return;
		        }

		        int nFFT;
		        // nFFT becomes the smallest power of two that is at least nSamples and at least
		        // 16; 720 gives 1024. It is always less than 2·nSamples.
		        for (nFFT = (1<<4); nFFT < nSamples; nFFT = nFFT << 1) 
		        {}

		        double[] data = new double[nFFT];

		        int i;
		        for (i=0; i < nFFT; i++) 
		        {
			        // Linear interpolation stretches nSamples points over nFFT, with point i at
			        // source position i·N/nFFT. For N=720 and nFFT=1024, i=1 lies at 0.703,
			        // between samples 0 and 1. Positions at or past N−1 take the last sample.
			        double j = i * (double) nSamples / (double) nFFT;
			        int k = (int) j;
			        if (k >= (nSamples - 1)) 
			        {
				        data[i] = output[nSamples - 1];
			        }
			        else 
			        {
				        data[i] = output[k] + (j - k) * (output[k + 1] - output[k]);
			        }
                }

                // One extra leading element is needed because realft indexes from 1.
                double[] fftResult = new double[data.Length + 1];
                data.CopyTo(fftResult, 1);
                FFTGlobalClass.realft(fftResult, nFFT);

                // Scaling by 2/nFFT turns bin magnitudes into single-sided amplitudes.
                double norm = 2.0 / nFFT;
                // Bin 0 is cleared because elements 1 and 2 hold the packed DC and Nyquist terms,
                // not one complex bin.
                output[0] = 0;
                for (i=1; i<nFFT/2; i++)
                {
                    // Bin i has its real part at 2i+1 and its imaginary part at 2i+2; bins 1 to
                    // nFFT/2−1 are written, for example 1 to 511 when nFFT=1024.
                    output[i] = (float) (norm * Math.Sqrt(fftResult[(2*i)+1] * fftResult[(2*i)+1] + fftResult[(2*i)+2] * fftResult[(2*i)+2]));
                }
                // The remaining slots up to nSamples are zeroed, 512 to 719 in that example;
                // because nFFT < 2·nSamples, nFFT/2 never goes past nSamples.
                for ( ; i<nSamples; i++)
                {
                    output[i] = 0;
                }
	        }
	        catch (System.Exception e)
	        {
		        System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
	        }
        }


        /// <summary>
        /// PostCalculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
	        int iResult = 0;
	        try
	        {
		        // Only the references are dropped; m_fFreqStep and the window bounds stay set.
		        m_raw = null;
		        m_tqca = null;
		        m_trtime = null;
		        m_vol = null;
	        }
	        catch (System.Exception e)
	        {
		        display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
		        iResult++;
	        }
	        return iResult;
        }

        /// <summary>
        /// SetFile.
        /// </summary>
        protected override int SetFile(out string strFileName, QUATETRA.FileIO.CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
	        int iResult = 0; strFileName = "";
	        try
	        {
		        iResult += base.SetFile(out strFileName, file, display, iIndentLevel);
		        file.HorzUnits.Name = "Frequency (Hz) Based on RPM of First Cycle";
		        // The scale is the bin spacing found on cycle 0, or whatever m_fFreqStep last held
		        // (initially 0) if that step was never computed.
		        file.HorzUnits.Scale = m_fFreqStep;
	        }
	        catch (System.Exception e)
	        {
		        display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
		        iResult++;
	        }
	        return iResult;
        }


    }
}
