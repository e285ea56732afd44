// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
    /// <summary>
    /// For each cycle, stores a running count of the cycles so far whose IMEP value lies between
    /// two global threshold properties, with both ends inclusive. PreCalculate binds the IMEP
    /// parent and reads the thresholds, Calculate updates and stores the count one cycle at a time,
    /// and PostCalculate drops the parent. Calculate therefore only works between PreCalculate and
    /// PostCalculate.
    /// </summary>
    public class CIMEPTotLow : CCalculation
    {
        /// <summary>
        /// The IMEP parent, bound in PreCalculate and set to null in PostCalculate. Calculate reads
        /// each cycle's value from column 0 of its row.
        /// </summary>
        private CCalculation m_imep;
        /// <summary>
        /// Reset in PreCalculate, so each run of the same instance starts counting from zero.
        /// </summary>
        private int m_iTotLow;
        /// <summary>
        /// Both bounds are inclusive: a cycle counts when lower &lt;= IMEP &lt;= upper.
        /// </summary>
        private float m_fUpperThreshold;
        private float m_fLowerThreshold;

        public CIMEPTotLow()
        {
            Name = "IMEPTotLow";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "MEP";
            Settings.EnableCylinder = true;

            // PreCalculate looks these two properties up by their display names. If either one is
            // absent, processing is cancelled.
            GlobalProperties.Add(new CIMEPLowLowerThresholdProperty());
            GlobalProperties.Add(new CIMEPLowUpperThresholdProperty());
        }

        public override int AddDependencies(Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // IMEP is the only input, so it is the only dependency registered. Errors it
                // reports are added to this calculation's count.
                iErrorCount += AddDependency(testObj, "IMEP", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                // The exception is reported and counted but does not cancel processing. The
                // missing-parent and missing-property cases in PreCalculate do cancel it.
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

                m_fLowerThreshold = 0.0f;
                CCalculationProperty property = GlobalProperties.Find("IMEP Low Lower Threshold");
                if (property == null)
                {
                    display("*** ERROR *** Unable to find lower threshold property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }
                // float.Parse throws on text that is not a number. The catch below then reports
                // and counts the error.
                m_fLowerThreshold = float.Parse(property.Calculate());

                m_fUpperThreshold = 50000.0f;
                property = GlobalProperties.Find("IMEP Low Upper Threshold");
                if (property == null)
                {
                    display("*** ERROR *** Unable to find upper threshold property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }
                m_fUpperThreshold = float.Parse(property.Calculate());

                // Make space for the calculation Data array
                SetDataSize(m_imep);
                m_iTotLow = 0;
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
                // Example with lower 0 and upper 100: IMEP values 50, 150 and 20 on cycles 0 to 2
                // store 1, 1 and 2. The count carries over between calls, so a cycle's stored
                // value depends on the cycles processed before it in this run.
                if ( (m_imep.Data[iCurrentCycle][0] >= m_fLowerThreshold) && (m_imep.Data[iCurrentCycle][0] <= m_fUpperThreshold) )
                {
                    m_iTotLow++;
                }

                // The running total is stored, not a per-cycle flag, so the value for the last
                // cycle processed is the total for the run.
                Data[iCurrentCycle][0] = m_iTotLow;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\n Please copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Releases the IMEP parent but leaves the count as it is. The next PreCalculate clears the
        /// count.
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
