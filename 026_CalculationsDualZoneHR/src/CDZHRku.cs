/*
 * Publishes a per-cycle trace named "ku" by copying values out of the calculation registered as
 * "DZDQ". It follows the same sequence as CDZHRkb above but reads Getku instead of Getkb.
 * AddDependencies makes "DZDQ" a parent, PreCalculate finds it and sizes Data, Calculate copies
 * one value per cycle, and PostCalculate releases it. The parent reference in m_dQ is the only
 * state carried between these calls. Errors are shown through the display callback and returned as
 * counts rather than thrown.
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
    /// A trace calculation that mirrors the parent's Getku output cycle by cycle and declares the
    /// same input properties as CDZHRkb.
    /// </summary>
    public class CDZHRku : CCalculation
    {
        /// <summary>
        /// Set by PreCalculate and reset to null by PostCalculate; Calculate depends on it being
        /// set.
        /// </summary>
        private CDZHRdQ m_dQ;

        /// <summary>
        /// Names the trace "ku" and places it, per cylinder, in the heat-release group. It then
        /// adds forty grouped properties through the eight helpers and twelve standalone
        /// fuel-related properties, in that order.
        /// </summary>
        public CDZHRku()
        {
            Name = "ku";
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
        /// The result is the sum of the base class's error count and the count from registering
        /// "DZDQ". A caught exception adds one, so any nonzero return means at least one step
        /// failed.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // The "DZDQ" key registered here is the same one PreCalculate looks up in Parents.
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
                // An entry of any type other than CDZHRdQ makes this cast throw; the catch below
                // records that as one error.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                // Without a parent, the method counts one error, cancels processing and returns
                // before logging or sizing, leaving m_dQ null.
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iError++;
                    CancelProcessing(display, iIndentLevel);
                    return iError;
                }

                // Only switches the parent's logging on; it never switches it off.
                if (Log)
                {
                    m_dQ.Log = true;
                }

                // Data must be sized from the parent here, before Calculate writes
                // Data[iCurrentCycle].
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
        /// Stores m_dQ.Getku(n) into Data[n] for each cycle n, so cycle 0 reads Getku(0) into
        /// Data[0]. A null m_dQ makes this throw, and the exception is counted as one error for
        /// that cycle.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                Data[iCurrentCycle] = m_dQ.Getku(iCurrentCycle);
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
        /// Releases the parent so no reference outlives the run; the next run sets it again in
        /// PreCalculate.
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
        /// Each of the eight helpers adds one input's main property followed by its Signal, Value,
        /// RangeStart and RangeEnd variants, five per group.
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
        /// Relative humidity follows the same five-part pattern.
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
        /// The final group. Since the constructor calls these eight helpers first, the grouped
        /// properties are added ahead of the twelve standalone ones.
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
