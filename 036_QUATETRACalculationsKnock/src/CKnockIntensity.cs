/*
 * Reduces each cycle's knock trace to one number by summing |knock[i]| times the angle step from
 * the previous sample, a rectangle-rule integral over the tqca angle scale. The angle row is
 * always row 0 of tqca, shared by every cycle. For a test object named "EA" it takes
 * engine-average dependencies, and PreCalculate only sizes the output from the first parent. On
 * the other path, PreCalculate resolves Knock and tqca before Calculate runs, and PostCalculate
 * clears both references.
 */
using System;

using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Units;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockIntensity : CCalculation
    {
        /// <summary>
        /// Resolved only on the non-EA path of PreCalculate; Calculate reads rows from both.
        /// </summary>
        private CCalculation			m_knock;
        private CCalculation			m_tqca;

        public CKnockIntensity()
        {
            Name			= "Knock Intensity";
            Settings.Type	= CalculationTypes.Parameter;
            Settings.Group	= "Knock";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;

            GlobalProperties.Add(new CKnockWindowStartProperty());
            GlobalProperties.Add(new CKnockWindowEndProperty());
            GlobalProperties.Add(new CKnockFilterTypeProperty());
            GlobalProperties.Add(new CKnockFilterValueProperty());

            AddEngineAverageProperties();
        }

        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    iErrors += AddDependency(testObj, "Knock", calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                }
                else
                {
                    iErrors += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    // Find our parent
                    m_knock = Parents.Find("Knock", testObj);

                    // Each missing parent logs a message, cancels processing and returns one error
                    // before the output size is set.
                    if (m_knock == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "Knock", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_tqca = Parents.Find("tqca", testObj);

                    if (m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // The output size follows the knock parent.
                    SetDataSize(m_knock);
                }
                else
                {
                    if (Parents.Count > 0)
                    {
                        SetDataSize(Parents[0]);
                    }
                }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                float[] knock = m_knock.Data[iCurrentCycle];
                float[] angle = m_tqca.Data[0];
                float prevAngle, currAngle;
                float knockAmplitude;
                float knockIntensity;

                // The first step's previous angle is the last angle minus the angle count.
                // Example: angle = [0, 1, 2, 3] gives 3 − 4 = −1, so the first width is 0 − (−1) =
                // 1, the same as the other steps.
                currAngle = (angle[angle.Length - 1] - angle.Length);
                knockIntensity = 0.0f;

                // The loop runs over the knock length and indexes the angle row with the same i,
                // so angle must be at least as long. Example with the angles above: knock = [2,
                // −1, 3, 0] gives 2 + 1 + 3 + 0 = 6.
                for (int i = 0; i < knock.Length; i++)
                {
                    prevAngle = currAngle;
                    currAngle = angle[i];

                    knockAmplitude = (float)Math.Abs(knock[i]);
                    knockIntensity += knockAmplitude * (currAngle - prevAngle);
                }

                // The single result goes into slot 0 of this cycle's row.
                Data[iCurrentCycle][0] = knockIntensity;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }

        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_knock = null;
                m_tqca = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }
    }
}
