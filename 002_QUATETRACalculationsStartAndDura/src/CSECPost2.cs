using System;

using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Configuration;
using QUATETRA.Wiring;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.StartAndDuration {
	/// <summary>
	/// Per-cycle calculation of a second post event angle on an injector signal or ignition coil.
	/// One value is stored per cycle, and the result depends on the RAW and tqca calculations of
	/// the same object.
	/// </summary>
	public class CSECPost2 : CCalculation {
		#region Member Variables

		/// <summary>
		/// Both references are set in PreCalculate and cleared in PostCalculate, so they are valid
		/// only during one processing pass.
		/// </summary>
		private CCalculation m_raw = null;
		private CCalculation m_tqca = null;

		private float m_fStart = 0.0F;
		private float m_fEnd = 0.0F;
		/// <summary>
		/// Chooses which CalculateSEC overload runs. The ignition path always forces this to true,
		/// so ignition never uses the four-threshold form.
		/// </summary>
		private bool m_bUnipolar = false;
		private bool m_bActiveHigh = false;
		/// <summary>
		/// When true, the thresholds stay in the user's own values and are not converted to system
		/// units.
		/// </summary>
		private bool m_bUsePercentage = false;

		private float m_fHighToLowThreshold = 0.0F;
		private float m_fLowToHighThreshold = 0.0F;

		/// <summary>
		/// These four thresholds are read only for non-unipolar signals. The two transition
		/// thresholds above are read only for unipolar signals.
		/// </summary>
		private float m_fActiveStartThreshold = 0.0F;
		private float m_fActiveDetectionThreshold = 0.0F;
		private float m_fInactiveDetectionThreshold = 0.0F;
		private float m_fInactiveThreshold = 0.0F;

		#endregion
		public CSECPost2() {
			try {
				// Editable Name
				base.Name = "SECPost2";

				// Instance settings
				base.Settings.Type = CalculationTypes.Parameter;

				// Calculation Settings:
				// Indicates which group this calculation is a member of.
				// Currently, only used for GUI grouping.  Does not affect calculation results.
				base.Settings.Group = "Start And Duration";

				// Allow menu item to appear in toolstrip's menu
				base.Settings.EnableInjection = true;
				base.Settings.EnableIgnition = true;

				// Define allowable units for this calculation.
				base.Settings.UnitType = "ANGLE";

				// Add calculation properties
				CStartAndDuration.AddInjectionRangeProperties((CCalculation)this);
				// Both property sets are registered because the same class serves injection and
				// ignition objects.
				CStartAndDuration.AddIgnitionRangeProperties((CCalculation)this);
			} catch (Exception Ex) {
				// Alert anyone who may be watching...
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Test Systems.\n\n" + Ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		public override int AddDependencies(
			CTestObject testObj,
			CCalculationCollection calcList,
			CCalculations calculations,
			CCalculationPropertyCollection globalProperties,
			MessageDisplayer2 display,
			int iIndentLevel) {
			int iReturnCode = 0;

			try {
				// Injector objects take the injector path. Any other type is treated as a cylinder
				// or an ignition coil.
				if (testObj.Type == TestObjectTypes.Injector) {
					// only injector signals are possible for now... might be able to reference an ignition RAW signal if need be
					iReturnCode += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iReturnCode += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

				} else {
					// The only supported Ignition raw data is from the ignition coil test object...
					// so convert cylinder test objects to their ignition coil's object
					CIgnitionCoil coil;
					// A cylinder is swapped for its coil because the ignition RAW and tqca are
					// registered under the coil, not the cylinder.
					if (testObj.Type ==TestObjectTypes.Cylinder) {
						coil = ((CCylinder)testObj).IgnitionCoil;
					} else {
						// This cast throws for any other object type, and the catch below turns
						// that into an error count and a cancel.
						coil = (CIgnitionCoil)testObj;
					}
					// This error path returns without calling CancelProcessing, unlike the other
					// error paths.
					if (coil == null) {
						display("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iReturnCode++;
						return iReturnCode;
					}

					// Dependencies are added against the coil, so PreCalculate has to look them up
					// with the same coil.
					iReturnCode += this.AddDependency(coil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iReturnCode += this.AddDependency(coil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}

			} catch (Exception Ex) {
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(Ex.ToString(), iIndentLevel + 2);
				iReturnCode++;
				this.CancelProcessing(display, iIndentLevel + 1);

				return iReturnCode;
			}

			return iReturnCode;
		}

		protected override int PreCalculate(
			CTestObject testObj,
			MessageDisplayer2 display,
			int iIndentLevel) {
			int iReturnCode = 0;
			CCalculationProperty range;
			string strUnitDefinedByUser;

			try {
				if (testObj.Type == TestObjectTypes.Injector) {
					// only injector signals are possible for now... might be able to reference an ignition RAW signal if need be

					// Get the RAW calculation for the virtual object.
					m_raw = Parents.Find("RAW", testObj);
					if (m_raw == null) {
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}

					// Get the tqca calculation for the virtual object.
					m_tqca = Parents.Find("tqca", testObj);
					if (m_tqca == null) {
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						iReturnCode++;
						this.CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}

					// Select calculation properties:
					// ---------------------------------------------------------------------------------------- //

					// Obtain desired units from user
					range = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					strUnitDefinedByUser = range.Calculate();
					// The comparison ignores case, so "percentage" and "Percentage" both select
					// percentage mode.
					this.m_bUsePercentage = string.Compare(strUnitDefinedByUser, ThresholdMethods.Percentage.ToString(), true) == 0;

					// Only do further error checking if a threshold method other then percentage is chosen
					// from the Unit Measurement selection
					if (!this.m_bUsePercentage) {
						// Wires are looked up by the test object's name, so a renamed object will
						// not match its wire.
						CWire wire = Configuration.Wiring.Wires.Find(testObj.Name);
						if (wire == null) {
							display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
							iReturnCode++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}

						CTransducer transducer = wire.Transducer;
						if (transducer == null) {
							display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
							iReturnCode++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}

						// A voltage wire always reports "VOLTAGE" whatever the transducer says.
						// The transducer must still exist, because the check above runs first.
						string strDataUnits = wire.Type == WireTypes.Analog ? "VOLTAGE" : transducer.UnitType;

						// This is an exact, case-sensitive match, unlike the percentage check
						// above. For example, "voltage" against "VOLTAGE" fails here.
						if (strDataUnits != strUnitDefinedByUser) {
							display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
							display("Expected: " + strUnitDefinedByUser, iIndentLevel + 2);
							display("Received: " + strDataUnits, iIndentLevel + 2);
							iReturnCode++;
							this.CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
					}

					// Get start property from user.
					range = GlobalProperties.Find(new CInjectionPost2StartAngleProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					// float.Parse uses the current culture, so a stored "12.5" can fail on a
					// machine that uses a comma as the decimal separator. The catch then cancels
					// processing.
					m_fStart = float.Parse(range.Calculate());

					// Get end property from user.
					range = GlobalProperties.Find(new CInjectionPost2EndAngleProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					m_fEnd = float.Parse(range.Calculate());

					// Get Active Level from the user
					range = GlobalProperties.Find(string.Format("{0} Active Level", testObj.Name));
					if (range == null) {
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					// Any value other than "high", ignoring case, counts as active low.
					m_bActiveHigh = range.Calculate().ToLower() == "high";

					// Obtain the user defined unit selection
					range = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					// The unit name is read before the thresholds and is used only to convert them
					// to system units below.
					string strTransToUseAsDefault = range.Calculate();

					// Get polarity property from user.
					range = GlobalProperties.Find(string.Format("{0} Polarity", testObj.Name));
					if (range == null) {
						display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					// Any value other than "unipolar" selects the four-threshold active and
					// inactive method.
					m_bUnipolar = range.Calculate().ToLower() == "unipolar";

					// If the signal is unipolar, then retrieve the transition thresholds from
					// the gui, otherwise retrive the active thresholds
					if (m_bUnipolar) {
						// Get low to high transition property from user.
						range = GlobalProperties.Find(string.Format("{0} Low To High Threshold", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fLowToHighThreshold = float.Parse(range.Calculate());

						// Get high to low threshold property from user.
						range = GlobalProperties.Find(string.Format("{0} High To Low Threshold", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fHighToLowThreshold = float.Parse(range.Calculate());

						// Only convert the threshold if the begin/ending thresholds are not percentage based...
						if (!m_bUsePercentage) {
							// The conversion happens once here, so Calculate receives thresholds
							// already in system units.
							m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strTransToUseAsDefault);
							m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strTransToUseAsDefault);
						}
					} else {
						// Get Active Start Threshold from the user
						range = GlobalProperties.Find(string.Format("{0} Active Start", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fActiveStartThreshold = float.Parse(range.Calculate());

						// Get Active Detection threshold from the user
						range = GlobalProperties.Find(string.Format("{0} Active Detection", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fActiveDetectionThreshold = float.Parse(range.Calculate());

						// Get Inactive Detection threshold from the user
						range = GlobalProperties.Find(string.Format("{0} Inactive Detection", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fInactiveDetectionThreshold = float.Parse(range.Calculate());

						// Get Inactive Threshold from the user
						range = GlobalProperties.Find(string.Format("{0} Inactive Threshold", testObj.Name));
						if (range == null) {
							display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
							iReturnCode++;
							CancelProcessing(display, iIndentLevel + 1);
							return iReturnCode;
						}
						m_fInactiveThreshold = float.Parse(range.Calculate());

						// Only convert the thresholds if the begin/ending thresholds are not percentage based...
						if (!m_bUsePercentage) {
							m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strTransToUseAsDefault);
							m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strTransToUseAsDefault);
							m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strTransToUseAsDefault);
							m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strTransToUseAsDefault);
						}
					}
					// ---------------------------------------------------------------------------------------- //
				} else {
					// The only supported Ignition raw data is from the ignition coil test object...
					// so convert cylinder test objects to their ignition coil's object
					CIgnitionCoil coil;
					if (testObj.Type == TestObjectTypes.Cylinder) {
						coil = ((CCylinder)testObj).IgnitionCoil;
					} else {
						coil = (CIgnitionCoil)testObj;
					}
					if (coil == null) {
						display("ERROR: " + this.Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						iReturnCode++;
						// This mirrors AddDependencies: a missing coil is counted as an error but
						// does not cancel processing.
						return iReturnCode;
					}

					// Get the RAW calculation for the virtual object.
					m_raw = Parents.Find("RAW", coil);
					if (m_raw == null) {
						// The message names testObj, which may be the cylinder, while the lookup
						// was made against the coil.
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}

					// Get the tqca calculation for the virtual object.
					m_tqca = Parents.Find("tqca", coil);
					if (m_tqca == null) {
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}

					// Select calculation properties:
					// ---------------------------------------------------------------------------------------- //
					// There are currently no adjustable settings for secondary coirl events...
					this.m_bUsePercentage = false;
					this.m_bUnipolar = true;

					// Get start property from user.
					range = GlobalProperties.Find(new CIgnitionPost2StartAngleProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					m_fStart = float.Parse(range.Calculate());

					// Get end property from user.
					range = GlobalProperties.Find(new CIgnitionPost2EndAngleProperty().Name);
					if (range == null) {
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					m_fEnd = float.Parse(range.Calculate());

					// Get Active Level from the user
					range = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CActiveLevelProperty().Name));
					if (range == null) {
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					m_bActiveHigh = range.Calculate().ToLower() == "high";

					// Get low to high transition property from user.
					range = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CLowToHighThresholdProperty().Name));
					if (range == null) {
						display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					// Ignition thresholds are never passed through Units.ConvertUserToSystem, so
					// they are used as entered.
					m_fLowToHighThreshold = float.Parse(range.Calculate());

					// Get high to low threshold property from user.
					range = GlobalProperties.Find(string.Format("{0} {1}", coil.Name, new CHighToLowThresholdProperty().Name));
					if (range == null) {
						display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
						iReturnCode++;
						CancelProcessing(display, iIndentLevel + 1);
						return iReturnCode;
					}
					m_fHighToLowThreshold = float.Parse(range.Calculate());
					// ---------------------------------------------------------------------------------------- //
				}

				// The actual calculation will only perform on cycles, not coils... so make the data size equal
				// to the number of cycles.
				this.SetDataSize(m_raw);
			} catch (Exception Ex) {
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(Ex.ToString(), iIndentLevel + 2);
				iReturnCode++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iReturnCode;
		}

		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			MessageDisplayer2 display,
			int iIndentLevel) {
			int iReturnCode = 0;

			try {
				float fReturnValue = 0;

				// Calculate
				if (m_bUnipolar) {
					// Unipolar form: it uses only the active level, the percentage flag and the
					// two transition thresholds.
					fReturnValue = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca, this.m_fStart, this.m_fEnd,
					this.m_bActiveHigh, this.m_bUsePercentage, this.m_fHighToLowThreshold, this.m_fLowToHighThreshold);
				} else {
					fReturnValue = CStartAndDuration.CalculateSEC(iCurrentCycle, m_raw, m_tqca, this.m_fStart, this.m_fEnd,
					this.m_bActiveHigh, this.m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
				}

				// Store Value
				this.Data[iCurrentCycle][0] = fReturnValue;
			} catch (Exception Ex) {
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(Ex.ToString(), iIndentLevel + 2);
				iReturnCode++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iReturnCode;
		}

		protected override int PostCalculate(
			CTestObject testObj,
			MessageDisplayer2 display,
			int iIndentLevel) {
			int iReturnCode = 0;

			try {
				// Release references to signals
				m_raw = null;
				m_tqca = null;

			} catch (Exception Ex) {
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(Ex.ToString(), iIndentLevel + 2);
				iReturnCode++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iReturnCode;
		}

		protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel) {
			int iReturnCode = 0;
			strFileName = "";

			try {
				iReturnCode += base.SetFile(out strFileName, file, display, iIndentLevel);

				// Cylinder inputs get the cylinder and coil aliases in the file name so that
				// output files from different cylinders stay distinct.
				if (TestObjectTypes.Cylinder == InputSignals[0].Type) {
					CCylinder injector = (CCylinder)InputSignals[0];
					// A null coil makes the Format call below throw, and the catch reports it as
					// an error.
					CIgnitionCoil coil = injector.IgnitionCoil;

					strFileName = string.Format("{0}.{1}.{2}.001", this.Alias, injector.Alias, coil.Alias);
				}
			} catch (Exception e) {
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iReturnCode++;
			}

			return iReturnCode;
		}
	}
}
