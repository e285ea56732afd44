// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
	/// <summary>
	/// Computes a per-cycle pressure value from the RAW trace. First it shifts the whole trace so
	/// the pressure at the intake valve close angle becomes zero. Then it integrates the shifted
	/// trace with CMEP.Calculate between the cylinder's intake valve close and exhaust valve open
	/// angles. For the test object named "EA", PreCalculate only sizes the output array; the RAW,
	/// tqca and dVol parents are bound only for other objects.
	/// </summary>
	public class CIMEP_PL : CCalculation
	{
		private CCalculation m_presTrace;
		private CCalculation m_tqca;
		private CCalculation m_dVol;

		public CIMEP_PL()
		{
			Name = "IMEP_PL";
			Settings.Type = CalculationTypes.Parameter;
			Settings.Group = "MEP";
			Settings.UnitType = "PRESSURE";
			Settings.EnableCylinder = true;
			Settings.EnableEngine = true;

			AddEngineAverageProperties();
		}

		public override int AddDependencies(Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
				// Objects other than "EA" add tqca (the angles) and dVol (the volume change) to
				// the base dependencies. "EA" registers only the engine-average dependencies.
				if (testObj.Name != "EA")
				{
					iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iErrorCount += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}

		protected override int PreCalculate(Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
				if (testObj.Name != "EA")
				{

					// find RAW
					m_presTrace = Parents.Find("RAW", testObj);
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "RAW", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

					// find tqca
					m_tqca = Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "tqca", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

					// find dVol
					m_dVol = Parents.Find("dVol", testObj);
					if (m_dVol == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "dVol", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

					// Make space for the calculation Data array
					SetDataSize(m_presTrace);
				}
				else
				{
					// For "EA", Data gets one single-value row per row of the first parent. With
					// no parents, Data is left as it was.
					if (Parents.Count > 0)
					{
						Data = new float[Parents[0].Data.Length][];
						for (int i = 0; i < Data.Length; i++)
							Data[i] = new float[1];
					}
				}
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}

			return iErrorCount;
		}

		protected override int Calculate(int iCurrentCycle, Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
				// Only row 0 of tqca and of dVol is read, whatever the cycle, while RAW supplies a
				// new row for each cycle. CMEP.Calculate pairs entries of these arrays by index.
				float[] tqc = m_tqca.Data[0];
				float[] pres = m_presTrace.Data[iCurrentCycle];
				float[] dVol = m_dVol.Data[0];

				// The valve angles come from a CCylinder, so any other object type throws here and
				// the catch counts the error.
				Engine.CCylinder cyl = (Engine.CCylinder)testObject;

				// Determine the intake pressure
				float fIntakePressure = 0;

				int i = 0;
				// Holds cyl.IntakeValveClose. This angle is both the pressure reference point and
				// the start of the integration window.
				float fCaIntakeOpen = cyl.IntakeValveClose;
				float fCaExhaustOpen = cyl.ExhaustValveOpen;
				// Takes the pressure at the first sample whose angle reaches the valve angle. If
				// no angle reaches it, fIntakePressure stays 0 and the trace is used unshifted.
				for (i = 0; i < tqc.Length; i++)
				{
					if (tqc[i] >= fCaIntakeOpen)
					{
						fIntakePressure = pres[i];
						break;
					}
				}

				// True only for cycles 0 and 1 of a Normal test. In that case CMEP.Calculate
				// returns 0 when the first ten samples all stay within 1.0 of the first sample.
				// Subtracting the constant intake pressure does not change the result of that
				// check.
				bool bCheckPartialCycle = ((iCurrentCycle < 2) && (QUATETRA.Configuration.CLoggingSettings.TestTypes.Normal == Configuration.CommonSettings.LoggingSettings.TestType)) ? true : false;
				float[] fNPit = new float[pres.Length];
				for (int j = 0; j < fNPit.Length; j++)
				{
					// Example: if the reference sample is 1.2, a sample of 3.0 becomes 1.8 and the
					// reference sample itself becomes 0.
					fNPit[j] = pres[j] - fIntakePressure;
				}

				// Integrates the samples whose angle is at or after intake valve close and before
				// exhaust valve open. Each sample is weighted by its dVol entry and its angle
				// step, and the sum is scaled by pi/180.
				Data[iCurrentCycle][0] = CMEP.Calculate(fCaIntakeOpen, fCaExhaustOpen, tqc, fNPit, dVol, bCheckPartialCycle);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}

		/// <summary>
		/// Releases the three parents; the next PreCalculate binds them again.
		/// </summary>
		protected override int PostCalculate(Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
                // release the parents
				m_presTrace = null;
				m_tqca = null;
				m_dVol = null;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
