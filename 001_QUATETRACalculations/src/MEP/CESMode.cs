using System;
using QUATETRA;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.MEP
{
	/// <summary>
	/// Calculation containing firing event trace.
	/// </summary>
	public class CESMode : CCalculation
	{
        /// <summary>
        /// Firing-state machine position; it carries over between cycles and is reset only in
        /// PreCalculate.
        /// </summary>
        private FiringState m_mode;

        /// <summary>
        /// The RAW trace used for the calculation.
        /// </summary>
        private CCalculation m_trace;

        /// <summary>
        /// Initializes an instance of the <see cref="CESMode"/> class.
        /// </summary>
		public CESMode()
		{
			Name						= "ESMode";
			Settings.Type		    	= CalculationTypes.Parameter;
			Settings.Group	        	= "MEP";
			Settings.EnableCylinder		= true;

			AddEngineAverageProperties();
		}

        /// <summary>
        /// Adds the dependencies of this calculation, as required to perform its calculations.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="calcList">List of all calculations that still must be calculated.</param>
        /// <param name="calculations">Collection of all the calculations available to the application.</param>
        /// <param name="globalProperties">The global properties of the calculation.</param>
        /// <param name="display">The display to receive messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, 
            CCalculations calculations, CCalculationPropertyCollection globalProperties, 
            CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

            try
            {
                // If Firing indicator is not active, just do what we did before
                if(!this.Configuration.Engine.UseFiringIndicators)
                {                
                    base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }        
                else
                {        
                    CFiringIndicator testObjFiring = ((CCylinder)testObj).FiringIndicator;
                    if(null == testObjFiring)
                    {
                        display("*** ERROR *** Unable to find firing indicator for " + testObj.Name, iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display,iIndentLevel);
                        return iErrors;
                    }
                                                                    
                    // Then add that dependency to this calculation, as long as that FI exists
                    if (null != this.Configuration.Wiring.Wires.Find(testObjFiring.Name))
                        iErrors += AddDependency(testObjFiring, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);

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
        /// Performs any pre-calculations that need to be done prior to looping throught each cycle.
        /// </summary>
        /// <param name="testObj">Test object the calculation pertains to.</param>
        /// <param name="display">The display to receive messages.</param>
        /// <param name="iIndentLevel">The indent level.</param>
        /// <returns>The number of errors encountered during processing of this method.</returns>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
            int iErrors = 0;

            try
            {
                // Used only for the error message, so it names whichever object the RAW trace was
                // looked up on.
                string pAlias = testObj.Alias;

                // If Firing indicator is not active, just do what we did before
                if(!this.Configuration.Engine.UseFiringIndicators)
                {                
                    m_trace = Parents.Find("RAW", testObj);
                }
                else
                {
                    // If not, get the trace from this firing indicator instead
                    CFiringIndicator testObjFiring = ((CCylinder)testObj).FiringIndicator;
                    if(null == testObjFiring)
                    {
                        display("*** ERROR *** Unable to find firing indicator for " + testObj.Name, iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display,iIndentLevel);
                        return iErrors;
                    }
                    pAlias = ((CAliasedObject)testObjFiring).Alias;

                    m_trace = Parents.Find("RAW", testObjFiring);
                }

                if (null == m_trace)
                {
                    display("*** ERROR *** Unable to find calculation: " + pAlias + "RAW", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }

                SetDataSize(m_trace);	
			
				// Starting from Unknown means the first cycle in twelve-stroke mode always goes to
				// one of the Extended states.
				m_mode = FiringState.Unknown;
			}
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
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

                // If Firing indicator is not active, turn off this calc
                if(!this.Configuration.Engine.UseFiringIndicators)
                {
                    Data[iCurrentCycle][0] = 0.0F;
                    return iErrors;
                }                

                bool mode = false;

                // The first sample of the indicator trace for the cycle above 2.5 counts as a
                // firing cycle.
                bool bFiring = m_trace.Data[iCurrentCycle][0] > 2.5;

                //Handle 4.5/12 stroke detons
                if (this.Configuration.Engine.TwelveStrokeMode)
                {
                    // Twelve-stroke state table: two consecutive fired cycles hold ExtendedFired,
                    // a non-fired cycle moves toward Transitioning, and a fired cycle after
                    // Transitioning or ExtendedNonfired returns to Normal.
                    switch (m_mode)
                    {
                        case FiringState.Unknown:
                            m_mode = bFiring ? FiringState.ExtendedFired : FiringState.ExtendedNonfired;
                            break;

                        case FiringState.Normal:
                            m_mode = bFiring ? FiringState.ExtendedFired : FiringState.ExtendedNonfired;
                            break;

                        case FiringState.Transitioning:
                            m_mode = bFiring ? FiringState.Normal : FiringState.ExtendedNonfired;
                            break;

                        case FiringState.ExtendedFired:
                            m_mode = bFiring ? FiringState.ExtendedFired : FiringState.Transitioning;
                            break;

                        case FiringState.ExtendedNonfired:
                            m_mode = bFiring ? FiringState.Normal : FiringState.Transitioning;
                            break;
                    }

                    // The flag is 1 for Normal and ExtendedNonfired states and 0 for the others,
                    // including Transitioning.
                    if  (m_mode == FiringState.Normal || m_mode == FiringState.ExtendedNonfired)
                    {
                        mode = true;
                    }
                }
                else  //Regular Detonation Mode (4, 6, 12 stroke)
                {
                    // In regular mode the flag simply marks cycles where the indicator shows no
                    // firing.
                    mode = !bFiring;
                }


                // Output is 1 or 0 per cycle, stored in the first column of the cycle row.
                Data[iCurrentCycle][0] = mode ? 1 : 0;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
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
				// m_mode is not cleared here; it is reset at the next PreCalculate.
				m_trace			= null;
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
