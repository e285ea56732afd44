/*
 * Publishes a per-cycle volume trace that is copied from the CDZHRdQ calculation registered as
 * "DZDQ" rather than computed here. AddDependencies makes "DZDQ" a parent. PreCalculate finds that
 * parent, passes on logging and sizes this calculation's data from it. Calculate then copies GetVb
 * once per cycle, and PostCalculate drops the reference. Each override catches any exception and
 * returns a count of errors, so callers can add the counts together across steps.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
	/// <summary>
	/// Calculates final cycle conditions on a cycle by cycle basis.
	/// </summary>
	public class CDZHRVb : CCalculation
	{
		/// <summary>
		/// Parent calculation that supplies the values. It is set in PreCalculate and cleared in
		/// PostCalculate, so Calculate relies on PreCalculate having run first.
		/// </summary>
		private CDZHRdQ m_dQ = null;

		/// <summary>
		/// Marks this as a Trace calculation with UnitType VOLUME and per-cylinder output enabled,
		/// then registers its global properties.
		/// </summary>
		public CDZHRVb() : base()
		{
			this.Name = "Vb";
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Dual Zone Heat Release";
			this.Settings.UnitType = "VOLUME";
			this.Settings.EnableCylinder = true;

			// Each helper adds five entries for one input quantity, in a fixed order: the base
			// entry, then Signal, Value, RangeStart and RangeEnd.
			AddEGRRateProperties();
			AddRelativeHumidityProperties();
			AddExhaustPressureProperties();
			AddExhaustTemperatureProperties();
			AddIntakeFlowRateProperties();
			AddIntakePressureProperties();
			AddIntakeTemperatureProperties();

			AddAirFuelRatioProperties();

			this.GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());
			this.GlobalProperties.Add(new DZHR_FuelFlowRateProperty());

			this.GlobalProperties.Add(new DZHR_SW_k_FuelProperty());

			this.GlobalProperties.Add(new DZHR_NumAtomsCProperty());
			this.GlobalProperties.Add(new DZHR_NumAtomsHProperty());
			this.GlobalProperties.Add(new DZHR_NumAtomsOProperty());
			this.GlobalProperties.Add(new DZHR_MassAddH2Property());
			this.GlobalProperties.Add(new DZHR_MassAddCOProperty());
			this.GlobalProperties.Add(new DZHR_MassAddCO2Property());
			this.GlobalProperties.Add(new DZHR_MassAddN2Property());
			this.GlobalProperties.Add(new DZHR_MassAddCH4Property());
			this.GlobalProperties.Add(new DZHR_LHV_FuelProperty());
		}

		/// <summary>
		/// Returns the number of errors: the base dependencies first, plus whatever adding "DZDQ"
		/// reports.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties,
			CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				// PreCalculate looks this name up in Parents, so the two strings must stay
				// identical.
				iError += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception ex)
			{
				// An exception is shown in full and counts as a single error.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iError++;
			}

			return iError;
		}

		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				// The direct cast throws if the entry found is not a CDZHRdQ. The catch below then
				// counts it as an error.
				m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);
				// A missing parent is reported one level deeper, counted and cancelled before
				// SetDataSize can run with a null source.
				if (null == m_dQ)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
					iError++;

					CancelProcessing(display, iIndentLevel);

					return iError;
				}

				// Logging is only ever switched on in the parent here, never off.
				if (this.Log)
				{
					m_dQ.Log = true;
				}

				SetDataSize(m_dQ);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iError++;
			}

			return iError;
		}

		/// <summary>
		/// Copies one value per call. For cycle 3, Data[3] receives m_dQ.GetVb(3). If m_dQ is null,
		/// the access fails and is counted as one error.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				this.Data[iCurrentCycle] = m_dQ.GetVb(iCurrentCycle);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iError++;
			}

			return iError;
		}

		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			try
			{
				// After this, Calculate needs a fresh PreCalculate or it fails with a counted
				// error.
				m_dQ = null;
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), iIndentLevel);
				iError++;
			}

			return iError;
		}

		#region Properties Functions

		protected void AddEGRRateProperties()
		{
			this.GlobalProperties.Add(new DZHR_EGRRateProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateValueProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
		}

		protected void AddRelativeHumidityProperties()
		{
			this.GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
		}

		protected void AddExhaustPressureProperties()
		{
			this.GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
		}

		protected void AddExhaustTemperatureProperties()
		{
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
		}

		protected void AddIntakeFlowRateProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
		}

		protected void AddIntakePressureProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakePressureProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
		}

		protected void AddIntakeTemperatureProperties()
		{
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
		}

		/// <summary>
		/// The constructor adds this group after the seven input-condition groups.
		/// </summary>
		protected void AddAirFuelRatioProperties()
		{
			this.GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
			this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
		}

		#endregion
	}
}
