/*
 * Produces a volume trace whose channel count matches the "RAW" trace, with every channel holding
 * the "vol" volume curve. AddDependencies declares both parents. PreCalculate finds them and sizes
 * the output: the number of channels comes from RAW and the length from vol. Calculate copies the
 * volume into each channel, and PostCalculate drops both parent references.
 */
namespace QUATETRA.Calculations.Raw {
	using System;
	using QUATETRA.Engine;
	using QUATETRA.FileIO;

	/// <summary>
	/// Summary description for volume.
	/// </summary>
	public class CVolume: CCalculation {
		public CVolume() {
			Name = "Volume";
			Settings.Type = CalculationTypes.Trace;
			Settings.Group = "Raw";
			Settings.UnitType = "VOLUME";
			Settings.EnableCylinder = true;
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		public override Int32 AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, Int32 iIndentLevel)
		{
			Int32 iErrorCount = 0;
			try {
				// Both parents must be registered here, because PreCalculate cancels if either
				// cannot be found.
				iErrorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrorCount += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}

		/// <summary>
		/// These references are set in PreCalculate, used in Calculate and cleared in
		/// PostCalculate, so Calculate depends on PreCalculate having succeeded.
		/// </summary>
		CCalculation m_vol;
		CCalculation m_presTrace;

		/// <param name="testObj">test object used to evaluate the calculation</param>
		protected override Int32 PreCalculate(CTestObject testObj, MessageDisplayer2 display, Int32 iIndentLevel) {
			Int32 iErrorCount = 0;
			try {
				m_presTrace = Parents.Find("RAW", testObj);
				if (m_presTrace == null) {
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel);
					return iErrorCount;
				}
				m_vol = Parents.Find("vol", testObj);
				if (m_vol == null) {
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol", iIndentLevel + 1);
					iErrorCount++;
					CancelProcessing(display, iIndentLevel);
					return iErrorCount;
				}
				// For example, a RAW trace with 4 channels and a vol trace of 720 samples gives
				// four arrays of 720 floats each.
				Data = new float[m_presTrace.Data.Length][];
				for(Int32 i = 0; i < Data.Length; i++) {
					Data[i] = new float[m_vol.Data[0].Length];
				}
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
				CancelProcessing(display, iIndentLevel);
			}
			return iErrorCount;
		}

		/// <param name="iCurrentCycle">cycle number of current cycle</param>
		/// <param name="testObject">test object used to evaluate the calculation</param>
		protected override Int32 Calculate(Int32 iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, Int32 iIndentLevel) {
			Int32 iErrorCount = 0;
			try {
				// This runs for every cycle, but each cycle copies the same vol channel 0 into
				// every channel, because volume does not vary from cycle to cycle.
				for (Int32 i = 0; i < Data.Length; i++) {
					m_vol.Data[0].CopyTo(Data[i], 0);
				}
				Status = CalculationStatus.Done;
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
				CancelProcessing(display, iIndentLevel);
			}
			return iErrorCount;
		}

		/// <param name="testObj">test object used to evaluate the calculation</param>
		protected override Int32 PostCalculate(CTestObject testObj, MessageDisplayer2 display, Int32 iIndentLevel) {
			Int32 iErrorCount = 0;
			try {
				// Releasing the references keeps the parents' data from being held between runs.
				m_presTrace = null;
				m_vol = null;
			}
			catch (Exception x) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + x.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
