/*
 * Computes a per-cycle pilot start-and-duration value in angle units for an injector, a cylinder
 * or an ignition coil. AddDependencies registers the RAW and tqca calculations it reads. They come
 * from the injector itself, or from the ignition coil for cylinders and coils. PreCalculate must
 * run before Calculate: it resolves those parents and loads the window angles, active level,
 * polarity and thresholds into fields, which Calculate passes each cycle to
 * CStartAndDuration.CalculateSAC before storing the result in Data. PostCalculate then drops the
 * parent references, and each override reports failures by returning an error count and writing to
 * the display callback.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Instruments;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
	public class CSACPilot1 : CCalculation
	{
		#region Private Instance Variables
		/// <summary>
		/// Parent calculation holding the sampled signal for the object (or its coil); set in
		/// PreCalculate, read each cycle by Calculate and set to null in PostCalculate.
		/// </summary>
		private CCalculation	m_raw;
		/// <summary>
		/// Second parent calculation, with the same lifetime as m_raw; both are always handed to
		/// CalculateSAC together.
		/// </summary>
		private CCalculation	m_tqca;

		/// <summary>
		/// Angle window parsed from the pilot 1 start and end properties, injection or ignition set
		/// depending on the object type.
		/// </summary>
		private float	m_fStart;
		private float	m_fEnd;

		/// <summary>
		/// Chooses the CalculateSAC overload: true uses the two transition thresholds, false the
		/// four active/inactive thresholds. The ignition path forces it to true.
		/// </summary>
		private bool	m_bUnipolar;
		/// <summary>
		/// True only when the active level property reads "high" in any letter case; any other text
		/// means active low.
		/// </summary>
		private bool	m_bActiveHigh;
		/// <summary>
		/// True when the threshold unit type equals the Percentage method name, ignoring case;
		/// thresholds then stay as entered and skip unit conversion.
		/// </summary>
		private bool	m_bUsePercentage;

		/// <summary>
		/// Thresholds for the unipolar overload, read on the injector path only when polarity is
		/// unipolar and always on the ignition path.
		/// </summary>
		private float	m_fHighToLowThreshold;
		private float	m_fLowToHighThreshold;

		/// <summary>
		/// Thresholds for the other overload, read only on the injector path when polarity is not
		/// unipolar.
		/// </summary>
		private float	m_fActiveStartThreshold;
		private float	m_fActiveDetectionThreshold;
		private float	m_fInactiveDetectionThreshold;
		private float	m_fInactiveThreshold;
		#endregion

		/// <summary>
		/// Marks the calculation as an angle-valued parameter that can run on both injection and
		/// ignition objects, and adds the range properties for each. An exception is shown in a
		/// message box rather than rethrown, so construction still completes with whatever settings
		/// were applied before it.
		/// </summary>
		public CSACPilot1()
		{
			try
			{
				Name = "SACPilot1";
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Start And Duration";

				Settings.EnableInjection = true;
				Settings.EnableIgnition = true;
				Settings.UnitType = "ANGLE";

				CStartAndDuration.AddInjectionRangeProperties(this);
				CStartAndDuration.AddIgnitionRangeProperties(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" +
								ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		#region
		/// <summary>
		/// Injector objects depend on their own RAW and tqca; cylinders and ignition coils depend
		/// on the coil's RAW and tqca instead.
		/// </summary>
		public override int AddDependencies(
			CTestObject testObj, CCalculationCollection calcList,
			CCalculations calculations, CCalculationPropertyCollection globalProperties,
			MessageDisplayer2 display, int iIndentLevel)
		{
			// Sum of the error counts returned by each AddDependency call plus any failures found
			// here.
			int		iErrors = 0;

			try
			{
				if (TestObjectTypes.Injector == testObj.Type)
				{
					iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
				else
				{
					CIgnitionCoil		ignitionCoil;

					// Any object that is neither an injector nor a cylinder is cast to an ignition
					// coil, and an InvalidCastException is caught below as an error.
					if (TestObjectTypes.Cylinder == testObj.Type)
						ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
					else
						ignitionCoil = (CIgnitionCoil)testObj;

					// Reports a cylinder without a coil and returns early, unlike the other
					// failures, without cancelling processing.
					if (null == ignitionCoil)
					{
						display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						++iErrors;
						return(iErrors);
					}


					// Dependencies are registered on the coil object, not on the cylinder, so a
					// cylinder reads the RAW and tqca calculations of its coil.
					iErrors += AddDependency(ignitionCoil, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
					iErrors += AddDependency(ignitionCoil, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				}
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(exc.ToString(), iIndentLevel + 2);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}


			return(iErrors);
		}
		#endregion

		#region

		/// <summary>
		/// Every lookup below returns at the first missing item, so fields set before the failure
		/// keep their new values while later fields keep values from an earlier run.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int						iErrors = 0;

			try
			{
				string				strExpectedUnitType;
				string				strUnitType;
				CCalculationProperty	property = null;


				if (TestObjectTypes.Injector == testObj.Type)
				{
					m_raw = Parents.Find("RAW", testObj);
			
					if (null == m_raw)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_tqca = Parents.Find("tqca", testObj);
			
					if (null == m_tqca)
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// The unit type value serves twice: it selects percentage mode, and in
					// absolute mode it must match the wire's unit type.
					property = GlobalProperties.Find(new CInjectionThresholdUnitTypeProperty().Name);

					if (null == property)
					{
						display("*** ERROR *** Unable to find threshold unit type property", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					strExpectedUnitType = property.Calculate();

					// Case-insensitive, so a value such as "percentage" still selects percentage
					// mode and skips the wire check entirely.
					m_bUsePercentage = 0 == String.Compare(strExpectedUnitType, ThresholdMethods.Percentage.ToString(), true);


					if (false == m_bUsePercentage)
					{
						// The wire is found by the test object's name, and a transducer is
						// required even for analog wires.
						CWire		wire = Configuration.Wiring.Wires.Find(testObj.Name);

						if (null == wire)
						{
							display("*** ERROR *** Unable to find wire.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						CTransducer	transducer = wire.Transducer;

						if (null == transducer)
						{
							display("*** ERROR *** Unable to find transducer.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}


						// Analog wires count as VOLTAGE whatever their transducer says; the
						// comparison below is exact and case-sensitive, unlike the percentage
						// check.
						strUnitType = (WireTypes.Analog == wire.Type ? "VOLTAGE":transducer.UnitType);

						if (strUnitType != strExpectedUnitType)
						{
							display("*** ERROR *** Incompatible unit types", iIndentLevel + 1);
							display("Expected: " + strExpectedUnitType, iIndentLevel + 2);
							display("Received: " + strUnitType, iIndentLevel + 2);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}
					}

					property = GlobalProperties.Find(new CInjectionPilot1StartAngleProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// float.Parse uses the current culture and throws on malformed text; the catch
					// below counts that as one error and cancels processing.
					m_fStart = float.Parse(property.Calculate());

					property = GlobalProperties.Find(new CInjectionPilot1EndAngleProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_fEnd = float.Parse(property.Calculate());

					// Per-object settings are looked up by the object's name plus a suffix, so an
					// object named X needs a property named "X Active Level".
					property = GlobalProperties.Find(String.Format("{0} Active Level", testObj.Name));
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_bActiveHigh = "high" == property.Calculate().ToLower();

					property = GlobalProperties.Find(new CInjectionThresholdUnitsProperty().Name);

					if (property == null)
					{
						display("*** ERROR *** Unable to find threshold unit property", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// strUnitType is reused here to hold the units the thresholds were entered in,
					// used for conversion below.
					strUnitType = property.Calculate();

					property = GlobalProperties.Find(String.Format("{0} Polarity", testObj.Name));
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find polarity property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// Any polarity text other than "unipolar", in any case, selects the
					// four-threshold path.
					m_bUnipolar = "unipolar" == property.Calculate().ToLower();

					if (true == m_bUnipolar)
					{
						property = GlobalProperties.Find(String.Format("{0} Low To High Threshold", testObj.Name));

						if (null == property)
						{
							display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fLowToHighThreshold = float.Parse(property.Calculate());

						property = GlobalProperties.Find(String.Format("{0} High To Low Threshold", testObj.Name));
			
						if (null == property)
						{
							display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fHighToLowThreshold = float.Parse(property.Calculate());

						// Absolute thresholds are converted from user units to system units;
						// percentages are left unchanged.
						if (false == m_bUsePercentage)
						{
							m_fLowToHighThreshold = (float)Units.ConvertUserToSystem(m_fLowToHighThreshold, strUnitType);

							m_fHighToLowThreshold = (float)Units.ConvertUserToSystem(m_fHighToLowThreshold, strUnitType);
						}
					}
					else
					{
						property = GlobalProperties.Find(String.Format("{0} Active Start", testObj.Name));

						if (null == property)
						{
							display("*** ERROR *** Unable to find active start threshold property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fActiveStartThreshold = float.Parse(property.Calculate());

						property = GlobalProperties.Find(String.Format("{0} Active Detection", testObj.Name));

						if (null == property)
						{
							display("*** ERROR *** Unable to find active detection threshold property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fActiveDetectionThreshold = float.Parse(property.Calculate());

						property = GlobalProperties.Find(String.Format("{0} Inactive Detection", testObj.Name));

						if (null == property)
						{
							display("*** ERROR *** Unable to find inactive detection threshold property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fInactiveDetectionThreshold = float.Parse(property.Calculate());

						property = GlobalProperties.Find(String.Format("{0} Inactive Threshold", testObj.Name));

						if (null == property)
						{
							display("*** ERROR *** Unable to find inactive threshold property.", iIndentLevel + 1);
							++iErrors;
							CancelProcessing(display, iIndentLevel + 1);
							return(iErrors);
						}

						m_fInactiveThreshold = float.Parse(property.Calculate());

						if (false == m_bUsePercentage)
						{
							// All four bipolar thresholds use the same units property read above.
							m_fActiveStartThreshold = (float)Units.ConvertUserToSystem(m_fActiveStartThreshold, strUnitType);

							m_fActiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fActiveDetectionThreshold, strUnitType);

							m_fInactiveDetectionThreshold = (float)Units.ConvertUserToSystem(m_fInactiveDetectionThreshold, strUnitType);

							m_fInactiveThreshold = (float)Units.ConvertUserToSystem(m_fInactiveThreshold, strUnitType);
						}
					}
				}
				else
				{			
					// Resolves the coil the same way AddDependencies does, so the parents found
					// here are the ones registered there.
					CIgnitionCoil		ignitionCoil;

					if (TestObjectTypes.Cylinder == testObj.Type)
						ignitionCoil = ((CCylinder)testObj).IgnitionCoil;
					else
						ignitionCoil = (CIgnitionCoil)testObj;

					if (null == ignitionCoil)
					{
						display("ERROR: " + Alias + ": Ignition Coil for " + testObj.Name + " is unavailable.", iIndentLevel + 1);
						++iErrors;
						return(iErrors);
					}

					m_raw = Parents.Find("RAW", ignitionCoil);
			
					if (null == m_raw)
					{
						display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "RAW.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_tqca = Parents.Find("tqca", ignitionCoil);
			
					if (null == m_tqca)
					{
						display("*** ERROR *** Unable to find calculation: " + ignitionCoil.Alias + "tqca.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// The ignition path always uses absolute thresholds and the unipolar overload,
					// so the percentage and unit settings read on the injector path have no
					// effect here.
					m_bUsePercentage = false;
					m_bUnipolar = true;

					property = GlobalProperties.Find(new CIgnitionPilot1StartAngleProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_fStart = float.Parse(property.Calculate());

					property = GlobalProperties.Find(new CIgnitionPilot1EndAngleProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_fEnd = float.Parse(property.Calculate());

					// Coil property names join the coil's name and the Name of a new property
					// instance, whereas the injector path uses literal suffixes.
					property = GlobalProperties.Find(ignitionCoil.Name + " " + new CActiveLevelProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find active level property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_bActiveHigh = "high" == property.Calculate().ToLower();

					property = GlobalProperties.Find(ignitionCoil.Name + " " + new CLowToHighThresholdProperty().Name);

					if (null == property)
					{
						display("*** ERROR *** Unable to find low to high threshold property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					// Ignition thresholds are used exactly as parsed; they never pass through
					// Units.ConvertUserToSystem.
					m_fLowToHighThreshold = float.Parse(property.Calculate());

					property = GlobalProperties.Find(ignitionCoil.Name + " " + new CHighToLowThresholdProperty().Name);
			
					if (null == property)
					{
						display("*** ERROR *** Unable to find high to low transition property.", iIndentLevel + 1);
						++iErrors;
						CancelProcessing(display, iIndentLevel + 1);
						return(iErrors);
					}

					m_fHighToLowThreshold = float.Parse(property.Calculate());
				}

				// Sizes this calculation's Data to match m_raw; reached only after every lookup on
				// the chosen path succeeded.
				SetDataSize(m_raw);
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(exc.ToString(), iIndentLevel + 2);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}


			return(iErrors);
		}
		#endregion

		#region
		/// <summary>
		/// Relies entirely on fields filled by PreCalculate; the result for a cycle is written to
		/// column 0 of that cycle's row in Data.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iErrors = 0;
								
			try
			{
				float	fValue = 0;

				// The same window, active level and percentage flag feed both overloads; only the
				// threshold set differs.
				if (true == m_bUnipolar)
				{
					fValue = CStartAndDuration.CalculateSAC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fHighToLowThreshold, m_fLowToHighThreshold);
				}
				else
				{
					fValue = CStartAndDuration.CalculateSAC(iCurrentCycle, m_raw, m_tqca, m_fStart, m_fEnd, m_bActiveHigh, m_bUsePercentage, m_fActiveStartThreshold, m_fActiveDetectionThreshold, m_fInactiveDetectionThreshold, m_fInactiveThreshold);
				}

				Data[iCurrentCycle][0] = fValue;
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(exc.ToString(), iIndentLevel + 2);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}
									

			return(iErrors);
		}
		#endregion

		#region
		/// <summary>
		/// Clearing the parent references ends the pairing made in PreCalculate; a later Calculate
		/// without a new PreCalculate would pass null parents.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iErrors = 0;
								
			try
			{
				m_raw = null;
				m_tqca = null;
			}
			catch (Exception exc)
			{
				display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display(exc.ToString(), iIndentLevel + 2);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return(iErrors);
		}
		#endregion

		#region
		protected override int SetFile(out String strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
		{
			int		iErrors = 0;

			// The out parameter is assigned before the try so it has a value even when the catch
			// returns.
			strFileName = "";

			try
			{
				// The base class sets the file name first; only cylinder inputs replace it below.
				iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

				// Only the first input signal decides the naming scheme.
				if (TestObjectTypes.Cylinder == InputSignals[0].Type)
				{
					CCylinder			cylinder = (CCylinder)InputSignals[0];
					CIgnitionCoil		ignitionCoil = cylinder.IgnitionCoil;

					// Joins the calculation, cylinder and coil aliases, e.g. aliases A, C1 and K1
					// give "A.C1.K1.001".
					strFileName = String.Format("{0}.{1}.{2}.001", Alias, cylinder.Alias, ignitionCoil.Alias);
				}
			}
			catch (Exception exc)
			{
				// An exception here is counted and reported but, unlike the other overrides, does
				// not cancel processing.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n" + exc.ToString() + "\n", iIndentLevel);
				++iErrors;
			}


			return(iErrors);
		}
		#endregion
	}
}
