/*
 * Computes, once per cycle, a crank-angle value for the second pilot pulse by handing the RAW
 * signal and the tqca angle calculations to CStartAndDuration.CalculateSAC, together with an angle
 * window and switching thresholds. The engine is expected to call AddDependencies first, which
 * declares RAW and tqca as parents, then PreCalculate, which finds those parents and loads every
 * setting into private fields. Calculate then reads those fields each cycle and stores one value
 * per cycle. PostCalculate drops the parent references afterwards. Injectors use their own signals
 * and injection settings, while cylinders and coils use the coil's signals and per-coil ignition
 * settings.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Units;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using QUATETRA.Configuration;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Per cycle, this finds the crank angle where the second pilot pulse starts. It reads RAW for
    /// the signal and tqca for the angle, within the configured start and end angle window. It
    /// works on an injector object through the injection settings, and on a cylinder or ignition coil
    /// through the coil's ignition settings.
    /// </summary>
    public class CSACPilot2 : CCalculation
    {
        #region Private Data
      
        /// <summary>
        /// Parent calculation that supplies the signal. PreCalculate sets it and PostCalculate
        /// clears it, and SetDataSize uses it to size this calculation's output.
        /// </summary>
        private CCalculation    m_raw;
        /// <summary>
        /// Parent calculation that supplies the angle for each sample. It follows the same lifetime
        /// as m_raw.
        /// </summary>
        private CCalculation    m_tqca;
        /// <summary>
        /// Start of the search window, parsed from the pilot 2 start angle property. It is passed
        /// unchanged to CalculateSAC.
        /// </summary>
        private float           m_fStart = 0.0f;
        /// <summary>
        /// End of the search window, parsed from the pilot 2 end angle property.
        /// </summary>
        private float           m_fEnd = 0.0f;       
        /// <summary>
        /// Chooses which CalculateSAC overload runs and which threshold fields hold meaningful
        /// values. The coil path always forces it to true.
        /// </summary>
        private bool            m_bUnipolar;
        /// <summary>
        /// True only when the active level property text, lowercased, equals "high". Any other
        /// text, such as "low", makes the pulse active low.
        /// </summary>
        private bool            m_bActiveHigh;
        /// <summary>
        /// When true, the thresholds keep the values the user entered and skip unit conversion. The
        /// coil path always sets it to false.
        /// </summary>
        private bool            m_bUsePercentage;
        /// <summary>
        /// Unipolar threshold, read only when m_bUnipolar is true. It is converted to system units
        /// unless percentages are in use.
        /// </summary>
        private float           m_fHighToLowThreshold;
        /// <summary>
        /// Second unipolar threshold. In the unipolar call it is passed after
        /// m_fHighToLowThreshold.
        /// </summary>
        private float           m_fLowToHighThreshold;
        /// <summary>
        /// The four bipolar thresholds below are filled only on the injector path when the polarity
        /// is not unipolar. They are passed to CalculateSAC in the order they are declared.
        /// </summary>
        private float           m_fActiveStartThreshold;
        private float           m_fActiveDetectionThreshold;
        private float           m_fInactiveDetectionThreshold;
        private float           m_fInactiveThreshold;

        #endregion


        #region Constructors

        /// <summary>
        /// Sets up the calculation's identity and settings: an angle-valued parameter in the Start
        /// And Duration group, enabled for both injection and ignition objects.
        /// </summary>
        public CSACPilot2()
        {
            // A failure here is shown in a message box rather than rethrown, so the object is
            // still constructed, possibly with its settings only partly set.
            try
            {                
                Name = "SACPilot2";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";

                // Registers the shared range properties for both object kinds, which matches the
                // two Enable flags set just above.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (System.Exception e)
            {                
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(),
                                "Exception Caught!",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        #endregion
        #region QUATETRA.Engine.CCalculation Overrides

        /// <summary>
        /// Dependencies must match the objects PreCalculate searches. An injector depends on its own
        /// RAW and tqca. A cylinder or coil depends on the coil's RAW and tqca.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            // Each failed dependency adds to this count, and the caller receives the total.
            int iErrors = 0;
            try
            {
                // An injector is its own signal source, so its RAW and tqca are registered against
                // the injector itself.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // Errors from both AddDependency calls are summed, so a missing RAW does not
                    // stop the attempt to add tqca.
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);                    
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CIgnitionCoil coil = null;
                    // Any object that is neither an injector nor a cylinder is cast straight to a coil.
                    // Any other type throws here and is reported by the catch.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        CCylinder cyl = (CCylinder)testObj;
                        coil = cyl.IgnitionCoil;
                    }
                    else
                    {
                        coil = (CIgnitionCoil)testObj;
                    }
                    // A cylinder with no coil is reported and counted, but it returns without
                    // calling CancelProcessing, unlike the exception path.
                    if (coil == null)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name +
                                        " is unavailable.", iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }
                    // The dependencies are attached to the coil, not to the cylinder, so that
                    // PreCalculate's Parents.Find on the coil can locate them.
                    iErrors += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (System.Exception e)
            {
                // Any exception counts as one error and cancels processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Resolves the parents and loads every setting into fields before Calculate runs. Each
        /// missing item is reported, counted as one error, and followed by a cancel and an
        /// immediate return, so later fields keep whatever values they held before.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                CCalculationProperty tmpProp = null;
                String unitType;
                String wireUnitType;

                if (testObj.Type == TestObjectTypes.Injector)
                {
                    // The name and object passed here must match what AddDependencies registered,
                    // or Find returns null.
                    m_raw = Parents.Find("RAW", testObj);
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + (testObj as CTestObject).Alias + "RAW.",
                                                iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + (testObj as CTestObject).Alias + "tqca.",
                                                iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // The property object is created only so its Name can be used as the lookup
                    // key in GlobalProperties.
                    CInjectionThresholdUnitTypeProperty thresholdTpProp = new CInjectionThresholdUnitTypeProperty();
                    tmpProp = GlobalProperties.Find(thresholdTpProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    unitType = tmpProp.Calculate();
                    // The comparison ignores case, so "percentage" or "PERCENTAGE" both turn
                    // percentage mode on. Any other unit type means absolute thresholds, and the
                    // wire unit check below then applies.
                    m_bUsePercentage = (string.Compare(unitType, ThresholdMethods.Percentage.ToString(), true) == 0) ? true : false;
                    if (m_bUsePercentage == false)
                    {
                        // check wire UnitTypes
                        CWireCollection wires = Configuration.Wiring.Wires;
                        // The wire is looked up by the test object's name.
                        CWire wire = wires.Find(testObj.Name);
                        if (wire == null)
                        {
                            display("*** ERROR *** Unable to find wire.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // The transducer must exist even for an analog wire, because this null
                        // check runs before the wire type is examined.
                        CTransducer transducer = wire.Transducer;
                        if (transducer == null)
                        {
                            display("*** ERROR *** Unable to find transducer.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // An analog wire always counts as VOLTAGE, and any other wire type uses
                        // the transducer's unit type. The != test that follows is case-sensitive,
                        // so a unit type of "voltage" on an analog wire fails the check.
                        wireUnitType = (WireTypes.Analog == wire.Type) ? "VOLTAGE" : transducer.UnitType;
                        if (wireUnitType != unitType)
                        {
                            // report error
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + unitType, iIndentLevel + 2);
                            display("Received: " + wireUnitType, iIndentLevel + 2);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                    }

                    // Get start
                    CInjectionPilot2StartAngleProperty startProp = new CInjectionPilot2StartAngleProperty();
                    tmpProp = GlobalProperties.Find(startProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find start property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // float.Parse follows the current culture, and text that is not numeric
                    // throws. The exception reaches the outer catch, which counts it and cancels.
                    m_fStart = float.Parse(tmpProp.Calculate());

                    CInjectionPilot2EndAngleProperty endProp = new CInjectionPilot2EndAngleProperty();
                    tmpProp = GlobalProperties.Find(endProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find end property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(tmpProp.Calculate());

                    // Per-object properties are keyed as "<object name> <setting>". For example,
                    // an object named INJ1 looks up "INJ1 Active Level".
                    tmpProp = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find active level property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_bActiveHigh = tmpProp.Calculate().ToLower() == "high";

                    CInjectionThresholdUnitsProperty thresholdProp = new CInjectionThresholdUnitsProperty();
                    tmpProp = GlobalProperties.Find(thresholdProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit property",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    
                    // The units are read in every case, but they are used only to convert
                    // thresholds when percentage mode is off.
                    String thresholdUnits = tmpProp.Calculate();
                   
                    tmpProp = GlobalProperties.Find(String.Format("{0} Polarity", testObj.Name));
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Any polarity text other than "unipolar", in any case, selects the
                    // four-threshold bipolar path.
                    m_bUnipolar = tmpProp.Calculate().ToLower() == "unipolar";

                    if (m_bUnipolar)
                    {
                        // The unipolar path needs only the two transition thresholds.
                        tmpProp = GlobalProperties.Find(String.Format("{0} Low To High Threshold", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fLowToHighThreshold = float.Parse(tmpProp.Calculate());

                        tmpProp = GlobalProperties.Find(String.Format("{0} High To Low Threshold", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fHighToLowThreshold = float.Parse(tmpProp.Calculate());

                        // In percentage mode the values stay as entered. Otherwise each value is
                        // converted from the user's threshold units to system units and narrowed
                        // to float.
                        if (m_bUsePercentage == false)
                        {
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, thresholdUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, thresholdUnits);
                        }
                    }
                    else
                    {
                        // The bipolar path reads four separate thresholds, and each must exist.
                        tmpProp = GlobalProperties.Find(String.Format("{0} Active Start", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveStartThreshold = float.Parse(tmpProp.Calculate());

                        tmpProp = GlobalProperties.Find(String.Format("{0} Active Detection", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fActiveDetectionThreshold = float.Parse(tmpProp.Calculate());

                        tmpProp = GlobalProperties.Find(String.Format("{0} Inactive Detection", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(tmpProp.Calculate());

                        tmpProp = GlobalProperties.Find(String.Format("{0} Inactive Threshold", testObj.Name));
                        if (tmpProp == null)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.",
                                        iIndentLevel + 1);
                            iErrors++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                        m_fInactiveThreshold = float.Parse(tmpProp.Calculate());

                        if (m_bUsePercentage == false)
                        {
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, thresholdUnits);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, thresholdUnits);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, thresholdUnits);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, thresholdUnits);
                        }
                    }
                }
                else 
                {
                    // Resolves the coil the same way AddDependencies does, so that the parents
                    // searched here are the ones registered there.
                    CIgnitionCoil coil = null;
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        CCylinder cyl = (CCylinder)testObj;
                        coil = cyl.IgnitionCoil;
                    }
                    else
                    {
                        coil = (CIgnitionCoil)testObj;
                    }
                    // As in AddDependencies, a missing coil returns without calling
                    // CancelProcessing.
                    if (coil == null)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name +
                                        " is unavailable.", iIndentLevel + 1);
                        iErrors++;
                        return iErrors;
                    }


                    m_raw = Parents.Find("RAW", coil);
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.",
                                                iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", coil);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.",
                                                iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition signals always use absolute, unipolar thresholds. As a result,
                    // Calculate takes the two-threshold overload for every cylinder or coil.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // Get start
                    CIgnitionPilot2StartAngleProperty startProp = new CIgnitionPilot2StartAngleProperty();
                    tmpProp = GlobalProperties.Find(startProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find start property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fStart = float.Parse(tmpProp.Calculate());

                    CIgnitionPilot2EndAngleProperty endProp = new CIgnitionPilot2EndAngleProperty();
                    tmpProp = GlobalProperties.Find(endProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find end property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(tmpProp.Calculate());

                    // Coil settings are keyed as the coil name, a space, and the property's Name.
                    // They are not keyed by the test object's name, so a cylinder reads its coil's
                    // settings.
                    CActiveLevelProperty activeLevelProp = new CActiveLevelProperty();
                    tmpProp = GlobalProperties.Find(
                        coil.Name + " " + activeLevelProp.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find active level property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_bActiveHigh = tmpProp.Calculate().ToLower() == "high";

                    CLowToHighThresholdProperty lowToHigh = new CLowToHighThresholdProperty();
                    tmpProp = GlobalProperties.Find(
                        coil.Name + " " + lowToHigh.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // On this path the thresholds are parsed but never passed through
                    // Units.ConvertUserToSystem.
                    m_fLowToHighThreshold = float.Parse(tmpProp.Calculate());

                    CHighToLowThresholdProperty highToLow = new CHighToLowThresholdProperty();
                    tmpProp = GlobalProperties.Find(
                        coil.Name + " " + highToLow.Name);
                    if (tmpProp == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.",
                                    iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fHighToLowThreshold = float.Parse(tmpProp.Calculate());
                }

                // Runs only after every lookup on the chosen path has succeeded. It sizes this
                // calculation's Data to match RAW so that each cycle index used in Calculate has a
                // row.
                SetDataSize(m_raw);
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Runs once per cycle and depends entirely on the fields set by PreCalculate. Calling it
        /// without a successful PreCalculate leaves m_raw and m_tqca null, and the resulting
        /// exception is caught and counted.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                float fSAC = 0.0f;

                // The unipolar overload takes the high-to-low threshold before the low-to-high
                // threshold. Swapping their order would exchange the two transitions.
                if (m_bUnipolar)
                {
                    fSAC = CStartAndDuration.CalculateSAC(
                        iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage,
                        m_fHighToLowThreshold,
                        m_fLowToHighThreshold);
                }
                else
                {
                    // The bipolar overload receives the four thresholds in the order start,
                    // detection, inactive detection, inactive.
                    fSAC = CStartAndDuration.CalculateSAC(
                        iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage,
                        m_fActiveStartThreshold,
                        m_fActiveDetectionThreshold,
                        m_fInactiveDetectionThreshold,
                        m_fInactiveThreshold);
                }

                // One value is stored per cycle, in column 0 of the row for iCurrentCycle.
                Data[iCurrentCycle][0] = fSAC;

            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Releases the parent references, so the next run has to go through PreCalculate again
        /// before calling Calculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (System.Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                iErrors++;

                CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// The base name is kept for injector and coil inputs. Cylinder inputs are renamed so each
        /// file carries both the cylinder and coil aliases.
        /// </summary>
        protected override int SetFile(out String strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            // strFileName is assigned before the try block because an out parameter must be set
            // even when an exception occurs.
            int iErrors = 0;

            strFileName = "";
            try
            {
                // The base class supplies the default file name, and only a cylinder input
                // replaces it.
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Only the first input signal decides the naming, and any other inputs are not
                // examined.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    // A cylinder whose IgnitionCoil is null makes the coil.Alias access throw, and
                    // the catch below handles that failure.
                    CCylinder cyl = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cyl.IgnitionCoil;

                    // set file name "alias.cylAlias.coilAlias.001"
                    strFileName = Alias + "." +
                                  cyl.Alias + "." +
                                  coil.Alias + ".001";
                }
            }
            catch (System.Exception e)
            {
                // Unlike the other overrides, this catch counts the error but does not cancel
                // processing, and it reports at the same indent level rather than one deeper.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString() +
                        "\n", iIndentLevel);
                iErrors++;
            }
            return iErrors;
        }
        #endregion
    }
}
