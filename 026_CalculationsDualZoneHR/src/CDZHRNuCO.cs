/*
 * Outputs, cycle by cycle, the Nu_CO value held by the heat release calculation found under
 * "DZDQ", as a MOLE trace with cylinder selection enabled. The constructor registers the global
 * properties for that model. AddDependencies requests "DZDQ". PreCalculate binds it to m_dQ and
 * sizes the data array from it. Calculate copies values, and PostCalculate releases the link.
 * Because Calculate dereferences m_dQ, it must run after a successful PreCalculate and before
 * PostCalculate.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// Computes nothing itself; its only state is the link to the CDZHRdQ instance that supplies
    /// each cycle's value.
    /// </summary>
    public class CDZHRNuCO : QUATETRA.Calculations.CCalculation
    {
        /// <summary>
        /// Registers 52 global properties: five from each of the eight helper groups plus 12 added
        /// directly below.
        /// </summary>
        public CDZHRNuCO()
        {
            //Perform Essential Initializations
            this.Name = "Nu_CO";

            CCalculationSettings settings = this.Settings;
            // Trace output in MOLE units; Calculate writes one element of this series per cycle
            // index.
            settings.Type = CalculationTypes.Trace;
            settings.Group = "Dual Zone Heat Release";
            settings.UnitType = "MOLE";
            settings.EnableCylinder = true;

            // Each call adds a main property and then its signal, value, range start and range end
            // entries, in that order.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // This class reads none of these fuel, atom count, added mass or heating value
            // properties; its output comes only from m_dQ.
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
        /// Non-null only between PreCalculate and PostCalculate; a Calculate call outside that
        /// window throws inside its try block and counts one error.
        /// </summary>
        private CDZHRdQ m_dQ;
        /// <summary>
        /// Counts errors from registering the base dependencies and the "DZDQ" dependency.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, 
                                            CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Plain assignment gives the same result as adding, because iErrors is still 0
                // here.
                iErrors = base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // If the base returned 1 and this returns 0, the result is 1; if this throws
                // instead, the catch raises it to 2.
                iErrors += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception x)
            {
                // The exception text goes to display and is counted, so the caller receives an
                // error count rather than an exception.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Instruments Ltd.\n\n" + x.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        /// <summary>
        /// Looks up "DZDQ" before any cycle runs. If it is found, the parent's Log is forced on
        /// when this calculation logs, though never switched off. The data size is then taken from
        /// the parent through SetDataSize.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Check that the wanted calculations are in the calculation list
                // If they are not there, then this calculation cannot execute and
                // should be cancelled
                m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);
                // A null lookup reports the alias-qualified name, cancels processing and returns
                // 1. A wrong type fails in the cast instead and lands in the catch, which does not
                // cancel.
                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++iErrors;
                    this.CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                // Check log flag
                if (this.Log == true)
                    m_dQ.Log = true;

                // Set size of data array
                this.SetDataSize(m_dQ);
            }
            catch (Exception x)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Instruments Ltd.\n\n" + x.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        /// <summary>
        /// For cycle 12, Data[12] becomes m_dQ.GetNu_CO(12); no value is derived here.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                this.Data[iCurrentCycle] = m_dQ.GetNu_CO(iCurrentCycle);
            }
            catch (Exception x)
            {
                // Only the failing cycle is affected: its entry is left unchanged and this call
                // returns 1.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Instruments Ltd.\n\n" + x.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        /// <summary>
        /// Nulls the link after the run; the assignment cannot throw, so 0 is returned.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                m_dQ = null;
            }
            catch (Exception x)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Instruments Ltd.\n\n" + x.ToString(), iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        #region Helper Methods

        // Specific Parameters Begin
        protected void AddEGRRateProperties()
        {
            // The EGR rate group, the first of the eight five-property groups.
            GlobalProperties.Add(new DZHR_EGRRateProperty());
            GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
            GlobalProperties.Add(new DZHR_EGRRateValueProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
        }

        /// <summary>
        /// Relative humidity follows the same main, signal, value, range start and range end order.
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

        protected void AddAirFuelRatioProperties()
        {
            // The final helper group; it brings the helper total to 40 of the 52 registered
            // properties.
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
        #endregion
    }
}
