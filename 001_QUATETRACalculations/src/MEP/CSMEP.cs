/*
 * Computes one MEP value per cycle for a cylinder by handing its RAW pressure trace, the tqca
 * crank-angle array and the dVol array to CMEP.Calculate over a 360-degree window. AddDependencies
 * registers the parents and PreCalculate looks them up, caches them in the fields and sizes Data.
 * Calculate then fills Data[cycle][0] one cycle at a time, and PostCalculate drops the cached
 * references. A cycle is computed only while firing indicators are enabled and ESMode's value for
 * that cycle is 1. The test object named EA takes a separate path that only prepares one value per
 * row.
 */
namespace QUATETRA.Calculations.MEP
{
	using System;
	using System.Windows.Forms;
	
	using QUATETRA.Configuration;
	using QUATETRA.Engine;
	
	public class CSMEP : CCalculation
	{
		/// <summary>
		/// Parent calculations cached by PreCalculate and read by Calculate; they are null before
		/// PreCalculate and after PostCalculate.
		/// </summary>
		CCalculation m_presTrace;
		CCalculation m_tqca;
		CCalculation m_dVol;
		CCalculation m_ESMode;
		
		public CSMEP() : base()
		{
			this.Name = "SMEP";
			this.Settings.Type = CalculationTypes.Parameter;
			this.Settings.Group = "MEP";
			this.Settings.UnitType = "PRESSURE";
			this.Settings.EnableCylinder = true;
			this.Settings.EnableEngine = true;
			
			this.AddEngineAverageProperties();
		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				// Non-EA objects need dVol, tqca and ESMode as parents; PreCalculate also expects
				// a RAW parent, which this method does not add by name. Each AddDependency result
				// is added to the error total.
				if (testObj.Name != "EA")
				{
					iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddDependency(testObj, "ESMode", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iError += this.AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
					ex.ToString() + "\n", iIndentLevel);
				iError += 1;
			}

			return iError;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iError = 0;

			try
			{
				if (testObj.Name != "EA")
				{
					// Parents are looked up in a fixed order; the first missing one is reported,
					// processing is cancelled and 1 is returned, so later fields stay unset.
					m_presTrace = Parents.Find("RAW", testObj);
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "RAW", iIndentLevel+1);
						iError += 1;

						CancelProcessing(display, iIndentLevel);
						return iError;
					}
					
					m_tqca = Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "tqca", iIndentLevel+1);
						iError += 1;
						
						CancelProcessing(display, iIndentLevel);
						return iError;
					}
					
					m_dVol = Parents.Find("dVol", testObj);
					if (m_dVol == null)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "dVol", iIndentLevel+1);
						iError += 1;
						
						CancelProcessing(display, iIndentLevel);
						return iError;
					}

					SetDataSize(m_presTrace);
					
					m_ESMode = Parents.Find("ESMode", testObj);
					if (m_ESMode == null)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "ESMode", iIndentLevel+1);
						iError += 1;
						
						base.CancelProcessing(display, iIndentLevel);
						return iError;
					}
				}
				else
				{
					// For EA, Data gets one single-value row per row of the first parent's Data;
					// with no parents, Data is left untouched here.
					if (Parents.Count > 0)
					{
						this.Data = new float[Parents[0].Data.Length][];
						for (int i=0; i<this.Data.Length; i++)
						{
							this.Data[i] = new float [1];
						}
					}
				}
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel);
				iError += 1;
			}

			return iError;
		}
		
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				if (Configuration.Engine.UseFiringIndicators)
				{
					// Only the first sample of the ESMode cycle is compared, and it must equal 1
					// exactly; any other value stores 0. When UseFiringIndicators is off, nothing
					// is written for the cycle.
					if (1 == m_ESMode.Data[iCurrentCycle][0])
					{
						// tqca and dVol use row 0 for every cycle, while the pressure trace uses
						// the current cycle's row.
						float[] tqcaData	= m_tqca.Data[0];
						float[] pressTrace  = m_presTrace.Data[iCurrentCycle];
						float[] dVol		= m_dVol.Data[0];
					
						// bGenData is true only for cycles 0 and 1 of a StartUp test.
						bool bGenData = (iCurrentCycle < 2 && CLoggingSettings.TestTypes.StartUp == Configuration.CommonSettings.LoggingSettings.TestType);
					
						float fZeroAdjustedTqca = tqcaData[0];
						if (Configuration.CommonSettings.LoggingSettings.CycleBegin == -360)
						{
							// Go till the end of the power stroke
							fZeroAdjustedTqca = GetAdjustedCA(fZeroAdjustedTqca + 180, m_tqca);
						}
						// The window end is the start plus 360 degrees passed through
						// GetAdjustedCA; for tqcaData[0] = -360 with CycleBegin -360, the start is
						// GetAdjustedCA(-180) and the end is GetAdjustedCA(start + 360).
						float fEndTqca = GetAdjustedCA(fZeroAdjustedTqca + 360, m_tqca);
						
						this.Data[iCurrentCycle][0] = CMEP.Calculate(fZeroAdjustedTqca, fEndTqca, tqcaData, 
							pressTrace, dVol, bGenData);
					}
					else
					{
						this.Data[iCurrentCycle][0] = 0;
					}
				}
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel);
				iError += 1;
			}
			
			return iError;
		}
		
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iError = 0;
			
			try
			{
				m_presTrace = null;
				m_tqca = null;
				m_dVol = null;
				m_ESMode = null;
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel);
				iError += 1;
			}
			
			return iError;
		}
	}
}
