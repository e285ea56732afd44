/*
 * Computes, for every cycle, the start angle of the second pilot event on one test object and
 * stores it as a single angle value. AddDependencies registers the RAW and tqca parent signals,
 * taken from the injector itself or from the ignition coil behind a cylinder or coil. PreCalculate
 * then finds those parents, reads the window angles, active level, polarity and thresholds from
 * the global properties into fields, and sizes the output from RAW. Calculate reads those fields
 * once per cycle and passes them to CStartAndDuration.CalculateSEC. PostCalculate drops the parent
 * references, and SetFile names the output file, with a special form for cylinders.
 */
using System;

using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Start angle of the second pilot event for each cycle. It takes the injection path for injector
    /// objects and the ignition path for cylinders and ignition coils, and the window angles and
    /// thresholds it uses are set in PreCalculate.
    /// </summary>
    public class CSECPilot2 : CCalculation
    {
        /// <summary>
        /// Parent RAW calculation, found in PreCalculate on the same object that AddDependencies
        /// registered it on. Calculate reads it and PostCalculate clears it.
        /// </summary>
        private CCalculation m_raw;

        /// <summary>
        /// Parent tqca calculation, resolved and cleared on the same schedule as m_raw and passed
        /// alongside it to CalculateSEC.
        /// </summary>
        private CCalculation m_tqca;

        /// <summary>
        /// Start angle of the search window, parsed from the injection or ignition pilot 2 start
        /// angle property.
        /// </summary>
        private float m_fStart;

        /// <summary>
        /// End angle of the search window, parsed from the matching pilot 2 end angle property.
        /// </summary>
        private float m_fEnd;

        /// <summary>
        /// Chooses the two-threshold (unipolar) or four-threshold (bipolar) form of CalculateSEC.
        /// The ignition path always sets it to true.
        /// </summary>
        private bool m_bUnipolar;

        /// <summary>
        /// True only when the active level property reads "high" in any letter case; every other
        /// value is treated as active low.
        /// </summary>
        private bool m_bActiveHigh;

        /// <summary>
        /// True when the injection threshold unit type matches ThresholdMethods.Percentage.
        /// Thresholds are then used as configured, with no unit conversion.
        /// </summary>
        private bool m_bUsePercentage;

        /// <summary>
        /// Unipolar threshold for the high-to-low transition. In the injector path it is converted
        /// to system units unless percentages are in use.
        /// </summary>
        private float m_fHighToLowThreshold;

        /// <summary>
        /// Unipolar threshold for the low-to-high transition, converted under the same rule as
        /// m_fHighToLowThreshold.
        /// </summary>
        private float m_fLowToHighThreshold;

        /// <summary>
        /// First of the four bipolar thresholds. It is read only when the injector polarity is not
        /// unipolar.
        /// </summary>
        private float m_fActiveStartThreshold;

        private float m_fActiveDetectionThreshold;

        private float m_fInactiveDetectionThreshold;

        private float m_fInactiveThreshold;

        /// <summary>
        /// Marks this as an angle parameter in the "Start And Duration" group that works for both
        /// injection and ignition objects. It registers the range properties of both paths on this
        /// instance, and any exception during setup is shown in a message box.
        /// </summary>
        public CSECPilot2()
        {
            try
            {
                Name = "SECPilot2";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";

                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the number of errors found. Each AddDependency call adds its own count, so zero
        /// means every parent was registered.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Injector objects own their RAW and tqca signals directly. Every other type resolves to
                // an ignition coil, whose signals are registered as the dependencies.
                if (TestObjectTypes.Injector == testObj.Type)
                {
                    iErrors += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);

                    iErrors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // A cylinder is redirected to its ignition coil. Any other non-injector object is
                    // cast directly, so a type that is not a CIgnitionCoil throws and is reported
                    // by the catch below.
                    CIgnitionCoil icc = testObj.Type == TestObjectTypes.Cylinder ? ((CCylinder)testObj).IgnitionCoil : (CIgnitionCoil)testObj;

                    // A cylinder with no coil assigned ends up here. The error is reported and the
                    // method returns without calling CancelProcessing.
                    if (null == icc)
                    {
                        display(
                            "ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.",
                            iIndentLevel + 1
                            );

                        ++iErrors;

                        return iErrors;
                    }

                    // The dependencies are keyed on the coil rather than on the cylinder. This is
                    // why PreCalculate must also search Parents on the coil, or the lookups would
                    // not match.
                    iErrors += base.AddDependency(icc, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);

                    iErrors += base.AddDependency(icc, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);

                ++iErrors;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Runs once per test object before the cycle loop and fills every field that Calculate
        /// reads. Each missing parent or property adds one error, cancels processing and returns at
        /// once, so the fields after that point keep whatever they held before. A value that
        /// float.Parse cannot read throws and is handled by the catch at the end.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                CCalculationProperty property = null;

                string strUnitType = null;

                string strExpectedUnitType = null;

                if (TestObjectTypes.Injector == testObj.Type)
                {
                    // Searches for the parent on testObj itself, matching the injector branch of
                    // AddDependencies.
                    m_raw = Parents.Find("RAW", testObj);

                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);

                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    // This global setting decides whether injector thresholds are percentages or
                    // physical values that must match the wire's unit type.
                    property = GlobalProperties.Find((new CInjectionThresholdUnitTypeProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    strExpectedUnitType = property.Calculate();

                    // The comparison ignores case, so "percentage" and "Percentage" both enable
                    // percentage mode.
                    m_bUsePercentage = (0 == String.Compare(strExpectedUnitType, ThresholdMethods.Percentage.ToString(), true));

                    // Physical thresholds are only meaningful if the measured signal is in the
                    // expected unit, so the wire and transducer are checked first.
                    if (!m_bUsePercentage)
                    {
                        // The wire is looked up by the test object's name.
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);

                        if (null == wire)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        CTransducer transducer = wire.Transducer;

                        if (null == transducer)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        // An analog wire always counts as "VOLTAGE", whatever its transducer
                        // reports, but the transducer must still exist to get this far. For
                        // example, an analog wire with an expected type of "VOLTAGE" passes the
                        // check.
                        strUnitType = (WireTypes.Analog == wire.Type) ? "VOLTAGE" : transducer.UnitType;

                        // This is an exact, case-sensitive comparison, unlike the Percentage check
                        // above.
                        if (strUnitType != strExpectedUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strExpectedUnitType, iIndentLevel + 2);
                            display("Received: " + strUnitType, iIndentLevel + 2);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }
                    }

                    property = GlobalProperties.Find((new CInjectionPilot2StartAngleProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_fStart = float.Parse(property.Calculate());

                    property = GlobalProperties.Find((new CInjectionPilot2EndAngleProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_fEnd = float.Parse(property.Calculate());

                    // Injector settings are named per object. For an object named Inj1, this looks
                    // up "Inj1 Active Level".
                    property = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    property = GlobalProperties.Find((new CInjectionThresholdUnitsProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    // strUnitType is reused here to hold the user unit of the thresholds. It no
                    // longer holds the wire unit checked above, and it is the unit passed to
                    // ConvertUserToSystem below.
                    strUnitType = property.Calculate();

                    property = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    // Any value other than "unipolar", ignoring case, selects the bipolar branch
                    // and its four thresholds.
                    m_bUnipolar = (property.Calculate().ToLower() == "unipolar");

                    // Only the threshold set that matches the polarity is read. The fields of the
                    // other set are not touched here.
                    if (m_bUnipolar)
                    {
                        property = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fLowToHighThreshold = float.Parse(property.Calculate());

                        property = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fHighToLowThreshold = float.Parse(property.Calculate());

                        if (!m_bUsePercentage)
                        {
                            // Converts from the configured user unit to system units so the
                            // thresholds can be compared with RAW samples. Percentages skip this
                            // step.
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnitType);

                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnitType);
                        }
                    }
                    else
                    {
                        property = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fActiveStartThreshold = float.Parse(property.Calculate());

                        property = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fActiveDetectionThreshold = float.Parse(property.Calculate());

                        property = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

                        property = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));

                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);

                            ++iErrors;

                            CancelProcessing(display, iIndentLevel + 1);

                            return iErrors;
                        }

                        m_fInactiveThreshold = float.Parse(property.Calculate());

                        // Same rule as the unipolar branch: all four bipolar thresholds are
                        // converted only when they are physical values.
                        if (!m_bUsePercentage)
                        {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strUnitType);

                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strUnitType);

                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strUnitType);

                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strUnitType);
                        }
                    }
                }
                else  // IC
                {
                    // Resolves the coil the same way AddDependencies does, so the parents found
                    // below are the ones that were registered.
                    CIgnitionCoil icc = (testObj.Type == TestObjectTypes.Cylinder) ? ((CCylinder)testObj).IgnitionCoil : (CIgnitionCoil)testObj;

                    // As in AddDependencies, a missing coil is reported and returned without
                    // CancelProcessing.
                    if (null == icc)
                    {
                        display(
                            "ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.",
                            iIndentLevel + 1
                            );

                        ++iErrors;

                        return iErrors;
                    }

                    m_raw = Parents.Find("RAW", icc);

                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", icc);

                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    // Ignition thresholds are used exactly as configured: percentage mode is off
                    // and no user-to-system unit conversion is applied, unlike the injector branch.
                    m_bUsePercentage = false;

                    // Coils always take the two-threshold path, so Calculate calls the unipolar
                    // overload of CalculateSEC for every ignition object.
                    m_bUnipolar = true;

                    property = GlobalProperties.Find((new CIgnitionPilot2StartAngleProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    // The window angles for coils come from the ignition pilot 2 properties, not
                    // the injection ones.
                    m_fStart = float.Parse(property.Calculate());

                    property = GlobalProperties.Find((new CIgnitionPilot2EndAngleProperty()).Name);

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_fEnd = float.Parse(property.Calculate());

                    // Coil property names are built as "<coil name> <property name>", while injector
                    // property names use testObj.Name with literal suffixes.
                    property = GlobalProperties.Find(string.Format("{0} {1}", icc.Name, (new CActiveLevelProperty()).Name));

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    property = GlobalProperties.Find(string.Format("{0} {1}", icc.Name, (new CLowToHighThresholdProperty()).Name));

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_fLowToHighThreshold = float.Parse(property.Calculate());

                    property = GlobalProperties.Find(string.Format("{0} {1}", icc.Name, (new CHighToLowThresholdProperty()).Name));

                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);

                        ++iErrors;

                        CancelProcessing(display, iIndentLevel + 1);

                        return iErrors;
                    }

                    m_fHighToLowThreshold = float.Parse(property.Calculate());
                }

                // The output data is sized from RAW, so it holds one row per RAW cycle. This line
                // is reached only when every lookup above succeeded, and Calculate depends on it
                // before writing Data[iCurrentCycle].
                SetDataSize(m_raw);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);

                ++iErrors;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Called once per cycle after PreCalculate. It uses only the fields cached there, and
        /// returns the number of errors for that cycle.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                float fValue = 0;

                // The polarity chosen in PreCalculate selects the overload. The two-threshold call
                // passes high-to-low before low-to-high.
                if (m_bUnipolar)
                {
                    fValue = CStartAndDuration.CalculateSEC(
                        iCurrentCycle,
                        m_raw,
                        m_tqca,
                        m_fStart,
                        m_fEnd,
                        m_bActiveHigh, m_bUsePercentage,
                        m_fHighToLowThreshold,
                        m_fLowToHighThreshold
                        );
                }
                else
                {
                    // The bipolar overload takes the four thresholds in the order: active start,
                    // active detection, inactive detection, inactive threshold.
                    fValue = CStartAndDuration.CalculateSEC(
                        iCurrentCycle,
                        m_raw,
                        m_tqca,
                        m_fStart,
                        m_fEnd,
                        m_bActiveHigh, m_bUsePercentage,
                        m_fActiveStartThreshold,
                        m_fActiveDetectionThreshold,
                        m_fInactiveDetectionThreshold,
                        m_fInactiveThreshold
                        );
                }

                // Each cycle stores exactly one value, the computed start angle, in column 0 of
                // its row.
                Data[iCurrentCycle][0] = fValue;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);

                ++iErrors;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Runs after the cycle loop. It releases the parent references, so the next PreCalculate
        /// must resolve them again before Calculate can run.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_raw = null;

                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);

                ++iErrors;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Builds the output file name. The base class name is kept for every input except a
        /// cylinder.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            // The out parameter is assigned before the try so that it is set even if the code
            // below throws.
            strFileName = "";

            try
            {
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal is checked. For a cylinder, the base name is
                // replaced by one that includes both the cylinder and its coil.
                if (TestObjectTypes.Cylinder == this.InputSignals[0].Type)
                {
                    var cyl = (CCylinder)this.InputSignals[0];
                    var ic = cyl.IgnitionCoil;

                    // The name joins this calculation's alias, the cylinder alias and the coil
                    // alias, then adds ".001". With aliases P2, C1 and IC1 the result is
                    // "P2.C1.IC1.001". A cylinder without a coil throws here and the error is
                    // counted below.
                    strFileName = string.Format(
                        "{0}.{1}.{2}.001",
                        Alias,
                        cyl.Alias,
                        ic.Alias
                        );
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this handler reports the exception and counts it but
                // does not call CancelProcessing.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);

                ++iErrors;
            }

            return iErrors;
        }
    }
}
