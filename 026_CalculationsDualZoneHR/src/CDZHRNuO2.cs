/*
 * Publishes, cycle by cycle, the Nu_O2 value held by the DZDQ parent calculation (a CDZHRdQ) as a
 * per-cylinder trace in MOLE units. The constructor registers the global inputs, and
 * AddDependencies declares DZDQ as a parent. PreCalculate looks up that parent and sizes the
 * output to match it, Calculate copies a single value per cycle, and PostCalculate releases the
 * reference. The m_dQ field carries the parent between these steps, so Calculate depends on
 * PreCalculate having found it. Every override traps its own exceptions and returns a count of
 * errors.
 */
using System;

using System.Windows.Forms;

using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    public class CDZHRNuO2 : CCalculation
    {
        /// <summary>
        /// Registers 52 global properties: 40 from the eight five-property helper groups, then
        /// twelve fuel and gas-addition properties added individually.
        /// </summary>
        public CDZHRNuO2()
        {
            Name = "Nu_O2";

            // Flagged as a trace; Calculate writes Data one entry per cycle index.
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "MOLE";

            this.Settings.EnableCylinder = true;

            // Each helper contributes five properties for one quantity: the quantity, its signal,
            // a fixed value, and a range start and end.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // These fuel and added-gas properties are added singly, without signal, value or range
            // companions.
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
        /// Returns the sum of the errors from the base dependencies and from DZDQ. For example, 0
        /// from base plus 1 from a failed DZDQ gives 1. An exception from either call is displayed
        /// and adds one error instead of escaping.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                iErrors = iErrors + base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // Registering DZDQ as a parent is what lets the Parents.Find call in PreCalculate
                // locate it.
                iErrors = iErrors + AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }
            return iErrors;
        }

        /// <summary>
        /// Parent found in PreCalculate and used in Calculate; it is null before that and null
        /// again once PostCalculate runs.
        /// </summary>
        CDZHRdQ m_dQ;

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // The cast requires a CDZHRdQ; any other parent type throws InvalidCastException,
                // which is caught and counted below.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);
                if (m_dQ == null)
                {
                    // The alias is joined to DZDQ, so the message names the lookup that failed.
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iErrors++;
                    // Without the parent, processing is cancelled and the method returns early,
                    // skipping logging and SetDataSize.
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }
                // Logging can only be turned on in the parent here, never off.
                if (Log)
                    m_dQ.Log = true;
                // Takes the data size from the parent so each cycle Calculate writes has a
                // matching slot.
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }
            return iErrors;
        }

        /// <summary>
        /// Copies the parent's Nu_O2 value for this cycle into Data at the same index, with nothing
        /// computed locally. A null m_dQ throws NullReferenceException, which is caught and counted
        /// as one error.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                Data[iCurrentCycle] = m_dQ.GetNu_O2(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }
            return iErrors;
        }

        /// <summary>
        /// Drops the parent reference at the end of the run; the next run finds the parent again in
        /// PreCalculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                this.m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), iIndentLevel);
                iErrors++;
            }
            return iErrors;
        }
        /// <summary>
        /// First of the eight group helpers, all called by the constructor ahead of the single fuel
        /// properties.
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

        /// <summary>
        /// Final group the constructor adds before the twelve individual properties.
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
