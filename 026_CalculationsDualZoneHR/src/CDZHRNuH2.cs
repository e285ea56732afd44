/*
 * Produces a per-cycle trace named Nu_H2 in MOLE units by reading each cycle's value from a parent
 * calculation registered as DZDQ and cast to CDZHRdQ. The constructor registers the input
 * properties the calculation exposes. AddDependencies ties it to DZDQ, PreCalculate resolves that
 * parent into m_dQ and sizes Data from it, Calculate copies one value per cycle, and PostCalculate
 * drops the reference. PreCalculate must succeed before Calculate, since m_dQ is only set there.
 * Every override reports trouble as a returned error count instead of letting an exception escape.
 */
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Engine;
using System;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// Data is written only in Calculate, and only from the parent's GetNu_H2, so this class
    /// computes nothing itself.
    /// </summary>
    public class CDZHRNuH2 : CCalculation
    {
        #region MEMBERS
        /// <summary>
        /// Parent calculation, set in PreCalculate and cleared in PostCalculate. Outside that
        /// window it is null, so a Calculate call without a successful PreCalculate throws inside
        /// its try and comes back as one error.
        /// </summary>
        private CDZHRdQ m_dQ;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Registers 52 property objects in GlobalProperties. Eight helpers add five each, for 40,
        /// and twelve fuel and added-mass properties follow directly, in the order of the calls
        /// below.
        /// </summary>
        public CDZHRNuH2()
        {
            Name = "Nu_H2";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "MOLE";

            // The per-cylinder flag is only set in Settings; nothing in this class reads it.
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
        /// Sums the base class's error count with the count from registering DZDQ. For example, a
        /// base result of 0 and a failed DZDQ registration returning 1 give 1. An exception adds
        /// one more, and if the base call throws, the DZDQ registration is skipped.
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
                // Exception text is shown at the caller's indent level, while the missing-parent
                // message in PreCalculate sits one level deeper.
                display(String.Format("{0}{1}{2}{3}",
                    "*** ERROR *** Exception Caught!\n\n",
                    "Please copy this information and report this incident to Example Systems Ltd.\n\n",
                    ex.ToString(), "\n"), iIndentLevel);
                ++iErrors;
            }

            return iErrors;
        }

        /// <summary>
        /// Resolves the parent, can force its logging on, and sizes Data from it before any cycle
        /// runs. Returns 1 for a missing parent or any exception, otherwise 0.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // A null from Find passes the cast and is caught by the check below. A non-null
                // result of another type makes the cast throw, which lands in the catch as one
                // error.
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

                if (m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++iErrors;

                    // Processing is cancelled and the method returns early, so SetDataSize is
                    // skipped and m_dQ stays null.
                    CancelProcessing(display, iIndentLevel);

                    return iErrors;
                }

                // Override log setting
                if (Log == true)
                {
                    // Logging only propagates as true. When this calculation's Log is false, the
                    // parent's own setting is left as it was.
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
        /// Copies the parent's value for iCurrentCycle into the same index of Data, once per call.
        /// A null m_dQ or an index outside Data throws, and the catch turns that into a return
        /// value of 1.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                Data[iCurrentCycle] = m_dQ.GetNu_H2(iCurrentCycle);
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
        /// Releases the parent reference, so a later run must pass through PreCalculate again
        /// before Calculate can read a value.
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
        /// Each of the eight helpers adds one input quantity as a group of five: the property
        /// itself, its signal, a value, and a range start and end.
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
        /// Called second by the constructor, so these five follow the EGR rate group in
        /// GlobalProperties.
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
        
        /// <summary>
        /// The intake flow rate, pressure and temperature helpers are called back to back, keeping
        /// their fifteen properties adjacent.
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
        /// Called last of the helpers, so this group sits just before the twelve fuel and
        /// added-mass properties.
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
