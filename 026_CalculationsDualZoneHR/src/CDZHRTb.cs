/*
 * Produces the "Tb" trace in "TEMPERATURE" units by reading each cycle's value from the "DZDQ"
 * calculation through GetTb. The constructor configures the trace and registers eight
 * five-property input groups plus single fuel properties. AddDependencies requests "DZDQ".
 * PreCalculate resolves it into m_dQ and calls SetDataSize. Calculate copies one value per cycle,
 * and PostCalculate clears m_dQ. Every step catches exceptions, reports them through display and
 * returns the number of errors instead.
 */
using System;

using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
    public class CDZHRTb : CCalculation
    {
        #region Fields

        /// <summary>
        /// Holds the "DZDQ" calculation between PreCalculate and PostCalculate. Calculate reads
        /// through it and fails for that cycle if it is null.
        /// </summary>
        private CDZHRdQ m_dQ = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDZHRTb"/> class.
        /// </summary>
        public CDZHRTb()
        {
            // A Trace named "Tb" in the "Dual Zone Heat Release" group, with values in
            // "TEMPERATURE" units.
            this.Name = "Tb";
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "TEMPERATURE";

            this.Settings.EnableCylinder = true;

            // Each helper appends one input's base property followed by its Signal, Value,
            // RangeStart and RangeEnd properties.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // Single properties appended after the grouped ones, none with Signal or Range
            // companions.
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

        #endregion

        #region Methods

        public override int AddDependencies( CTestObject testObj,
                                       CCalculationCollection calcList,
                                       CCalculations calculations,
                                       CCalculationPropertyCollection globalProperties,
                                       MessageDisplayer2 display,
                                       int iIndentLevel )
        {
            // Accumulates the error counts of both dependency calls, plus one if an exception is
            // caught. Zero means success.
            int result = 0;

            try
            {
                result += base.AddDependencies( testObj, calcList, calculations, globalProperties,
                      display, iIndentLevel );

                // Runs only if the base call did not throw. Otherwise the catch records one error
                // and "DZDQ" is not requested.
                result += AddDependency( testObj, "DZDQ", calcList, calculations, globalProperties,
                       display, iIndentLevel );
            }

            catch ( Exception ex )
            {
                // The exception is reported with its full text and counted, never rethrown.
                display( "*** ERROR *** Exception Caught!\n\n" +
               "Please copy this information and report this incident to Northwind Test Systems Ltd.\n\n" +
               ex.ToString() + "\n", iIndentLevel );
                result++;
            }

            return result;
        }

        protected override int PreCalculate( CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel )
        {
            int result = 0;

            try
            {
                // A null lookup result passes the cast and is caught by the check below. An object
                // of another type makes the cast throw, which the catch counts as one error.
                m_dQ = (CDZHRdQ)Parents.Find( "DZDQ", testObj );

                if ( m_dQ == null )
                {
                    // The message is shown one indent deeper, then processing is cancelled and the
                    // method returns before logging or SetDataSize are touched.
                    display( "*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1 );
                    result++;
                    CancelProcessing( display, iIndentLevel );
                    return result;
                }

                // Enables logging on the shared source when this trace logs. A non-logging trace
                // never turns it off.
                if ( this.Log )
                    m_dQ.Log = true;

                // Called only with a non-null m_dQ, after the null check above.
                SetDataSize( m_dQ );
            }

            catch ( Exception ex )
            {
                display( "*** ERROR *** Exception Caught!\n\n" +
               "Please copy this information and report this incident to Northwind Test Systems Ltd.\n\n" +
               ex.ToString() + "\n", iIndentLevel );
                result++;
            }

            return result;
        }

        protected override int Calculate( int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel )
        {

            int result = 0;

            try
            {
                // Copies the value for this cycle index from m_dQ. A null m_dQ or an exception
                // inside GetTb is caught and counted for this cycle, and later cycles are still
                // attempted by whatever calls Calculate.
                Data[iCurrentCycle] = m_dQ.GetTb( iCurrentCycle );
            }

            catch ( Exception ex )
            {
                display( "*** ERROR *** Exception Caught!\n\n" +
               "Please copy this information and report this incident to Northwind Test Systems Ltd.\n\n" +
               ex.ToString() + "\n", iIndentLevel );
                result++;
            }

            return result;
        }

        protected override int PostCalculate( CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel )
        {
            int result = 0;

            try
            {
                // Drops the reference after the run. Calculate needs a new PreCalculate before it
                // can read values again.
                m_dQ = null;
            }

            catch ( Exception ex )
            {
                display( "*** ERROR *** Exception Caught!\n\n" +
                 "Please copy this information and report this incident to Northwind Test Systems Ltd.\n\n" +
                 ex.ToString(), iIndentLevel );
                result++;
            }

            return result;
        }
        /// <summary>
        /// EGR rate: base, Signal, Value, RangeStart and RangeEnd properties, added in that order.
        /// </summary>
        protected void AddEGRRateProperties()
        {
            this.GlobalProperties.Add( new DZHR_EGRRateProperty() );
            this.GlobalProperties.Add( new DZHR_EGRRateSignalProperty() );
            this.GlobalProperties.Add( new DZHR_EGRRateValueProperty() );
            this.GlobalProperties.Add( new DZHR_EGRRateRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_EGRRateRangeEndProperty() );
        }

        /// <summary>
        /// Relative humidity group, same five-property order.
        /// </summary>
        protected void AddRelativeHumidityProperties()
        {
            this.GlobalProperties.Add( new DZHR_RelativeHumidityProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumiditySignalProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityValueProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityRangeEndProperty() );
        }

        protected void AddExhaustPressureProperties()
        {
            this.GlobalProperties.Add( new DZHR_ExhaustPressureProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureValueProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureRangeEndProperty() );
        }

        /// <summary>
        /// Exhaust temperature group, same five-property order.
        /// </summary>
        protected void AddExhaustTemperatureProperties()
        {
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureValueProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureRangeEndProperty() );
        }

        protected void AddIntakeFlowRateProperties()
        {
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateSignalProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateValueProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateRangeEndProperty() );
        }

        /// <summary>
        /// Intake pressure group, same five-property order.
        /// </summary>
        protected void AddIntakePressureProperties()
        {
            this.GlobalProperties.Add( new DZHR_IntakePressureProperty() );
            this.GlobalProperties.Add( new DZHR_IntakePressureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_IntakePressureValueProperty() );
            this.GlobalProperties.Add( new DZHR_IntakePressureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_IntakePressureRangeEndProperty() );
        }

        protected void AddIntakeTemperatureProperties()
        {
            this.GlobalProperties.Add( new DZHR_IntakeTemperatureProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeTemperatureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeTemperatureValueProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeTemperatureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeTemperatureRangeEndProperty() );
        }

        /// <summary>
        /// Air-fuel ratio group, added last among the grouped inputs in the constructor.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            this.GlobalProperties.Add( new DZHR_AirFuelRatioProperty() );
            this.GlobalProperties.Add( new DZHR_AirFuelRatioSignalProperty() );
            this.GlobalProperties.Add( new DZHR_AirFuelRatioValueProperty() );
            this.GlobalProperties.Add( new DZHR_AirFuelRatioRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_AirFuelRatioRangeEndProperty() );
        }
        #endregion
    }
}
