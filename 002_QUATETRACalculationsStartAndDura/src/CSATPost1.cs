/*
 * Computes one value per engine cycle, the start of the first post event inside a crank-angle
 * window, for either an injector or an ignition coil. AddDependencies registers three parent
 * results (RAW, tqca, trtime) on the injector itself, or on the coil reached from a cylinder or
 * coil. PreCalculate looks up those same parents through Parents, reads the window angles and
 * threshold settings from global properties into fields, and sizes the output from RAW. Calculate
 * then uses those fields for each cycle, and PostCalculate drops the parent references. The
 * per-cycle work depends on PreCalculate having returned without error, because every field it
 * reads is set there.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Units;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Per-cycle timed calculation giving the start of the first post event inside a configured
    /// crank-angle window. An injector object reads its own RAW, tqca and trtime results. A cylinder or
    /// coil reads them from the ignition coil, so both injection and ignition are enabled.
    /// </summary>
    public class CSATPost1 : CCalculation
    {
        /// <summary>
        /// Sets identity and flags only. An exception is shown in a message box and not rethrown,
        /// so a failure partway through leaves the object with whatever settings were applied
        /// before it.
        /// </summary>
        public CSATPost1()
        {

            try
            {
                Name = "SATPost1";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                // The window bounds read later are angles, but the stored result carries the TIME
                // unit type.
                Settings.UnitType = "TIME";
                // Both property sets are added whatever the object type, since the injector or
                // coil path is only chosen per object in PreCalculate.
                CStartAndDuration.AddInjectionRangeProperties(this);
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception ex)
            {
                // The dialog is modal, and construction continues after it is dismissed.
                MessageBox.Show("Please copy this information and report this incident to Northwind Test Systems, Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Returns the number of failed registrations, summed from each AddDependency call plus one
        /// for a missing coil or a caught exception.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int bad = 0;

            try
            {
                // An injector registers its own RAW, tqca and trtime results as parents.
                if (testObj.Type == TestObjectTypes.Injector)
                {
                    bad += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    bad += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    bad += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);

                }
                else
                {
                    // A cylinder supplies its coil, which may be null. Any other non-injector
                    // object is cast directly, and a wrong type throws InvalidCastException into
                    // the catch below.
                    CIgnitionCoil coil = null;
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        coil = (CIgnitionCoil)testObj;
                    // A missing coil counts one failure and returns without calling
                    // CancelProcessing, unlike the exception path.
                    if (coil == null)
                    {
                        display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
                        bad++;
                        return bad;
                    }

                    // The parents are registered against the coil, not the cylinder, so
                    // PreCalculate must search on the coil object to find them.
                    bad += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    bad += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    bad += AddDependency(coil, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                }


            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                bad++;
                // Processing is cancelled only for an unexpected exception. Failures reported by
                // AddDependency are just counted.
                CancelProcessing(display, iIndentLevel + 1);
            }

            return bad;
        }

        /// <summary>
        /// Returns at the first missing item, so the result is 0 or 1. Fields assigned before a
        /// failure keep their new values, and later fields keep their values from any previous run.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int bad = 0;

            try
            {
				
                CCalculationProperty property = null;
                string strThresholdUnitTypeCalc;
                string strWireUnitType;
				
	            if (testObj.Type == TestObjectTypes.Injector)
	            {
	                // Parents is searched by result name and owning object, matching what
	                // AddDependencies registered for this injector.
	                m_raw = Parents.Find("RAW", testObj);
	                if (m_raw == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	
	                m_tqca = Parents.Find("tqca", testObj);
	                if (m_tqca == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	
	                m_trtime = Parents.Find("trtime", testObj);
	                if (m_trtime == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
				
	                CInjectionThresholdUnitTypeProperty thresholdUnitTypeProperty = new CInjectionThresholdUnitTypeProperty();
	                property = GlobalProperties.Find(thresholdUnitTypeProperty.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
				
	                // The property is evaluated to text. That text is both the percentage switch
	                // and, for absolute thresholds, the unit type the wire must match.
	                strThresholdUnitTypeCalc = property.Calculate();
				
	                // The match ignores case. A percentage setting skips the wire and transducer
	                // checks and leaves all thresholds unconverted.
	                m_bUsePercentage = string.Compare(strThresholdUnitTypeCalc, ThresholdMethods.Percentage.ToString(), true) == 0;
				
	                if (!m_bUsePercentage)
	                {
	                    // The wire is found by the test object's name, not its alias.
	                    CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
	                    if (wire == null)
	                    {
	                        display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
					
	                    // A transducer is required even for an analog wire, although an analog
	                    // wire's unit type does not come from it.
	                    QUATETRA.Instruments.CTransducer t = wire.Transducer;
	                    if (t == null)
	                    {
	                        display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
					
	                    // For example, an analog wire gives "VOLTAGE" and passes only if the
	                    // threshold unit type is exactly "VOLTAGE". This comparison is
	                    // case-sensitive, unlike the percentage check.
	                    strWireUnitType = wire.Type == WireTypes.Analog ? "VOLTAGE" : t.UnitType;
		
	                    if (strWireUnitType != strThresholdUnitTypeCalc)
	                    {
	                        display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
	                        display("Expected: " + strThresholdUnitTypeCalc, iIndentLevel + 2);
	                        display("Received: " + strWireUnitType, iIndentLevel + 2);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                }
				
	                CInjectionPost1StartAngleProperty startProp = new CInjectionPost1StartAngleProperty();
	                property = GlobalProperties.Find(startProp.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                // float.Parse uses the current culture and throws FormatException on text that
	                // is not a number, which ends in the catch below.
	                m_fStart = float.Parse(property.Calculate());
					
	                CInjectionPost1EndAngleProperty endProp = new CInjectionPost1EndAngleProperty();
	                property = GlobalProperties.Find(endProp.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_fEnd = float.Parse(property.Calculate());
				
	                // Injector per-signal properties are named "<object name> Active Level",
	                // "<object name> Polarity" and so on. The coil path builds its names from the
	                // property classes instead.
	                property = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                // Only "high", in any case, means active high. Any other text means active
	                // low.
	                m_bActiveHigh = property.Calculate().ToLower() == "high";
				
	                CInjectionThresholdUnitsProperty thresholdUnitsProperty = new CInjectionThresholdUnitsProperty();
	                property = GlobalProperties.Find(thresholdUnitsProperty.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                // This unit string is used only to convert absolute thresholds to system units
	                // further down.
	                string strThresholdUnit = property.Calculate();
				
	                property = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                // Any polarity text other than "unipolar", in any case, selects the
	                // four-threshold path, and Calculate uses the matching overload.
	                m_bUnipolar = property.Calculate().ToLower() == "unipolar";
	                if (m_bUnipolar)
	                {
	                    property = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    m_fLowToHighThreshold = float.Parse(property.Calculate());
					
	                    property = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    m_fHighToLowThreshold = float.Parse(property.Calculate());
					
	                    if (!m_bUsePercentage)
	                    {
	                        // The thresholds were entered in the user's unit and are converted
	                        // here. Percentage thresholds are kept as entered.
	                        m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnit);
	                        m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnit);
	                    }
	                }
	                else
	                {
	                    property = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    // The four thresholds of the non-unipolar path are read in a fixed order,
	                    // and the first missing one stops PreCalculate.
	                    m_fActiveStartThreshold = float.Parse(property.Calculate());
					
	                    property = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    m_fActiveDetectionThreshold = float.Parse(property.Calculate());
					
	                    property = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    m_fInactiveDetectionThreshold = float.Parse(property.Calculate());
					
	                    property = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
	                    if (property == null)
	                    {
	                        display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
	                        bad++;
	                        CancelProcessing(display, iIndentLevel + 1);
	                        return bad;
	                    }
	                    m_fInactiveThreshold = float.Parse(property.Calculate());
					
	                    if (!m_bUsePercentage)
	                    {
	                        // All four thresholds are converted with the same threshold unit, as
	                        // in the unipolar branch.
	                        m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strThresholdUnit);
	                        m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strThresholdUnit);
	                        m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strThresholdUnit);
	                        m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strThresholdUnit);
	                    }
	                }	
	            }
	            else
	            {
	                // Any object that is neither an injector nor a cylinder is cast to a coil. Any
	                // other type throws InvalidCastException, which the catch reports.
	                CIgnitionCoil coil = null;
	                if (testObj.Type == TestObjectTypes.Cylinder)
	                    coil = ((CCylinder)testObj).IgnitionCoil;
	                else
	                    coil = (CIgnitionCoil)testObj;
	                if (coil == null)
	                {
	                    display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
	                    bad++;
	                    return bad;
	                }
				
	                // Parents are looked up on the coil, matching how AddDependencies registered
	                // them for a cylinder or coil.
	                m_raw = Parents.Find("RAW", coil);
	                if (m_raw == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	
	                m_tqca = Parents.Find("tqca", coil);
	                if (m_tqca == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	
	                m_trtime = Parents.Find("trtime", coil);
	                if (m_trtime == null)
	                {
	                    display("*** ERROR *** Unable to find calculation: " + coil.Alias + "trtime.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
				
	                // The coil path always uses absolute, two-threshold detection. Its thresholds
	                // are used as parsed, without unit conversion, and no wire or unit type check
	                // is made.
	                m_bUsePercentage = false;
	                m_bUnipolar = true;
				
	                CIgnitionPost1StartAngleProperty startProp = new CIgnitionPost1StartAngleProperty();
	                property = GlobalProperties.Find(startProp.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_fStart = float.Parse(property.Calculate());
					
	                CIgnitionPost1EndAngleProperty endProp = new CIgnitionPost1EndAngleProperty();
	                property = GlobalProperties.Find(endProp.Name);
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_fEnd = float.Parse(property.Calculate());
				
	                CActiveLevelProperty levelProp = new CActiveLevelProperty();
	                // Coil property names are the coil name, a space, and the property class's
	                // Name, instead of fixed text.
	                property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, levelProp.Name));
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_bActiveHigh = property.Calculate().ToLower() == "high";
				
	                CLowToHighThresholdProperty lowToHighThresholdProperty = new CLowToHighThresholdProperty();
	                property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, lowToHighThresholdProperty.Name));
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_fLowToHighThreshold = float.Parse(property.Calculate());
				
	                CHighToLowThresholdProperty highToLowThresholdProperty = new CHighToLowThresholdProperty();
	                property = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, highToLowThresholdProperty.Name));
	                if (property == null)
	                {
	                    display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
	                    bad++;
	                    CancelProcessing(display, iIndentLevel + 1);
	                    return bad;
	                }
	                m_fHighToLowThreshold = float.Parse(property.Calculate());
	            }
				
				// The output is sized from RAW. This runs only after every lookup above has
				// succeeded, and Calculate indexes Data by cycle on that basis.
				SetDataSize(m_raw);
				
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                bad++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return bad;
        }

        /// <summary>
        /// Uses the parents and settings cached by PreCalculate. The polarity flag chooses which
        /// CalculateSAT overload is called.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int bad = 0;

            try
            {
                // If CalculateSAT throws, nothing is written for this cycle, and the error is
                // counted and cancels processing.
                float fResult = 0.0f;
				
	            if (m_bUnipolar)
	            {
	                // The unipolar overload takes the high-to-low threshold before the low-to-high
	                // one.
	                fResult = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
	            }
	            else
	            {
	                fResult = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
	            }
				
				// Each cycle gets exactly one value, in column 0 of that cycle's row.
				Data[iCurrentCycle][0] = fResult;
            	
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                bad++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return bad;
        }

        /// <summary>
        /// Only the parent references are released. The window, polarity and threshold fields stay
        /// until the next PreCalculate overwrites them.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
	        int bad = 0;
	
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
		        bad++;
		        CancelProcessing(display, iIndentLevel + 1);
	        }
	
	        return bad;
        }

        /// <summary>
        /// The base class sets the default name first. A cylinder input then replaces it with the
        /// calculation, cylinder and coil aliases. For example, aliases "A", "C1" and "K1" give
        /// "A.C1.K1.001".
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int bad = 0;

            // The out parameter is assigned before the try so it has a value even if the base call
            // throws.
            strFileName = "";
            try
            {
                bad += base.SetFile(out strFileName, file, display, iIndentLevel);
                // Only the first input signal is checked, so a cylinder in any other position
                // keeps the base file name.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder cylinder = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cylinder.IgnitionCoil;
                    // If the cylinder has no coil, reading coil.Alias throws before this
                    // assignment, and strFileName keeps the name set by the base call.
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, coil.Alias);
                }
            }
            catch (System.Exception ex)
            {
                // This catch reports the error and counts it but does not call CancelProcessing,
                // unlike the other overrides.
                display( "*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Test Systems, Ltd.\n\n" + ex.ToString() + "\n", iIndentLevel);
                bad++;
            }

            return bad;
        }

        /// <summary>
        /// The parent results found in PreCalculate, read by every Calculate call, and set to null
        /// in PostCalculate.
        /// </summary>
        private CCalculation m_raw;
        private CCalculation m_tqca;
        private CCalculation m_trtime;

        /// <summary>
        /// The window start and end angles, parsed from the injection or ignition Post1 start and
        /// end properties.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// Chooses between the two-threshold and four-threshold CalculateSAT overloads. It is
        /// always true for a coil.
        /// </summary>
        private bool m_bUnipolar;
        private bool m_bActiveHigh;
        /// <summary>
        /// When true, the thresholds are passed on as entered, with no unit conversion.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// The two thresholds passed to the unipolar overload, in system units unless percentage
        /// mode is on.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// The four thresholds used only by the non-unipolar injector path. A coil never sets them.
        /// </summary>
        private float m_fActiveStartThreshold;
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold;
        private float m_fInactiveThreshold;
        
    }
}
