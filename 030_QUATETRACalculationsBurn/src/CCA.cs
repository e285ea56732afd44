/*
 * Computes, for each cycle, the crank angle at which the cumulative burn trace RasWi first reaches
 * a chosen share of its final value, scaled by combustion efficiency and searched only from
 * ignition onward. AddDependencies registers the RasWi and tqca parents, or engine-average inputs
 * for the EA test object. PreCalculate resolves them and reads the Location percentage. Calculate
 * writes one angle per cycle in radians, and PostCalculate drops the parent references. Alias, the
 * properties dialog and PreCalculate all read the same Location property.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;

namespace QUATETRA.Calculations.Burn
{
    public class CCA : CCalculation
    {
        #region Properties

        /// <summary>
        /// Appends the Location value, left-padded with zeros to two characters, so burn shares get
        /// distinct aliases: "5" adds "05", while "100" adds "100" because padding never truncates.
        /// Without a Location property the base alias is returned unchanged.
        /// </summary>
        public override string Alias
        {
            get
            {
                string strAlias = base.Alias;
                CCalculationProperty prop = SpecificProperties.Find("Location");
                if (prop != null)
                    strAlias += prop.Calculate().PadLeft(2, '0');
                return strAlias;
            }
        }
        #endregion

        #region Methods

        #region Constructors
        public CCA()
        {
            // Set Calculator Name
            this.Name = "CA";

            // Set Calculator Settings
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Burn";
            this.Settings.UnitType = "ANGLE";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableEngine = true;

            // Add Specific Properties
            SpecificProperties.Add(new CCALocationProperty());
            AddCombustionEfficiencyProperties();
            AddIgnitionProperties();
            AddPolytropicProperties();
            AddEngineAverageProperties();
        }
        #endregion

        #region Abstract Method Overrides

        /// <summary>
        /// Shows the burn-location dialog. On OK the form's BurnLocation text is written into
        /// Location and true is returned; any other result changes nothing and returns false. The
        /// form is not handed the current Location first, so it opens at the property default of
        /// 10.
        /// </summary>
        public override bool GetProperties()
        {
            CCAPropertiesForm form = new CCAPropertiesForm();

            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CCalculationProperty prop = SpecificProperties.Find("Location");
                if (prop != null)
                    prop.Value = form.BurnLocation;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Resolves the parents registered by AddDependencies and sizes the output before Calculate
        /// runs. Each failure is reported and adds one to the returned count. A missing parent or
        /// property also calls CancelProcessing.
        /// </summary>
        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                // For the engine-average object, only the output shape is set and no traces are
                // resolved.
                if (testObj.Name != "EA")
                {
                    m_rasWi = (CCalculation)Parents.Find("RasWi", testObj);
                    if (m_rasWi == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RasWi", iIndentLevel + 1);
                        iProcessed++;
                        base.CancelProcessing(display, iIndentLevel);
                        return iProcessed;
                    }

                    m_tqca = (CCalculation)Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iProcessed++;
                        base.CancelProcessing(display, iIndentLevel);
                        return iProcessed;
                    }

                    CCalculationProperty prop = SpecificProperties.Find("Location");
                    if (prop == null)
                    {
                        display("*** ERROR*** Unable to find location property ", iIndentLevel + 1);
                        iProcessed++;
                        base.CancelProcessing(display, iIndentLevel);
                        return iProcessed;
                    }

                    // The percentage text becomes a fraction: "10" gives 0.10. Text that does not
                    // parse throws, and the catch below reports it without cancelling.
                    m_fLocation = float.Parse(prop.Calculate());
                    m_fLocation /= 100.0f;

                    base.SetDataSize(m_rasWi);
                }
                else
                {
                    if (Parents.Count > 0)
                    {
                        // One single-value row per cycle of the first parent. Data is left
                        // untouched when there are no parents.
                        this.Data = new float[Parents[0].Data.Length][];
                        for (int n = 0; n < Data.Length; n++)
                        {
                            this.Data[n] = new float[1];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Needs PreCalculate to have set m_rasWi, m_tqca and m_fLocation. Row 0 of tqca is the
        /// crank-angle axis, paired index by index with this cycle's RasWi samples. The result
        /// stays -360 when the target is never reached after ignition.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                float[] fRasWi = m_rasWi.Data[iCurrentCycle];
                float[] fCA = m_tqca.Data[0];
                float fCaIgn = base.GetCAIgnition(iCurrentCycle, testObj, m_tqca, display, iIndentLevel);

                float fCAP = -360.0f;
                float fEffFactor = 100.0f;

                // fEffFactor starts at 100, so the location is unscaled unless the helper changes
                // it. Errors the helper reports are added to the count.
                iProcessed += base.GetCombustionEfficiency(iCurrentCycle, display, iIndentLevel, ref fEffFactor);

                // The target share is the location scaled by efficiency, then clamped to
                // 0.0005..1. Location 0.10 at efficiency 50 gives 0.05; at efficiency 2000 it
                // would give 2.0 and is clamped to 1.
                float fBurnLoc = m_fLocation * (fEffFactor / 100.0f);
                if (fBurnLoc < 0.0005f)
                    fBurnLoc = 0.0005f;

                if (fBurnLoc > 1.0f)
                    fBurnLoc = 1.0f;

                int iLen = fRasWi.Length;
                // The last RasWi sample is taken as the final burn value: share 0.05 with a final
                // value of 800 gives a target of 40.
                fBurnLoc *= fRasWi[iLen - 1];

                // The clamp above never reaches zero, so the raw m_fLocation is tested. A zero
                // location reports the ignition angle itself.
                if (m_fLocation <= 0.0f)
                {
                    fCAP = fCaIgn;
                }
                else
                {
                    // First skip to the first angle at or after ignition, then find the first
                    // RasWi sample at or above the target from there, so a crossing before
                    // ignition is never chosen.
                    int i = 0;
                    for (; i < fCA.Length; i++)
                    {
                        if (fCA[i] >= fCaIgn)
                            break;
                    }

                    for (; i < fCA.Length; i++)
                    {
                        if (fRasWi[i] >= fBurnLoc)
                        {
                            fCAP = fCA[i];
                            break;
                        }
                    }
                }

                // Stored in radians; the -360 fallback becomes about -6.283.
                base.Data[iCurrentCycle][0] = (float)(fCAP * Math.PI / 180.0);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// Releases the parents taken in PreCalculate; the next run resolves them again.
        /// </summary>
        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                m_rasWi = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel);
                iProcessed++;
            }
            return iProcessed;
        }

        /// <summary>
        /// For a cylinder, registers RasWi, tqca and the efficiency and ignition inputs. For the EA
        /// object, it collects the engine-average inputs and links them itself.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iProcessed = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    iProcessed += base.AddDependency(testObj, "RasWi", calcList, calculations, globalProperties, display, iIndentLevel);
                    iProcessed += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iProcessed += base.AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iProcessed += base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // Inputs go into a local collection first, so Parents is cleared only when at
                    // least one input exists.
                    CCalculationCollection Calcs = new CCalculationCollection();
                    iProcessed += AddEngineAverageDependencies(Calcs, calculations, globalProperties, display, iIndentLevel);
                    if (Calcs.Count <= 0)
                        return iProcessed;
                    Parents.Clear();
                    for (int n = 0; n < Calcs.Count; n++)
                    {
                        Calcs[n].Children.Clear();
                        // Every input shares this calculation's property collections, so all of
                        // them see the same Location.
                        Calcs[n].SpecificProperties = this.SpecificProperties;
                        Calcs[n].GlobalProperties = this.GlobalProperties;
                        // An existing calculation with the same alias and first input signal is
                        // reused; only a new one is added to calcList. Either way it gets this
                        // calculation as a child and becomes one of its parents.
                        CCalculation calculation = calcList.FindAlias(Calcs[n].Alias, Calcs[n].InputSignals[0]);
                        if (calculation == null)
                        {
                            calcList.Add(Calcs[n]);
                            calculation = Calcs[n];
                        }
                        calculation.Children.Add(this);
                        Parents.Add(calculation);
                    }
                }
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Corp.\n\n" + ex.ToString() + "\n", iIndentLevel); iProcessed++;
            }
            return iProcessed;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Set in PreCalculate, cleared in PostCalculate; Calculate assumes both are set.
        /// </summary>
        CCalculation m_rasWi;
        CCalculation m_tqca;

        float m_fLocation;

        #endregion
        #endregion
    }
}
