/*
 * Measures, for each cycle, how far a cylinder's "RAW" pressure differs between an early and a
 * late crank angle, optionally minus the same difference on a pegging signal. AddDependencies
 * looks up the wire for the test object. When the pegging type is Signal or Cylinder1, it also
 * requests the pegging test object's "RAW" and "tqca". PreCalculate repeats those lookups and
 * caches the wire and up to four parent calculations. Calculate turns the cached state into one
 * absolute drift value per cycle, and PostCalculate clears the parent references.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Measure
{
    public class CDrift : CCalculation
    {
        private CCalculation m_presTrace;
        private CCalculation m_tqca;

        /// <summary>
        /// The pegging traces are set only when the wire's pegging type is Signal or Cylinder1.
        /// Calculate treats them as non-null to mean that pegging applies.
        /// </summary>
        private CCalculation m_pegTrace;
        private CCalculation m_pegtqca;

        /// <summary>
        /// Wire found by the test object's Name. Calculate reads its pegging type to decide whether
        /// to apply the cylinder BDC offset.
        /// </summary>
        private CWire m_wire;

        public CDrift()
        {
            Name = "Drift";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Measure";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
        }

        public override int AddDependencies(CTestObject testObj,
                                            CCalculationCollection calcList,
                                            CCalculations calculations,
                                            CCalculationPropertyCollection globalProperties,
                                            MessageDisplayer2 display,
                                            int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                // The wire is matched on testObj.Name, while the pegging signal below is found by
                // alias.
                CWire wire = base.Configuration.Wiring.Wires.Find(testObj.Name);
                if (wire == null)
                {
                    display("*** ERROR *** " + testObj.Alias + Alias + " is unable to fine the wire for " + testObj.Name, iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                // For any other pegging type, no extra dependencies are added and the drift uses
                // the cylinder's own trace only.
                if (wire.Pegging.Type == PeggingTypes.Signal ||
                    wire.Pegging.Type == PeggingTypes.Cylinder1)
                {
                    CTestObject peg = this.Configuration.Engine.FindTestObjectAlias(wire.Pegging.PegSignal);
                    if (peg == null)
                    {
                        display("*** ERROR *** " + testObj.Alias + Alias + " is unable to find pegging signal " + wire.Pegging.PegSignal, iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    // The pegging object's own "RAW" and "tqca" become dependencies so that
                    // PreCalculate can find them among Parents.
                    iErrorCount += AddDependency(peg, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(peg, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident " +
                    "to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n",
                    iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                m_presTrace = Parents.Find("RAW", testObj);
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_wire = Configuration.Wiring.Wires.Find(testObj.Name);
                if (m_wire == null)
                {
                    display("*** ERROR *** Unable to fine the wire for " + testObj.Name, iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                // The peg fields are assigned only in this branch. They start each run as null
                // only because PostCalculate cleared them, which keeps a previous run's peg data
                // from switching pegging on.
                if (m_wire.Pegging.Type == PeggingTypes.Signal ||
                    m_wire.Pegging.Type == PeggingTypes.Cylinder1)
                {
                    CTestObject peg = this.Configuration.Engine.FindTestObjectAlias(m_wire.Pegging.PegSignal);
                    if (peg == null)
                    {
                        display("*** ERROR *** " + testObj.Alias + Alias + " is unable to find pegging signal " + m_wire.Pegging.PegSignal, iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    m_pegTrace = Parents.Find("RAW", peg);
                    if (m_pegTrace == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + peg.Alias + "RAW",
                            iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }

                    m_pegtqca = Parents.Find("tqca", peg);
                    if (m_pegtqca == null)
                    {
                        // Looks up "tqca" for the pegging object, although the message reports the
                        // cylinder's alias.
                        display("*** ERROR *** Unable to find calcultion " + testObj.Alias + "tqca",
                            iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrorCount;
                    }
                }

                // Output is sized from the cylinder's trace, not from the pegging trace.
                SetDataSize(m_presTrace);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;

        }

        protected override int Calculate(int iCurrentCycle,
                                         CTestObject testObject,
                                         MessageDisplayer2 display,
                                         int iIndentLevel)
        {
            int iErrorCount = 0;
            
            try
            {
                float[] fPresTrace = m_presTrace.Data[iCurrentCycle];
                float[] fTQCA = m_tqca.Data[0];

                bool bPegging = false;
                
                float[] fPegTrace = null;
                float[] fPegTQCA = null;

                // Pegging is used only when both peg parents were found. Otherwise fPegTrace and
                // fPegTQCA stay null and are never read.
                if (m_pegTrace != null && m_pegtqca != null)
                {
                    fPegTrace = m_pegTrace.Data[iCurrentCycle];
                    fPegTQCA = m_pegtqca.Data[0];
                    bPegging = true;
                }

                // The two fixed angles -177 and 537 are passed through GetAdjustedCA against the
                // cylinder's tqca before any trace is read.
                float fLowCA = GetAdjustedCA(-177.0F, m_tqca);
                float fHighCA = GetAdjustedCA(537.0F, m_tqca);

                // See if cycle begin is less than the expected cycle begin
                if (Configuration.CommonSettings.LoggingSettings.CycleBegin < -180)
                {
                    fHighCA = GetAdjustedCA(-183.0F, m_tqca);
                }

                // GetValueAt reads the trace at the given angle by using the matching tqca array.
                float fStartValue = GetValueAt(fLowCA, fTQCA, fPresTrace);
                float fEndValue = GetValueAt(fHighCA, fTQCA, fPresTrace);

                // The sign is kept until the end, so that the peg correction can subtract from it.
                // Only the final result is made absolute.
                float fDriftValue = fStartValue - fEndValue;

                if (bPegging == true)
                {
                    // See if cycle begin is less than the expected cycle begin
                    if (Configuration.CommonSettings.LoggingSettings.CycleBegin < -180)
                    {
                        fHighCA = GetAdjustedCA(-183.0F, m_tqca);
                    }

                    bool bPhaseWithPegForwardPulse = false;
                    if (m_wire.Pegging.Type == PeggingTypes.Cylinder1)
                    {
                        // Cylinder1 pegging shifts both angles by the cylinder's BDCOffset. A test
                        // object that is not a CCylinder makes this cast throw, and that is
                        // counted as one error.
                        fLowCA = fLowCA + ((CCylinder)testObject).BDCOffset;
                        fLowCA = GetAdjustedCA(fLowCA, m_tqca);

                        fHighCA = fHighCA + ((CCylinder)testObject).BDCOffset;
                        // A shifted angle past the end of the logged cycle wraps back one cycle.
                        // Example: with CycleBegin -360, 720 from GetCAPerCycle and a BDCOffset of
                        // 180, a high angle of 537 becomes 717. That is greater than 360, so it
                        // becomes -3 and the flag is set.
                        if (fHighCA > Configuration.CommonSettings.LoggingSettings.CycleBegin + GetCAPerCycle())
                        {
                            fHighCA = fHighCA - GetCAPerCycle();
                            bPhaseWithPegForwardPulse = true;
                        }

                        fHighCA = GetAdjustedCA(fHighCA, m_tqca);
                    }

                    float fStartPegValue = GetValueAt(fLowCA, fPegTQCA, fPegTrace);
                    float fEndPegValue = 0.0F;

                    // After a wrap, the end value comes from the next cycle's peg trace. On the
                    // last cycle there is no next row, so the current one is used.
                    if (bPhaseWithPegForwardPulse && iCurrentCycle < m_pegTrace.Data.Length - 1)
                    {
                        fEndPegValue = GetValueAt(fHighCA, fPegTQCA, m_pegTrace.Data[iCurrentCycle + 1]);
                    }
                    else
                    {
                        fEndPegValue = GetValueAt(fHighCA, fPegTQCA, fPegTrace);
                    }

                    // The peg signal's own start-minus-end change is removed from the cylinder's
                    // change.
                    fDriftValue = fDriftValue - (fStartPegValue - fEndPegValue);
                }
                
                // The stored value is always non-negative and goes in index 0 of the cycle's row.
                Data[iCurrentCycle][0] = (float) Math.Abs(fDriftValue);
            }
            
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident " +
                    "to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }

            return iErrorCount;

        }

        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            
            try
            {
                // Clearing all four parents here lets the null test in Calculate tell whether the
                // next run has pegging.
                m_presTrace = null;
                m_tqca = null;

                m_pegTrace = null;
                m_pegtqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident " +
                    "to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }
            
            return iErrorCount;
        }
    }
}
