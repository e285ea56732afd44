/*
 * Computes one angle per cycle for an injector or an ignition coil. It hands a cached RAW
 * calculation and a cached tqca calculation, a start/end angle window, an active level, a
 * percentage flag and crossing thresholds to CStartAndDuration.CalculateSEC. AddDependencies
 * registers RAW and tqca against the injector itself, or against the ignition coil of a cylinder
 * or coil. PreCalculate then finds those calculations through Parents and reads every setting from
 * GlobalProperties into fields. Calculate reads only those fields, so PreCalculate must succeed
 * before any Calculate call, and PostCalculate drops the cached references afterwards. Every
 * method returns an error count, and most failures also call CancelProcessing.
 */
using System ;
using System.Windows.Forms ;
using QUATETRA.Common ;
using QUATETRA.Wiring ;
using QUATETRA.Configuration ;
using QUATETRA.Engine ;
using QUATETRA.FileIO ;
using QUATETRA.Instruments ;
using QUATETRA.Units ;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// CSECPilot1
    /// </summary>
    public class CSECPilot1 : CCalculation 
    {
        // private data members
        private CCalculation m_raw ;
        /// <summary>
        /// Both references are set in PreCalculate, used by every Calculate call and cleared in
        /// PostCalculate; they belong to the injector or to the coil that AddDependencies
        /// registered them against.
        /// </summary>
        private CCalculation m_tqca ;

        // transduceronics threshold point analysis properies
        private float m_fStart ;
        /// <summary>
        /// m_fStart and m_fEnd come from the pilot 1 start and end angle properties, injection or
        /// ignition by object type, and pass straight to CalculateSEC as the window.
        /// </summary>
        private float m_fEnd ;
        /// <summary>
        /// Chooses the CalculateSEC overload in Calculate: true selects the two-threshold call,
        /// false the four-threshold call. The coil path always sets it true.
        /// </summary>
        private bool m_bUnipolar ;
        /// <summary>
        /// True only when the active level property text, lower-cased, equals "high"; any other
        /// text means active low.
        /// </summary>
        private bool m_bActiveHigh ;
        /// <summary>
        /// When true the thresholds are used as parsed, and the wire, transducer and unit-type
        /// checks in PreCalculate are skipped; the coil path forces it false.
        /// </summary>
        private bool m_bUsePercentage ;
        /// <summary>
        /// The two unipolar crossing thresholds; filled on the injector unipolar path and on every
        /// coil path.
        /// </summary>
        private float m_fHighToLowThreshold ;
        private float m_fLowToHighThreshold ;
        /// <summary>
        /// The four bipolar thresholds; filled only on the injector bipolar path, so they keep
        /// earlier values otherwise.
        /// </summary>
        private float m_fActiveStartThreshold ;
        private float m_fActiveDetectionThreshold ;
        private float m_fInactiveDetectionThreshold ;
        private float m_fInactiveThreshold ;

        #region Constructors and Destructors

        /// <summary>
        /// CSECPilot1 Constructor
        /// </summary>
        public CSECPilot1 () 
        {
            // Any exception here is shown in a message box and not rethrown, so the object still
            // exists with whatever settings were applied before the failure.
            try
            {
                Name                    = "SECPilot1" ;
                Settings.Type           = CalculationTypes.Parameter ;
                Settings.Group          = "Start And Duration" ;
                Settings.EnableInjection= true ;
                Settings.EnableIgnition = true ;
                // The result stored per cycle is an angle, matching the window values read as
                // start and end angles.
                Settings.UnitType       = "ANGLE";

                // Both range property sets are added because injection and ignition are both
                // enabled above; PreCalculate later picks one side by test object type.
                CStartAndDuration.AddInjectionRangeProperties(this) ;
                CStartAndDuration.AddIgnitionRangeProperties (this) ;
            }
            catch ( Exception ex )
            {
                MessageBox.Show ( "Please copy this information and report this incident to Example Instruments, Inc." + "\n\n" + ex.ToString (), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error ) ;
            }        
        }

        #endregion

        /// <summary>
        /// AddDependencies
        /// </summary>
        public override int AddDependencies ( CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel )
        {
            // Each AddDependency call adds its own error count, so the return value is the total
            // over all registrations, or one more when an exception is caught.
            int iErrorCount = 0 ;
            try
            {
                //
                // add RAW dependency
                if ( testObj.Type == TestObjectTypes.Injector ) 
                {
                    // Injector: RAW and tqca are registered for the injector itself, which is the
                    // same object PreCalculate later passes to Parents.Find.
                    iErrorCount += AddDependency (	testObj, 
						"RAW", 
						calcList, 
						calculations, 
						globalProperties,
						display, 
						iIndentLevel	) ;

                    iErrorCount += AddDependency (	testObj, 
						"tqca", 
						calcList, 
						calculations, 
						globalProperties,
						display, 
						iIndentLevel	) ;
                }
                else
                {
                    //
                    // Assume this is a Cylinder, so use its Ignition Coil
                    //
                    // Do we have a 'CIgnitionCoil'?
                    CIgnitionCoil coil ;
                    // A cylinder is replaced by its ignition coil; any other non-injector type is
                    // cast to CIgnitionCoil directly, and a failed cast throws
                    // InvalidCastException into the catch below.
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        coil = ((CCylinder) testObj).IgnitionCoil ;
                    }
                    else
                    {
                        coil = (CIgnitionCoil) testObj ;
                    }

                    //
                    // Sanity check
                    //
                    if (coil == null)
                    {
                        // A cylinder without a coil yields one error and an immediate return, so
                        // neither dependency is registered.
                        display.Invoke ("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable." , iIndentLevel +1) ;
                        iErrorCount++ ;
                        return iErrorCount ;
                    }
                    //
                    // End sanity check

                    iErrorCount += AddDependency (	coil,
                                                    "RAW", 
						                            calcList, 
						                            calculations, 
						                            globalProperties,
						                            display, 
						                            iIndentLevel	) ;

                    iErrorCount += AddDependency (	coil,
                                                    "tqca", 
						                            calcList, 
						                            calculations, 
						                            globalProperties,
						                            display, 
						                            iIndentLevel	) ;
                }
            }
            catch ( Exception ex )
            {
                // The exception text is logged one level deeper than the headline, counted as a
                // single error, and processing is cancelled.
                display.Invoke ( "*** ERROR *** Exception Caught!", iIndentLevel + 1 ) ;
                display.Invoke ( ex.ToString (), iIndentLevel + 2 );
                iErrorCount++;
                CancelProcessing ( display, iIndentLevel + 1 ) ;
            }
            return iErrorCount ;
        }

        /// <summary>
        /// PreCalculate
        /// </summary>
        protected override int PreCalculate ( CTestObject testObj, MessageDisplayer2 display, int iIndentLevel )
        {
            // Fills every field Calculate needs. Each failed lookup logs, counts one error,
            // cancels and returns at once, so fields set before the failure keep their new values
            // and later ones keep their old values.
            int         iErrorCount = 0 ;
            CWire wire ;
            CCalculationProperty unitTypeProperty = null ;

            try
            {
                //
                // Get cached calculations
                if ( testObj.Type == TestObjectTypes.Injector ) 
                {
                    // get raw
                    //
                    // check if calculation is actually in the list
                    m_raw = Parents.Find ( "RAW", testObj ) ;
					// The Find result is cached here and reused for every cycle, so a null must
					// stop setup before Calculate could pass it on.
					if ( m_raw == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW" + ".", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}

					// get tqca
                    //
                    // check if calculation is actually in the list
                    m_tqca = Parents.Find ( "tqca", testObj ) ;
					if ( m_tqca == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca" + ".", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}

                    // Determine the unit types of the BipolarLevel transducer's data units
                    unitTypeProperty = GlobalProperties.Find ( new CInjectionThresholdUnitTypeProperty().Name ) ;
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}

                    string strUnitType = unitTypeProperty.Calculate() ;

                    // Do we exepect a percent or data units
                    m_bUsePercentage = string.Compare ( strUnitType, ThresholdMethods.Percentage.ToString(), true ) == 0 ? true : false ;

                    string strDataUnits ;

                    // In data-unit mode the wire named like the test object must exist and carry a
                    // transducer before units can be compared.
                    if ( !m_bUsePercentage )
                    {
                        // Get the tarnsducer of the input signal
                        wire = Configuration.Wiring.Wires.Find(testObj.Name);
                        if ( wire == null )
                        {
                            display.Invoke ( "*** ERROR *** Unable to find wire.", iIndentLevel + 1 ) ;
                            iErrorCount++;
                            CancelProcessing ( display, iIndentLevel + 1 ) ;
                            return iErrorCount ;
                        }
                        CTransducer transducer = wire.Transducer ;
                        if ( transducer == null )
                        {
                            display.Invoke ( "*** ERROR *** Unable to find transducer.", iIndentLevel + 1 ) ;
                            iErrorCount++;
                            CancelProcessing ( display, iIndentLevel + 1 ) ;
                            return iErrorCount ;
                        }
						// get its unit type, unless it's an analog wire, assume voltage for for an analog wire
                        strDataUnits = ( WireTypes.Analog == wire.Type ? "VOLTAGE" : transducer.UnitType ) ;

                        // Check for a unit type match
                        if ( strDataUnits != strUnitType )
                        {
                            display.Invoke ( "*** ERROR *** Incompatible unit types", iIndentLevel + 1 ) ;
                            display.Invoke ( "Expected: " + strUnitType, iIndentLevel + 2 ) ;
                            display.Invoke ( "Received: " + strDataUnits, iIndentLevel + 2 ) ;
                            iErrorCount++;
                            CancelProcessing ( display, iIndentLevel + 1 ) ;
                            return iErrorCount ;
                        }
                    }
                    //
                    // Get the threshold analysis properties

                    // Pilot 1
                    unitTypeProperty = GlobalProperties.Find(new CInjectionPilot1StartAngleProperty().Name);
                    if (unitTypeProperty == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // float.Parse uses the current culture and throws FormatException on text it
                    // cannot read; the outer catch turns that into one error and a cancel.
                    m_fStart = float.Parse(unitTypeProperty.Calculate());

                    unitTypeProperty = GlobalProperties.Find(new CInjectionPilot1EndAngleProperty().Name);
                    if (unitTypeProperty == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(unitTypeProperty.Calculate());

                    // Per-object names are built from the test object's name, for example "Inj1
                    // Active Level" for an object named "Inj1"; the coil path instead joins
                    // coil.Name and the property class name with a space.
                    unitTypeProperty = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find active level property.", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    m_bActiveHigh = unitTypeProperty.Calculate().ToLower() == "high" ;

                    string strUnits ;

                    // strUnits names the user units of the thresholds and is used only in the
                    // ConvertUserToSystem calls when percentage mode is off.
                    unitTypeProperty = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name) ;
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    strUnits = unitTypeProperty.Calculate() ;

                    // Check to see what analysis we are doing

                    // Get the polarity
                    //
                    unitTypeProperty = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name)) ;
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find polarity property.", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    // Only the text "unipolar", in any case, selects the unipolar path; anything
                    // else falls to the bipolar path and its four properties.
                    m_bUnipolar = unitTypeProperty.Calculate().ToLower() == "unipolar" ;

                    // Unipolar
                    //
                    if ( m_bUnipolar )
                    {
                        // Unipolar setup reads the low-to-high threshold first and the high-to-low
                        // threshold second; a missing one stops setup with the other field
                        // possibly already overwritten.
                        unitTypeProperty = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name)) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fLowToHighThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        unitTypeProperty = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name)) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fHighToLowThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        // convert to system units, if not a percentage
                        if ( !m_bUsePercentage )
                        {
                            // Values come back from ConvertUserToSystem and are cast to float, so
                            // converted thresholds are in system units while percentage thresholds
                            // stay as typed.
                            m_fLowToHighThreshold  = ( float ) Units.ConvertUserToSystem ( m_fLowToHighThreshold, strUnits ) ;
                            m_fHighToLowThreshold  = ( float ) Units.ConvertUserToSystem ( m_fHighToLowThreshold, strUnits ) ;
                        }
                    }
                    // Bipolar
                    else
                    {
                        // Bipolar setup reads four thresholds in the same order CalculateSEC takes
                        // them: active start, active detection, inactive detection, inactive.
                        unitTypeProperty = GlobalProperties.Find ( string.Format("{0} Active Start", testObj.Name) ) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fActiveStartThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        unitTypeProperty = GlobalProperties.Find ( string.Format("{0} Active Detection", testObj.Name) ) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fActiveDetectionThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        unitTypeProperty = GlobalProperties.Find ( string.Format("{0} Inactive Detection", testObj.Name) ) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fInactiveDetectionThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        unitTypeProperty = GlobalProperties.Find ( string.Format("{0} Inactive Threshold", testObj.Name) ) ;
						if ( unitTypeProperty == null )
						{
							display.Invoke ( "*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1 ) ;
						    iErrorCount++;
						    CancelProcessing ( display, iIndentLevel + 1 ) ;
						    return iErrorCount ;
						}
                        m_fInactiveThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;

                        // convert to system units, if not a percentage
                        if ( !m_bUsePercentage )
                        {
                            // Each of the four bipolar thresholds goes through the same strUnits
                            // conversion, so all four reach CalculateSEC in one unit system.
                            m_fActiveStartThreshold       = (float) Units.ConvertUserToSystem ( m_fActiveStartThreshold       , strUnits ) ;
                            m_fActiveDetectionThreshold   = (float) Units.ConvertUserToSystem ( m_fActiveDetectionThreshold   , strUnits ) ;
                            m_fInactiveDetectionThreshold = (float) Units.ConvertUserToSystem ( m_fInactiveDetectionThreshold , strUnits ) ;
                            m_fInactiveThreshold          = (float) Units.ConvertUserToSystem ( m_fInactiveThreshold          , strUnits ) ;
                        }
                    }
                }
                else // Assume it is a Cylinder and use its Ignition Coil
                {
                    // Do we have a 'CIgnitionCoil'?
                    CIgnitionCoil coil ;
                    if (testObj.Type == TestObjectTypes.Cylinder)
                    {
                        // The coil is resolved exactly as in AddDependencies, so the lookups below
                        // search for the same object RAW and tqca were registered against.
                        coil = ((CCylinder)testObj).IgnitionCoil ;
                    }
                    else
                    {
                        coil = (CIgnitionCoil) testObj ;
                    }

                    //
                    // Sanity check
                    //
                    if (coil == null)
                    {
                        display.Invoke ( "ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable." , iIndentLevel +1) ;
                        iErrorCount++ ;
                        return iErrorCount ;
                    }
                    //
                    // End sanity check


                    // Cache RAW
                    m_raw = Parents.Find ("RAW", coil ) ;
					// Parents is searched with the coil, while the error text still names the test
					// object's alias.
					if ( m_raw == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW" + ".", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}

					// Cache tqca
					m_tqca = Parents.Find ("tqca", coil ) ;
					if ( m_tqca == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca" + ".", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}

                    // Ignition coil primary voltage is always a voltage, never a percentage
                    m_bUsePercentage = false ;

                    // Ignition coil primary is always unipolar
                    m_bUnipolar      = true  ;

                    //
                    // Get the threshold analysis properties

                    // Pilot 1
                    unitTypeProperty = GlobalProperties.Find(new CIgnitionPilot1StartAngleProperty().Name);
                    if (unitTypeProperty == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    // From here the coil path fixes percentage mode off and unipolar on, so
                    // Calculate always takes the two-threshold overload for a coil, and its
                    // thresholds are used as parsed with no unit conversion.
                    m_fStart = float.Parse(unitTypeProperty.Calculate());

                    unitTypeProperty = GlobalProperties.Find(new CIgnitionPilot1EndAngleProperty().Name);
                    if (unitTypeProperty == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        iErrorCount++;
                        CancelProcessing(display, iIndentLevel + 1);
                        return iErrorCount;
                    }
                    m_fEnd = float.Parse(unitTypeProperty.Calculate());

                    // The key is the coil name, a space, and the name reported by a new
                    // CActiveLevelProperty; the threshold lookups below follow the same pattern.
                    unitTypeProperty = GlobalProperties.Find ( coil.Name + " " + new CActiveLevelProperty().Name);
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find active level property.", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    m_bActiveHigh = unitTypeProperty.Calculate().ToLower() == "high" ;
                    
                    // Unipolar
                    //
                    unitTypeProperty = GlobalProperties.Find(coil.Name + " " + new CLowToHighThresholdProperty().Name);
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    // Both coil thresholds are parsed with the current culture; a parse failure
                    // lands in the outer catch after m_raw and m_tqca are already cached.
                    m_fLowToHighThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;
                    unitTypeProperty = GlobalProperties.Find(coil.Name + " " + new CHighToLowThresholdProperty().Name) ;
					if ( unitTypeProperty == null )
					{
						display.Invoke ( "*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1 ) ;
						iErrorCount++;
						CancelProcessing ( display, iIndentLevel + 1 ) ;
						return iErrorCount ;
					}
                    // After either branch, SetDataSize receives the cached RAW calculation, so
                    // this step runs only when every earlier lookup and parse has succeeded.
                    m_fHighToLowThreshold = float.Parse ( unitTypeProperty.Calculate() ) ;
                }

                // Data size is done here for both computed channel or Ignition coil
                SetDataSize ( m_raw ) ;
            }
            catch ( Exception ex )
            {
                // A thrown exception, including a parse or cast failure, is logged in full,
                // counted as one error and cancels processing; SetDataSize is not reached.
                display.Invoke ( "*** ERROR *** Exception Caught!", iIndentLevel + 1 ) ;
                display.Invoke ( ex.ToString (), iIndentLevel + 2 );
                iErrorCount++;
                CancelProcessing ( display, iIndentLevel + 1 ) ;
            }
            return iErrorCount ;
        }

        /// <summary>
        /// Calculate
        /// </summary>
        protected override int Calculate ( int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel )
        {
            // Runs once per cycle and depends on the fields set by PreCalculate; it does no
            // lookups of its own.
            int iErrorCount = 0 ;
            try
            {
                // fAngle is stored only after CalculateSEC returns, so if that call throws,
                // nothing is written for this cycle.
                float fAngle = 0.0f ;
                
                // Unipolar
                //
                if ( m_bUnipolar) 
                {
                    // The unipolar overload takes the active level, the percentage flag and two
                    // crossing thresholds.
                    fAngle = CStartAndDuration.CalculateSEC ( iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold ) ;
                }
                // Bipolar
                //
                else
                {
                    // The bipolar overload takes the active level, the percentage flag and the four
                    // thresholds in this order: active start, active detection, inactive detection,
                    // inactive.
                    fAngle = CStartAndDuration.CalculateSEC ( iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd,  m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold ) ;
                }
                
                // Each cycle stores its single angle in column 0 of that cycle's row.
                Data[iCurrentCycle][0] = fAngle ;
            }
            catch ( Exception ex )
            {
                display.Invoke ( "*** ERROR *** Exception Caught!", iIndentLevel + 1 ) ;
                display.Invoke ( ex.ToString (), iIndentLevel + 2 );
                iErrorCount++;
                CancelProcessing ( display, iIndentLevel + 1 ) ;
            }
            return iErrorCount ;
        }

        /// <summary>
        /// PostCalculate
        /// </summary>
        protected override int PostCalculate ( CTestObject testObj, MessageDisplayer2 display, int iIndentLevel )
        {
            // Clearing the cached calculations releases them after the run; another Calculate
            // after this without a new PreCalculate would pass null references to CalculateSEC.
            int iErrorCount = 0 ;
            try
            {
                m_raw  = null ;
				m_tqca = null ;
            }
            catch ( Exception ex )
            {
                display.Invoke ( "*** ERROR *** Exception Caught!", iIndentLevel + 1 ) ;
                display.Invoke ( ex.ToString (), iIndentLevel + 2 );
                iErrorCount++;
                CancelProcessing ( display, iIndentLevel + 1 ) ;
            }
            return iErrorCount ;
        }

        /// <summary>
        /// SetFile.
        /// </summary>
        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            strFileName = "" ;
            try
            {
                // The base class sets the file name and its errors are added first; only a
                // cylinder input then replaces that name.
                iErrorCount += base.SetFile(out strFileName, file, display, iIndentLevel);

                // for a cylinder include the cylinder and coil aliases
                if ( TestObjectTypes.Cylinder == InputSignals[0].Type )
                {
                    // Get the owning cylinder & coil
                    CCylinder cylinder = (CCylinder) InputSignals[0] ;
                    // The cylinder's own coil supplies the third alias; a cylinder without a coil
                    // makes coil.Alias throw, which the catch below reports.
                    CIgnitionCoil coil = cylinder.IgnitionCoil ;

                    // For example, an Alias of "P1", a cylinder alias of "C1" and a coil alias of
                    // "K1" give the file name "P1.C1.K1.001".
                    strFileName = Alias + "." + cylinder.Alias + "." + coil.Alias + ".001" ;
                }
            }
            catch ( Exception ex )
            {
                // The message and full exception text go out at the caller's indent level and
                // count as one error; this path does not call CancelProcessing.
                display.Invoke ( "*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel ) ;

                ++iErrorCount;
            }

            // The total includes the base call's errors plus at most one from the catch.
            return iErrorCount;
        }
    }
}
