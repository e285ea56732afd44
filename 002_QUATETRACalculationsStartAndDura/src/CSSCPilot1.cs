/*
 * Computes, for each engine cycle, the angle at which the first pilot event starts inside a
 * configured angle window. It works for injectors, and for ignition coils reached directly or
 * through a cylinder. AddDependencies registers the RAW and tqca calculations of the injector or
 * coil. PreCalculate resolves them and loads the window, active level, polarity and thresholds
 * from global properties into fields. Calculate passes those fields to
 * CStartAndDuration.CalculateSSC once per cycle and stores the result, so it depends on a
 * successful PreCalculate for the same object. PostCalculate releases the resolved inputs, and
 * every override reports problems as an error count instead of letting exceptions escape.
 */
using System;
using QUATETRA.Configuration;
using QUATETRA.Instruments;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Units;
using QUATETRA.FileIO;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Per-cycle start angle of the first pilot event, for either injection (Injector objects)
    /// or ignition (Cylinder or ignition coil objects), computed from the RAW signal and the tqca
    /// calculation.
    /// </summary>
    public class CSSCPilot1 : CCalculation
    {
        /// <summary>
        /// Resolved in PreCalculate from the injector or ignition coil and cleared in
        /// PostCalculate. Calculate reads it on every cycle, and SetDataSize sizes this
        /// calculation's output from it.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// Resolved alongside m_raw from the same injector or coil and passed with it to
        /// CalculateSSC on every cycle.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// The start and end of the angle window are parsed from the injection or ignition pilot 1
        /// start and end angle properties. Both are passed to CalculateSSC unchanged.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// Chooses the threshold set Calculate uses. True selects the high-to-low and low-to-high
        /// pair; false selects the four active and inactive thresholds. The ignition branch always
        /// sets it true.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True only when the active level text lowercases to exactly "high", so "HIGH" counts but
        /// any other text, including one with extra spaces, means active low.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True when the threshold unit type matches Percentage, ignoring case. In that mode the
        /// wire and transducer checks and the unit conversions are skipped. The ignition branch
        /// always sets it false.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// The hysteresis pair, used only on the unipolar path. In the injector branch it is
        /// converted to system units unless percentage mode is on.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// The four thresholds are used only when the signal is not unipolar. On a unipolar run
        /// they keep whatever values an earlier run left.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        public CSSCPilot1()
        {
            try
            {

                // Registers an angle-valued parameter calculation in the Start And Duration group
                // that both injection and ignition objects can use.
                Name = "SSCPilot1";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";

                // Add the referenced properties
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception ex)
            {

                // A constructor cannot return an error count, so the exception text is shown in a
                // modal error box. The object stays constructed with whatever settings were
                // applied before the failure.
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Returns the summed error counts from registering RAW and tqca on the object that carries
        /// the signal: the injector itself, or the coil of a cylinder or coil. For example, a
        /// cylinder with a coil registers the coil's RAW and tqca. A cylinder without one returns 1
        /// and registers nothing.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // If the current test object is an Injector only calculation
                if (testObj.Type == TestObjectTypes.Injector)
                {

                    iErrorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {

                    CIgnitionCoil ignitionCoil;

                    // A Cylinder supplies its coil; any other non-Injector object is cast
                    // directly and throws if it is not an ignition coil, which the catch below
                    // counts as an error.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        ignitionCoil = (CIgnitionCoil)testObj;

                    if (ignitionCoil == null)
                    {

                        // A missing coil reports one error and returns at once. Unlike the other
                        // error paths here, CancelProcessing is not called.
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrorCount;
                        return iErrorCount;

                    }

                    iErrorCount += AddDependency(ignitionCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(ignitionCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                // A failed cast to CIgnitionCoil lands here. It is counted as one error and
                // processing is cancelled.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorCount;
                CancelProcessing(display, iIndentLevel + 1);

            }

            return iErrorCount;
        }

        /// <summary>
        /// Loads every input and setting Calculate needs into fields. Each missing item returns one
        /// error right after CancelProcessing, so later fields stay at their previous values. The
        /// injector branch reads per-injector properties keyed by the injector's name. The ignition
        /// branch reads per-coil properties and forces unipolar, non-percentage thresholds.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                string strSettingUnitType, strWireUnitType;
                // Reused for every lookup and always null-checked before its Calculate is called.
                CCalculationProperty globalProperty = null;


                // If the current test object is an Injector only calculation
                // reference Calculation objects instead of Signal objects
                if (testObj.Type == TestObjectTypes.Injector)
                {

                    // Injector objects reference their inputs directly rather than through an
                    // ignition coil.
                    m_raw = Parents.Find("RAW", testObj);

                    if (m_raw == null)
                    {
                        // The alias and calculation name are joined with no separator, so an alias
                        // INJ1 is reported as INJ1RAW.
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

                    /////////////////////////////////////////////////////////////
                    // Check the globally set unit type for the levels
                    /////////////////////////////////////////////////////////////

                    globalProperty = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Here strSettingUnitType holds the threshold method. Later it is overwritten
                    // with the threshold units used for conversion.
                    strSettingUnitType = globalProperty.Calculate();

                    // Because the comparison ignores case, "percentage" also selects percentage
                    // mode, and then no wire or transducer is required.
                    m_bUsePercentage = string.Compare(strSettingUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;

                    if (!m_bUsePercentage)
                    {
                        // The wire is looked up by the test object's Name, not its Alias.
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);

                        if (wire == null)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        CTransducer transducer = wire.Transducer;

                        if (transducer == null)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        // Analog wires are always compared as VOLTAGE whatever the transducer
                        // reports, but a transducer must still exist to pass the check above. For
                        // example, an analog wire with a pressure transducer compares "VOLTAGE"
                        // against the setting.
                        strWireUnitType = wire.Type == WireTypes.Analog ? "VOLTAGE" : transducer.UnitType;

                        // This test is case-sensitive, unlike the percentage test, so "Voltage"
                        // and "VOLTAGE" count as incompatible.
                        if (strWireUnitType != strSettingUnitType)
                        {

                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strSettingUnitType, iIndentLevel + 2);
                            display("Received: " + strWireUnitType, iIndentLevel + 2);

                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                    }

                    /////////////////////////////////////////////////////////////

                    globalProperty = GlobalProperties.Find(new CInjectionPilot1StartAngleProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // float.Parse uses the current culture and throws on empty or malformed text.
                    // That exception is caught below and counted as one error.
                    m_fStart = float.Parse(globalProperty.Calculate());

                    globalProperty = GlobalProperties.Find(new CInjectionPilot1EndAngleProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_fEnd = float.Parse(globalProperty.Calculate());

                    // Per-injector properties are keyed by the injector Name plus a fixed suffix.
                    // For example, a name INJ1 looks up "INJ1 Active Level".
                    globalProperty = GlobalProperties.Find(testObj.Name + " Active Level");
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_bActiveHigh = (globalProperty.Calculate().ToLower() == "high" ? true : false);

                    /////////////////////////////////////////////////////////////

                    // Get the unit type for the threshold values
                    globalProperty = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // From here strSettingUnitType holds the user unit of the threshold values,
                    // which ConvertUserToSystem uses below. The compatibility check above had
                    // already used the earlier value.
                    strSettingUnitType = globalProperty.Calculate();

                    globalProperty = GlobalProperties.Find(testObj.Name + " Polarity");
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Any polarity text other than "unipolar", compared case-insensitively,
                    // selects the four-threshold path.
                    m_bUnipolar = (globalProperty.Calculate().ToLower() == "unipolar" ? true : false);

                    if (m_bUnipolar)
                    {
                        globalProperty = GlobalProperties.Find(testObj.Name + " Low To High Threshold");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fLowToHighThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = GlobalProperties.Find(testObj.Name + " High To Low Threshold");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fHighToLowThreshold = float.Parse(globalProperty.Calculate());

                        // convert the threshold values to the base unit type of the transducer
                        if (!m_bUsePercentage)
                        {

                            // Conversion happens only in absolute mode; percentage thresholds stay
                            // as entered. The converted value is cast back to float.
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strSettingUnitType);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strSettingUnitType);
                        }
                    }
                    else
                    {
                        globalProperty = GlobalProperties.Find(testObj.Name + " Active Start");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fActiveStartThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = GlobalProperties.Find(testObj.Name + " Active Detection");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fActiveDetectionThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = GlobalProperties.Find(testObj.Name + " Inactive Detection");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fInactiveDetectionThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = GlobalProperties.Find(testObj.Name + " Inactive Threshold");
                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            ++iErrorCount;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        m_fInactiveThreshold = float.Parse(globalProperty.Calculate());

                        // convert the threshold values to the base unit type of the transducer
                        if (!m_bUsePercentage)
                        {

                            // All four bipolar thresholds go through the same user-to-system
                            // conversion with the same unit, so they stay comparable with each
                            // other.
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strSettingUnitType);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strSettingUnitType);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strSettingUnitType);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strSettingUnitType);
                        }
                    }
                }
                else
                {

                    // The coil is resolved the same way as in AddDependencies, so a cast failure
                    // here is also caught below.
                    CIgnitionCoil ignitionCoil;

                    if (testObj.Type == TestObjectTypes.Cylinder)
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        ignitionCoil = (CIgnitionCoil)testObj;

                    if (ignitionCoil == null)
                    {

                        // As in AddDependencies, a missing coil returns one error without calling
                        // CancelProcessing.
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrorCount;
                        return iErrorCount;

                    }

                    m_raw = Parents.Find("RAW", ignitionCoil);

                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_tqca = Parents.Find("tqca", ignitionCoil);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Ignition thresholds are always absolute and unipolar. The threshold unit
                    // properties are not read, and the pair below is used as parsed, without
                    // ConvertUserToSystem.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    /////////////////////////////////////////////////////////////

                    globalProperty = GlobalProperties.Find(new CIgnitionPilot1StartAngleProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_fStart = float.Parse(globalProperty.Calculate());

                    globalProperty = GlobalProperties.Find(new CIgnitionPilot1EndAngleProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_fEnd = float.Parse(globalProperty.Calculate());

                    // Ignition property keys join the coil's Name and the property class's Name
                    // with one space, unlike the literal suffixes in the injector branch.
                    globalProperty = GlobalProperties.Find(ignitionCoil.Name + " " + new CActiveLevelProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_bActiveHigh = (globalProperty.Calculate().ToLower() == "high" ? true : false);

                    /////////////////////////////////////////////////////////////

                    globalProperty = GlobalProperties.Find(ignitionCoil.Name + " " + new CLowToHighThresholdProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_fLowToHighThreshold = float.Parse(globalProperty.Calculate());

                    globalProperty = GlobalProperties.Find(ignitionCoil.Name + " " + new CHighToLowThresholdProperty().Name);
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        ++iErrorCount;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_fHighToLowThreshold = float.Parse(globalProperty.Calculate());
                }

                // Reached only when every lookup in the chosen branch succeeded, so m_raw is set
                // here. Data has to be sized before Calculate writes Data[iCurrentCycle][0] for
                // each cycle.
                SetDataSize(m_raw);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Runs once per cycle using only fields set by PreCalculate. A cycle index outside Data,
        /// or a failure inside CalculateSSC, is caught and counted, and that cycle's slot is not
        /// written.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                float fSSC = 0;

                if (m_bUnipolar)
                {
                    // Unipolar signals use a single hysteresis pair; m_bUsePercentage tells the
                    // overload whether it is in percent of the cycle's range.
                    fSSC = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    // The bipolar thresholds are passed in the order active start, active
                    // detection, inactive detection, inactive, matching the fields filled in
                    // PreCalculate.
                    fSSC = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }

                // Only column 0 is written, one start angle per cycle.
                Data[iCurrentCycle][0] = fSSC;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Drops the references to the parent calculations so they are not held after processing.
        /// The window, level and threshold fields remain until the next PreCalculate overwrites
        /// them.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorCount;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Starts from the base class's file name and replaces it only when the first input signal
        /// is a Cylinder. The replacement adds the cylinder and coil aliases so each cylinder gets
        /// its own name.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            strFileName = "";

            try
            {
                iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);

                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {

                    CCylinder cylinder = (CCylinder)InputSignals[0];
                    CIgnitionCoil ignitionCoil = cylinder.IgnitionCoil;

                    // For example, Alias SSC with cylinder CYL2 and coil IGN2 gives
                    // "SSC.CYL2.IGN2.001". A cylinder with no coil throws here, strFileName keeps
                    // the base name, and the catch counts one error.
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, ignitionCoil.Alias);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other overrides, this catch does not call CancelProcessing. The error
                // is only shown and counted.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrorCount;
            }

            return iErrorCount;
        }
    }
}
