/*
 * Reduces each cycle's CNLTrace spectrum to one decibel value. The bins from 178 Hz up to 8910 Hz
 * are squared and summed, converted to dB with a fixed 91 dB added, and optionally raised by a
 * user correction. AddDependencies requests the CNLTrace and trtime calculations. PreCalculate
 * looks them up and reads the two correction properties into fields, and Calculate uses those
 * fields once per cycle, so it relies on PreCalculate having succeeded first. PostCalculate drops
 * the parent references again.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.NVH
{
	public class CCNL : CCalculation
	{
		/// <summary>
		/// Inclusive lower edge of the summed band: bin j counts once j times the bin width reaches
		/// 178.
		/// </summary>
		private const int LOW_BOUNDARY = 178;	// Hz
		/// <summary>
		/// Exclusive upper edge: the loop stops at the first bin whose frequency reaches 8910.
		/// </summary>
		private const int HIGH_BOUNDARY = 8910;	// Hz
		private CCalculation m_cnlTrace;
		private CCalculation m_trTime;
		private bool m_bApplyOffset;
		private float m_fOffset;
		/// <summary>
		/// Bin width in Hz, recomputed at the start of every Calculate from that cycle's trtime
		/// samples.
		/// </summary>
		private float m_fFreqStep;

		public CCNL()
		{
			try
			{
				base.Name = "CNL";
				base.Settings.Type = CalculationTypes.Parameter;
				base.Settings.Group = "NVH";
				base.Settings.EnableCylinder = true;
				base.Settings.UnitType = "DECIBEL";
				// Only the two correction properties are read here; the A-weighting, attenuation
				// and FFT angle properties are the same ones CCNLTrace registers and reads.
				base.GlobalProperties.Add(new CCNLAWeightingProperty());
				base.GlobalProperties.Add(new CCNLCorrectionProperty());
				base.GlobalProperties.Add(new CCNLCorrectionValueProperty());
				base.GlobalProperties.Add(new CCNLAttenuationFunctionTypeProperty());
				base.GlobalProperties.Add(new CCNLUserDefinedAttenuationFunction());
				base.GlobalProperties.Add(new CFFTStartAngleProperty());
				base.GlobalProperties.Add(new CFFTEndAngleProperty());
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
		} // CCNL

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, 
			CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;
			// The return values of both calls are summed, so a nonzero result from either one
			// propagates to the caller.
			iRetValue += base.AddDependency(testObj, "CNLTrace", calcList, calculations, globalProperties, display, iIndentLevel);
			iRetValue += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
			return iRetValue;
		} // AddDependencies

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;

			// Each lookup failure is reported, counted and cancels processing, and the method
			// returns at once, so the later fields stay unset.
			m_cnlTrace = base.Parents.Find("CNLTrace", testObj);
			if(m_cnlTrace == null)
			{
				display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "CNLTrace.", iIndentLevel + 1);
				++iRetValue;
				base.CancelProcessing(display, iIndentLevel);
				return iRetValue;
			} // if

			m_trTime = base.Parents.Find("trtime", testObj);
			if(m_trTime == null)
			{
				display.Invoke("** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
				++iRetValue;
				base.CancelProcessing(display, iIndentLevel);
				return iRetValue;
			} // if

			// The name comes from a fresh instance, so this lookup follows whatever name
			// CCNLCorrectionProperty sets.
			CCalculationProperty prop = base.GlobalProperties.Find(new CCNLCorrectionProperty().Name);
			if(prop == null)
			{
				display.Invoke("*** ERROR *** Unable to find CNL Correction property.", iIndentLevel + 1);
				++iRetValue;
				base.CancelProcessing(display, iIndentLevel);
				return iRetValue;
			} // if
			// The raw Value is tested rather than Calculate(): anything except "0" or a
			// case-insensitive "false" turns the correction on, e.g. "1" or "True".
			m_bApplyOffset = (prop.Value != "0" && prop.Value.ToLower() != "false");

			prop = base.GlobalProperties.Find(new CCNLCorrectionValueProperty().Name);
			if(prop == null)
			{
				display.Invoke("*** ERROR *** Unable to find CNL Correction Value property.", iIndentLevel + 1);
				++iRetValue;
				base.CancelProcessing(display, iIndentLevel);
				return iRetValue;
			} // if
			// The property is typed Float, so a fractional value such as "1.5" is accepted.
			m_fOffset = Single.Parse(prop.Calculate());

			// The output is sized after the CNLTrace calculation; Calculate writes only element 0
			// of each cycle.
			base.SetDataSize(m_cnlTrace);

			return iRetValue;
		} // PreCalculate

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;

			float[] afTrTime = m_trTime.Data[iCurrentCycle];
			float[] afCNLTrace = m_cnlTrace.Data[iCurrentCycle];

			float fTotalTime = afTrTime[(afTrTime.Length - 1)] - afTrTime[0];
			// Width = sample rate / sample count, since (N-1)/duration is samples per second; e.g.
			// 1000 samples over 0.0999 s give 10000 Hz, and 10000 / 1000 = 10 Hz per bin.
			m_fFreqStep = ((float)(afTrTime.Length - 1)/fTotalTime) / afTrTime.Length;

			// The product is the frequency span the trace covers. Below 10000 Hz an error is
			// counted but the cycle is still computed; 10 Hz bins times 1000 bins is exactly
			// 10000, which passes.
			if(m_fFreqStep * afCNLTrace.Length < 10000)
			{
				display.Invoke("*** ERROR *** Sampling rate to low for cycle: " + (iCurrentCycle+1), iIndentLevel + 1);
				++iRetValue;
			}

			float fTotal = 0;
			// With 10 Hz bins, bins 0-17 are skipped, bins 18-890 (180 Hz to 8900 Hz) are summed,
			// and the loop breaks at bin 891.
			for(int j = 0; j < afCNLTrace.Length; ++j)
			{
				if(j * m_fFreqStep >= HIGH_BOUNDARY)
					break;
				else if(j * m_fFreqStep >= LOW_BOUNDARY)
				{
					fTotal += afCNLTrace[j] * afCNLTrace[j];
				} // else
			} // for j

			// Converts the power sum to dB and adds a fixed 91 dB; a zero sum makes Math.Log10
			// return negative infinity, which carries into the result.
			fTotal = (float)(10 * Math.Log10(fTotal) + 91);

			if(m_bApplyOffset)
				fTotal += m_fOffset;

			base.Data[iCurrentCycle][0] = fTotal;

			return iRetValue;
		} // Calculate

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iRetValue = 0;

			// Clears the parent references; PreCalculate must find them again before the next
			// Calculate.
			m_cnlTrace = null;
			m_trTime = null;

			return iRetValue;
		} // PostCalculate
	} // CCNL
} // QUATETRA.Calculations.NVH
