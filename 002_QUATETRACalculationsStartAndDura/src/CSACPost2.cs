/*
 * Computes one angle value per cycle for an injector, ignition coil or cylinder by handing the RAW
 * signal and its tqca angle axis to CStartAndDuration.CalculateSAC together with a start/end angle
 * window and switching thresholds. AddDependencies registers RAW and tqca, taken from the injector
 * itself or from the ignition coil for coils and cylinders. PreCalculate must run before
 * Calculate: it resolves those parent calculations and reads every setting into fields that
 * Calculate only reads. PostCalculate drops the parent references, and SetFile adds the coil alias
 * to the output name for cylinders.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

using QUATETRA.Configuration;

using QUATETRA.Engine;

using QUATETRA.FileIO;

using QUATETRA.Instruments;

using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Both PreCalculate branches fill the same fields, so Calculate needs no test-object check.
	/// The ignition branch always leaves m_bUnipolar true and m_bUsePercentage false.
	/// </summary>
	public class CSACPost2 : CCalculation
	{
		/// <summary>
		/// RAW signal calculation resolved in PreCalculate and set to null in PostCalculate. Its
		/// size also sets this calculation's data size.
		/// </summary>
		private CCalculation m_raw;
		/// <summary>
		/// Angle-axis calculation passed with m_raw to CalculateSAC. It is resolved and released at
		/// the same points as m_raw.
		/// </summary>
		private CCalculation m_tqca;
		/// <summary>
		/// Start and end angles of the window, read from the Post2 start/end properties of the
		/// injection or ignition group.
		/// </summary>
		private float m_fStart;
		private float m_fEnd;
		/// <summary>
		/// Chooses which CalculateSAC overload runs: the two transition thresholds when true, the
		/// four active/inactive thresholds when false.
		/// </summary>
		private bool m_bUnipolar;
		private bool m_bActiveHigh;
		/// <summary>
		/// When true, thresholds stay as entered. When false, injector thresholds are converted
		/// from the configured threshold units to system units.
		/// </summary>
		private bool m_bUsePercentage;
		/// <summary>
		/// Used only in unipolar mode.
		/// </summary>
		private float m_fHighToLowThreshold;
		private float m_fLowToHighThreshold;
		/// <summary>
		/// These four are used only in bipolar mode, which only the injector branch can select.
		/// </summary>
		private float m_fActiveStartThreshold;
		private float m_fActiveDetectionThreshold;
		private float m_fInactiveDetectionThreshold;
		private float m_fInactiveThreshold;

		/// <summary>Constructor.</summary>
		public CSACPost2()
		{
			// Any exception here is shown in a message box and not rethrown, so the object is
			// still created even if its range properties were not all added.
			try
			{
				this.Name = "SACPost2";
				this.Settings.Type = CalculationTypes.Parameter;
				this.Settings.Group = "Start And Duration";

				this.Settings.EnableInjection = true;
				this.Settings.EnableIgnition = true;

				this.Settings.UnitType = "ANGLE";

				// Both property sets are added because the same calculation serves both injection
				// and ignition test objects.
				CStartAndDuration.AddInjectionRangeProperties(this);
				CStartAndDuration.AddIgnitionRangeProperties(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>AddDependencies</summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// An injector object owns its own RAW and tqca signals; cylinders and coils
				// instead take them from the ignition coil.
				if (TestObjectTypes.Injector == testObj.Type)
				{
					iErrors += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					// A cylinder supplies its ignition coil. Any other non-injector object is cast
					// straight to CIgnitionCoil, and a cast of another type throws, which the
					// catch block counts as an error.
					CIgnitionCoil ic;
					if (TestObjectTypes.Cylinder == testObj.Type)
					{
						ic = ((CCylinder)testObj).IgnitionCoil;
					}
					else
					{
						ic = (CIgnitionCoil)testObj;
					}
					// A cylinder with no coil is reported as one error and the method returns at
					// once, without calling CancelProcessing.
					if (null == ic)
					{
						display.Invoke("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iErrors++;
						return iErrors;
					}
					iErrors += this.AddDependency(ic, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += this.AddDependency(ic, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception ex)
			{
				// Any exception, including a failed cast, is logged with its full text, counted
				// once, and processing is cancelled.
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>PreCalculate</summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// Every failed lookup below follows the same pattern: report the problem, count
				// one error, cancel processing and return. Fields read before the failure keep
				// their new values.
				string strReferenceUnitType;
				string strUnitType;
				CCalculationProperty property = null;

				// The injector branch reads the injection settings, which may be unipolar or
				// bipolar and may use percentage thresholds. The other branch reads ignition
				// settings and is always unipolar and absolute.
				if (TestObjectTypes.Injector == testObj.Type)
				{
					this.m_raw = base.Parents.Find("RAW", testObj);
					if (null == this.m_raw)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					this.m_tqca = base.Parents.Find("tqca", testObj);
					if (null == this.m_tqca)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// The threshold unit type decides both percentage mode and the unit type the
					// wire must match.
					property = this.GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					strReferenceUnitType = property.Calculate();
					// The comparison ignores case. For example, "percentage" also selects
					// percentage mode.
					m_bUsePercentage = 0 == string.Compare(strReferenceUnitType, ThresholdMethods.Percentage.ToString(), true);

					// Absolute thresholds are only meaningful if the wire's unit type matches the
					// reference unit type. Percentage thresholds skip the wire and transducer
					// lookups entirely.
					if (!this.m_bUsePercentage)
					{
						CWire wire = this.Configuration.Wiring.Wires.Find(testObj.Name);
						if (null == wire)
						{
							display.Invoke("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						CTransducer transducer = wire.Transducer;
						if (null == transducer)
						{
							display.Invoke("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						// Analog wires are compared as "VOLTAGE" whatever unit type the
						// transducer reports.
						strUnitType = WireTypes.Analog == wire.Type ? "VOLTAGE" : transducer.UnitType;
						// This test uses plain string equality, so it is case-sensitive, unlike
						// the percentage test above.
						if (strUnitType != strReferenceUnitType)
						{
							display.Invoke("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
							display.Invoke("Expected: " + strReferenceUnitType, iIndentLevel + 2);
							display.Invoke("Received: " + strUnitType, iIndentLevel + 2);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
					}

					//obtain settings
					property = this.GlobalProperties.Find(new CInjectionPost2StartAngleProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// float.Parse throws on text it cannot read, and the catch block then turns
					// that into one error.
					this.m_fStart = float.Parse(property.Calculate());

					property = this.GlobalProperties.Find(new CInjectionPost2EndAngleProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_fEnd = float.Parse(property.Calculate());

					// Per-object settings are found by prefixing the test object's name. For an
					// injector named "Inj1", the key is "Inj1 Active Level".
					property = this.GlobalProperties.Find(testObj.Name + " Active Level");
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Only the text "high", in any case, makes the signal active high. Any other
					// value means active low.
					this.m_bActiveHigh = ("high" == property.Calculate().ToLower());

					property = this.GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					string strThresholdUnits = property.Calculate();

					property = this.GlobalProperties.Find(testObj.Name + " Polarity");
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					// Any polarity text other than "unipolar" selects bipolar mode and the
					// four-threshold branch.
					this.m_bUnipolar = ("unipolar" == property.Calculate().ToLower());

					if (this.m_bUnipolar)
					{
						property = this.GlobalProperties.Find(testObj.Name + " Low To High Threshold");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fLowToHighThreshold = float.Parse(property.Calculate());

						property = this.GlobalProperties.Find(testObj.Name + " High To Low Threshold");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fHighToLowThreshold = float.Parse(property.Calculate());

						if (!this.m_bUsePercentage)
						{
							// The conversion is cast back to float because the fields are float.
							this.m_fLowToHighThreshold = (float)this.Units.ConvertUserToSystem(m_fLowToHighThreshold, strThresholdUnits);
							this.m_fHighToLowThreshold = (float)this.Units.ConvertUserToSystem(m_fHighToLowThreshold, strThresholdUnits);
						}
					}
					else
					{
						property = this.GlobalProperties.Find(testObj.Name + " Active Start");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fActiveStartThreshold = float.Parse(property.Calculate());

						property = this.GlobalProperties.Find(testObj.Name + " Active Detection");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fActiveDetectionThreshold = float.Parse(property.Calculate());

						property = this.GlobalProperties.Find(testObj.Name + " Inactive Detection");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

						property = this.GlobalProperties.Find(testObj.Name + " Inactive Threshold");
						if (null == property)
						{
							display.Invoke("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
							iErrors++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						this.m_fInactiveThreshold = float.Parse(property.Calculate());

						if (!this.m_bUsePercentage)
						{
							// All four bipolar thresholds are converted with the same threshold
							// units read above.
							this.m_fActiveStartThreshold = (float)this.Units.ConvertUserToSystem(m_fActiveStartThreshold, strThresholdUnits);
							this.m_fActiveDetectionThreshold = (float)this.Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strThresholdUnits);
							this.m_fInactiveDetectionThreshold = (float)this.Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strThresholdUnits);
							this.m_fInactiveThreshold = (float)this.Units.ConvertUserToSystem(m_fInactiveThreshold, strThresholdUnits);
						}
					}
				}
				else
				{
					CIgnitionCoil ic;
					if (TestObjectTypes.Cylinder == testObj.Type)
					{
						ic = ((CCylinder)testObj).IgnitionCoil;
					}
					else
					{
						ic = (CIgnitionCoil)testObj;
					}

					// Same null-coil case as in AddDependencies: one error and an immediate
					// return, without cancelling.
					if (null == ic)
					{
						display.Invoke("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iErrors++;
						return iErrors;
					}

					// Parents are looked up on the coil rather than on testObj, matching the
					// dependencies registered on the coil in AddDependencies.
					this.m_raw = base.Parents.Find("RAW", ic);
					if (null == m_raw)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					this.m_tqca = base.Parents.Find("tqca", ic);
					if (null == m_tqca)
					{
						display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// Ignition thresholds are always absolute, unipolar and used exactly as
					// parsed, with no unit conversion.
					this.m_bUsePercentage = false;
					this.m_bUnipolar = true;

					//obtain settings
					property = this.GlobalProperties.Find(new CIgnitionPost2StartAngleProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_fStart = float.Parse(property.Calculate());

					property = this.GlobalProperties.Find(new CIgnitionPost2EndAngleProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_fEnd = float.Parse(property.Calculate());

					// Coil property keys join the coil name and the property class's Name with a
					// space.
					property = this.GlobalProperties.Find(ic.Name + " " + new CActiveLevelProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_bActiveHigh = ("high" == property.Calculate().ToLower());

					property = this.GlobalProperties.Find(ic.Name + " " + new CLowToHighThresholdProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_fLowToHighThreshold = float.Parse(property.Calculate());

					property = this.GlobalProperties.Find(ic.Name + " " + new CHighToLowThresholdProperty().Name);
					if (null == property)
					{
						display.Invoke("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
						iErrors++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					this.m_fHighToLowThreshold = float.Parse(property.Calculate());
				}

				// Output storage is sized to match RAW, so Calculate can index by the same cycle
				// numbers.
				this.SetDataSize(this.m_raw);
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>Calculate</summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				float fTemp = 0;
				// m_bUnipolar selects the overload, so the thresholds passed are the ones
				// PreCalculate filled for that mode.
				if (this.m_bUnipolar)
				{
					fTemp = CStartAndDuration.CalculateSAC(
								  iCurrentCycle, m_raw, m_tqca,
								  m_fStart, m_fEnd,
								  m_bActiveHigh, m_bUsePercentage,
								  m_fHighToLowThreshold, m_fLowToHighThreshold);
				}
				else
				{
					fTemp = CStartAndDuration.CalculateSAC(
								  iCurrentCycle, m_raw, m_tqca,
								  m_fStart, m_fEnd,
								  m_bActiveHigh, m_bUsePercentage,
								  m_fActiveStartThreshold, m_fActiveDetectionThreshold,
								  m_fInactiveDetectionThreshold, m_fInactiveThreshold);
				}
				// Exactly one value is stored per cycle, in column 0 of that cycle's row.
				base.Data[iCurrentCycle][0] = fTemp;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>PostCalculate</summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// Only the parent references are cleared. The parsed settings stay in place until
				// the next PreCalculate overwrites them.
				this.m_raw = null;
				this.m_tqca = null;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.ToString(), iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			strFileName = "";

			try
			{
				// The base name is computed first and kept for every input type except a cylinder.
				iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);
				// For a cylinder input, the name combines this alias, the cylinder alias and its
				// coil alias. Aliases "A", "C1" and "IC1" give "A.C1.IC1.001".
				if (TestObjectTypes.Cylinder == this.InputSignals[0].Type)
				{
					CCylinder cyl = (CCylinder)this.InputSignals[0];
					CIgnitionCoil ic = cyl.IgnitionCoil;
					strFileName = string.Format("{0}.{1}.{2}.001", this.Alias, cyl.Alias, ic.Alias);
				}
			}
			catch (Exception ex)
			{
				// Errors from the base call are already in iErrors. An exception adds one more
				// error and leaves strFileName at whatever was assigned before it.
				display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iErrors++;
			}

			return iErrors;
		}
	}
}
