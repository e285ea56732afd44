/*
 * Reports, for each cycle, the percentage of the last N cycles that knocked, where N comes from
 * "Calculate Over". A cycle counts as knocking when its largest absolute knock sample reaches a
 * threshold taken from a line through the "Peak @ 1000 RPM" and "Peak @ 6000 RPM" values; once the
 * buffer is full, the peak is first reduced by the running mean. State carries across Calculate
 * calls in a circular buffer, a running sum and a knock count. PreCalculate resets all of it, so
 * cycles must be fed in order after one PreCalculate. The output is 0 until N cycles have been
 * seen.
 */
using System;

using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Units;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockFrequency : CCalculation
    {
        private CCalculation	m_knock;
        private CCalculation m_trtime;

        /// <summary>
        /// These are the two end points of the threshold line, after the optional bar-to-Pa
        /// conversion.
        /// </summary>
        private float m_fPeak1000;
        private float m_fPeak6000;
        /// <summary>
        /// N is the buffer length and the divisor for both the stored values and the percentage.
        /// </summary>
        private int m_iCycles;

        /// <summary>
        /// Stays false until m_iN wraps for the first time. It selects between comparing the raw
        /// peak and comparing the peak above the mean.
        /// </summary>
        private bool m_bBufferFull;
        /// <summary>
        /// Holds the sum of the KnockValues entries. Each entry is already divided by N, so once
        /// the buffer is full this equals the mean of the stored values.
        /// </summary>
        private float m_fKPMean;
        /// <summary>
        /// Index of the next slot to overwrite, always in 0..N−1 between calls.
        /// </summary>
        private int m_iN;
        /// <summary>
        /// Counts the slots whose KnockIndicator is 1.
        /// </summary>
        private int m_iFreq;
        /// <summary>
        /// Each slot holds peak/N for a non-knocking cycle and threshold/N for a knocking one, so a
        /// knocking cycle adds only the capped value to the mean.
        /// </summary>
        private float[] KnockValues;
        private int[] KnockIndicator;

        public CKnockFrequency()
        {
            Name = "Knock Frequency";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Knock";
            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;

            SpecificProperties.Add(new CKnockFrequencyCyclesProperty());
            SpecificProperties.Add(new CKnockFrequencyPeakAt1000Property());
            SpecificProperties.Add(new CKnockFrequencyPeakAt6000Property());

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
                    iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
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

        /// <summary>
        /// The non-EA path resolves Knock and trtime, reads both peaks and the cycle count, and
        /// resets all buffer state. Any missing item logs, cancels processing and returns one
        /// error.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                if (testObj.Name != "EA")
                {
                    // Find our parent
                    m_knock = Parents.Find("Knock", testObj);

                    if (m_knock == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Name + "Knock", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_trtime = Parents.Find("trtime", testObj);

                    if (m_trtime == null)
                    {
                        display("*** ERROR *** Unable to find calculation " + testObj.Name + "trtime", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }



                    // Find our "Peak @ 1000 RPM" property and store it internally
                    CCalculationProperty calcPeak1000 = SpecificProperties.Find("Peak @ 1000 RPM");

                    if (calcPeak1000 == null)
                    {
                        display("ERROR: Unable to find peak @ 1000 RPM property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // float.Parse throws on non-numeric text; the catch counts that as one error.
                    m_fPeak1000 = float.Parse(calcPeak1000.Calculate());


                    // Find our "Peak @ 6000 RPM" property and store it internally
                    CCalculationProperty calcPeak6000 = SpecificProperties.Find("Peak @ 6000 RPM");

                    if (calcPeak6000 == null)
                    {
                        display("ERROR: Unable to find peak @ 6000 RPM property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    m_fPeak6000 = float.Parse(calcPeak6000.Calculate());
                    // Without a display unit the peaks are converted from bar to Pa.
                    if (calcPeak6000.DisplayUnit == "")
                    {
                        // Only the 6000 property's DisplayUnit is checked, and the result decides
                        // the conversion of both peaks.
                        m_fPeak1000 = (float)Units.ConvertUserToUser(m_fPeak1000, "bar", "Pa");
                        m_fPeak6000 = (float)Units.ConvertUserToUser(m_fPeak6000, "bar", "Pa");
                    }


                    // Find our "Cycles to calculate over" property and store it internally
                    CCalculationProperty calcCycles = SpecificProperties.Find("Calculate Over");

                    if (calcCycles == null)
                    {
                        display("ERROR: Unable to find number of cycles to calculate over property.", iIndentLevel + 1);
                        iErrors++;
                        CancelProcessing(display, iIndentLevel);
                        return iErrors;
                    }

                    // Non-integer text throws into the catch. The arrays are then zeroed and the
                    // count, index, sum and full flag are reset, so a rerun starts from an empty
                    // buffer.
                    m_iCycles = int.Parse(calcCycles.Calculate());
                    KnockValues = new float[m_iCycles];
                    KnockIndicator = new int[m_iCycles];
                    for (int i = 0; i < m_iCycles; i++)
                    {
                        KnockValues[i] = 0.0f;
                        KnockIndicator[i] = 0;
                    }
                    m_fKPMean	= 0.0f;
                    m_iN		= 0;
                    m_iFreq		= 0;
                    m_bBufferFull	= false;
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
                float[] time  = m_trtime.Data[iCurrentCycle];
                float min = knock[0];
                float max = knock[0];
                float KPVar, CDM, peak, val;
                double slope, intercept;
                int m;

                // Find the maximum and minimum knock magnitudes in the cycle.
                for (int i = 0; i < knock.Length; i++)
                {
                    if (knock[i] < min)
                    {
                        min = knock[i];
                    }
                    if (knock[i] > max)
                    {
                        max = knock[i];
                    }
                }

                // Set the peak-to-peak knock magnitude to max if max is greater in magnitude than min. Otherwise, the peak-to-peak knock magnitude is -min.
                if (Math.Abs(min) > Math.Abs(max))
                {
                    // peak is the larger of |min| and |max|, which is the largest absolute sample.
                    // Example: min −4 and max 3 give 4.
                    peak = (float)Math.Abs(min);
                }
                else
                {
                    peak = (float)Math.Abs(max);
                }

                // Example: Peak1000 = 500000 and Peak6000 = 5000000 give slope (5000000 − 500000)
                // / 5000 = 900 and intercept 500000 − 900000 = −400000.
                slope = (m_fPeak6000 - m_fPeak1000) / 5000.0f;
                intercept = (m_fPeak1000 - (1000.0f * slope));
                m = time.Length; 
                // x = 120 / (time span + final interval) is placed on that line; with the example
                // slope and intercept, x = 3000 gives a threshold of 2,300,000. The time row needs
                // at least two samples.
                CDM = (float)(120.0f / (time[m-1] - time[0] + (time[m-1] - time[m-2])) * (slope) + intercept);

                // Determine if user-defined buffer size has been filled.
                if (m_bBufferFull)

                {
                    // Decrement the frequency counter if we are removing a knocking cycle from the buffer.
                    if (KnockIndicator[m_iN] == 1)
                    {
                        m_iFreq -= 1;
                    }

                    // Determine if peak knock magnitude in cycle is greater than the user-defined peak knock threshold.
                    if (((peak - m_fKPMean) < CDM))
                    {
                        m_fKPMean -= KnockValues[m_iN];
                        KnockValues[m_iN] = peak / m_iCycles;
                        KnockIndicator[m_iN] = 0;
                    }
                    else
                    {
                        m_fKPMean -= KnockValues[m_iN];
                        KnockValues[m_iN] = CDM / m_iCycles;
                        KnockIndicator[m_iN] = 1;
                        m_iFreq += 1;
                    }

                    // Return the percentage of cycles with knock over the user-defined sample.
                    val = (100 * m_iFreq / m_iCycles);
                }
                else
                {
                    // Determine if peak knock magnitude in cycle is greater than the user-defined peak knock threshold.
                    if ((peak < CDM))
                    {
                        KnockValues[m_iN] = (peak / m_iCycles);
                    }
                    else
                    {
                        KnockValues[m_iN] = (CDM / m_iCycles);
                        KnockIndicator[m_iN] = 1;
                        m_iFreq += 1;
                    }

                    // Return 0 while the buffer is not full.
                    val = 0.0f;
                }

                // Add current knock value to knock mean (numerator).
                m_fKPMean += KnockValues[m_iN]; 

                // Increment buffer index.
                m_iN += 1;

                // Indicate that the user-defined buffer size has been filled if buffer index is greater than user-defined buffer size.
                if (m_iN >= m_iCycles)
                {
                    m_bBufferFull = true;
                    m_iN = 0;
                }

                // Send calculation to output.
                Data[iCurrentCycle][0] = val;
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
                m_trtime = null;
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
