/*
 * Computes a burn centre-of-gravity angle for each cycle. It takes the weighted mean of the tqca
 * angles from the first rasWi sample at or above the Start fraction up to the first at or above
 * the End fraction, searching only from the ignition angle onward. AddDependencies registers the
 * inputs, PreCalculate resolves RasWi and tqca from Parents and reads both percentages, Calculate
 * uses those fields to write one radian value per cycle, and PostCalculate releases them. For the
 * test object named "EA", only engine-average dependencies are added and one output value is
 * allocated per cycle.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;

namespace QUATETRA.Calculations.Burn
{
    public class CBCOG : CCalculation
    {
        /// <summary>
        /// Resolved from Parents in PreCalculate. Calculate reads one row per cycle from it, so
        /// PreCalculate must have succeeded before any cycle runs.
        /// </summary>
        CCalculation m_rasWi;
        /// <summary>
        /// Only row 0 of this calculation's data is read, so every cycle uses the same angle row.
        /// </summary>
        CCalculation m_tqca;
        /// <summary>
        /// Start and End thresholds as fractions, e.g. a Start value of "10" becomes 0.10. They are
        /// compared directly with rasWi values, with no scaling.
        /// </summary>
        float m_fStart;
        float m_fEnd;

        /// <summary>
        /// Registers the Start and End percentages along with the shared efficiency, ignition,
        /// polytropic and engine-average property groups. The result is an angle parameter enabled
        /// for both cylinders and the engine.
        /// </summary>
        public CBCOG()
        {
            this.Name = "BCOG";
            this.Settings.Type = CalculationTypes.Parameter;
            this.Settings.Group = "Burn";
            this.Settings.UnitType = "ANGLE";
            this.Settings.EnableCylinder = true;
            this.Settings.EnableEngine = true;

            this.SpecificProperties.Add(new CBCOGStartProperty());
            this.SpecificProperties.Add(new CBCOGEndProperty());
            this.AddCombustionEfficiencyProperties();
            this.AddIgnitionProperties();
            this.AddPolytropicProperties();
            this.AddEngineAverageProperties();
        }

        /// <summary>
        /// Returns the summed error count of every registration. An exception is reported and
        /// counted as one extra error.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Cylinder objects need RasWi, tqca, efficiency and ignition inputs. The "EA"
                // object depends only on the engine-average calculations.
                if (testObj.Name != "EA")
                {
                    iErrors += AddDependency(testObj, "RasWi", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddCombustionEfficiencyDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    iErrors += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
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
        /// Caches the two parent calculations and the thresholds that Calculate needs. It returns
        /// the number of errors found.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    // Each lookup failure is reported, cancels processing and returns at once, so
                    // the fields after it are left unset.
                    m_rasWi = (CCalculation)Parents.Find("RasWi", testObj);
                    if (m_rasWi == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RasWi", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_tqca = (CCalculation)Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    CCalculationProperty startProperty = SpecificProperties.Find("Start");
                    if (startProperty == null)
                    {
                        display("ERROR: Unable to find start property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }
                    // The property text is parsed as a whole number and divided by 100 to turn a
                    // percentage into a fraction.
                    m_fStart = int.Parse(startProperty.Calculate());
                    m_fStart /= 100.0f;

                    CCalculationProperty endProperty = SpecificProperties.Find("End");
                    if (endProperty == null)
                    {
                        display("ERROR: Unable to find end property.", iIndentLevel + 1);
                        iErrors++;
                        this.CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }
                    m_fEnd = int.Parse(endProperty.Calculate());
                    m_fEnd /= 100.0f;

                    // Output rows are sized from RasWi's data, so there is one result row for each
                    // RasWi cycle.
                    this.SetDataSize(m_rasWi);
                }
                else
                {
                    // Engine Average
                    if (this.Parents.Count > 0)
                    {
                        // One row per cycle of the first parent, each holding a single value.
                        // Nothing is allocated when there are no parents.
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
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // rasWi changes with the cycle while tqca is the shared row 0. The same index i
                // selects matching samples in both arrays.
                float[] rasWi = m_rasWi.Data[iCurrentCycle];
                float[] tqca = m_tqca.Data[0];

                float fCAIgnition = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);

                // Find ignition index
                int i;
                // Starting at 1 keeps i - 1 a valid index for the first weight in the sum below.
                // If no angle reaches the ignition angle, i ends at tqca.Length.
                for (i = 1; i < tqca.Length; i++)
                {
                    if (tqca[i] >= fCAIgnition)
                        break;
                }

                // Find index at start of burn
                bool bFoundStart = false;
                // The start search continues from the ignition index, so the burn start can never
                // come before ignition.
                for (; i < rasWi.Length; i++)
                {
                    if (rasWi[i] >= m_fStart)
                    {
                        bFoundStart = true;
                        break;
                    }
                }

                // Find index at end of burn
                bool bFoundEnd = false;
                // The end search begins at the start index, so end >= i. If the start was not
                // found, i equals rasWi.Length and this loop does not run.
                int end = i;
                for (; end < rasWi.Length; end++)
                {
                    if (rasWi[end] >= m_fEnd)
                    {
                        bFoundEnd = true;
                        break;
                    }
                }

                // Intervals are too small. The center of burn is the angle at start.
                float fCOG = -360.0f;
                // fCOG keeps -360 unless both thresholds were reached.
                if (bFoundStart && bFoundEnd)
                {
                    // Start and end fall on the same sample, so there is nothing to weight.
                    if (i == end)
                    {
                        fCOG = tqca[i];
                    }
                    else
                    {
                        // Each sample j is weighted by the rise in rasWi since the previous
                        // sample. Example: rasWi[i-1]=0.1, rasWi[i]=0.3, rasWi[end]=0.5 with
                        // tqca[i]=10 and tqca[end]=12 gives 10*0.2 + 12*0.2 = 4.4.
                        double tqcaProduct = 0;
                        for (int j = i; j <= end; j++)
                        {
                            tqcaProduct += tqca[j] * (rasWi[j] - rasWi[j - 1]);
                        }

                        // The divisor is the sum of the weights, from rasWi[i - 1] up to
                        // rasWi[end]. With the example above, 4.4/(0.5-0.1)=11.
                        fCOG = (float)(tqcaProduct / (rasWi[end] - rasWi[i - 1]));
                    }
                }

                // The degree result is stored in radians. For example, 11 degrees becomes about
                // 0.192, and the -360 marker becomes about -6.283.
                Data[iCurrentCycle][0] = (float)((fCOG * Math.PI) / 180.0);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Drops the parent references cached by PreCalculate. A later Calculate needs PreCalculate
        /// to run again first.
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
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Labs, LLC\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }
    }

    /// <summary>
    /// Default end threshold is 90 percent. AllowTable is set on this property only, not on the
    /// start property.
    /// </summary>
    public class CBCOGEndProperty : CCalculationProperty
    {
        public CBCOGEndProperty()
        {
            this.Name = "End";
            this.Value = "90";
            this.UnitType = "PERCENTAGE";
            this.AllowTable = true;
        }

        /// <summary>
        /// Both the base check and the 0..100 range check throw only to reach the single catch,
        /// which shows a warning and returns false. The bounds 0 and 100 themselves are accepted.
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
                System.Windows.Forms.MessageBox.Show("BCOG end must be a number between 0 and 100", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Default start threshold is 10 percent.
    /// </summary>
    public class CBCOGStartProperty : CCalculationProperty
    {
        public CBCOGStartProperty()
        {
            this.Name = "Start";
            this.Value = "10";
            this.UnitType = "PERCENTAGE";
        }

        /// <summary>
        /// Uses the same rules as the end property. An unparsable value or one outside 0..100 shows
        /// a warning and returns false.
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
                System.Windows.Forms.MessageBox.Show("BCOG start must be a number between 0 and 100", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }
}
