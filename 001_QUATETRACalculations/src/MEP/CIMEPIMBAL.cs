using System;
using System.Windows.Forms;

using QUATETRA;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.MEP
{	
	/// <summary>
	/// Implements the calculation of the IMEP balance calculation for an CICE.
	/// </summary>
	public class CIMEPIMBAL : CCalculation
	{
        /// <summary>
        /// Initializes an instance of the <see cref="CIMEPIMBAL"/> class.
        /// </summary>
	    public CIMEPIMBAL()
	    {
	        Name						= "IMEPIMBAL";
	        Settings.Type		    	= CalculationTypes.Parameter;
	        Settings.Group	        	= "MEP";
	        Settings.UnitType	        = "PERCENTAGE";
			Settings.EnableEngine 		= true;
			
		    AddEngineAverageProperties();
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
				// For each cylinder in the engine...
				for(int i = 0; i < Configuration.Engine.Cylinders.Count; i++)
				{
					if(Configuration.Engine.Cylinders[i].IsWired)
					{						
						// Get its include property.
						CCalculationProperty prop = GlobalProperties.Find("Include " + Configuration.Engine.Cylinders[i].Name);
						// A missing include property for a wired cylinder cancels processing for
						// the whole calculation.
						if (null == prop)
						{
							display("*** ERROR *** " + Alias + ": Unable to find include " + Configuration.Engine.Cylinders[i].Name + " property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display,iIndentLevel);
							return iErrors;
						}

						// If this cylinder is included...
						if(prop.Calculate() == "1")
						{
							// Add the IMEP for the cylinder.
							iErrors += AddDependency(Configuration.Engine.Cylinders[i], "IMEP", calcList, calculations, globalProperties, display, iIndentLevel);
						}
					}
				}
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel + 1);

                iErrors++;
            }
            
			return iErrors;
		}

        /// <summary>
        /// Performs any pre-calculations that need to be done prior to looping throught each cycle.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="display">The display to receive messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
            int iErrors	= 0;

            try
            {
				// Create the size of data array for the engine average calc.
				if (Parents.Count > 0)
				{
					Data = new float[Parents[0].Data.Length][];
					for (int i=0;i<Data.Length;i++)
						Data[i] = new float[1];
				}
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel + 1);

                iErrors++;
            }

			return iErrors;
		}

        /// <summary>
        /// Calculates the engine average calculation.
        /// </summary>
        /// <param name="iCurrentCycle">Cycle number to calculate.</param>
        /// <param name="display">Display to receive any messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int CalculateEngineAverage(int iCurrentCycle, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

            try
            {
				// Check to see if there are valid parents.
				if (Parents.Count <= 0)
				{
					display("*** ERROR *** No IMEP calculations are available.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display,iIndentLevel);
					return iErrors;
				}

				// Set the first data for the method.
				float lowest = Parents[0].Data[iCurrentCycle][0];
				float highest = lowest;
				double total = lowest;
				int count = 1;

				// Find the lowest, highest, and total of the cylinders part of the engine.
				for (int i=1;i<Parents.Count;i++)
				{
					float val = Parents[i].Data[iCurrentCycle][0];
					if (val < lowest)
						lowest = val;
					if (val > highest)
						highest = val;
					total += val;
					count++;
				}

				double averageImep = 0;

				// Calculate the engine average IMEP.
				if ((count != 0) && (total != 0))
					averageImep = (highest - lowest) / (total / count);

				// Store the IMEP value.
				Data[iCurrentCycle][0] = (float)averageImep * 100;
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
    
            iErrors++;
            }            
            
            return iErrors;
        }
    }
}
