/*
 * Exposes, cycle by cycle, the hydrogen-mole trace that the dual-zone heat-release dQ calculation
 * already holds, without computing anything itself. The constructor names the result Nb_H2, makes
 * it a cylinder-enabled trace in MOLE units and registers 52 global properties. AddDependencies
 * attaches the calculation named DZDQ. PreCalculate finds it in Parents and caches it in m_dQ,
 * Calculate copies one cycle's value out of it, and PostCalculate drops the reference. Each stage
 * returns an error count instead of throwing: exceptions are caught, shown through the display
 * delegate and counted as one error.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// The number itself comes from GetNb_H2 on CDZHRdQ; this class supplies only the name,
    /// settings and wiring the calculation framework needs.
    /// </summary>
    public class CDZHRNbH2 : CCalculation
    {
        /// <summary>
        /// Holds a value only from a successful PreCalculate until PostCalculate sets it back to
        /// null, and Calculate dereferences it on every cycle.
        /// </summary>
        private CDZHRdQ m_dQ;

        #region Constructor
        /// <summary>
        /// Eight helper calls add five properties each (40), then twelve single properties follow,
        /// for 52 in total; the same list appears in CDZHRNbH2O.
        /// </summary>
        public CDZHRNbH2()
        {
            // Change the name of the calculation
            Name = "Nb_H2";

            // Set the type of calculation
            Settings.Type = CalculationTypes.Trace;

            // Set the calculation group name
            Settings.Group = "Dual Zone Heat Release";

            // Set the unit type used for this calculation result
            Settings.UnitType = "MOLE";

            // Enable cylinders
            Settings.EnableCylinder = true;

            // Add properties used in constructing this class
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // These twelve are added one by one rather than through a helper, so editing them here
            // changes only this calculation's GlobalProperties.
            GlobalProperties.Add( new DZHR_HeatRatioFuelProperty() );
            GlobalProperties.Add( new DZHR_FuelFlowRateProperty() );
            GlobalProperties.Add( new DZHR_SW_k_FuelProperty() );
            GlobalProperties.Add( new DZHR_NumAtomsCProperty() );
            GlobalProperties.Add( new DZHR_NumAtomsHProperty() );
            GlobalProperties.Add( new DZHR_NumAtomsOProperty() );            
            GlobalProperties.Add( new DZHR_MassAddH2Property() );
            GlobalProperties.Add( new DZHR_MassAddCOProperty() );
            GlobalProperties.Add( new DZHR_MassAddCO2Property() );
            GlobalProperties.Add( new DZHR_MassAddN2Property() );
            GlobalProperties.Add( new DZHR_MassAddCH4Property() );
            GlobalProperties.Add( new DZHR_LHV_FuelProperty() );
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sums the base class's count and the count for the DZDQ dependency; for example, 0 from
        /// the base and 1 from DZDQ returns 1. PreCalculate looks this same name up in Parents, so
        /// the two strings must stay identical.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iNumErrors = 0;

            try
            {
                // Add the base class' dependencies
                iNumErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // Add this class's dependencies
                iNumErrors += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);                
            }
            catch (Exception ex)
            {
                // If AddDependency throws after the base call succeeded, the base's count already
                // added is kept and this one error is added to it.
                display("*** ERROR *** Exception Caught!" +
                        "\n\nPlease copy this information and report this incident to Northwind Instruments, Inc." +
                        "\n\n" + ex.ToString() + "\n",
                        iIndentLevel);
                iNumErrors++;
            }

            return iNumErrors;
        }


        #endregion

        #region Protected Methods
        /// <summary>
        /// Must run before Calculate because it fills m_dQ. On success it may turn on the parent's
        /// logging and passes the dQ calculation to SetDataSize, so this trace is sized from it.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iNumErrors = 0;

            try
            {
                // Get the dQ calc
                m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

                // Unable to find calc
                if (null == m_dQ)
                {
                    // The missing name is printed as the test object's alias with DZDQ appended
                    // directly, one indent level deeper than the caller.
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    iNumErrors++;

                    CancelProcessing(display, iIndentLevel);

                    // Returning here skips the Log and SetDataSize steps, both of which would
                    // dereference the null m_dQ.
                    return iNumErrors;
                }

                // Log from the parent calc
                if (Log)
                {
                    // Logging only spreads upward: a logged Nb_H2 turns on logging for DZDQ, but
                    // an unlogged one leaves DZDQ's setting untouched.
                    m_dQ.Log = true;
                }

                // Set the data size
                SetDataSize(m_dQ);                
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!" +
                        "\n\nPlease copy this information and report this incident to Northwind Instruments, Inc." +
                        "\n\n" + ex.ToString() + "\n",
                        iIndentLevel);
                iNumErrors++;
            }

            return iNumErrors;
        }

        /// <summary>
        /// Writes the dQ calculation's value for iCurrentCycle into the same index of Data, so that
        /// index must be valid in both; this depends on the sizing done in PreCalculate.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iNumErrors = 0;

            try
            {                
                Data[iCurrentCycle] = m_dQ.GetNb_H2(iCurrentCycle);
            }
            catch (Exception ex)
            {
                // An index outside either range, or an m_dQ that is still null, ends up here as
                // one error for that cycle, and Data[iCurrentCycle] keeps its previous value.
                display("*** ERROR *** Exception Caught!" +
                        "\n\nPlease copy this information and report this incident to Northwind Instruments, Inc." +
                        "\n\n" + ex.ToString() + "\n",
                        iIndentLevel);
                iNumErrors++;
            }

            return iNumErrors;
        }

        /// <summary>
        /// Releasing the reference means the next run has to find DZDQ again in PreCalculate before
        /// Calculate can use it.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iNumErrors = 0;

            try
            {
                // Clean up
                m_dQ = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!" +
                        "\n\nPlease copy this information and report this incident to Northwind Instruments, Inc." +
                        "\n\n" + ex.ToString(),
                        iIndentLevel);
                iNumErrors++;
            }

            return iNumErrors;
        }

        /// <summary>
        /// Each Add*Properties helper adds five properties for one input quantity in a fixed order:
        /// the quantity itself, then its Signal, Value, RangeStart and RangeEnd variants. The
        /// constructor calls each helper once.
        /// </summary>
        protected void AddEGRRateProperties()
        {
            // EGR Rate
            GlobalProperties.Add(new DZHR_EGRRateProperty());
            GlobalProperties.Add(new DZHR_EGRRateSignalProperty());
            GlobalProperties.Add(new DZHR_EGRRateValueProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_EGRRateRangeEndProperty());
        }

        /// <summary>
        /// The helpers appear in the same order the constructor calls them, which is also the order
        /// their groups enter GlobalProperties.
        /// </summary>
        protected void AddRelativeHumidityProperties()
        {
            // RelativeHumidity
            GlobalProperties.Add(new DZHR_RelativeHumidityProperty());
            GlobalProperties.Add(new DZHR_RelativeHumiditySignalProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityValueProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeStartProperty());
            GlobalProperties.Add(new DZHR_RelativeHumidityRangeEndProperty());
        }

        protected void AddExhaustPressureProperties()
        {
            // Exhaust Pressure
            GlobalProperties.Add(new DZHR_ExhaustPressureProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustPressureRangeEndProperty());
        }

        protected void AddExhaustTemperatureProperties()
        {
            // Exhaust Temperature
            GlobalProperties.Add(new DZHR_ExhaustTemperatureProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_ExhaustTemperatureRangeEndProperty());
        }

        protected void AddIntakeFlowRateProperties()
        {
            // Intake Flow Rate
            GlobalProperties.Add(new DZHR_IntakeFlowRateProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateValueProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeFlowRateRangeEndProperty());
        }

        protected void AddIntakePressureProperties()
        {
            // Intake Pressure
            GlobalProperties.Add(new DZHR_IntakePressureProperty());
            GlobalProperties.Add(new DZHR_IntakePressureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakePressureValueProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakePressureRangeEndProperty());
        }

        protected void AddIntakeTemperatureProperties()
        {
            // Intake Temperature
            GlobalProperties.Add(new DZHR_IntakeTemperatureProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureSignalProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureValueProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeStartProperty());
            GlobalProperties.Add(new DZHR_IntakeTemperatureRangeEndProperty());
        }

        /// <summary>
        /// The last grouped block the constructor adds; the twelve single properties come right
        /// after it.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            // Air Fuel Ratio
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
        #endregion
    }
}
