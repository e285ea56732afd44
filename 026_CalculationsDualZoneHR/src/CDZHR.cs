/*
 * Supplies a per-cylinder heat-release trace by copying, cycle by cycle, the array that the DZDQ
 * calculation returns from GetHR. The constructor registers the engine, air and fuel input
 * properties. AddDependencies makes DZDQ a parent, and PreCalculate finds it again and sizes this
 * trace to match it. Calculate then fills one cycle at a time, and PostCalculate drops the parent
 * reference. The calls must come in that order, because Calculate reads the reference that
 * PreCalculate sets and PostCalculate clears.
 */
namespace Calculations.DualZoneHR
{
    public class CDZHR : QUATETRA.Calculations.CCalculation
    {
        /// <summary>
        /// Parent that produces the heat-release arrays; it is set in PreCalculate, read for every
        /// cycle in Calculate and cleared in PostCalculate.
        /// </summary>
        private CDZHRdQ m_dQ;

        public CDZHR()
        {
            // "DZHR" is the name that CDZHRBURN passes to AddDependency and Parents.Find to reach
            // this trace, so the two must stay in step.
            Name = "DZHR";
            Settings.Type = QUATETRA.Calculations.CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "ENERGY";
            Settings.EnableCylinder = true;
            // Each helper registers a group of five global properties for one engine input: the
            // base property plus its Signal, Value, RangeStart and RangeEnd variants.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();
            // The fuel composition and fuel-flow properties are the same list that CDZHRBURN
            // registers.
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

        /// <summary>
        /// Returns the number of errors. The base dependencies are added first, then the DZDQ
        /// calculation for the same test object.
        /// </summary>
        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, QUATETRA.Calculations.CCalculationPropertyCollection globalProperties, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (System.Exception ex)
            {
                // Any exception becomes one counted error and a message with the full exception
                // text, so a failure here does not stop the other calculations.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // The result is cast to CDZHRdQ. A missing parent gives null and is handled below,
                // while a parent of another type throws and is counted by the catch.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++iErrors;
                    // Without the parent nothing can be calculated, so processing is cancelled and
                    // the method returns at once instead of reaching SetDataSize.
                    base.CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }
                // Logging is only switched on in the parent here, never off, so a parent that
                // already logs keeps logging.
                if (Log)
                {
                    m_dQ.Log = true;
                }
                // Sizes Data after the parent so that Data[iCurrentCycle] in Calculate is a valid
                // slot for every cycle the parent holds.
                SetDataSize(m_dQ);
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Stores the array returned by GetHR for this cycle as this trace's data.
                Data[iCurrentCycle] = m_dQ.GetHR(iCurrentCycle);
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Releases the parent, so a later Calculate needs another PreCalculate before it
                // can run.
                m_dQ = null;
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString(), iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        /// <summary>
        /// All eight helpers follow the same pattern. They add to GlobalProperties, so the settings
        /// are shared between calculations rather than being per instance.
        /// </summary>
        protected void AddEGRRateProperties()
        {
            GlobalProperties.Add(new DZHR_EGRRateProperty());
            GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
            GlobalProperties.Add(new DZHR_EGRRateValueProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
        }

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
