/*
 * Computes, for each cycle of an injector or generic test object, the angular width of one event
 * in a unipolar signal, chosen as the event with the largest amplitude, area or duration. The
 * constructor registers settings plus the detection-method and shared event properties, and
 * AddDependencies requests the RAW and tqca parents. PreCalculate resolves those parents, checks
 * units and caches active level, polarity, thresholds and detection method in fields. Calculate
 * reads those fields every cycle and dereferences the parents without null checks, so PreCalculate
 * must succeed first. The chosen event's end minus start, multiplied by π/180, becomes the cycle's
 * single value.
 */
using System;

using QUATETRA.Engine;
using QUATETRA.Calculations;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CEDCMain : CCalculation
    {
        #region member variables
        // parents
        private CCalculation m_raw;
        /// <summary>
        /// Parent whose row 0 supplies the per-sample positions that Calculate uses as the x-axis;
        /// the same row is used for every cycle.
        /// </summary>
        private CCalculation m_tqca;

        /// <summary>
        /// True when the configured active level, lowercased, equals "high"; any other text means
        /// active low and flips which crossing opens an event.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// Forced true for ignition coils. A false value makes PreCalculate fail, so Calculate only
        /// runs with it true.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True when the threshold unit type matches the Percentage method name, ignoring case. The
        /// two thresholds are then percentages of each cycle's min-to-max span instead of absolute
        /// levels.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// An active-high event opens when a sample rises above this level, and an active-low event
        /// closes there. It holds a raw percentage, or a value converted to system units.
        /// </summary>
        private float m_fLowToHighThreshold;
        /// <summary>
        /// An active-high event closes when a sample falls to or below this level, and an
        /// active-low event opens there.
        /// </summary>
        private float m_fHighToLowThreshold;
        /// <summary>
        /// Metric used to rank events: Amplitude, Area or Duration. It is parsed from the
        /// calculation's own property, not from the global properties.
        /// </summary>
        private MainDetectionMethods m_eDetectionMethod;
        #endregion member variables


        #region constructors
        /// <summary>
        /// Registers a parameter calculation in ANGLE units that is usable on injection and generic
        /// test objects, then adds the detection-method property and the shared event properties.
        /// Exceptions are shown in a message box and not rethrown, so the object can be left partly
        /// configured.
        /// </summary>
        public CEDCMain()
        {
            try
            {
                this.Name = "EDCMain";
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                this.Settings.EnableInjection = true;
                this.Settings.EnableGenericTestObject = true;
                this.Settings.UnitType = "ANGLE";

                this.SpecificProperties.Add(new CInjectionMainDetectionMethodProperty());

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

        #region NonStatic Members
        /// <summary>
        /// Adds the RAW and tqca calculations as dependencies and sums the error counts returned by
        /// the two AddDependency calls. An exception adds one more error and cancels processing.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
            CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                iErrorCount += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrorCount += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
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
        /// Checks configuration and caches everything Calculate needs, returning an error count.
        /// Each failed step reports one error, calls CancelProcessing and returns at once, so later
        /// steps do not run. Only Injector and Generic objects get through: ignition coils are
        /// rejected at the detection-method step, and any other type fails the first lookup because
        /// prop stays null.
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
                // Holds either the Percentage method name or a unit type. A unit type must match
                // the wire's unit type below.
                strExpectedUnitType = prop.Calculate();

                // This comparison ignores case, while the unit check below uses exact string
                // inequality.
                m_bUsePercentage = (String.Compare(strExpectedUnitType, ThresholdMethods.Percentage.ToString(), true) == 0);
                if (!m_bUsePercentage)
                {
                    // ensure that the unit types are compatible
                    QUATETRA.Wiring.CWire myWire;
                    // The wire is found by the test object's name, not its alias.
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

                // get properties
                prop = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // Lowercasing makes "High" and "HIGH" equivalent. Any other text, including an
                // empty one, gives active low.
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
                // strExpectedUnitType is reused from here on. It now holds the user units passed
                // to ConvertUserToSystem, not the unit type checked above.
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
                    // Only "unipolar", ignoring case, counts. Anything else ends in the
                    // unipolar-only error below.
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
                    // float.Parse throws on non-numeric text; the catch at the end turns that into
                    // one error and a cancel.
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

                    // In percentage mode the raw percentages are kept, because Calculate maps them
                    // onto each cycle's own min and max.
                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)base.Units.ConvertUserToSystem(m_fLowToHighThreshold, strExpectedUnitType);
                        m_fHighToLowThreshold = (float)base.Units.ConvertUserToSystem(m_fHighToLowThreshold, strExpectedUnitType);
                    }
                }
                else
                {
                    display("*** ERROR *** This calculation is only valid for unipolar injectors.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // detection method
                if (testObj.Type == TestObjectTypes.Injector || testObj.Type == TestObjectTypes.Generic)
                {
                    // A new property instance is created only to get its Name as the lookup key.
                    prop = SpecificProperties.Find((new CInjectionMainDetectionMethodProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find detection method property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Enum.Parse matches the text to a member name. Unknown text throws and is
                    // counted by the catch below.
                    m_eDetectionMethod = (MainDetectionMethods)Enum.Parse(typeof(MainDetectionMethods), prop.Calculate());
                }
                else
                {
                    display("*** ERROR *** Test Object not supported.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // SetDataSize receives the RAW parent; Calculate later writes element 0 of each
                // cycle's row.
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
        /// Scans the cycle's RAW values as a two-state machine: waiting for an event to open, or
        /// inside an event. The running bests maxMagnitude, maxValue and maxDuration persist across
        /// all events, so an event is marked selected only when it beats every earlier event, and
        /// its start and end are saved when it closes. The last saved pair therefore belongs to the
        /// event with the largest metric, and ties go to the earlier event. An event still open at
        /// the end of the data is never saved.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            int i;

            // variables
            float fThresholdHigh;
            float fThresholdLow;
            float[] masses;
            float[] times;

            float fStart;
            float fEnd;

            try
            {
                // RAW values for this cycle pair index-for-index with tqca row 0; that row is the
                // same for every cycle.
                masses = m_raw.Data[iCurrentCycle];
                times = m_tqca.Data[0];

                fStart = times[0]; // first event starts at the beginning of the data set
                fEnd = times[0];

                // Start of the chosen event. If no event is ever selected, it and fEnd both stay
                // times[0] and the result is 0.
                float maxEvent = times[0];

                i = 0;
                if (m_bUnipolar)
                {
                    fThresholdLow = m_fLowToHighThreshold;
                    fThresholdHigh = m_fHighToLowThreshold;
                    // Example: with min 1, max 5 and a low-to-high setting of 25, fThresholdLow =
                    // 1 + 4 * 25 / 100 = 2.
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

                        fThresholdLow = min + (max - min) * m_fLowToHighThreshold / 100.0f;
                        fThresholdHigh = min + (max - min) * m_fHighToLowThreshold / 100.0f;
                    }

                    if (m_bActiveHigh)
                    {
                        bool active = true;
                        // The amplitude best starts at the first sample's magnitude, not zero, so
                        // Amplitude mode selects an event only if one of its samples exceeds
                        // |masses[0]|.
                        float maxMagnitude = Math.Abs(masses[0]);
                        double maxValue = 0.0;
                        double accumulator = 0.0;
                        double duration = 0.0;
                        double maxDuration = 0.0;
                        bool bSelectedEvent = false;
                        for (; i < masses.Length; ++i)
                        {
                            // Opening sample: above the low threshold while waiting. It counts
                            // toward amplitude right away, but area and duration start from the
                            // next sample.
                            if (active && masses[i] > fThresholdLow)
                            {
                                fStart = times[i];
                                accumulator = 0.0;
                                bSelectedEvent = false;
                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude && Math.Abs(masses[i]) > maxMagnitude)
                                {
                                    maxMagnitude = Math.Abs(masses[i]);
                                        
                                    bSelectedEvent = true;
                                }
                                // Every later sample goes to the else branch until one falls to
                                // the high threshold.
                                active = false;
                            }
                            else if (!active)
                            {
                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                                {
                                    if (Math.Abs(masses[i]) > maxMagnitude)
                                    {
                                        maxMagnitude = Math.Abs(masses[i]);
                                        bSelectedEvent = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Area)
                                {
                                    // Rectangle rule: sample value times the step from the
                                    // previous position. i - 1 is always valid here, since an
                                    // event is open only after at least one earlier sample.
                                    accumulator += masses[i] * (times[i] - times[i - 1]);
                                    if (accumulator > maxValue)
                                    {
                                        maxValue = accumulator;
                                        bSelectedEvent = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Duration)
                                {
                                    // Measured from the event start to the current sample, so it
                                    // keeps growing up to the closing sample.
                                    duration = times[i] - fStart;
                                    if (duration > maxDuration)
                                    {
                                        maxDuration = duration;
                                        bSelectedEvent = true;
                                    }
                                }

                                // The closing sample has already been added to the metric. Example
                                // in Area mode with both thresholds at 2, values 0,3,4,1 at
                                // positions 0,1,2,3: the event opens at 1, area becomes 4 and then
                                // 5, and it closes at 3, giving a span of 2.
                                if (masses[i] <= fThresholdHigh)
                                {
                                    active = true;
                                    if (bSelectedEvent)
                                    {
                                        maxEvent = fStart;
                                        fEnd = times[i];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        bool active = true;
                        // Active low ranks events by their lowest value, so the best starts at
                        // float.MaxValue and the first event to open is always selected in
                        // Amplitude mode.
                        float maxMagnitude = float.MaxValue;
                        double maxValue = 0.0;
                        double accumulator = 0.0;
                        double duration = 0.0;
                        double maxDuration = 0.0;
                        bool bSelectedEvent = false;
                        for (; i < masses.Length; ++i)
                        {
                            // The mirror of the active-high branch: the event opens at or below
                            // the high threshold and closes above the low threshold.
                            if (active && masses[i] <= fThresholdHigh)
                            {
                                bSelectedEvent = false;
                                accumulator = 0.0;
                                fStart = times[i];
                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude && masses[i] < maxMagnitude)
                                {
                                    maxMagnitude = masses[i];
                                    bSelectedEvent = true;
                                }
                                active = false;
                            }
                            else if (!active)
                            {
                                switch (m_eDetectionMethod)
                                {
                                    case MainDetectionMethods.Amplitude:
                                        if (masses[i] < maxMagnitude)
                                        {
                                            maxMagnitude = masses[i];
                                            bSelectedEvent = true;
                                        }
                                        break;

                                    case MainDetectionMethods.Area:
                                        // Area is measured below the low threshold. Samples under
                                        // it add positive area and samples above it subtract.
                                        accumulator += (fThresholdLow - masses[i]) * (times[i] - times[i - 1]);
                                        if (accumulator > maxValue)
                                        {
                                            maxValue = accumulator;
                                            bSelectedEvent = true;
                                        }
                                        break;

                                    case MainDetectionMethods.Duration:
                                        duration = times[i] - fStart;
                                        if (duration > maxDuration)
                                        {
                                            maxDuration = duration;
                                            bSelectedEvent = true;
                                        }
                                        break;
                                }
                                
                                if (masses[i] > fThresholdLow)
                                {
                                    active = true;
                                    if (bSelectedEvent)
                                    {
                                        maxEvent = fStart;
                                        fEnd = times[i];
                                    }
                                }
                            }
                        }
                    }
                }
                // Stores (end − start) × π / 180 for the chosen event as the cycle's only value.
                // Any exception from the indexing above becomes one error and a cancel.
                Data[iCurrentCycle][0] = (float)(((fEnd - maxEvent) * Math.PI) / (180.0));
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }
        #endregion NonStatic Members
    }
}
