/*
 * Produces the "RoDZHR" trace, one value per cycle, copied from the "DZDQ" calculation rather than
 * computed here. The constructor sets its settings and registers its global properties.
 * AddDependencies registers "DZDQ" as a dependency. PreCalculate finds that calculation, stores it
 * in m_dQ and passes it to SetDataSize. Calculate writes GetHRRoHR for each cycle into Data, and
 * PostCalculate drops the reference. m_dQ is the only state shared across these steps, and every
 * method returns a count of errors instead of letting exceptions escape.
 */
using System;

using QUATETRA.Engine;
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
    public class CDZHRRoHR : CCalculation
    {
        #region Fields

        /// <summary>
        /// Source calculation looked up by PreCalculate. It is null before that call and again
        /// after PostCalculate, so Calculate only works between the two.
        /// </summary>
        private CDZHRdQ m_dQ = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDZHRRoHR"/> class.
        /// </summary>
        public CDZHRRoHR()
        {
            // Registers the output as a Trace in "ENERGYPERANGLE" units, listed under the "Dual
            // Zone Heat Release" group.
            this.Name = "RoDZHR";
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "ENERGYPERANGLE";

            this.Settings.EnableCylinder = true;

            // Each helper adds five properties for one input: the base property, then its Signal,
            // Value, RangeStart and RangeEnd variants. The properties are appended in the order
            // these helpers are called.
            AddEGRRateProperties();
            AddRelativeHumidityProperties();
            AddExhaustPressureProperties();
            AddExhaustTemperatureProperties();
            AddIntakeFlowRateProperties();
            AddIntakePressureProperties();
            AddIntakeTemperatureProperties();
            AddAirFuelRatioProperties();

            // These further properties are added singly, with no Signal, Value or Range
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
            // Totals the error counts returned by the base call and AddDependency, plus one for a
            // caught exception. 0 means no errors.
            int result = 0;

            try
            {
                // If the base call throws, the "DZDQ" dependency is never added and the catch
                // below counts a single error.
                result += base.AddDependencies( testObj, calcList, calculations, globalProperties,
                      display, iIndentLevel );

                result += AddDependency( testObj, "DZDQ", calcList, calculations, globalProperties,
                       display, iIndentLevel );
            }

            catch ( Exception ex )
            {
                // Shows the full exception text through display at the current indent and counts
                // it instead of rethrowing, so callers see only a nonzero result.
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
                // An explicit cast of a non-null object of another type throws
                // InvalidCastException, which the catch turns into one error. A null lookup result
                // passes the cast and is handled just below.
                m_dQ = (CDZHRdQ)Parents.Find( "DZDQ", testObj );

                // For a missing dependency, the message goes one indent deeper, is counted, and
                // CancelProcessing runs before the early return, so SetDataSize is skipped.
                if ( m_dQ == null )
                {
                    display( "*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1 );
                    result++;
                    CancelProcessing( display, iIndentLevel );
                    return result;
                }

                // Logging is only ever switched on here. A logging trace enables logging on DZDQ,
                // but a non-logging one leaves DZDQ's setting as it was.
                if ( this.Log )
                    m_dQ.Log = true;

                // Reached only after the null check, so SetDataSize always receives a found
                // calculation.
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

                // Reads the cycle's value straight from m_dQ by the same index. If m_dQ is null
                // because PreCalculate failed or did not run, the NullReferenceException is caught
                // and counted as one error for this cycle only.
                Data[iCurrentCycle] = m_dQ.GetHRRoHR( iCurrentCycle );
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
                // Releases the source calculation so it is not held after the run. Another
                // Calculate call would need PreCalculate first.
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
        /// EGR rate group: the base property followed by its Signal, Value, RangeStart and RangeEnd
        /// variants, in that order.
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
        /// Same five-property pattern for relative humidity.
        /// </summary>
        protected void AddRelativeHumidityProperties()
        {
            this.GlobalProperties.Add( new DZHR_RelativeHumidityProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumiditySignalProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityValueProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_RelativeHumidityRangeEndProperty() );
        }

        /// <summary>
        /// Same five-property pattern for exhaust pressure.
        /// </summary>
        protected void AddExhaustPressureProperties()
        {
            this.GlobalProperties.Add( new DZHR_ExhaustPressureProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureValueProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustPressureRangeEndProperty() );
        }

        protected void AddExhaustTemperatureProperties()
        {
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureSignalProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureValueProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_ExhaustTemperatureRangeEndProperty() );
        }

        /// <summary>
        /// Same pattern for intake flow rate. Both classes add an identical set, each to its own
        /// GlobalProperties.
        /// </summary>
        protected void AddIntakeFlowRateProperties()
        {
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateSignalProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateValueProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateRangeStartProperty() );
            this.GlobalProperties.Add( new DZHR_IntakeFlowRateRangeEndProperty() );
        }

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
        /// Air-fuel ratio group, the last of the eight groups the constructor adds before the
        /// single fuel properties.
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
