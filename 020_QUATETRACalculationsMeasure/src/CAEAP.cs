/*
 * Computes, for each cycle, the mean of a cylinder's "RAW" trace over the samples whose "tqca"
 * angle falls inside a window set by two degree properties. AddDependencies registers "tqca" next
 * to the base dependencies. PreCalculate then finds the "RAW" and "tqca" parents, turns the "Lower
 * Limit" and "Upper Limit" properties into window bounds kept in fields, and sizes the output.
 * Calculate uses those cached parents and bounds once per cycle, and PostCalculate drops the
 * parent references. The two property classes default to 220 and 320 degrees and reject edits
 * outside -360 to 539.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Measure
{
    public class CAEAP : CCalculation
    {
        /// <summary>
        /// Parent "RAW" calculation for the current test object. PreCalculate sets it, Calculate
        /// reads one cycle of it per call, and PostCalculate clears it.
        /// </summary>
        private CCalculation m_presTrace;
        /// <summary>
        /// Parent "tqca" calculation. Only its Data[0] array is read, and that single array gives
        /// the angle of each sample in every cycle.
        /// </summary>
        private CCalculation m_tqca;

        /// <summary>
        /// Window bounds compared directly against tqca values. A sample counts when start &lt;=
        /// angle &lt; end, so the start is inclusive and the end is exclusive.
        /// </summary>
        private float m_fAdjustedStart;
        private float m_fAdjustedEnd;

        public CAEAP()
        {
            Name = "AEAP";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Measure";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            // PreCalculate finds these two properties by their names, "Lower Limit" and "Upper
            // Limit". If either is missing it cancels processing.
            SpecificProperties.Add(new CAEAPLowerLimitProperty());
            SpecificProperties.Add(new CAEAPUpperLimitProperty());
        }

        public override int AddDependencies(CTestObject testObj,
                                            CCalculationCollection calcList,
                                            CCalculations calculations,
                                            CCalculationPropertyCollection globalProperties,
                                            MessageDisplayer2 display,
                                            int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // Requests the "tqca" calculation for the same test object. PreCalculate later
                // expects it among Parents and fails without it.
                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // If this lookup fails, an error is reported, processing is cancelled and the
                // method returns before any window is set.
                m_presTrace = Parents.Find("RAW", testObj);
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrorCount;
                }

                float fLowerLimit = 0.0F;
                CCalculationProperty prop = SpecificProperties.Find("Lower Limit");
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find lower limit property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // Single.Parse throws on text that is not a number. The catch below then counts
                // that as one error and leaves the window fields unchanged.
                fLowerLimit = Single.Parse(prop.Calculate());
                m_fAdjustedStart = fLowerLimit;

                float fUpperLimit = 0.0F;
                prop = SpecificProperties.Find("Upper Limit");
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find upper limit property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                fUpperLimit = Single.Parse(prop.Calculate());

                // The length is taken from the difference between the limits rather than from the
                // upper limit itself. With the defaults, 320 - 220 = 100 is passed in, and the end
                // becomes 220 plus whatever length comes back.
                float fWindowSize = GetAdjustedWindowLength(fUpperLimit - fLowerLimit);
                m_fAdjustedEnd = m_fAdjustedStart + fWindowSize;

                SetDataSize(m_presTrace);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }

        protected override int Calculate(int iCurrentCycle,
                                         CTestObject testObject,
                                         MessageDisplayer2 display,
                                         int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // Uses the current cycle's pressure samples but always cycle 0 of tqca. Index i in
                // both arrays must refer to the same sample, and a shorter pressure array throws
                // an exception that the catch counts.
                float[] fPresTrace = m_presTrace.Data[iCurrentCycle];
                float[] fTQCA = m_tqca.Data[0];

                double dSum = 0.0;
                int iNum = 0;

                for (int i = 0; i < fTQCA.Length; ++i)
                {
                    // Example: with bounds 220 and 320, angles 219.5, 220 and 319.9 give the
                    // second and third samples. An angle of exactly 320 is left out.
                    if (fTQCA[i] >= m_fAdjustedStart && fTQCA[i] < m_fAdjustedEnd)
                    {
                        dSum += fPresTrace[i];
                        ++iNum;
                    }
                }

                double dAverage = 0.0;
                // If no angle falls in the window, the division is skipped and the result is 0.
                if (iNum != 0)
                {
                    dAverage = dSum / iNum;
                }

                // One value per cycle, stored at index 0 of that cycle's output row.
                this.Data[iCurrentCycle][0] = (float)dAverage;

            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                // References are cleared after a run. PreCalculate looks them up again before the
                // next one.
                m_presTrace = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n", iIndentLevel);
                iErrorCount++;
            }

            return iErrorCount;
        }
    }

    public class CAEAPLowerLimitProperty : CCalculationProperty
    {
        public CAEAPLowerLimitProperty()
        {
            Name = "Lower Limit";
            Value = "220";
            DisplayUnit = "degrees";
        }

        /// <summary>
        /// Base validation runs first, then the text is parsed and range checked. Any failure,
        /// including a FormatException from Double.Parse, lands in the catch, which shows a warning
        /// and returns false.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                double dValue = Double.Parse(strValue);
                // The range is inclusive: -360 and 539 pass, while 539.5 fails.
                if (dValue < -360.0 || dValue > 539.0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("AEAP lower limit must be a number between -360 and 539.",
                    "Invalid Property",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning
                    );
                return false;
            }

            return true;
        }
    }

    public class CAEAPUpperLimitProperty : CCalculationProperty
    {
        public CAEAPUpperLimitProperty()
        {
            Name = "Upper Limit";
            Value = "320";
            DisplayUnit = "degrees";
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                double dValue = Double.Parse(strValue);
                // Same inclusive bounds as the lower limit. Nothing here checks that the upper
                // limit is greater than the lower one.
                if (dValue < -360.0 || dValue > 539.0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("AEAP upper limit must be a number between -360 and 539.",
                    "Invalid Property",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning
                    );
                return false;
            }
            return true;
        }
    }
}
