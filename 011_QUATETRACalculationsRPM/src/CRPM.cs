using System;
using QUATETRA.Calculations;
using QUATETRA.Instruments;
using QUATETRA.Configuration;

using QUATETRA.Engine;
using QUATETRA.FileIO;
using System.Windows.Forms;

namespace QUATETRA.Calculations.RPM
{
    /// <summary>
    /// Average speed per cycle, taken from the first timestamp of each cycle, with a separate path
    /// for cold-start tests.
    /// </summary>
    public class CRPM : CCalculation
    {
        #region Private Data Members

        CCalculation m_timer;

        #endregion

        #region Constructors / Destructor

        public CRPM()
        {
            try
            {
                Name = "RPM";

                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "RPM";
                Settings.EnableCrankshaft = true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + 
                                    e.Message + "\n" + e.StackTrace, "Exception Caught.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // End RPM

        #endregion

        #region Calculation

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Get the timer data object, synchro data should not be altered in any manner.
                
                m_timer = Parents.Find("RAW", testObj);

                if (m_timer == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Name + "RAW", iIndentLevel + 1);
                    ++iErrors;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                } // End if failed to find timer calculation

                // Set the number of samples to be equal to the number of cycles
                SetDataSize(m_timer);
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
                CancelProcessing(display, iIndentLevel);
            } // End catch

            return iErrors;
        } // End PreCalculate

        /// <summary>
        /// Returns the first index holding a non-zero timestamp; an all-zero cycle returns 0, the
        /// same as one whose first sample is already non-zero.
        /// </summary>
        private int GetStartIdx(float[] Data)
        {
            int length = Data.Length;
            int idx = 0;
            for (int i = 0; i < length; i++)
            {
                if (0 != Data[i])
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        protected int CalculateColdStart(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Get the data value_ from the parent
                float[] Data = m_timer.Data[iCurrentCycle];
                float before, after;
                int numCAs;

                // IF this is the first cycle
                if (iCurrentCycle == 0)
                {
                    // Grab values that represent teh start of this cycle and the end
                    before = Data[0];
                    // The end of the cycle is extended by one sample step: with last 10.0 and the
                    // one before 9.9, after is 10.1.
                    after = Data[Data.Length - 1] + Data[Data.Length - 1] - Data[Data.Length - 2];
                    // number of CAs equals:
                    numCAs = GetCAPerCycle();
                } // End if this is the first cycle
                // Else if we are before the 3rd cycle
                else if (iCurrentCycle < 3)
                {
                    // Get the index to the first non empty value
                    int nonEmptyIdx = GetStartIdx(Data);

                    // If this cycle is not empty
                    if (nonEmptyIdx != 0)
                    {
                        // Grab value for this RPM sample
                        before = Data[nonEmptyIdx];
                        // Grab value for next RPM sample
                        after = Data[Data.Length - 1] + Data[Data.Length - 1] - Data[Data.Length - 2];
                        // Data length is zero, because this is the start
                        numCAs = 0;
                    } // End if this cycle is not empty
                    else // This cycle is empty
                    {
                        float[] previousCycle = m_timer.Data[iCurrentCycle - 1];
                        int nonEmptyPreIdx = GetStartIdx(previousCycle);
                        before = m_timer.Data[iCurrentCycle - 1][nonEmptyPreIdx];
                        after = m_timer.Data[iCurrentCycle][0];
                        // Scales the angle by the filled share of the previous cycle: 540 of 720
                        // samples filled gives 0.25 * 720 = 180 degrees.
                        numCAs = (int)(((float)(previousCycle.Length - nonEmptyPreIdx)) / previousCycle.Length * GetCAPerCycle());
                    } // End else if this cycle is empty
                } // End else if we are before the third cycle
                else // Else this is later in the run (or cold-start hasn't been turned on)
                {
                    before = m_timer.Data[iCurrentCycle - 1][0];
                    after = m_timer.Data[iCurrentCycle][0];
                    numCAs = GetCAPerCycle();
                } // Else this is later in the run
                
                float diff = after - before;
                // Degrees over time, divided by 6: 720 degrees in 0.06 time units gives 120 / 0.06
                // = 2000.
                float average = numCAs / 6.0f;

                // Equal timestamps store 0 instead of dividing by zero.
                if (diff != 0.0f)
                {
                    average /= diff;
                } // End if timer valid
                else
                {
                    average = 0.0f;
                } // End else invalid timer

                base.Data[iCurrentCycle][0] = average;
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
                // Any exception cancels the whole run here, not only this cycle.
                CancelProcessing(display, iIndentLevel);
            } // End catch

            return iErrors;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // this is used for "cold start" testing
                if (CLoggingSettings.TestTypes.StartUp == Configuration.CommonSettings.LoggingSettings.TestType)
                {
                    return CalculateColdStart(iCurrentCycle, testObject, display, iIndentLevel);
                }


                // Get the data value_ from the parent
                float[] Data = m_timer.Data[iCurrentCycle];
                float before, after;

                // Cycle 0 has no earlier cycle, so its span is the sample spread plus one extra
                // step.
                if (iCurrentCycle == 0)
                {
                    before = Data[0];
                    after = Data[Data.Length - 1] + Data[Data.Length - 1] - Data[Data.Length - 2];
                }
                else
                {
                    // Later cycles use the time from the previous cycle's first sample to this
                    // cycle's first sample.
                    before = m_timer.Data[iCurrentCycle - 1][0];
                    after = m_timer.Data[iCurrentCycle][0];
                }

                float diff = after - before;

                float average = GetCAPerCycle() / 6.0f;

                if (diff != 0.0f)
                {
                    average /= diff;
                } // End if timer valid
                else
                {
                    average = 0.0f;
                } // End else invalid timer

                // Store the value
                base.Data[iCurrentCycle][0] = average;
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
                CancelProcessing(display, iIndentLevel);
            } // End catch

            return iErrors;
        } // End Calculate

        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                m_timer = null;
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End PostCalculate

        #endregion

        #region Protected Operations

        protected override int SetFile(out string strFileName, CCASDataFile file, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            strFileName = "";

            try
            {
                iErrors += base.SetFile(out strFileName, file, display, iIndentLevel);

                // Marks the output file's signal as RPM after the base class has set it up.
                file.Signal = "RPM";
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End SetFile

        #endregion

    } // End CRPM

} // End QUATETRA.Calculations.RPM
