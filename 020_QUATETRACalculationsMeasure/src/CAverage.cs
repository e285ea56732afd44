/*
 * Produces, for each cycle, the plain mean of every sample in the test object's "RAW" trace, with
 * no angle window. It works for cylinders, both manifold types and generic test objects.
 * PreCalculate caches the "RAW" parent and sizes the output and unit type. Calculate averages one
 * cycle per call, and PostCalculate releases the cached parent. A separate property class checks
 * an averaging-window value in degrees against 0 to 720.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Measure
{
    public class CAverage : CCalculation
    {
        /// <summary>
        /// Parent "RAW" calculation. It is valid only between PreCalculate and PostCalculate.
        /// </summary>
        private CCalculation m_presTrace;

        public CAverage()
        {
            Name = "Average";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Measure";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            Settings.EnableIntakeManifold = true;
            Settings.EnableExhaustManifold = true;
            Settings.EnableGenericTestObject = true;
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
                // Only the base dependencies are requested. No "tqca" is needed, because no angle
                // is consulted.
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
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
                m_presTrace = Parents.Find("RAW", testObj);
                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    // Unlike some sibling calculations, the cancel call here is made one indent
                    // level deeper.
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                // The output is sized from the "RAW" parent before the unit type is set from the
                // test object. Calculate then writes into Data rows that already exist.
                SetDataSize(m_presTrace);
                SetUnitType(testObj);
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

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                float[] fPresTrace = m_presTrace.Data[iCurrentCycle];

                double dSum = 0.0;
                int iNum = 0;

                // take the average of an entire cycle
                for (int i = 0; i < fPresTrace.Length; ++i)
                {
                    // iNum always ends equal to the array length, so the result is the arithmetic
                    // mean. For samples 2, 4 and 9 it is 15 / 3 = 5.
                    dSum += fPresTrace[i];
                    ++iNum;
                }

                double dAverage = 0.0;
                // An empty cycle array leaves iNum at 0, and the stored average is 0 instead of a
                // division by zero.
                if (iNum != 0)
                {
                    dAverage = dSum / iNum;
                }

                // The sum is kept in double and narrowed to float only when stored. This limits
                // rounding over long cycles.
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
                // Drops the parent reference after a run. PreCalculate finds it again on the next
                // run.
                m_presTrace = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n\n", iIndentLevel+1);
                iErrorCount++;
            }

            return iErrorCount;
        }
    }

    /// <summary>
    /// Holds an averaging window in degrees, default 720. Values from 0 to 720 inclusive are
    /// accepted.
    /// </summary>
    public class CAverageAveragingWindowProperty : CCalculationProperty
    {
        public CAverageAveragingWindowProperty()
        {
            Name = "Averaging Window";
            Value = "720";
            DisplayUnit = "degrees";
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // Base validation runs before parsing. Any failure is turned into an exception so
                // that one catch handles every rejection.
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                double dValue = Double.Parse(strValue);
                // Both ends are inclusive: 0 and 720 pass, and -0.1 or 720.5 show the warning and
                // return false.
                if (dValue < 0.0 || dValue > 720.0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Average averaging window must be a number between 0 and 720.",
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
