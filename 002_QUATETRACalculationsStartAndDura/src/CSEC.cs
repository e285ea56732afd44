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
	public class CSEC : CCalculation
	{
        /// <summary>
        /// Per-cycle source signal searched for threshold crossings.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// Angle axis taken from frame 0 only and shared by every cycle.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Percentage of each cycle's min-to-max span.
        /// </summary>
        private float m_fThreshold;
	   
        
		// Define a constructor.
		public CSEC()
		{
			try
			{
				// Fill in the CCalculation.Name data member. This is the
				// default shortened name of the calculation.
				Name = "SEC";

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
				Settings.UnitType = "ANGLE";

				// Add global properties.
				CStartAndDuration.AddSignalStartProperties(this);
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" +
					e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

			try
			{	
				errorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				errorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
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

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;
            try
            {
               
                // if we inherit from another calculation, that calculation needs to be 
				// executed as well as this one.
				m_raw = Parents.Find("RAW", testObj);

				if(m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return(errorCount);
				}

				m_tqca = Parents.Find("tqca", testObj);

				if(m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return(errorCount);
				}

                CCalculationProperty theProp = GlobalProperties.Find(string.Format("{0} {1}",testObj.Name,(new CSignalStartThresholdProperty()).Name));

				if(theProp == null)
				{
					display("*** ERROR *** Unable to find threshold property.", iIndentLevel + 1);
					++errorCount;
					CancelProcessing(display, iIndentLevel + 1);
					return (errorCount);
				}

                // Parsed with the current culture; a bad value throws into the catch below, which
                // cancels processing.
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

			return (errorCount);
        
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;
            try
            {
                //The file loading routine makes sure that the tqca signal has only one frame
				float[] raw = m_raw.Data[iCurrentCycle];
				// tqca must have at least as many samples as each RAW cycle, since it is indexed
				// by the RAW sample index.
				float[] tqca = m_tqca.Data[0];
            
						
				//establish the min and max of the signal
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

				// Example: min 0, max 10, threshold 30 gives a level of 3.
				float fThreshold = fMin + (fMax - fMin) * m_fThreshold/100.0f;
				// If the second crossing is never found, the result falls back to the first angle
				// of the axis rather than a marker value.
				float fLocation = tqca[0];


				int i2 = 0;
				// Only the second transition is reported. The first loop just skips past the
				// opening state, so a signal that starts low reports the angle where it falls back
				// to or below the level.
				if(raw[0] <= fThreshold)
				{
					//look for a point above the threshold
					for (i2=0; i2<raw.Length; ++i2)
					{
						if(raw[i2] > fThreshold)
						{
							break;
						}
					}

					//look for a point equal to or below the ignition threshold
					for (; i2<raw.Length; ++i2)
					{
						if(raw[i2] <= fThreshold)
						{
							fLocation = tqca[i2];
							break;
						}
					}
				}
				else
				{
					//look for point equal to or below the threshold
					for (i2=0; i2<raw.Length; ++i2)
					{
						if(raw[i2] <= fThreshold)
						{
							break;
						}
					}

					//look for point above the threshold
					for (; i2<raw.Length; ++i2)
					{
						if(raw[i2] > fThreshold)
						{
							fLocation = tqca[i2];
							break;
						}
					}
				}

				
				// The angle is stored in radians. Example: 90 degrees becomes about 1.5708.
				Data[iCurrentCycle][0] = (float)(fLocation * Math.PI / 180.0);
         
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

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errorCount = 0;

			try
			{
               
                m_raw = null;
				m_tqca = null;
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
