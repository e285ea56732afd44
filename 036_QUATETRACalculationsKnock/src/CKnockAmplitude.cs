/*
 * Reduces each cycle's knock trace to a single peak value. The "use most positive peak" property
 * decides whether that is the largest signed sample or the largest absolute sample. For a test
 * object named "EA" it takes engine-average dependencies instead of the Knock parent, and
 * PreCalculate only sizes the output from the first parent. On the other path, PreCalculate must
 * resolve Knock and read the flag before Calculate runs. PostCalculate clears the parent
 * reference.
 */
using System;

using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Units;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockAmplitude : CCalculation
    {
        /// <summary>
        /// Set only on the non-EA path of PreCalculate.
        /// </summary>
        private CCalculation			m_knock;

        /// <summary>
        /// When true, Calculate compares signed samples; when false, it compares absolute values.
        /// </summary>
        private bool					m_bUseMostPositivePeak;

        public CKnockAmplitude()
        {
            Name = "Knock Amplitude";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Knock";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;

            GlobalProperties.Add(new CKnockWindowStartProperty());
            GlobalProperties.Add(new CKnockWindowEndProperty());
            GlobalProperties.Add(new CKnockFilterTypeProperty());
            GlobalProperties.Add(new CKnockFilterValueProperty());
            GlobalProperties.Add(new CKnockUseMostPositivePeakProperty());

            AddEngineAverageProperties();
        }

        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Only a test object named exactly "EA" takes the engine-average branch.
                if (testObj.Name != "EA")
                {
                    iErrors += AddDependency(testObj, "Knock", calcList, calculations, globalProperties, display, iIndentLevel);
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
            string strComparison;

            try
            {
                if (testObj.Name != "EA")
                {
                    // Find our parent
                    m_knock = Parents.Find("Knock", testObj);

                    if (m_knock == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Alias + "Knock", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    SetDataSize(m_knock);

                    // Print our specific properties
                    CCalculationProperty prop;
                    // The lookup uses the name set by a fresh property instance, so it matches
                    // whatever name that class assigns.
                    string strPropName = new CKnockUseMostPositivePeakProperty().Name;
                    prop = this.GlobalProperties.Find(strPropName);

                    if (prop == null)
                    {
                        display("*** ERROR *** Unable to find " + strPropName + ".", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // The value may come back as "0" or "1". Both are mapped to words because
                    // bool.Parse accepts only true/false text (case-insensitive); any other text
                    // throws and is counted by the catch.
                    strComparison = prop.Calculate();
                    if (strComparison == "0")
                    {
                        strComparison = "False";
                    }
                    if (strComparison == "1")
                    {
                        strComparison = "True";
                    }

                    m_bUseMostPositivePeak = bool.Parse(strComparison);
                }
                else
                {
                    // With no parents, the output size is not set here.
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
                float max;

                // max starts as knock[0] as stored, signed, in both modes. Example: knock = [−3,
                // 1, −2] gives 2 in absolute mode (−3, then 1, then 2) and 1 in most-positive
                // mode.
                max = knock[0];
                for (int i = 1; i < knock.Length; i++)
                {
                    float current;
                    if (this.m_bUseMostPositivePeak)
                        current = knock[i];
                    else
                        current = (float)Math.Abs(knock[i]);
                    if (current > max)
                    {
                        max = current;
                    }
                }

                // The single result goes into slot 0 of this cycle's row.
                Data[iCurrentCycle][0] = max;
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
