/*
 * Computes each cycle's burn duration as the angle between the samples where rasWi reaches the
 * Start and End thresholds. The thresholds are first scaled by combustion efficiency and by the
 * cycle's final rasWi value. PreCalculate resolves RasWi and tqca from Parents and turns the
 * percentages into fractions, Calculate writes one radian value per cycle using those fields, and
 * PostCalculate releases them. For the "EA" test object, AddDependencies builds engine-average
 * child calculations that share this calculation's properties. It reuses any matching calculation
 * already in the list and links each one as a parent. Alias and GetProperties make Start and End
 * part of the name and editable through a dialog.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Engine;
using QUATETRA.Common;

namespace QUATETRA.Calculations.Burn
{
    public class CBurn : CCalculation
    {
        /// <summary>
        /// Set in PreCalculate. Calculate reads the current cycle's row from it.
        /// </summary>
        CCalculation m_rasWi;
        /// <summary>
        /// Only row 0 is read, and index j selects the same sample in tqca and rasWi.
        /// </summary>
        CCalculation m_tqca;
        /// <summary>
        /// Start and End as fractions of 1. Calculate rescales copies of them, so these stored
        /// values stay unchanged between cycles.
        /// </summary>
        float m_fStart;
        float m_fEnd;

        /// <summary>
        /// Any exception here is shown in a message box rather than thrown, which can leave the
        /// property list only partly filled.
        /// </summary>
        public CBurn()
        {
            try
            {
                this.Name = "Burn";
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Burn";
                this.Settings.UnitType = "ANGLE";
                this.Settings.EnableCylinder = true;
                this.Settings.EnableEngine = true;

                this.SpecificProperties.Add(new CBurnStartProperty());
                this.SpecificProperties.Add(new CBurnEndProperty());
                this.AddCombustionEfficiencyProperties();
                this.AddIgnitionProperties();
                this.AddPolytropicProperties();
                this.AddEngineAverageProperties();
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends Start then End, each left-padded to two digits. For example, the defaults "0"
        /// and "10" add "0010" to the base alias, while "100" stays three characters.
        /// </summary>
        public override string Alias
        {
            get
            {
                string s = base.Alias;

                try
                {
                    CCalculationProperty start = SpecificProperties.Find("Start");
                    if (start != null)
                    {
                        s += start.Calculate().PadLeft(2, '0');
                    }

                    CCalculationProperty end = SpecificProperties.Find("End");
                    if (end != null)
                    {
                        s += end.Calculate().PadLeft(2, '0');
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return s;
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK and the values are copied. Cancel or an
        /// exception returns false.
        /// </summary>
        public override bool GetProperties()
        {
            try
            {
                CBurnPropertiesForm frm = new CBurnPropertiesForm();

                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    CCalculationProperty start = this.SpecificProperties.Find("Start");
                    if (start != null)
                    {
                        start.Value = frm.Start;
                    }

                    CCalculationProperty end = this.SpecificProperties.Find("End");
                    if (end != null)
                    {
                        end.Value = frm.End;
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// Returns the number of errors from all registrations. An exception is reported and
        /// counted as one more.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    iErrors += AddDependency(testObj, "RasWi", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    // Engine-average children are gathered in a separate collection so each can be
                    // matched against calcList before being added to it.
                    CCalculationCollection children = new CCalculationCollection();

                    iErrors += AddEngineAverageDependencies(children, calculations, globalProperties, display, iIndentLevel);

                    // With no children, Parents is left untouched.
                    if (children.Count <= 0)
                    {
                        return iErrors;
                    }

                    // Parents is cleared so that it ends up holding only the links made in this
                    // loop.
                    Parents.Clear();

                    for (int i = 0; i < children.Count; i++)
                    {
                        // Each new child's own Children list is emptied before it is linked below.
                        children[i].Children.Clear();

                        // Pass the properties down
                        children[i].SpecificProperties = this.SpecificProperties;
                        children[i].GlobalProperties = this.GlobalProperties;

                        // Find out if a similar calculation already exists
                        CCalculation calc = calcList.FindAlias(children[i].Alias, children[i].InputSignals[0]);

                        // If one did not exist, add the new one
                        if (calc == null)
                        {
                            // With no existing calculation of the same alias and first input
                            // signal, the new child is added. Otherwise the existing one is
                            // reused, so identical requests share one calculation.
                            calcList.Add(children[i]);
                            calc = children[i];
                        }

                        // The link is recorded in both directions: this calculation as the child,
                        // and calc as its parent.
                        calc.Children.Add(this);
                        this.Parents.Add(calc);
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Caches the parent calculations and threshold fractions. A failed lookup cancels
        /// processing and returns immediately.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    m_rasWi = (CCalculation)Parents.Find("RasWi", testObj);
                    if (m_rasWi == null)
                    {
                        display("ERROR: Unable to find calculation: " + testObj.Alias + "RasWi", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_tqca = (CCalculation)Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("ERROR: Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    CCalculationProperty startProperty = SpecificProperties.Find("Start");
                    if (startProperty == null)
                    {
                        display("ERROR: Unable to find start percentage.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    // Parsed as a float, so a fractional percentage works, e.g. "12.5" gives
                    // 0.125.
                    m_fStart = float.Parse(startProperty.Calculate());
                    m_fStart /= 100.0f;

                    CCalculationProperty endProperty = SpecificProperties.Find("End");
                    if (endProperty == null)
                    {
                        display("ERROR: Unable to find end percentage.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel + 1);
                        return iErrors;
                    }
                    m_fEnd = float.Parse(endProperty.Calculate());
                    m_fEnd /= 100.0f;

                    this.SetDataSize(m_rasWi);
                }
                else
                {
                    // Engine Average
                    if (this.Parents.Count > 0)
                    {
                        // One single-value row per cycle of the first parent. Nothing is allocated
                        // when Parents is empty.
                        this.Data = new float[Parents[0].Data.Length][];
                        for (int i = 0; i < this.Data.Length; i++)
                        {
                            this.Data[i] = new float[1];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Writes the duration for one cycle into Data[iCurrentCycle][0]. It returns the error
        /// count, including any errors from GetCombustionEfficiency.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                float  fCAIgnition    = (float)GetCAIgnition(iCurrentCycle, testObj, m_tqca, display, iIndentLevel);
                float[] rasWi = m_rasWi.Data[iCurrentCycle];
                float[] tqca = m_tqca.Data[0];

                // Starts at 100 so the thresholds stay unscaled if GetCombustionEfficiency does
                // not change it. Its error count is added, but the calculation continues.
                float fCombustionEfficiency = 100.0f;
                iErrors += GetCombustionEfficiency(iCurrentCycle, display, iIndentLevel, ref fCombustionEfficiency);

                // Dividing by efficiency raises the thresholds. At 80 percent, a start of 0.10
                // becomes 0.125, and an end of 0.90 becomes 1.125, which the clamp below cuts to
                // 1.0.
                float tempStart = m_fStart * (100.0f / fCombustionEfficiency);
                float tempEnd = m_fEnd * (100.0f / fCombustionEfficiency);
                // End is clamped to 0.0005..1 before scaling. The start threshold is not clamped.
                if (tempEnd < 0.0005f)
                {
                    tempEnd = 0.0005f;
                }
                if (tempEnd > 1.0f)
                {
                    tempEnd = 1.0f;
                }
                // The fractions become absolute rasWi levels relative to the last sample. With a
                // final value of 2.0, an end of 1.0 becomes 2.0 and a start of 0.125 becomes 0.25.
                int iSize = rasWi.Length;
                tempEnd *= rasWi[iSize - 1];
                tempStart *= rasWi[iSize - 1];

                // -360 marks a threshold that was not found.
                float fDurationStart = -360;
                float fDurationEnd = -360;

                // Compute the index for TQCA ignition
                int j;
                // j starts at 0 and is shared by all three searches, so each search continues
                // forward from where the previous one stopped.
                for (j = 0; j < tqca.Length; j++)
                {
                    if (tqca[j] >= fCAIgnition) break;
                }

                // Check if the burn start is close to zero
                if (tempStart < 0.005f)
                {
                    // A start threshold below 0.005 takes the ignition angle itself as the start,
                    // and j stays at the ignition index.
                    fDurationStart = fCAIgnition;
                }
                else
                {
                    // Search from the TQCA ignition for burn start CAD
                    while (j < tqca.Length && rasWi[j] < tempStart) j++;
                    // If the start is never reached, j equals tqca.Length, the end search is
                    // skipped and the end also stays -360.
                    if (j < tqca.Length)
                    {
                        fDurationStart = tqca[j];
                    }
                }

                // Search from the burn start for burn end CAD
                while (j < tqca.Length && rasWi[j] < tempEnd) j++;
                // The output is (end - start) * pi / 180. For example, 10 and 35 degrees give 25
                // degrees, about 0.436. Start at 10 with no end gives -370 degrees, about -6.458.
                // Neither found gives 0.
                if (j < tqca.Length)
                {
                    fDurationEnd = tqca[j];
                }

                // Compute the final output
                Data[iCurrentCycle][0] = (float)((fDurationEnd - fDurationStart) * Math.PI / 180);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Drops the cached parents. Calculate needs PreCalculate to run again before it is used.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_rasWi = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }
    }

    /// <summary>
    /// Default end threshold is 10 percent. Unlike the start property, no Float type is set here.
    /// </summary>
    public class CBurnEndProperty : CCalculationProperty
    {
        public CBurnEndProperty()
        {
            this.Name = "End";
            this.Value = "10";
            this.UnitType = "PERCENTAGE";
        }

        /// <summary>
        /// The thrown exceptions only route failures to the catch, which shows a warning and
        /// returns false. The bounds 0 and 100 are accepted.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                double d = double.Parse(strValue);
                if (d < 0 || d > 100)
                {
                    throw new IndexOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Burn end must be a number between 0 and 100", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Default start of 0 percent puts the start below 0.005, so Calculate uses the ignition angle
    /// as the burn start.
    /// </summary>
    public class CBurnStartProperty : CCalculationProperty
    {
        public CBurnStartProperty()
        {
            this.Name = "Start";
            this.Value = "0";
            this.Type = CalculationPropertyTypes.Float;
            this.UnitType = "PERCENTAGE";
        }

        /// <summary>
        /// Uses the same checks as the end property. The base check failing, non-numeric text, or a
        /// value outside 0..100 is rejected with a warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                    
                double d = double.Parse(strValue);
                if (d < 0 || d > 100)
                {
                    throw new IndexOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Burn start must be a number between 0 and 100.", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }
}
