/*
 * Computes one start-and-duration value per cycle for an injector, a cylinder or an ignition coil,
 * inside a Post2 window set by start and end properties. AddDependencies registers the RAW, tqca
 * and trtime parents. PreCalculate finds those parents and reads the window, active level,
 * polarity and thresholds from global properties into fields. Calculate then passes these fields
 * to CStartAndDuration.CalculateSAT once per cycle and stores the result, and PostCalculate drops
 * the parent references. PreCalculate must therefore run before Calculate. SetFile adjusts the
 * output file name when the input is a cylinder.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Configuration;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CSATPost2 : CCalculation
    {
        /// <summary>
        /// Parent calculations found by PreCalculate on the injector itself or on the ignition
        /// coil. PostCalculate sets them back to null, so they are valid only between those two
        /// calls.
        /// </summary>
        private CCalculation m_raw = null;
        private CCalculation m_tqca = null;
        private CCalculation m_trtime = null;

        /// <summary>
        /// Post2 window start and end, parsed from the injection or ignition Post2 start and end
        /// angle properties and passed unchanged to CalculateSAT.
        /// </summary>
        private float m_fStart = 0.0f;
        private float m_fEnd = 0.0f;
        /// <summary>
        /// The injector path reads this from the object's Polarity property, and the ignition path
        /// always sets it true. Calculate uses it to pick which threshold set to pass.
        /// </summary>
        private bool m_bUnipolar = false;
        private bool m_bActiveHigh = false;
        /// <summary>
        /// True only when the injection threshold unit type matches the Percentage method name,
        /// ignoring case. In that case thresholds stay as entered, and neither the wire unit check
        /// nor unit conversion runs. The ignition path always clears it.
        /// </summary>
        private bool m_bUsePercentage = false;
        /// <summary>
        /// Used only for unipolar detection. Held in system units on the injector path unless
        /// percentages are used.
        /// </summary>
        private float m_fHighToLowThreshold = 0.0f;
        private float m_fLowToHighThreshold = 0.0f;
        /// <summary>
        /// The four bipolar thresholds, read only on the injector path when the polarity is not
        /// unipolar.
        /// </summary>
        private float m_fActiveStartThreshold = 0.0f;
        private float m_fActiveDetectionThreshold = 0.0f;
        private float m_fInactiveDetectionThreshold = 0.0f;
        private float m_fInactiveThreshold = 0.0f;

        public CSATPost2()
        {
            try
            {
                Name = "SATPost2";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "TIME";

                //  Add the injector range pertinent properties for this calculation:
                CStartAndDuration.AddInjectionRangeProperties(this);

                //  Add the ignition range pertinent properties for this calculation:
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (System.Exception exc)
            {
                // A failure while setting the name, settings or range properties is shown in a
                // message box instead of being rethrown. The object is still created, but it may
                // lack some of its properties.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + exc.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Registers RAW, tqca and trtime as parents: on the injector itself, or on the ignition
        /// coil for any other object. PreCalculate later looks for them in the same place. The
        /// returned count sums each AddDependency result, and one failing call does not stop the
        /// next.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // Same mapping as in PreCalculate: a cylinder gives its coil, and any other
                    // non-injector object is cast to a coil, so an incompatible type throws into
                    // the catch below.
                    CIgnitionCoil coil = null;
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        coil = (CIgnitionCoil)testObj;

                    // A missing coil counts one error and returns without calling
                    // CancelProcessing, unlike the exception path.
                    if (coil == null)
                    {
                        display.Invoke("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }

                    iErrors += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(coil, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Resolves the parents and reads every setting Calculate needs into fields. Each failed
        /// check reports a message, counts one error, cancels processing and returns at once, so
        /// fields not yet reached keep their values from any earlier run. Text that Single.Parse
        /// cannot read throws and is reported by the catch.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                string strUnitType = "";
                string strInputUnitType = "";
                CCalculationProperty property = null;

                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // For injectors the parents are looked up by name on the test object itself.
                    m_raw = Parents.Find("RAW", testObj);
                    if (m_raw == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_trtime = Parents.Find("trtime", testObj);
                    if (m_trtime == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    property = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // The unit type is read first because it decides whether the wire and
                    // transducer check below runs at all.
                    strUnitType = property.Calculate();
                    // Example: a stored value of "percentage" in any letter case sets the flag,
                    // because the comparison ignores case.
                    m_bUsePercentage = (string.Compare(strUnitType, ThresholdMethods.Percentage.ToString(), true) == 0);

                    if (!m_bUsePercentage)
                    {
                        // For absolute thresholds, a wire named like the test object must exist
                        // and carry a transducer, so the configured unit type can be checked
                        // against the signal's unit type.
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
                        if (wire == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        CTransducer trans = wire.Transducer;
                        if (trans == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // An analog wire is taken to deliver VOLTAGE whatever its transducer says,
                        // while other wire types use the transducer's unit type. The comparison
                        // below is exact and case sensitive, so "Voltage" would not match
                        // "VOLTAGE".
                        strInputUnitType = (wire.Type == WireTypes.Analog) ? "VOLTAGE" : trans.UnitType;

                        if (strInputUnitType != strUnitType)
                        {
                            display.Invoke("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display.Invoke("Expected: " + strUnitType, iIndentLevel + 2);
                            display.Invoke("Received: " + strInputUnitType, iIndentLevel + 2);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                    }

                    property = GlobalProperties.Find(new CInjectionPost2StartAngleProperty().Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Single.Parse follows the current culture, so a number written with a
                    // different decimal separator throws and is reported by the catch.
                    m_fStart = Single.Parse(property.Calculate());

                    property = GlobalProperties.Find(new CInjectionPost2EndAngleProperty().Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = Single.Parse(property.Calculate());

                    property = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Any text other than high, ignoring case, means active low.
                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    property = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // strUnitType is reused here for the threshold units, which from now on drive
                    // the unit conversion in place of the unit type read above.
                    strUnitType = property.Calculate();

                    property = GlobalProperties.Find(String.Format("{0} Polarity", testObj.Name));
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Any polarity text other than unipolar, ignoring case, selects the
                    // four-threshold bipolar path.
                    m_bUnipolar = (property.Calculate().ToLower() == "unipolar");

                    if (m_bUnipolar)
                    {
                        property = GlobalProperties.Find(String.Format("{0} Low To High Threshold", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fLowToHighThreshold = Single.Parse(property.Calculate());

                        property = GlobalProperties.Find(String.Format("{0} High To Low Threshold", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fHighToLowThreshold = Single.Parse(property.Calculate());

                        // Absolute thresholds are converted from user units to system units using
                        // the threshold units read above. Percentage thresholds are left as
                        // entered.
                        if (!m_bUsePercentage)
                        {
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnitType);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnitType);
                        }
                    }
                    else
                    {
                        property = GlobalProperties.Find(String.Format("{0} Active Start", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveStartThreshold = Single.Parse(property.Calculate());

                        property = GlobalProperties.Find(String.Format("{0} Active Detection", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveDetectionThreshold = Single.Parse(property.Calculate());

                        property = GlobalProperties.Find(String.Format("{0} Inactive Detection", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveDetectionThreshold = Single.Parse(property.Calculate());

                        property = GlobalProperties.Find(String.Format("{0} Inactive Threshold", testObj.Name));
                        if (property == null)
                        {
                            display.Invoke("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveThreshold = Single.Parse(property.Calculate());

                        // Same conversion for the four bipolar thresholds.
                        if (!m_bUsePercentage)
                        {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strUnitType);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strUnitType);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strUnitType);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strUnitType);
                        }
                    }
                }
                else
                {
                    // A cylinder is mapped to its coil, and every other object that is not an
                    // injector is cast straight to an ignition coil, so any other type
                    // throws here and the catch reports it.
                    CIgnitionCoil coil = null;
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        coil = (CIgnitionCoil)testObj;

                    // A missing coil counts one error and returns without calling
                    // CancelProcessing.
                    if (coil == null)
                    {
                        display.Invoke("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }

                    // On the ignition path the parents are looked up on the coil, where
                    // AddDependencies registered them, and the error messages name the coil's
                    // alias.
                    m_raw = Parents.Find("RAW", coil);
                    if (m_raw == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", coil);
                    if (m_tqca == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_trtime = Parents.Find("trtime", coil);
                    if (m_trtime == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "trtime.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition signals are always treated as unipolar with absolute thresholds, so
                    // no polarity, unit type or wire checks are made on this path.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    property = GlobalProperties.Find((new CIgnitionPost2StartAngleProperty()).Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fStart = Single.Parse(property.Calculate());

                    property = GlobalProperties.Find((new CIgnitionPost2EndAngleProperty()).Name);
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = Single.Parse(property.Calculate());

                    // Coil property names are built from the coil name, a space, and the Name of
                    // the property class, whereas the injector path uses literal suffixes.
                    property = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CActiveLevelProperty()).Name));
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_bActiveHigh = (property.Calculate().ToLower() == "high");

                    property = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CLowToHighThresholdProperty()).Name));
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Unlike on the injector path, these two thresholds are stored as parsed, with
                    // no ConvertUserToSystem step.
                    m_fLowToHighThreshold = Single.Parse(property.Calculate());

                    property = GlobalProperties.Find(String.Format("{0} {1}", coil.Name, (new CHighToLowThresholdProperty()).Name));
                    if (property == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fHighToLowThreshold = Single.Parse(property.Calculate());
                }

                // Reached only after every lookup and parse has succeeded, so a failed
                // PreCalculate never calls SetDataSize.
                SetDataSize(m_raw);
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;

        }

        /// <summary>
        /// Runs once per cycle on the fields set by PreCalculate. If anything throws, the catch
        /// counts one error and cancels processing, and that cycle's Data entry is not written.
        /// </summary>
        protected override int Calculate(
	        int iCurrentCycle,
	        CTestObject testObject,
	        MessageDisplayer2 display,
            int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                float fValue = 0.0f;

                // The chosen overload depends on the polarity read in PreCalculate: unipolar
                // detection uses the two transition thresholds, and bipolar detection uses the
                // four active and inactive thresholds. Both take the active level and the
                // percentage flag.
                if (m_bUnipolar)
                {
                    fValue = CStartAndDuration.CalculateSAT(
                        iCurrentCycle,
                        m_raw,
                        m_tqca,
                        m_trtime,
                        m_fStart,
                        m_fEnd,
                        m_bActiveHigh, m_bUsePercentage,
                        m_fHighToLowThreshold,
                        m_fLowToHighThreshold);
                }
                else
                {
                    fValue = CStartAndDuration.CalculateSAT(
                        iCurrentCycle,
                        m_raw,
                        m_tqca,
                        m_trtime,
                        m_fStart,
                        m_fEnd,
                        m_bActiveHigh, m_bUsePercentage,
                        m_fActiveStartThreshold,
                        m_fActiveDetectionThreshold,
                        m_fInactiveDetectionThreshold,
                        m_fInactiveThreshold);
                }

                // One value per cycle, stored in column 0 of that cycle's row.
                Data[iCurrentCycle][0] = fValue;
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Drops only the parent references. The window, flags and thresholds keep their values
        /// until the next PreCalculate overwrites them.
        /// </summary>
        protected override int PostCalculate(
	        CTestObject testObj,
	        MessageDisplayer2 display,
	        int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_raw = null;
                m_tqca = null;
                m_trtime = null;
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Lets the base class set the output file name first, then replaces it for a cylinder
        /// input so the name carries both the cylinder and its coil. Example: aliases A, C1 and K1
        /// give A.C1.K1.001.
        /// </summary>
        protected override int SetFile(
                out string strFileName,
                QUATETRA.FileIO.CCASDataFile file,
                MessageDisplayer2 display,
                int iIndentLevel)
        {
            int iErrors = 0;
            // An out parameter must be assigned on every return, including the catch path taken
            // when the base call throws.
            strFileName = ""; 

            try
            {
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal is checked. With no input signals, or a cylinder
                // without a coil, the indexing or coil.Alias throws and the catch reports it.
                if (TestObjectTypes.Cylinder == base.InputSignals[0].Type)
                {
                    CCylinder cylinder = (CCylinder)base.InputSignals[0];
                    CIgnitionCoil coil = cylinder.IgnitionCoil;
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, coil.Alias);
                }
            }
            catch (System.Exception exc)
            {
                // This catch reports and counts the error but, unlike the other methods, does not
                // call CancelProcessing.
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Test Systems, Inc.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }
    }
}
