/*
 * Computes one value per engine cycle for either an injector or an ignition coil, reached directly
 * or through a cylinder, from three parent calculations named RAW, tqca and trtime.
 * AddDependencies registers those parents on the object the value is measured on. PreCalculate
 * then finds them and reads the window, active level and threshold settings from global properties
 * into the class fields. Calculate runs once per cycle, passes those fields to
 * CStartAndDuration.CalculateSAT and stores the result. PostCalculate releases the parent
 * references, and SetFile names the output file, adding the coil for cylinder inputs.
 */
namespace QUATETRA.Calculations.StartAndDuration
{
	using System;
	using System.Windows.Forms;
	using QUATETRA.Configuration;
	using QUATETRA.Engine;
	using QUATETRA.FileIO;
	using QUATETRA.Instruments;
	using QUATETRA.Wiring;

	/// <summary>
	/// The fields carry state from PreCalculate into every later Calculate call for the same test
	/// object, so PreCalculate must succeed before Calculate runs.
	/// </summary>
	public class CSATMain : CCalculation
	{
		/// <summary>
		/// Parent calculations found in PreCalculate and set back to null in PostCalculate; m_raw
		/// also sets the size of this calculation's Data.
		/// </summary>
		CCalculation		m_raw								= null;
		CCalculation		m_tqca								= null;
		CCalculation		m_trtime							= null;
		/// <summary>
		/// Window bounds parsed from the main start and end angle global properties, injection or
		/// ignition, and passed to CalculateSAT unchanged.
		/// </summary>
		float				m_fStart							= 0.0F;
		float				m_fEnd								= 0.0F;
		/// <summary>
		/// Chooses which CalculateSAT overload Calculate calls; the ignition path always sets it to
		/// true.
		/// </summary>
		bool				m_bUnipolar							= false;
		bool				m_bActiveHigh						= false;
		/// <summary>
		/// True only when the injection threshold unit type matches Percentage, ignoring case; the
		/// thresholds are then left unconverted. The ignition path sets it to false.
		/// </summary>
		bool				m_bUsePercentage					= false;
		/// <summary>
		/// Used only by the unipolar overload.
		/// </summary>
		float				m_fHighToLowThreshold				= 0.0F;
		float				m_fLowToHighThreshold				= 0.0F;
		/// <summary>
		/// These four thresholds are set only on the injector path when the polarity is not
		/// unipolar.
		/// </summary>
		float				m_fActiveStartThreshold				= 0.0F;
		float				m_fActiveDetectionThreshold			= 0.0F;
		float				m_fInactiveDetectionThreshold		= 0.0F;
		float				m_fInactiveThreshold				= 0.0F;

		/// <summary>
		/// A failure here is shown in a message box and not rethrown, so the object can exist with
		/// only part of its settings applied.
		/// </summary>
		public CSATMain()
		{
			try
			{
				Name = "SATMain";
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Start And Duration";
				Settings.EnableInjection = true;
				Settings.EnableIgnition = true;
				Settings.UnitType = "TIME";

				// Both sets of range properties are added because the constructor enables both
				// injection and ignition.
				CStartAndDuration.AddInjectionRangeProperties(this);
				CStartAndDuration.AddIgnitionRangeProperties(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns the summed error count from the three AddDependency calls, or 1 when no coil is
		/// found. For a cylinder the parents are registered on its ignition coil, not on the
		/// cylinder, and PreCalculate looks them up on that same coil.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int			iErrors			= 0;

			try
			{
				// Any type other than Injector is treated as a cylinder or an ignition coil. Any
				// other type would throw at the cast, and the exception handler reports it and
				// cancels processing.
				if (TestObjectTypes.Injector == testObj.Type)
				{
					iErrors += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					CIgnitionCoil			coil			= null;

					if (TestObjectTypes.Cylinder == testObj.Type)
						coil = (CIgnitionCoil)((CCylinder)testObj).IgnitionCoil;
					else coil = (CIgnitionCoil)testObj;

					// A cylinder without a coil is reported and counted, but unlike the exception
					// path this does not cancel processing.
					if (null == coil)
					{
						display.Invoke("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iErrors++;
						return iErrors;
					}

					iErrors += base.AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += base.AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += base.AddDependency(coil, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Each missing item is logged, counted, cancels processing and returns at once. Fields set
		/// after that point then keep whatever values an earlier run left in them.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int					iErrors			= 0;

			try
			{
				string				strUnitType			= "";
				string				strUnits			= "";
				CCalculationProperty	prop				= null;

				if (TestObjectTypes.Injector == testObj.Type)
				{
					m_raw = Parents.Find("RAW", testObj);
					if (null == m_raw)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_tqca = Parents.Find("tqca", testObj);
					if (null == m_tqca)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_trtime = Parents.Find("trtime", testObj);
					if (null == m_trtime)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// The threshold unit type decides whether the thresholds are percentages or
					// physical values that must match the wire's units.
					prop = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					strUnitType = prop.Calculate();

					// The comparison ignores case, so "percentage" and "PERCENTAGE" both select
					// percentage mode.
					m_bUsePercentage = (0 == string.Compare(strUnitType, ThresholdMethods.Percentage.ToString(), true));
					if (false == m_bUsePercentage)
					{
						// The wire is looked up by the test object's name, and only when the
						// thresholds are absolute values.
						CWire			wire		= Configuration.Wiring.Wires.Find(testObj.Name);
						if (null == wire)
						{
							display.Invoke("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}

						CTransducer		trans		= wire.Transducer;
						if (null == trans)
						{
							display.Invoke("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						// An analog wire is always treated as VOLTAGE, whatever its transducer
						// reports.
						strUnits = (WireTypes.Analog == wire.Type) ? "VOLTAGE" : trans.UnitType;

						// This comparison is exact and case-sensitive, unlike the one above. An
						// analog wire passes only when the unit type is exactly "VOLTAGE".
						if (strUnits != strUnitType)
						{
							display.Invoke("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
							display.Invoke("Expected: " + strUnitType, iIndentLevel + 2);
							display.Invoke("Received: " + strUnits, iIndentLevel + 2);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
					}

					prop = GlobalProperties.Find(new CInjectionMainStartAngleProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// float.Parse uses the current culture. A value it cannot read throws, and the
					// catch below logs it and cancels processing.
					m_fStart = float.Parse(prop.Calculate());

					prop = GlobalProperties.Find(new CInjectionMainEndAngleProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fEnd = float.Parse(prop.Calculate());

					// Per-object property names are the test object's name plus a suffix, for
					// example "INJ1 Active Level" for an object named INJ1.
					prop = GlobalProperties.Find(testObj.Name + " Active Level");
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Any value other than "high", in any case, means active low.
					m_bActiveHigh = prop.Calculate().ToLower() == "high";

					prop = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// strUnits is reused here. It now holds the threshold units, which serve as
					// the source units for the Units.ConvertUserToSystem calls below.
					strUnits = prop.Calculate();

					prop = GlobalProperties.Find(testObj.Name + " Polarity");
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Any value other than "unipolar", in any case, selects the four-threshold
					// path.
					m_bUnipolar = prop.Calculate().ToLower() == "unipolar";
					if (m_bUnipolar == true)
					{
						prop = GlobalProperties.Find(testObj.Name + " Low To High Threshold");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fLowToHighThreshold = float.Parse(prop.Calculate());

						prop = GlobalProperties.Find(testObj.Name + " High To Low Threshold");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fHighToLowThreshold = float.Parse(prop.Calculate());

						if (false == m_bUsePercentage)
						{
							// Only absolute thresholds are converted to system units; percentages
							// are used as entered.
							m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnits);
							m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnits);
						}
					}
					else
					{
						prop = GlobalProperties.Find(testObj.Name + " Active Start");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fActiveStartThreshold = float.Parse(prop.Calculate());

						prop = GlobalProperties.Find(testObj.Name + " Active Detection");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fActiveDetectionThreshold = float.Parse(prop.Calculate());

						prop = GlobalProperties.Find(testObj.Name + " Inactive Detection");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fInactiveDetectionThreshold = float.Parse(prop.Calculate());

						prop = GlobalProperties.Find(testObj.Name + " Inactive Threshold");
						if (null == prop)
						{
							display.Invoke("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						m_fInactiveThreshold = float.Parse(prop.Calculate());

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
					// Chooses the coil the same way AddDependencies does, so the parents are
					// looked up on the object they were registered on.
					CIgnitionCoil		coil		= null;

					if (TestObjectTypes.Cylinder == testObj.Type)
						coil = (CIgnitionCoil)((CCylinder)testObj).IgnitionCoil;
					else coil = (CIgnitionCoil)testObj;

					if (null == coil)
					{
						display.Invoke("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iErrors++;
						return iErrors;
					}

					m_raw = Parents.Find("RAW", coil);
					if (null == m_raw)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "RAW.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_tqca = Parents.Find("tqca", coil);
					if (null == m_tqca)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "tqca.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_trtime = Parents.Find("trtime", coil);
					if (null == m_trtime)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + coil.Alias + "trtime.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// These assignments replace any flags left by an earlier injector run, so
					// Calculate takes the unipolar overload with absolute thresholds.
					m_bUsePercentage = false;
					m_bUnipolar = true;

					prop = GlobalProperties.Find(new CIgnitionMainStartAngleProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fStart = float.Parse(prop.Calculate());

					prop = GlobalProperties.Find(new CIgnitionMainEndAngleProperty().Name);
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fEnd = float.Parse(prop.Calculate());

					// Names are built as "<coil name> <property name>", using the coil's name
					// rather than the cylinder's.
					prop = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CActiveLevelProperty().Name));
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_bActiveHigh = prop.Calculate().ToLower() == "high";

					prop = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CLowToHighThresholdProperty().Name));
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// On this path the parsed threshold values are stored without any Units
					// conversion.
					m_fLowToHighThreshold = float.Parse(prop.Calculate());

					prop = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CHighToLowThresholdProperty().Name));
					if (null == prop)
					{
						display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fHighToLowThreshold = float.Parse(prop.Calculate());
				}

				// Sets this calculation's Data size from the RAW parent; Calculate then indexes
				// Data by the current cycle.
				SetDataSize(m_raw);
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}
 
		/// <summary>
		/// Uses only the fields PreCalculate filled in; the overload is chosen by m_bUnipolar.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int					iErrors				= 0;

			try
			{
				float				fResult				= 0.0F;

				if (true == m_bUnipolar)
				{
					// Unipolar overload: it takes the active level, the percentage flag and the
					// two transition thresholds.
					fResult = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd,
						m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
				}
				else
				{
					// Bipolar overload: it takes the active level, the percentage flag and the four
					// thresholds.
					fResult = CStartAndDuration.CalculateSAT(iCurrentCycle, m_raw, m_tqca, m_trtime, m_fStart, m_fEnd,
						m_bActiveHigh, m_bUsePercentage,
						m_fActiveStartThreshold, m_fActiveDetectionThreshold,
						m_fInactiveDetectionThreshold, m_fInactiveThreshold);
				}

				// Each cycle's result is stored in column 0 of that cycle's row.
				Data[iCurrentCycle][0] = fResult;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Only the parent references are cleared. The thresholds and flags stay in place until the
		/// next PreCalculate overwrites them.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int					iErrors				= 0;

			try
			{
				m_raw = null;
				m_tqca = null;
				m_trtime = null;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Starts from the base class file name. Only for a cylinder input is it replaced with
		/// "&lt;alias&gt;.&lt;cylinder alias&gt;.&lt;coil alias&gt;.001"; other inputs keep the
		/// base name. An exception here is reported and counted but does not cancel processing.
		/// </summary>
		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int					iErrors				= 0;

			// The out parameter is assigned before the try so that it has a value even when an
			// exception occurs.
			strFileName = "";

			try
			{
				iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

				if (TestObjectTypes.Cylinder == InputSignals[0].Type)
				{
					CCylinder				cyl				= (CCylinder)InputSignals[0];
					CIgnitionCoil			coil			= cyl.IgnitionCoil;
					strFileName = string.Format("{0}.{1}.{2}.001", Alias, cyl.Alias, coil.Alias);
				}
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!\n\n" +
					"Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iErrors++;
			}

			return iErrors;
		}
	}
}
