/*
 * Produces a per-cycle trace named Nb_O2 in the "Dual Zone Heat Release" group, taking every value
 * from the parent calculation found as "DZDQ". The constructor sets name, type, group and unit and
 * registers 52 global properties. AddDependencies declares the DZDQ parent, and PreCalculate
 * resolves it into m_dQ, forwards logging and sizes Data. Calculate then copies m_dQ.GetNb_O2 for
 * each cycle, and PostCalculate drops the reference. Errors never propagate as exceptions; each
 * method returns how many it met.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;



namespace Calculations.DualZoneHR
{
    public class CDZHRNbO2 : CCalculation
    {
        /// <summary>
        /// Set only between PreCalculate and PostCalculate. Calculate depends on it being non-null
        /// and counts one error per cycle if it is not.
        /// </summary>
        private CDZHRdQ			 m_dQ			= null;



        /// <summary>
        /// The 52 properties split into 40 from the eight input helpers and 12 fuel properties. All
        /// of them are added in the constructor, so they exist before any dependency or calculation
        /// step runs.
        /// </summary>
        public CDZHRNbO2()
            : base()
        {
            this.Name = "Nb_O2";

            //Set up the displayed and stored properties.
            this.Settings.Type			= CalculationTypes.Trace;
            this.Settings.Group			= "Dual Zone Heat Release";
            this.Settings.UnitType		= "MOLE";
            this.Settings.EnableCylinder= true;
            // The input helpers run in a fixed sequence, so their properties precede the fuel ones
            // in GlobalProperties.
            this.AddEGRRateProperties();
            this.AddRelativeHumidityProperties();
            this.AddExhaustPressureProperties();
            this.AddExhaustTemperatureProperties();
            this.AddIntakeFlowRateProperties();
            this.AddIntakePressureProperties();
            this.AddIntakeTemperatureProperties();
            this.AddAirFuelRatioProperties();

            //Add global properties
            //Fuel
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
        /// Returns the base class's error count plus the count from adding the DZDQ dependency. A
        /// thrown exception raises the total by one.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iRet = 0;

            try
            {
                iRet += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // The name "DZDQ" here must match the lookup in PreCalculate, or the parent will
                // not be found there.
                iRet += base.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // The exception text is shown at the current indent, one level shallower than the
                // missing-parent message.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
                        ex.ToString() + "\n",
                        iIndentLevel);
                iRet++;
            }

            return iRet;
        }

        # region overloaded methods
        /// <summary>
        /// On success it leaves m_dQ set and Data sized, and returns 0. A missing parent yields 1
        /// plus a cancel, and an exception yields 1 without a cancel.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iRet = 0;
            try
            {

                // A found object of any other type makes the explicit cast throw. The catch below
                // counts that as one error, and processing is not cancelled.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ",
                            iIndentLevel + 1);
                    iRet++;

                    // The early return means a missing parent never gets Log set and Data is never
                    // sized.
                    CancelProcessing(display, iIndentLevel);
                    return iRet;
                }
                // Logging is passed down only when enabled here, and the parent's flag is never
                // cleared.
                if (Log)
                {
                    m_dQ.Log = true;
                }
                // Sizing happens after the parent is known, because the size call takes m_dQ.
                // Calculate's writes to Data[iCurrentCycle] need this done first.
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
                        ex.ToString() + "\n",
                        iIndentLevel);
                iRet++;
            }

            return iRet;
        }

        /// <summary>
        /// Stores the parent's value for the same cycle unchanged: cycle 0 gives Data[0] =
        /// m_dQ.GetNb_O2(0). If m_dQ is null or either index fails, the exception is caught, 1 is
        /// returned, and that cycle is not written.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iRet = 0;

            try
            {
                Data[iCurrentCycle] = m_dQ.GetNb_O2(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
                        ex.ToString() + "\n",
                        iIndentLevel);
                iRet++;
            }

            return iRet;
        }

        /// <summary>
        /// Clearing m_dQ cannot throw, so the result here is always 0. Afterwards a new
        /// PreCalculate is needed before Calculate can succeed again.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iRet = 0;

            try
            {
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" +
                       ex.ToString(),
                        iIndentLevel);
                iRet++;
            }

            return iRet;
        }
        #endregion

        #region properties
        /// <summary>
        /// Each helper is protected and adds five properties for one input quantity: the quantity,
        /// then its Signal, Value, RangeStart and RangeEnd.
        /// </summary>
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
        /// This is the final input group the constructor adds, after which it registers the fuel
        /// properties.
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
