/*
 * Computes one value per cycle from the RAW timer samples and stores the crank angle, in radians,
 * where a combined rate figure peaks in magnitude. A window of fixed sample width slides across
 * the cycle, and at each step four rates are taken at offsets of 0, 1, 3 and 4 times the
 * samples-per-degree count. PreCalculate must run first, loading the timer parent, window,
 * resolution and degrees per cycle into fields that Calculate reads for each cycle. PostCalculate
 * then drops the timer reference. Failures come back as returned error counts.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Instruments;

using QUATETRA.Engine;

namespace QUATETRA.Calculations.RPM
{
    public class CLMRocIRpm : CCalculation
    {
        #region Private Data Members

        /// <summary>
        /// Set in PreCalculate and cleared in PostCalculate. Calculate dereferences it, so a
        /// Calculate call outside that span ends in the catch with one counted error.
        /// </summary>
        CCalculation m_timer;

        //Window width in mseconds
        int m_iWindow;

        // Resolution in units of ms
        float m_fResolution;

        /// <summary>
        /// Crank degrees per cycle: 720 for a four-stroke engine, 360 for any other stroke type.
        /// </summary>
        int m_iCAPerCycle;
        #endregion

        #region Constructors / Destructor

        public CLMRocIRpm()
        {
            Name = "LMRocIRpm";

            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "RPM";
            Settings.UnitType = "ANGLE";
            Settings.EnableCrankshaft = true;

            // The Name of this property is the string PreCalculate passes to
            // GlobalProperties.Find. If the two differ, processing is cancelled.
            GlobalProperties.Add(new CIRPMAveragingWindowProperty());
        } // End LMRocIRpm

        #endregion

        #region Calculation

        /// <summary>
        /// Defers to the base dependency logic and only turns an exception into one counted error.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
                                            CCalculations calculations, CCalculationPropertyCollection globalProperties,
                                            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;
            try
            {
                // Get the depenencies like normal
                iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End AddDependencies

        /// <summary>
        /// A missing parent or a missing property counts one error and cancels processing. An
        /// exception, for example a window value int.Parse cannot read, counts one error without
        /// cancelling. SetDataSize runs last, after every field is loaded.
        /// </summary>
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
                } // End if failed to find timer calculation

                // Find the property containing the window size
                CCalculationProperty property = GlobalProperties.Find("Instantaneous RPM Averaging Window");

                if (property == null)
                {
                    display("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
                    ++iErrors;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                } // End failed to find window property

                // This value is the same for all cycles.
                m_iWindow = int.Parse(property.Calculate());

                // Get the configuration for this encoder to find the resolution
                CEncoder encoderConfig = Configuration.Instruments.Encoders[0];

                // Convert count-dfference-per-degree to count-difference-per-count
                m_fResolution = encoderConfig.CDM / 360;

               m_iCAPerCycle = Configuration.Engine.StrokeType == Engine.EngineStrokeTypes.FourStroke ? 720 : 360;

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

                // Find max and min within the cycle
                int cycleLength = Convert.ToInt32(parent.Length);
                // Samples per crank degree, rounded up: 7200 samples over 720 degrees gives 10,
                // and 7201 gives 11.
                int numberOfCrankAnglesInCycle = (cycleLength + m_iCAPerCycle - 1) / m_iCAPerCycle;
                float prevTheta = Configuration.CommonSettings.LoggingSettings.CycleBegin;
                float theta = prevTheta;
                int i = 0;
                // Steps i one sample per resolution step until the summed angle reaches the
                // window, so i ends as the window width in samples. With resolution 0.5 and window
                // 20, i ends at 40. Only theta - prevTheta is tested, so starting at CycleBegin
                // does not change i. A window of 0 leaves i at 0.
                while (i < cycleLength)
                {
                    if (theta - prevTheta >= (float)m_iWindow)
                        break;
                    theta += m_fResolution;
                    ++i;
                }
                // j trails i, and both advance together below, so i - j stays equal to the window
                // width in samples.
                int j = 0;
                int k;
                double deltaR6, maxR6, minR6;
                maxR6 = double.MinValue;
                minR6 = double.MaxValue;
                // -360 survives only if the loop below never runs; the stored result is then -2π
                // radians.
                float indexMax = -360;
                float indexMin = -360;
                // The largest offset k reaches is 4 times the samples per degree, so stopping that
                // many samples short keeps parent[i + k] inside the array.
                while (i < cycleLength - (4 * numberOfCrankAnglesInCycle))
                {
                    k = 0;
                    // Timestamps are rounded to six decimals before subtracting. A difference of
                    // zero or less has ClockPeriod * CountMax + 1 added before it is used as a
                    // divisor.
                    double deltaTime = System.Math.Round((double)parent[i + k], 6) - System.Math.Round((double)parent[j + k], 6);
                    if (deltaTime <= 0.0)
                        deltaTime += Configuration.Engine.Settings.Timer.ClockPeriod * Configuration.Engine.Settings.Timer.CountMax + 1;
                    // The numerator equals m_fResolution * (i - j), the same window angle for all
                    // four rates, so the rates differ only through their time differences.
                    double Rocw1 = (m_fResolution*(i+k) - m_fResolution*(j+k)) / (deltaTime * 6.0);
                    k += numberOfCrankAnglesInCycle;
                    deltaTime = System.Math.Round((double)parent[i + k], 6) - System.Math.Round((double)parent[j + k], 6);
                    if (deltaTime <= 0.0)
                        deltaTime += Configuration.Engine.Settings.Timer.ClockPeriod * Configuration.Engine.Settings.Timer.CountMax + 1;
                    double Rocw2 = (m_fResolution * (i + k) - m_fResolution * (j + k)) / (deltaTime * 6.0);
                    k += 2 * numberOfCrankAnglesInCycle;
                    deltaTime = System.Math.Round((double)parent[i + k], 6) - System.Math.Round((double)parent[j + k], 6);
                    if (deltaTime <= 0.0)
                        deltaTime += Configuration.Engine.Settings.Timer.ClockPeriod * Configuration.Engine.Settings.Timer.CountMax + 1;
                    double Rocw4 = (m_fResolution * (i + k) - m_fResolution * (j + k)) / (deltaTime * 6.0);
                    k += numberOfCrankAnglesInCycle;
                    deltaTime = System.Math.Round((double)parent[i + k], 6) - System.Math.Round((double)parent[j + k], 6);
                    if (deltaTime <= 0.0)
                        deltaTime += Configuration.Engine.Settings.Timer.ClockPeriod * Configuration.Engine.Settings.Timer.CountMax + 1;
                    double Rocw3 = (m_fResolution * (i + k) - m_fResolution * (j + k)) / (deltaTime * 6.0);
                    // Rocw4 comes from offset 3N and Rocw3 from 4N, so this is rate(3N) - rate(N)
                    // + 2 * (rate(4N) - rate(0)), rounded to six decimals.
                    deltaR6 = Rocw4 - Rocw2 + 2.0 * (Rocw3 - Rocw1);
                    deltaR6 = System.Math.Round(deltaR6, 6);
                    if (deltaR6 > maxR6)
                    {
                        maxR6 = deltaR6;
                        // The recorded angle is prevTheta plus m_fResolution * i plus 2. The
                        // strict comparisons keep the first position when an equal value repeats.
                        indexMax = prevTheta + m_fResolution * i + 2;
                    }
                    if (deltaR6 < minR6)
                    {
                        minR6 = deltaR6;
                        indexMin = prevTheta + m_fResolution * i + 2;
                    }
                    ++i;
                    ++j;
                }

                // get minimum value from the testing before
                // use that to compare to find overall value
                if (Math.Abs(minR6) > Math.Abs(1.0001 * maxR6))
                {
                    // Reached when the negative extreme's magnitude beats the positive one's by
                    // more than 0.01%. With a max of 1.0, a min of -1.00005 keeps the max angle,
                    // while -1.0002 takes the min angle.
                    maxR6 = minR6;
                    indexMax = indexMin;
                }
                // The degree angle is multiplied by π/180, so 90 is stored as about 1.5708.
                Data[iCurrentCycle][0] = (float)(indexMax*System.Math.PI/180.0);
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End Calculate

        /// <summary>
        /// PreCalculate must run again before the next Calculate, because the timer reference is
        /// cleared here.
        /// </summary>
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

    } // End CLMRocIRpm
} // End QUATETRA.Calculations.RPM
