/*
 * Measures, for each cycle, the angular width of the first pulse where a raw signal crosses a
 * threshold placed at a set fraction of that cycle's own minimum-to-maximum range. AddDependencies
 * registers the RAW and tqca parents. PreCalculate finds them and reads the object's signal start
 * threshold. Calculate finds the crossing samples, maps their indices to tqca angles and stores
 * the difference in radians, and PostCalculate releases the parent references.
 */
using System;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CSDC : CCalculation
    {
        /// <summary>
        /// Parent calculations, valid only between PreCalculate and PostCalculate.
        /// </summary>
        private CCalculation m_raw = null;
        private CCalculation m_tqca = null;
        /// <summary>
        /// Read from the object's signal start threshold property. Calculate divides it by 100 and
        /// applies it to the signal's range, so 50 lands at the midpoint.
        /// </summary>
        private float m_fThreshold = 0.0f;

        public CSDC()
        {
            try
            {
                Name = "SDC";
                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "Start And Duration";
                Settings.EnableExhaustManifold = true;
                Settings.EnableIntakeManifold = true;
                Settings.EnableGenericTestObject = true;
                Settings.UnitType = "ANGLE";

                CStartAndDuration.AddSignalStartProperties(this);
            }
            catch (System.Exception exc)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + exc.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both parents are added on the test object itself, and the errors from each call are
        /// summed.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception exc)
            {
                // Only the exception's message and source are shown, not its full text.
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.Message, iIndentLevel + 2);
                display.Invoke(exc.Source, iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_raw = Parents.Find("RAW", testObj);
                if (m_raw == null)
                {
                    display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // The property name is the object name, a space, and the Name of the threshold
                // property class.
                CCalculationProperty prop = GlobalProperties.Find(String.Format("{0} {1}", testObj.Name, new CSignalStartThresholdProperty().Name));
                if (prop == null)
                {
                    display.Invoke("*** ERROR *** Unable to find threshold property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }
                m_fThreshold = Single.Parse(prop.Calculate());

                SetDataSize(m_raw);
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.Message, iIndentLevel + 2);
                display.Invoke(exc.Source, iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // The samples come from the current cycle's row, but the angles always come from
                // row 0 of tqca, so sample i maps to the same angle in every cycle.
                float[] raw = m_raw.Data[iCurrentCycle];
                float[] tqca = m_tqca.Data[0];
                // An empty row makes raw[0] throw, which the catch reports.
                float fMinValue = raw[0];
                float fMaxValue = raw[0];
                float fStart = 0.0f;
                float fEnd = 0.0f;
                float fThreshold = 0.0f;
                float fValue = 0.0f;
                int i = 0;
                for (i = 0; i < raw.Length; i++)
                {
                    if (raw[i] < fMinValue)
                    {
                        fMinValue = raw[i];
                    }

                    if (raw[i] > fMaxValue)
                    {
                        fMaxValue = raw[i];
                    }
                }

                // Example: a minimum of 0, a maximum of 5 and a setting of 50 give 0 + 5 * 50 /
                // 100 = 2.5.
                fThreshold = fMinValue + ( (fMaxValue - fMinValue) * m_fThreshold / 100.0f );
                // The value -360 marks an edge that was not found.
                fStart = -360;
                fEnd = -360;
                
                // The first sample decides the pulse direction. If it starts at or below the
                // threshold, the pulse begins at the first rise above it and ends at the next fall
                // back. If it starts above, the two roles swap.
                if (raw[0] <= fThreshold)
                {
                    for (i = 0; i < raw.Length; i++)
                    {
                        if (raw[i] > fThreshold)
                        {
                            fStart = tqca[i];
                            break;
                        }
                    }

                    // The end search resumes at the start sample's index. If no start was found, i
                    // already equals the row length and this loop does nothing.
                    for (; i < raw.Length; i++)
                    {
                        if (raw[i] <= fThreshold)
                        {
                            fEnd = tqca[i];
                            break;
                        }
                    }

                }
                else
                {
                    for (i = 0; i < raw.Length; i++)
                    {
                        if (raw[i] <= fThreshold)
                        {
                            fStart = tqca[i];
                            break;
                        }
                    }

                    for (; i < raw.Length; i++)
                    {
                        if (raw[i] > fThreshold)
                        {
                            fEnd = tqca[i];
                            break;
                        }
                    }
                }
                
                // A missing edge gives 0. A flat signal ends here too, because its threshold
                // equals every sample, so nothing ever rises above it.
                if (fStart == -360 || fEnd == -360)
                {
                    fValue = 0;
                }
                else
                {
                    fValue = fEnd - fStart;
                }

                // Scaling by π/180 converts degrees to radians. Example: a start of 10 and an end
                // of 40 give 30, stored as about 0.5236.
                Data[iCurrentCycle][0] = (float)(fValue * Math.PI / 180);
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.Message, iIndentLevel + 2);
                display.Invoke(exc.Source, iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        /// <summary>
        /// Clears the parent references; m_fThreshold keeps its value until the next PreCalculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_raw = null;
                m_tqca = null;
            }
            catch (System.Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display.Invoke(exc.Message, iIndentLevel + 2);
                display.Invoke(exc.Source, iIndentLevel + 2);
                iErrors++;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }
    }
}
