// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
	/// <summary>
	/// Computes a per-cycle value as the sum of two CMEP.Calculate integrals of the raw pressure
	/// trace, split around a crossing angle found by CMEP.GetCrossPoint. For objects other than
	/// "EA", PreCalculate binds the RAW, tqca and dVol parents, Calculate uses them, and
	/// PostCalculate releases them. For "EA", only the output array is sized.
	/// </summary>
	public class CLLMEP : CCalculation
	{
		private CCalculation m_presTrace;
		private CCalculation m_tqca;
		private CCalculation m_dVol;

		public CLLMEP()
		{
			Name = "LLMEP";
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
				// "EA" takes only the engine-average dependencies; other objects add tqca and dVol
				// to the base dependencies.
				if (testObj.Name != "EA")
				{
					iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iErrorCount += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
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
					// A missing parent is reported, counted and cancels processing. Returning here
					// skips the remaining lookups and the sizing of Data.
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

					// find tqc
					m_tqca = Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
						iErrorCount++;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

					// find dVol
					m_dVol = Parents.Find("dVol", testObj);
					if (m_dVol == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "dVol", iIndentLevel + 1);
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
					// no parents, Data is not allocated here.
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
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
				iErrorCount++;
			}

			return iErrorCount;
		}

		protected override int Calculate(int iCurrentCycle, Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
				float[] pres = m_presTrace.Data[iCurrentCycle];
				// The angles and volume change come from row 0 and apply to every cycle; only the
				// pressure row comes from the current cycle.
				float[] tqc = m_tqca.Data[0];
				float[] dVol = m_dVol.Data[0];

				// Only cycles 0 and 1 of a Normal test get this check. With it, each integral
				// below becomes 0 when the first ten pressure samples stay within 1.0 of the first
				// sample.
				bool bCheckPartialCycle = ((iCurrentCycle < 2) && (QUATETRA.Configuration.CLoggingSettings.TestTypes.Normal == Configuration.CommonSettings.LoggingSettings.TestType)) ? true : false;
				// GetCrossPoint compares the pressure at angle j with the pressure at j + 360. It
				// first steps j from -180 to -60 by 10, then by 1 within 5 degrees of the best
				// coarse angle, and averages ties. Example: a best coarse angle of -120 narrows
				// the second search to -125 through -115.
				float fCrossPoint = CMEP.GetCrossPoint(pres, tqc);
				// The upper part covers angles in [cross point + 360, last angle) and the lower
				// part covers [first angle, cross point). Example: a cross point of -120 gives
				// [240, last) and [first, -120).
				float fLLHP = CMEP.Calculate(fCrossPoint + 360.0f, tqc[tqc.Length - 1], tqc, pres, dVol, bCheckPartialCycle);
				float fLLLP = CMEP.Calculate(tqc[0], fCrossPoint, tqc, pres, dVol, bCheckPartialCycle);
				// The two parts are simply added; each has already been scaled by pi/180 inside
				// CMEP.Calculate.
				float fLL = fLLHP + fLLLP;

				Data[iCurrentCycle][0] = fLL;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
				iErrorCount++;
			}
			return iErrorCount;
		}

		/// <summary>
		/// Releases the three parents until the next PreCalculate.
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
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
				iErrorCount++;
			}
			return iErrorCount;
		}
	}
}
