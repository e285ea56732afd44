/*
 * Computes one angle value per cycle for the Post 1 window of an injector, cylinder or ignition
 * coil, using the RAW and tqca parent calculations and the configured thresholds, and passes them
 * to CStartAndDuration.CalculateSEC. AddDependencies registers the two parents: injectors use
 * their own, and cylinders and coils use the ignition coil's. PreCalculate finds those parents in
 * Parents and reads the window angles, active level, polarity and thresholds from global
 * properties into the private fields. Calculate reads only those fields, so PreCalculate must
 * succeed for the current test object before Calculate runs. PostCalculate releases the parent
 * references, and SetFile adds the cylinder and coil aliases to the file name when the input is a
 * cylinder.
 */
using QUATETRA.Units;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Wiring;
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// This calculation is used to determine the start angle of a selected signal within the Post 1 angle range.
    /// </summary>
    public class CSECPost1 : CCalculation
    {
        #region Private Fields

        /// <summary>
        /// Parent RAW calculation found in PreCalculate, either for the injector itself or for the
        /// resolved ignition coil. It also sets the data size of this calculation, and
        /// PostCalculate sets it back to null.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// Parent tqca calculation, found and cleared in the same way as m_raw and passed with it
        /// to CalculateSEC.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Post 1 window start, parsed from the injection or the ignition start angle property
        /// depending on the object type.
        /// </summary>
        private float m_fStart;
        /// <summary>
        /// Post 1 window end, parsed from the end angle property that matches the path used for
        /// m_fStart.
        /// </summary>
        private float m_fEnd;
        /// <summary>
        /// True selects the two-threshold CalculateSEC overload. Injectors set it from their
        /// Polarity property, and the ignition path always forces it to true.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True only when the active level property text, lowercased, is exactly "high". Any other
        /// text, including empty, means active low.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True when the injection threshold unit type equals the Percentage name, ignoring case.
        /// The ignition path forces it to false. When false on the injector path, the thresholds
        /// are converted from user units to system units.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// Unipolar threshold for the high to low edge. On the injector path it is converted to
        /// system units unless percentages are used; on the ignition path it is used as parsed.
        /// </summary>
        private float m_fHighToLowThreshold;
        /// <summary>
        /// Unipolar threshold for the low to high edge, read and converted the same way as
        /// m_fHighToLowThreshold.
        /// </summary>
        private float m_fLowToHighThreshold;
        /// <summary>
        /// Bipolar thresholds are read only for injectors whose polarity is not "unipolar".
        /// Otherwise they keep whatever values were read earlier and are not passed on.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the calculation properties and variables.
        /// </summary>
        public CSECPost1()
        {
            // Any exception during setup is shown in a message box and not rethrown, so the object
            // can still be created with only part of its settings applied.
            try
            {
                Name = "SECPost1";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";

                // Range properties for both injection and ignition are added, because one
                // calculation serves injectors as well as cylinders and coils.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Labs, Inc.\n\n" + ex.ToString(),
                                "Exception Caught!", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Hand);
            }
        }

        #endregion

        #region Method Implementation

        /// <summary>
        /// Determines which test object's data is needed for calculation.
        /// </summary>
        /// <param name="testObj">Test object to add dependencies for.</param>
        /// <param name="calcList">[Input/Output] List of calculations that require calculation.</param>
        /// <param name="calculations">List from which to find calculations.</param>
        /// <param name="globalProperties">List of global properties that can be accessed.</param>
        /// <param name="display">Reference to the function currently defined to display messages.</param>
        /// <param name="iIndentLevel">Indent level of scrolling text window.</param>
        /// <returns>Number of errors encountered while loading. Any errors will appear in the output window.</returns>
        public override int AddDependencies(CTestObject testObj, 
                                            CCalculationCollection calcList, 
                                            CCalculations calculations, 
                                            CCalculationPropertyCollection globalProperties, 
                                            MessageDisplayer2 display, 
                                            int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Injectors depend on their own RAW and tqca calculations. Any other object is
                // resolved to an ignition coil, and that coil's calculations are the dependencies,
                // so a cylinder shares its coil's data.
                if(TestObjectTypes.Injector == testObj.Type)
                {
                    iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // A cylinder is resolved through its IgnitionCoil. Any object that is neither
                    // an injector nor a cylinder is cast directly, so an object of another type
                    // throws InvalidCastException, which the handler below counts as one error.
                    CIgnitionCoil ignitionCoil;

                    if(TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else // Assume Ignition Coil.
                    {
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    // A cylinder with no coil returns one error here without calling
                    // CancelProcessing, unlike the failures in the exception handler.
                    if(null == ignitionCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", (iIndentLevel + 1));
                        ++iErrors;
                        return iErrors;
                    }

                    iErrors += AddDependency(ignitionCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(ignitionCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch(Exception ex)
            {
                // An exception adds exactly one error and cancels processing, whatever was already
                // counted from the AddDependency calls.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            // The total is the sum of errors reported by each AddDependency call plus any counted
            // here, so 0 means both parents were registered.
            return iErrors;
        }

        /// <summary>
        /// Organizes the data needed for calculation and makes any final preparations.
        /// </summary>
        /// <param name="testObj">Test object to be calculated.</param>
        /// <param name="display">Reference to the function currently defined to display messages.</param>
        /// <param name="iIndentLevel">Indent level of scrolling text window.</param>
        /// <returns>Number of errors encountered while loading. Any errors will appear in the output window.</returns>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                #region Inputs

                // On the injector path, each property name specific to the object is built from
                // testObj.Name plus a fixed suffix, for example "Inj1 Polarity" for an object
                // named Inj1.
                if(TestObjectTypes.Injector == testObj.Type)
                {
                    // Parents are looked up by calculation name and object, and they must match
                    // what AddDependencies registered. A miss is reported, counted and cancels
                    // processing.
                    m_raw = Parents.Find("RAW", testObj);

                    if(null == m_raw)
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

                    // A throwaway property instance is created only for its Name, so the global
                    // lookup key always follows that property class.
                    CCalculationProperty thresholdUnitTypeProp = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);

                    if(null == thresholdUnitTypeProp)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    string strUnitType = thresholdUnitTypeProp.Calculate();

                    // The comparison ignores case, so "percentage" and "PERCENTAGE" both select
                    // percent mode.
                    m_bUsePercentage = (string.Compare(strUnitType, ThresholdMethods.Percentage.ToString(), true) == 0) ? true : false;

                    // In absolute mode the object's wire and transducer must exist, and the source
                    // unit must match the threshold unit type before any thresholds are read.
                    if(false == m_bUsePercentage)
                    {
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);

                        if(null == wire)
                        {
                            display("*** ERROR *** Unable to find wire.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        CTransducer transducer = wire.Transducer;

                        if(null == transducer)
                        {
                            display("*** ERROR *** Unable to find transducer.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        // Analog wires always count as "VOLTAGE", and other wire types take the
                        // transducer's UnitType. For example, with the threshold unit type
                        // "VOLTAGE", an analog wire passes, while a non-analog wire whose
                        // transducer reports "CURRENT" fails.
                        string strSourceUnitType = (WireTypes.Analog == wire.Type) ? "VOLTAGE" : transducer.UnitType;

                        // Unlike the percentage test above, this comparison is case-sensitive, so
                        // "voltage" and "VOLTAGE" count as different units.
                        if(strSourceUnitType != strUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", (iIndentLevel + 1));
                            display("Expected: " + strUnitType, (iIndentLevel + 2));
                            display("Received: " + strSourceUnitType, (iIndentLevel + 2));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }
                    }

                    CCalculationProperty startProp = GlobalProperties.Find(new CInjectionPost1StartAngleProperty().Name);

                    if(null == startProp)
                    {
                        display("*** ERROR *** Unable to find start property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // float.Parse uses the current culture and throws on text that is not a
                    // number. The outer handler catches that, counts one error and cancels
                    // processing.
                    m_fStart = float.Parse(startProp.Calculate());

                    CCalculationProperty endProp = GlobalProperties.Find(new CInjectionPost1EndAngleProperty().Name);

                    if(null == endProp)
                    {
                        display("*** ERROR *** Unable to find end property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fEnd = float.Parse(endProp.Calculate());

                    // The active level is read from a property named after the injector. The
                    // ignition path builds the same key from CActiveLevelProperty's name and the
                    // coil name.
                    CCalculationProperty activeLevelProp = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));

                    if(null == activeLevelProp)
                    {
                        display("*** ERROR *** Unable to find active level property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_bActiveHigh = (activeLevelProp.Calculate().ToLower() == "high");

                    CCalculationProperty unitProp = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);

                    if(null == unitProp)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // The unit string is read in both modes but used only when m_bUsePercentage is
                    // false, for ConvertUserToSystem.
                    string strUnits = unitProp.Calculate();

                    CCalculationProperty polarityProp = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));

                    if(null == polarityProp)
                    {
                        display("*** ERROR *** Unable to find polarity property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Any polarity text other than "unipolar", after lowercasing, is treated as
                    // bipolar and requires the four bipolar threshold properties below.
                    m_bUnipolar = (polarityProp.Calculate().ToLower() == "unipolar");

                    if(m_bUnipolar)
                    {
                        CCalculationProperty lowToHighThresholdProp = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));

                        if(null == lowToHighThresholdProp)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fLowToHighThreshold = float.Parse(lowToHighThresholdProp.Calculate());

                        CCalculationProperty highToLowThresholdProp = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));

                        if(null == highToLowThresholdProp)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fHighToLowThreshold = float.Parse(highToLowThresholdProp.Calculate());

                        // Percentage thresholds are kept exactly as entered. Absolute thresholds
                        // are converted from the configured user units to system units so they
                        // match the data.
                        if (m_bUsePercentage == false)
                        {
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnits);
                        }
                    }
                    else
                    {
                        CCalculationProperty activeStartProp = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));

                        if(null == activeStartProp)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fActiveStartThreshold = float.Parse(activeStartProp.Calculate());

                        CCalculationProperty activeDetectionProp = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));

                        if (null == activeDetectionProp)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fActiveDetectionThreshold = float.Parse(activeDetectionProp.Calculate());

                        CCalculationProperty inactiveDetectionProp = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));

                        if (null == inactiveDetectionProp)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fInactiveDetectionThreshold = float.Parse(inactiveDetectionProp.Calculate());

                        CCalculationProperty inactiveProp = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));

                        if (null == inactiveProp)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", (iIndentLevel + 1));
                            ++iErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrors;
                        }

                        m_fInactiveThreshold = float.Parse(inactiveProp.Calculate());

                        // The same rule applies to the four bipolar thresholds: they are converted
                        // only in absolute mode.
                        if(false == m_bUsePercentage)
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
                    // The ignition path is used for cylinders and coils. All lookups go through
                    // the coil, so a cylinder is calculated from its coil's data and settings.
                    CIgnitionCoil ignitionCoil;

                    if(TestObjectTypes.Cylinder == testObj.Type)
                    {
                        ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else // Assume Ignition Coil.
                    {
                        ignitionCoil = (CIgnitionCoil)testObj;
                    }

                    // A missing coil returns one error without cancelling, in the same way as in
                    // AddDependencies.
                    if(null == ignitionCoil)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", (iIndentLevel + 1));
                        ++iErrors;
                        return iErrors;
                    }

                    // The parent is looked up against the coil object, not testObj, but the error
                    // message below still names testObj.Alias.
                    m_raw = Parents.Find("RAW", ignitionCoil);

                    if(null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", ignitionCoil);

                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // Ignition signals are always treated as unipolar with absolute thresholds.
                    // The threshold unit type, wire and transducer are not checked here, and no
                    // unit conversion is applied.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    CCalculationProperty startProp = GlobalProperties.Find(new CIgnitionPost1StartAngleProperty().Name);

                    if(null == startProp)
                    {
                        display("*** ERROR *** Unable to find start property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fStart = float.Parse(startProp.Calculate());

                    CCalculationProperty endProp = GlobalProperties.Find(new CIgnitionPost1EndAngleProperty().Name);

                    if(null == endProp)
                    {
                        display("*** ERROR *** Unable to find end property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fEnd = float.Parse(endProp.Calculate());

                    // Ignition property keys are formed as "{coil name} {property name}", with the
                    // property name taken from a throwaway instance, for example "Coil1" followed
                    // by CActiveLevelProperty's Name.
                    CCalculationProperty activeLevelProp = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CActiveLevelProperty().Name));

                    if(null == activeLevelProp)
                    {
                        display("*** ERROR *** Unable to find active level property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_bActiveHigh = (activeLevelProp.Calculate().ToLower() == "high");

                    CCalculationProperty lowToHighThresholdProp = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CLowToHighThresholdProperty().Name));

                    if(null == lowToHighThresholdProp)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    m_fLowToHighThreshold = float.Parse(lowToHighThresholdProp.Calculate());

                    CCalculationProperty highToLowThresholdProp = GlobalProperties.Find(string.Format("{0} {1}", ignitionCoil.Name, new CHighToLowThresholdProperty().Name));

                    if(null == highToLowThresholdProp)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", (iIndentLevel + 1));
                        ++iErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }

                    // After either path succeeds, the fields that Calculate needs for the chosen
                    // polarity are all set.
                    m_fHighToLowThreshold = float.Parse(highToLowThresholdProp.Calculate());
                }

                #endregion

                // Set the common data size.
                SetDataSize(m_raw);
            }
            catch(Exception ex)
            {
                // An exception, such as a parse failure, counts as one error and cancels
                // processing. The fields may then hold a mix of new and earlier values.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Calculates the calculation results.
        /// </summary>
        /// <param name="iCurrentCycle">Current cycle within the list of cycles.</param>
        /// <param name="testObject">Test object to be calculated.</param>
        /// <param name="display">Reference to the function currently defined to display messages.</param>
        /// <param name="iIndentLevel">Indent level of scrolling text window.</param>
        /// <returns>Number of errors encountered while loading. Any errors will appear in the output window.</returns>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                #region Calculation

                // Starts at zero and is always replaced by one of the two CalculateSEC results,
                // unless that call throws.
                float fOutput = 0.0f;

                // The polarity read in PreCalculate chooses the overload. Unipolar signals use one
                // threshold per edge direction. Bipolar signals use four thresholds. Both take the
                // active level and the percentage flag.
                if (m_bUnipolar)
                {
                    fOutput = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca,
                                                             m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage,
                                                             m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    fOutput = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca,
                                                             m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage,
                                                             m_fActiveStartThreshold,
                                                             m_fActiveDetectionThreshold,
                                                             m_fInactiveDetectionThreshold,
                                                             m_fInactiveThreshold);

                }
                
                // Each cycle stores one value in column 0. The row count comes from
                // SetDataSize(m_raw) in PreCalculate, so iCurrentCycle must be within m_raw's
                // size.
                Data[iCurrentCycle][0] = fOutput;
                #endregion
            }
            catch(Exception ex)
            {
                // If CalculateSEC throws, nothing is written for this cycle, one error is counted
                // and processing is cancelled.
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Makes any final preparations after all calculations for the test object have executed.
        /// </summary>
        /// <param name="testObj">Test object to be calculated.</param>
        /// <param name="display">Reference to the function currently defined to display messages.</param>
        /// <param name="iIndentLevel">Indent level of scrolling text window.</param>
        /// <returns>Number of errors encountered while loading. Any errors will appear in the output window.</returns>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Dropping the parent references means Calculate cannot run for another object
                // until PreCalculate finds that object's parents again.
                m_raw = null;
                m_tqca = null;
            }
            catch(Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Creates a file name for this calculation and sets the CAS Data file.
        /// </summary>
        /// <param name="strFileName">Output containing the resulting file name, if any.</param>
        /// <param name="file">CAS Data file.</param>
        /// <param name="display">Reference to the function currently defined to display messages.</param>
        /// <param name="iIndentLevel">Indent level to use while displaying messages.</param>
        /// <returns>The number of errors that occurred.</returns>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            // The out parameter is assigned before the try so it has a value even if the base call
            // throws.
            strFileName = "";

            try
            {
                // The base name is kept for injectors and coils and is replaced only for cylinder
                // inputs.
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // For a cylinder, the name becomes "{Alias}.{cylinder alias}.{coil alias}.001",
                // for example "A.C1.K1.001". A cylinder without a coil throws here, and the
                // handler below catches it.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder Cyl = (CCylinder)InputSignals[0];
                    CIgnitionCoil IgnitCoil = Cyl.IgnitionCoil;
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, Cyl.Alias, IgnitCoil.Alias);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows the report text at the caller's indent
                // level and does not cancel processing.
                display("*** ERROR *** Exception Caught!\n\n" +
                        "Please copy this information and report this incident to Example Labs, Inc.\n\n" + 
                        ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        #endregion
    }
}
