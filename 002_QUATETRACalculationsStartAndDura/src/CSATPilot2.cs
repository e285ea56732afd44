/*
 * Computes one time value per cycle for the second pilot window of an injector or ignition signal,
 * handing the detection itself to CStartAndDuration.CalculateSAT. The framework first calls
 * AddDependencies, which registers the RAW, tqca and trtime calculations for the test object; for
 * cylinders and coils they are registered on the ignition coil. PreCalculate then finds those
 * parents and reads the window angles, active level, polarity and thresholds from global
 * properties, caching them in fields. Calculate reads only those cached fields on each cycle and
 * writes into Data. PostCalculate drops the parent references, so PreCalculate must run again
 * before the next Calculate pass.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Configuration;
using QUATETRA.FileIO;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Calculation state lives in the fields below. PreCalculate fills them per test object and
    /// Calculate only reads them, so calling Calculate without a successful PreCalculate passes
    /// null parents to CalculateSAT.
    /// </summary>
    public class CSATPilot2 : CCalculation
    {
        /// <summary>
        /// Parent calculations found in PreCalculate and set to null in PostCalculate. m_raw also
        /// sets the size of this calculation's output data.
        /// </summary>
        CCalculation m_raw;
        CCalculation m_tqca;
        CCalculation m_trtime;

        /// <summary>
        /// Window bounds parsed from the pilot 2 start and end angle properties. They are passed to
        /// CalculateSAT unchanged.
        /// </summary>
        float m_fStart;
        float m_fEnd;

        /// <summary>
        /// Selects the CalculateSAT overload: two transition thresholds when true, four
        /// active/inactive thresholds when false. The ignition path always sets it to true.
        /// </summary>
        bool m_bUnipolar;

        /// <summary>
        /// True only when the active level property text, lower-cased, equals "high". Any other
        /// text, including "low" or an empty value, gives false.
        /// </summary>
        bool m_bActiveHigh;

        /// <summary>
        /// True when the threshold unit type matches the Percentage method name, ignoring case.
        /// When false on the injector path, thresholds are converted from user to system units. The
        /// ignition path always sets it to false.
        /// </summary>
        bool m_bUsePercentage;

        /// <summary>
        /// Used only when m_bUnipolar is true.
        /// </summary>
        float m_fHighToLowThreshold;
        float m_fLowToHighThreshold;

        /// <summary>
        /// Used only on the bipolar injector path.
        /// </summary>
        float m_fActiveStartThreshold;
        float m_fActiveDetectionThreshold;
        float m_fInactiveDetectionThreshold;
        float m_fInactiveThreshold;

        /// <summary>
        /// Registers the calculation as a time-valued parameter that applies to both injection and
        /// ignition, and adds both sets of range properties. Any exception is shown in a message
        /// box instead of being thrown, so construction itself does not fail.
        /// </summary>
        public CSATPilot2()
        {
            try
            {
                Name                        = "SATPilot2";
                Settings.Type               = CalculationTypes.Parameter;
                Settings.Group              = "Start And Duration";
                Settings.EnableInjection    = true;
                Settings.EnableIgnition     = true;

                Settings.UnitType = "TIME";

                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + exc.ToString() + "", "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the summed error count of the three AddDependency calls. Injectors register
        /// dependencies on themselves. Anything else is resolved to an ignition coil first.
        /// </summary>
        public override
        int AddDependencies(QUATETRA.Engine.CTestObject testObj,
                            CCalculationCollection calcList,
                            CCalculations calculations,
                            CCalculationPropertyCollection globalProperties,
                            MessageDisplayer2 display,
                            int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // A cylinder gives its IgnitionCoil. Any other non-injector object is cast
                // directly to a coil. If the object is not a coil, that cast throws
                // InvalidCastException, which the catch below reports as one error.
                if (QUATETRA.Engine.TestObjectTypes.Injector == testObj.Type)
                {
                    iErrorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    QUATETRA.Engine.CIgnitionCoil ignCoil;

                    if (QUATETRA.Engine.TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignCoil = ((QUATETRA.Engine.CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        // Ignition coil
                        ignCoil = (QUATETRA.Engine.CIgnitionCoil)testObj;
                    }

                    // A missing coil counts one error and returns at once. This path does not call
                    // CancelProcessing, unlike the exception path.
                    if (null == ignCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrorCount;
                        return iErrorCount;
                    }

                    // Dependencies are registered on the coil, not the cylinder, so PreCalculate
                    // must look the parents up under the coil as well.
                    iErrorCount += AddDependency(ignCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(ignCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(ignCoil, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception exc)
            {
                // Any exception counts one error and cancels processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exc.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Resolves the parents and reads every setting in a fixed order. Each lookup that finds
        /// nothing displays a message, counts one error, calls CancelProcessing and returns
        /// immediately. On that early return, any later fields are left unassigned for this object.
        /// Parse failures throw and are handled by the shared catch.
        /// </summary>
        protected override
        int PreCalculate(QUATETRA.Engine.CTestObject testObj,
                         MessageDisplayer2 display,
                         int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                if (testObj.Type == QUATETRA.Engine.TestObjectTypes.Injector)
                {
                    // Looked up by the test object itself, matching the key used in
                    // AddDependencies for injectors.
                    m_raw = Parents.Find("RAW", testObj);
                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_trtime = Parents.Find("trtime", testObj);
                    if (null == m_trtime)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Threshold Unit Types: Percentage, MeasuredUnits
                    CCalculationProperty property = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Kept as a string because it is compared twice: against the Percentage name
                    // here, and against the wire's unit type when measured units are used.
                    string strThresholdUnitType = property.Calculate();

                    // A case-insensitive comparison, so "percentage" and "PERCENTAGE" both select
                    // percentage thresholds.
                    m_bUsePercentage = string.Compare(strThresholdUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;

                    // For measured units, the wire is found by the test object's name. The
                    // expected unit type is "VOLTAGE" for an analog wire and the transducer's unit
                    // type otherwise.
                    if (m_bUsePercentage == false)
                    {
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
                        if (null == wire)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        QUATETRA.Instruments.CTransducer transducer = wire.Transducer;
                        if (null == transducer)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        string strExpectedUnitType = (QUATETRA.Wiring.WireTypes.Analog == wire.Type) ? "VOLTAGE" : transducer.UnitType;
                        // This comparison is case-sensitive. For example, threshold unit type
                        // "VOLTAGE" on an analog wire passes, but "voltage" fails and cancels
                        // processing.
                        if (strExpectedUnitType != strThresholdUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strThresholdUnitType, iIndentLevel + 2);
                            display("Received: " + strExpectedUnitType, iIndentLevel + 2);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                    }

                    // Start
                    property = GlobalProperties.Find(new CInjectionPilot2StartAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // float.Parse uses the current culture. Non-numeric text throws a
                    // FormatException, which the catch counts as one error.
                    m_fStart = float.Parse(property.Calculate());

                    // End
                    property = GlobalProperties.Find(new CInjectionPilot2EndAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(property.Calculate());

                    // Active level: High or Low
                    property = GlobalProperties.Find(testObj.Name + " Active Level");
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    // Units

                    property = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    string strThresholdUnits = property.Calculate();

                    // Polarity: Unipolar or Bipolar
                    property = GlobalProperties.Find(testObj.Name + " Polarity");
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Only "unipolar", in any case, selects the two-threshold form. Any other
                    // text, including "bipolar", takes the four-threshold branch.
                    m_bUnipolar = (property.Calculate().ToLower() == "unipolar");
                    if (m_bUnipolar)
                    {
                        // Low to high threshold
                        property = GlobalProperties.Find(testObj.Name + " Low To High Threshold");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fLowToHighThreshold = float.Parse(property.Calculate());

                        // High to low threshold
                        property = GlobalProperties.Find(testObj.Name + " High To Low Threshold");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fHighToLowThreshold = float.Parse(property.Calculate());


                        // Percentage thresholds are kept as entered. Only measured-unit thresholds
                        // are converted to system units using the units string.
                        if (false == m_bUsePercentage)
                        {
                            // Convert from user to system units
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnits);
                        }
                    }
                    else
                    {
                        // Bipolar
                        // Active Start Threshold
                        property = GlobalProperties.Find(testObj.Name + " Active Start");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fActiveStartThreshold = float.Parse(property.Calculate());

                        // Active Detection Threshold
                        property = GlobalProperties.Find(testObj.Name + " Active Detection");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fActiveDetectionThreshold = float.Parse(property.Calculate());

                        // Inactive Detection Threshold
                        property = GlobalProperties.Find(testObj.Name + " Inactive Detection");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

                        // Inactive Threshold
                        property = GlobalProperties.Find(testObj.Name + " Inactive Threshold");
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            ++iErrorCount;

                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fInactiveThreshold = float.Parse(property.Calculate());

                        // As in the unipolar branch, all four bipolar thresholds are converted
                        // only when percentage thresholds are off.
                        if (false == m_bUsePercentage)
                        {
                            // Convert from user to system units
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strThresholdUnits);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strThresholdUnits);
                        }
                    }
                }
                else
                {
                    // Ignition objects resolve to a coil the same way AddDependencies does. Every
                    // parent and property below is then looked up through the coil, not the
                    // cylinder.
                    QUATETRA.Engine.CIgnitionCoil ignCoil;

                    if (QUATETRA.Engine.TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignCoil = ((QUATETRA.Engine.CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        // Ignitioncoil
                        ignCoil = (QUATETRA.Engine.CIgnitionCoil)testObj;
                    }

                    // A missing coil counts one error and returns without calling
                    // CancelProcessing, as in AddDependencies.
                    if (null == ignCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        ++iErrorCount;
                        return iErrorCount;
                    }

                    m_raw = Parents.Find("RAW", ignCoil);
                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignCoil.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_tqca = Parents.Find("tqca", ignCoil);
                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignCoil.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_trtime = Parents.Find("trtime", ignCoil);
                    if (null == m_trtime)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignCoil.Alias + "trtime.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Ignition always uses measured units and the unipolar form. It reads no unit
                    // type, wire or polarity property, and its thresholds are used as parsed, with
                    // no unit conversion.
                    m_bUsePercentage = false;

                    m_bUnipolar = true;

                    // Start
                    CCalculationProperty property = null;
                    // The ignition path reads its window from the ignition pilot 2 angle
                    // properties, not the injection ones.
                    property = GlobalProperties.Find(new CIgnitionPilot2StartAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fStart = float.Parse(property.Calculate());

                    // End
                    property = GlobalProperties.Find(new CIgnitionPilot2EndAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(property.Calculate());

                    // Active level: High or Low
                    property = GlobalProperties.Find(ignCoil.Name + " " + new CActiveLevelProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    // Low to high threshold
                    property = GlobalProperties.Find(ignCoil.Name + " " + new CLowToHighThresholdProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fLowToHighThreshold = float.Parse(property.Calculate());

                    // High to low threshold
                    property = GlobalProperties.Find(ignCoil.Name + " " + new CHighToLowThresholdProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        ++iErrorCount;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fHighToLowThreshold = float.Parse(property.Calculate());
                }

                // Runs after both branches, sizing this calculation's data to match the RAW
                // parent. An exception here is caught below like any other.
                SetDataSize(m_raw);
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exc.ToString(), iIndentLevel + 2);
                ++iErrorCount;
                
                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Called once per cycle. It works only from the fields cached by PreCalculate and stores a
        /// single value for the cycle in column 0 of row iCurrentCycle.
        /// </summary>
        protected override
        int Calculate(int iCurrentCycle,
                      QUATETRA.Engine.CTestObject testObject,
                      MessageDisplayer2 display,
                      int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Stays 0 only if CalculateSAT throws before assignment. In that case nothing is
                // written to Data for this cycle.
                Single sat = 0.0f;

                // m_bUnipolar chooses the overload. The two branches differ only in which
                // threshold fields they pass.
                if (m_bUnipolar)
                {
                    // The unipolar overload takes the active level, the percentage flag and the
                    // two transition thresholds.
                    sat = CStartAndDuration.CalculateSAT(
                            iCurrentCycle,
                            m_raw, m_tqca, m_trtime,
                            m_fStart, m_fEnd,
                            m_bActiveHigh, m_bUsePercentage,
                            m_fHighToLowThreshold,
                            m_fLowToHighThreshold);
                }
                else
                {
                    // The bipolar overload takes the active level, the percentage flag and the four
                    // active and inactive thresholds.
                    sat = CStartAndDuration.CalculateSAT(
                                        iCurrentCycle,
                                        m_raw, m_tqca, m_trtime,
                                        m_fStart, m_fEnd,
                                        m_bActiveHigh, m_bUsePercentage,
                                        m_fActiveStartThreshold,
                                        m_fActiveDetectionThreshold,
                                        m_fInactiveDetectionThreshold,
                                        m_fInactiveThreshold);
                }

                // Each cycle owns one row of Data. Only the first column is written, so the row
                // size comes from SetDataSize in PreCalculate.
                Data[iCurrentCycle][0] = sat;
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exc.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Sets only the parent references to null. The angles, flags and thresholds keep their
        /// values until the next PreCalculate overwrites them.
        /// </summary>
        protected override
        int PostCalculate(QUATETRA.Engine.CTestObject testObj,
                          MessageDisplayer2 display,
                          int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                m_raw = null;
                m_tqca = null;
                m_trtime = null;
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exc.ToString(), iIndentLevel + 2);
                ++iErrorCount;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrorCount;
        }

        /// <summary>
        /// Takes the file name from the base class, then replaces it for cylinder inputs. For
        /// example, Alias "P2" on cylinder "C1" with coil "K1" gives "P2.C1.K1.001".
        /// </summary>
        protected override
        int SetFile(out string strFileName,
                    CCASDataFile file,
                    MessageDisplayer2 display,
                    int iIndentLevel)
        {
            int iErrorCount = 0;

            // An out parameter must be assigned on every exit path, so it is set before the try.
            // If anything throws, the caller still receives a defined name.
            strFileName = "";

            try
            {
                iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal's type is checked. Injector and coil inputs keep the
                // base name unchanged.
                if (QUATETRA.Engine.TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    QUATETRA.Engine.CCylinder cyl = (QUATETRA.Engine.CCylinder)InputSignals[0];
                    QUATETRA.Engine.CIgnitionCoil coil = cyl.IgnitionCoil;
                    // If the cylinder has no coil, reading coil.Alias throws. The catch then
                    // counts one error, and strFileName keeps the name set by the base call.
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias);
                }
            }
            catch (Exception exc)
            {
                // This catch reports and counts the error but does not call CancelProcessing,
                // unlike the other methods.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Systems, Inc.\n\n" + exc.ToString() + "\n", iIndentLevel);
                ++iErrorCount;
            }
            return iErrorCount;
        }
    }
}
