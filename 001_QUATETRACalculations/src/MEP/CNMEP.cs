// disable comment warnings
#pragma warning disable 1591
using System;

namespace QUATETRA.Calculations.MEP
{
    /// <summary>
    /// Computes a per-cycle value by integrating the raw pressure trace with CMEP.Calculate over
    /// every angle in row 0 of tqca. For objects other than "EA", PreCalculate binds the RAW, tqca
    /// and dVol parents and sizes Data from RAW. Calculate writes one value per cycle, and
    /// PostCalculate releases the parents. For "EA", only the output array is sized.
    /// </summary>
    public class CNMEP : CCalculation
    {
        private CCalculation m_presTrace;
        private CCalculation m_tqca;
        private CCalculation m_dVol;

        public CNMEP()
        {
            Name = "NMEP";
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
                // The base dependencies are added for every test object, including "EA". The
                // branch below then adds either dVol and tqca or the engine-average dependencies.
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
                    // Each missing parent is reported, counted and cancels processing. The return
                    // skips the remaining lookups and SetDataSize, so Data is not sized by this
                    // call.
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
                    // For "EA", the row count comes from the first parent and each row holds one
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
                // Row 0 of tqca and of dVol is shared by all cycles; only the pressure row changes
                // with the cycle. CMEP.Calculate pairs the three arrays by index.
                float[] tqc = m_tqca.Data[0];
                float[] pres = m_presTrace.Data[iCurrentCycle];
                float[] dVol = m_dVol.Data[0];

                // True only for cycles 0 and 1 of a Normal test. In that case CMEP.Calculate
                // returns 0 when the first ten pressure samples all lie within 1.0 of the first
                // sample.
                bool bCheckPartialCycle = ((iCurrentCycle < 2) && (QUATETRA.Configuration.CLoggingSettings.TestTypes.Normal == Configuration.CommonSettings.LoggingSettings.TestType)) ? true : false;
                // CMEP.Calculate keeps samples with angle >= start and < end, so adding 1 to the
                // last angle keeps the final sample in the window. Example: angles from -360 to
                // 359.5 give the window [-360, 360.5), which covers every sample if the angles
                // ascend. The first sample's angle step is extrapolated as angles[1] - angles[0].
                Data[iCurrentCycle][0] = CMEP.Calculate(tqc[0], tqc[tqc.Length - 1] + 1, tqc, pres, dVol, bCheckPartialCycle);
            }
            catch (Exception e)
            {
                // Any exception is reported and counted, and this cycle's Data entry is left
                // unwritten. Examples are a null parent after a failed PreCalculate or an index
                // past the end of a row.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Engine Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        /// <summary>
        /// Releases the parents. Calling Calculate afterwards without a new PreCalculate throws,
        /// and the error is counted.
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
