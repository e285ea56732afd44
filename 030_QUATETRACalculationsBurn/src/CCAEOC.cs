/*
 * Finds each cycle's end of combustion: the first crank angle, at least 100 degrees after ignition
 * and at most 180, where the RasWiDeriv values over the preceding 4 degrees sum below zero.
 * AddDependencies registers RasWiDeriv and tqca for a cylinder, or engine-average inputs for the
 * EA object. PreCalculate resolves the parents and sizes the output. Calculate writes one angle
 * per cycle in radians, and PostCalculate releases the parents.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.Burn
{
    public class CCAEOC : CCalculation
    {
        #region Structures and Constants
        /// <summary>
        /// Capacity of the ring buffer of recent samples. The 4-degree sum only sees samples still
        /// held, at most the last 160.
        /// </summary>
        const int VAL_ARRAY_SIZE = 160;
        /// <summary>
        /// One buffered sample: its crank angle and its RasWiDeriv value.
        /// </summary>
        struct TestValue
        {
            #region Variables
            public float fCa;
            public float fVal;
            #endregion
        }
        #endregion

        #region Methods
        #region Constructors
        public CCAEOC()
        {
            // Set Calculator Name
            this.Name = "CAEOC";

            // Set Calculator Settings
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Burn";
            this.Settings.UnitType = "ANGLE";
            this.Settings.EnableCylinder = true;

            // Add Specific Properties
            AddIgnitionProperties();
            AddPolytropicProperties();
            AddEngineAverageProperties();
        }
        #endregion

        #region Abstract Method Overrides

        /// <summary>
        /// Unlike CCA, the EA branch passes calcList straight to AddEngineAverageDependencies
        /// instead of linking the inputs itself.
        /// </summary>
        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    iProcessed += base.AddDependency(testObj, "RasWiDeriv", calcList, calculations, globalProperties, display, iIndentLevel);
                    iProcessed += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    iProcessed += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// A missing RasWiDeriv or tqca is reported, counted and cancels processing. Output is
        /// sized after RasWiDeriv, or after the first parent for EA.
        /// </summary>
        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    m_rasWiDeriv = (CCalculation)Parents.Find("RasWiDeriv", testObj);
                    if (m_rasWiDeriv == null)
                    {
                        display("ERROR: Unable to find calculation: " + testObj.Alias + "RasWiDeriv", iIndentLevel + 1);
                        iProcessed++;
                        base.CancelProcessing(display, iIndentLevel);
                        return iProcessed;
                    }

                    m_tqca = (CCalculation)Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("ERROR: Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iProcessed++;
                        base.CancelProcessing(display, iIndentLevel);
                        return iProcessed;
                    }

                    SetDataSize(m_rasWiDeriv);
                }
                else
                {
                    if (Parents.Count > 0)
                    {
                        SetDataSize(Parents[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                float[] fRasWiDeriv = m_rasWiDeriv.Data[iCurrentCycle];
                float[] fCA = m_tqca.Data[0];

                // Get Ignition CA
                float fCaIgn;
                // Ignition and the threshold 100 degrees later are taken together; with ignition
                // at -10, the sum check starts at 90.
                float fThreshold = (fCaIgn = base.GetCAIgnition(iCurrentCycle, testObject, m_tqca, false, display, iIndentLevel)) + 100.0f;

                // Every slot starts at the first crank angle with value 0, so unfilled slots add
                // nothing to the sum.
                TestValue[] stVals = new TestValue[VAL_ARRAY_SIZE];
                for (int i = 0; i < VAL_ARRAY_SIZE; i++)
                {
                    stVals[i].fCa = fCA[0];
                    stVals[i].fVal = 0.0f;
                }

                float fCAEOC = -360.0f;
                int n = 0;
                // Advances to the first sample at or after ignition. fCA and fRasWiDeriv are read
                // with the same index.
                for (; n < fRasWiDeriv.Length; n++)
                    if (fCA[n] >= fCaIgn)
                        break;
                float fBuffer = 0.0f;
                int iStartH = 0;
                for (; n < fRasWiDeriv.Length; n++)
                {
                    float fTestCA = fCA[n];
                    // The search stops past 180 degrees, leaving the -360 result.
                    if (fTestCA > 180.0f)
                        break;

                    // Writes into the ring and wraps the write index at 160, overwriting the
                    // oldest entry.
                    stVals[iStartH].fCa = fTestCA;
                    stVals[iStartH].fVal = fRasWiDeriv[n];
                    iStartH++;
                    if (iStartH >= VAL_ARRAY_SIZE)
                        iStartH = 0;

                    // Check for threshold...
                    if (fTestCA >= fThreshold)
                    {
                        fBuffer = 0.0f;
                        // Sums only values whose angle is strictly greater than the current angle
                        // minus 4: at 120 degrees, samples above 116 count.
                        for (int k = 0; k < VAL_ARRAY_SIZE; k++)
                        {
                            if (stVals[k].fCa > (fTestCA - 4.0f))
                                fBuffer += stVals[k].fVal;
                        }
                        // A negative sum fixes the end of combustion at the current angle;
                        // otherwise the scan goes on.
                        if (fBuffer < 0.0f)
                        {
                            fCAEOC = fTestCA;
                            break;
                        }
                    }
                }


                // A -360 result, with no crossing found, is stored in radians like any other
                // value.
                base.Data[iCurrentCycle][0] = (float)(fCAEOC * Math.PI / 180.0);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Drops the parents so the next run resolves them again.
        /// </summary>
        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                m_rasWiDeriv = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        #endregion

        #region Variables

        CCalculation m_rasWiDeriv;
        CCalculation m_tqca;
        #endregion

        #endregion
    }
}
