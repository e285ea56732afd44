/*
 * Produces a per-cycle knock trace by subtracting a centred moving average from the raw cylinder
 * pressure trace. Only samples whose tqca angle lies inside the start/end window are written; all
 * others stay zero. AddDependencies requests tqca, trtime and vol on top of the base set.
 * PreCalculate then resolves those parents plus RAW, reads the four knock properties into fields
 * and sizes the output from the pressure trace. Calculate uses those fields, and GetWindow picks
 * the filter width either from the fixed property or adaptively from the cycle's time span and the
 * cylinder bore. PostCalculate drops the parent references, so PreCalculate must run again before
 * Calculate can.
 */
using System;

using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Knock
{
    public class CKnock : CCalculation
    {
        /// <summary>
        /// Parent calculations are resolved in PreCalculate and set back to null in PostCalculate,
        /// and Calculate reads cycle rows from them, so it relies on PreCalculate having succeeded
        /// first.
        /// </summary>
        private CCalculation		m_presTrace;
        private CCalculation		m_tqca;
        private CCalculation    m_trtime;
        private CCalculation    m_vol;

        /// <summary>
        /// The window bounds are parsed as integers and compared directly against the float values
        /// of the tqca angle row.
        /// </summary>
        private int					m_iStart;
        private int					m_iEnd;
        /// <summary>
        /// GetWindow treats only the exact string "Fixed" as fixed; any other value takes the
        /// adaptive path.
        /// </summary>
        private string			m_strFilterType;
        private int					m_iFilterSize;

        /// <summary>
        /// The same four property types are also registered by the other knock calculations in this
        /// document.
        /// </summary>
        public CKnock()
        {
            Name = "Knock";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Knock";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;

            GlobalProperties.Add(new CKnockWindowStartProperty());
            GlobalProperties.Add(new CKnockWindowEndProperty());
            GlobalProperties.Add(new CKnockFilterTypeProperty());
            GlobalProperties.Add(new CKnockFilterValueProperty());
        }

        /// <summary>
        /// Errors from the base call and the three named dependencies are summed. An exception
        /// abandons the remaining additions and counts as one more error.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, QUATETRA.Calculations.CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Add the base dependencies first
                iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// Resolves parents in the order RAW, tqca, trtime, vol and then reads the four properties.
        /// Each missing item logs a message, cancels processing and returns with exactly one error,
        /// so any later fields are left unset for that run.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Find our parent
                m_presTrace = Parents.Find("RAW", testObj);

                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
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

                m_trtime = Parents.Find("trtime", testObj);

                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                m_vol = Parents.Find("vol", testObj);

                if (m_vol == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                // Turning on logging for this calculation also turns it on for three of its
                // parents; RAW's Log flag is not touched.
                if (this.Log == true)
                {
                    m_tqca.Log = true;
                    m_trtime.Log = true;
                    m_vol.Log = true;
                }

                // Get the knock window start
                CCalculationProperty calcStart = GlobalProperties.Find("Knock Window Start");

                if (calcStart == null)
                {
                    display("*** ERROR *** Unable to find knock window start property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                // int.Parse throws on non-integer text. The catch below counts that as one error
                // without calling CancelProcessing.
                m_iStart = int.Parse(calcStart.Calculate());

                // Get the knock window end
                CCalculationProperty calcEnd = GlobalProperties.Find("Knock Window End");

                if (calcEnd == null)
                {
                    display("*** ERROR *** Unable to find knock window end property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                m_iEnd = int.Parse(calcEnd.Calculate());


                // Get the knock filter type
                CCalculationProperty calcFilterType = GlobalProperties.Find("Knock Filter Type");

                if (calcFilterType == null)
                {
                    display("*** ERROR *** Unable to find knock filter type property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                // The type is kept as the raw string and matched exactly in GetWindow.
                m_strFilterType = calcFilterType.Calculate();

                // Get the knock filter value
                CCalculationProperty calcFilterValue = GlobalProperties.Find("Knock Filter Value");

                if (calcFilterValue == null)
                {
                    display("*** ERROR *** Unable to find knock filter value property.", iIndentLevel + 1);
                    iErrors++;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                }

                m_iFilterSize = int.Parse(calcFilterValue.Calculate());

                // Calculate writes knock[i] for pressure indexes i, so the output size is taken
                // from the raw pressure parent.
                SetDataSize(m_presTrace);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// The pressure and time rows come from the current cycle, but the angle row is always row
        /// 0 of tqca, so every cycle is windowed against the same angle scale.
        /// </summary>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                float[] pressure = m_presTrace.Data[iCurrentCycle];
                float[] angle = null;

                // Without an angle row there is nothing to window. The calculation is marked Done
                // and the method returns one error without writing the knock row.
                if (m_tqca.Data != null && m_tqca.Data[0] != null)
                {
                    angle = m_tqca.Data[0];
                }
                else
                {
                    display("Invalid Angle Index", iIndentLevel + 1);
                    iErrors++;
                    Status = CalculationStatus.Done;
                    return iErrors;
                }

                float[] time = m_trtime.Data[iCurrentCycle];
                float[] knock = Data[iCurrentCycle];

                // The cast requires the test object to be a cylinder; any other type throws
                // InvalidCastException, which the catch counts as an error.
                int iFilterWindow = GetWindow(pressure, time, (CCylinder) testObject);



                int i;
                float fSum, fPress;

                // Clear our knock array first, so we don't have to zero every element we won't modify
                for (int index = 0; index < knock.Length; index++)
                {
                    knock[index] = 0.0f;
                }

                // Find the starting index
                i = 0;
                // i stops at the first angle that is >= m_iStart, or at angle.Length if there is
                // none. It is then reused as the first output index.
                for (; i < angle.Length; i++)
                {
                    if (angle[i] >= m_iStart)
                    {
                        break;
                    }
                }

                // Calculate the first average
                fSum = 0.0f;
                // Builds the starting sum over positions i − w/2 to i + w/2 (w = iFilterWindow,
                // integer halving), using the first or last pressure sample for positions outside
                // the array. Example: w = 5 and i = 1 sums p[0] twice (for j = −1 and j = 0), plus
                // p[1], p[2] and p[3].
                for (int j = (i - iFilterWindow / 2); j <= (i + iFilterWindow / 2); j++)
                {
                    if (j < 0)
                    {
                        fSum += pressure[0];
                    }
                    else if (j >= pressure.Length)
                    {
                        fSum += pressure[pressure.Length - 1];
                    }
                    else
                    {
                        fSum += pressure[j];
                    }
                }

                // The angle row is indexed with the same i as pressure, so it must reach at least
                // as far as the window end. Samples after the window end keep the zero set above.
                for (; i < pressure.Length; i++)
                {
                    // Stop when we've hit the end of our window
                    if (angle[i] > m_iEnd)
                    {
                        break;
                    }

                    // The window mean is fSum divided by w as a float. The result is the high-pass
                    // value stored for this sample.
                    fPress = pressure[i] - (fSum / (float)iFilterWindow);
                    knock[i] = fPress;

                    // Slides the sum one step by dropping position i − w/2 and adding position i +
                    // w/2 + 1, with the same edge padding as the starting sum. Example: w = 5, i =
                    // 10 drops p[8] and adds p[13], so the sum covers 9..13 for i = 11.
                    if (i - iFilterWindow / 2 < 0)
                    {
                        fSum -= pressure[0];
                    }
                    else
                    {
                        fSum -= pressure[i - iFilterWindow / 2];
                    }

                    if (i + iFilterWindow / 2 + 1 >= pressure.Length)
                    {
                        fSum += pressure[pressure.Length - 1];
                    }
                    else
                    {
                        fSum += pressure[i + iFilterWindow / 2 + 1];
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

        protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_presTrace = null;
                m_tqca = null;
                m_trtime = null;
                m_vol = null;
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Test Systems Ltd.\n\n" + e.ToString() + "\n\n", iIndentLevel + 1);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This method is used to determine the size of the filter to use (if the user specified to use the adaptive filter).
        /// </summary>
        /// <param name="pressure">Array of pressures containing the data we want to quickly analyze.</param>
        /// <param name="times">The collected cycle times for this cycle.</param>
        /// <param name="cyl">The cylinder that pressure/times are a part of.</param>
        private int GetWindow (float[] pressure, float[] times, CCylinder cyl)
        {
            int filterWindow;
            int numberOfSamples;
            double tdcTime;
            double cdmFilter;
            double samples;

            // Fixed, simply use the value we are told to use.
            if (m_strFilterType == "Fixed")
            {
                return m_iFilterSize;
            }

            // Adaptive, go through the code below.
            numberOfSamples = pressure.Length;
            // span = last time − first time + the final sample interval; tdcTime = 120 / span ×
            // Encoders[0].CDM / 60000. Times are indexed using the pressure length, so both rows
            // must be the same length and hold at least two samples.
            tdcTime = 120.0f / (times[numberOfSamples - 1] - times[0] + (times[numberOfSamples - 1] - times[numberOfSamples - 2])) * Configuration.Instruments.Encoders[0].CDM / 60000.0f;
            cdmFilter = 0.57 / cyl.Bore;
            // The sample count is tdcTime divided by 0.57 / Bore, computed in double precision.
            samples = tdcTime / cdmFilter;

            // Samples will be the size of the windows, if we ended with an even value increase our size
            samples = Math.Floor(samples);
            if ((samples % 2) == 0)
            {
                samples++;
            }

            // Bound our window
            if (samples < 13)
            {
                samples = 13;
            }
            else if (samples > 65)
            {
                samples = 65;
            }

            filterWindow = (int)samples;

            return filterWindow;
        }
    }
}
