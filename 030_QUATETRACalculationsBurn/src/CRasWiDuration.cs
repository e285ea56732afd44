/*
 * Derives one burn-duration number per cycle: the CAEOC value for that cycle minus a start angle
 * found on the RasWi trace. The start is the first sample after ignition where a running sum over
 * roughly four degrees of samples turns positive. That angle is converted from degrees to radians,
 * and if no such sample is found it stays at -360. Calculate reads m_rasWi, m_tqca and m_caeoc as
 * cached by PreCalculate, and PostCalculate clears the references.
 */
using System;
using System.Windows.Forms;


using QUATETRA.Configuration;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.Burn
{
	public class CRasWiDuration : CCalculation
	{
		// Calculation for mass burned
		private CCalculation m_rasWi;
		private CCalculation m_tqca;
		private CCalculation m_caeoc;
		private CCalculation m_trtime;
		
		private CCalculation m_vol;

		public CRasWiDuration()
		{	
			Name							= "RasWiDuration";
			Settings.Type					= CalculationTypes.Parameter;
			Settings.Group					= "Burn";
			// A parameter with an angle unit, so Calculate fills only element 0 of the data for
			// each cycle.
			Settings.UnitType				= "ANGLE";
			Settings.EnableCylinder			= true;

			AddIgnitionProperties();
			AddPolytropicProperties();
		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, 
			CCalculationPropertyCollection globalProperties, 
			MessageDisplayer2 display, int iIndentLevel)
		{
			int errors				= 0;

			try
			{
				errors				+= AddDependency(testObj, "RasWi", calcList, calculations, globalProperties, display, 
					iIndentLevel);
				errors				+= AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display,
					iIndentLevel);
				errors				+= AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display,
					iIndentLevel);
				errors				+= AddDependency(testObj, "vol", calcList, calculations, globalProperties, display,
					iIndentLevel);
				errors				+= AddDependency(testObj, "CAEOC", calcList, calculations, globalProperties, display,
					iIndentLevel);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to " +
					"Example Engineering Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
				errors++;	
			}

			return errors;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errors				= 0;

			try
			{
				m_rasWi				= Parents.Find("RasWi", testObj);
				
				if(m_rasWi == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RasWi",
						iIndentLevel + 1);
					errors++;
					// Any missing parent cancels processing and returns, so the references after
					// it stay null.
					CancelProcessing(display, iIndentLevel);
					return errors;
				}

				m_tqca				= Parents.Find("tqca", testObj);
			
				if(m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
						iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel);
					return errors;
				}

				m_vol				= Parents.Find("vol", testObj);
			
				if(m_vol == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
						iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel);
					return errors;
				}

				m_trtime				= Parents.Find("trtime", testObj);
			
				if(m_trtime == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
						iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel);
					return errors;
				}

				m_caeoc				= Parents.Find("CAEOC", testObj);
				
				if(m_caeoc == null)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "CAEOC",
						iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel);
					return errors;
				}

				if(Log)
				{
					m_tqca.Log		= true;
					m_trtime.Log	= true;
					m_vol.Log		= true;
				}
                SetDataSize(m_rasWi);
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this " +
					"incident to Example Engineering Ltd.\n\n" + e.ToString() + "\n",
					iIndentLevel);
				errors++;	
			}

			return errors;
		}

		protected override int Calculate(
			int iCurrentCycle, 
			CTestObject testObject, 
			MessageDisplayer2 display, 
			int iIndentLevel)
		{	
			int errors						= 0;

			try
			{
				// Get the start and stop raw crank angle
				float fCASOC;
				// The error count from GetCASOC is added, but the subtraction still runs, using
				// -360 when no start was found.
				errors += GetCASOC(iCurrentCycle, testObject, display, iIndentLevel, out fCASOC);
				
				float fCAEOC					= m_caeoc.Data[iCurrentCycle][0];
				
				// Example: a CAEOC of 0.6 and a start of 0.1 give 0.5; the two are subtracted as
				// they are, with no unit conversion here.
				this.Data[iCurrentCycle][0]		= fCAEOC - fCASOC;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this " +
					"incident to Example Engineering Ltd.\n\n" + e.ToString() + "\n",
					iIndentLevel);
				errors++;	
			}

			return errors;
		}

		private int GetCASOC(int iCurrentCycle, CTestObject testObj, MessageDisplayer2 display, 
			int iIndentLevel, out float fCASOC)
		{
			int errors						= 0;
			// This default is kept when the window sum never turns positive or an exception is
			// caught.
			fCASOC							= -360;

			try
			{
				float[] arrRasWi			= m_rasWi.Data[iCurrentCycle];
				float[] arrCA				= m_tqca.Data[0];

				float fCAIgnit				= GetCAIgnition(iCurrentCycle, testObj, m_tqca, display, 
					iIndentLevel);
				
				// Get the first point after the ignition crank angle
				int iIndex					= 0;
				// Finds the first sample strictly after ignition; if none exists, the index equals
				// the array length and the search below does not run.
				for(; iIndex < arrCA.Length; iIndex++)
				{
					if(arrCA[iIndex] > fCAIgnit)
						break;
				}

				float fResolution			= (float) testObj.Sampling.BaseResolution;
				// The start of burn is the first point where the sum of the values over
				// the last 4 degrees goes positive.
				float[] arrEOB				= new float[(int) (4f / fResolution)];
				int iEOBIndex				= 0;
				float fEOBValue				= 0;

				// Until the window fills, the stored slots are zero, so the running sum covers
				// only the samples seen so far.
				for(; iIndex < arrRasWi.Length; iIndex++)
				{
					// Subtract the oldest value and add the newest
					fEOBValue				-= arrEOB[iEOBIndex];
					fEOBValue				+= arrRasWi[iIndex];

					// The summed values are RasWi totals, not increments; the first positive
					// window total marks the start.
					if(fEOBValue > 0)
					{
						fCASOC				= (float) (arrCA[iIndex] * Math.PI / 180);
						break;
					}

					// Store the value
					arrEOB[iEOBIndex]		= arrRasWi[iIndex];

					// The slot index wraps by the same window length, so the oldest stored value
					// is overwritten on the next pass.
					iEOBIndex				= (iEOBIndex + 1) % (int) (4f / fResolution);
				}
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this " +
					"incident to Example Engineering Ltd.\n\n" + e.ToString() + "\n",
					iIndentLevel);
				errors++;	
			}

			return errors;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errors						= 0;

			try
			{
				// Clears the cached parent references after the run.
				m_rasWi						= null;
				m_tqca						= null;
				m_vol						= null;
				m_trtime					= null;
				
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this " +
					"incident to Example Engineering Ltd.\n\n" + e.ToString() + "\n",
					iIndentLevel);
				errors++;	
			}

			return errors;
		}
	}
}
