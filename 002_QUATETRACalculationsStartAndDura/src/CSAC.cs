/*
 * Computes, for each cycle of one test object, how long a signal stays active, measured in crank
 * angle and stored in radians. PreCalculate finds the RAW and tqca parents, reads the threshold,
 * range and level settings, and derives a minimum margin from the wire's range. Calculate then
 * compares each RAW sample with a threshold taken from that cycle's own minimum and maximum, and
 * it uses tqca for the angle of each sample. When the range is not "current cycle", the window
 * ends at ignition, and the active angle after ignition is carried in m_fPreviousPostCAIGN into
 * the next Calculate call; PreCalculate resets it to zero.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Engine;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CSAC : CCalculation
    {
        /// <summary>
        /// Parents found in PreCalculate: m_raw holds the per-cycle samples, and m_tqca supplies
        /// the angle of each sample index from its first data row. PostCalculate clears both.
        /// </summary>
        CCalculation m_raw, m_tqca;
        /// <summary>
        /// Threshold as a percentage of each cycle's min-to-max span.
        /// </summary>
        float m_fThreshold;
        bool m_bActiveHigh;
        bool m_bCurrentCycle;
        /// <summary>
        /// Active angle measured after ignition in the last calculated cycle; it is added to the
        /// next cycle's result when the range is not the current cycle.
        /// </summary>
        float m_fPreviousPostCAIGN;
        /// <summary>
        /// Margin by which a sample must exceed the threshold to count as active: one 2^14th of the
        /// wire's range. For example, a range from -10 to 10 gives 20/16384, about 0.00122.
        /// </summary>
        float m_fMinDifference;

        public CSAC()
        {
            try
            {
                //Setup the calculation
                this.Name = "SAC";
                this.Settings.Type = CalculationTypes.Parameter;
                this.Settings.Group = "Start And Duration";
                this.Settings.EnableExhaustManifold = true;
                this.Settings.EnableIntakeManifold = true;
                this.Settings.EnableGenericTestObject = true;
                this.Settings.UnitType = "ANGLE";

                //Add all the calculation properties
                CStartAndDuration.AddSignalActiveProperties(this);
                base.AddIgnitionProperties();
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Registers RAW, tqca and the ignition parents and returns the sum of their error counts.
        /// An exception adds one more error and cancels processing.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList
            , CCalculations calculations, CCalculationPropertyCollection globalProperties
            , MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                //Add any necessary parents to the calculations array list
                iErrors += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors = iErrors + base.AddIgnitionDependencies(
                    testObj, calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.Message, iIndentLevel + 2);
                display(exception.Source, iIndentLevel + 2);
                iErrors++;
                base.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Prepares per-run state before any cycle is calculated. A missing item is reported,
        /// cancels processing and returns one error at once, so the fields after it keep their
        /// earlier values.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Reset here so that the first cycle of a run gets no carried-over angle.
                this.m_fPreviousPostCAIGN = 0f;
                this.m_raw = this.Parents.Find("RAW", testObj);
                if (this.m_raw == null)
                {
                    display(String.Format("*** ERROR *** Unable to find calculation {0}RAW."
                        , testObj.Alias), iIndentLevel + 1);
                    this.CancelProcessing(display, iIndentLevel + 1);
                    iErrors++;
                    return iErrors;
                }

                this.m_tqca = this.Parents.Find("tqca", testObj);
                if (this.m_tqca == null)
                {
                    display(String.Format("*** ERROR *** Unable to find calculation {0}tqca."
                        , testObj.Alias), iIndentLevel + 1);
                    this.CancelProcessing(display, iIndentLevel + 1);
                    iErrors++;
                    return iErrors;
                }

                // Settings are looked up as "<test object name> <property name>".
                CCalculationProperty threshold = this.GlobalProperties.Find(
                    String.Format("{0} {1}"
                        , testObj.Name, new CSignalActiveThresholdProperty().Name));
                if (threshold == null)
                {
                    display("*** ERROR *** Unable to find active threshold property.", iIndentLevel + 1);
                    iErrors++;
                    this.CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }
                // float.Parse throws on text that is not a number, and the catch below then counts
                // the error and cancels.
                this.m_fThreshold = float.Parse(threshold.Calculate());

                CCalculationProperty range = this.GlobalProperties.Find(
                    String.Format("{0} Signal Active Range", testObj.Name));
                if (range == null)
                {
                    display("*** ERROR *** Unable to find active range property.", iIndentLevel + 1);
                    iErrors++;
                    this.CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }
                // The comparison ignores case. Any text other than "current cycle" makes the
                // window end at the ignition angle.
                this.m_bCurrentCycle = range.Calculate().ToLower() == "current cycle";

                CCalculationProperty level = this.GlobalProperties.Find(
                    String.Format("{0} Signal Active Level", testObj.Name));
                if (level == null)
                {
                    display("*** ERROR *** Unable to find active threshold property.", iIndentLevel + 1);
                    iErrors++;
                    this.CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }
                // Likewise, only "high" selects active-high, and any other level is treated as
                // active-low.
                this.m_bActiveHigh = level.Calculate().ToLower() == "high";

                QUATETRA.Wiring.CWire wire = this.Configuration.Wiring.Wires.Find(testObj.Name);
                if (wire == null)
                {
                    display("*** ERROR *** Unable to find wire for testObject: " + testObj.Name, iIndentLevel + 1);
                    iErrors++;
                    this.CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }
                this.m_fMinDifference = (float)((wire.RangeMaximum - wire.RangeMinimum) /Math.Pow(2, 14));

                // Reached only when every lookup above succeeded.
                this.SetDataSize(m_raw);
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.Message, iIndentLevel + 2);
                display(exception.Source, iIndentLevel + 2);
                iErrors++;
                base.CancelProcessing(display, iIndentLevel + 1);
            }
            return iErrors;
        }

        /// <summary>
        /// Computes one cycle's active duration. Unlike the other methods, its catch counts the
        /// error but does not cancel processing.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                float fMax, fMin;
                float[] fRaw = this.m_raw.Data[iCurrentCycle];
                float[] fTqca = this.m_tqca.Data[0];
                float fIgnitionAngle = this.GetCAIgnition(iCurrentCycle, testObject, this.m_tqca, display, iIndentLevel);
                // iCA is the cycle length and fBegin its starting angle, so the cycle spans fBegin
                // to iCA + fBegin. For example, 720 and -360 give a span from -360 to 360.
                int iCA = this.GetCAPerCycle();
                float fBegin = this.Configuration.CommonSettings.LoggingSettings.CycleBegin;

                // The minimum and maximum come from this cycle alone, so the threshold follows
                // each cycle's amplitude.
                fMin = fRaw[0];
                fMax = fRaw[0];
                for (int i = 0; i < fRaw.Length; i++)
                {
                    if (fRaw[i] > fMax)
                    {
                        fMax = fRaw[i];
                    }
                    if (fRaw[i] < fMin)
                    {
                        fMin = fRaw[i];
                    }
                }
                // For example, a minimum of 0, a maximum of 10 and a threshold of 5 give fHigh =
                // 0.5. A later sample then counts as active only above 0.5 plus m_fMinDifference.
                float fHigh = fMin + (fMax - fMin) * this.m_fThreshold / 100;
                // With the current-cycle range the window runs to the end of the cycle; otherwise
                // it stops at ignition.
                float fRangeEnd = iCA + fBegin;
                if (!this.m_bCurrentCycle)
                {
                    fRangeEnd = fIgnitionAngle;
                }

                bool bHigh = false;
                float fTemp1 = 0f, fTemp2 = 0f;
                // The first sample is checked against the plain threshold, without the margin. If
                // it is active, a span opens at the first angle.
                if (fRaw[0] > fHigh)
                {
                    bHigh = true;
                    fTemp1 = fTqca[0];
                }
                int j = 1;

                // j starts at 1 and is still used after the loop: after a break it points at the
                // first sample past the window, which is where the post-ignition pass continues.
                for (; j < fRaw.Length; j++)
                {
                    float fCA;
                    fCA = fTqca[j];

                    if (fCA > fRangeEnd)
                    {
                        break;
                    }

                    // Rising above the threshold plus margin opens a span at that angle; falling
                    // back closes the span and adds its length to fTemp2.
                    if (fRaw[j] - fHigh > this.m_fMinDifference)
                    {
                        if (!bHigh)
                        {
                            bHigh = true;
                            fTemp1 = fCA;
                        }
                    }
                    else if (bHigh)
                    {
                        fTemp2 += fCA - fTemp1;
                        bHigh = false;
                    }
                }
                // A span still open at the end of the window is closed at the cycle end or at
                // ignition.
                if (bHigh)
                {
                    if (this.m_bCurrentCycle)
                    {
                        fTemp2 += iCA + fBegin - fTemp1;
                    }
                    else
                    {
                        fTemp2 += fRangeEnd - fTemp1;
                    }
                }

                // fTemp2 is the active-high angle. For active-low the result is the window length
                // minus it; for example, an iCA of 720 with 100 high degrees gives 620.
                float SAC = 0f;
                if (this.m_bActiveHigh)
                {
                    SAC = fTemp2;
                }
                else
                {
                    if (!this.m_bCurrentCycle)
                    {
                        SAC = fRangeEnd - fBegin - fTemp2;
                    }
                    else
                    {
                        SAC = iCA - fTemp2;
                    }
                }

                // Outside current-cycle mode, the angle carried from the previous call is added
                // first and then replaced by what this cycle shows after ignition. If the first
                // loop never broke, j equals the length and the carry stays zero.
                if (!this.m_bCurrentCycle)
                {
                    SAC = SAC + m_fPreviousPostCAIGN;
                    m_fPreviousPostCAIGN = 0f;
                    if (j < fRaw.Length)
                    {
                        bHigh = false;
                        fTemp1 = 0f;
                        fTemp2 = 0f;
                        // Whether a span is open at the restart depends on the sample just before
                        // j, and such a span opens at that sample's angle.
                        if (fRaw[j - 1] - fHigh > this.m_fMinDifference)
                        {
                            bHigh = true;
                            fTemp1 = fTqca[j - 1];
                        }

                        for (; j < fRaw.Length; j++)
                        {
                            float fCA = fTqca[j];

                            if (fRaw[j] - fHigh > this.m_fMinDifference)
                            {
                                if (!bHigh)
                                {
                                    bHigh = true;
                                    fTemp1 = fTqca[j];
                                }
                            }
                            else if (bHigh)
                            {
                                fTemp2 += fCA - fTemp1;
                                bHigh = false;
                            }
                        }
                        // A span still open at the end is closed at the cycle end, iCA + fBegin.
                        if (bHigh)
                        {
                            fTemp2 += iCA + fBegin - fTemp1;
                        }

                        // The carry is stored in the same sense as SAC: the active-high angle, or,
                        // for active-low, the part of the cycle after ignition minus that angle.
                        if (this.m_bActiveHigh)
                        {
                            m_fPreviousPostCAIGN = fTemp2;
                        }
                        else
                        {
                            m_fPreviousPostCAIGN = iCA + fBegin - fIgnitionAngle - fTemp2;
                        }
                    }
                }

                // Each cycle gets one value, converted from degrees to radians; for example, 25
                // measured degrees plus 30 carried give 55 degrees, about 0.96.
                this.Data[iCurrentCycle][0] = (float)(SAC * Math.PI / 180);
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.Message, iIndentLevel + 2);
                display(exception.Source, iIndentLevel + 2);
                iErrors++;
            }
            return iErrors;
        }

        /// <summary>
        /// Drops the parent references. m_fPreviousPostCAIGN keeps its value until the next
        /// PreCalculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                this.m_raw = null;
                this.m_tqca = null;
            }
            catch (Exception exception)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(exception.Message, iIndentLevel + 2);
                display(exception.Source, iIndentLevel + 2);
                iErrors++;
            }
            return iErrors;
        }
    }
}
