using System;
using QUATETRA.Calculations;
using QUATETRA.Instruments;

using QUATETRA.Engine;

namespace QUATETRA.Calculations.RPM
{
    /// <summary>
    /// Final per-cycle calculation that stores the one-based cycle number, so the first cycle is
    /// written as 1.
    /// </summary>
    public class CCycleNumber : CCalculation
    {
        public CCycleNumber()
        {
            Name = "CycleNumber"; 

            Settings.Type = CalculationTypes.Parameter;

            Settings.Group = "RPM";
            Settings.EnableCrankshaft = true;
        } // End CCycleNumber

        #region Calculation

        /// <summary>
        /// The RAW timer calculation is looked up only to size the output, one sample per cycle;
        /// its data is never read here.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Get the timer data object, synchro data should not be altered in any manner.
                CCalculation timer = Parents.Find("RAW", testObj);

                if (timer == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel + 1);
                    ++iErrors;
                    CancelProcessing(display, iIndentLevel);
                    return iErrors;
                } // End if failed to find timer calculation
                // Set the number of samples to be equal to the number of cycles
                SetDataSize(timer);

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
                // Cycle index 0 is stored as 1.0, index 41 as 42.0; the float stays exact up to
                // 16777216 cycles.
                Data[iCurrentCycle][0] = (float)(iCurrentCycle + 1);
            } // End try
            catch (Exception thrown)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Labs.\n\n"
                    + thrown.ToString() + "\n", iIndentLevel);
                ++iErrors;
            } // End catch

            return iErrors;
        } // End Calculate

        #endregion
    } // End CCycleNumber
} // End QUATETRA.Calculations.RPM
