/*
 * Measures, for each cycle, the angular width of one numbered event in a RAW signal and stores it
 * in radians, using the tqca trace to turn sample positions into angles. AddDependencies registers
 * the RAW and tqca parents. PreCalculate then looks them up and reads the active level, polarity,
 * threshold units and threshold values from global properties keyed by the test object's type and
 * name, caching them in fields. Calculate reads those fields once per cycle, so PreCalculate must
 * succeed before it runs. PostCalculate drops the parent references afterwards. Each failure adds
 * to a returned error count and cancels processing instead of throwing.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CEDC : CCalculation
    {
        #region Member Variables
        /// <summary>
        /// Parent calculations resolved in PreCalculate and cleared in PostCalculate; Calculate
        /// reads RAW per cycle and only the first row of tqca.
        /// </summary>
        CCalculation m_raw = null, m_tqca = null;
        /// <summary>
        /// One-based index of the event to measure: the counter is incremented before it is
        /// compared, so 1 selects the first event and 0 never matches, giving a width of zero.
        /// </summary>
        int m_iEventNumber;
        bool m_bActiveHigh, m_bUnipolar, m_bUsePercentage;
        /// <summary>
        /// Unipolar thresholds: percentages of the signal span when m_bUsePercentage is set,
        /// otherwise values converted to system units.
        /// </summary>
        float m_fLowToHighThreshold, m_fHighToLowThreshold;
        /// <summary>
        /// Bipolar thresholds, which hold either percentages of the distance from the baseline or
        /// converted system-unit levels.
        /// </summary>
        float m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold;
        #endregion
        #region Constructors
        /// <summary>
        /// Sets up a start-and-duration parameter with an angle unit type, enabled for injection
        /// and generic test objects, and adds the event number and event property sets.
        /// </summary>
        public CEDC()
            : base()
        {
            try
            {
                Name = "EDC";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableGenericTestObject = true;
                Settings.UnitType = "ANGLE";
                SpecificProperties.Add(new CStartAndDurationEventNumberProperty());
                CStartAndDuration.AddInjectionEventsProperties(this);
                CStartAndDuration.AddGenericEventsProperties(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Appends the event number to the base alias unless it is "0", so event 3 adds "3" to the
        /// end; a missing property leaves the base alias unchanged.
        /// </summary>
        public override string Alias
        {
            get
            {
                string Alias = base.Alias;
                try
                {
                    CCalculationProperty Property = SpecificProperties.Find("Event Number");
                    if (Property != null)
                        if (Property.Value != "0")
                            Alias += Property.Value;
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return Alias;
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Opens the event number dialog and stores the chosen number. It returns true only when
        /// the dialog is confirmed with OK. A missing property returns false, and so does a value
        /// that fails int.Parse, after the exception is shown in a message box.
        /// </summary>
        public override bool GetProperties()
        {
            try
            {
                CCalculationProperty Property = SpecificProperties.Find("Event Number");
                if (Property == null)
                    return false;
                CStartAndDurationEventPropertyForm Form = new CStartAndDurationEventPropertyForm(int.Parse(Property.Value));
                if (Form.ShowDialog() == DialogResult.OK)
                {
                    Property.Value = Form.EventNumber;
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Registers RAW and tqca as parents for this test object and returns the sum of both error
        /// counts; an exception adds one more error.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
            CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                iErrorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrorCount++;
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        /// <summary>
        /// Resolves everything Calculate needs and caches it in fields. It stops at the first
        /// missing item with one error. Percentage thresholds stay as plain numbers here and are
        /// scaled against each cycle's signal later. Absolute thresholds are converted to system
        /// units once.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                CCalculationProperty Property = null;
                string ThresholdUnitType, WireUnitType;
                // A test object type other than these three leaves Property null and ends at the
                // check below. So every later type-based lookup only runs for one of these three
                // types.
                if (testObj.Type == TestObjectTypes.Injector)
                    Property = GlobalProperties.Find("Injection Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil)
                    Property = GlobalProperties.Find("Ignition Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.Generic)
                    Property = GlobalProperties.Find("Generic Threshold Unit Type");
                if (Property == null)
                {
                    display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                ThresholdUnitType = Property.Calculate();
                // Percentage mode is chosen by a case-insensitive match against the enum name; any
                // other unit type means absolute thresholds.
                m_bUsePercentage = String.Compare(ThresholdUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;
                // Absolute thresholds only make sense if the wire measures the same quantity. The
                // wire must exist and have a transducer, even when it is analog.
                if (!m_bUsePercentage)
                {
                    CWire Wire = Configuration.Wiring.Wires.Find(testObj.Name);
                    if (Wire == null)
                    {
                        display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    CTransducer Transducer = Wire.Transducer;
                    if (Transducer == null)
                    {
                        display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // An analog wire always counts as "VOLTAGE". Otherwise the transducer's unit
                    // type is used, and it must match the threshold unit type exactly, including
                    // case.
                    WireUnitType = WireTypes.Analog == Wire.Type ? "VOLTAGE" : Transducer.UnitType;
                    if (WireUnitType != ThresholdUnitType)
                    {
                        display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                        display("Expected: " + ThresholdUnitType, iIndentLevel + 2);
                        display("Received: " + WireUnitType, iIndentLevel + 2);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                }
                m_raw = Parents.Find("RAW", testObj);
                if (m_raw == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // The signal-specific settings are looked up by test object name, e.g. "<name>
                // Active Level", "<name> Polarity" and "<name> Low To High Threshold".
                Property = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
                if (Property == null)
                {
                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                m_bActiveHigh = (Property.Calculate().ToLower() == "high");
                if (testObj.Type == TestObjectTypes.Injector)
                    Property = GlobalProperties.Find("Injection Threshold Units");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil)
                    Property = GlobalProperties.Find("Ignition Threshold Units");
                else if (testObj.Type == TestObjectTypes.Generic)
                    Property = GlobalProperties.Find("Generic Threshold Units");
                if (Property == null)
                {
                    display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                string ThresholdUnits = Property.Calculate();
                // Injectors and generic objects read their polarity from a property, while
                // ignition coils are always unipolar. The polarity decides whether two or four
                // thresholds are read.
                if (testObj.Type == TestObjectTypes.Injector || testObj.Type == TestObjectTypes.Generic)
                {
                    Property = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_bUnipolar = (Property.Calculate().ToLower() == "unipolar");
                }
                else // testObj.Type == TestObjectTypes.IgnitionCoil
                    m_bUnipolar = true;
                if (m_bUnipolar)
                {
                    Property = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fLowToHighThreshold = float.Parse(Property.Calculate());
                    Property = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fHighToLowThreshold = float.Parse(Property.Calculate());
                    // In percentage mode the raw percentages are kept; they are turned into levels
                    // per cycle from that cycle's minimum and maximum.
                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, ThresholdUnits);
                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, ThresholdUnits);
                    }
                }
                else
                {
                    Property = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fActiveStartThreshold = float.Parse(Property.Calculate());
                    Property = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fActiveDetectionThreshold = float.Parse(Property.Calculate());
                    Property = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fInactiveDetectionThreshold = float.Parse(Property.Calculate());
                    Property = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
                    if (Property == null)
                    {
                        display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fInactiveThreshold = float.Parse(Property.Calculate());
                    if (!m_bUsePercentage)
                    {
                        m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, ThresholdUnits);
                        m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, ThresholdUnits);
                        m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, ThresholdUnits);
                        m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, ThresholdUnits);
                    }
                }
                Property = SpecificProperties.Find("Event Number");
                if (Property == null)
                {
                    display("*** ERROR *** Unable to find event number property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // int.Parse failing on a non-numeric event number is caught below and counted as
                // one error.
                m_iEventNumber = int.Parse(Property.Calculate());
                SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrorCount++;
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        /// <summary>
        /// Scans the cycle's RAW samples, counting events until the selected one. It takes the
        /// event's start and end angles from the tqca values at the same indices and writes their
        /// difference in radians to the first element of this cycle's output. RAW and tqca must
        /// therefore be index-aligned, with tqca at least as long as RAW.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                float[] fRAW = m_raw.Data[iCurrentCycle];
                // The same tqca row is used for every cycle, so each cycle's RAW samples are
                // mapped onto one shared angle trace.
                float[] fTQC = m_tqca.Data[0];
                int iCount = 0;
                // Both angles start at the first angle, so if the selected event is never found
                // the width comes out as zero.
                float fStartAngle = fTQC[0], fEndAngle = fTQC[0];
                int i = 0;
                if (m_bUnipolar)
                {
                    float fActiveValue = m_fLowToHighThreshold;
                    float fInactiveValue = m_fHighToLowThreshold;
                    if (m_bUsePercentage)
                    {
                        float fMinimum = fRAW[0];
                        float fMaximum = fRAW[0];
                        for (int j = 0; j < fRAW.Length; j++)
                        {
                            if (fRAW[j] < fMinimum)
                                fMinimum = fRAW[j];
                            if (fRAW[j] > fMaximum)
                                fMaximum = fRAW[j];
                        }
                        // Places the levels within the cycle's span: for example, min 0, max 10,
                        // low-to-high 70 and high-to-low 30 give an active level of 7 and an
                        // inactive level of 3.
                        fActiveValue = fMinimum + (fMaximum - fMinimum) * m_fLowToHighThreshold / 100;
                        fInactiveValue = fMinimum + (fMaximum - fMinimum) * m_fHighToLowThreshold / 100;
                    }
                    // Hysteresis: for active high, an event begins at the first sample above the
                    // active level and ends at the next sample at or below the inactive level.
                    // Samples between the two levels change nothing.
                    if (m_bActiveHigh)
                    {
                        bool bSearchForStart = true;
                        while (i < fRAW.Length)
                        {
                            if (bSearchForStart && fRAW[i] > fActiveValue)
                            {
                                iCount++;
                                if (iCount == m_iEventNumber)
                                {
                                    fStartAngle = fTQC[i];
                                }
                                bSearchForStart = false;
                            }
                            else if (!bSearchForStart && fRAW[i] <= fInactiveValue)
                            {
                                if (iCount == m_iEventNumber)
                                {
                                    fEndAngle = fTQC[i];
                                    break;
                                }
                                bSearchForStart = true;
                            }
                            i++;
                        }
                    }
                    else
                    {
                        bool bSearchForStart = true;
                        while (i < fRAW.Length)
                        {
                            // Active low mirrors this: an event begins at or below the inactive
                            // level and ends when the signal rises above the active level again.
                            if (bSearchForStart && fRAW[i] <= fInactiveValue)
                            {
                                iCount++;
                                if (iCount == m_iEventNumber)
                                {
                                    fStartAngle = fTQC[i];
                                }
                                bSearchForStart = false;
                            }
                            else if (!bSearchForStart && fRAW[i] > fActiveValue)
                            {
                                if (iCount == m_iEventNumber)
                                {
                                    fEndAngle = fTQC[i];
                                    break;
                                }
                                bSearchForStart = true;
                            }
                            i++;
                        }
                    }
                }
                else
                {
                    float fActiveStart = m_fActiveStartThreshold, fActiveDetection = m_fActiveDetectionThreshold, fInactiveDetection = m_fInactiveDetectionThreshold, fInactive = m_fInactiveThreshold;
                    if (m_bUsePercentage)
                    {
                        float fSum = 0.0f;
                        // The baseline is the mean of the samples whose angle is within 10 degrees
                        // of the first angle. With rising angles this always includes sample 0, so
                        // the count is at least one.
                        float fStart = fTQC[0] + 10.0f;
                        int iSumCount = 0;
                        for (int j = 0; j < fRAW.Length; j++)
                        {
                            if (fTQC[j] > fStart)
                            {
                                break;
                            }
                            fSum += fRAW[j];
                            iSumCount++;
                        }
                        if (iSumCount != 0)
                        {
                            fSum /= iSumCount;
                        }
                        float fMinimum = fRAW[0];
                        float fMaximum = fRAW[0];
                        for (int j = 1; j < fRAW.Length; j++)
                        {
                            if (fRAW[j] < fMinimum)
                                fMinimum = fRAW[j];
                            if (fRAW[j] > fMaximum)
                                fMaximum = fRAW[j];
                        }
                        // Active thresholds are fractions of the span from baseline up to the
                        // maximum, inactive ones of the span from baseline down to the minimum;
                        // active low mirrors this.
                        // Example: baseline 2, max 12, min -8, 5 % and 80 % give 2.5 and 10; 80 %
                        // below gives -6.
                        fActiveStart = m_bActiveHigh ? fSum + (fMaximum - fSum) * m_fActiveStartThreshold / 100 : fSum - (fSum - fMinimum) * m_fActiveStartThreshold / 100;
                        fActiveDetection = m_bActiveHigh ? fSum + (fMaximum - fSum) * m_fActiveDetectionThreshold / 100 : fSum - (fSum - fMinimum) * m_fActiveDetectionThreshold / 100;
                        fInactiveDetection = m_bActiveHigh ? fSum - (fSum - fMinimum) * m_fInactiveDetectionThreshold / 100 : fSum + (fMaximum - fSum) * m_fInactiveDetectionThreshold / 100;
                        fInactive = m_bActiveHigh ? fSum - (fSum - fMinimum) * m_fInactiveThreshold / 100 : fSum + (fMaximum - fSum) * m_fInactiveThreshold / 100;
                    }
                    // Bipolar active high uses two levels on each side of the baseline: a start
                    // level and a higher detection level for the event's start, and an inactive
                    // detection level and a recovery level for its end.
                    if (m_bActiveHigh)
                    {
                        bool bSearchForStart = true;
                        bool bBreakToOuterLoop = false;
                        float fPreviousStartAngle = fTQC[0];
                        while (i < fRAW.Length)
                        {
                            if (bBreakToOuterLoop)
                            {
                                break;
                            }
                            if (bSearchForStart)
                            {
                                // While searching, the angle of the last sample still at or below
                                // the start level is remembered. When detection later fires, the
                                // event's start is backdated to the point where the signal left
                                // the baseline. Samples between the start and detection levels
                                // update nothing.
                                if (fRAW[i] <= fActiveStart)
                                {
                                    fPreviousStartAngle = fTQC[i];
                                }
                                else if (fRAW[i] > fActiveDetection)
                                {
                                    iCount++;
                                    if (iCount == m_iEventNumber)
                                    {
                                        fStartAngle = fPreviousStartAngle;
                                    }
                                    bSearchForStart = false;
                                }
                            }
                            else if (!bSearchForStart && fRAW[i] <= fInactiveDetection)
                            {
                                // Once the signal drops to the inactive detection level, this
                                // scans forward to the first sample that rises back above the
                                // inactive level, and that sample's angle ends the event. If the
                                // data runs out first, the end stays at the first angle and the
                                // width is clamped to zero.
                                while (i < fRAW.Length)
                                {
                                    if (fRAW[i] > fInactive)
                                    {
                                        if (iCount == m_iEventNumber)
                                        {
                                            fEndAngle = fTQC[i];
                                            bBreakToOuterLoop = true;
                                        }
                                        bSearchForStart = true;
                                        break;
                                    }
                                    i++;
                                }
                            }
                            // After the inner scan breaks, this step moves past the sample that
                            // ended the event, so that sample is never tested as a new start. The
                            // flag set above stops the outer loop on its next pass.
                            i++;
                        }
                    }
                    else
                    {
                        bool bSearchForStart = true;
                        bool bBreakToOuterLoop = false;
                        float fPreviousStartAngle = fTQC[0];
                        while (i < fRAW.Length)
                        {
                            if (bBreakToOuterLoop)
                            {
                                break;
                            }
                            if (bSearchForStart)
                            {
                                // In this mirrored branch the two tests are separate ifs. A sample
                                // can both update the remembered start angle and trigger detection
                                // on the same pass.
                                if (fRAW[i] >= fActiveStart)
                                {
                                    fPreviousStartAngle = fTQC[i];
                                }
                                if (fRAW[i] < fActiveDetection)
                                {
                                    iCount++;
                                    if (iCount == m_iEventNumber)
                                    {
                                        fStartAngle = fPreviousStartAngle;
                                    }
                                    bSearchForStart = false;
                                }
                            }
                            else if (!bSearchForStart && fRAW[i] >= fInactiveDetection)
                            {
                                while (i < fRAW.Length)
                                {
                                    if (fRAW[i] <= fInactive)
                                    {
                                        if (iCount == m_iEventNumber)
                                        {
                                            fEndAngle = fTQC[i];
                                            bBreakToOuterLoop = true;
                                        }
                                        bSearchForStart = true;
                                        break;
                                    }
                                    i++;
                                }
                            }
                            i++;
                        }
                    }
                }
                // An event that started but never ended leaves the end at the first angle;
                // clamping makes its width zero rather than negative.
                if (fEndAngle < fStartAngle)
                    fEndAngle = fStartAngle;
                // Angles are in degrees, so a start of 10 and an end of 40 give 30 degrees, stored
                // as about 0.5236 radians.
                Data[iCurrentCycle][0] = (float)((fEndAngle - fStartAngle) * Math.PI / 180);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrorCount++;
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        /// <summary>
        /// Releases the parent calculation references after processing. A new run must go through
        /// PreCalculate again before Calculate can use them.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrorCount++;
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        #endregion
    }
}
