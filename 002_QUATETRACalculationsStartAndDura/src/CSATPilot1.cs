/*
 * Computes one timing value per cycle for an injector, cylinder or ignition coil by handing its
 * settings to CStartAndDuration.CalculateSAT. AddDependencies registers the RAW, tqca and trtime
 * calculations, either on the object itself or on the ignition coil it resolves to. PreCalculate
 * finds those parents and reads the angles, active level, polarity and thresholds from
 * GlobalProperties into fields. Calculate reads those fields and depends on PreCalculate having
 * filled them, then writes the cycle's result into Data. PostCalculate drops the parent
 * references, and SetFile picks the output file name.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Calculations;
using System.Windows.Forms;
using QUATETRA.Configuration;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Parameter calculation in the "Start And Duration" group. Its per-run state lives in the
    /// fields below, which PreCalculate fills and Calculate reads, so one instance handles one test
    /// object per pass.
    /// </summary>
    public class CSATPilot1 : CCalculation
    {
        /// <summary>
        /// Parent calculations found through Parents in PreCalculate and passed unchanged to
        /// CalculateSAT on every cycle. PostCalculate sets them back to null.
        /// </summary>
        private CCalculation m_raw;
        private CCalculation m_tqca;
        private CCalculation m_trtime;
        /// <summary>
        /// Start and end angles parsed from the pilot 1 start and end properties. They come from
        /// the injection properties or the ignition properties, depending on the object type.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// True selects the two-threshold overload in Calculate. PreCalculate sets it from the
        /// "&lt;Name&gt; Polarity" property for injectors, and always sets it to true for ignition
        /// objects.
        /// </summary>
        private bool m_bUnipolar;
        private bool m_bActiveHigh;
        /// <summary>
        /// When true, thresholds are used as parsed and no wire or unit conversion is done.
        /// Ignition objects always set it to false.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// The two transition thresholds, used only on the unipolar path. For injectors they are
        /// converted to system units unless percentage mode is on.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// The four thresholds used only on the bipolar path. Only the injector branch of
        /// PreCalculate assigns them.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        /// <summary>
        /// Sets the fixed metadata: parameter type, group, injection and ignition enabled, and
        /// "TIME" units. An exception is shown in an error message box and not rethrown, so
        /// construction still completes.
        /// </summary>
        public CSATPilot1()
        {
            try
            {
                Name = "SATPilot1";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "TIME";
                // These helpers add the injection and ignition range properties to this
                // calculation.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc." + "\n\n" + ex.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region override functions

        // Get the dependencies
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            // Each AddDependency call returns its own error count, and those counts are added up
            // here. The caller gets the total across all three parents.
            int iErrors = 0;

            try
            {
                // Injector objects depend on their own RAW, tqca and trtime calculations. Any
                // other object is resolved to an ignition coil, and the dependencies are added
                // against that coil.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // The same three names are registered in both branches. Only the object they
                    // are attached to differs, either the injector or the resolved coil.
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CIgnitionCoil ignitionCoil;

                    // Any non-cylinder, non-injector object is cast directly to CIgnitionCoil.
                    // Another type would throw InvalidCastException, which the catch below reports
                    // as an error.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    // A cylinder with no ignition coil ends up here. One error is reported and no
                    // dependencies are added.
                    if (ignitionCoil == null)
                    {
                        // Alias is this calculation's alias, not the test object's. It marks which
                        // calculation reported the missing coil.
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

                        iErrors++;
                        return iErrors;
                    }

                    iErrors += AddDependency(ignitionCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(ignitionCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(ignitionCoil, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception counts as a single error and cancels processing. The error count
                // returned to the caller is therefore at least 1.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Resolves parents and settings before the cycle loop. Each failed lookup shows a message,
        /// adds one error, calls CancelProcessing and returns at once. Because of that, at most one
        /// lookup error is reported, and the fields after the failed step keep their earlier
        /// values.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            // Stays 0 on success. Every early return leaves it at exactly 1.
            int iErrors = 0;

            try
            {
                string strUnitType;
                string strRetrievedUnitType;
                CCalculationProperty p = null;


                // Injector objects read the injection settings keyed by the test object's own
                // name. Cylinders and ignition coils read the ignition settings keyed by the
                // coil's name.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // Get the dependencies
                    m_raw = Parents.Find("RAW", testObj);
                    // Parents.Find matches the dependency name against the test object. A null
                    // result means AddDependencies did not register that parent, or it could not
                    // be resolved.
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_trtime = Parents.Find("trtime", testObj);
                    if (m_trtime == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // A new property object is created only to read its Name, which is then used
                    // as the lookup key in GlobalProperties.
                    p = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    strUnitType = p.Calculate();

                    // The comparison ignores case. For example, "percentage" or "PERCENTAGE" both
                    // match ThresholdMethods.Percentage and turn on percentage mode.
                    m_bUsePercentage = string.Compare(strUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;

                    // Only absolute thresholds need the wiring check. Percentage mode skips it
                    // completely.
                    if (!m_bUsePercentage)
                    {
                        // The wire is looked up by the test object's Name, not by its Alias.
                        CWire w = Configuration.Wiring.Wires.Find(testObj.Name);
                        if (w == null)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }


                        CTransducer tr = w.Transducer;
                        if (tr == null)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        strRetrievedUnitType = (WireTypes.Analog == w.Type) ? "VOLTAGE" : tr.UnitType;
                        if (strRetrievedUnitType != strUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strUnitType, iIndentLevel + 2);
                            display("Received: " + strRetrievedUnitType, iIndentLevel + 2);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                    }

                    p = GlobalProperties.Find(new CInjectionPilot1StartAngleProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // float.Parse throws on text that is not numeric. The outer catch turns that
                    // into one error plus a cancel.
                    m_fStart = float.Parse(p.Calculate());

                    p = GlobalProperties.Find(new CInjectionPilot1EndAngleProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(p.Calculate());


                    // Per-object properties use the key "<Name> <suffix>". For an injector named
                    // Inj1, the key is "Inj1 Active Level".
                    p = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Matching ignores case, and any value other than "high" means active low.
                    m_bActiveHigh = (p.Calculate().ToLower() == "high");

                    p = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // The unit string is read in both modes, but it is used only when the
                    // thresholds are converted to system units below.
                    string strUnits = p.Calculate();

                    p = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Any value other than "unipolar", in any case, selects the bipolar path with
                    // four thresholds.
                    m_bUnipolar = (p.Calculate().ToLower() == "unipolar");

                    // Only the threshold set that matches the polarity is looked up. The
                    // properties for the other set do not have to exist.
                    if (m_bUnipolar)
                    {
                        p = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fLowToHighThreshold = float.Parse(p.Calculate());

                        p = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fHighToLowThreshold = float.Parse(p.Calculate());

                        // Thresholds are entered in user units and converted to system units so
                        // they match the signal data. In percentage mode they are left as entered.
                        if (!m_bUsePercentage)
                        {
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnits);
                        }
                    }
                    else
                    {
                        // The bipolar path reads four thresholds in this order: active start,
                        // active detection, inactive detection, inactive threshold. Calculate
                        // passes them to CalculateSAT in the same order.
                        p = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveStartThreshold = float.Parse(p.Calculate());

                        p = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveDetectionThreshold = float.Parse(p.Calculate());

                        p = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(p.Calculate());

                        p = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
                        if (p == null)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveThreshold = float.Parse(p.Calculate());

                        // The same conversion as on the unipolar path, applied to all four bipolar
                        // thresholds.
                        if (!m_bUsePercentage)
                        {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strUnits);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strUnits);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strUnits);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strUnits);
                        }
                    }
                }
                else
                {
                    // The coil is resolved the same way as in AddDependencies. A cylinder gives
                    // its IgnitionCoil, and any other type is cast directly.
                    CIgnitionCoil ignitionCoil;

                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    // Here the error is only counted and returned. CancelProcessing is not called
                    // in this branch.
                    if (ignitionCoil == null)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);

                        iErrors++;
                        return iErrors;
                    }

                    // Get the dependencies
                    m_raw = Parents.Find("RAW", ignitionCoil);
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "RAW.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", ignitionCoil);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "tqca.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_trtime = Parents.Find("trtime", ignitionCoil);
                    if (m_trtime == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "trtime.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition objects always take the unipolar, absolute-threshold path. No
                    // unit-type check or unit conversion is done, so the thresholds are used
                    // exactly as parsed.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // Start and end come from the ignition pilot 1 properties instead of the
                    // injection ones.
                    p = GlobalProperties.Find(new CIgnitionPilot1StartAngleProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fStart = float.Parse(p.Calculate());

                    p = GlobalProperties.Find(new CIgnitionPilot1EndAngleProperty().Name);
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(p.Calculate());

                    // Ignition keys join the coil's Name with a shared property Name, separated by
                    // a space. They are looked up on the coil, even when the test object is a
                    // cylinder.
                    p = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CActiveLevelProperty().Name));
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_bActiveHigh = (p.Calculate().ToLower() == "high");

                    p = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CLowToHighThresholdProperty().Name));
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fLowToHighThreshold = float.Parse(p.Calculate());

                    p = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CHighToLowThresholdProperty().Name));
                    if (p == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fHighToLowThreshold = float.Parse(p.Calculate());
                }

                // Make sure that my data is the right size
                SetDataSize(m_raw);
            }
            catch (System.Exception ex)
            {
                // Exceptions from the casts, from float.Parse or from property evaluation all end
                // up here. Each counts as one error and cancels processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        
        /// <summary>
        /// Runs once per cycle and depends on the fields set by PreCalculate. It produces a single
        /// value for the cycle from the parent calculations and the threshold settings.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Starts at 0, but both branches overwrite it before it is stored.
                float fSAT = 0.0f;

                // The two CalculateSAT overloads take different threshold sets. The unipolar path
                // uses the two transition thresholds. The bipolar path uses the four active and
                // inactive thresholds. Both take the active level and the percentage flag. Ignition
                // objects always take the unipolar path, because PreCalculate forces m_bUnipolar
                // to true for them.
                if (m_bUnipolar)
                {
                    // The unipolar overload takes the high-to-low threshold before the low-to-high
                    // one. Keep that argument order if either threshold changes.
                    fSAT = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    fSAT = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }

                // Stores the result in column 0 of this cycle's row. The row count was sized from
                // m_raw in PreCalculate.
                Data[iCurrentCycle][0] = fSAT;
            }
            catch (System.Exception ex)
            {
                // One failing cycle adds one error and cancels processing, so later cycles depend
                // on how the caller handles the cancel.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }
        
        /* 
         * Clean up your references in this function
         */
        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            // Releases only the parent references. The flags, angles and thresholds stay until the
            // next PreCalculate overwrites them.
            int iErrors = 0;

            try
            {
                m_raw = null;
                m_tqca = null;
                m_trtime = null;
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }
               
        /// <summary>
        /// Starts from the base class file name. When the first input is a cylinder, it replaces
        /// that name with one built from the aliases.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            // The out parameter is set before the try block, so it has a value even if the base
            // call throws.
            strFileName = "";

            try
            {
                // Assume that there is only one parent.
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal is checked. Other object types keep the name
                // returned by the base call.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder cyl = (CCylinder)InputSignals[0];
                    CIgnitionCoil ignitionCoil = cyl.IgnitionCoil;
                                        
                    // The name is built from the aliases and a fixed ".001" suffix. For example,
                    // aliases A, C1 and IC1 give "A.C1.IC1.001".
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, ignitionCoil.Alias);
                }
            }
            catch (System.Exception ex)
            {
                // This catch reports the exception at the caller's indent level and counts one
                // error. It does not call CancelProcessing.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        #endregion
    }
}
