/*
 * Builds a per-cycle trace named Nu_H2O in MOLE units, whose values are taken cycle by cycle from
 * the DZDQ parent calculation through GetNu_H2O. Construction fills GlobalProperties with the
 * inputs the calculation exposes, and AddDependencies declares DZDQ as a parent. PreCalculate then
 * looks the parent up, stores it in m_dQ and sizes Data. Calculate reads one value per call and
 * PostCalculate clears m_dQ. Because m_dQ is only assigned in PreCalculate, that step has to
 * succeed first, and all four overrides convert failures into an error count.
 */
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Engine;
using System;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// The only state is the parent reference, and Data receives nothing but the parent's GetNu_H2O
    /// results.
    /// </summary>
    public class CDZHRNuH2O : CCalculation
    {
        #region MEMBERS
        /// <summary>
        /// Valid only between PreCalculate and PostCalculate. A Calculate outside that span
        /// dereferences null, and the resulting exception is counted as one error.
        /// </summary>
        private CDZHRdQ m_dQ;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Adds 52 property objects to GlobalProperties: 40 from eight five-member helper groups,
        /// then twelve fuel and added-mass properties.
        /// </summary>
        public CDZHRNuH2O()
        {
            Name = "Nu_H2O";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "MOLE";

            // Only stored in Settings; no code in this class consults it.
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
        #endregion

        #region OVERRIDDEN INHERITED FUNCTIONS
        /// <summary>
        /// Returns the base error count plus the DZDQ registration count. For example, 1 from the
        /// base and 0 from DZDQ gives 1. An exception contributes one more and, if raised by the
        /// base call, prevents DZDQ from being registered.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Call the base class' AddDependencies
                iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // Add dependency
                iErrors += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // Logged at iIndentLevel, one level shallower than the missing-parent message.
                display(String.Format("{0}{1}{2}{3}",
                    "*** ERROR *** Exception Caught!\n\n",
                    "Please copy this information and report this incident to Example Systems Ltd.\n\n",
                    ex.ToString(), "\n"), iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        /// <summary>
        /// Yields 0 when the parent is found and sized, and 1 when it is missing or anything
        /// throws.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Casting null yields null, so a lookup that finds nothing reaches the check
                // below. A parent of a different type throws and is counted by the catch.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++iErrors;

                    // After cancelling, the early return leaves m_dQ null and Data unsized.
                    CancelProcessing(display, iIndentLevel);

                    return iErrors;
                }

                // Override log setting
                if (Log == true)
                {
                    // Only switches the parent's logging on. A false Log here never turns the
                    // parent's logging off.
                    m_dQ.Log = true;
                }

                // Set data size
                SetDataSize(m_dQ);
            }
            catch (Exception ex)
            {
                display(String.Format("{0}{1}{2}{3}",
                    "*** ERROR *** Exception Caught!\n\n",
                    "Please copy this information and report this incident to Example Systems Ltd.\n\n",
                    ex.ToString(), "\n"), iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        /// <summary>
        /// Stores the parent's value for iCurrentCycle at that same Data index. Any exception, such
        /// as from a null parent or an out-of-range cycle, is reported and returned as 1.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                Data[iCurrentCycle] = m_dQ.GetNu_H2O(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display(String.Format("{0}{1}{2}{3}",
                    "*** ERROR *** Exception Caught!\n\n",
                    "Please copy this information and report this incident to Example Systems Ltd.\n\n",
                    ex.ToString(), "\n"), iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        /// <summary>
        /// Drops the parent so it is not held past the run; Calculate needs another PreCalculate
        /// afterwards.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display(String.Format("{0}{1}{2}",
                    "*** ERROR *** Exception Caught!\n\n",
                    "Please copy this information and report this incident to Example Systems Ltd.\n\n",
                    ex.ToString()), iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }
        #endregion

        #region PROTECTED HELPER FUNCTIONS
        /// <summary>
        /// Like the other seven helpers, adds the base, signal, value, range-start and range-end
        /// properties for one quantity.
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

        /// <summary>
        /// Exhaust pressure and temperature are added together, between humidity and the intake
        /// groups.
        /// </summary>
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
        
        /// <summary>
        /// The three intake helpers run consecutively, so their fifteen entries are contiguous.
        /// </summary>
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
        /// The final helper group, added just ahead of the twelve individually listed fuel
        /// properties.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
        #endregion
    }
}
