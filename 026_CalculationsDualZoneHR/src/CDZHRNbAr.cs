/*
 * Produces the per-cycle "Nb_Ar" trace, whose values come entirely from the "DZDQ" dual zone heat
 * release calculation through GetNb_Ar. Construction registers the settings and global properties,
 * and AddDependencies names DZDQ as a parent. PreCalculate fetches that parent into m_dQ and sizes
 * the output from it, and Calculate fills one Data slot per cycle from it. PostCalculate then
 * clears m_dQ, so the lookup has to happen again before further cycles. Every stage catches its
 * own exceptions and returns how many errors it met.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    public class CDZHRNbAr : CCalculation
    {
        /// <summary>
        /// Registers a per-cylinder trace in mole units, then 52 global properties: 40 from the
        /// eight quantity helpers and twelve listed directly.
        /// </summary>
        public CDZHRNbAr()
        {
            Name = "Nb_Ar";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "MOLE";
            Settings.EnableCylinder = true;

            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // These twelve entries are registered here but not read anywhere in this class.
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
        /// The base dependencies come first and DZDQ second; their counts are added, so a failure
        /// in each returns 2.
        /// </summary>
        public override int AddDependencies(
            CTestObject testObj,
            CCalculationCollection calcList,
            CCalculations calculations,
            CCalculationPropertyCollection globalProperties,
            CCalculation.MessageDisplayer2 display,
            int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // "DZDQ" must match the name PreCalculate searches Parents for, or the lookup
                // there returns nothing.
                iErrorCount += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // Exceptions are shown with their full text and counted as one error instead of
                // propagating to the caller.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        /// <summary>
        /// Looks up the parent a single time before the cycle loop, so Calculate reads from m_dQ
        /// directly.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // The explicit cast throws if DZDQ resolves to another type, and that is counted
                // in the catch; a null result is handled just below.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iErrorCount++;
                    // A missing parent stops processing at once: m_dQ stays null, and neither
                    // logging nor sizing is applied.
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                // Only an enabled Log is copied to the parent; with Log false, the parent keeps
                // its own value.
                if (Log)
                {
                    m_dQ.Log = Log;
                }

                // Data is sized from the parent before Calculate stores values by cycle index.
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Cycle n stores GetNb_Ar(n) into Data[n], so cycle 5 writes Data[5]; if m_dQ is
                // null the call throws, and only this cycle's error is counted.
                Data[iCurrentCycle] = m_dQ.GetNb_Ar(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Releasing the parent means any later Calculate needs PreCalculate to run first
                // to restore m_dQ.
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering.\n\n" + ex.ToString(), iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        /// <summary>
        /// All eight helpers follow one pattern of five properties per quantity: base, Signal,
        /// Value, RangeStart, RangeEnd.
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

        /// <summary>
        /// Written only by PreCalculate and PostCalculate, so it holds the parent only between a
        /// successful lookup and the end of processing.
        /// </summary>
        private CDZHRdQ m_dQ;
    }
}
