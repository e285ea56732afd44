/*
 * Measures ignition timing per cycle from the ignition coil's RAW trace. Within a crank-angle
 * window it waits for the trace to pass a start threshold, then reports the angle where it passes
 * an end threshold. AddDependencies and PreCalculate work through the coil attached to the
 * cylinder, and PreCalculate also fixes the window, the thresholds and the coil's lowest BDC
 * offset. Calculate shifts the window by each cylinder's offset and wraps into the next cycle's
 * trace when a shifted window finds nothing. m_fPrevCaign carries the last result between cycles,
 * and results are stored in radians.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.Burn
{
    public class CCAIGN : CCalculation
    {
        #region Methods

        #region Constructors
        public CCAIGN()
        {
            // Set Calculator Name
            this.Name = "CAIGN";

            // Set Calculator Settings
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Burn";
            this.Settings.UnitType = "ANGLE";

            this.Settings.EnableCylinder = true;

            // Add Global Properties
            GlobalProperties.Add(new CIgnitionStartAngle());
            // Both are read back in PreCalculate through the names of fresh instances.
            GlobalProperties.Add(new CIgnitionSearchWindow());
        }
        #endregion

        #region Abstract Method Overrides

        /// <summary>
        /// testObj must be a cylinder; any other object fails the cast and lands in the catch.
        /// Dependencies are registered against the coil, not the cylinder.
        /// </summary>
        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                CCylinder cyl = (CCylinder)testObj;
                CIgnitionCoil coil = cyl.IgnitionCoil;
                // A missing coil is reported and counted but, unlike in PreCalculate, does not
                // cancel processing.
                if (coil == null)
                {
                    display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                    iProcessed++;
                    return iProcessed;
                }

                iProcessed += base.AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iProcessed += base.AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Resolves the coil and its RAW and tqca parents. Then it fixes values used by every
        /// Calculate call: window start and length, the BDC reference, thresholds in trace units,
        /// and the previous-result seed.
        /// </summary>
        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                CCylinder cyl = (CCylinder)testObj;
                m_coil = cyl.IgnitionCoil;
                if (m_coil == null)
                {
                    display("ERROR: Unable to find ignition coil for " + cyl.Alias, iIndentLevel + 1);
                    iProcessed++;
                    base.CancelProcessing(display, iIndentLevel);
                    return iProcessed;
                }

                m_ignTrace = (CCalculation)Parents.Find("RAW", (CTestObject)m_coil);
                if (m_ignTrace == null)
                {
                    display("ERROR: Unable to find calculation: " + m_coil.Alias + "RAW", iIndentLevel + 1);
                    iProcessed++;
                    base.CancelProcessing(display, iIndentLevel);
                    return iProcessed;
                }

                m_tqca = (CCalculation)Parents.Find("tqca", (CTestObject)m_coil);
                if (m_tqca == null)
                {
                    display("ERROR: Unable to find calculation: " + m_coil.Alias + "tqca", iIndentLevel + 1);
                    iProcessed++;
                    base.CancelProcessing(display, iIndentLevel);
                    return iProcessed;
                }

                CCalculationProperty prop = GlobalProperties.Find((new CIgnitionStartAngle()).Name);
                if (prop == null)
                {
                    display("ERROR: Unable to find ignition start angle.", iIndentLevel + 1);
                    base.CancelProcessing(display, iIndentLevel + 1); iProcessed++;
                    return iProcessed;
                }
                // A start angle that does not parse throws; the catch reports it and also cancels.
                m_fWindowStart = float.Parse(prop.Calculate());

                prop = GlobalProperties.Find((new CIgnitionSearchWindow()).Name);
                if (prop == null)
                {
                    display("ERROR: Unable to find window length.", iIndentLevel + 1);
                    base.CancelProcessing(display, iIndentLevel + 1); iProcessed++;
                    return iProcessed;
                }

                m_fWindowLength = float.Parse(prop.Calculate());

                // Adjust Searchwindow Length to line up with encoder pulses...
                CEncoder encoder = Configuration.Instruments.Encoders[0];
                // Converts the length to units of 360/CDM degrees, rounds up and converts back.
                // With CDM 720, 10.3 becomes 20.6, then 21, then 10.5 degrees. Only the first
                // encoder is consulted.
                m_fWindowLength *= ((float)encoder.CDM / 360.0f);
                m_fWindowLength = (float)Math.Ceiling(m_fWindowLength);
                m_fWindowLength *= (360.0f / (float)encoder.CDM);


                m_fWindowEnd = m_fWindowStart + m_fWindowLength;

                // Get the most advanced BDC Offset in the Coil for calculations below
                for (int i = 0; i < m_coil.AssociatedCylinders.Count; i++)
                {
                    // m_fBDCOffset starts at float.MaxValue, so the first cylinder always replaces
                    // it. The loop ends with the smallest offset among the coil's cylinders, which
                    // Calculate uses as its reference.
                    if (m_coil.AssociatedCylinders[i].BDCOffset < m_fBDCOffset)
                        m_fBDCOffset = m_coil.AssociatedCylinders[i].BDCOffset;
                }

                // Set Threshold Values
                if (m_coil.FiringEdge == IgnitionCoilFiringEdges.Negative)
                {
                    // A negative firing edge must first drop below the high-to-low level and then
                    // reach the low-to-high level. A positive edge uses the reverse pair.
                    m_dThresholdS = m_coil.HighToLowTransition; // Starting Threshold
                    m_dThresholdE = m_coil.LowToHighTransition; // Ending Threshold
                }
                else
                {
                    m_dThresholdS = m_coil.LowToHighTransition; // Starting Threshold
                    m_dThresholdE = m_coil.HighToLowTransition; // Ending Threshold
                }

                CWire wire = Configuration.Wiring.Wires.Find(m_coil.Name);
                // When the wire's display unit is not V, both thresholds are mapped through its
                // gain and offset: 2.0 with gain 10 and offset 1 becomes 21.
                if (wire.DisplayUnit != "V")
                {
                    double dGain = wire.Gain;
                    double dOffset = wire.Offset;
                    m_dThresholdS = (m_dThresholdS * dGain) + dOffset;
                    m_dThresholdE = (m_dThresholdE * dGain) + dOffset;
                }

                // Reset so that a first cycle with no pulse and no following cycle reports -360.
                m_fPrevCaign = -360.0f;

                base.SetDataSize(m_ignTrace);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                base.CancelProcessing(display, iIndentLevel + 1);
                iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Needs PreCalculate's window, thresholds, coil and parents. It scans one window,
        /// optionally continues into the next cycle, and records the result for later cycles.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                CCylinder cyl = (CCylinder)testObj;

                // Row 1 of tqca places the window; the reported angle comes from row 0 at the same
                // index.
                float[] fCas = m_tqca.Data[1];
                float[] fIgnTrace = m_ignTrace.Data[iCurrentCycle];
                // Shift of this cylinder from the coil's lowest BDC offset. The window is moved
                // forward by it and the found angle is moved back. A zero shift disables the wrap
                // search below.
                float fBdcAdj = cyl.BDCOffset - m_fBDCOffset;
                bool bAdjustWindow = !(fBdcAdj == 0.0f);
                float fCAP = m_fWindowStart + fBdcAdj;
                // The window end uses the base-adjusted length, not m_fWindowLength directly.
                float fCAPEnd = fCAP + base.GetAdjustedWindowLength(m_fWindowLength);

                int h = 0;
                for (; h < fCas.Length; h++)
                    if (fCas[h] >= fCAP)
                        break;

                float fIgnTiming = -360.0f;
                // bFoundTop is not reset before the wrap search, so a start crossing seen late in
                // this cycle still counts there.
                bool bFoundTop = false;
                bool bFoundTiming = false;

                // Find Ignition Timing
                for (; h < fCas.Length; h++)
                {
                    if (fCas[h] >= fCAPEnd) // Reach end of CA Timing Window
                        break;
                    // With start threshold 1 and end threshold 3, a trace going 5, 0.5, 2, 3.2
                    // sets bFoundTop at 0.5 and reports the angle at 3.2, minus the shift.
                    if (m_coil.FiringEdge == IgnitionCoilFiringEdges.Negative)
                    {
                        // Check Falling edge first
                        if (fIgnTrace[h] < m_dThresholdS)
                            bFoundTop = true;
                        if (bFoundTop && fIgnTrace[h] >= m_dThresholdE)
                        {
                            fIgnTiming = m_tqca.Data[0][h] - fBdcAdj;
                            bFoundTiming = true;
                            break;
                        }
                    }
                    else
                    {
                        // Check Rising edge first
                        if (fIgnTrace[h] > m_dThresholdS)
                            bFoundTop = true;
                        if (bFoundTop && fIgnTrace[h] <= m_dThresholdE)
                        {
                            fIgnTiming = m_tqca.Data[0][h] - fBdcAdj;
                            bFoundTiming = true;
                            break;
                        }
                    }
                }

                // The wrap search runs only when nothing was found and the shift is nonzero. With
                // zero shift, a miss leaves -360.
                if ((!bFoundTiming) && bAdjustWindow)
                {
                    // didn't find ignition timing, implies window missed the start of the pulse. Wrap to the next cycle...
                    if (iCurrentCycle < (m_ignTrace.Data.Length - 1))
                    {
                        // Uses the next cycle's trace but keeps this cycle's angle axis, with one
                        // cycle length added.
                        fIgnTrace = m_ignTrace.Data[iCurrentCycle + 1];

                        // get steps per rev. Not using configuration steps per rev because it could have changed via test procedures.
                        int iStepsPerRev = (Configuration.Engine.StrokeType == EngineStrokeTypes.FourStroke) ? 720 : 360;

                        h = 0;
                        // Samples before the window start are skipped, and the first one past its
                        // end stops the search. For a four-stroke engine, a sample at -355 is
                        // tested as 365.
                        while (h < fCas.Length)
                        {
                            float fValue = fCas[h] + iStepsPerRev;   // Add steps per rev to continue on the otherside of the wrap...
                            if (fValue > fCAPEnd) // Reach end of CA Timing Window
                                break;
                            else if (fValue < fCAP)
                            {
                                h++;    // Not to the start position yet... loop again
                                continue;
                            }

                            if (m_coil.FiringEdge == IgnitionCoilFiringEdges.Negative)
                            {
                                // Check Falling edge first
                                if (fIgnTrace[h] < m_dThresholdS)
                                    bFoundTop = true;
                                if (bFoundTop && fIgnTrace[h] >= m_dThresholdE)
                                {
                                    // The reported angle gets the cycle length added before the
                                    // shift is removed.
                                    fIgnTiming = m_tqca.Data[0][h] + iStepsPerRev - fBdcAdj;
                                    bFoundTiming = true;
                                    break;
                                }
                            }
                            else
                            {
                                // Check Rising edge first
                                if (fIgnTrace[h] > m_dThresholdS)
                                    bFoundTop = true;
                                if (bFoundTop && fIgnTrace[h] <= m_dThresholdE)
                                {
                                    fIgnTiming = m_tqca.Data[0][h] + iStepsPerRev - fBdcAdj;
                                    bFoundTiming = true;
                                    break;
                                }
                            }

                            h++;
                        }
                    }
                    else
                    {
                        // We do not have a valid cycle... use the last known...
                        fIgnTiming = m_fPrevCaign;
                    }
                }

                // Every result, including -360, becomes the fallback for a later last cycle.
                m_fPrevCaign = fIgnTiming;

                base.Data[iCurrentCycle][0] = (float)(fIgnTiming * Math.PI / 180.0);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;

        }

        /// <summary>
        /// Clears the coil and parent references taken in PreCalculate.
        /// </summary>
        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                m_ignTrace = null;
                m_tqca = null;
                m_coil = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Calls the base version, then replaces its name with the calculation, cylinder and coil
        /// aliases joined by dots: aliases A, C1 and K give "A.C1.K.001".
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            strFileName = "";
            try
            {
                iProcessed += base.SetFile(out strFileName, file, display, iIndentLevel);
                // The first input signal is cast to a cylinder and its coil is read; any failure
                // here is reported by the catch.
                CCylinder cyl = (CCylinder)InputSignals[0];
                CIgnitionCoil coil = cyl.IgnitionCoil;
                strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias); // Add .001 to look like a .RAW file
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;

        }


        #endregion

        #region Variables

        /// <summary>
        /// Parents resolved in PreCalculate and released in PostCalculate.
        /// </summary>
        CCalculation
            m_ignTrace,
            m_tqca;

        /// <summary>
        /// The window values are set per run. m_fBDCOffset starts at float.MaxValue so the minimum
        /// search works, and m_fPrevCaign carries the last result between cycles.
        /// </summary>
        float
            m_fWindowStart,
            m_fWindowLength,
            m_fWindowEnd,

            m_fBDCOffset = float.MaxValue,
            m_fPrevCaign = -360.0f;


        CIgnitionCoil m_coil;
        /// <summary>
        /// Start and end thresholds in the trace's units, chosen by firing edge.
        /// </summary>
        double
            m_dThresholdS,
            m_dThresholdE;
        #endregion

        #endregion
    }
}
