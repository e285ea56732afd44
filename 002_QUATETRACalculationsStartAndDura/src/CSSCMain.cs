/*
 * Computes one value per engine cycle from the signal of an injector or an ignition coil and
 * stores it in the first column of Data. AddDependencies registers the RAW and tqca calculations
 * of that object. PreCalculate then finds those same parents and reads the window angles, active
 * level, polarity and thresholds from the global properties into fields. Calculate reads those
 * fields each cycle and passes them to CStartAndDuration.CalculateSSC, so PreCalculate must
 * succeed before any cycle is calculated. PostCalculate drops the parent references, and SetFile
 * builds a special output name when the input is a cylinder.
 */
#region using statements

using System;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Instruments;
using System.Windows.Forms;
using QUATETRA.FileIO;
using QUATETRA.Configuration;

#endregion

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// A primary calculation that gives, for each cycle, the crank angle at which an injection or
	/// ignition signal starts within [m_fStart, m_fEnd]. It reads the RAW signal and tqca of the
	/// injector or the ignition coil.
	/// </summary>
	public class CSSCMain : CCalculation
	{
        /// <summary>
        /// Sets the fixed metadata and registers the range properties. An exception is shown in a
        /// message box and swallowed, so the object is still created, though possibly with only
        /// part of its settings.
        /// </summary>
        public CSSCMain()
        {
            try
            {  // Basic properties
                Name = "SSCMain";
                // The result is a parameter measured in angle units, and both the injection and
                // ignition flags are set because either kind of object can be the input.
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableInjection = true;
                Settings.EnableIgnition = true;
                Settings.UnitType = "ANGLE";
                // Add the injection and ignition range properties
                CStartAndDuration.AddInjectionRangeProperties(this);
                // Both property sets are added because the branch taken depends on the test
                // object's type, which is only known at run time.
                CStartAndDuration.AddIgnitionRangeProperties(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Returns the number of errors found while registering parents. The object chosen here
		/// must match the one PreCalculate searches, or Parents.Find will return null there.
		/// </summary>
		public override int AddDependencies( CTestObject testObj,  CCalculationCollection calcList,  CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			// Sums the error counts returned by each AddDependency call, so a missing RAW and a
			// missing tqca count as two errors.
			int iNumErrors = 0;
            try
            {
                // Dependencies must mirror the objects PreCalculate searches: the injector itself,
                // or else the coil.
                if(testObj.Type == TestObjectTypes.Injector)
                {
                    iNumErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iNumErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // Get the ignition coil from the cylinder object, or use the test object itself otherwise
                    CIgnitionCoil coil;
                    // Any type other than Injector or Cylinder is cast straight to CIgnitionCoil,
                    // which throws if the object is not a coil. The catch below reports that as an
                    // error.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        coil = (CIgnitionCoil)testObj;

                    // Only the cylinder path can give null here, because a direct cast of a
                    // non-null object either succeeds or throws.
                    if (coil == null)
                    {
                        // This path reports the error and returns a count of one without calling
                        // CancelProcessing, unlike the catch block below.
                        display.Invoke("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel+1);
                        ++iNumErrors;
                        return iNumErrors;
                    }
                    iNumErrors += AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                    iNumErrors += AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failed cast to CIgnitionCoil, is reported with its
                // full text, counted as one error and cancels processing.
                display("*** ERROR *** Exception Caught!", iIndentLevel+1);
                display(e.ToString(), iIndentLevel+2);
                ++iNumErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }
			return iNumErrors;
		}
		/// <summary>
		/// Finds the parent calculations and caches every setting Calculate needs in fields. Each
		/// check returns as soon as it fails, after reporting, counting and cancelling, so the
		/// returned count is either 0 or 1.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
            try
            {
                string strUnitType;
                string strUnitTypeTest; // We use this to test actual unit types based on wire used (if percentage is not used)
                CCalculationProperty prop = null;
                // Injector objects read injection settings and their own RAW and tqca. Every other
                // type is treated as a cylinder or an ignition coil and reads ignition settings.
                if (testObj.Type == TestObjectTypes.Injector)      // testing injector only
                {
                    // Searches for the injector's own RAW parent, which the injector branch of
                    // AddDependencies registered.
                    m_raw = Parents.Find("RAW", testObj);
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }

                    // A new property object is created only to get its Name, which is the key for
                    // the global lookup.
                    prop = GlobalProperties.Find((new CInjectionThresholdUnitTypeProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel+1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    strUnitType = prop.Calculate();
                    // The comparison ignores case, so a stored value of "percentage" still selects
                    // percentage thresholds.
                    m_bUsePercentage = String.Compare(strUnitType, ThresholdMethods.Percentage.ToString(), true) == 0;
                    // Without percentage thresholds, the wire that carries the signal must deliver
                    // the unit type the user chose, so that type is checked here.
                    if (!m_bUsePercentage)
                    {
                        // The wire is found by the test object's name, so that name must match a
                        // configured wire.
                        CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
                        if (wire == null)
                        {
                            display("*** ERROR\t***\tUnable to find wire.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        CTransducer trans = wire.Transducer;
                        if (trans == null)
                        {
                            display("*** ERROR *** Unable\tto find\ttransducer.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        // Analog wires always count as VOLTAGE whatever their transducer reports,
                        // and other wire types use the transducer's unit type. For example, if
                        // "CURRENT" was selected and the wire is analog, the test value is
                        // "VOLTAGE" and the check below fails.
                        strUnitTypeTest = (WireTypes.Analog == wire.Type) ? "VOLTAGE" : trans.UnitType;
                        // This comparison is case-sensitive, unlike the percentage test above.
                        if (strUnitTypeTest != strUnitType)
                        {
                            display("*** ERROR *** Incompatible unit types", iIndentLevel+1);
                            display("Expected: " + strUnitType, iIndentLevel + 2);
                            display("Received: " + strUnitTypeTest, iIndentLevel + 2);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                    }

                    prop = GlobalProperties.Find((new CInjectionMainStartAngleProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    // float.Parse uses the current culture and throws on text it cannot parse.
                    // That exception is caught below and counted as one error.
                    m_fStart = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find((new CInjectionMainEndAngleProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_fEnd = float.Parse(prop.Calculate());

                    // Names of per-object properties are the test object's name plus a fixed
                    // suffix. An injector named INJ1, for example, needs a property called "INJ1
                    // Active Level".
                    prop = GlobalProperties.Find(testObj.Name + " Active Level");
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    // Only "high", in any case, makes the signal active high. Every other value
                    // means active low.
                    m_bActiveHigh = prop.Calculate().ToLower() == "high";

                    prop = GlobalProperties.Find((new CInjectionThresholdUnitsProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    // The unit description is kept so that the thresholds parsed below can be
                    // converted to system units.
                    string strUnitDesc = prop.Calculate();

                    prop = GlobalProperties.Find(testObj.Name + " Polarity");
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    // Any value other than "unipolar", in any case, selects the four-threshold
                    // set. m_bUnipolar also decides which CalculateSSC overload Calculate calls.
                    m_bUnipolar = prop.Calculate().ToLower() == "unipolar";
                    if(m_bUnipolar)
                    {
                        prop = GlobalProperties.Find(testObj.Name + " Low To High Threshold");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fLowToHighThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(testObj.Name + " High To Low Threshold");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fHighToLowThreshold = float.Parse(prop.Calculate());

                        // Check what type of transducer used and, if not percentage, convert to system
                        if (!m_bUsePercentage)
                        {
                            // Thresholds are converted from user units to system units only when
                            // they are not percentages. Percentage values are kept as entered.
                            m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnitDesc);
                            m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnitDesc);
                        }
                    }
                    else
                    {
                        prop = GlobalProperties.Find(testObj.Name + " Active Start");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fActiveStartThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(testObj.Name + " Active Detection");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fActiveDetectionThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(testObj.Name + " Inactive Detection");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fInactiveDetectionThreshold = float.Parse(prop.Calculate());

                        prop = GlobalProperties.Find(testObj.Name + " Inactive Threshold");
                        if (prop == null)
                        {
                            display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
                            ++iNumErrors;
                            CancelProcessing(display, iIndentLevel + 1);
                            return iNumErrors;
                        }
                        m_fInactiveThreshold = float.Parse(prop.Calculate());
                        if (!m_bUsePercentage)
                        {
                            // These four conversions use the same unit description as in the
                            // unipolar case, and are also applied only when percentages are off.
                            m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strUnitDesc);
                            m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strUnitDesc);
                            m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strUnitDesc);
                            m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strUnitDesc);
                        }
                    }
                }
                else
                {
                    // Get the ignition coil from the cylinder object, or use the test object itself otherwise
                    CIgnitionCoil coil;
                    // Resolves the coil the same way AddDependencies does, which has already
                    // rejected a cylinder that has no coil.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                        coil = ((CCylinder)testObj).IgnitionCoil;
                    else
                        coil = (CIgnitionCoil)testObj;

                    m_raw = Parents.Find("RAW", coil);
                    if (m_raw == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_tqca = Parents.Find("tqca", coil);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_bUsePercentage = false;   // Ignition coils never use percentage thresholds and are always unipolar
                    m_bUnipolar = true;

                    // The ignition window comes from the ignition start and end angle properties,
                    // not the injection ones.
                    prop = GlobalProperties.Find((new CIgnitionMainStartAngleProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_fStart = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find((new CIgnitionMainEndAngleProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_fEnd = float.Parse(prop.Calculate());

                    // The ignition branch builds names from the coil's name plus the Name of a
                    // property object, rather than literal suffixes. The thresholds read here are
                    // used as parsed, with no Units conversion.
                    prop = GlobalProperties.Find(coil.Name + " " + (new CActiveLevelProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_bActiveHigh = prop.Calculate().ToLower() == "high";

                    prop = GlobalProperties.Find(coil.Name + " " + (new CLowToHighThresholdProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_fLowToHighThreshold = float.Parse(prop.Calculate());

                    prop = GlobalProperties.Find(coil.Name + " " + (new CHighToLowThresholdProperty()).Name);
                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
                        ++iNumErrors;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iNumErrors;
                    }
                    m_fHighToLowThreshold = float.Parse(prop.Calculate());
                }
				// This line is reached only when every lookup succeeded. Data is sized from the
				// RAW calculation, and Calculate then indexes Data by cycle.
				SetDataSize(m_raw);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iNumErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }
			return iNumErrors;
		}

		/// <summary>
		/// Computes one cycle's result from the fields PreCalculate set and stores it in the first
		/// column of Data for that cycle.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
            try
            {
                float fTemp = 0;
                // Ignition objects always take this branch, because PreCalculate sets m_bUnipolar
                // to true for them. Note that this overload receives the high-to-low threshold
                // before the low-to-high one.
                if (m_bUnipolar)
                {
                    fTemp = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
                }
                else
                {
                    // Only the injector path with non-unipolar polarity reaches here, and only
                    // that path sets these four threshold fields.
                    fTemp = CStartAndDuration.CalculateSSC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
                }
                // The result is written to column 0 of the row for this cycle, so the row must
                // exist from SetDataSize.
                Data[iCurrentCycle][0] = fTemp;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iNumErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }
			return iNumErrors;
		}
		/// <summary>
		/// Clears the references to the parent calculations after the run. The threshold and angle
		/// fields keep their values until the next PreCalculate overwrites them.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(e.ToString(), iIndentLevel + 2);
                ++iNumErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }
			return iNumErrors;
		}

		/// <summary>
		/// Gets the default output name from the base class and replaces it when the first input
		/// signal is a cylinder.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
			// The out parameter is assigned before the try block so it has a value even when the
			// catch path returns.
			strFileName = "";
            try
            {
                iNumErrors += base.SetFile(out strFileName, file, display, iIndentLevel);
                // Only the first input signal is examined. Any other inputs do not affect the file
                // name.
                if (TestObjectTypes.Cylinder == InputSignals[0].Type)
                {
                    CCylinder cyl = (CCylinder)InputSignals[0];
                    CIgnitionCoil coil = cyl.IgnitionCoil;
                    // For example, with calculation alias A, cylinder alias C1 and coil alias K1,
                    // the name becomes "A.C1.K1.001". A cylinder with no coil throws here, and the
                    // catch counts it as one error.
                    strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias);
                }
            }
            catch (Exception e)
            {
                // This catch reports and counts the error but does not call CancelProcessing,
                // unlike the other methods.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
                ++iNumErrors;
            }
			return iNumErrors;
		}
		// Member variables
        private CCalculation m_raw;
        /// <summary>
        /// Resolved parent calculation passed to CalculateSSC together with m_raw. It is set in
        /// PreCalculate and cleared in PostCalculate.
        /// </summary>
        private CCalculation m_tqca;
        /// <summary>
        /// Start and end of the angle window. They come from the injection or ignition properties,
        /// depending on the branch PreCalculate takes.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;
        /// <summary>
        /// Chooses between the two-threshold and four-threshold CalculateSSC overloads. It is
        /// always true for ignition objects.
        /// </summary>
        private bool m_bUnipolar;
        /// <summary>
        /// True when the active-level property reads "high", in any case.
        /// </summary>
        private bool m_bActiveHigh;
        /// <summary>
        /// True only for an injector whose threshold unit type is Percentage. Ignition sets it to
        /// false.
        /// </summary>
        private bool m_bUsePercentage;
        /// <summary>
        /// The unipolar thresholds. They are converted to system units unless m_bUsePercentage is
        /// set, but only on the injector path.
        /// </summary>
        private float m_fHighToLowThreshold;
        private float m_fLowToHighThreshold;
        /// <summary>
        /// The four bipolar thresholds below are set only on the injector path when polarity is not
        /// unipolar, and are read only by the second CalculateSSC call.
        /// </summary>
        private float m_fActiveStartThreshold; 
        private float m_fActiveDetectionThreshold;
        private float m_fInactiveDetectionThreshold; 
        private float m_fInactiveThreshold;
	}
}
