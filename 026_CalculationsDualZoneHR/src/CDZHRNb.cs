/*
 * Publishes the per-cycle "Nb" trace by copying values out of the dual zone heat release
 * calculation registered as "DZDQ". The constructor registers settings and global properties.
 * AddDependencies declares DZDQ as a parent, and PreCalculate finds it and keeps it in m_dQ.
 * Calculate then stores m_dQ.GetNb for each cycle, and PostCalculate drops the reference.
 * Calculate depends on PreCalculate having set m_dQ first, and every stage reports failures as a
 * returned error count instead of throwing.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    public class CDZHRNb : CCalculation
    {
        /// <summary>
        /// Sets this up as a per-cylinder trace in mole units and registers 52 global properties:
        /// eight quantities of five entries each from the helpers below, then twelve fuel and
        /// added-gas entries.
        /// </summary>
        public CDZHRNb()
        {
            Name = "Nb";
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

            // No code in this class reads these twelve back; they are only registered on
            // GlobalProperties.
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
        /// Sums the error counts of the base dependencies and the DZDQ dependency, so 0 from the
        /// base plus 1 from DZDQ returns 1.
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
                // PreCalculate looks up this same "DZDQ" name in Parents, so the two strings must
                // stay identical.
                iErrorCount += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // Any exception becomes one counted error, with its full text shown at the
                // caller's indent level, and is not rethrown.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        /// <summary>
        /// Resolves the parent once, before any cycle runs, so that Calculate can use m_dQ without
        /// a lookup each cycle.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // A found calculation of another type makes the cast throw; the catch below then
                // counts it, while a null result goes to the branch that follows.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iErrorCount++;
                    // When the parent is missing, processing is cancelled and the method returns
                    // early, leaving m_dQ null and skipping the Log and sizing steps.
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                // Logging is passed down only when it is on; a false Log leaves the parent's own
                // setting unchanged.
                if (Log)
                {
                    m_dQ.Log = Log;
                }

                // The data size comes from the parent here because Calculate later indexes Data by
                // cycle number.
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
                // Each cycle copies the parent's value at the same index, for example
                // m_dQ.GetNb(3) into Data[3]; a null m_dQ throws here and counts as one error for
                // that cycle.
                Data[iCurrentCycle] = m_dQ.GetNb(iCurrentCycle);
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
                // After this, Calculate cannot use m_dQ again until PreCalculate has run again.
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
        /// Each of the eight helpers adds one quantity's base, Signal, Value, RangeStart and
        /// RangeEnd properties, in that order.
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
        /// Assigned only in PreCalculate and cleared in PostCalculate, so it is non-null only
        /// between those calls after a successful lookup.
        /// </summary>
        private CDZHRdQ m_dQ;
    }
}
