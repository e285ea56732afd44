/*
 * Turns the cumulative burn trace of one cycle into a per-sample rate. Each output is the change
 * since the previous sample multiplied by the crank-angle step times 180/π. PreCalculate resolves
 * the burn, crank-angle, volume and time parents by name. Calculate reads only the burn and
 * crank-angle data, and PostCalculate drops the references.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Burn
{
	public class CRasWiDeriv : CCalculation
	{
		// Calculation for mass burned
		CCalculation m_rasWi;
		CCalculation m_tqca;
		CCalculation m_vol;
		CCalculation m_trtime;

		public CRasWiDeriv()
		{	
			Name							= "RasWiDeriv";
			Settings.Type					= CalculationTypes.Trace;
			Settings.Group					= "Burn";
			Settings.EnableCylinder			= true;

			AddIgnitionProperties();
			AddPolytropicProperties();
		}

		public override int AddDependencies(
			CTestObject testObj, 
			CCalculationCollection calcList, 
			CCalculations calculations, 
			CCalculationPropertyCollection globalProperties, 
			MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors					= 0;

			try
			{
				// Each failed registration adds to the count, and all four are attempted even
				// after one fails.
				iErrors					+= AddDependency(testObj, "RasWi", calcList, 
					calculations, globalProperties, display, iIndentLevel);
				iErrors					+= AddDependency(testObj, "tqca", calcList, 
					calculations, globalProperties, display, iIndentLevel);
				iErrors					+= AddDependency(testObj, "trtime", calcList, 
					calculations, globalProperties, display, iIndentLevel);
				iErrors					+= AddDependency(testObj, "vol", calcList, calculations, 
					globalProperties, display, iIndentLevel);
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
			int iErrors					= 0;

			try
			{
				// The first missing parent cancels processing and returns, leaving the later
				// references null.
				m_rasWi					= Parents.Find("RasWi", testObj);
			
				if(m_rasWi == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RasWi",
						iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_tqca					= Parents.Find("tqca", testObj);

				if(m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				
				m_vol					= Parents.Find("vol", testObj);
				
				if(m_vol == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_trtime		= Parents.Find("trtime", testObj);
				
				if(m_trtime == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				if(Log)
				{
					m_tqca.Log			= true;
					m_vol.Log			= true;
					m_trtime.Log		= true;
				}
                // The RasWi calculation is passed for sizing, and the length of its per-cycle
                // array drives the loop in Calculate.
                SetDataSize(m_rasWi);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
				iErrors++;	
			}

			return iErrors;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, 
			MessageDisplayer2 display, int iIndentLevel)
		{	
			int iErrors					= 0;

			try
			{

				float[] fArrRasWi		= m_rasWi.Data[iCurrentCycle];
				float[] fArrCA			= m_tqca.Data[0];

				float fCurrent			= 0;
				float fPrev				= 0;

				// Seeds a previous angle one array length below the last angle. For 720 samples
				// from -360 to 359 this gives -361, so the first step is 1, like every later step.
				float fCA				= fArrCA[fArrCA.Length - 1] - fArrCA.Length;
				float fPrevCA			= 0;

				// The loop follows the length of the RasWi array and reads the angle array at the
				// same index, so the angle array must be at least as long.
				for(int i = 0; i < fArrRasWi.Length; i ++)
				{
					fPrevCA				= fCA;
					fCA					= fArrCA[i];
					
					// fPrev starts at zero, so the first output is the first RasWi value itself
					// times the scaled step.
					fPrev				= fCurrent;
					fCurrent			= fArrRasWi[i];

					// Example: values 0.40 and 0.43 one unit apart give 0.03 × 57.3, about 1.72.
					this.Data[iCurrentCycle][i]		= (float) ((fCurrent - fPrev) * 
						((fCA - fPrevCA) * 180 / Math.PI));
				}
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
				iErrors++;	
			}

			return iErrors;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors					= 0;

			try
			{
				// Cleared so the parent objects are not held after the run.
				m_rasWi					= null;
				m_tqca					= null;
				m_vol					= null;
				m_trtime				= null;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
				iErrors++;	
			}

			return iErrors;
		}
	}
}
