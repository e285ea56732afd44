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
	/// Implements the calculation of the IMEP percent low calculation for an CICE.
	/// </summary>
	public class CIMEPPctLow : CCalculation
	{
		private CCalculation m_imep;
		/// <summary>
		/// Running count of low cycles; it is reset at the start of each run of the
		/// same instance.
		/// </summary>
		private int m_iTotLow;
		private float m_fUpperThreshold;
		private float m_fLowerThreshold;

        /// <summary>
        /// Initializes an instance of the <see cref="CIMEPPctLow"/> class.
        /// </summary>
		public CIMEPPctLow()
		{
			Name						= "IMEPPctLow";
			Settings.Type		    	= CalculationTypes.Parameter;
			Settings.Group	        	= "MEP";
			Settings.UnitType	        = "PERCENTAGE";

			Settings.EnableCylinder		= true;
			
			GlobalProperties.Add(new CIMEPLowLowerThresholdProperty());
			GlobalProperties.Add(new CIMEPLowUpperThresholdProperty());	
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
                m_iTotLow = 0;

                // Get the IMEP calculation (will already be calculated due to dependencies).
                m_imep = Parents.Find("IMEP", testObj);
                if(null == m_imep)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "IMEP", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }

				// Retrieve the threshold property (lower).                
                m_fLowerThreshold = 0;
                CCalculationProperty property = GlobalProperties.Find("IMEP Low Lower Threshold");
                if(null == property)
                {
                    display("*** ERROR *** Unable to find lower threshold property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }
                // float.Parse uses the current culture and throws on bad text, which the catch
                // counts as an error.
                m_fLowerThreshold = float.Parse(property.Calculate());

                // Retrieve the threshold property (upper).                
                m_fUpperThreshold = 50000;
                property = GlobalProperties.Find("IMEP Low Upper Threshold");
                if(null == property)
                {
                    display("Unable to find upper threshold property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display,iIndentLevel);
                    return iErrors;
                }
                m_fUpperThreshold = float.Parse(property.Calculate());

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
				// If the imep is between the thresholds, increment the total number low.
				if (m_imep.Data[iCurrentCycle][0] >= m_fLowerThreshold && m_imep.Data[iCurrentCycle][0] <= m_fUpperThreshold)
					m_iTotLow += 1;
				    // Running percentage over cycles so far, rounded to a whole number: 3 low
				    // cycles after 8 cycles gives 37.5, stored as 38.
				    Data[iCurrentCycle][0] = (float)Math.Round((double)(m_iTotLow / (iCurrentCycle + 1.0f) * 100.0f), 0);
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
