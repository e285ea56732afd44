/*
 * Measures, for each cycle of an injection, ignition coil or generic test object, the time length
 * of one event picked by its order in the signal. AddDependencies requests the RAW, tqca and
 * trtime parents. PreCalculate resolves them, checks units and caches active level, polarity,
 * thresholds and the event number in fields. Calculate reads those fields each cycle and writes
 * end time minus start time into element 0 of the cycle's row, and PostCalculate drops the RAW and
 * tqca references afterwards. Unipolar signals use a two-threshold crossing test, bipolar signals
 * a four-threshold one, and the Alias and GetProperties overrides expose the event number so one
 * instance can be configured per event.
 */
using System;

using QUATETRA.Engine;
using QUATETRA.Calculations;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CEDT : CCalculation
    {
        #region member variables
        // parents
        private CCalculation m_raw;
        /// <summary>
        /// Parent whose row 0 gives the per-sample positions. Calculate reads them only to pick the
        /// baseline window in bipolar percentage mode.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Parent whose per-cycle row gives the sample times; start and end are read from it, so
        /// the result is in its units.
        /// </summary>
        private CCalculation m_trtime;

        // members
        private int m_iEventNumber;
        /// <summary>
        /// True when the active level, lowercased, is "high". It chooses which direction of
        /// crossing opens an event, and in bipolar percentage mode which side of the baseline each
        /// threshold lies on.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True for the text "unipolar" (ignoring case) on injector and generic objects, and forced
        /// true for ignition coils. It chooses between the two-threshold and four-threshold
        /// detection.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// When true, every threshold holds a percentage resolved per cycle in Calculate; otherwise
        /// it holds a value already converted to system units.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// Unipolar only: an active-high event opens above this level, and an active-low event
        /// closes above it.
        /// </summary>
        private float m_fLowToHighThreshold;
        /// <summary>
        /// Unipolar only: an active-high event closes at or below this level, and an active-low
        /// event opens at or below it.
        /// </summary>
        private float m_fHighToLowThreshold;
        /// <summary>
        /// Bipolar only: while outside an event, each sample on the inactive side of this level
        /// becomes the candidate event start.
        /// </summary>
        private float m_fActiveStartThreshold;
        /// <summary>
        /// Bipolar only: passing this level while outside an event counts a new event.
        /// </summary>
        private float m_fActiveDetectionThreshold;
        /// <summary>
        /// Bipolar only: reaching this level while inside an event starts the search for the
        /// event's end.
        /// </summary>
        private float m_fInactiveDetectionThreshold;
        /// <summary>
        /// Bipolar only: the first sample past this level, after the inactive detection level has
        /// been reached, gives the event's end time.
        /// </summary>
        private float m_fInactiveThreshold;
        #endregion member variables

        #region constructors
        /// <summary>
        /// Registers a parameter calculation in TIME units that is usable on injection and generic
        /// objects, and adds the event-number property and the shared event properties. Exceptions
        /// are shown in a message box and not rethrown.
        /// </summary>
        public CEDT()
        {
            try
            {
                this.Name = "EDT";
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                this.Settings.EnableInjection = true;
                this.Settings.EnableGenericTestObject = true;
                this.Settings.UnitType = "TIME";

                SpecificProperties.Add(new CStartAndDurationEventNumberProperty());
                CStartAndDuration.AddInjectionEventsProperties(this);
                CStartAndDuration.AddGenericEventsProperties(this);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion constructors

        #region OverRiddes
        /// <summary>
        /// Appends the event number's text to the base alias unless it is exactly "0". For example,
        /// event 2 turns alias X into X2. If the property is missing, the base alias is returned
        /// unchanged.
        /// </summary>
        public override string Alias
        {
            get
            {
                string strName = base.Alias;

                try
                {
                    CCalculationProperty prop = SpecificProperties.Find("Event Number");
                    if (prop != null && prop.Value != "0")
                    {
                        strName += prop.Value;
                    }
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                        "Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }

                return strName;
            }
        }

        /// <summary>
        /// Opens the event-number dialog seeded with the current value and returns true only when
        /// the user confirms with OK, after storing the new number. A missing property, a cancelled
        /// dialog, or a value int.Parse rejects all return false; the last also shows a message
        /// box.
        /// </summary>
        public override bool GetProperties()
        {
            try
            {
                CCalculationProperty prop = SpecificProperties.Find("Event Number");
                if (prop == null)
                    return false;

                CStartAndDurationEventPropertyForm d = new CStartAndDurationEventPropertyForm(int.Parse(prop.Value));
                if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    prop.Value = d.EventNumber;
                    return true;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to " +
                    "Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Adds RAW, tqca and trtime as dependencies and sums the error counts from the three
        /// AddDependency calls. An exception adds one error and cancels processing.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                iErrorCount += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += this.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Checks configuration and caches fields for Calculate. Each failed step reports one
        /// error, calls CancelProcessing and returns at once. Injector and generic objects are
        /// accepted with either polarity, bipolar ones reading four extra thresholds. Ignition
        /// coils pass as unipolar, and any other type fails at the first lookup because prop stays
        /// null.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                String strUnitType;
                String strExpectedUnitType;
                CCalculationProperty prop = null;

                if (testObj.Type == TestObjectTypes.Injector)
                    prop = GlobalProperties.Find("Injection Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil)
                    prop = GlobalProperties.Find("Ignition Threshold Unit Type");
                else if (testObj.Type == TestObjectTypes.Generic)
                    prop = GlobalProperties.Find("Generic Threshold Unit Type");

                if (prop == null)
                {
                    display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // Holds either the Percentage method name or a unit type; a unit type must equal
                // the wire's unit type exactly.
                strExpectedUnitType = prop.Calculate();

                // Case is ignored here, unlike the exact string inequality used for the wire check
                // below.
                m_bUsePercentage = (String.Compare(strExpectedUnitType, ThresholdMethods.Percentage.ToString(), true) == 0);
                if (!m_bUsePercentage)
                {
                    // ensure that the unit types are compatible
                    QUATETRA.Wiring.CWire myWire;
                    myWire = Configuration.Wiring.Wires.Find(testObj.Name);
                    if (myWire == null)
                    {
                        display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    QUATETRA.Instruments.CTransducer myTransducer = myWire.Transducer;
                    if (myTransducer == null)
                    {
                        display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Analog wires always count as VOLTAGE. Other wire types take their
                    // transducer's unit type.
                    strUnitType = (QUATETRA.Wiring.WireTypes.Analog == myWire.Type ? "VOLTAGE" : myTransducer.UnitType);

                    // proceed
                    if (strUnitType != strExpectedUnitType)
                    {
                        display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                        display("Expected: " + strExpectedUnitType, iIndentLevel + 2);
                        display("Received: " + strUnitType, iIndentLevel + 2);

                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                }

                // get parents
                m_raw = Parents.Find("RAW", testObj);
                if (m_raw == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                    ++iErrorCount;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                    ++iErrorCount;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // trtime supplies the times in which the result is expressed; a missing trtime
                // fails here like the other two parents.
                m_trtime = Parents.Find("trtime", testObj);
                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
                    ++iErrorCount;

                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // get properties
                prop = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // Lowercased comparison: only "high" gives active high.
                m_bActiveHigh = prop.Calculate().ToLower() == "high" ? true : false;

                if (testObj.Type == TestObjectTypes.Injector)
                    prop = GlobalProperties.Find("Injection Threshold Units");
                else if (testObj.Type == TestObjectTypes.IgnitionCoil)
                    prop = GlobalProperties.Find("Ignition Threshold Units");
                else if (testObj.Type == TestObjectTypes.Generic)
                    prop = GlobalProperties.Find("Generic Threshold Units");

                if (prop == null)
                {
                    display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // strExpectedUnitType is reused from here on. It now holds the user units given to
                // ConvertUserToSystem.
                strExpectedUnitType = prop.Calculate();

                if (testObj.Type == TestObjectTypes.Injector || testObj.Type == TestObjectTypes.Generic)
                {
                    prop = GlobalProperties.Find(String.Format("{0} Polarity", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Only "unipolar", ignoring case, selects the two-threshold path. Any other
                    // text selects the bipolar path below instead of failing.
                    m_bUnipolar = prop.Calculate().ToLower() == "unipolar" ? true : false;
                }
                else
                {
                    m_bUnipolar = true;
                }

                if (m_bUnipolar)
                {
                    prop = GlobalProperties.Find(String.Format("{0} Low To High Threshold", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fLowToHighThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(String.Format("{0} High To Low Threshold", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fHighToLowThreshold = float.Parse(prop.Calculate());

                    // Percentages stay raw, because Calculate resolves them against each cycle's
                    // data.
                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)base.Units.ConvertUserToSystem(m_fLowToHighThreshold, strExpectedUnitType);
                        m_fHighToLowThreshold = (float)base.Units.ConvertUserToSystem(m_fHighToLowThreshold, strExpectedUnitType);
                    }
                }
                else
                {
                    // Bipolar path: four thresholds are read. Each is parsed with float.Parse, so
                    // non-numeric text throws into the catch below.
                    prop = GlobalProperties.Find(String.Format("{0} Active Start", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fActiveStartThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(String.Format("{0} Active Detection", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fActiveDetectionThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(String.Format("{0} Inactive Detection", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fInactiveDetectionThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(String.Format("{0} Inactive Threshold", testObj.Name));
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fInactiveThreshold = float.Parse(prop.Calculate());

                    // As in the unipolar branch, conversion to system units applies only to
                    // absolute thresholds.
                    if (!m_bUsePercentage)
                    {
                        m_fActiveStartThreshold = (float)base.Units.ConvertUserToSystem(m_fActiveStartThreshold, strExpectedUnitType);
                        m_fActiveDetectionThreshold = (float)base.Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strExpectedUnitType);
                        m_fInactiveDetectionThreshold = (float)base.Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strExpectedUnitType);
                        m_fInactiveThreshold = (float)base.Units.ConvertUserToSystem(m_fInactiveThreshold, strExpectedUnitType);
                    }
                }

                prop = SpecificProperties.Find("Event Number");
                if (prop == null)
                { 
                    display("*** ERROR *** Unable to find event number property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // Calculate numbers events from 1, so a value of 0 never matches any event.
                m_iEventNumber = int.Parse(prop.Calculate());

                // SetDataSize receives the RAW parent; Calculate writes element 0 of each cycle's
                // row.
                SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Finds the m_iEventNumber-th event and writes its end time minus its start time. If no
        /// event matches, both keep times[0] and the result is 0.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            int i;

            // variables
            int iCounter;
            float fThresholdHigh;
            float fThresholdLow;
            float[] masses;
            float[] angles;
            float[] times;

            float fStart;
            float fEnd;

            try
            {
                // Values are per cycle. Positions come from tqca row 0, the same for every cycle,
                // and are indexed alongside values.
                masses = m_raw.Data[iCurrentCycle];
                angles = m_tqca.Data[0];
                times = m_trtime.Data[iCurrentCycle];

                // Counts events in the order they open, the first being 1, across all paths below.
                iCounter = 0;
                i = 0;
                fStart = times[0]; // first event starts at the beginning of the data set
                fEnd = times[0];
                if (m_bUnipolar)
                {
                    fThresholdLow = m_fLowToHighThreshold;
                    fThresholdHigh = m_fHighToLowThreshold;
                    if (m_bUsePercentage)
                    {
                        float val;
                        float min = masses[0];
                        float max = masses[0];

                        for (int j = 0; j < masses.Length; ++j)
                        {
                            val = masses[j];
                            if (val < min)
                                min = val;
                            if (val > max)
                                max = val;
                        }

                        // Example: with min 0, max 8 and a low-to-high setting of 50,
                        // fThresholdLow = 0 + 8 * 50 / 100 = 4.
                        fThresholdLow = min + (max - min) * m_fLowToHighThreshold / 100.0f;
                        fThresholdHigh = min + (max - min) * m_fHighToLowThreshold / 100.0f;
                    }

                    if (m_bActiveHigh)
                    {
                        bool active = true;
                        for (; i < masses.Length; ++i)
                        {
                            // Opening crossing while outside an event. The counter advances for
                            // every event, but the start time is kept only for the requested one.
                            if (active && masses[i] > fThresholdLow)
                            {
                                ++iCounter;
                                if (iCounter == m_iEventNumber)
                                {
                                    fStart = times[i];
                                }
                                active = false;
                            }
                            else if (!active && masses[i] <= fThresholdHigh)
                            {
                                // The closing crossing of the requested event stops the scan;
                                // earlier events just return to waiting. If the requested event
                                // never closes, fEnd stays times[0], and the clamp after the
                                // branches turns the negative span into 0.
                                if (iCounter == m_iEventNumber)
                                {
                                    fEnd = times[i];
                                    break;
                                }
                                active = true;
                            }
                        }
                    }
                    else
                    {
                        bool active = true;
                        for (; i < masses.Length; ++i)
                        {
                            // Mirror of the active-high loop: opens at or below the high threshold
                            // and closes above the low threshold.
                            if (active && masses[i] <= fThresholdHigh)
                            {
                                ++iCounter;
                                if (iCounter == m_iEventNumber)
                                {
                                    fStart = times[i];
                                }
                                active = false;
                            }
                            else if (!active && masses[i] > fThresholdLow)
                            {
                                if (iCounter == m_iEventNumber)
                                {
                                    fEnd = times[i];
                                    break;
                                }
                                active = true;
                            }
                        }
                    }
                }
                else
                {
                    float fActiveStartThreshold;
                    float fActiveDetectionThreshold;
                    float fInactiveDetectionThreshold;
                    float fInactiveThreshold;
                       
                    fActiveStartThreshold = m_fActiveStartThreshold;
                    fActiveDetectionThreshold = m_fActiveDetectionThreshold;
                    fInactiveDetectionThreshold = m_fInactiveDetectionThreshold;
                    fInactiveThreshold = m_fInactiveThreshold;

                    if (m_bUsePercentage)
                    {
                        // determine the voltage threshold levels as percentages of the average baseline voltage
                        // figure out average baseline voltage, assume first 10 degrees of rotation is valid average baseline sample
                        float fAverageBaseline = 0.0f;
                        // Baseline window: samples from the start up to the first one whose
                        // position exceeds angles[0] + 10. Their values are averaged.
                        float fBaselineTest = angles[0] + 10.0f;
                        int iNumOfBaselineSamples = 0;

                        for (int j = 0; j < masses.Length; ++j)
                        {
                            if (angles[j] > fBaselineTest)
                                break;

                            fAverageBaseline += masses[j];
                            ++iNumOfBaselineSamples;
                        }

                        // Divides only when the window holds samples; otherwise the baseline stays
                        // 0.
                        if (iNumOfBaselineSamples != 0)
                            fAverageBaseline /= iNumOfBaselineSamples;

                        // determine the min and max in the data
                        float fMin = masses[0];
                        float fMax = masses[0];
                        // Starts at 1 because index 0 already seeded both fMin and fMax.
                        for (int j = 1; j < masses.Length; ++j)
                        {
                            if (masses[j] < fMin)
                                fMin = masses[j];
                            if (masses[j] > fMax)
                                fMax = masses[j];
                        }

                        // compute the threshold levels; active low mirrors them about the baseline
                        fActiveStartThreshold = m_bActiveHigh ? fAverageBaseline + (fMax - fAverageBaseline) * m_fActiveStartThreshold / 100.0f : fAverageBaseline - (fAverageBaseline - fMin) * m_fActiveStartThreshold / 100.0f;
                        // Example, active high with baseline 1, max 5 and min -3: an active start
                        // setting of 10 gives 1 + 4 * 0.1 = 1.4, and an inactive detection setting
                        // of 50 gives 1 - 4 * 0.5 = -1.
                        fActiveDetectionThreshold = m_bActiveHigh ? fAverageBaseline + (fMax - fAverageBaseline) * m_fActiveDetectionThreshold / 100.0f : fAverageBaseline - (fAverageBaseline - fMin) * m_fActiveDetectionThreshold / 100.0f;
                        fInactiveDetectionThreshold = m_bActiveHigh ? fAverageBaseline - (fAverageBaseline - fMin) * m_fInactiveDetectionThreshold / 100.0f : fAverageBaseline + (fMax - fAverageBaseline) * m_fInactiveDetectionThreshold / 100.0f;
                        fInactiveThreshold = m_bActiveHigh ? fAverageBaseline - (fAverageBaseline - fMin) * m_fInactiveThreshold / 100.0f : fAverageBaseline + (fMax - fAverageBaseline) * m_fInactiveThreshold / 100.0f;
                    }

                    if (m_bActiveHigh)
                    {
                        bool bEventEnd = true;
                        bool bDone = false;

                        // Candidate start time. It stays times[0] if no sample falls below the
                        // active start level before the first detection.
                        float fEventStart = times[0];

                        for (; i < masses.Length; ++i)
                        {
                            // the outer loop operates in two modes:
                            // 1. bEventEnd = true, Looking for the beginning of the next event
                            // 2. bEventEnd = false, Already in an event and looking for the end of it. since we're in the event, other values must be active to get here.
                            if (bDone)
                                break;

                            if (bEventEnd)
                            {
                                // Not in an event, which means we are looking for the beginning of one.
                                if (masses[i] < fActiveStartThreshold)
                                    fEventStart = times[i];
                                else if (masses[i] > fActiveDetectionThreshold)
                                {
                                    // Every event advances the counter. Only the requested one
                                    // copies the candidate time, so the reported start is the last
                                    // sample below the active start level, not the detection
                                    // crossing.
                                    ++iCounter;
                                    if (iCounter == m_iEventNumber)
                                    {
                                        fStart = fEventStart;
                                    }
                                    bEventEnd = false;
                                }
                            }
                            else if (!bEventEnd && masses[i] <= fInactiveDetectionThreshold)
                            {
                                // The inner scan shares i with the outer loop. It advances until a
                                // sample rises above the inactive threshold, and after its break
                                // the outer ++i resumes at the next sample. If the data ends
                                // first, both loops end and the event has no end.
                                for (; i < masses.Length; ++i)
                                {
                                    if (masses[i] > fInactiveThreshold)
                                    {
                                        if (iCounter == m_iEventNumber)
                                        {
                                            fEnd = times[i];
                                            // bDone makes the outer loop stop on its next pass, so
                                            // events after the requested one are never counted.
                                            bDone = true;
                                        }
                                        // Events before the requested one end here, and the outer
                                        // loop goes back to looking for a start.
                                        bEventEnd = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        bool bEventEnd = true;
                        bool bDone = false;

                        float fEventStart = times[0];

                        for (; i < masses.Length; ++i)
                        {
                            if (bDone)
                                break;

                            if (bEventEnd)
                            {
                                // Not in an event, which means we are looking for the beginning of one.
                                if (masses[i] > fActiveStartThreshold)
                                    fEventStart = times[i];
                                // This is a plain if, not an else-if: one sample can become the
                                // candidate start and also open the event, and the start is then
                                // that sample's own time.
                                if (masses[i] < fActiveDetectionThreshold)
                                {
                                    ++iCounter;
                                    if (iCounter == m_iEventNumber)
                                    {
                                        fStart = fEventStart;
                                    }
                                    bEventEnd = false;
                                }
                            }
                            else if (!bEventEnd && masses[i] >= fInactiveDetectionThreshold)
                            {
                                // Mirror of the active-high inner scan: waits for a sample at or
                                // below the inactive threshold. It shares i with the outer loop in
                                // the same way.
                                for (; i < masses.Length; ++i)
                                {
                                    if (masses[i] <= fInactiveThreshold)
                                    {
                                        if (iCounter == m_iEventNumber)
                                        {
                                            fEnd = times[i];
                                            bDone = true;
                                        }
                                        bEventEnd = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // A requested event that opened but never closed leaves fEnd at times[0]. Clamping
                // makes the stored result 0 instead of negative.
                if (fEnd < fStart)
                    fEnd = fStart;
                // Result in trtime units; for example, start 1.2 and end 3.5 store 2.3.
                Data[iCurrentCycle][0] = fEnd - fStart;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Releases the RAW and tqca references after processing; the next PreCalculate assigns
        /// them again before Calculate uses them.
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
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        #endregion OverRiddes
    }
}
