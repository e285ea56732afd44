/*
 * Computes a per-cycle MEP value for a cylinder only on the cycle where its firing indicator
 * signal drops, and stores 0 on every other cycle. AddDependencies registers tqca and dVol and,
 * when firing indicators are enabled, the RAW trace of the cylinder's firing indicator.
 * PreCalculate finds these parents plus the cylinder's own RAW pressure trace and caches them in
 * the public fields. Calculate compares the indicator's first sample in the current and previous
 * cycle; on a high-to-low change it passes the pressure trace to CMEP.Calculate over a fixed -180
 * to 180 window. PostCalculate clears the cached references.
 */
namespace QUATETRA.Calculations.MEP
{
	using System;
	using System.Windows.Forms;
	
	using QUATETRA.Configuration;
	using QUATETRA.Engine;
	
	public class CSMEP1 : CCalculation
	{
		/// <summary>
		/// Cached parents; m_indTrace is the firing indicator's RAW calculation and stays unset
		/// when firing indicators are disabled.
		/// </summary>
		public CCalculation m_presTrace;
		public CCalculation m_tqca;
		public CCalculation m_dVol;
		public CCalculation m_indTrace;
		
		public CSMEP1() : base()
		{
			this.Name = "SMEP1";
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
				if (testObj.Name != "EA")
				{
					iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					
					iError += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iError += this.AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);
		
					if (Configuration.Engine.UseFiringIndicators)
					{
						// The as cast yields null for a test object that is not a CCylinder, and
						// reading FiringIndicator then throws; the catch reports that as one
						// error.
						CFiringIndicator indObj = (testObj as CCylinder).FiringIndicator;
						
						if (indObj == null)
						{
							display("*** ERROR *** " + Alias + ": Unable to find firing indicator for " + testObj.Alias, iIndentLevel + 1);
							iError += 1;
							CancelProcessing(display, iIndentLevel);
							return iError;
						}

						// The dependency is registered on the indicator object, not the cylinder,
						// so Parents.Find tells this RAW apart from the cylinder's RAW by the
						// object passed in.
						iError += this.AddDependency(indObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					}
				}
				else
				{
					iError += this.AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
					ex.ToString() + "\n\n", iIndentLevel + 1);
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
					m_presTrace = Parents.Find("RAW", testObj);
					if (m_presTrace == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
						iError += 1;
						
						CancelProcessing(display, iIndentLevel);
						return iError;
					}

					m_tqca = Parents.Find("tqca", testObj);
					if (m_tqca == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
						iError += 1;
						
						CancelProcessing(display, iIndentLevel);
						return iError;
					}

					m_dVol = Parents.Find("dVol", testObj);
					if (m_dVol == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "dVol", iIndentLevel + 1);
						iError += 1;
						
						CancelProcessing(display, iIndentLevel);
						return iError;
					}
					
					if (Configuration.Engine.UseFiringIndicators)
					{
						CFiringIndicator indObj = (testObj as CCylinder).FiringIndicator;
						
						if (indObj == null)
						{
							display("*** ERROR *** Unable to find firing indicator for " + testObj.Alias, iIndentLevel + 1);
							iError += 1;
							CancelProcessing(display, iIndentLevel);
							return iError;
						}
						
						m_indTrace = Parents.Find("RAW", indObj);
						if (m_indTrace == null)
						{
							display("*** ERROR *** Unable to find calculation " + indObj.Alias + "RAW", iIndentLevel + 1);
							iError += 1;
							
							CancelProcessing(display, iIndentLevel);
							return iError;
						}
					}
					
					// SetDataSize runs only after every required lookup has succeeded; an early
					// return skips it.
					SetDataSize(m_presTrace);
				}
				else
				{
					// For EA, Data gets one single-value row per row of the first parent; nothing
					// is allocated when there are no parents.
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
					ex.ToString() + "\n\n", iIndentLevel + 1);
				iError += 1;
			}
	
			return iError;
		}
		
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				// Cycle 0 has no previous cycle to compare against, so it always stores 0. Every
				// cycle also stores 0 when firing indicators are off.
				if (!Configuration.Engine.UseFiringIndicators || iCurrentCycle < 1)
				{
					Data[iCurrentCycle][0] = 0;
					return iError;
				}

				float[] pressTrace	= m_presTrace.Data[iCurrentCycle];
				float[] tqcaData	= m_tqca.Data[0];
				float[] dVol		= m_dVol.Data[0];
				
				// An indicator counts as high when the first sample of its cycle exceeds 2.5; no
				// other sample is checked.
				bool bInd = m_indTrace.Data[iCurrentCycle][0] > 2.5;
				bool bPrevInd = m_indTrace.Data[iCurrentCycle-1][0] > 2.5;
				// True only on cycle 1 of a StartUp test, since cycle 0 returned earlier.
				bool bGenData = (iCurrentCycle < 2 && CLoggingSettings.TestTypes.StartUp == Configuration.CommonSettings.LoggingSettings.TestType);
				
				float fVal = 0;
				// The value is computed only on a falling edge. Samples of 4.0 then 0.3 give
				// bPrevInd true and bInd false, so this cycle is evaluated; 0.3 then 4.0, or two
				// highs, store 0.
				if (!bInd && bPrevInd)
				{
					// The window is fixed at -180 to 180 whatever tqca or CycleBegin hold.
					fVal = CMEP.Calculate(-180, 180, tqcaData, pressTrace, dVol, bGenData);
				}
				
				Data[iCurrentCycle][0] = fVal;
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
					ex.ToString() + "\n\n", iIndentLevel + 1);
				iError += 1;
			}
			
			return iError;
		}
		
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iError = 0;
			
			try
			{
				// Clearing the fields makes the next run's PreCalculate look the parents up again.
				m_presTrace = null;
				m_tqca = null;
				m_dVol = null;
				m_indTrace = null;
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" +
					ex.ToString() + "\n\n", iIndentLevel + 1);
				iError += 1;
			}
			
			return iError;
		}
	}
}
