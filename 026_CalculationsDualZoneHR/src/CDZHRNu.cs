/*
 * Two trace calculations, Nu and Nu_Ar, that compute nothing themselves but copy one value per
 * cycle out of the dual zone heat release calculation registered as DZDQ. Each class names DZDQ as
 * a dependency. In PreCalculate it finds that calculation among its parents, keeps it in m_dQ and
 * sizes its own data to match. Calculate then reads one cycle at a time through GetNu or GetNu_Ar,
 * and PostCalculate drops the reference. Both constructors register the same settings and the same
 * set of global properties. Each step returns a count of errors instead of letting an exception
 * escape, and reports problems through the display callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// Trace calculation whose per-cycle value is whatever the DZDQ calculation returns from GetNu
    /// for that cycle. m_dQ is the only state it keeps between the processing steps.
    /// </summary>
    public class CDZHRNu : CCalculation
    {
        /// <summary>
        /// Set in PreCalculate and cleared in PostCalculate, so it is only non-null while
        /// processing runs; Calculate depends on it being set.
        /// </summary>
        private CDZHRdQ m_dQ;

        /// <summary>
        /// Registers the calculation's name, trace type, group, unit type and per-cylinder flag,
        /// then adds 52 global properties: eight groups of five, then twelve single fuel and
        /// additive properties.
        /// </summary>
        public CDZHRNu()
        {
            base.Name = "Nu";
            base.Settings.Type = CalculationTypes.Trace;
            base.Settings.Group = "Dual Zone Heat Release";
            // The unit type is fixed to MOLE here and is not derived from the DZDQ data it copies.
            base.Settings.UnitType = "MOLE";
            base.Settings.EnableCylinder = true;

            // Each helper adds five properties for one quantity: the quantity itself, plus its
            // Signal, Value, RangeStart and RangeEnd variants; eight helpers give 40 properties.
            this.AddEGRRateProperties();
            this.AddRelativeHumidityProperties();
            this.AddExhaustPressureProperties();
            this.AddExhaustTemperatureProperties();
            this.AddIntakeFlowRateProperties();
            this.AddIntakePressureProperties();
            this.AddIntakeTemperatureProperties();
            this.AddAirFuelRatioProperties();

            // Twelve properties for the fuel's composition, added gases and heating value; the
            // casts to CCalculationProperty match the Add calls in the helpers, which pass the
            // same kinds of object without a cast.
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_HeatRatioFuelProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_FuelFlowRateProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_SW_k_FuelProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_NumAtomsCProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_NumAtomsHProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_NumAtomsOProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_MassAddH2Property());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_MassAddCOProperty());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_MassAddCO2Property());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_MassAddN2Property());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_MassAddCH4Property());
            base.GlobalProperties.Add((CCalculationProperty)new DZHR_LHV_FuelProperty());
        }

        /// <summary>
        /// Returns the number of errors; the base dependencies are counted first, then the DZDQ
        /// link, so a result of 0 means both were added cleanly.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                num += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // This dependency is what later lets Parents.Find("DZDQ", ...) in PreCalculate
                // return the heat release calculation; removing it would make every run stop with
                // the "Unable to find" error.
                num += this.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                // Any exception from either step is reported with its full text and counted as one
                // error, so the caller sees a nonzero count instead of an exception.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Resolves the DZDQ parent and prepares this calculation's data; returns 0 on success, or
        /// 1 if the parent is missing or an exception occurs.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // The hard cast throws if the parent found under DZDQ is some other calculation
                // type; the catch below turns that into one counted error and leaves m_dQ unset.
                this.m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);
                // A missing parent is reported one indent level deeper than the current message,
                // so it appears nested under this calculation's output.
                if (this.m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++num;
                    // Processing is cancelled and the method returns at once, so SetDataSize is
                    // skipped and Calculate would find m_dQ null.
                    this.CancelProcessing(display, iIndentLevel);
                    return num;
                }
                // Logging spreads only from child to parent: turning it on here turns it on for
                // DZDQ, but a false Log never turns it off there.
                if (this.Log)
                    this.m_dQ.Log = true;
                // The data array is sized from DZDQ so that every cycle index later passed to
                // Calculate is also valid for GetNu.
                this.SetDataSize((CCalculation)this.m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Stores a single value for the given cycle; the error count is 0 or 1.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // Reading from m_dQ before PreCalculate has succeeded, or after PostCalculate,
                // raises an exception that the catch turns into one counted error for this cycle.
                this.Data[iCurrentCycle] = this.m_dQ.GetNu(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Releases the DZDQ reference so this calculation no longer holds on to it once processing
        /// ends.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // After this line, any further Calculate call fails until PreCalculate runs again
                // and restores the reference.
                this.m_dQ = (CDZHRdQ)null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString(), iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Each Add helper is called once, from the constructor. Calling one again would add a
        /// second set of the same five property types, because nothing here checks for duplicates.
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

        /// <summary>
        /// The last of the eight five-property groups; the constructor adds these before the twelve
        /// single properties, so that order is also the order of the collection.
        /// </summary>
        protected void AddAirFuelRatioProperties()
        {
            this.GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            this.GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
    }

    /// <summary>
    /// Same setup and processing steps as CDZHRNu, but each cycle's value comes from GetNu_Ar on
    /// the same DZDQ calculation.
    /// </summary>
    public class CDZHRNuAr : CCalculation
    {
        /// <summary>
        /// Holds the DZDQ calculation only between PreCalculate and PostCalculate; it is null
        /// before PreCalculate succeeds and after PostCalculate.
        /// </summary>
        private CDZHRdQ m_dQ;

        /// <summary>
        /// The settings and the 52 global properties match CDZHRNu's; only the name Nu_Ar differs,
        /// so the two appear side by side in the same group.
        /// </summary>
        public CDZHRNuAr()
        {
            base.Name = "Nu_Ar";
            base.Settings.Type = CalculationTypes.Trace;
            base.Settings.Group = "Dual Zone Heat Release";

            base.Settings.UnitType = "MOLE";
            base.Settings.EnableCylinder = true;

            this.AddEGRRateProperties();
            this.AddRelativeHumidityProperties();
            this.AddExhaustPressureProperties();
            this.AddExhaustTemperatureProperties();
            this.AddIntakeFlowRateProperties();
            this.AddIntakePressureProperties();
            this.AddIntakeTemperatureProperties();
            this.AddAirFuelRatioProperties();

            // These twelve Add calls pass the property objects without the CCalculationProperty
            // cast used in CDZHRNu, so the Add method accepts them as they are.
            base.GlobalProperties.Add(new DZHR_HeatRatioFuelProperty());
            base.GlobalProperties.Add(new DZHR_FuelFlowRateProperty());
            base.GlobalProperties.Add(new DZHR_SW_k_FuelProperty());
            base.GlobalProperties.Add(new DZHR_NumAtomsCProperty());
            base.GlobalProperties.Add(new DZHR_NumAtomsHProperty());
            base.GlobalProperties.Add(new DZHR_NumAtomsOProperty());
            base.GlobalProperties.Add(new DZHR_MassAddH2Property());
            base.GlobalProperties.Add(new DZHR_MassAddCOProperty());
            base.GlobalProperties.Add(new DZHR_MassAddCO2Property());
            base.GlobalProperties.Add(new DZHR_MassAddN2Property());
            base.GlobalProperties.Add(new DZHR_MassAddCH4Property());
            base.GlobalProperties.Add(new DZHR_LHV_FuelProperty());
        }

        /// <summary>
        /// The error count adds the base dependencies to the DZDQ link; an exception in either adds
        /// one more.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                num += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                // Without this link, Parents would not contain DZDQ and PreCalculate would cancel
                // processing.
                num += this.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Returns 0 when DZDQ is found and the data is sized, and 1 on a missing parent or any
        /// exception.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // If the name is found but the object is not a CDZHRdQ, the cast throws; the catch
                // counts it, but processing is not cancelled in that case.
                this.m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);
                if (this.m_dQ == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                    ++num;
                    // Only the missing-parent branch cancels processing; the exception path just
                    // counts an error.
                    this.CancelProcessing(display, iIndentLevel);
                    return num;
                }
                // Turning on logging here also turns it on for the shared DZDQ calculation, which
                // affects any other calculation that reads from it.
                if (this.Log)
                    this.m_dQ.Log = true;
                // Matching DZDQ's data size keeps Data and GetNu_Ar indexed over the same range of
                // cycles.
                this.SetDataSize((CCalculation)this.m_dQ);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Copies one cycle's Nu_Ar value from DZDQ and returns 1 only if that fails.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // The cycle index is passed straight through, so the element stored at Data[n]
                // always comes from cycle n in DZDQ.
                this.Data[iCurrentCycle] = this.m_dQ.GetNu_Ar(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Ends processing by dropping the DZDQ reference; the only error it can return comes from
        /// the catch.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int num = 0;
            try
            {
                // Clearing the field means a later Calculate without a new PreCalculate fails with
                // a counted error instead of reading stale data.
                this.m_dQ = (CDZHRdQ)null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Sample Instruments, Inc.\n\n" + ex.ToString(), iIndentLevel);
                ++num;
            }
            return num;
        }

        /// <summary>
        /// Like the other seven helpers, this adds five properties for one quantity, and it is
        /// called only from this class's constructor.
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

        /// <summary>
        /// Final group of five added by the constructor before the single fuel properties. The set
        /// and its order must stay the same as in CDZHRNu for the two calculations to keep matching
        /// configurations.
        /// </summary>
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
