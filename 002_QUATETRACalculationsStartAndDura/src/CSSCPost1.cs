/*
 * Computes one angle-unit value per cycle for an injector or an ignition coil. It does this by
 * passing the coil's or injector's RAW and tqca calculations, a start/end window and a set of
 * thresholds to CStartAndDuration.CalculateSSC. AddDependencies declares the RAW and tqca parents,
 * registering them on the injector itself or on the coil (a cylinder's coil when a cylinder is
 * given). PreCalculate finds those parents and copies the global settings into the m_ fields.
 * Calculate reads those fields on every cycle, so PreCalculate must succeed first for the same
 * test object. PostCalculate then drops the parent references, and SetFile names the output file,
 * adding the cylinder and coil aliases for cylinder inputs.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.Units;
using System.Windows.Forms;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration {
    /// <summary>
    /// Post 1 start of start to end threshold value
    /// </summary>
    public class CSSCPost1 : CCalculation {

        #region Calculation Variables

        //properties
        CCalculation m_raw;
        /// <summary>
        /// Second parent calculation, passed with m_raw to every CalculateSSC call; set in
        /// PreCalculate and cleared in PostCalculate.
        /// </summary>
        CCalculation m_tqca;
        /// <summary>
        /// Start and end of the window, parsed from the Post1 start and end angle properties of the
        /// injection or ignition set.
        /// </summary>
        float m_fStart;
        float m_fEnd;
        /// <summary>
        /// Picks the CalculateSSC overload: true uses the two-threshold pair, false uses the
        /// four-threshold set. Ignition always forces it to true.
        /// </summary>
        bool m_bUnipolar;
        bool m_bActiveHigh;
        /// <summary>
        /// When true, thresholds are used exactly as entered: no unit conversion and no wire or
        /// transducer unit check. Ignition always forces it to false.
        /// </summary>
        bool m_bUsePercentage;

        //thresholds
        float m_fHighToLowThreshold;
        /// <summary>
        /// Two-threshold pair, read whenever m_bUnipolar is true, for injectors and coils alike.
        /// </summary>
        float m_fLowToHighThreshold;
        /// <summary>
        /// Four-threshold set, read only for bipolar injectors. Only the group that matches
        /// m_bUnipolar is refreshed by PreCalculate.
        /// </summary>
        float m_fActiveStartThreshold;
        float m_fActiveDetectionThreshold;
        float m_fInactiveDetectionThreshold;
        float m_fInactiveThreshold;

        #endregion Calculation Variables


        /// <summary>
        /// A constructor cannot return an error count, so any failure is shown in a message box
        /// instead of being reported through a MessageDisplayer2.
        /// </summary>
        public CSSCPost1() {
            try {
                this.Name = "SSCPost1";
                // Declares a parameter calculation in the "Start And Duration" group. Both
                // injection and ignition are enabled, which is why both range property sets are
                // added below.
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                this.Settings.EnableInjection = true;
                this.Settings.EnableIgnition = true;
                this.Settings.UnitType = "ANGLE";

                // Adds the range properties for both injection and ignition to this calculation,
                // matching the two Enable flags set above.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            } catch (Exception e) {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Adds dependency
        /// </summary>
        /// <param name="testObj">test object to get dependencies for</param>
        /// <param name="calcList">list of calculations</param>
        /// <param name="calculations">calculation manager object</param>
        /// <param name="globalProperties">global properties collection</param>
        /// <param name="display">used to display messages</param>
        /// <param name="iIndentLevel">message indent level</param>
        /// <returns>number of errors</returns>
        public override int AddDependencies(CTestObject testObj,
                                            CCalculationCollection calcList,
                                            CCalculations calculations,
                                            CCalculationPropertyCollection globalProperties,
                                            MessageDisplayer2 display,
                                            int iIndentLevel) {
            // Returns 0 when both parents were added. Otherwise it returns the sum of the counts
            // from AddDependency, or one for a missing coil or a caught exception.
            int iErrors = 0;

            try {
                // Injectors own their RAW and tqca parents directly; every other object type is
                // routed through its ignition coil.
                if (testObj.Type == TestObjectTypes.Injector) {
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                } else {

                    CIgnitionCoil Coil;
                    if (testObj.Type == TestObjectTypes.Cylinder) {
                        // A cylinder contributes its attached coil. A cylinder with no coil gives
                        // null and is reported just below.
                        Coil = ((CCylinder)testObj).IgnitionCoil;
                    } else {
                        // Any object that is neither an injector nor a cylinder is cast straight
                        // to a coil; a failed cast is handled by the catch below.
                        Coil = (CIgnitionCoil)testObj;
                    }

                    // Counts one error and returns at once. Unlike the other error paths in this
                    // method, it does not call CancelProcessing.
                    if (Coil == null) {
                        display.Invoke("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.",
                            iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }

                    // Dependencies are registered on the coil, not on the cylinder, so
                    // PreCalculate must look them up with the coil as well.
                    iErrors += AddDependency(Coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(Coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }

            } catch (Exception e) {
                // Any exception adds a single error and cancels processing, whatever step raised
                // it.
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(e.ToString(), iIndentLevel + 2);
                iErrors++;
                this.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Do unit processing
        /// </summary>
        /// <param name="testObj">test object to process for</param>
        /// <param name="display">used to display messages</param>
        /// <param name="iIndentLevel">message indent level</param>
        /// <returns>number of errors</returns>
        protected override int PreCalculate(CTestObject testObj,
                                            MessageDisplayer2 display,
                                            int iIndentLevel) {
            // Every failure path counts one error and returns immediately, so the result is only
            // ever 0 or 1.
            int iErrors = 0;
            string strInputUnitType;
            string strGlobalUnitType;
            string strUserUnitType;
            CCalculationProperty globalProp = null;

            try {
                // The injector branch reads a richer set of settings: percentage or absolute
                // units, polarity, and either two or four thresholds. The ignition branch fixes
                // several of these.
                if (testObj.Type == TestObjectTypes.Injector) {

                    #region Injector

                    // Find Raw for appropriate test object
                    m_raw = Parents.Find("RAW", testObj);
                    // The parent is searched for by name together with the same test object that
                    // AddDependencies used; null means that dependency was not set up.
                    if (m_raw == null) {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Find tqca for appropriate test object
                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null) {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Get Threshold unit type
                    globalProp = GlobalProperties.Find((new CInjectionThresholdUnitTypeProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // The setting is compared case-insensitively with the enum name, so
                    // "percentage" and "PERCENTAGE" both turn on percentage mode.
                    strGlobalUnitType = globalProp.Calculate();
                    m_bUsePercentage = String.Compare(strGlobalUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;

                    // In absolute mode the input signal's unit must equal the configured threshold
                    // unit before any threshold is trusted.
                    if (!m_bUsePercentage) {
                        // The wire is located by the test object's Name, not by its Alias.
                        CWire wire = this.Configuration.Wiring.Wires.Find(testObj.Name);
                        if (wire == null) {
                            display.Invoke("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // The transducer must exist even for an analog wire, although its unit
                        // type is then ignored.
                        CTransducer transducer = wire.Transducer;
                        if (transducer == null) {
                            display.Invoke("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // An analog wire always counts as "VOLTAGE"; any other wire type takes the
                        // transducer's unit type. For example, an analog wire with a global unit
                        // type of "VOLTAGE" passes.
                        strInputUnitType = wire.Type == WireTypes.Analog ? "VOLTAGE" : transducer.UnitType;
                        // This check is exact and case-sensitive, unlike the percentage check
                        // above. "voltage" against "VOLTAGE" would therefore be rejected here.
                        if (strInputUnitType != strGlobalUnitType) {
                            display.Invoke("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display.Invoke("Expected: " + strGlobalUnitType, iIndentLevel + 2);
                            display.Invoke("Received: " + strInputUnitType, iIndentLevel + 2);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                    }

                    // Get start
                    globalProp = GlobalProperties.Find((new CInjectionPost1StartAngleProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // float.Parse uses the current culture, and a value that will not parse
                    // throws, which the catch below turns into one error.
                    m_fStart = float.Parse(globalProp.Calculate());

                    // Get end
                    globalProp = GlobalProperties.Find((new CInjectionPost1EndAngleProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fEnd = float.Parse(globalProp.Calculate());

                    // Get Active Level
                    globalProp = GlobalProperties.Find(testObj.Name + " Active Level");
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Only "high", in any case, sets active-high; every other value, including an
                    // empty one, means active-low.
                    m_bActiveHigh = globalProp.Calculate().ToLower() == "high";

                    // Get units
                    globalProp = GlobalProperties.Find((new CInjectionThresholdUnitsProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // The user unit name is read even in percentage mode, but it is used only to
                    // convert thresholds when m_bUsePercentage is false.
                    strUserUnitType = globalProp.Calculate();

                    // Get Polarity
                    globalProp = GlobalProperties.Find(testObj.Name + " Polarity");
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Only "unipolar", in any case, selects the two-threshold path; any other
                    // polarity value selects the four-threshold path.
                    m_bUnipolar = globalProp.Calculate().ToLower() == "unipolar";

                    if (m_bUnipolar) {
                        // Get Low To High
                        globalProp = GlobalProperties.Find(testObj.Name + " Low To High Threshold");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // Both thresholds are parsed first and converted together afterwards, so
                        // an error on the second leaves the first still in user units. Processing
                        // is cancelled in that case anyway.
                        m_fLowToHighThreshold = float.Parse(globalProp.Calculate());

                        // Get High To Low Threshold
                        globalProp = GlobalProperties.Find(testObj.Name + " High To Low Threshold");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fHighToLowThreshold = float.Parse(globalProp.Calculate());
                        // Thresholds are converted from the user's units to system units only in
                        // absolute mode. Percentage values are kept as entered.
                        if (!m_bUsePercentage) {
                            // Each conversion goes through double and is cast back to float, so
                            // the stored value has float precision.
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem((double)m_fLowToHighThreshold, strUserUnitType);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem((double)m_fHighToLowThreshold, strUserUnitType);
                        }

                    } else {

                        // Get Active Start
                        globalProp = GlobalProperties.Find(testObj.Name + " Active Start");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fActiveStartThreshold = float.Parse(globalProp.Calculate());

                        // Get Active Detection
                        globalProp = GlobalProperties.Find(testObj.Name + " Active Detection");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fActiveDetectionThreshold = float.Parse(globalProp.Calculate());

                        // Get Inactive Detection
                        globalProp = GlobalProperties.Find(testObj.Name + " Inactive Detection");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fInactiveDetectionThreshold = float.Parse(globalProp.Calculate());

                        // Get Inactive Threshold
                        globalProp = GlobalProperties.Find(testObj.Name + " Inactive Threshold");
                        if (globalProp == null) {
                            display.Invoke("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            iErrors++;
                            this.CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fInactiveThreshold = float.Parse(globalProp.Calculate());

                        // The four bipolar thresholds get the same user-to-system conversion, and
                        // only in absolute mode.
                        if (!m_bUsePercentage) {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem((double)m_fActiveStartThreshold, strUserUnitType);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem((double)m_fActiveDetectionThreshold, strUserUnitType);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem((double)m_fInactiveDetectionThreshold, strUserUnitType);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem((double)m_fInactiveThreshold, strUserUnitType);
                        }
                    }
                    #endregion
                } else {

                    #region ignition

                    // The coil is resolved the same way as in AddDependencies, so the parents
                    // registered there can be found here.
                    CIgnitionCoil Coil;
                    if (testObj.Type == TestObjectTypes.Cylinder) {
                        Coil = ((CCylinder)testObj).IgnitionCoil;
                    } else {
                        Coil = (CIgnitionCoil)testObj;
                    }

                    // A missing coil returns one error without calling CancelProcessing, matching
                    // the same check in AddDependencies.
                    if (Coil == null) {
                        display.Invoke("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.",
                            iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }

                    // Find Raw for appropriate test object
                    m_raw = Parents.Find("RAW", Coil);
                    if (m_raw == null) {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + Coil.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Find tqca for appropriate test object
                    m_tqca = Parents.Find("tqca", Coil);
                    if (m_tqca == null) {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + Coil.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition is fixed to absolute, two-threshold mode, so Calculate always takes
                    // its first CalculateSSC branch for coils and no unit check is made.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // Get Start
                    globalProp = GlobalProperties.Find((new CIgnitionPost1StartAngleProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fStart = float.Parse(globalProp.Calculate());

                    // Get End
                    globalProp = GlobalProperties.Find((new CIgnitionPost1EndAngleProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fEnd = float.Parse(globalProp.Calculate());

                    // Get Active Level
                    globalProp = GlobalProperties.Find(Coil.Name + " " + (new CActiveLevelProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_bActiveHigh = globalProp.Calculate().ToLower() == "high";

                    // Get Low To High
                    globalProp = GlobalProperties.Find(Coil.Name + " " + (new CLowToHighThresholdProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition thresholds are stored as parsed, with no ConvertUserToSystem step,
                    // even though m_bUsePercentage is false.
                    m_fLowToHighThreshold = float.Parse(globalProp.Calculate());

                    // Get High To Low Threshold
                    globalProp = GlobalProperties.Find(Coil.Name + " " + (new CHighToLowThresholdProperty()).Name);
                    if (globalProp == null) {
                        display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fHighToLowThreshold = float.Parse(globalProp.Calculate());
                    #endregion
                }

                // Reached only when every lookup and parse has succeeded. It sets this
                // calculation's data from the RAW parent that Calculate reads alongside it.
                this.SetDataSize(m_raw);

            } catch (Exception e) {
                // Parse failures, invalid casts and other exceptions all end here as a single
                // error, followed by cancellation.
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(e.ToString(), iIndentLevel + 2);
                iErrors++;
                this.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Calculate
        /// </summary>
        /// <param name="iCurrentCycle">current cycle number</param>
        /// <param name="testObject">test object to process for</param>
        /// <param name="display">used to display messages</param>
        /// <param name="iIndentLevel">message indent level</param>
        /// <returns>number of errors</returns>
        protected override int Calculate(int iCurrentCycle,
                                         CTestObject testObject,
                                         MessageDisplayer2 display,
                                         int iIndentLevel) {
            // Runs once per cycle, using only the fields that PreCalculate filled in; it reads no
            // properties itself.
            int iErrors = 0;

            try {
                // The result starts at 0, but that value is never stored if CalculateSSC throws,
                // because the write below is skipped.
                float fResult = 0.00f;

                // The two-threshold overload receives the high-to-low threshold before the
                // low-to-high one, in that argument order.
                if (m_bUnipolar) {
                    // Injector STA Post 1
                    fResult = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                } else {
                    // The four-threshold overload receives active start, active detection,
                    // inactive detection and inactive threshold, in that order.
                    fResult = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }
                // One value per cycle is written to column 0 of that cycle's row in Data.
                Data[iCurrentCycle][0] = fResult;

            } catch (Exception e) {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(e.ToString(), iIndentLevel + 2);
                iErrors++;
                this.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Post-Calculate
        /// </summary>
        /// <param name="testObj">test object to process for</param>
        /// <param name="display">used to display messages</param>
        /// <param name="iIndentLevel">message indent level</param>
        /// <returns>number of errors</returns>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel) {
            int iErrors = 0;
            try {
                // Releasing the parents means a later Calculate cannot reuse them; the next test
                // object gets fresh ones from PreCalculate.
                m_raw = null;
                m_tqca = null;

            } catch (Exception e) {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(e.ToString(), iIndentLevel + 2);
                iErrors++;
                this.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Set CAS data file settings
        /// </summary>
        /// <param name="strFileName">output - suggested file name with path</param>
        /// <param name="file">file object to set</param>
        /// <param name="display">used to display messages</param>
        /// <param name="iIndentLevel">message indent level</param>
        /// <returns>number of errors</returns>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel) {
            // Returns the base class's error count, plus one if an exception is caught here.
            int iErrors = 0;
            // The out parameter must be assigned before the try, so strFileName keeps a value even
            // if the base call throws.
            strFileName = "";

            try {
                // The base class supplies the default file name, which is replaced below only for
                // cylinder input.
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal is checked, and only a cylinder changes the name.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type) {
                    CCylinder cyl = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cyl.IgnitionCoil;
                    // Joins this alias, the cylinder alias and the coil alias, then ".001". For
                    // aliases "A", "C1" and "K1" the name is "A.C1.K1.001". A cylinder without a
                    // coil throws here and is caught below.
                    strFileName = String.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias);
                }
            } catch (Exception e) {
                // Unlike the other catch blocks, this one reports at the caller's indent level and
                // does not cancel processing.
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() + "\n",
                               iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

    }
}
