/*
 * Builds a cumulative burn trace for each engine cycle from the raw pressure, crank-angle and
 * volume traces. Each sample adds the pressure rise beyond what polytropic compression or
 * expansion would give, scaled by previous volume over swept volume. AddDependencies registers the
 * parents and PreCalculate resolves them and caches the swept volume. Calculate then reads those
 * cached references once per cycle, and PostCalculate releases them. Summing stops once recent
 * increments past ignition plus 100 turn negative, the tail is held flat, and the trace is divided
 * by its peak.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{
	public class CRasWi : CCalculation
	{
		// Use this constant to size the arrays that are constructed separtely for
		// each test value to get an average.
		private const int VAL_ARRAY_SIZE						= 160;
		
		// The number of end of burn values to use for each test value condition
		private const int EOB_VALUES							= 4;

		// Calculation for raw pressure trace
		private CCalculation m_presTrace;

		// Calculation for crank angle
		private CCalculation m_tqca;
		
		// Calculation for the volume
		private CCalculation m_vol;
		
		// Calculation for the time function
		private CCalculation m_trtime;

		/// <summary>
		/// Set once per run in PreCalculate and used as the divisor of every increment.
		/// </summary>
		private float m_fSweptVolume;

		public CRasWi()			
		{	
			// Other calculations pass this name to AddDependency and Parents.Find, as the
			// derivative and duration calculations do with "RasWi".
			Name									= "RasWi";
			Settings.Type						= CalculationTypes.Trace;						
			Settings.Group						= "Burn";
			Settings.EnableCylinder			= true;

			AddIgnitionProperties();
			AddPolytropicProperties();
		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, 
			CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors							= 0;

			try
			{
				// Each call returns an error count, so every failed registration is counted rather
				// than stopping at the first; a thrown exception adds only one.
				iErrors							+= base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors							+= AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors							+= AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors							+= AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors							+= base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors							+= base.AddPolytropicDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;	
			}

			return iErrors;
		}
		
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors							= 0;

			try
			{
				// Parents are resolved in order, and the first missing one cancels processing and
				// returns at once, leaving later fields null. Calculate dereferences them without
				// checks.
				m_presTrace						= Parents.Find("RAW", testObj);
			
				if(m_presTrace == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_tqca							= Parents.Find("tqca", testObj);
				
				if(m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_vol							= Parents.Find("vol", testObj);
				
				if(m_vol == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_trtime						= Parents.Find("trtime", testObj);
				
				if(m_trtime == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				if(Log)
				{
					m_tqca.Log					= true;
					m_vol.Log					= true;
					m_trtime.Log				= true;
				}

				// The cast throws if the test object is not a cylinder, and the catch below counts
				// that as one error.
				CCylinder cyl					= (CCylinder) testObj;
				m_fSweptVolume					= cyl.GetSweptVolume(Configuration.CommonSettings.UsingSliderCrank);

                SetDataSize(m_presTrace);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;	
			}

			return iErrors;
		}

		protected override int Calculate(
			int iCurrentCycle, 
			CTestObject testObj, 
			MessageDisplayer2 display, 
			int iIndentLevel)
		{	
			int iErrors							= 0;

			try
			{	
				float fCompressionMultiplier	= 0;
				iErrors += GetCompressionPolytropic(iCurrentCycle, testObj, display, iIndentLevel, ref fCompressionMultiplier);
				
				float fExpansionMultiplier		= 0;
				iErrors += GetExpansionPolytropic(iCurrentCycle, testObj, display, iIndentLevel, ref fExpansionMultiplier);
				

				// Increments are only counted from this ignition angle up to fCASOC (180), so
				// samples before ignition add nothing.
				float fCAIgnit					= GetCAIgnition(iCurrentCycle, testObj, m_tqca, false, display, iIndentLevel);
				
				float fCASOC					= 180f;
			
				float[] fArrPres				= m_presTrace.Data[iCurrentCycle];
				float[] fArrCA					= m_tqca.Data[0];
				float[] fArrVol					= m_vol.Data[0];
				
				float[] fArrValue				= this.Data[iCurrentCycle];

				float fPrevPres;
				// Seeding with the last pressure and volume makes the end of the arrays the
				// predecessor of the first sample. This only matters if the first angle already
				// lies inside the ignition window.
				float fPres						= fArrPres[fArrPres.Length - 1];
				
				float fPrevVol;
				float fVol						= fArrVol[fArrVol.Length - 1];
				
				float fCA;
				float fMulitplier				= 0;
				float fRasWi					= 0;
				float fPolytropic;
				// The stop test starts at this angle; with ignition at -10 it begins at 90.
				float fCutoffCA					= fCAIgnit + 100f;

				// Use this to get the average end of burn value.
				TestValue[] atvEOBTestVal		= new TestValue[VAL_ARRAY_SIZE];
				for(int i = 0; i < VAL_ARRAY_SIZE; i ++)
				{
					// Seeded entries carry the first angle and a zero increment, so they only
					// enter the window if that angle is within EOB_VALUES of the current one.
					atvEOBTestVal[i].fCa		= fArrCA[0];
					atvEOBTestVal[i].fVal		= 0;
				}
				int iIndex						= 0;

				bool bStop						= false;

				float fMax						= Single.MinValue;

				for(int i = 0; i < fArrCA.Length; i++)
				{
					if(bStop)
					{
						// After a stop, every remaining output sample repeats the last total, so
						// the trace stays flat to its end.
						for(; i < fArrValue.Length; i++)
							fArrValue[i]		= (float) fRasWi;

						break;
					}
					
					fCA							= fArrCA[i];
					
					if(fCA > 0)				// expansion stroke
						fPolytropic				= fExpansionMultiplier;
					else					// compression stroke
						fPolytropic				= fCompressionMultiplier;
								
					fPrevPres				= fPres;
					fPres					= fArrPres[i];
					fPrevVol				= fVol;
					fVol					= fArrVol[i];

					// Example: with n = 1.3, previous pressure 20, pressure 22 and volume ratio
					// 1.02, 1.02^1.3 is about 1.026. The expected pressure is then 20.52, leaving
					// a rise of 1.48, which is multiplied by previous volume over swept volume.
					if((fCA < fCAIgnit) || (fCA >= fCASOC))
						fMulitplier			= 0;
					else
					{
						if (fPolytropic < 1.01)
							// Using 1.01 so that when the Math.pow function is performed, (fPrevVol/fVol) will not be equal to 1
							fMulitplier		= (fPres - (fPrevPres * (float) Math.Pow((double) (fPrevVol / fVol), 1.01))) * fPrevVol / m_fSweptVolume;			
						else
							fMulitplier		= (fPres - (fPrevPres * (float) Math.Pow((double) (fPrevVol / fVol), (double) fPolytropic))) * fPrevVol / m_fSweptVolume;			

					}
						
					fRasWi					+= fMulitplier;

					// At negative angles a negative running total is clamped to zero, so early
					// losses do not carry forward; at positive angles the total may fall.
					if((fCA < 0) && (fRasWi < 0))
						fRasWi				= 0;
					
					if(fRasWi > fMax)
						fMax				= fRasWi;

					fArrValue[i]			= (float) fRasWi;

					// Stop calculations when the sum of the increments over the last
					// EOB_VALUES degrees is negative after a Crank Angle greater than the
					// fCutoff value.  Only Crank Angles greater than zero are considered
					// as test values.
					
					if(fCA > 0)
					{
						// Only positive angles enter the 160-entry ring, which wraps and
						// overwrites its oldest entry, so the window never sees more than 160
						// samples.
						atvEOBTestVal[iIndex].fCa		= fCA;
						atvEOBTestVal[iIndex].fVal		= fMulitplier;
						iIndex							++;
							
						if(iIndex >= VAL_ARRAY_SIZE)
							iIndex							= 0;
						
						if((fCA >= fCutoffCA))
						{
							double fTestResult				= 0;

							// Sums the increments recorded within EOB_VALUES of the current angle;
							// with 0.5-degree sampling that is the current sample and the seven
							// before it.
							for(int j = 0; j < VAL_ARRAY_SIZE; j ++)
							{
								if(atvEOBTestVal[j].fCa > fCA - EOB_VALUES)
								{
									fTestResult					+= atvEOBTestVal[j].fVal;
								}
							}										

							// A negative window total sets bStop, so the next iteration fills the
							// rest of the trace and leaves the loop.
							if(fTestResult < 0)
								bStop			= true;
						}					
					}
				}

				// Reduce the array such that the max = 1
				if(fMax != 0)
					for(int i = 0; i < fArrValue.Length; i++)
						fArrValue[i]			= (float) (fArrValue[i] / fMax);	

				// Before this reassignment the totals were divided by the peak when it was
				// non-zero: a peak of 2.5 turns 1.25 into 0.5, and a zero peak leaves them as they
				// are.
				Data[iCurrentCycle]				= fArrValue;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;	
			}

			return iErrors;
		}
		
		/// <summary>
		/// One ring entry: the angle of a positive-angle sample and the increment added there.
		/// </summary>
		private struct TestValue
		{
			public float						fCa;
			public float						fVal;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors							= 0;

			try
			{	
				// Drops the cached parents; a later run gets fresh references from PreCalculate.
				m_presTrace						= null;
				m_tqca							= null;
				m_vol							= null;
				m_trtime						= null;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;	
			}

			return iErrors;
		}
	}
}
