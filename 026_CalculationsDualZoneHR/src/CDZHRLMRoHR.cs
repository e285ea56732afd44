/*
 * Computes a per-cycle parameter, registered as LMRoDZHR, by copying the getLMRoHR result of a
 * DZDQ calculation into a one-value row for each cycle. The constructor builds the property sets.
 * AddDependencies links parent calculations, PreCalculate resolves DZDQ and tqca among those
 * parents and allocates Data, Calculate fills one cycle at a time, and PostCalculate drops the
 * parent references. A test object named "EA" follows a separate path: its parents come from
 * AddEngineAverageDependencies and are merged into the shared calculation list by alias and first
 * input signal. Its Data then gets one single-value row per row of the first parent.
 */
using System;

using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    public class CDZHRLMRoHR : CCalculation
    {
        /// <summary>
        /// DZDQ parent, resolved in PreCalculate and read by Calculate; PostCalculate resets it to
        /// null, so it is only valid between those two steps of one run.
        /// </summary>
        private CDZHRdQ m_dQ;
        /// <summary>
        /// tqca parent; PreCalculate cancels processing when it cannot be found, so its presence is
        /// required before any cycle is calculated.
        /// </summary>
        private CCalculation m_tqca;

        public CDZHRLMRoHR()
        {
            // Registered name of this calculation; the unit type below is ANGLE, applied to the
            // single value stored per cycle.
            this.Name = "LMRoDZHR";
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "ANGLE";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableEngine = true;
            // DZHR_CALocationProperty is the only specific property; everything else goes into
            // GlobalProperties, which the "EA" branch of AddDependencies hands on to each
            // collected parent.
            this.SpecificProperties.Add(new DZHR_CALocationProperty());
            // Each of the eight Add...Properties helpers defined in this class appends five
            // properties for one quantity, so together they add forty global properties.
            this.AddEGRRateProperties();
            this.AddRelativeHumidityProperties();
            this.AddExhaustPressureProperties();
            this.AddExhaustTemperatureProperties();
            this.AddIntakeFlowRateProperties();
            this.AddIntakePressureProperties();
            this.AddIntakeTemperatureProperties();
            this.AddAirFuelRatioProperties();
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
            // These four property sets come from helpers not defined in this class.
            this.AddCombustionEfficiencyProperties();
            this.AddIgnitionProperties();
            this.AddPolytropicProperties();
            this.AddEngineAverageProperties();
        }

        /// <summary>
        /// Builds the parent links this calculation needs and returns the number of errors met:
        /// each dependency helper's count is summed, and an exception adds one more after its text
        /// is displayed.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // For any test object other than "EA", parents are the DZDQ and tqca calculations
                // plus the ignition and combustion efficiency dependencies; the DZDQ and tqca
                // names must match the lookups in PreCalculate.
                if (testObj.Name != "EA")
                {
                    iErrors += this.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // For "EA", candidate parents are first gathered in a scratch list so each can
                    // be checked against calcList before it is added.
                    CCalculationCollection tempList = new CCalculationCollection();
                    iErrors += this.AddEngineAverageDependencies(tempList, calculations, globalProperties, display, iIndentLevel);

                    // If no candidates were produced, the existing Parents are left as they were.
                    if (tempList.Count > 0)
                    {
                        // Parents is rebuilt from empty, so a repeated call does not link the same
                        // parent twice.
                        this.Parents.Clear();

                        for (int i = 0; i < tempList.Count; i++)
                        {
                            // Each candidate starts with no children and receives this
                            // calculation's property collections, so it runs under the same
                            // settings as this one.
                            tempList[i].Children.Clear();
                            tempList[i].SpecificProperties = this.SpecificProperties;
                            tempList[i].GlobalProperties = this.GlobalProperties;

                            // An existing calculation with the same alias and first input signal
                            // is reused instead of adding a duplicate; the candidate and the
                            // properties just set on it are then discarded. A candidate with no
                            // input signals throws here and is counted as one error by the catch
                            // below.
                            CCalculation parent = calcList.FindAlias(tempList[i].Alias, tempList[i].InputSignals[0]);

                            if (parent == null)
                            {
                                calcList.Add(tempList[i]);
                                parent = tempList[i];
                            }

                            // Links go both ways: the parent lists this calculation as a child,
                            // and this calculation records the parent that PreCalculate later
                            // reads from Parents.
                            parent.Children.Add(this);
                            this.Parents.Add(parent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown at the caller's indent level and counted as one
                // error; links already made before the failure stay in place.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Runs before the cycle loop: resolves the parents Calculate needs and allocates Data,
        /// returning an error count.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    // The explicit cast throws if the DZDQ parent found is not a CDZHRdQ, which
                    // the catch reports; a null result passes the cast and is handled just below.
                    m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);

                    if (m_dQ == null)
                    {
                        // A missing parent is reported under the test object's alias, processing
                        // is cancelled and the method returns at once with one error, before any
                        // data is allocated.
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // The tqca lookup follows the same report, cancel and return rule, so a
                    // missing tqca stops the run even when DZDQ was found.
                    m_tqca = this.Parents.Find("tqca", testObj);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // Data is sized by handing over the DZDQ calculation; Calculate writes
                    // Data[cycle][0], so each row used must have at least one element.
                    this.SetDataSize(m_dQ);
                }
                else if (this.Parents.Count > 0)
                {
                    // For "EA" with parents, one single-element row is made per row of the first
                    // parent's Data, e.g. a first parent with 120 rows gives 120 rows of length 1.
                    // With no parents, Data is not allocated here.
                    this.Data = new float[this.Parents[0].Data.Length][];

                    for (int i = 0; i < this.Data.Length; i++)
                    {
                        this.Data[i] = new float[1];
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Stores one value per cycle: the DZDQ calculation's getLMRoHR result goes into the first
        /// slot of that cycle's row. It relies on PreCalculate having set m_dQ and sized Data; a
        /// failure counts as one error for that cycle only.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                this.Data[iCurrentCycle][0] = m_dQ.getLMRoHR(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Clears both parent references after the run, so they are not held between runs and the
        /// next PreCalculate must resolve them again.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                m_dQ = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Each helper of this form adds one quantity's five global properties in a fixed order:
        /// the base property, then signal, value, range start and range end.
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
