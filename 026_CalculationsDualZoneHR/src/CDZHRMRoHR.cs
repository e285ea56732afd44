/*
 * Computes a per-cycle parameter registered as MRoDZHR with unit type ENERGYPERANGLE, storing for
 * each cycle the value that a DZDQ calculation returns from getMRoHR. Construction fills the
 * specific and global property collections. AddDependencies then links parents, PreCalculate finds
 * the DZDQ and tqca parents and allocates Data, Calculate writes one value per cycle and
 * PostCalculate releases the parent references. When the test object is named "EA", parents come
 * from AddEngineAverageDependencies, matched against the shared calculation list by alias and
 * first input signal. Data then holds one single-value row per row of the first parent.
 */
using System;

using QUATETRA.Calculations;
using QUATETRA.Engine;

namespace Calculations.DualZoneHR
{
    public class CDZHRMRoHR : CCalculation
    {
        /// <summary>
        /// DZDQ parent used by Calculate; it is set in PreCalculate and nulled in PostCalculate, so
        /// it is only meaningful between those calls.
        /// </summary>
        private CDZHRdQ m_dQ;
        /// <summary>
        /// tqca parent; its absence makes PreCalculate cancel processing, so it must be linked
        /// before any cycle runs.
        /// </summary>
        private CCalculation m_tqca;

        public CDZHRMRoHR()
        {
            // Registered name; UnitType below tags the single per-cycle value as ENERGYPERANGLE.
            this.Name = "MRoDZHR";
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "ENERGYPERANGLE";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableEngine = true;
            // The only specific property; all other properties are global and are shared with the
            // parents collected in the "EA" branch of AddDependencies.
            this.SpecificProperties.Add(new DZHR_CALocationProperty());
            // The eight helpers defined below each add five properties for one quantity, forty
            // global properties in total.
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
            // These four property sets are added by helpers not defined in this class.
            this.AddCombustionEfficiencyProperties();
            this.AddIgnitionProperties();
            this.AddPolytropicProperties();
            this.AddEngineAverageProperties();
        }

        /// <summary>
        /// Links the parents this calculation depends on and returns the error count: each helper's
        /// count is summed, and a caught exception adds one after its text is displayed.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // For test objects not named "EA", the DZDQ and tqca calculations of the same
                // object become parents along with the ignition and combustion efficiency
                // dependencies; these two names are the ones PreCalculate searches for.
                if (testObj.Name != "EA")
                {
                    iErrors += this.AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += this.AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // For "EA", candidates are collected in a scratch list so each can be matched
                    // against calcList before it is added.
                    CCalculationCollection tempList = new CCalculationCollection();
                    iErrors += this.AddEngineAverageDependencies(tempList, calculations, globalProperties, display, iIndentLevel);

                    // When no candidates come back, Parents keeps its earlier contents.
                    if (tempList.Count > 0)
                    {
                        // Parents is emptied first, so calling this again does not leave duplicate
                        // links.
                        this.Parents.Clear();

                        for (int i = 0; i < tempList.Count; i++)
                        {
                            // Each candidate loses its children and takes on this calculation's
                            // property collections, so it is configured by the same settings.
                            tempList[i].Children.Clear();
                            tempList[i].SpecificProperties = this.SpecificProperties;
                            tempList[i].GlobalProperties = this.GlobalProperties;

                            // A calculation already in calcList with the same alias and first
                            // input signal is reused rather than duplicated; the candidate, with
                            // the properties just given to it, is then dropped. A candidate with
                            // no input signals throws here and is counted as one error.
                            CCalculation parent = calcList.FindAlias(tempList[i].Alias, tempList[i].InputSignals[0]);

                            if (parent == null)
                            {
                                calcList.Add(tempList[i]);
                                parent = tempList[i];
                            }

                            // The parent records this calculation as a child and this calculation
                            // records the parent, which PreCalculate reads back through Parents.
                            parent.Children.Add(this);
                            this.Parents.Add(parent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text at the caller's indent and counts one error; any
                // links made before the failure remain.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Prepares a run: finds the parents Calculate depends on and allocates Data, returning the
        /// number of errors.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    // A found parent that is not a CDZHRdQ makes the cast throw and is reported by
                    // the catch; a null result passes the cast and is checked next.
                    m_dQ = (CDZHRdQ)this.Parents.Find("DZDQ", testObj);

                    if (m_dQ == null)
                    {
                        // The missing name is reported with the test object's alias, processing is
                        // cancelled and the method returns immediately with one error, leaving
                        // Data unallocated.
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // tqca is subject to the same rule, so the run stops if it is missing even
                    // though DZDQ was found.
                    m_tqca = this.Parents.Find("tqca", testObj);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // Data is sized with the DZDQ calculation passed in; Calculate writes the
                    // first element of each cycle's row, so rows must not be empty.
                    this.SetDataSize(m_dQ);
                }
                else if (this.Parents.Count > 0)
                {
                    // For "EA" with parents, Data gets as many rows as the first parent's Data,
                    // each holding one value; e.g. 80 parent rows give 80 one-element rows.
                    // Without parents, nothing is allocated here.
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
        /// Copies the DZDQ calculation's getMRoHR result for the current cycle into Data[cycle][0].
        /// It depends on PreCalculate having set m_dQ and sized Data; an exception is counted as
        /// one error for this cycle only.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                this.Data[iCurrentCycle][0] = m_dQ.getMRoHR(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Releases both parent references once the run ends, so the next PreCalculate looks them
        /// up afresh and nothing is kept between runs.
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
        /// Every helper of this shape appends one quantity's five global properties in the same
        /// order: base, signal, value, range start, range end.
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
