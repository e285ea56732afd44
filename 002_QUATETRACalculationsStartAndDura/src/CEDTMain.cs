/*
 * Measures, for each cycle, the trtime span of one chosen pulse in an injector's RAW signal, from
 * the pulse's opening sample to its closing sample. AddDependencies registers RAW, tqca and trtime
 * as prerequisites. PreCalculate then resolves those parents, checks unit compatibility and caches
 * the active level, polarity, thresholds and detection method in fields. Calculate reads those
 * fields once per cycle, so it relies on a successful PreCalculate having run first. Pulses are
 * opened and closed with two thresholds for hysteresis, and the detection method decides which
 * pulse's span is kept.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.Wiring;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CEDTMain : CCalculation
    {
        /// <summary>
        /// Parent calculations resolved in PreCalculate. Calculate reads their Data arrays, so
        /// these stay null until PreCalculate has succeeded.
        /// </summary>
        private CCalculation m_raw;
        private CCalculation m_tqca;
        private CCalculation m_trtime;
        /// <summary>
        /// True only when the "&lt;name&gt; Active Level" property reads "high" in any casing. It
        /// chooses which of the two scanning branches Calculate runs.
        /// </summary>
        private bool m_bActiveHigh;
        private bool m_bUnipolar;		// Unipolar or bipolar?
        /// <summary>
        /// True when the threshold unit type equals ThresholdMethods.Percentage, ignoring case. In
        /// that case the thresholds stay as percentages of each cycle's min-to-max range instead of
        /// being converted to absolute levels.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// Opening and closing levels of a pulse. When percentages are off, they are held in system
        /// units after conversion in PreCalculate.
        /// </summary>
        private float m_fLowToHighThreshold;
        private float m_fHighToLowThreshold;
        /// <summary>
        /// Ranks competing pulses by Amplitude, Area or Duration. It is read from the
        /// injector-specific property only.
        /// </summary>
        private MainDetectionMethods m_eDetectionMethod;

        /// <summary>
        /// Sets the name, group and result unit type, and registers the detection-method property
        /// plus the shared injection and generic event properties. Any exception is shown in a
        /// message box instead of being thrown to the caller.
        /// </summary>
        public CEDTMain()
        {
            try
            {
                base.Name = "EDTMain";
                base.Settings.Type = CalculationTypes.Parameter;
                base.Settings.Group = "Start And Duration";
                base.Settings.EnableInjection = true;
                base.Settings.EnableGenericTestObject = true;
                base.Settings.UnitType = "TIME";

                base.SpecificProperties.Add(new CInjectionMainDetectionMethodProperty());

                CStartAndDuration.AddInjectionEventsProperties(this);
                CStartAndDuration.AddGenericEventsProperties(this);
            }
            catch (Exception ex) { MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// The return value is the sum of the failure counts returned by the three AddDependency
        /// calls. An exception adds one more failure and cancels processing.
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

                // Add "trtime" calculation as dependency
                iResult += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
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
        /// Validates and caches, in a fixed order, everything Calculate needs: unit type, wire and
        /// transducer, parents, active level, threshold units, polarity, thresholds, detection
        /// method and output size. It stops at the first failure, which prints an error, cancels
        /// processing and returns 1.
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
                // The property name depends on the test object type. Any other type leaves
                // testObjProp null and is rejected just below.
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
                m_bUsePercentage = (string.Compare(sExpectedUnitType, QUATETRA.Configuration.ThresholdMethods.Percentage.ToString(), true) == 0);

                // Only absolute thresholds need the wiring check, because percentage thresholds
                // are rescaled from the measured signal itself.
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

                    // This comparison is exact and case-sensitive, unlike the case-insensitive
                    // percentage test above.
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

                // Find "trtime" calculation
                m_trtime = this.Parents.Find("trtime", testObj);
                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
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
                // Any value other than "high" is treated as active low.
                m_bActiveHigh = (activeLevelProp.Calculate().ToLower() == "high");

                // testObjProp is reused here for the threshold units property. From here on,
                // sExpectedUnitType holds that units string, and that string is what
                // ConvertUserToSystem receives, not the unit type checked earlier.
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
                if (m_bUnipolar)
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
                    // float.Parse throws on non-numeric text, and the catch block below turns that
                    // into a counted error.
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

                    // Conversion is skipped in percentage mode because Calculate turns the
                    // percentages into levels once per cycle.
                    if (!m_bUsePercentage)
                    {
                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, sExpectedUnitType);
                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, sExpectedUnitType);
                    }
                }
                else
                {
                    display("*** ERROR *** This calculation is only valid for unipolar injectors.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

                // Only injectors get past this point. Ignition coils and generic objects, though
                // accepted by the checks above, fail here. Enum.Parse throws if the stored text
                // names no MainDetectionMethods member.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // Get detection method
                    CCalculationProperty detectionMethodProp = SpecificProperties.Find(new CInjectionMainDetectionMethodProperty().Name);
                    if (detectionMethodProp == null)
                    {
                        display("*** ERROR *** Unable to find detection method property.", iIndentLevel + 1);
                        iResult++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iResult;
                    }
                    m_eDetectionMethod = (MainDetectionMethods)Enum.Parse(typeof(MainDetectionMethods), detectionMethodProp.Calculate());
                }
                else
                {
                    display("*** ERROR *** Test Object not supported.", iIndentLevel + 1);
                    iResult++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iResult;
                }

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
        /// Scans one cycle and stores the span as endAngle minus eventStartAngle. If no pulse
        /// qualifies, both values stay at trtime[0] and the result is 0. Any exception, such as an
        /// empty array, is reported and counted.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iResult = 0;
            try
            {
                float[] raw = m_raw.Data[iCurrentCycle];
                // tqca is taken from Data[0] for every cycle, while raw and trtime use the current
                // cycle. One tqca array therefore serves all cycles and must be at least as long
                // as raw.
                float[] tqca = m_tqca.Data[0];
                float[] trtime = m_trtime.Data[iCurrentCycle];
                float startAngle = trtime[0];
                float startTime = tqca[0];
                float eventStartAngle = trtime[0];
                float endAngle = trtime[0];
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
                        // value of 25, startValue is 2 and endValue is 1. A flat signal makes both
                        // equal to the min.
                        startValue = fMin + ((fMax - fMin) * m_fLowToHighThreshold / 100);
                        endValue = fMin + ((fMax - fMin) * m_fHighToLowThreshold / 100);
                    }

                    // Active high: a pulse opens when raw rises above startValue and closes when
                    // raw falls to endValue or below. bActive true means the scan is waiting for
                    // an opening.
                    if (m_bActiveHigh)
                    {
                        bool bActive = true;
                        // maxCurrent, maxArea and duration carry over between pulses, so a pulse
                        // is flagged only if it beats every earlier pulse. Under Amplitude, the
                        // first pulse must also exceed |raw[0]|.
                        double maxCurrent = Math.Abs(raw[0]);
                        double maxArea = 0;
                        double area = 0;
                        double duration = 0;
                        bool bIsEventEvaluation = false;
                        
                        for (; ndx < raw.Length; ndx++)
                        {
                            // The opening sample records the start time and angle and clears the
                            // running area and flag. Under Amplitude, the opening sample itself
                            // can flag the pulse.
                            if (bActive && raw[ndx] > startValue)
                            {
                                startTime = tqca[ndx];
                                startAngle = trtime[ndx];
                                area = 0;
                                bIsEventEvaluation = false;

                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                                {
                                    if (Math.Abs(raw[ndx]) > maxCurrent)
                                    {
                                        maxCurrent = Math.Abs(raw[ndx]);
                                        bIsEventEvaluation = true;
                                    }
                                }

                                bActive = false;
                            }
                            else if (!bActive)
                            {
                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                                {
                                    if (Math.Abs(raw[ndx]) > maxCurrent)
                                    {
                                        maxCurrent = Math.Abs(raw[ndx]);
                                        bIsEventEvaluation = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Area)
                                {
                                    // Calculate area
                                    area += raw[ndx] * (tqca[ndx] - tqca[ndx - 1]);

                                    if (area > maxArea)
                                    {
                                        maxArea = area;
                                        bIsEventEvaluation = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Duration)
                                {
                                    // Calculate new duration
                                    double currentDuration = tqca[ndx] - startTime;
                                    if (currentDuration > duration)
                                    {
                                        duration = currentDuration;
                                        bIsEventEvaluation = true;
                                    }
                                }

                                // A flagged pulse is stored only when it closes. A pulse still
                                // open at the end of the array never replaces the stored span.
                                if (raw[ndx] <= endValue)
                                {
                                    bActive = true;

                                    if (bIsEventEvaluation)
                                    {
                                        eventStartAngle = startAngle;
                                        endAngle = trtime[ndx];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Active low mirrors the branch above: a pulse opens at or below endValue
                        // and closes above startValue. maxCurrent starts at double.MaxValue, so
                        // under Amplitude the first pulse is always flagged.
                        bool bActive = true;
                        double maxCurrent = double.MaxValue;
                        double maxArea = 0;
                        double area = 0;
                        double duration = 0;
                        bool bIsEventEvaluation = false;

                        for (; ndx < raw.Length; ndx++)
                        {
                            if (bActive && raw[ndx] <= endValue)
                            {
                                bIsEventEvaluation = false;
                                area = 0;
                                startTime = tqca[ndx];
                                startAngle = trtime[ndx];

                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                                {
                                    // For active low, Amplitude tracks the lowest signed value
                                    // rather than the largest absolute value.
                                    if (raw[ndx] < maxCurrent)
                                    {
                                        maxCurrent = raw[ndx];
                                        bIsEventEvaluation = true;
                                    }
                                }

                                bActive = false;
                            }
                            else if (!bActive)
                            {
                                if (m_eDetectionMethod == MainDetectionMethods.Amplitude)
                                {
                                    if (raw[ndx] < maxCurrent)
                                    {
                                        maxCurrent = raw[ndx];
                                        bIsEventEvaluation = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Area)
                                {
                                    // Calculate area
                                    area += (startValue - raw[ndx]) * (tqca[ndx] - tqca[ndx - 1]);

                                    if (area > maxArea)
                                    {
                                        maxArea = area;
                                        bIsEventEvaluation = true;
                                    }
                                }
                                else if (m_eDetectionMethod == MainDetectionMethods.Duration)
                                {
                                    // Calculate new duration
                                    double currentDuration = tqca[ndx] - startTime;
                                    if (currentDuration > duration)
                                    {
                                        duration = currentDuration;
                                        bIsEventEvaluation = true;
                                    }
                                }

                                if (raw[ndx] > startValue)
                                {
                                    bActive = true;

                                    if (bIsEventEvaluation)
                                    {
                                        eventStartAngle = startAngle;
                                        endAngle = trtime[ndx];
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Store result
                Data[iCurrentCycle][0] = endAngle - eventStartAngle;
            }
            catch (Exception ex)
            {
                display("*** ERROR ***Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iResult++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iResult;
        }
    }
}
