/*
 * Finds, for each cycle, the tqca value where the Nth pulse in the RAW signal ends, and stores it
 * multiplied by π/180. AddDependencies registers RAW and tqca. PreCalculate resolves them, checks
 * unit compatibility and caches the active level, polarity, thresholds and event number in fields.
 * Calculate uses those fields once per cycle, and PostCalculate drops the parent references, so
 * every round of Calculate calls needs a PreCalculate before it. Unipolar signals use two-level
 * hysteresis, while bipolar signals use three levels that can be scaled from a measured baseline.
 * The event number is edited through GetProperties and also extends Alias.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.Wiring;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CEEC : CCalculation
    {
        private CCalculation m_raw;
        private CCalculation m_tqca;
        /// <summary>
        /// The 1-based index of the pulse to report. Pulses are counted from 1, so 0, or a number
        /// larger than the count of pulses found, leaves the result at tqca[0].
        /// </summary>
        private int m_iEventNumber;
        private bool m_bActiveHigh;
        private bool m_bUnipolar;		// Unipolar or bipolar?
        private bool m_bUsePercentage;
        private float m_fLowToHighThreshold;
        private float m_fHighToLowThreshold;
        /// <summary>
        /// Bipolar levels. Active detection arms a pulse, inactive detection confirms the swing
        /// back, and the inactive threshold marks the crossing whose tqca is reported.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        /// <summary>
        /// Sets the name, group and ANGLE unit type, and registers the event-number property plus
        /// the shared injection and generic event properties. Exceptions are shown in a message box
        /// rather than thrown to the caller.
        /// </summary>
        public CEEC()
        {
            try
            {
                base.Name = "EEC";
                base.Settings.Type = CalculationTypes.Parameter;
                base.Settings.Group = "Start And Duration";
                base.Settings.EnableInjection = true;
                base.Settings.EnableGenericTestObject = true;
                base.Settings.UnitType = "ANGLE";

                base.SpecificProperties.Add(new CStartAndDurationEventNumberProperty());

                CStartAndDuration.AddInjectionEventsProperties(this);
                CStartAndDuration.AddGenericEventsProperties(this);
            }
            catch (Exception ex) { MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Appends the event number to the base alias unless it is "0". For example, event 2 adds
        /// "2", so instances for different events get different aliases.
        /// </summary>
        public override string Alias
        {
            get
            {
                string sResult = base.Alias;
                try
                {
                    CCalculationProperty prop = base.SpecificProperties.Find("Event Number");
                    if (prop != null && prop.Value != "0")
                    {
                        sResult += prop.Value;
                    }
                }
                catch (Exception ex) { MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                
                return sResult;
            }
        }

        /// <summary>
        /// Opens a dialog seeded with the current event number and writes the new value back only
        /// on OK, then returns true. A missing property, a cancelled dialog, or a value that
        /// int.Parse rejects all return false.
        /// </summary>
        public override bool GetProperties()
        {
            try
            {
                CCalculationProperty prop = base.SpecificProperties.Find("Event Number");
                if (prop == null)
                    return false;

                CStartAndDurationEventPropertyForm f = new CStartAndDurationEventPropertyForm(int.Parse(prop.Value));
                if (f.ShowDialog() == DialogResult.OK)
                {
                    prop.Value = f.EventNumber;
                    return true;
                }
            }
            catch (Exception ex) { MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            
            return false;
        }

        /// <summary>
        /// Sums the failure counts from both AddDependency calls. An exception adds one and cancels
        /// processing.
        /// </summary>
        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
                // Add "RAW" calculation as dependency
                iResult += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);

                // Add "tqca" calculation as dependency
                iResult += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iResult++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iResult;
        }

        /// <summary>
        /// Runs the same validation sequence as the start-and-duration calculation, but bipolar
        /// settings and every test object type are allowed through. The event number is read last,
        /// and the output is sized from RAW. The first failure prints an error, cancels processing
        /// and returns 1.
        /// </summary>
        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
                // Get units
                string sExpectedUnitType;
                string sReceivedUnitType;
                CCalculationProperty testObjProp = null;
                if (testObj.Type == TestObjectTypes.Injector) testObjProp = this.GlobalProperties.Find("Injection Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil) testObjProp = this.GlobalProperties.Find("Ignition Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.Generic) testObjProp = this.GlobalProperties.Find("Generic Threshold Unit Type");

                if (testObjProp == null)
                {
                    display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                sExpectedUnitType = testObjProp.Calculate();
                // The comparison ignores case. A match skips both the wiring check and the unit
                // conversion of the thresholds.
                m_bUsePercentage = (string.Compare(sExpectedUnitType, QUATETRA.Configuration.ThresholdMethods.Percentage.ToString(), true) == 0);

                if (!m_bUsePercentage)
                {
                    CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
                    if (wire == null)
                    {
                        display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }

                    CTransducer trans = wire.Transducer;
                    if (trans == null)
                    {
                        display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }

                    // An analog wire always reports VOLTAGE, so on an analog wire the configured
                    // unit type must be exactly "VOLTAGE".
                    sReceivedUnitType = (wire.Type == WireTypes.Analog) ? "VOLTAGE" : trans.UnitType;

                    // Exact, case-sensitive string comparison.
                    if (sReceivedUnitType != sExpectedUnitType)
                    {
                        display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                        display("Expected: " + sExpectedUnitType, iIndentLevel + 2);
                        display("Received: " + sReceivedUnitType, iIndentLevel + 2);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                }

                // Find "RAW" calculation
                m_raw = this.Parents.Find("RAW", testObj);
                if (m_raw == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                // Find "tqca" calculation
                m_tqca = this.Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                // Get active level
                CCalculationProperty activeLevelProp = this.GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
                if (activeLevelProp == null)
                {
                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }
                // Any value other than "high" in any casing means active low, which selects the
                // mirrored loops in Calculate.
                m_bActiveHigh = (activeLevelProp.Calculate().ToLower() == "high");

                // testObjProp is reused for the threshold units property. The next line replaces
                // sExpectedUnitType with that units string, which is then passed to
                // ConvertUserToSystem.
                if (testObj.Type == TestObjectTypes.Injector) testObjProp = this.GlobalProperties.Find("Injection Threshold Units");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil) testObjProp = this.GlobalProperties.Find("Ignition Threshold Units");
                else if (testObj.Type == TestObjectTypes.Generic) testObjProp = this.GlobalProperties.Find("Generic Threshold Units");

                if (testObjProp == null)
                {
                    display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                sExpectedUnitType = testObjProp.Calculate();

                // Get polarity (injector)
                if (testObj.Type == TestObjectTypes.Injector || testObj.Type == TestObjectTypes.Generic)
                {
                    CCalculationProperty polarityProp = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
                    if (polarityProp == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_bUnipolar = (polarityProp.Calculate().ToLower() == "unipolar");
                }
                else
                    m_bUnipolar = true;			// Ignition is always unipolar


                // Determine event method
                if(m_bUnipolar)
                {
                    // Get low to high threshold
                    CCalculationProperty thresholdProp = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fLowToHighThreshold = float.Parse(thresholdProp.Calculate());

                    // Get high to low threshold
                    thresholdProp = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fHighToLowThreshold = float.Parse(thresholdProp.Calculate());

                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, sExpectedUnitType);
                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, sExpectedUnitType);
                    }
                }
                else
                {
                    // Get active start threshold
                    CCalculationProperty thresholdProp = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fActiveStartThreshold = float.Parse(thresholdProp.Calculate());

                    // Get active detection threshold
                    thresholdProp = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fActiveDetectionThreshold = float.Parse(thresholdProp.Calculate());

                    // Get inactive detection threshold
                    thresholdProp = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fInactiveDetectionThreshold = float.Parse(thresholdProp.Calculate());

                    // Get inactive threshold
                    thresholdProp = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
                    if (thresholdProp == null)
                    {
                        display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_fInactiveThreshold = float.Parse(thresholdProp.Calculate());

                    // Percentage values stay raw, because Calculate scales them against each
                    // cycle's baseline and extremes.
                    if (!m_bUsePercentage)
                    {
                        m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, sExpectedUnitType);
                        m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, sExpectedUnitType);
                        m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, sExpectedUnitType);
                        m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, sExpectedUnitType);
                    }
                }

                // Get event number
                CCalculationProperty prop = SpecificProperties.Find("Event Number");
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find event number property.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                // int.Parse throws on non-numeric text, and the catch block below turns that into
                // a counted error.
                m_iEventNumber = int.Parse(prop.Calculate());

                // Set datasize
                SetDataSize(m_raw);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iResult++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iResult;
        }

        /// <summary>
        /// Counts pulses in one cycle, stops at the m_iEventNumber-th pulse, and stores its closing
        /// tqca value times π/180. Exceptions, such as an empty array or a null parent after
        /// PostCalculate, are displayed, counted and cancel processing.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
                float[] raw = m_raw.Data[iCurrentCycle];
                // tqca comes from Data[0] for every cycle, so one array serves all cycles and must
                // be at least as long as raw.
                float[] tqca = m_tqca.Data[0];
                int iEvents = 0;
                // This default is stored when the requested pulse is not found.
                float fResult = tqca[0];
                int ndx = 0;

                if (m_bUnipolar)					// Unipolar injector
                {
                    float startValue = m_fLowToHighThreshold;
                    float endValue = m_fHighToLowThreshold;
                    if (m_bUsePercentage)
                    {
                        float fMin = raw[0];
                        float fMax = raw[0];
                        for (int i = 0; i < raw.Length; i++)
                        {
                            if (raw[i] < fMin)
                                fMin = raw[i];

                            if (raw[i] > fMax)
                                fMax = raw[i];
                        }

                        // Example: with min 0, max 4, a low-to-high value of 50 and a high-to-low
                        // value of 25, startValue is 2 and endValue is 1.
                        startValue = fMin + ((fMax - fMin) * m_fLowToHighThreshold / 100);
                        endValue = fMin + ((fMax - fMin) * m_fHighToLowThreshold / 100);
                    }

                    // Active high: a pulse opens above startValue, and each later drop to endValue
                    // or below counts one event. Example: with event number 2, raw 0,3,0,3,0,
                    // startValue 2 and endValue 1, pulses close at samples 2 and 4, so the result
                    // is tqca[4].
                    if (m_bActiveHigh)
                    {
                        bool bActive = true;
                        for (; ndx < raw.Length; ndx++)
                        {
                            if (bActive && raw[ndx] > startValue)
                            {
                                bActive = false;
                            }
                            else if (!bActive && raw[ndx] <= endValue)
                            {
                                iEvents++;
                                if (iEvents == m_iEventNumber)
                                {
                                    fResult = tqca[ndx];
                                    break;
                                }
                                // Re-arming only after a close provides the hysteresis. Ripple
                                // between endValue and startValue cannot start or end a second
                                // pulse.
                                bActive = true;
                            }
                        }
                    }
                    else
                    {
                        // Active low mirrors the branch above: a pulse opens at or below endValue,
                        // and each later rise above startValue counts one event.
                        bool bActive = true;
                        for (; ndx < raw.Length; ndx++)
                        {
                            if (bActive && raw[ndx] <= endValue)
                            {
                                bActive = false;
                            }
                            else if (!bActive && raw[ndx] > startValue)
                            {
                                iEvents++;
                                if (iEvents == m_iEventNumber)
                                {
                                    fResult = tqca[ndx];
                                    break;
                                }
                                bActive = true;
                            }
                        }
                    }
                }
                else
                {
                    // Default settings
                    float activeDetectionValue = m_fActiveDetectionThreshold;
                    float inactiveDetectionValue = m_fInactiveDetectionThreshold;
                    float inactiveValue = m_fInactiveThreshold;

                    if (m_bUsePercentage && m_bUsePercentage)
                    {
                        // Baseline measurement
                        float fAvg = 0;
                        // The baseline is the average of leading samples whose tqca is at most
                        // tqca[0] + 10, stopping at the first later sample. Sample 0 always
                        // qualifies, so a non-empty cycle gives iPoints of at least 1.
                        float baselineMaxTime = (float)tqca[0] + 10;
                        int iPoints = 0;
                        for (int i = 0; i < raw.Length; i++)
                        {
                            if (tqca[i] > baselineMaxTime)
                                break;

                            fAvg += raw[i];
                            iPoints++;
                        }

                        if (iPoints != 0)
                            fAvg /= iPoints;

                        float fMin = raw[0];
                        float fMax = raw[0];
                        // Starts at 1 because fMin and fMax are already seeded with raw[0].
                        for (int i = 1; i < raw.Length; i++)
                        {
                            if (raw[i] < fMin)
                                fMin = raw[i];

                            if (raw[i] > fMax)
                                fMax = raw[i];
                        }

                        // Active detection is scaled up toward the max and the inactive levels
                        // down toward the min. Example: baseline 1, max 5, min -3, with 50 % gives
                        // 3, and with 25 % gives 0. Active low mirrors this.
                        activeDetectionValue = m_bActiveHigh ? fAvg + ((fMax - fAvg) * m_fActiveDetectionThreshold / 100) : fAvg - ((fAvg - fMin) * m_fActiveDetectionThreshold / 100);
                        inactiveDetectionValue = m_bActiveHigh ? fAvg - ((fAvg - fMin) * m_fInactiveDetectionThreshold / 100) : fAvg + ((fMax - fAvg) * m_fInactiveDetectionThreshold / 100);
                        inactiveValue = m_bActiveHigh ? fAvg - ((fAvg - fMin) * m_fInactiveThreshold / 100) : fAvg + ((fMax - fAvg) * m_fInactiveThreshold / 100);
                    }
                    
                    // Bipolar active high: a pulse is armed once raw reaches activeDetectionValue.
                    // After raw falls to inactiveDetectionValue, the inner loop walks to the first
                    // sample above inactiveValue, and that sample counts as the event.
                    if (m_bActiveHigh)
                    {
                        bool bActive = true;
                        bool bEventFound = false;
                        // Search
                        for (; ndx < raw.Length; ndx++)
                        {
                            // Checked at the top so that the outer loop stops once the inner loop
                            // has broken out after finding the event.
                            if (bEventFound)
                            {
                                break;
                            }

                            if (bActive)
                            {
                                if (raw[ndx] >= activeDetectionValue)
                                {
                                    bActive = false;
                                }
                            }
                            else if (raw[ndx] <= inactiveDetectionValue)
                            {
                                // The inner loop advances the shared ndx, so after its break the
                                // outer increment resumes just past the crossing sample. If no
                                // crossing occurs before the array ends, both loops finish without
                                // counting.
                                for(; ndx < raw.Length; ndx++)
                                {
                                    if(raw[ndx] > inactiveValue)
                                    {
                                        iEvents++;
                                        if (iEvents == m_iEventNumber)
                                        {
                                            fResult = tqca[ndx];
                                            bEventFound = true;
                                        }
                                        bActive = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Bipolar active low mirrors the branch above: a pulse is armed below
                        // activeDetectionValue, the swing back is confirmed at or above
                        // inactiveDetectionValue, and the event is the first later sample at or
                        // below inactiveValue.
                        bool bActive = true;
                        bool bEventFound = false;
                        
                        // Search
                        for (; ndx < raw.Length; ndx++)
                        {
                            if (bEventFound)
                            {
                                break;
                            }

                            if (bActive)
                            {
                                if (raw[ndx] < activeDetectionValue)
                                {
                                    bActive = false;
                                }
                            }
                            else if (raw[ndx] >= inactiveDetectionValue)
                            {
                                // This shares ndx with the outer loop in the same way as the
                                // active-high inner scan.
                                for (; ndx < raw.Length; ndx++)
                                {
                                    if (raw[ndx] <= inactiveValue)
                                    {
                                        iEvents++;
                                        if (iEvents == m_iEventNumber)
                                        {
                                            fResult = tqca[ndx];
                                            bEventFound = true;
                                        }
                                        bActive = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // π/180 is the degree-to-radian factor. The found or default tqca value is scaled
                // by it and stored as this cycle's single output value.
                Data[iCurrentCycle][0] = (float)(fResult * Math.PI / 180);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iResult++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iResult;
        }

        /// <summary>
        /// Clears the parent references once processing ends. Calling Calculate again before
        /// another PreCalculate fails inside its try block and is reported as an error.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iResult++;
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iResult;
        }
    }
}
