/*
 * Works out, for each cycle, the start angle of the second post injection or ignition event inside
 * a configured angle window. AddDependencies registers RAW and tqca parents, on the injector
 * itself or on the ignition coil of a cylinder or coil. PreCalculate runs before any cycle is
 * calculated. It resolves those parents and reads the window, active level, polarity and
 * thresholds from global properties into fields, converting unit thresholds to system units.
 * Calculate passes those fields to CStartAndDuration.CalculateSSC and stores one value per cycle,
 * and PostCalculate drops the parent references. SetFile renames the output file when the input
 * signal is a cylinder.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{    
    /// <summary>
    /// This calculation class determines the start angle of the second post injection or ignition event
    /// within the configured angle window.
    /// </summary>
    public class CSSCPost2 : CCalculation
    {
        #region Public Methods

        /// <summary>
        /// Constructor - Loads the global properties.
        /// </summary>
        public CSSCPost2()
            : base()
        {
            // Exceptions are shown in a message box and not rethrown, so the object is still
            // constructed, possibly with only the settings assigned before the failure.
            try
            {
                this.Name = "SSCPost2";
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                // Both flags are set because one class serves injectors, cylinders and ignition
                // coils; PreCalculate and AddDependencies choose their branch from the test
                // object's type.
                this.Settings.EnableInjection = true;
                this.Settings.EnableIgnition = true;
                // The result is an angle, taken from the same angle window that PreCalculate reads
                // from the start and end properties.
                this.Settings.UnitType = "ANGLE";

                // Both the injection and the ignition range properties are added because the kind
                // of test object is only known once PreCalculate runs.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception ex)
            {
                // Display and log run-time error messages.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" +
                    ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the number of dependency errors, summing each AddDependency result, so 0 means
        /// every parent was registered.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorNum = 0;

            try
            {
                // An injector depends on its own RAW and tqca. A cylinder or ignition coil
                // depends on the RAW and tqca of its ignition coil. PreCalculate must look the
                // parents up on the same object, or the Find calls there return null.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // For an injector the parents are attached to the injector itself, which is
                    // also the object PreCalculate passes to Parents.Find.
                    iErrorNum += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorNum += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CIgnitionCoil ignition;

                    // A cylinder has no RAW of its own here; its ignition coil's RAW and tqca are
                    // used, so a cylinder and its coil share the same parents.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        CCylinder cylinder = (CCylinder)testObj;

                        // IgnitionCoil can be null for a cylinder with no coil assigned, which the
                        // check below reports.
                        ignition = cylinder.IgnitionCoil;
                    }
                    else
                    {
                        // Any test object that is neither an injector nor a cylinder is
                        // assumed to be an ignition coil. A different type makes this cast throw,
                        // which the catch below reports as one error.
                        ignition = (CIgnitionCoil)testObj;
                    }

                    // A missing coil is shown, counted as one error and returned at once, without
                    // calling CancelProcessing as the catch block does.
                    if (ignition == null)
                    {
                        display("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

                        ++iErrorNum;

                        return iErrorNum;
                    }

                    // The dependencies are added on the coil, not on testObj, matching the coil
                    // lookups in PreCalculate.
                    iErrorNum += this.AddDependency(ignition, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorNum += this.AddDependency(ignition, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast, is shown with its stack trace, counted
                // as one error, and processing is cancelled.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorNum;

                this.CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorNum;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called prior to actual calculation in order to check parents for existance and to allow the child
        /// calculation to ready its self for calculation.
        /// </summary>
        /// <param name="testObj">The test object to use during precalculation.</param>
        /// <param name="display">The delegate to use when displaying messages to the user.</param>
        /// <param name="iIndentLevel">The indentlevel to use when informing the user.</param>
        /// <returns>The number of errors during pre-calculation.</returns>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            // Every failure path returns as soon as it increments this, and the catch runs only
            // before any increment, so PreCalculate reports at most one error per call.
            int iErrorNum = 0;

            try
            {
                string strThresholdUnitType;
                string strThresholdUnits;
                // Reused for each global property lookup below; each lookup is checked for null
                // before Calculate is called on it.
                CCalculationProperty globalProperty = null;

                // Injectors read a full set of per-object settings, including polarity and
                // optional percentage thresholds; the else branch handles cylinders and ignition
                // coils with a fixed unipolar, absolute setup.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // The lookup key is the name plus the same object used in AddDependencies; the
                    // result is kept for Calculate and SetDataSize.
                    m_raw = this.Parents.Find("RAW", testObj);

                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrorNum;

                        // Each missing item follows the same pattern: message, one error, cancel
                        // processing, and return before any later field is read, so the fields may
                        // be only partly filled.
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_tqca = this.Parents.Find("tqca", testObj);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // A new property instance is created only to get its Name, which is the key
                    // into GlobalProperties.
                    globalProperty = this.GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);

                    // If we did not find the property then cancel
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // Get the threshold unit type
                    strThresholdUnitType = globalProperty.Calculate();

                    // The comparison ignores case, so "percentage" or "PERCENTAGE" both select
                    // percent thresholds; any other text is treated as a unit type such as
                    // "VOLTAGE".
                    m_bUsePercentage = String.Compare(strThresholdUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;

                    // If we are using a unit of measurement
                    if (!m_bUsePercentage)
                    {
                        // The wire is found by the test object's name, so each injector needs a
                        // wire of the same name when thresholds are in units.
                        CWire wire = this.Configuration.Wiring.Wires.Find(testObj.Name);

                        if (wire == null)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        CTransducer transducer = wire.Transducer;

                        if (transducer == null)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        // An analog wire always counts as VOLTAGE, whatever its transducer
                        // reports; other wire types use the transducer's unit type.
                        string strInputUnitType = (wire.Type == WireTypes.Analog) ? "VOLTAGE" : transducer.UnitType;

                        // Unlike the percentage test, this comparison is ordinal and
                        // case-sensitive: with an analog wire, "VOLTAGE" passes but "Voltage" is
                        // reported as incompatible.
                        if (strInputUnitType != strThresholdUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strThresholdUnitType, iIndentLevel + 2);
                            display("Received: " + strInputUnitType, iIndentLevel + 2);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }
                    }

                    globalProperty = this.GlobalProperties.Find(new CInjectionPost2StartAngleProperty().Name);

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // float.Parse uses the current culture and throws on text that is not a
                    // number; the catch below turns that into one error and a cancel.
                    m_fStart = float.Parse(globalProperty.Calculate());

                    globalProperty = this.GlobalProperties.Find(new CInjectionPost2EndAngleProperty().Name);

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_fEnd = float.Parse(globalProperty.Calculate());

                    // Per-injector settings are keyed by the object's name plus a fixed suffix,
                    // e.g. an injector named X uses "X Active Level".
                    globalProperty = this.GlobalProperties.Find(
                        String.Format("{0} Active Level", testObj.Name));

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // Only "high", in any case, means active high; every other value, including an
                    // empty string, means active low.
                    m_bActiveHigh = globalProperty.Calculate().ToLower() == "high";

                    // The threshold units are read even for percentage thresholds but are used
                    // only when the thresholds are converted below.
                    globalProperty = this.GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);

                    // If we did not find the property then cancel
                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // Get the threshold units
                    strThresholdUnits = globalProperty.Calculate();

                    // Get the unipolar/bipolar setting
                    globalProperty = this.GlobalProperties.Find(
                        String.Format("{0} Polarity", testObj.Name));

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // Only "unipolar", in any case, selects the two-threshold mode; any other
                    // value selects the four bipolar thresholds.
                    m_bUnipolar = globalProperty.Calculate().ToLower() == "unipolar";

                    if (m_bUnipolar)
                    {
                        // Get unipolar thresholds
                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} Low To High Threshold", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        // These two thresholds are the ones the unipolar CalculateSSC overload
                        // uses; the bipolar fields keep whatever values they held before.
                        m_fLowToHighThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} High To Low Threshold", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        m_fHighToLowThreshold = float.Parse(globalProperty.Calculate());

                        // Percentage thresholds are kept as entered; unit thresholds are converted
                        // from the user's units to system units through double and back to float.
                        if (!m_bUsePercentage)
                        {
                            m_fLowToHighThreshold = (float)this.Units.ConvertUserToSystem((double)m_fLowToHighThreshold, strThresholdUnits);
                            m_fHighToLowThreshold = (float)this.Units.ConvertUserToSystem((double)m_fHighToLowThreshold, strThresholdUnits);
                        }
                    }
                    else
                    {
                        // Get bipolar thresholds
                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} Active Start", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        // The bipolar mode needs four thresholds, read in the order the bipolar
                        // CalculateSSC overload takes them.
                        m_fActiveStartThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} Active Detection", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        m_fActiveDetectionThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} Inactive Detection", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        m_fInactiveDetectionThreshold = float.Parse(globalProperty.Calculate());

                        globalProperty = this.GlobalProperties.Find(
                            String.Format("{0} Inactive Threshold", testObj.Name));

                        if (globalProperty == null)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            ++iErrorNum;

                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrorNum;
                        }

                        m_fInactiveThreshold = float.Parse(globalProperty.Calculate());

                        // The same rule as in the unipolar branch: only thresholds given in units
                        // are converted, and percentage thresholds stay as entered.
                        if (!m_bUsePercentage)
                        {
                            m_fActiveStartThreshold = (float)this.Units.ConvertUserToSystem((double)m_fActiveStartThreshold, strThresholdUnits);
                            m_fActiveDetectionThreshold = (float)this.Units.ConvertUserToSystem((double)m_fActiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveDetectionThreshold = (float)this.Units.ConvertUserToSystem((double)m_fInactiveDetectionThreshold, strThresholdUnits);
                            m_fInactiveThreshold = (float)this.Units.ConvertUserToSystem((double)m_fInactiveThreshold, strThresholdUnits);
                        }
                    }
                }
                else
                {
                    // This branch runs for any type other than an injector; the cast further down
                    // throws for a type that is not an ignition coil.
                    CIgnitionCoil ignition;

                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        CCylinder cylinder = (CCylinder)testObj;

                        ignition = cylinder.IgnitionCoil;
                    }
                    else
                    {
                        ignition = (CIgnitionCoil)testObj;
                    }

                    // As in AddDependencies, a missing coil counts as one error and returns
                    // without cancelling processing.
                    if (ignition == null)
                    {
                        display("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

                        ++iErrorNum;

                        return iErrorNum;
                    }

                    // Parents are looked up on the coil, because AddDependencies attached them
                    // there for both cylinders and coils.
                    m_raw = this.Parents.Find("RAW", ignition);

                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignition.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_tqca = this.Parents.Find("tqca", ignition);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignition.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // Ignition always uses absolute thresholds in unipolar mode; no wire,
                    // transducer or unit check is made and no unit conversion is applied to the
                    // thresholds read below.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // The ignition Post2 angle properties are read instead of the injection ones,
                    // but into the same start and end fields.
                    globalProperty = this.GlobalProperties.Find(new CIgnitionPost2StartAngleProperty().Name);

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_fStart = float.Parse(globalProperty.Calculate());

                    globalProperty = this.GlobalProperties.Find(new CIgnitionPost2EndAngleProperty().Name);

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_fEnd = float.Parse(globalProperty.Calculate());

                    // Ignition keys are built from the coil's name plus the Name of a property
                    // class, not from the literal suffixes used in the injector branch.
                    globalProperty = this.GlobalProperties.Find(
                        String.Format("{0} {1}", ignition.Name, new CActiveLevelProperty().Name));

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_bActiveHigh = globalProperty.Calculate().ToLower() == "high";

                    globalProperty = this.GlobalProperties.Find(
                        String.Format("{0} {1}", ignition.Name, new CLowToHighThresholdProperty().Name));

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    // These thresholds are stored exactly as parsed, since the ignition branch
                    // skips the conversion the injector branch applies.
                    m_fLowToHighThreshold = float.Parse(globalProperty.Calculate());

                    globalProperty = this.GlobalProperties.Find(
                        String.Format("{0} {1}", ignition.Name, new CHighToLowThresholdProperty().Name));

                    if (globalProperty == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        ++iErrorNum;

                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrorNum;
                    }

                    m_fHighToLowThreshold = float.Parse(globalProperty.Calculate());
                }

                // The data size is taken from the RAW parent, which Calculate relies on when it
                // writes Data[iCurrentCycle].
                this.SetDataSize(m_raw);
            }
            catch (Exception ex)
            {
                // Exceptions, such as a failed cast or an unparsable number, are counted as one
                // error and cancel processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorNum;

                this.CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorNum;
        }

        /// <summary>
        /// Calculates the start angle of the event for the current cycle.
        /// </summary>
        /// <param name="iCurrentCycle">The iteration of engine events that is currently being calculated.</param>
        /// <param name="testObject">The engine to which this calculation belongs, this is null for vehicle
        /// calculations.</param>
        /// <param name="display">The delegate to use when displaying messages to the user.</param>
        /// <param name="iIndentLevel">The indentlevel to use when informing the user.</param>
        /// <returns>The number of errors encountered during calculation.</returns>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            // Returns 0 on success, or 1 if an exception was caught and processing cancelled.
            int iErrorNum = 0;

            try
            {
                // Use the appropriate [SSC] function according to the input signal's properties.
                float fSSC = 0.0f;

                // Unipolar signals use the two hysteresis thresholds, bipolar signals the four
                // active/inactive thresholds; both pass the percentage flag on, because those
                // thresholds may still be in percent. The ignition path always forces unipolar, so
                // only injection input signals can reach the bipolar branch.
                if (m_bUnipolar)
                {
                    // Uses the fields set in PreCalculate, so Calculate must not run for a test
                    // object whose PreCalculate returned errors.
                    fSSC = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    fSSC = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }

                // One value per cycle is stored in the first column; the row exists because
                // PreCalculate sized Data from RAW.
                this.Data[iCurrentCycle][0] = fSSC;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorNum;

                // A failure in any cycle cancels the whole calculation rather than leaving a
                // default value for that cycle.
                this.CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorNum;
        }

        /// <summary>
        /// Called after calculation to check for calculation errors and to free resources.
        /// </summary>
        /// <param name="testObj">The test object to use during precalculation.</param>
        /// <param name="display">The delegate to use when displaying messages to the user.</param>
        /// <param name="iIndentLevel">The indentlevel to use when informing the user.</param>
        /// <returns>The number of errors during post-calculation.</returns>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorNum = 0;

            try
            {
                // Only the parent references are released; the angle, flag and threshold fields
                // stay until the next PreCalculate overwrites them.
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrorNum;

                this.CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorNum;
        }

        /// <summary>
        /// Takes the file name from the base class, then replaces it for a cylinder input with a
        /// name that also holds the cylinder and coil aliases.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorNum = 0;

            // The out parameter is assigned before the try block so that the catch path can return
            // without the base call having set it.
            strFileName = "";

            try
            {
                // The base result is kept for every other input type and its errors are added to
                // this method's count.
                iErrorNum += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal is checked, so the cylinder naming applies only when
                // that signal is a cylinder.
                if (TestObjectTypes.Cylinder == this.InputSignals[0].Type)
                {
                    CCylinder cylinder = (CCylinder)this.InputSignals[0];
                    CIgnitionCoil ignition = cylinder.IgnitionCoil;

                    strFileName = String.Format("{0}.{1}.{2}.001", this.Alias, cylinder.Alias, ignition.Alias);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch reports the error without cancelling
                // processing.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Systems, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                ++iErrorNum;
            }

            return iErrorNum;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The RAW parent, resolved in PreCalculate for the injector or the ignition coil, and
        /// cleared in PostCalculate.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// The tqca parent, resolved and cleared together with m_raw and passed with it to
        /// CalculateSSC.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Start of the angle window, parsed from the injection or ignition Post2 start property.
        /// </summary>
        private float m_fStart;
        /// <summary>
        /// End of the angle window, parsed from the matching Post2 end property.
        /// </summary>
        private float m_fEnd;
        /// <summary>
        /// Chooses the CalculateSSC overload; it is always true for cylinders and ignition coils.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True only when the active level property reads "high" in any case.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True when injector thresholds are in percent; the ignition branch always sets it false.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// Used with m_fLowToHighThreshold in unipolar mode, in system units or percent for
        /// injectors and exactly as parsed for ignition.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// This field and the three below it are set only for bipolar injectors, converted to
        /// system units unless they are percentages.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;
        
        #endregion
    }
}
