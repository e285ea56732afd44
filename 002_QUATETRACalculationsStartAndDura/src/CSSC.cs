/*
 * Computes a signal-start angle for one test object. AddDependencies registers the "RAW" and
 * "tqca" calculations. PreCalculate resolves them and reads that object's threshold percentage
 * from the global properties. Calculate then runs once per cycle: it finds the raw signal's
 * minimum and maximum, places a level at the threshold percentage of that range, and takes the
 * tqca value at the first sample that crosses the level, storing it in radians. The parents and
 * the threshold are fields shared between these steps, so PreCalculate must succeed before
 * Calculate, and PostCalculate drops the references. Each step counts errors and calls
 * CancelProcessing on failure.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Units;

namespace QUATETRA.Calculations.StartAndDuration
{
	/*===========================================================================
	' CLASS:
	'	CSSC
	'
	'===========================================================================*/
	public class CSSC : CCalculation
	{
		/*===========================================================================
		' Object Variables:
		'===========================================================================*/
		private CCalculation	m_raw;
		/// <summary>
		/// Parent calculations found in PreCalculate and released in PostCalculate. Calculate reads
		/// a cycle row of RAW and the first data row of tqca, and indexes both with the same sample
		/// index.
		/// </summary>
		private CCalculation	m_tqca;
		/// <summary>
		/// Threshold as a percentage of the raw signal's range. It is parsed once in PreCalculate
		/// and used for every cycle.
		/// </summary>
		private float			m_fThreshold;

		/*===========================================================================
		' METHOD:
		'	CSSC() [constructor]
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		public CSSC()
		{
			try
			{
				// Object Members:
				Name					= "SSC";
				// Registered as a parameter in the "Start And Duration" group for exhaust
				// manifold, intake manifold and generic test objects.
				Settings.Type			= CalculationTypes.Parameter;
				Settings.Group			= "Start And Duration";
				Settings.EnableExhaustManifold	= true;
				Settings.EnableIntakeManifold	= true;
				Settings.EnableGenericTestObject	= true;
				// Angle unit type, matching the radian value Calculate stores.
				Settings.UnitType		= "ANGLE";

				// Add custom properties.
				CStartAndDuration.AddSignalStartProperties(this);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	AddDependencies()
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// These names must match the ones PreCalculate passes to Parents.Find. Each call
				// adds its own error count.
				iErrors += base.AddDependency(testObj, "RAW",  calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/*===========================================================================
		' METHOD:
		'	PreCalculate()
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) 
		{
			int iErrors = 0;

			try
			{
				// Each missing parent aborts with one error before any later lookup, so both
				// fields are set only once the method gets past both checks.
				m_raw  = Parents.Find("RAW", testObj);
				
				if (m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_tqca = Parents.Find("tqca", testObj);
				
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				
				// The key is the test object's name, a space, then the threshold property's name,
				// e.g. "Generic3 SSCThreshold". This is the same shape CSignalStartProperty uses.
				CCalculationProperty property = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new CSignalStartThresholdProperty().Name));
				
				if (property == null)
				{
					display("*** ERROR *** Unable to find threshold property", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				
				// The property's value text is parsed as a float. Text that does not parse throws
				// and is reported by the catch below.
				m_fThreshold = float.Parse(property.Calculate());
				
				// Runs with the RAW parent before any cycle is calculated; Calculate later writes
				// into Data[iCurrentCycle].
				SetDataSize(m_raw);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/*===========================================================================
		' METHOD:
		'	Calculate()
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// tqca is read from row 0 whichever cycle is running. A crossing index past the
				// end of that row throws into the catch.
				float[] raw = m_raw.Data[iCurrentCycle];
				float[] tqca = m_tqca.Data[0];
			
				// Seeding with raw[0] means an empty raw row throws here and is reported as an
				// error.
				float fMin = raw[0];
				float fMax = raw[0];
			
				int i;

				//Determine Min and Max Values
				for (i = 0; i < raw.Length; i++)
				{
					if (raw[i] < fMin)
					{
						fMin = raw[i];
					}
					
					if (raw[i] > fMax)
					{
						fMax = raw[i];
					}
				}
			
				// Worked example: min 2, max 10 and threshold 25 give 2 + 8 × 25 / 100 = 4. A
				// threshold of 0 puts the level at the minimum, and 100 puts it at the maximum.
				float fValue = fMin + ((fMax - fMin) * m_fThreshold / 100);

				// Find index.
				float SSC = tqca[0];
			
				// which direction will we be searching?
				if (raw[0] <= fValue)
				{
					// from lower to higher
					for (i = 0; i < raw.Length; i++)
					{
						// The signal starts at or below the level, so this looks for the first
						// sample strictly above it; e.g. raw 3, 3.5, 5 against level 4 picks index
						// 2. If no sample qualifies, for instance a flat signal where min equals
						// max, SSC keeps tqca[0].
						if (raw[i] > fValue)
						{
							SSC = tqca[i];
							break;
						}
					}
				}
				else
				{
					// from higher to lower
					for (i = 0; i < raw.Length; i++)
					{
						// The signal starts above the level, so this takes the first sample at or
						// below it. The value found is then converted from degrees to radians
						// (e.g. 90 becomes about 1.5708) and stored as the cycle's only result.
						if (raw[i] <= fValue)
						{
							SSC = tqca[i];
							break;
						}
					}
				}

				// our original answer was in degrees convert it to radians and set return value.
				Data[iCurrentCycle][0] = (float)(SSC * Math.PI / 180);

			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}
			
			return iErrors;
		}

		/*===========================================================================
		' METHOD:
		'	PostCalculate()
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) 
		{
			int iErrors = 0;

			try
			{
				// With the references cleared, Calculate cannot run again until PreCalculate
				// resolves them anew.
				m_raw = null;
				m_tqca = null;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}
	};
};
