using System;
using System.Windows.Forms;
using QUATETRA;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.MEP
{
	/// <summary>
	/// Implements the calculation of the dVol trace for an CICE.
	/// </summary>
	public class CDVol : CCalculation
	{
		private CCalculation m_tqca;
		
        /// <summary>
        /// Initializes an instance of the <see cref="CDVol"/> class.
        /// </summary>
		public CDVol()
		{
			Name						= "dVol";
			Settings.Type		    	= CalculationTypes.Trace;
			Settings.Group	        	= "Raw";
			Settings.EnableCylinder		= true;
			Settings.EnableFilter		= false;
			Settings.UnitType			= "VOLUME";
		}
		
        /// <summary>
        /// Adds the dependencies of this calculation, as required to perform its calculations.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="calcList">List of all calculations that still must be calculated.</param>
        /// <param name="calculations">Collection of all the calculations available to the application.</param>
        /// <param name="globalProperties">The global properties of the calculation.</param>
        /// <param name="display">Display to receive the messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, 
            CCalculations calculations, CCalculationPropertyCollection globalProperties, 
            CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			
            try
            {
                // Apply the base functionality before adding dependencies specific to this calculation.
			    iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

			    // Add the tqca calculation.
			    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel);

                iErrors++;
            }

			return iErrors;
		}

        /// <summary>
        /// Performs any pre-calculations that need to be done prior to looping throught each cycle.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="display">The display that should receive any messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
            int iErrors = 0;

            try
            {
                // Get the tqca trace (will already be calculated due to dependencies).
                m_tqca = Parents.Find("tqca", testObj);
                if (null == m_tqca)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

				Data = new float[1][];
				// One crank-angle row shared by every cycle, sized to the tqca trace so indices
				// line up one to one with crank angles.
				Data[0] = new float[m_tqca.Data[0].Length];
			}
            catch (Exception e)
            {
			    display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel);

				iErrors++;
			}

			return iErrors;
		}

        /// <summary>
        /// Calculates a cycle of data.
        /// </summary>
        /// <param name="iCurrentCycle">Cycle number to calculate.</param>
        /// <param name="testObject">The test object to calculate.</param>
        /// <param name="display">Display to receive any messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int Calculate(int iCurrentCycle, 
            CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

            // NOTE: this method called once for each cycle (this values never changes).

            try
            {
                // Retrieve the cylinder properties.
                CCylinder cyl = (CCylinder)testObject;

                // Setup some initial values.
			    double t		= cyl.CrankRadius             / cyl.ConnectingRodLength;
				// t and x are crank radius and total offset as fractions of rod length; for
				// example a 50 radius on a 150 rod gives t = 0.333.
				double x		= cyl.TotalOffset             / cyl.ConnectingRodLength;

				// Calculate current cycle.
				double z, cr, result;

                // Make sure the initialization of variables takes activity according to the type of crank.
                bool useSlider = Configuration.CommonSettings.UsingSliderCrank;

                // Before making calculations set the corresponding variables.
                double k1 = 0;
                double k2 = 0;
                // The two branches give k1 and k2 the same values by different algebra; both need
                // rod plus or minus radius to exceed the offset, or Sqrt yields NaN.
                if(useSlider)
                {                   
                    k1 = (1 + t) * (Math.Sqrt(1 - (x  / (1 + t)) * (x  / (1 + t))));
                    k2 = (1 - t) * (Math.Sqrt(1 - (x  / (1 - t)) * (x  / (1 - t))));
                }
                else
                {
                    k1 = Math.Sqrt((cyl.ConnectingRodLength + cyl.CrankRadius) * (cyl.ConnectingRodLength + cyl.CrankRadius) - 
                       cyl.TotalOffset * cyl.TotalOffset) / cyl.ConnectingRodLength;
                    k2 = Math.Sqrt((cyl.ConnectingRodLength - cyl.CrankRadius) * (cyl.ConnectingRodLength - cyl.CrankRadius) - 
                       cyl.TotalOffset * cyl.TotalOffset) / cyl.ConnectingRodLength;
                }

				// Normalises the trace so that its crank-angle integral is the stroke travel
				// relative to rod length; k1 equals k2 would divide by zero.
				double c1		= t / (k1 - k2);

				// The trace depends only on geometry and tqca, so every cycle rewrites the same
				// values into row 0.
				for (int iCount = 0;iCount < m_tqca.Data[0].Length;iCount++)
				{
					cr = m_tqca.Data[0][iCount] * Math.PI / 180.0;
				
					// In the non-slider branch the crank angle is shifted by the offset angle so
					// that the measured zero lines up with top dead centre.
					if(!useSlider)
					    if(cyl.TotalOffset != 0)
						    cr -= Math.Asin(cyl.TotalOffset / (cyl.CrankRadius + cyl.ConnectingRodLength));

					z = x + t *  Math.Sin(cr);

					// If z reaches plus or minus one the square root is zero or NaN and the stored
					// value becomes infinite or NaN rather than throwing.
					result = (double)c1 * ((double)Math.Sin(cr) + z * 
						(double)Math.Cos(cr) / (double)Math.Sqrt(1 - z * z));

					Data[0][iCount] = (float)(result);
				}
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel);

                iErrors++;
            }

			return iErrors;
		}
	}
}
