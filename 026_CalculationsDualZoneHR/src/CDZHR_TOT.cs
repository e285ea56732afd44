/*
 * Produces one value per cycle from getHRTOT on the DZDQ calculation, with a separate path for the
 * test object named EA, whose parents are instead the engine-average inputs. The constructor
 * registers a parameter calculation with energy units and adds every property group its inputs
 * read. AddDependencies and PreCalculate both branch on the EA name. Any other object links and
 * caches DZDQ and tqca, while EA rebuilds its parents from the engine-average inputs and sizes its
 * data from the first of them. Calculate writes into slot zero of the current cycle's row, and
 * PostCalculate clears the cached parents.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Calculations;
using System.Drawing.Design;



namespace Calculations.DualZoneHR
{
    public class CDZHR_TOT : CCalculation
    {
        /// <summary>
        /// Cached DZDQ parent that supplies every value Calculate writes; PreCalculate sets it only
        /// for objects not named EA.
        /// </summary>
        private CDZHRdQ m_dQ;
        /// <summary>
        /// Cached tqca parent; if it is missing, PreCalculate cancels the run.
        /// </summary>
        private CCalculation m_tqca;

        public CDZHR_TOT()
            : base()
        {
            this.Name = "DZHRTOT";
            // A parameter, not a trace: Calculate and the EA sizing in PreCalculate keep a single
            // value per cycle in slot zero.
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Dual Zone Heat Release";
            this.Settings.UnitType = "ENERGY";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableEngine = true;

            // Adds the eight five-property groups defined at the end of this class, followed by
            // the same fuel properties CDZHRTu registers.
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

            // The ignition, combustion-efficiency and engine-average property groups go with the
            // matching dependency helpers that AddDependencies calls.
            this.AddCombustionEfficiencyProperties();
            this.AddIgnitionProperties();

            this.AddPolytropicProperties();
            this.AddEngineAverageProperties();
        }

        /// <summary>
        /// Sums the error counts of every dependency step. An object not named EA links DZDQ, tqca
        /// and the ignition and combustion-efficiency inputs. The object named EA instead collects
        /// engine-average inputs into a fresh collection and rebuilds Parents from them.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    e += AddDependency(testObj, "DZDQ", calcList, calculations, globalProperties, display, iIndentLevel);
                    e += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                    e += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    e += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    CCalculationCollection engineAverageInputs = new CCalculationCollection();

                    // Fills a local collection first, so the existing parents are discarded only
                    // when at least one engine-average input was found.
                    e += AddEngineAverageDependencies(engineAverageInputs, calculations, globalProperties, display, iIndentLevel);

                    // If no inputs were found, Parents stays as it was and only the error count
                    // from the collection step is returned.
                    if (engineAverageInputs.Count > 0)
                    {
                        Parents.Clear();

                        for (int i = 0; i < engineAverageInputs.Count; i++)
                        {
                            // Each input is reset to have no children and is given this
                            // calculation's specific and global property collections, so it reads
                            // the same settings.
                            engineAverageInputs[i].Children.Clear();
                            engineAverageInputs[i].SpecificProperties = SpecificProperties;
                            engineAverageInputs[i].GlobalProperties = GlobalProperties;
                            // Looks in calcList for a calculation with the same alias and first
                            // input signal, so an input needed by several calculations is listed
                            // once. For example, if one is already present, that instance gains
                            // this calculation as a child and the new one is left out.
                            // InputSignals must hold at least one entry.
                            CCalculation calcInput = calcList.FindAlias(engineAverageInputs[i].Alias, engineAverageInputs[i].InputSignals[0]);

                            if (calcInput == null)
                            {
                                // With no match, the new input itself joins calcList and becomes
                                // the parent.
                                calcList.Add(engineAverageInputs[i]);
                                calcInput = engineAverageInputs[i];
                            }

                            // Links both directions, so the input lists this calculation as a
                            // child and Parents[0] can later size Data in PreCalculate.
                            calcInput.Children.Add(this);
                            Parents.Add(calcInput);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        /// <summary>
        /// An object not named EA must find both DZDQ and tqca; the first one missing is named in
        /// the report, processing is cancelled and one error is returned.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    // The cast assumes the DZDQ match is a CDZHRdQ; any other type throws into the
                    // catch below.
                    m_dQ = (CDZHRdQ)Parents.Find("DZDQ", testObj);

                    if (m_dQ == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZDQ", iIndentLevel + 1);
                        e++;
                        this.CancelProcessing(display, iIndentLevel);
                        return e;
                    }

                    m_tqca = Parents.Find("tqca", testObj);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        e++;
                        this.CancelProcessing(display, iIndentLevel);
                        return e;
                    }

                    // Sizes Data from DZDQ so that cycle indices line up with the parent's.
                    this.SetDataSize(m_dQ);
                }
                else if (Parents.Count > 0)
                {
                    // For EA, Data gets one row per cycle of the first parent, each holding a
                    // single float. For example, with 50 cycles in Parents[0].Data, Data becomes
                    // 50 rows of length 1. With no parents, Data is left unchanged.
                    this.Data = new float[Parents[0].Data.Length][];

                    for (int i = 0; i < Data.Length; i++)
                    {
                        Data[i] = new float[1];
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                // Writes the single per-cycle value into slot zero, matching the one-element rows
                // of a parameter calculation; m_dQ must already have been set by PreCalculate.
                this.Data[iCurrentCycle][0] = m_dQ.getHRTOT(iCurrentCycle);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int e = 0;

            try
            {
                // Releases both cached parents; PreCalculate looks them up again on the next run.
                m_dQ = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                // Same report-and-count handling as every other stage; the method still returns
                // normally with the error counted.
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Engineering, Inc.\n\n" + ex.ToString() + "\n", iIndentLevel);
                e++;
            }

            return e;
        }

        /// <summary>
        /// Each helper adds one five-property group: the setting itself, its signal, a fixed value,
        /// and a range start and end. CDZHRTu has identical helpers, so a change to one group's
        /// properties must be made in both classes.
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
        /// The air-fuel ratio group is the last of the eight the constructor adds, just before the
        /// fuel properties.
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
