/*
 * Publishes a per-cycle trace named "kb" by copying values from the dual-zone heat-release
 * calculation registered as "DZDQ"; it does no arithmetic of its own. AddDependencies registers
 * "DZDQ" as a parent. PreCalculate then looks it up and sizes Data, Calculate runs once per cycle,
 * and PostCalculate drops the reference. The parent is held in m_dQ between those calls, so
 * Calculate has a source only after a successful PreCalculate. Each method reports failures
 * through the display callback and returns an error count instead of throwing. CDZHRku below
 * follows the same pattern for "ku".
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// A trace calculation whose value for each cycle is read from the parent through Getkb. Its
    /// constructor also declares the full set of dual-zone heat-release input properties.
    /// </summary>
    public class CDZHRkb : CCalculation
    {
        /// <summary>
        /// The parent calculation, set in PreCalculate and cleared in PostCalculate; it is null
        /// outside that window.
        /// </summary>
        private CDZHRdQ m_dQ;

        /// <summary>
        /// Sets the name and marks the result as a per-cylinder trace in the heat-release group. It
        /// then registers 52 global properties: eight groups of five from the helper methods below,
        /// then twelve standalone fuel-related properties.
        /// </summary>
        public CDZHRkb()
        {
            Name = "kb";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.EnableCylinder = true;

            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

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
        /// Returns the total error count, which is the base class's count plus the result of
        /// registering "DZDQ". An exception adds exactly one more, so 0 means both steps went
        /// through.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // PreCalculate relies on this registration to find the parent in Parents by the
                // same "DZDQ" key.
                iError += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Engine Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // The cast assumes the "DZDQ" entry is a CDZHRdQ. Any other type throws
                // InvalidCastException, which the catch below counts as one error.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                // A missing parent counts one error, cancels processing and returns early, so
                // SetDataSize is never reached and m_dQ stays null.
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iError++;
                    CancelProcessing(display, iIndentLevel);
                    return iError;
                }

                // Logging only propagates upward to the parent; when Log is false the parent's own
                // setting is left as it is.
                if (Log)
                {
                    m_dQ.Log = true;
                }

                // Sizes Data from the parent before Calculate starts indexing Data by cycle
                // number.
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Engine Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        /// <summary>
        /// Copies one value per cycle, with Data[n] receiving m_dQ.Getkb(n) for the same n; cycle
        /// 3, for example, stores Getkb(3) in Data[3]. If PreCalculate left m_dQ null, the access
        /// throws here and is counted as a single error for that cycle.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                Data[iCurrentCycle] = m_dQ.Getkb(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Engine Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iError++;
            }
            return iError;
        }

        /// <summary>
        /// Clears the parent reference after the run, so the next run has to look it up again in
        /// PreCalculate. Only an exception can make this return a nonzero count.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Engine Systems.\n\n" + ex.ToString(), iIndentLevel);
                iError++;
            }
            return iError;
        }

        /// <summary>
        /// Each of the eight helpers adds one group of five properties in a fixed order: the main
        /// property, then its Signal, Value, RangeStart and RangeEnd variants.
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
        /// Same five-part pattern for relative humidity.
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
        /// The last of the eight groups. The constructor calls all eight before adding the twelve
        /// standalone properties, so the grouped properties are added first.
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
