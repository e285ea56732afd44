using System;
using QUATETRA.Calculations;
using QUATETRA.Instruments;

using QUATETRA.Engine;
using System.Windows.Forms;

namespace QUATETRA.Calculations.RPM
{
    /// <summary>
    /// Lowest windowed speed in a cycle, the mirror of CMaxIRpm.
    /// </summary>
    public class CMinIRpm : CCalculation
    {
        #region Private Data Members

        CCalculation m_timer;

        //Window width in mseconds
        int m_iWindow;

        // Resolution in units of ms
        float m_fResolution;

        #endregion

        #region Constructors / Destructor

        public CMinIRpm()
        {
            try
            {
                Name = "MinIRpm";

                Settings.Type = CalculationTypes.Parameter;
                Settings.Group = "RPM";
                Settings.UnitType = "RPM";
                Settings.EnableCrankshaft = true;

                GlobalProperties.Add(new CIRPMAveragingWindowProperty());
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs.\n\n" + 
                                    e.Message + "\n" + e.StackTrace, "Exception Caught.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // End MinIRpm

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
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
                    ++iErrors;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                } // End if could not find timer calculation

                // Find the property containing the window size
                CCalculationProperty property = GlobalProperties.Find("Instantaneous RPM Averaging Window");

                if (property == null)
                {
                    display("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
                    ++iErrors;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                } // End if failed to find window property

                // This value is the same for all cycles.
                m_iWindow = int.Parse(property.Calculate());

                // Get the configuration for this encoder to find the resolution
                CEncoder encoderConfig = Configuration.Instruments.Encoders[0];

                // Convert count-dfference-per-degree to count-difference-per-count
                m_fResolution = encoderConfig.CDM / 360;

                // Set the number of samples to be equal to the number of cycles
                SetDataSize(m_timer);
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End PreCalculate

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Get the data from the parent
                float[] parent = m_timer.Data[iCurrentCycle];
                
                // Starts at double.MaxValue; a cycle too short for one full window stores that
                // value cast to float, which becomes infinity.
                double currentMin = double.MaxValue;
                double current;

                // Go past first timer until the end of the window
                int end = 0;
                float endAngle = 0;
                // Moves the window's end forward until it spans m_iWindow degrees; endAngle then
                // stays ahead of startAngle by that span.
                while (end < parent.Length)
                {
                    if (endAngle >= m_iWindow)
                        break;
                    endAngle += m_fResolution;
                    ++end;
                }
                int start = 0;
                float startAngle = 0;
                double deltaTime;
                while (end < parent.Length)
                {
                    // Timestamps are not rounded here, unlike the rate-of-change calculations.
                    deltaTime = parent[end] - parent[start];
                    if (deltaTime <= 0.0)
                        deltaTime += Configuration.Engine.Settings.Timer.ClockPeriod * 32768 + 1; // Avoid dividing by zero
                    // The span (endAngle - startAngle) stays fixed, so only the time difference
                    // changes the result.
                    current = (endAngle - startAngle) / deltaTime;
                    if (current < currentMin)
                        currentMin = current;
                    ++end;
                    ++start;
                    endAngle += m_fResolution;
                    startAngle += m_fResolution;
                }
                // returned as counts per second and need to return counts per count
                // 360 counts is one revolution
                // one revolution is taken in a number of counts corresponding to RPM
                Data[iCurrentCycle][0] = (float)(currentMin / 6.0);  // Note division by 6 - resolution of Hall Effect traces per count is 6 counts per segemnt / 360 counts per revolution and we need to strip the factor of six
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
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
    } // End CMinIRpm
} // End QUATETRA.Calculations.RPM
