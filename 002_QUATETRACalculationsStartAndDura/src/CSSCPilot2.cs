using System;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Units;
using QUATETRA.Wiring;
using QUATETRA.FileIO;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Represents a SSCPilot2 Calculation.
    /// </summary>
    public class CSSCPilot2 : CCalculation
    {
        /// <summary>
        /// RAW and tqca parents, set in PreCalculate and cleared in PostCalculate. They are only
        /// valid between those two calls.
        /// </summary>
        private CCalculation m_raw = null;
        private CCalculation m_tqca = null;
        /// <summary>
        /// Window start and end angles, read from the injection or ignition pilot 2 start/end angle
        /// settings.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// True selects the two transition thresholds. False selects the four active/inactive
        /// thresholds.
        /// </summary>
        private bool m_bUnipolar;
        private bool m_bActiveHigh;
        /// <summary>
        /// When true, the thresholds are used as entered and are not converted to system units.
        /// </summary>
        private bool m_bUsePercentage;
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;

        /// <summary>
        /// Constructor. Initializes settings.
        /// </summary>
        public CSSCPilot2()
        {
            // A failure while setting up the properties is shown to the user in a dialog, and the
            // constructor still returns the object.
            try
            {
                // Set the name of this calculation
                this.Name = "SSCPilot2";

                // Set its properties
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                this.Settings.EnableInjection = true;
                this.Settings.EnableIgnition = true;

                // Set the units
                this.Settings.UnitType = "ANGLE";

                // Add settings for injection range support
                CStartAndDuration.AddInjectionRangeProperties(this);

                // Add settings for ignition range support
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + exception.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds this calculation instance and the dependencies this calculation has on other instances of
        /// calculations to the specified <see cref="QUATETRA.Engine.CCalculationCollection"/>.
        /// Allows this calculation to setup dependencies on other calculations as well as add
        /// any intermediate calculations.
        /// </summary>
        /// <param name="testObj"> The <see cref="QUATETRA.Engine.CTestObject"/> to generate calculations for. </param>
        /// <param name="calcList"> <see cref="QUATETRA.Engine.CCalculationCollection"/> to add calculations to. </param>
        /// <param name="calculations"> <see cref="QUATETRA.Calculations.CCalculations"/> reference. </param>
        /// <param name="globalProperties"> Collection containing property priorities. </param>
        /// <param name="display"> Method to call for displaying messages.  The first parameter is the message to diplay, the second is the indent level. </param>
        /// <param name="iIndentLevel"> Current indent level. </param>
        /// <returns> The number of error encountered. </returns>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // An injector depends on its own RAW and tqca. Any other object is resolved to an
                // ignition coil, and the dependencies are registered on that coil instead.
                if (QUATETRA.Engine.TestObjectTypes.Injector == testObj.Type)
                {
                    iErrorCount += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CIgnitionCoil coil;
                    if (QUATETRA.Engine.TestObjectTypes.Cylinder == testObj.Type)
                    {
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        // Any object that is neither an injector nor a cylinder is cast directly to a
                        // coil. An object of another type makes the cast throw, and the catch
                        // below reports it.
                        coil = (CIgnitionCoil)testObj;
                    }

                    // Check for errors.
                    if (null == coil)
                    {
                        // This error path returns without calling CancelProcessing, unlike the
                        // exception path.
                        display(String.Format("ERROR: {0}: Ignition Coil for {1} is unavailable.", Alias, testObj.Name), iIndentLevel + 1);
                        iErrorCount++;
                        return iErrorCount;
                    }

                    iErrorCount += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrorCount += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }

            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.ToString(), iIndentLevel + 2);
                iErrorCount++;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Performs any necessary pre-calculation processing.
        /// Called before any call to SetFile or Calculate.
        /// Generally used for any calculation setup, initializing parameters, and
        /// necessary caching of other associated objects that will be used.
        /// If an error occurs, set <see cref="CCalculation.IsError"/> to true or call CancellProcessing at which point all
        /// following processing will be cancelled.
        /// </summary>
        /// <param name="testObj"> The <see cref="QUATETRA.Engine.CTestObject"/> to precalculate. </param>
        /// <param name="display"> Method to call for displaying messages.  The first parameter is the message to diplay, the second is the indent level. </param>
        /// <param name="iIndentLevel"> Current indent level. </param>
        /// <returns> The number of errors encountered. </returns>
        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // Gets the parent calculations.
                string strUnitType;
                string strWireUnitType;
                CCalculationProperty property = null;
                if (QUATETRA.Engine.TestObjectTypes.Injector == testObj.Type)
                {
                    // The parents are found by the names registered in AddDependencies. The two
                    // name strings must stay the same in both places.
                    m_raw = this.Parents.Find("RAW", testObj);
                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_tqca = this.Parents.Find("tqca", testObj);
                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Get the type of threshold (Percentage or Unit-Type value(s)) this calculation will use.
                    property = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Determine if the threshold is in unit-type values, or in percentage values.
                    strUnitType = property.Calculate();
                    // The comparison ignores case, so "percentage" and "PERCENTAGE" both select
                    // percentage thresholds. Any other text, including an empty string, means
                    // unit-type thresholds.
                    if (0 == string.Compare(ThresholdMethods.Percentage.ToString(), strUnitType, true))
                    {
                        m_bUsePercentage = true;
                    }
                    else
                    {
                        m_bUsePercentage = false;
                    }

                    // If we are not using percentage, we need to make sure that the threshold is the same as the wire type we're using.
                    if (false == m_bUsePercentage)
                    {
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
                        if (null == wire)
                        {
                            display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        CTransducer transducer = wire.Transducer;
                        if (null == transducer)
                        {
                            display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }

                        // A voltage wire is always checked as "VOLTAGE", whatever unit type its
                        // transducer has. Other wire types take the transducer's unit type. This
                        // comparison is case-sensitive, unlike the percentage check above.
                        strWireUnitType = (wire.Type == QUATETRA.Wiring.WireTypes.Analog) ? "VOLTAGE" : transducer.UnitType;
                        // Unit-type thresholds are only meaningful when they share the wire
                        // signal's unit type. A mismatch stops processing here rather than
                        // producing angles from thresholds in the wrong units.
                        if (strWireUnitType != strUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
                            display("Expected: " + strUnitType, iIndentLevel + 2);
                            display("Received: " + strWireUnitType, iIndentLevel + 2);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                    }

                    // Gets the start property.
                    property = GlobalProperties.Find(new CInjectionPilot2StartAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // float.Parse uses the current culture and throws on text that is empty or
                    // malformed. The exception is caught below, counted as one error, and cancels
                    // processing.
                    m_fStart = float.Parse(property.Calculate());

                    // Gets the end property.
                    property = GlobalProperties.Find(new CInjectionPilot2EndAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(property.Calculate());

                    // Gets the active level property.
                    property = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Any value other than "high", in any case, is treated as active low.
                    m_bActiveHigh = ((property.Calculate().ToLower()) == "high");

                    // Gets the threshold unit properties.
                    property = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // The units text is read even in percentage mode, but it is only used when
                    // converting unit-type thresholds below.
                    string strUnits = property.Calculate();

                    // Gets the polarity property.
                    property = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Any value other than "unipolar" selects the bipolar thresholds.
                    m_bUnipolar = property.Calculate().ToLower() == "unipolar";

                    if (m_bUnipolar)
                    {
                        // Gets the lowtoHigh transition property.
                        property = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fLowToHighThreshold = float.Parse(property.Calculate());

                        // Gets the highToLow transition property.
                        property = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fHighToLowThreshold = float.Parse(property.Calculate());

                        // Convert from user to system if we need to.
                        if (false == m_bUsePercentage)
                        {
                            // Values are entered in user units and converted to system units, so
                            // they can be compared with the RAW data. Percentages are left as
                            // entered.
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnits);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnits);
                        }
                    }
                    else
                    {
                        // Gets the active start threshold property.
                        property = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fActiveStartThreshold = float.Parse(property.Calculate());

                        // Gets the active detection threshold property.
                        property = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fActiveDetectionThreshold = float.Parse(property.Calculate());

                        // Gets the inactive detection threshold property.
                        property = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

                        // Gets the inactive threshold property.
                        property = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
                        if (null == property)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            iErrorCount++;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iErrorCount;
                        }
                        m_fInactiveThreshold = float.Parse(property.Calculate());

                        // Convert from user to system if we need to.
                        if (false == m_bUsePercentage)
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
                    CIgnitionCoil coil;
                    if (QUATETRA.Engine.TestObjectTypes.Cylinder == testObj.Type)
                    {
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    }
                    else
                    {
                        coil = (CIgnitionCoil)testObj;
                    }

                    // Check for errors.
                    if (null == coil)
                    {
                        // A missing coil is counted as an error, but CancelProcessing is not
                        // called, unlike the other failures in this method.
                        display(String.Format("ERROR: {0}: Ignition Coil for {1} is unavailable.", Alias, testObj.Name), iIndentLevel + 1);
                        iErrorCount++;
                        return iErrorCount;
                    }

                    // Gets the parent calculations.
                    m_raw = Parents.Find("RAW", coil);
                    if (null == m_raw)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    m_tqca = Parents.Find("tqca", coil);
                    if (null == m_tqca)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }

                    // Ignition always reads its thresholds as plain values in unipolar form. The
                    // injection threshold-type and polarity settings are not consulted here, so
                    // earlier values of these fields from an injector run are overwritten.
                    m_bUsePercentage = false;
                    m_bUnipolar = true;

                    // Gets the start property.
                    property = GlobalProperties.Find(new CIgnitionPilot2StartAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fStart = float.Parse(property.Calculate());

                    // Gets the end property.
                    property = GlobalProperties.Find(new CIgnitionPilot2EndAngleProperty().Name);
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(property.Calculate());

                    // Gets the active level property.
                    property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CActiveLevelProperty().Name));
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_bActiveHigh = ((property.Calculate().ToLower()) == "high");

                    // Gets the low to high transition property.
                    property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CLowToHighThresholdProperty().Name));
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // Unlike the injector branch, the ignition thresholds are not passed through
                    // Units.ConvertUserToSystem and are used as parsed.
                    m_fLowToHighThreshold = float.Parse(property.Calculate());

                    // Gets the high to low transition property.
                    property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CHighToLowThresholdProperty().Name));
                    if (null == property)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fHighToLowThreshold = float.Parse(property.Calculate());
                }

                // Sets the data size.
                SetDataSize(m_raw);
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.ToString(), iIndentLevel + 2);
                iErrorCount++;
                base.CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Performs the calculation for the specified cycle of the data.
        /// </summary>
        /// <param name="iCurrentCycle"> The current cycle of the databeing calculated. </param>
        /// <param name="testObject"> The CTestObject reference. </param>
        /// <param name="display"> Method to call for displaying messages.  The first parameter is the message to diplay, the second is the indent level. </param>
        /// <param name="iIndentLevel"> Current indent level. </param>
        /// <returns> The number of error encountered. </returns>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                float value = 0.0f;

                if (m_bUnipolar)
                {
                    // Unipolar path: the start is found from the active level and the two
                    // transition thresholds. The ignition branch of PreCalculate always sets
                    // unipolar, so coil and cylinder objects always take this path.
                    value = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    // Bipolar path, only reachable for injectors: it uses the four active/inactive
                    // thresholds, and m_bUsePercentage tells the helper whether they are
                    // percentages or system-unit values.
                    value = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, 
                        m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }

                // One value per cycle, stored in column 0. Data was sized from m_raw in
                // PreCalculate, so iCurrentCycle must be within the cycle count of the RAW
                // calculation.
                Data[iCurrentCycle][0] = value;
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.ToString(), iIndentLevel + 2);
                iErrorCount++;

                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Performs any necessary post-calculation processing.
        /// Generally used for any cleanup.
        /// If an error occurs, set <see cref="CCalculation.IsError"/> to true or call CancellProcessing at which point all
        /// following processing will be cancelled.
        /// </summary>
        /// <param name="testObj"> The <see cref="QUATETRA.Engine.CTestObject"/> to postcalculate. </param>
        /// <param name="display"> Method to call for displaying messages.  The first parameter is the message to diplay, the second is the indent level. </param>
        /// <param name="iIndentLevel"> Current indent level. </param>
        /// <returns> The number of errors encountered. </returns>
        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                // The parent references are released after each run. PreCalculate finds them again
                // before the next Calculate.
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.ToString(), iIndentLevel + 2);
                iErrorCount++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrorCount;
        }

        /// <summary>
        /// Outputs file data.
        /// </summary>
        /// <param name="strFileName"> The name of the file to save data to. </param>
        /// <param name="file"> The temp data file (<see cref="QUATETRA.FileIO.CCASDataFile"/>) to store file data to. </param>
        /// <param name="display"> Method to call for displaying messages.  The first parameter is the message to diplay, the second is the indent level. </param>
        /// <param name="iIndentLevel"> Current indent level. </param>
        /// <returns></returns>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            strFileName = "";
            try
            {
                // The base call sets the default file name. For a cylinder input, the name is then
                // replaced to include both the cylinder and coil aliases.
                iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);

                // setup file name
                if (QUATETRA.Engine.TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder cylinder = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cylinder.IgnitionCoil;
                    // This assumes the cylinder has a coil. A null coil throws here and is
                    // reported by the catch below as one error.
                    strFileName = String.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, coil.Alias);
                }
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Vendor, Inc.\n\n" + exception.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }
    }
}
