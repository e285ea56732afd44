/*
 * Builds one averaged trace: each point is the mean of that point across every trace in the RAW
 * parent calculation. The engine calls AddDependencies to register trtime and tqca for the test
 * object, and also vol for an intake manifold. It then calls PreCalculate, which finds RAW and
 * those parents by alias, then Calculate, then PostCalculate. PreCalculate fills the four
 * reference fields that Calculate reads, and PostCalculate clears them, so Calculate relies on
 * PreCalculate having returned without error. Traces may differ in length: each point averages
 * only the traces long enough to reach it.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using QUATETRA.Engine;

#endregion Using Directives

namespace QUATETRA.Calculations.Envelopes
{
    #region Average Envelope

    /// <summary>Average (ASE-OL) Envelope</summary>
    public class CASEOL : CCalculation
    {
        #region Member Variables
        /// <summary>
        /// Parent calculation found under the RAW alias. Each row of its Data is one trace averaged
        /// in Calculate. Set in PreCalculate and cleared in PostCalculate.
        /// </summary>
        CCalculation m_presTrace;
        CCalculation m_trtime;
        CCalculation m_tqca;
        /// <summary>
        /// Looked up only for intake manifold test objects and stays null otherwise, which is why
        /// the logging step checks it before use.
        /// </summary>
        CCalculation m_vol;
        #endregion Member Variables

        #region Constructor
        /// <summary>Average (ASE-OL) Envelope</summary>
        public CASEOL()
        {
            Name = "ASE-OL";

            // Marks this as a pressure envelope calculation. The four Enable flags below turn it
            // on for cylinders, intake and exhaust manifolds and generic test objects.
            Settings.Type = CalculationTypes.Envelope;
            Settings.Group = "Envelope";
            Settings.UnitType = "PRESSURE";

            Settings.EnableCylinder = true;
            Settings.EnableIntakeManifold = true;
            Settings.EnableExhaustManifold = true;
            Settings.EnableGenericTestObject = true;
        }
        #endregion Constructor

        #region Add Dependencies

        /// <summary>Add Dependencies</summary>
        /// <param name="testObj">Test Object</param>
        /// <param name="calcList">Calculation List</param>
        /// <param name="calculations">Calculations</param>
        /// <param name="globalProperties">Global Properties</param>
        /// <param name="display">Console Message Displayer</param>
        /// <param name="iIndentLevel">Console Indent Level</param>
        /// <returns>Error Count</returns>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Base dependencies are registered first and their error count is added in, so the
                // caller gets one total for the whole registration.
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                iErrorCount += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                // PreCalculate looks up vol under the same intake manifold condition, so the two
                // checks must change together.
                if (testObj.Type == TestObjectTypes.IntakeManifold)
                {
                    iErrorCount += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown with its full text and counted as one error instead of
                // propagating to the caller.
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        #endregion Add Dependencies

        #region Pre Calculate

        /// <summary>Pre Calculation</summary>
        /// <param name="testObj">Test Object</param>
        /// <param name="display">Console Message Displayer</param>
        /// <param name="iIndentLevel">Console Indent Level</param>
        /// <returns>Error Count</returns>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Find wanted calculations based on Alias.
                m_presTrace = Parents.Find("RAW", testObj);
                // A missing parent ends the step at once. The error is shown one indent level
                // deeper, CancelProcessing is called and a count of one is returned, so any fields
                // after this one stay unset.
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // Find wanted calculations based on Alias.
                m_trtime = Parents.Find("trtime", testObj);
                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // Find wanted calculations based on Alias.
                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("***ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // vol is required only for an intake manifold. For other test object types m_vol
                // stays null.
                if (testObj.Type == TestObjectTypes.IntakeManifold)
                {
                    m_vol = Parents.Find("vol", testObj);
                    if (m_vol == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                }
                SetUnitType(testObj);

                // When this calculation logs, logging is also switched on for its trtime and tqca
                // parents, and for vol when it was found.
                if (Log)
                {
                    m_trtime.Log = true;
                    m_tqca.Log = true;
                    if (m_vol != null)
                    {
                        m_vol.Log = true;
                    }
                }
                // Output storage is sized from the RAW calculation only after every lookup has
                // succeeded. Calculate bounds its loop by Data[0].Length, so it depends on this
                // step.
                SetDataSize(m_presTrace);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }
        #endregion Pre Calculate

        #region Calculate

        /// <summary>Calculation</summary>
        /// <param name="iCurrentCycle">Current Cycle</param>
        /// <param name="testObject">Test Object</param>
        /// <param name="display">Console Message Displayer</param>
        /// <param name="iIndentLevel">Console Indent Level</param>
        /// <returns>Error Count</returns>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Use the RAW output here.
                float[][] rawOutput = m_presTrace.Data;

                // Only the first output row is written. index walks its length, and each row of
                // rawOutput is one trace.
                for (int index = 0; index < Data[0].Length; index++)
                {
                    // Average the RAW values of all traces at this point
                    double average = 0;
                    int count = 0;

                    for (int cylinder = 0; cylinder < rawOutput.Length; cylinder++)
                    {
                        // At points past its end, a trace shorter than the output is skipped, so
                        // count can be lower than the number of traces. Example: with traces of
                        // lengths 100 and 80, points 80 to 99 average only the first trace.
                        if (index < rawOutput[cylinder].Length)
                        {
                            average += rawOutput[cylinder][index];
                            count++;
                        }
                    }
                    // Example: values 10, 12 and 14 give 36 / 3 = 12. The sum is built in double
                    // and cast to single only at the end. When no trace reaches this point, count
                    // is zero and 0 is written instead of dividing by zero.
                    if (count != 0)
                    {
                        Data[0][index] = (float)(average / count);
                    }
                    else
                    {
                        Data[0][index] = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }
        #endregion Calculate

        #region Post Calculate

        /// <summary>Post Calculation</summary>
        /// <param name="testObj">Test Object</param>
        /// <param name="display">Console Message Displayer</param>
        /// <param name="iIndentLevel">Console Indent Level</param>
        /// <returns>Error Count</returns>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // References are dropped after each run, so PreCalculate must look the parents up
                // again before Calculate can run another time.
                m_presTrace = null;
                m_trtime = null;
                m_tqca = null;
                m_vol = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }
        #endregion Post Calculate
    }
    #endregion Average Envelope
}
