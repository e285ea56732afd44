// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
    /// <summary>
    /// For each cycle, stores the running number of cycles so far whose IMEP value is strictly
    /// below one global threshold. The IMEP parent and threshold are bound in PreCalculate, counted
    /// cycle by cycle in Calculate, and the parent is released in PostCalculate.
    /// </summary>
    public class CIMEPTotMis : CCalculation
    {
        private CCalculation m_imep;
        /// <summary>
        /// Reset in PreCalculate, so each run of the same instance starts counting from zero.
        /// </summary>
        private int m_iTotMis;
        /// <summary>
        /// Strict bound: a cycle counts only when its IMEP is below this value, so an IMEP equal to
        /// it is not counted.
        /// </summary>
        private float m_fThreshold;

        public CIMEPTotMis()
        {
            Name = "IMEPTotMis";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "MEP";
            Settings.EnableCylinder = true;

            // PreCalculate finds this property by name. If it is missing, processing is cancelled.
            GlobalProperties.Add(new CIMEPMisfireThresholdProperty());
        }

        public override int AddDependencies(Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // IMEP is the only input, so it is the only dependency registered.
                iErrorCount += AddDependency(testObj, "IMEP", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int PreCalculate(Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Get the parent
                m_imep = Parents.Find("IMEP", testObj);

                // sanity check
                if (m_imep == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "IMEP", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_fThreshold = 0.0f;
                CCalculationProperty property = GlobalProperties.Find("IMEP Misfire Threshold");
                if (property == null)
                {
                    display("Unable to find lower threshold property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }
                // If the property text is not a number, float.Parse throws, and the catch below
                // reports and counts the error.
                m_fThreshold = float.Parse(property.Calculate());

                // Make space for the calculation Data array
                SetDataSize(m_imep);
                m_iTotMis = 0;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
                iErrorCount++;
            }

            return iErrorCount;
        }

        protected override int Calculate(int iCurrentCycle, Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // Example with threshold 10: IMEP values 5, 10 and -2 on cycles 0 to 2 store 1, 1
                // and 2, because 10 is not below 10. If PreCalculate did not bind the parent,
                // m_imep is null here and the exception is reported and counted.
                if (m_imep.Data[iCurrentCycle][0] < m_fThreshold)
                {
                    m_iTotMis++;
                }

                // The total so far is stored, so the value for the last cycle processed is the
                // total for the run.
                Data[iCurrentCycle][0] = m_iTotMis;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Releases the parent. Calling Calculate after this without a fresh PreCalculate throws,
        /// and the error is counted.
        /// </summary>
        protected override int PostCalculate(Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // cleanup
                m_imep = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }
    }
}
