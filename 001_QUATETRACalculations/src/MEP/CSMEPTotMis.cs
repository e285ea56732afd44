/*
 * Counts, per cylinder, how many cycles so far had an SMEP value above a global threshold while
 * firing indicators were enabled and ESMode's value for that cycle was 1. The running total is
 * stored in each cycle's Data. PreCalculate caches the SMEP and ESMode parents, parses the
 * threshold and zeroes the counter. Calculate relies on being called for cycles in order, since
 * the counter persists between calls.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.MEP
{
	using QUATETRA.Engine;
	
	public class CSMEPTotMis : CCalculation
	{
		public CSMEPTotMis() : base()
		{
			base.Name              = "SMEPTotMis";
			base.Settings.Type          = CalculationTypes.Parameter;
			base.Settings.Group         = "MEP";
			base.Settings.EnableCylinder= true;
			
			// Registers the threshold property that PreCalculate finds by the name "SMEP Misfire
			// Threshold".
			GlobalProperties.Add(new CSMEPMisfireThresholdProperty());
		}
		
		private CCalculation m_smep;
		private CCalculation m_ESMode;
		/// <summary>
		/// Running count, reset only in PreCalculate, so each run starts from zero.
		/// </summary>
		private int m_iTotMis;
		private float m_fThreshold;
		
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				iError += this.AddDependency(testObj, "SMEP", calcList, calculations, globalProperties, display, iIndentLevel);
				iError += this.AddDependency(testObj, "ESMode", calcList, calculations, globalProperties, display, iIndentLevel);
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
			int iError = 0;
			
			try
			{
				// A missing SMEP or ESMode parent is reported, processing is cancelled and 1 is
				// returned, before the threshold is read.
				m_smep = Parents.Find("SMEP", testObj);
				
				if (m_smep == null)
				{	
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "SMEP", iIndentLevel + 1);
					iError += 1;
					
					base.CancelProcessing(display, iIndentLevel);
					return iError;
				}

				m_ESMode = Parents.Find("ESMode", testObj);
				if (m_ESMode == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "ESMode", iIndentLevel + 1);
					iError += 1;
					
					base.CancelProcessing(display, iIndentLevel);
					return iError;
				}
				
				m_fThreshold = 0f;
				
				CCalculationProperty undefCalcProp = GlobalProperties.Find("SMEP Misfire Threshold");
				if (undefCalcProp == null)
				{
					display("Unable to find misfire threshold property.", iIndentLevel + 1);
					iError += 1;
					
					base.CancelProcessing(display, iIndentLevel);
					return iError;
				}
				
				// The property's text result is parsed; a value float.Parse cannot read throws and
				// is counted as one error by the catch.
				m_fThreshold = float.Parse(undefCalcProp.Calculate());
				
				base.SetDataSize(m_smep);
				m_iTotMis = 0;
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel + 1);
				iError += 1;
			}

			return iError;
		}
		
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				// Both conditions must hold, and the SMEP value must be strictly above the
				// threshold.
				if (Configuration.Engine.UseFiringIndicators && 1 == this.m_ESMode.Data[iCurrentCycle][0])
				{
					if (this.m_smep.Data[iCurrentCycle][0] > m_fThreshold)
					{
						m_iTotMis += 1;
					}
				}
				
				// Every cycle records the current total, so the series never decreases; misfires
				// on cycles 2 and 5 give 0, 0, 1, 1, 1, 2.
				Data[iCurrentCycle][0] = this.m_iTotMis;
			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel + 1);
				iError += 1;
			}

			return iError;
		}
		
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				m_smep = null;
				m_ESMode = null;

			}
			catch(Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Contoso Test Systems.\n\n" +
						ex.ToString() + "\n", iIndentLevel + 1);
				iError += 1;
			}

			return iError;
		}
	}
}
