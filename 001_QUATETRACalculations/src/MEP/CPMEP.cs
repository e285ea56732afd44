// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
    /// <summary>
    /// Computes a per-cycle value by integrating the raw pressure trace with CMEP.Calculate over
    /// crank-angle windows. The windows depend on where row 1 of tqca starts. For objects other
    /// than "EA", PreCalculate binds the RAW, tqca and dVol parents and sizes Data from RAW,
    /// Calculate writes one value per cycle, and PostCalculate releases the parents. For "EA", only
    /// the output array is sized.
    /// </summary>
    public class CPMEP : CCalculation
    {
        private CCalculation m_presTrace;
        private CCalculation m_tqca;
        private CCalculation m_dVol;

        public CPMEP()
        {
            Name = "PMEP";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "MEP";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;

            AddEngineAverageProperties();
        }

        public override int AddDependencies(Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // The base dependencies are added for every object, including "EA"; dVol and tqca
                // are added only for objects other than "EA".
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                if (testObj.Name != "EA")
                {
                    iErrorCount += AddDependency(testObj, "dVol", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    iErrorCount += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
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
                if (testObj.Name != "EA")
                {
                    // find RAW
                    m_presTrace = Parents.Find("RAW", testObj);
                    // A missing parent is reported, counted and cancels processing. Returning here
                    // skips the later lookups and SetDataSize, so Data is not sized by this call.
                    if (m_presTrace == null)
                    {
                        display("*** ERROR *** Unable to find calculation" + testObj.Alias + "RAW", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    // find tqc
                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation" + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    // find dVol
                    m_dVol = Parents.Find("dVol", testObj);
                    if (m_dVol == null)
                    {
                        display("*** ERROR *** Unable to find calculation" + testObj.Alias + "dVol", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    // Make space for the calculation Data array
                    SetDataSize(m_presTrace);
                }
                else
                {
                    // For "EA", the rows follow the first parent's row count and each holds one
                    // value. With no parents, Data is left untouched.
                    if (Parents.Count > 0)
                    {
                        Data = new float[Parents[0].Data.Length][];
                        for (int i = 0; i < Data.Length; i++)
                            Data[i] = new float[1];
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int Calculate(int iCurrentCycle, Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // Reads row 1 of tqca, where the other MEP calculations here read row 0. dVol
                // still comes from row 0, and CMEP.Calculate pairs the pres, tqc and dVol entries
                // by index.
                float[] tqc = m_tqca.Data[1];
                float[] pres = m_presTrace.Data[iCurrentCycle];
                float[] dVol = m_dVol.Data[0];

                float pressure = 0.0f;
                // True only for cycles 0 and 1 of a Normal test. In that case each CMEP.Calculate
                // call returns 0 if the first ten pressure samples lie within 1.0 of the first
                // sample.
                bool bCheckPartialCycle = ((iCurrentCycle < 2) && (QUATETRA.Configuration.CLoggingSettings.TestTypes.Normal == Configuration.CommonSettings.LoggingSettings.TestType)) ? true : false;
                // This is an exact float comparison. A first angle of exactly -180 selects the
                // single window; any other start, such as -360 or -179.9, selects the two-window
                // sum.
                if (tqc[0] == -180)
                {
                    // A single window, from the angle GetAdjustedCA returns for 180 with the tqca
                    // parent, up to but not including 540.
                    pressure = CMEP.Calculate(GetAdjustedCA(180, m_tqca), 540, tqc, pres, dVol, bCheckPartialCycle);
                }
                else
                {
                    // Two windows, [-360, -180) and [180, 360), each 180 degrees wide, are
                    // integrated separately and added.
                    pressure = CMEP.Calculate(-360, -180, tqc, pres, dVol, bCheckPartialCycle) +
                     CMEP.Calculate(180, 360, tqc, pres, dVol, bCheckPartialCycle);
                }
                // Both branches give a value already scaled by pi/180 inside CMEP.Calculate.
                Data[iCurrentCycle][0] = pressure;
            }
            catch (Exception e)
            {
                // Any exception is reported and counted, and this cycle's Data entry is not
                // written. Examples are a null parent after a failed PreCalculate or a tqca parent
                // with fewer than two rows.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Releases the parents; the next PreCalculate binds them again.
        /// </summary>
        protected override int PostCalculate(Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                m_presTrace = null;
                m_tqca = null;
                m_dVol = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }
    }
}
