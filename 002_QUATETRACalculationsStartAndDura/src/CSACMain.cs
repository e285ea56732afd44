/*
 * Computes one crank-angle value per engine cycle marking where the main injection or ignition
 * event starts, for an injector, a cylinder or an ignition coil. The constructor sets the
 * calculation's type, group and unit and adds both range property sets. AddDependencies requests
 * the "RAW" and "tqca" calculations from the injector itself, or from the ignition coil reached
 * through the object. PreCalculate must run before the per-cycle Calculate calls: it resolves
 * those two parents and caches the angle window, active level, polarity and thresholds in fields,
 * and Calculate hands them to CStartAndDuration.CalculateSAC. PostCalculate drops the parent
 * references, and SetFile renames the output file when the input is a cylinder.
 */
using System;

using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Single-value calculation that stores, for each engine cycle, the crank angle where the main
    /// injection or ignition event starts. Injector test objects are treated as injection signals;
    /// cylinders and ignition coils are treated as ignition signals read from the coil.
    /// </summary>
    public class CSACMain : CCalculation
    {
        #region Constructor

        /// <summary>
        /// Any exception raised while setting up is caught and shown, so a failure here leaves a
        /// partly configured object instead of propagating to the caller.
        /// </summary>
        public CSACMain()
        {
            try
            {
                Name = "SACMain";
                // As a parameter with unit type "ANGLE", the calculation stores one value per
                // cycle, which Calculate writes to Data[iCurrentCycle][0].
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";

                // Both property sets are added because the same calculation can be attached to
                // injectors or to ignition objects. PreCalculate later picks the injection or the
                // ignition start and end angle properties by name, depending on the object type.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception e) // I don't think there should be any reason for this, but it doesn't hurt to check.
            {
                // MessageBox.Show is modal, so construction blocks until the user dismisses the
                // dialog.
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Overridable Calculation Methods

        #region AddDependencies

        /// <summary>
        /// Returns the number of errors found, summing the counts that each AddDependency call
        /// reports. For cylinders the parents are registered against the cylinder's ignition coil
        /// rather than the cylinder, so PreCalculate must resolve the coil the same way to find
        /// them again.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // An injector supplies its own RAW signal and tqca calculation.
                if (TestObjectTypes.Injector == testObj.Type)
                {
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CIgnitionCoil ignitionCoil;

                    if (TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        // Any type other than Injector or Cylinder is cast straight to
                        // CIgnitionCoil; any other object type throws here and is reported by the
                        // catch below.
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    // A cylinder with no coil cannot supply any parent calculation, so the method
                    // reports it and returns with one more error.
                    if (null == ignitionCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrors;
                        return iErrors;
                    }

                    // The coil's parents use the same names as in the injector branch, so
                    // Calculate needs no separate handling for the two signal kinds.
                    iErrors += AddDependency(ignitionCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(ignitionCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast to CIgnitionCoil, counts as one error and
                // cancels processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);

                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        #endregion

        #region PreCalculate

        /// <summary>
        /// Runs once per test object before the per-cycle Calculate calls and fills every field
        /// Calculate reads. Each missing item is reported, counted as one error, cancels processing
        /// and returns at once, so fields not yet reached keep whatever they held before.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                string strExpectedUnitType, strUnitType;
                CCalculationProperty prop = null;

                if (TestObjectTypes.Injector == testObj.Type)
                {
                    // The lookup uses the same name and object that AddDependencies registered; a
                    // mismatch surfaces here as a missing calculation.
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

                    prop = GlobalProperties.Find((new CInjectionThresholdUnitTypeProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // The comparison ignores case, so "percentage" or "PERCENTAGE" both match
                    // ThresholdMethods.Percentage and select percentage mode. Any other text
                    // selects absolute thresholds, which must then pass the unit check below.
                    strExpectedUnitType = prop.Calculate();
                    m_bUsePercentage = 0 == string.Compare(strExpectedUnitType, ThresholdMethods.Percentage.ToString(), true);

                    if (false == m_bUsePercentage)
                    {
                        // The wire is found by the test object's name, so the injector name has to
                        // match a configured wire.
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

                        // An analog wire is checked as "VOLTAGE"; any other wire type uses its
                        // transducer's unit type. The string comparison is exact and
                        // case-sensitive, so "VOLTAGE" against "Voltage" fails as incompatible.
                        strUnitType = WireTypes.Analog == wire.Type ? "VOLTAGE" : transducer.UnitType;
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

                    prop = GlobalProperties.Find((new CInjectionMainStartAngleProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // float.Parse follows the current culture and throws on non-numeric text; the
                    // catch below turns that into one error.
                    m_fStart = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find((new CInjectionMainEndAngleProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(prop.Calculate());

                    // Per-object property names are built from the test object's name, so an
                    // injector named "Inj1" is looked up as "Inj1 Active Level".
                    prop = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Only "high", in any case, means active high; any other text, including a
                    // misspelling, is treated as active low.
                    m_bActiveHigh = prop.Calculate().ToLower() == "high";

                    string strThresholdUnits;
                    prop = GlobalProperties.Find((new CInjectionThresholdUnitsProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // The units are read once here and used for the conversions in either polarity
                    // branch; in percentage mode they are read but not applied.
                    strThresholdUnits = prop.Calculate();

                    prop = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Only "unipolar", in any case, selects the two-threshold path; any other
                    // value takes the four-threshold bipolar path.
                    m_bUnipolar = prop.Calculate().ToLower() == "unipolar";

                    if (m_bUnipolar)
                    {
                        prop = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fLowToHighThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fHighToLowThreshold = float.Parse(prop.Calculate());

                        // Percentage thresholds stay as entered; only absolute thresholds are
                        // converted from the user's units to system units, matching the units of
                        // the raw signal checked above.
                        if (false == m_bUsePercentage)
                        {
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnits);
                        }
                    }
                    else
                    {
                        // The bipolar path needs four thresholds, each read from a property named
                        // after the injector.
                        prop = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveStartThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveDetectionThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
                        if (null == prop)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveThreshold = float.Parse(prop.Calculate());

                        if (false == m_bUsePercentage)
                        {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strThresholdUnits);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strThresholdUnits);
                        }
                    }
                }
                else
                {
                    // The coil is resolved exactly as in AddDependencies, so the Parents lookups
                    // below see the same object the dependencies were registered against.
                    CIgnitionCoil ignitionCoil;

                    if (TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    if (null == ignitionCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrors;
                        return iErrors;
                    }

                    // Both parents are found on the coil, not on testObj, because for a cylinder
                    // they were registered on its coil.
                    m_raw = Parents.Find("RAW", ignitionCoil);
                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", ignitionCoil);
                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition is always unipolar with absolute thresholds. Without these lines,
                    // values left over from an earlier injector run would be kept.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // The ignition angle window comes from its own properties, separate from the
                    // injection window.
                    prop = GlobalProperties.Find((new CIgnitionMainStartAngleProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fStart = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find((new CIgnitionMainEndAngleProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(prop.Calculate());

                    // Ignition property names join the coil's name, a space and the property
                    // class's Name, so the settings belong to the coil and not to the cylinder.
                    prop = GlobalProperties.Find(ignitionCoil.Name + " " + (new CActiveLevelProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_bActiveHigh = prop.Calculate().ToLower() == "high";

                    prop = GlobalProperties.Find(ignitionCoil.Name + " " + (new CLowToHighThresholdProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Ignition thresholds are used as read, with no Units conversion, unlike
                    // absolute injection thresholds.
                    m_fLowToHighThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(ignitionCoil.Name + " " + (new CHighToLowThresholdProperty()).Name);
                    if (null == prop)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fHighToLowThreshold = float.Parse(prop.Calculate());
                }

                // Reached only when every lookup succeeded. Data is sized from the RAW parent, and
                // Calculate writes to Data[iCurrentCycle], so the cycles it receives must fit that
                // size.
                SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        #endregion

        #region Calculate

        /// <summary>
        /// Called for each cycle after PreCalculate and relies entirely on the fields it set;
        /// returns the number of errors for the cycle.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // If CalculateSAC throws, the assignment below is skipped and the cycle's data
                // slot is left unwritten.
                float value = 0;

                // The unipolar overload takes the two transition thresholds; the bipolar overload
                // takes the four active and inactive thresholds. Both take the active level and the
                // percentage flag.
                if (m_bUnipolar)
                {
                    value = CStartAndDuration.CalculateSAC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    value = CStartAndDuration.CalculateSAC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }

                // Only column 0 is used, since the calculation yields a single start angle per
                // cycle.
                Data[iCurrentCycle][0] = value;
            }
            catch (Exception e)
            {
                // An exception in one cycle counts as one error and cancels the rest of
                // processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        #endregion

        #region PostCalculate

        /// <summary>
        /// Clears the parent references so they are not held between runs; a later PreCalculate
        /// must resolve them again. The thresholds and flags are left as they are.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Calculate must not run after this point without another PreCalculate, because
                // the two parents are now null.
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        #endregion

        #region SetFile

        /// <summary>
        /// Takes the name from the base class first; only when the first input signal is a cylinder
        /// is it replaced with a name built from the aliases. For example, aliases "SAC", "C1" and
        /// "IC1" give "SAC.C1.IC1.001". Other input types keep the base name.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            // The out parameter is assigned before the try, so it holds an empty name if
            // base.SetFile throws before assigning it.
            strFileName = "";

            try
            {
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder cylinder = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cylinder.IgnitionCoil;
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, coil.Alias);
                }
            }
            catch (Exception e)
            {
                // The exception is reported and counted as one error; strFileName keeps whatever
                // was assigned before the failure, and processing is not cancelled here.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Test Systems, Inc.\n\n" + e.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        #endregion

        #endregion

        #region Variables

        // These variables will be set in PreCalculate, in order to streamline the Calculate process and speed it up.
        private CCalculation m_raw, m_tqca;
        /// <summary>
        /// The crank-angle window handed to CalculateSAC, read from either the injection or the
        /// ignition main angle properties.
        /// </summary>
        private float m_fStart, m_fEnd;
        /// <summary>
        /// Chooses the CalculateSAC overload; set from the injector's polarity property and forced
        /// to true for ignition.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True only when the active level property reads "high"; passed to both overloads.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True when injection thresholds are percentages, which skips the wire unit check and the
        /// unit conversion; always false for ignition.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// The two unipolar thresholds. They are in system units for absolute injection thresholds,
        /// and as read for percentages and for ignition.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// The four bipolar thresholds, set only for injectors whose polarity is not unipolar, and
        /// converted to system units unless percentage mode is on.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        #endregion
    }
}
