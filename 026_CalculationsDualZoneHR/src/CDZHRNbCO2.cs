using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Common;

namespace Calculations.DualZoneHR
{
	/// <summary>
	/// Reports, per cycle, the moles of CO2 that the parent DZDQ calculation already worked out;
	/// this class only copies that value into its own data.
	/// </summary>
	public class CDZHRNbCO2 : CCalculation
	{
		private CDZHRdQ m_dQ;

        public CDZHRNbCO2()
		{
            //Standard Set up

            Name = "Nb_CO2";
			Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "MOLE";
            Settings.EnableCylinder = true;

            //Add properties exclusive to DZHR Calculations

            //EGR Rate

            AddEGRRateProperties();

			//Relative Humidity

            AddRelativeHumidityProperties();

			//Exhaust Pressure

            AddExhaustPressureProperties();

			//Exhaust Temperature

            AddExhaustTemperatureProperties();

			//Intake Flow Rate

            AddIntakeFlowRateProperties();

			//Intake Pressure

            AddIntakePressureProperties();

			//Intake Temperature

            AddIntakeTemperatureProperties();

			//Air-Fuel Ratio

            AddAirFuelRatioProperties();

			//Heat Ratio of Fuel

            GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());

            //Mass Flow Rate Fuel

            GlobalProperties.Add(new DZHR_FuelFlowRateProperty());

            //Sonntag Watson k for fuel evaluation

            GlobalProperties.Add(new DZHR_SW_k_FuelProperty());

            //Number of Carbon Atoms

            GlobalProperties.Add(new DZHR_NumAtomsCProperty());

            //Number of Hydrogen Atoms

            GlobalProperties.Add(new DZHR_NumAtomsHProperty());

            //Number of Oxygen Atoms

            GlobalProperties.Add(new DZHR_NumAtomsOProperty());

            //Additional Hydrogen in Emissions

            GlobalProperties.Add(new DZHR_MassAddH2Property());

            //Additional CO in Particulate Matter in Emissions

            GlobalProperties.Add(new DZHR_MassAddCOProperty());

            //Additional CO2 in Particulate Matter in Emissions

            GlobalProperties.Add(new DZHR_MassAddCO2Property());

            //Additional N2 in Particulate Matter in Emissions

            GlobalProperties.Add(new DZHR_MassAddN2Property());

            //Additional CH4 in Particulate Matter in Emissions

            GlobalProperties.Add(new DZHR_MassAddCH4Property());

            //Lower Heating Value of Fuel

            GlobalProperties.Add(new DZHR_LHV_FuelProperty());
		}
		
		/// <summary>
		/// Returns an error count rather than throwing; any exception is shown to the user and
		/// counted as one error.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				iNumErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

				//have to dependend on the entier DQ becaue it collects other values as it goes along.  If dependency were just on the 
                //trapped mass, it could trigger before the DQ calc has ran, which would result in an exception.
                iNumErrors += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);

                //it's okay to not dependon the heat diffusion adjustments because even if they do change, the dQ calculation happens 
                //before that mass calculation anyway.  So Q could never trigger before the diffusion changes, which are 
                //incorporated in DQ
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}


			return iNumErrors;
		}

		/// <summary>
		/// Runs once before the cycle loop and binds m_dQ, which Calculate uses without a null
		/// check, so a failed lookup here must stop processing.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

				if (m_dQ == null)
				{
					// The message names the calculation as alias plus "DZHRdQ", while the lookup
					// key is "DZDQ".
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZHRdQ", iIndentLevel + 1);

					iNumErrors++;
					// Cancelling here keeps Calculate from running against a null m_dQ.
					CancelProcessing(display, iIndentLevel);

					return iNumErrors;
				}

                // Logging on this calculation also turns it on for the parent, but never turns it
                // off.
                if (Log)
                    m_dQ.Log = true;

				// Sizes Data to match the parent's data so the per-cycle index in Calculate lines
				// up with the parent's cycles.
				SetDataSize(m_dQ);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}

			return iNumErrors;
		}

		/// <summary>
		/// Assumes the parent has already run for this cycle, which the DZDQ dependency is there to
		/// ensure; an out-of-range cycle or a missing parent value ends up as one counted error.
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				// GetNb_CO2 is read from the whole heat-release result, not recomputed here.
				Data[iCurrentCycle] = m_dQ.GetNb_CO2(iCurrentCycle);
			}
			catch (Exception ex)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}

			return iNumErrors;
		}

		/// <summary>
		/// Drops the reference to the parent after the run so a later PreCalculate must look it up
		/// again.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{


				m_dQ = null;
			}
			catch (Exception ex)
			{
				// Unlike the other handlers, this message has no trailing newline.
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), iIndentLevel);
				iNumErrors++;
			}


			return iNumErrors;
		}
    
        /// <summary>
        /// Each input group registers five properties in the same order: the selector, the signal,
        /// a fixed value, and a range start and end.
        /// </summary>
        protected void AddEGRRateProperties()
        {
            GlobalProperties.Add(new DZHR_EGRRateProperty());
            GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
            GlobalProperties.Add(new DZHR_EGRRateValueProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
        }

        /// <summary>
        /// Same five-property layout as the EGR group.
        /// </summary>
        protected void AddRelativeHumidityProperties()
        {
            GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
            GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
        }

        protected void AddExhaustPressureProperties()
        {
            GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
        }

        protected void AddExhaustTemperatureProperties()
        {
            GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
        }

        protected void AddIntakeFlowRateProperties()
        {
            GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
        }

        protected void AddIntakePressureProperties()
        {
            GlobalProperties.Add(new DZHR_IntakePressureProperty());
            GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
        }

        protected void AddIntakeTemperatureProperties()
        {
            GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
        }

        /// <summary>
        /// Same five-property layout as the EGR group.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
	}
}
