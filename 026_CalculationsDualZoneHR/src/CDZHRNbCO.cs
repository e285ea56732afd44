namespace Calculations.DualZoneHR
{
	using System;
	using System.Windows.Forms;

	using QUATETRA.Calculations;
	using QUATETRA.Common;
	using QUATETRA.Configuration;
	using QUATETRA.Engine;

	/// <summary>
	/// Reports, for each engine cycle, the moles of CO read from the DZDQ parent calculation; apart
	/// from its name and the getter it calls, it mirrors the CH4 calculation line for line, so a
	/// change to one should usually be made in both.
	/// </summary>
	public class CDZHRNbCO : CCalculation
	{
		///////////////////////////////////////////////////////////////
		#region Data Members
		private CDZHRdQ m_dQ;
		#endregion /* Data Members */
		///////////////////////////////////////////////////////////////

		///////////////////////////////////////////////////////////////
		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CDZHRNbCO()
		{
			// The name "Nb_CO" is how other calculations and the test setup refer to this result,
			// so renaming it breaks any lookup made by name.
			this.Name = "Nb_CO";
			// CYCLE type means one value is stored per engine cycle, which is why Calculate writes
			// a single slot of Data at iCurrentCycle.
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Dual Zone Heat Release";
			this.Settings.UnitType = "MOLE";
			// Enabled per cylinder, so each cylinder gets its own instance, and the DZDQ parent is
			// found through the test object's alias.
			this.Settings.EnableCylinder = true;

			// Add EGR Rate Global Properties
			AddEGRRateProperties();

			// Add Relative Humidity Global Properties
			AddRelativeHumidityProperties();

			// Add Exhaust Pressure Global Properties
			AddExhaustPressureProperties();

			// Add Exhaust Temperature Global Properties
			AddExhaustTemperatureProperties();

			// Add Intake Flow Rate Global Properties
			AddIntakeFlowRateProperties();

			// Add Intake Pressure Global Properties
			AddIntakePressureProperties();

			// Add Intake Temperature Global Properties
			AddIntakeTemperatureProperties();

			// Add Air Fuel Ratio Global Properties
			AddAirFuelRatioProperties();
			
			// The fuel composition, heating value and added gas mass properties are registered
			// even though this class never reads them, so they appear as global settings for the
			// dual zone model it depends on.
			GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());
			GlobalProperties.Add(new DZHR_FuelFlowRateProperty());
			GlobalProperties.Add(new DZHR_SW_k_FuelProperty());
			GlobalProperties.Add(new DZHR_NumAtomsCProperty());
			GlobalProperties.Add(new DZHR_NumAtomsHProperty());
			GlobalProperties.Add(new DZHR_NumAtomsOProperty());
			GlobalProperties.Add(new DZHR_MassAddH2Property());
			GlobalProperties.Add(new DZHR_MassAddCOProperty());
			GlobalProperties.Add(new DZHR_MassAddCO2Property());
			GlobalProperties.Add(new DZHR_MassAddN2Property());
			GlobalProperties.Add(new DZHR_MassAddCH4Property());
			GlobalProperties.Add(new DZHR_LHV_FuelProperty());
		}
		#endregion /* Constructors */
		///////////////////////////////////////////////////////////////

		///////////////////////////////////////////////////////////////
		#region Methods
		/// <summary>
		/// Overrides the CCalculation.AddDependencies method to allow 
		/// dependencies to be added to a calculation at runtime. This 
		/// should be used only for those calculations that have a 
		/// dynamic number of calculation objects to use. For example, 
		/// a LogPxdV data object can add dependencies to all RPxdV 
		/// calculations if it finds them.
		/// </summary>
		/// <param name="testObj">The current test object to calculate 
		/// the point for.</param>
		/// <param name="calcList">The current CCalculationCollection.</param>
		/// <param name="calculations">The CCalculations object that 
		/// manages this CCalculation.</param>
		/// <param name="globalProperties">A <see cref="CCalculationPropertyCollection"/> containing the calculation global properties.</param>
		/// <param name="display">A MessageDisplayer.</param>
		/// <param name="iIndentLevel">A value indicating the level of indentation.</param>
		/// <returns>An int representing the number of errors that occurred 
		/// during processing.</returns>
		public override int AddDependencies(CTestObject testObj, 
											CCalculationCollection calcList, CCalculations calculations,
											CCalculationPropertyCollection globalProperties,
											CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			// Errors are counted rather than thrown; the caller treats any nonzero return as a
			// failure of this step.
			int iCount = 0;

			try
			{
				// Base dependencies are added first, then DZDQ, so the parent result exists before
				// PreCalculate looks it up.
				iCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				// The name must match the lookup in PreCalculate exactly, or Parents.Find returns
				// null and processing is cancelled.
				iCount += base.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception ex)
			{
				// Any exception is reported through the displayer and counted as one error, so one
				// failing calculation does not stop the others.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iCount++;
			}

			return iCount;
		}

		/// <summary>
		/// Overrides the CCalculation.PreCalculate method.
		/// </summary>
		/// <param name="testObj">The current test object to calculate 
		/// the point for.</param>
		/// <param name="display">A MessageDisplayer.</param>
		/// <param name="iIndentLevel">A value indicating the level of indentation.</param>
		/// <returns>An int representing the number of errors that occurred 
		/// during processing.</returns>
		protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iCount = 0;

			try
			{
				// The cast assumes the calculation registered as DZDQ is a CDZHRdQ; any other type
				// throws InvalidCastException, which is caught below and counted.
				m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

				if (null == m_dQ)
				{
					// The message joins the alias and the name so the user can see which
					// cylinder's parent calculation is missing.
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ",
						iIndentLevel + 1);
					++iCount;

					// If a parent cannot be found it's likey the test was aborted.  Cancel processing of this task.
					CancelProcessing(display, iIndentLevel);
					// Returning early skips SetDataSize, so nothing is sized for a run that has
					// been cancelled.
					return iCount;
				}

				// Copy the Log setting to the parents, but only if this calc is set to Log.
				// This lets you turn on Logging of some but not all calcs.
				if (Log)
					m_dQ.Log = true;

				// Sizing Data from the parent keeps the cycle indexes of the two calculations
				// aligned, so the parent's value for a cycle lands in the same slot here.
				SetDataSize(m_dQ);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iCount++;
			}

			return iCount;
		}

		/// <summary>
		/// Overrides the CCalculation.Calculate method.
		/// </summary>
		/// <param name="iCurrentCycle">The current cycle value.</param>
		/// <param name="testObject">The current test object to calculate 
		/// the point for.</param>
		/// <param name="display">A MessageDisplayer.</param>
		/// <param name="iIndentLevel">A value indicating the level of indentation.</param>
		/// <returns>An int representing the number of errors that occurred 
		/// during processing.</returns>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iCount = 0;

			try
			{
				// m_dQ must have been set by PreCalculate; if it is null, the
				// NullReferenceException is caught and counted as one error for this cycle only.
				this.Data[iCurrentCycle] = m_dQ.GetNb_CO(iCurrentCycle);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iCount++;
			}

			return iCount;
		}

		/// <summary>
		/// Overrides the CCalculation.PostCalculate method.
		/// </summary>
		/// <param name="testObj">The current test object to calculate 
		/// the point for.</param>
		/// <param name="display">A MessageDisplayer.</param>
		/// <param name="iIndentLevel">A value indicating the level of indentation.</param>
		/// <returns>An int representing the number of errors that occurred 
		/// during processing.</returns>
		protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iCount = 0;

			try
			{
				// Dropping the reference after a run stops this calculation holding the parent's
				// data alive until the next PreCalculate.
				m_dQ = null;
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), iIndentLevel);
				iCount++;
			}

			return iCount;
		}

		/// <summary>
		/// Adds the EGR Rate Global Properties.
		/// </summary>
		protected void AddEGRRateProperties()
		{
			#region EGR Rate Property
			// Each input is registered as a set of five properties: the input itself, its signal,
			// a fixed value, and the start and end of a range.
			GlobalProperties.Add(new DZHR_EGRRateProperty());
			#endregion EGR Rate Property

			#region EGR Rate Signal Property
			GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
			#endregion EGR Rate Signal Property

			#region EGR Rate Value Property
			GlobalProperties.Add(new DZHR_EGRRateValueProperty());
			#endregion EGR Rate Value Property

			#region EGR Rate Range Start Property
			GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
			#endregion EGR Rate Range Start Property

			#region EGR Rate Range End Property
			GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
			#endregion EGR Rate Range End Property
		}

		/// <summary>
		/// Adds the Relative Humidity Global Properties.
		/// </summary>
		protected void AddRelativeHumidityProperties()
		{
			#region Relative Humidity Property
			// Relative humidity uses the same five-property pattern as the EGR rate.
			GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
			#endregion Relative Humidity Property

			#region Relative Humidity Signal Property
			GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
			#endregion Relative Humidity Signal Property

			#region Relative Humidity Value Property
			GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
			#endregion Relative Humidity Value Property

			#region Relative Humidity Range Start Property
			GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
			#endregion Relative Humidity Range Start Property

			#region Relative Humidity Range End Property
			GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
			#endregion Relative Humidity Range End Property
		}

		/// <summary>
		/// Adds the Exhaust Pressure Global Properties.
		/// </summary>
		protected void AddExhaustPressureProperties()
		{
			#region Exhaust Pressure Property
			// Exhaust pressure uses the same five-property pattern.
			GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
			#endregion Exhaust Pressure Property

			#region Exhaust Pressure Signal Property
			GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
			#endregion Exhaust Pressure Signal Property

			#region Exhaust Pressure Value Property
			GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
			#endregion Exhaust Pressure Value Property

			#region Exhaust Pressure Range Start Property
			GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
			#endregion Exhaust Pressure Range Start Property

			#region Exhaust Pressure Range End Property
			GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
			#endregion Exhaust Pressure Range End Property
		}

		/// <summary>
		/// Adds the Exhaust Temperature Global Properties.
		/// </summary>
		protected void AddExhaustTemperatureProperties()
		{
			#region Exhaust Temperature Property
			// Exhaust temperature uses the same five-property pattern.
			GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
			#endregion Exhaust Temperature Property

			#region Exhaust Temperature Signal Property
			GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
			#endregion Exhaust Temperature Signal Property

			#region Exhaust Temperature Value Property
			GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
			#endregion Exhaust Temperature Value Property

			#region Exhaust Temperature Range Start Property
			GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
			#endregion Exhaust Temperature Range Start Property

			#region Exhaust Temperature Range End Property
			GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
			#endregion Exhaust Temperature Range End Property
		}

		/// <summary>
		/// Adds the Intake Flow Rate Global Properties.
		/// </summary>
		protected void AddIntakeFlowRateProperties()
		{
			#region Intake Flow Rate Property
			// Intake flow rate uses the same five-property pattern.
			GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
			#endregion Intake Flow Rate Property

			#region Intake Flow Rate Signal Property
			GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
			#endregion Intake Flow Rate Signal Property

			#region Intake Flow Rate Value Property
			GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
			#endregion Intake Flow Rate Value Property

			#region Intake Flow Rate Range Start Property
			GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
			#endregion Intake Flow Rate Range Start Property

			#region Intake Flow Rate Range End Property
			GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
			#endregion Intake Flow Rate Range End Property
		}

		/// <summary>
		/// Adds the Intake Pressure Global Properties.
		/// </summary>
		protected void AddIntakePressureProperties()
		{
			#region Intake Pressure Property
			// Intake pressure uses the same five-property pattern.
			GlobalProperties.Add(new DZHR_IntakePressureProperty());
			#endregion Intake Pressure Property

			#region Intake Pressure Signal Property
			GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
			#endregion Intake Pressure Signal Property

			#region Intake Pressure Value Property
			GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
			#endregion Intake Pressure Value Property

			#region Intake Pressure Range Start Property
			GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
			#endregion Intake Pressure Range Start Property

			#region Intake Pressure Range End Property
			GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
			#endregion Intake Pressure Range End Property
		}

		/// <summary>
		/// Adds the Intake Temperature Global Properties.
		/// </summary>
		protected void AddIntakeTemperatureProperties()
		{
			#region Intake Temperature Property
			// Intake temperature uses the same five-property pattern.
			GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
			#endregion Intake Temperature Property

			#region Intake Temperature Signal Property
			GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
			#endregion Intake Temperature Signal Property

			#region Intake Temperature Value Property
			GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
			#endregion Intake Temperature Value Property

			#region Intake Temperature Range Start Property
			GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
			#endregion Intake Temperature Range Start Property

			#region Intake Temperature Range End Property
			GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
			#endregion Intake Temperature Range End Property
		}

		/// <summary>
		/// Adds the Air Fuel Ratio Global Properties.
		/// </summary>
		protected void AddAirFuelRatioProperties()
		{
			#region Air-Fuel Ratio Lambda Property
			// The air-fuel ratio is given as lambda, in the same five-property pattern.
			GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
			#endregion Air-Fuel Ratio Lambda Property

			#region Air-Fuel Ratio Lambda Signal Property
			GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
			#endregion Air-Fuel Ratio Lambda Signal Property

			#region Air-Fuel Ratio Lambda Value Property
			GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
			#endregion Air-Fuel Ratio Lambda Value Property

			#region Air-Fuel Ratio Lambda Range Start Property
			GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
			#endregion Air-Fuel Ratio Lambda Range Start Property

			#region Air-Fuel Ratio Lambda Range End Property
			GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
			#endregion Air-Fuel Ratio Lambda Range End Property
		}

		#endregion /* Methods */
		///////////////////////////////////////////////////////////////
	}
}
