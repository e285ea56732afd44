/*
 * Computes, for each cycle, the peak-to-peak spread of the Knock calculation's data.
 * AddDependencies registers the Knock parent, or engine average dependencies when the test object
 * is named EA. PreCalculate then finds that parent, keeps it in m_knock and sizes the output from
 * it. Calculate uses it once per cycle, and PostCalculate drops the reference. Errors are counted
 * and returned rather than thrown.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockPkPk.
	/// </summary>
	public class CKnockPkPk : CCalculation
	{
		/// <summary>
		/// Set only by PreCalculate for non-EA objects and cleared by PostCalculate, so Calculate
		/// relies on PreCalculate having run first.
		/// </summary>
		CCalculation	m_knock;

		public CKnockPkPk() : base()
		{
			// Settings
			Name								=	"Knock Pk-Pk";
			Settings.Type						=	CalculationTypes.Parameter;
			Settings.Group						=	"Knock";
			Settings.UnitType					=	"PRESSURE";
			Settings.EnableCylinder				=	true;
			Settings.EnableEngine				=	true;

			// Properties
			GlobalProperties.Add(new CKnockWindowStartProperty());
			GlobalProperties.Add(new CKnockWindowEndProperty());
            GlobalProperties.Add(new CKnockFilterTypeProperty());
            GlobalProperties.Add(new CKnockFilterValueProperty());
            AddEngineAverageProperties();

		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			
			try
			{
				if (testObj.Name != "EA")
				{
					iError += AddDependency(testObj, "Knock", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					iError += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n", iIndentLevel);
				iError++;
			}
			
            return	iError;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int	iError	=	0;

			try
			{
				if (testObj.Name != "EA")
				{
					// Get Parent
					m_knock	=	Parents.Find("Knock", testObj);
					
					// Without the parent there is nothing to measure, so processing is cancelled
					// and the output is never sized.
					if (m_knock == null)
					{
						display("*** ERROR *** Unable to find calculation " + testObj.Alias + "Knock", iIndentLevel + 1);

                        iError++;
						CancelProcessing(display, iIndentLevel);
						return iError;
					}

					// Set DataSize
					SetDataSize(m_knock);
				}
				else
				{
					// Set Parent
					if (Parents.Count > 0)
					{
						// For EA, the output size follows the first parent, if there is one.
						SetDataSize(Parents[0]);
					}
				}
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}

			return	iError;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iError	=	0;

			try
			{
				// The first sample seeds both extremes, so an empty cycle throws on afValues[0]
				// and is counted as one error.
				float[]	afValues	=	m_knock.Data[iCurrentCycle];
				float	fMinPeak	=	afValues[0];
				float	fMaxPeak	=	afValues[0];

				for (int iSample = 0; iSample < afValues.Length; iSample++)
				{
					if (afValues[iSample] < fMinPeak)
					{
						fMinPeak	=	afValues[iSample];
					}

					if (afValues[iSample] > fMaxPeak)
					{
						fMaxPeak	=	afValues[iSample];
					}
				}
				
                // Only slot 0 of the cycle's output is written. Samples -3, 5 and 2 give 5 - (-3)
                // = 8.
                Data[iCurrentCycle][0]	=	fMaxPeak - fMinPeak;
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}

			return iError;
		}
		
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError	=	0;
			
			try
			{
				// The next run fetches the parent again in PreCalculate.
				m_knock	=	null;
			}
			catch(Exception excep)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString() + "\n\n", iIndentLevel + 1);
				iError++;
			}
			
			return	iError;
		}
	}
}
