/*
 * Publishes the per-cycle Tu trace for each cylinder by copying it from the DZDQ calculation
 * rather than computing it here. The constructor registers the calculation and the fuel-related
 * global properties it shares with the rest of the group. AddDependencies links DZDQ as a parent,
 * PreCalculate looks that parent up and caches it in m_dQ, Calculate reads one cycle at a time
 * from it, and PostCalculate clears the cache. Calculate depends on PreCalculate having succeeded,
 * because m_dQ is only set there. Every stage returns a count of errors, and a caught exception is
 * reported through the display callback and counted as one.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Calculations;

using System.Drawing.Design;

namespace Calculations.DualZoneHR
{
    public class CDZHRTu : CCalculation
    {
        /// <summary>
        /// Cached DZDQ parent, set only by PreCalculate and cleared by PostCalculate, so it is null
        /// before and after a run.
        /// </summary>
        private CDZHRdQ m_dQ;
        public CDZHRTu()
            : base()
        {
            // Registered as a per-cylinder temperature trace in the Dual Zone Heat Release group,
            // so each cycle gets a full row of values rather than a single number.
            this.Name = "Tu";
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "TEMPERATURE";
            this.Settings.EnableCylinder = true;
            // CDZHR_TOT's constructor adds these same fuel property classes, so both calculations
            // expose the same fuel settings.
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
        /// Adds the base class dependencies and then DZDQ, summing the error counts each call
        /// returns; an exception skips any remaining step and counts as one more error.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                e += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                e += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);

            }
            catch (Exception ex)
            {
                // Reports the full exception text at the current indent and asks the user to pass
                // it on; the method still returns normally, and the failure shows only in the
                // count.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;
            try
            {
                // Finds the DZDQ parent linked in AddDependencies for this test object; the cast
                // assumes the match is a CDZHRdQ, and any other type throws into the catch below.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

                // Without the parent there is nothing to copy, so the run is cancelled and the
                // method returns before m_dQ is used.
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    e++;
                    CancelProcessing(display, iIndentLevel);
                    return e;
                }

                // Turns on logging in DZDQ when this calculation logs; a false Log leaves the
                // parent's own setting untouched.
                if (Log) 
                { 
                    m_dQ.Log = true;
                }

                // Sizes Data from DZDQ so that the cycle indices Calculate receives line up with
                // the parent's.
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                // Stores whatever DZDQ returns for this cycle as the whole row; no value is
                // computed or converted here.
                this.Data[iCurrentCycle] = m_dQ.GetTu(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                // Drops the cached parent after the run; PreCalculate finds it again before the
                // next one.
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString(), iIndentLevel);
                e++;
            }

            return e;
        }

        /// <summary>
        /// Each of these helpers adds one group of five related properties: the setting itself, its
        /// signal, a fixed value, and a range start and end. CDZHR_TOT declares identical helpers
        /// of its own.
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

        protected void AddAirFuelRatioProperties()
        {
            this.GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
    }
}
