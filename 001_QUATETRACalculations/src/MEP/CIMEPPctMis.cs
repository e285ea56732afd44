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
	/// Implements the calculation of the IMEP percent misfire calculation for an CICE.
	/// </summary>
	public class CIMEPPctMis : CCalculation
	{
		private CCalculation m_imep;
		/// <summary>
		/// Running misfire count; it is reset to zero at the start of each run.
		/// </summary>
		private int m_iTotMis;
		private float m_fThreshold;

        /// <summary>
        /// Initializes an instance of the <see cref="CIMEPPctMis"/> class.
        /// </summary>
		public CIMEPPctMis()
		{
			Name						= "IMEPPctMis";
			Settings.Type		    	= CalculationTypes.Parameter;
			Settings.Group	        	= "MEP";
			Settings.UnitType	        = "PERCENTAGE";

			Settings.EnableCylinder		= true;
			
			GlobalProperties.Add(new CIMEPMisfireThresholdProperty());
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
                // Add the IMEP calculation (which is available per cylinder).
                iErrors += AddDependency(testObj, "IMEP", calcList, calculations, globalProperties, display, iIndentLevel);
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
                // Get the IMEP calculation (will already be calculated due to dependencies).
                m_imep = Parents.Find("IMEP", testObj);
                if(null == m_imep)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "IMEP", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }
                
                m_iTotMis = 0;
                m_fThreshold = 0;
                CCalculationProperty property = GlobalProperties.Find("IMEP Misfire Threshold");
                if(null == property)
                {
                    display("*** ERROR *** Unable to find lower threshold property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }
                // float.Parse uses the current culture and throws on bad text, which the catch
                // counts as an error.
                m_fThreshold = float.Parse(property.Calculate());

                SetDataSize(m_imep);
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
				// If the imep is below the threshold, increment the total number of misfires.
				if (m_imep.Data[iCurrentCycle][0] < m_fThreshold)
					m_iTotMis += 1;
				// Running percentage over cycles so far: 1 misfire after 3 cycles gives 33.3,
				// stored as 33.
				Data[iCurrentCycle][0] = (float)Math.Round((double)(m_iTotMis / (iCurrentCycle + 1.0f) * 100.0f), 0);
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
				m_imep = null;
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
