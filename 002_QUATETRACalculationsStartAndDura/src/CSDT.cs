using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
	// Define a calculation class that inherits from CCalculation.
	public class CSDT : CCalculation
	{
		/// <summary>
		/// Per-cycle source signal; its length sets the result size and drives the crossing search.
		/// </summary>
		private CCalculation m_raw;
		/// <summary>
		/// Only frame 0 of this parent is read during Calculate.
		/// </summary>
		private CCalculation m_tqca;
		/// <summary>
		/// Per-cycle time axis; must have at least as many samples as RAW in each cycle, since it
		/// is indexed by the RAW sample index.
		/// </summary>
		private CCalculation m_trtime;
		/// <summary>
		/// Percentage of the cycle's min-to-max span, read once per run in PreCalculate.
		/// </summary>
		private float m_fThreshold;

		// Define a constructor.
		public CSDT()
		{
			try
			{
				// Fill in the CCalculation.Name data member. This is the
				// default shortened name of the calculation.
				Name = "SDT";

				// Fill in the CCalculation.Settings.Type data member. This 
				// member takes one of 3 values:
				//		CCalculation.Cycle - the calculation will be calculated
				//			once per cycle and the results saved in an array.
				//		CCalculation.Enumeration - the calulcation will be 
				//			calculated once per cycle and the results saved in
				//			an array.
				//		CCalculation.Single - the calculation will produce one 
				//			piece of data every time it is calculated. This will
				//			usually be some sort of global calculation of a 
				//			complete test data file.
				Settings.Type = CalculationTypes.Parameter;

				// Fill in the CCalculation.Settings.Group data member. Products
				// are free to create their own group names, but care should be
				// taken not to conflict with another product. Here are a few
				// group names:
				//		"Generic"
				//		"Fourier Transforms"
				Settings.Group = "Start And Duration";

				// Indicate which types of test objects we are able to work with.
				Settings.EnableExhaustManifold = true;
				Settings.EnableIntakeManifold = true;
				Settings.EnableGenericTestObject = true;
				Settings.UnitType = "TIME";

				// Add global properties.
				CStartAndDuration.AddSignalStartProperties(this);
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" +
					e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		 
		/// <summary>
		/// The three names registered here must match those looked up in PreCalculate, or the
		/// lookup fails and processing is cancelled.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

			try
			{
				//for each of the 3 arguments
				errorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				errorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				errorCount += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				++errorCount;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return (errorCount);
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

			try
			{
				// if we inherit from another calculation, that calculation needs to be 
				// executed as well as this one.
				m_raw = Parents.Find("RAW", testObj);

				if (m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return errorCount;
				}

				m_tqca = Parents.Find("tqca", testObj);

				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return errorCount;
				}

				m_trtime = Parents.Find("trtime", testObj);

				if (m_trtime == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return errorCount;
				}


				CCalculationProperty theProp = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, (new CSignalStartThresholdProperty()).Name));

				if (theProp == null)
				{
					display("*** ERROR *** Unable to find threshold property", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return errorCount;
				}

				// float.Parse uses the current culture and throws on a non-numeric value; the
				// catch below reports that and cancels.
				m_fThreshold = float.Parse(theProp.Calculate());
				//Make sure our result is set to the appropriate size
				SetDataSize(m_raw);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(e.ToString(), iIndentLevel + 2);
				++errorCount;
				CancelProcessing(display, iIndentLevel + 1);
			}			 
			return errorCount;
		 
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;
            try
            {
            
            // An empty RAW cycle throws on raw[0] below, and the catch turns that into an error
            // count and a cancel.
            float[] raw = m_raw.Data[iCurrentCycle];
            float[] tqca = m_tqca.Data[0];
            float[] trtime = m_trtime.Data[iCurrentCycle];
						
			//Find the minimum/maximum data in order to be able to		
            //compute the threshold level
			float fMin = raw[0];
			float fMax = raw[0];

			for (int i=0; i<raw.Length; ++i)
			{
				if(raw[i] < fMin)
				{
					fMin = raw[i];
				}

				if(raw[i] > fMax)
				{
					fMax = raw[i];
				}
			}

			// Example: min 1, max 5, threshold 25 gives 1 + 4 * 0.25 = 2. A flat cycle gives min =
			// max, so every sample equals the level.
			float fApplThreshold = fMin + (fMax - fMin) * m_fThreshold/100.0f;
			// -1 marks a crossing that was not found. A real time of exactly -1 would be read as
			// not found too.
			float fLocation1 = -1.0f;
			float fLocation2 = -1.0f;


			int i2 = 0;
			// The first sample picks the search direction: starting at or below the level, look
			// for a rise then a fall; starting above it, look for a fall then a rise.
			if(raw[i2] <= fApplThreshold) 
			{
				//Detect first crossing
				for (i2=0; i2<raw.Length; ++i2)
				{
					if(raw[i2] > fApplThreshold)
					{
						fLocation1 = trtime[i2];
						break;
					}
				}


				//Detect second crossing
				for (; i2<raw.Length; ++i2)
				{
					if(raw[i2] <= fApplThreshold)
					{
						fLocation2 = trtime[i2];
						break;
					}
				}
			}
			else
			{

				//Detect first crossing
				for (i2=0; i2<raw.Length; ++i2)
				{
					if(raw[i2] <= fApplThreshold)
					{
						fLocation1 = trtime[i2];
						break;
					}
				}


				//Detect second crossing
				for (; i2<raw.Length; ++i2)
				{
					if(raw[i2] > fApplThreshold)
					{
						fLocation2 = trtime[i2];
						break;
					}
				}
			}
			
			float fDuration;
			// When either crossing is missing, the duration is 0 instead of a value derived from
			// the -1 marker.
			if(fLocation1 == -1.0f || fLocation2 == -1.0f)
			{
				fDuration = 0.0f;
			}
			else
			{
				// Example: crossings at times 0.002 and 0.005 give a duration of 0.003 in the
				// time-axis units.
				fDuration = fLocation2 - fLocation1;
			}

			Data[iCurrentCycle][0] = fDuration;
                        

                    
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++errorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

			return (errorCount);
		}

		/// <summary>
		/// Drops the parent references so they are not held between runs; PreCalculate looks them
		/// up again.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

            try
            {
               
                m_raw = null;
				m_tqca = null;
				m_trtime = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++errorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

			return (errorCount);
		}
	}
}
