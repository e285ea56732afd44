/*
 * Reduces the DZHR heat-release trace of each cycle to one burn-duration value in radians. The
 * duration runs from the crank angle where heat release first reaches a Start percentage of its
 * peak to where it reaches an End percentage. The search begins at the ignition angle, and the
 * peak is scaled by the combustion efficiency. Start and End come from a dialog and become part of
 * the Alias. For a cylinder, AddDependencies, PreCalculate, Calculate and PostCalculate work as a
 * chain on the fields m_hr, m_tqca, m_fStart and m_fEnd. For the engine-average object "EA",
 * AddDependencies instead rewires the calculation's parents to per-cylinder calculations, and
 * PreCalculate only allocates one value per cycle.
 */
namespace Calculations.DualZoneHR
{
    public class CDZHRBURN : QUATETRA.Calculations.CCalculation
    {
        /// <summary>
        /// Parent DZHR calculation; Data[cycle] is the heat-release array for that cycle.
        /// </summary>
        private QUATETRA.Calculations.CCalculation m_hr;
        /// <summary>
        /// Parent tqca calculation; its Data[0] is used as the crank-angle array, indexed in step
        /// with the heat-release array.
        /// </summary>
        private QUATETRA.Calculations.CCalculation m_tqca;
        /// <summary>
        /// Start and End thresholds as fractions, for example 0.1 and 0.9. PreCalculate parses them
        /// from the percentage properties and divides by 100.
        /// </summary>
        private float m_fStart;
        private float m_fEnd;

        public CDZHRBURN()
        {
            // With CalculationTypes.Parameter, each cycle produces one value instead of a trace.
            // PreCalculate sizes the engine-average case to match this.
            Name = "DZBURN";
            Settings.Type = QUATETRA.Calculations.CalculationTypes.Parameter;
            Settings.Group = "Dual Zone Heat Release";
            Settings.UnitType = "ANGLE";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;
            // Start and End are specific to this calculation, unlike the global properties below.
            // They are read by Alias, GetProperties and PreCalculate.
            SpecificProperties.Add(new DZHR_BURNStartProperty());
            SpecificProperties.Add(new DZHR_BURNEndProperty());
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
            // Adds the combustion-efficiency, ignition, polytropic and engine-average property
            // groups, which the dependency and efficiency helpers used later rely on.
            AddCombustionEfficiencyProperties();
            AddIgnitionProperties();
            AddPolytropicProperties();
            AddEngineAverageProperties();
        }

        public override string Alias
        {
            get
            {
                // Builds the alias from the base alias followed by the Start and End values, each
                // padded to at least two digits. For example, Start 5 and End 90 append "0590",
                // and a value of 100 is appended unchanged. Different Start/End pairs therefore
                // get different aliases.
                string sString = base.Alias;

                QUATETRA.Calculations.CCalculationProperty start = SpecificProperties.Find("Start");
                if (start != null)
                {
                    sString += start.Calculate().PadLeft(2, '0');
                }
                QUATETRA.Calculations.CCalculationProperty end = SpecificProperties.Find("End");
                if (end != null)
                {
                    sString += end.Calculate().PadLeft(2, '0');
                }

                return sString;
            }
        }
        public override bool GetProperties()
        {
            // Cancelling the dialog returns false and leaves both properties untouched. Choosing
            // OK copies the two values from the form and returns true.
            DZHRBURNPropertiesForm frm = new DZHRBURNPropertiesForm();
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                QUATETRA.Calculations.CCalculationProperty start = SpecificProperties.Find("Start");
                if (start != null)
                {
                    start.Value = frm.Start;
                }
                QUATETRA.Calculations.CCalculationProperty end = SpecificProperties.Find("End");
                if (end != null)
                {
                    end.Value = frm.End;
                }
                return true;
            }
            return false;
        }

        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, QUATETRA.Calculations.CCalculationPropertyCollection globalProperties, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // A normal cylinder object needs the DZHR trace, the tqca crank angles, the
                // ignition angle and the combustion efficiency.
                if (testObj.Name != "EA")
                {
                    iErrors += AddDependency(testObj, "DZHR", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    QUATETRA.Calculations.CCalculationCollection cylCalcs = new QUATETRA.Calculations.CCalculationCollection();
                    // For the engine average, the per-cylinder calculations are collected into
                    // cylCalcs. If none are found, the method returns with the current error count
                    // and leaves Parents unchanged.
                    iErrors += AddEngineAverageDependencies(cylCalcs, calculations, globalProperties, display, iIndentLevel);

                    if (cylCalcs.Count <= 0)
                    {
                        return iErrors;
                    }

                    // Parent needs to change
                    Parents.Clear();
                    // Parents is cleared first, so the engine-average calculation ends up
                    // depending only on the per-cylinder calculations added in this loop.
                    for (int i = 0; i < cylCalcs.Count; ++i)
                    {
                        cylCalcs[i].Children.Clear();
                        // Gives each cylinder calculation this calculation's Start/End and global
                        // properties before its Alias is read for the lookup. This class builds
                        // its Alias from those properties, so the lookup works with the same
                        // settings.
                        cylCalcs[i].SpecificProperties = SpecificProperties;
                        cylCalcs[i].GlobalProperties = GlobalProperties;

                        // A calculation with the same alias on the same first input signal is
                        // reused, so a cylinder calculation already in calcList is not added
                        // twice.
                        QUATETRA.Calculations.CCalculation calc = calcList.FindAlias(cylCalcs[i].Alias, cylCalcs[i].InputSignals[0]);

                        if (calc == null)
                        {
                            calcList.Add(cylCalcs[i]);
                            calc = cylCalcs[i];
                        }
                        // Whether reused or newly added, each cylinder calculation is linked both
                        // ways: this calculation becomes its child, and it becomes one of this
                        // calculation's parents.
                        calc.Children.Add(this);
                        Parents.Add(calc);
                    }
                }
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // This tests Alias against "EA", while AddDependencies tests Name. The two
                // branches must agree for the engine-average path to be taken here.
                if (testObj.Alias != "EA")
                {
                    m_hr = Parents.Find("DZHR", testObj);
                    if (m_hr == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "DZHR", iIndentLevel + 1);
                        ++iErrors;
                        base.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        ++iErrors;
                        base.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    QUATETRA.Calculations.CCalculationProperty start = SpecificProperties.Find("Start");
                    if (start == null)
                    {
                        display("*** ERROR *** Unable to find start property.", iIndentLevel + 1);
                        ++iErrors;
                        base.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }
                    // float.Parse throws on text that is not a number. The catch below turns that
                    // into one counted error, with m_fStart left as it was.
                    m_fStart = float.Parse(start.Calculate());

                    QUATETRA.Calculations.CCalculationProperty end = SpecificProperties.Find("End");
                    if (end == null)
                    {
                        display("*** ERROR *** Unable to find end property.", iIndentLevel + 1);
                        ++iErrors;
                        base.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(end.Calculate());

                    // Converts the percentages to fractions, for example 10 and 90 to 0.1 and 0.9,
                    // which Calculate multiplies by the peak heat release.
                    m_fStart /= 100;
                    m_fEnd /= 100;

                    // Sizes Data after the heat-release trace, so that there is one slot per
                    // cycle.
                    SetDataSize(m_hr);
                }
                else if (Parents.Count > 0)
                {
                    // The engine-average result holds one value per cycle, with the cycle count
                    // taken from the first parent's data. If there are no parents, nothing is
                    // allocated.
                    Data = new float[Parents[0].Data.Length][];
                    for (int i = 0; i < Data.Length; ++i)
                    {
                        Data[i] = new float[1];
                    }
                }
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // get ca of ignition
                float fCAI = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
                // get heat release
                float[] hr = m_hr.Data[iCurrentCycle];
                // get crank angle array
                float[] ca = m_tqca.Data[0];

                // calculate combustion efficiency
                float fEff = 100;
                // fEff starts at 100 and is only replaced if GetCombustionEfficiency sets it. Any
                // errors it reports are added to this cycle's count.
                iErrors += GetCombustionEfficiency(iCurrentCycle, display, iIndentLevel, ref fEff);

                // find max value in hr array
                float fMax = hr[0];
                // The peak scales both thresholds. For example, with Start 10, End 90 and a peak
                // of 500, an efficiency of 100 gives thresholds of 50 and 450, while an efficiency
                // of 95 gives about 52.6 and 473.7. An empty heat-release array throws at hr[0]
                // and is counted by the catch.
                for (int i = 1; i < hr.Length; ++i)
                {
                    if (hr[i] > fMax)
                    {
                        fMax = hr[i];
                    }
                }
                // compute start hr value
                float fS = m_fStart * fMax / fEff * 100;
                // compute end hr value
                float fE = m_fEnd * fMax / fEff * 100;

                // start at ignition, cycle through ca array until start hr achieved
                int i1 = 0;
                // Finds the first sample at or after the ignition angle. If there is none, i1
                // equals ca.Length, both searches below are skipped, and the result is zero.
                for (i1 = i1; i1 < ca.Length; ++i1)
                {
                    if (ca[i1] >= fCAI)
                    {
                        break;
                    }
                }

                // The start search resumes from the ignition index. hr and ca share the index i1,
                // so an hr array shorter than ca throws, and the catch counts it. If the start
                // threshold is never reached, fSCA stays at ca[0].
                float fSCA = ca[0];
                for (i1 = i1; i1 < ca.Length; ++i1)
                {
                    if (hr[i1] >= fS)
                    {
                        fSCA = ca[i1];
                        break;
                    }
                }
                // cycle through ca array until end hr achieved
                float fECA = fSCA;
                // The end search continues from the start index, so the end angle is never before
                // the start angle. If the end threshold is never reached, fECA equals fSCA and the
                // duration is zero. For example, a start at 352 degrees and an end at 372 degrees
                // give 20 degrees, stored as about 0.349 radians.
                for (i1 = i1; i1 < ca.Length; ++i1)
                {
                    if (hr[i1] >= fE)
                    {
                        fECA = ca[i1];
                        break;
                    }
                }
                
               // convert CA burn period to radians
                Data[iCurrentCycle][0] = (float)((fECA - fSCA) * System.Math.PI / 180);
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, QUATETRA.Calculations.CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Releases both parents, so Calculate needs another PreCalculate before it can
                // run. m_fStart and m_fEnd keep their last values.
                m_hr = null;
                m_tqca = null;
            }
            catch (System.Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Labs.\n\n" + ex.ToString() + "\n", iIndentLevel);
                ++iErrors;
            }
            return iErrors;
        }

        /// <summary>
        /// These eight helpers register the same five-property groups as the matching helpers in
        /// CDZHR, so both calculations read identical engine and air inputs.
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
            GlobalProperties.Add(new DZHR_AirFuelRatioProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioSignalProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioValueProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeStartProperty());
            GlobalProperties.Add(new DZHR_AirFuelRatioRangeEndProperty());
        }
    }
}
