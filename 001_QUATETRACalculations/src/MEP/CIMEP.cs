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
	/// Implements the calculation of the IMEP for an CICE.
	/// </summary>
	public class CIMEP : CCalculation
	{
		private CCalculation m_presTrace;    // Uses RAW cal
		private CCalculation m_tqca;
		private CCalculation m_dVol;		
 	    
        /// <summary>
        /// Initializes an instance of the <see cref="CIMEP"/> class.
        /// </summary>
	    public CIMEP()
	    {
	        Name						= "IMEP";
	        Settings.Type		    	= CalculationTypes.Parameter;
	        Settings.Group	        	= "MEP";
	        Settings.UnitType	        = "PRESSURE";
			Settings.EnableCylinder		= true;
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
                // If this is a cylinder imep, add the dependent calculations.
				if(testObj.Name != "EA")
				{		
					// Apply the base functionality before adding dependencies specific to this calculation.
					iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

					// Add the dVol calculation.
					iErrors += AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);

					// Add the tqca calculation.
					iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);	
				}
                // Otherwise add the dependencies of the engine average calculation.
				else 
					iErrors += this.AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);		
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
        /// <param name="display">The display to receive messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
            int iErrors	= 0;

            try
            {
                if(testObj.Name != "EA")
                {
                    // Get the pressure rawdata (intake,cylinder, etc..).
                    m_presTrace = Parents.Find("RAW", testObj);
                    if(null == m_presTrace)
                    {
                        display("*** ERROR *** Unable to find calculation" + testObj.Alias + "RAW", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display,iIndentLevel);
                        return iErrors;
                    }
					
					// Get the tqca trace (will already be calculated due to dependencies).
					m_tqca = Parents.Find("tqca", testObj);
					if(null == m_tqca)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "tqca", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display,iIndentLevel);
						return iErrors;
					}

					// Get the dVol trace (will already be calculated due to dependencies).
					m_dVol = Parents.Find("dVol", testObj);
					if(null == m_dVol)
					{
						display("*** ERROR *** Unable to find calculation" + testObj.Alias + "dVol", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display,iIndentLevel);
						return iErrors;
					}

                    SetDataSize(m_presTrace);
                }
                else
                {	
					// Create the size of data array for the engine average calc.
					if (Parents.Count > 0)
					{
						// One single-value row per cycle, matching the cycle count of the first
						// parent.
						Data = new float[Parents[0].Data.Length][];
						for (int i=0;i<Data.Length;i++)
							Data[i] = new float[1];
					}
                }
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
            try
            {
				// tqca and dVol have a single row shared by all cycles; only the pressure trace is
				// per cycle.
				float[] tqca = m_tqca.Data[0];
				float[] pressures = m_presTrace.Data[iCurrentCycle]; // sets the first set of data for this cycle (should be the only one given raw data calc's)
				float[] dVol = m_dVol.Data[0];

                // The offset flag is set only for the first two cycles and only for exhaust tests.
                bool bTQCAOffset = (iCurrentCycle < 2 &&
                    // Only do tqca offsetting for exhaust data.
                    CLoggingSettings.TestTypes.Normal == Configuration.CommonSettings.LoggingSettings.TestType);

				// Determine crank angle start.
				float startCA = tqca[0];
				// With cycles logged from -360 the integration start moves 180 degrees later; for
				// example a first angle of -360 gives a start at -180.
				if(Configuration.CommonSettings.LoggingSettings.CycleBegin == -360)
					startCA = GetAdjustedCA(startCA + 180F, m_tqca);

				// Determine crank angle end.
				float endCA = GetAdjustedCA(startCA + 360F, m_tqca);
				
				//calculate the mep
				Data[iCurrentCycle][0] = CMEP.Calculate(startCA, endCA, tqca, pressures, dVol, bTQCAOffset);
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel);

                iErrors++;
            }
            
			return iErrors;
		}

        /// <summary>
        /// Performs any post-calculations that need to be done prior to be removed from memory by garbage collection.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="display">The display to receive messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
            try
            {
                m_presTrace		= null;
                m_tqca	        = null;
				m_dVol			= null;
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
