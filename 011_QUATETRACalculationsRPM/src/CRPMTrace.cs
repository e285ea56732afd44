/*
 * Builds a per-cycle crankshaft speed trace from the parent calculation "RAW", treating each
 * cycle's samples as timer counts spaced evenly across the cycle's crank angle. The constructor
 * registers a sampling-interval property, and AddDependencies requests RAW, trtime and tqca.
 * PreCalculate must run before Calculate: it reads the interval, caches RAW and sizes the output
 * from it. Calculate then turns each count difference over a forward window of that many degrees
 * into 60·degrees/(counts·360), correcting for timer rollover.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Engine;

//------------------------------------------------------------------------------
namespace QUATETRA.Calculations.RPM
{
//------------------------------------------------------------------------------

    public class CRPMTrace : CCalculation
    {
        /// <summary>
        /// Set in PreCalculate; Calculate reads it without a null check, so it relies on
        /// PreCalculate having succeeded.
        /// </summary>
        private CCalculation m_raw;
        /// <summary>
        /// Window width in crank degrees, parsed from the property's calculated text.
        /// </summary>
        private int m_iSamplingInterval;

        //----------------------------------------------------------------------

        public CRPMTrace()
        {
            Name = "RPMTrace";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "RPM";
            Settings.EnableCrankshaft = true;

            SpecificProperties.Add(new CRPMSamplingIntervalProperty());
        }

        //----------------------------------------------------------------------

        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, Int32 iIndentLevel)
        {
            Int32 iErrors = 0;

            try
            {
                // Error counts add up, and all three dependencies are requested even if an earlier
                // one fails.
                iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!", iIndentLevel + 1);
                display(ex.ToString(), iIndentLevel + 2);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
            }

            return iErrors;
        }

        //----------------------------------------------------------------------

        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, Int32 iIndentLevel)
        {
            CCalculationProperty p = null;
			Int32 iErrors = 0;

			// Looked up by the name of a fresh instance, so it matches the property added in the
			// constructor.
			p = SpecificProperties.Find(new CRPMSamplingIntervalProperty().Name);
			if (p == null)
			{
				display("*** ERROR *** Unable to find sampling interval property.", iIndentLevel + 1);
				++iErrors;
				CancelProcessing(display, iIndentLevel + 1);
				return iErrors;
			}

			// Int32.Parse throws if the text is not an integer.
			m_iSamplingInterval = Int32.Parse(p.Calculate());

			m_raw = Parents.Find("RAW", testObj);
            if (m_raw == null)
            {
                display("*** ERROR *** Unable to find calculation: " + testObj.Name + "RAW.", iIndentLevel + 1);
                ++iErrors;
                CancelProcessing(display, iIndentLevel + 1);
                return iErrors;
            }

			// The output takes RAW's layout, so each cycle has as many points as raw samples.
			SetDataSize(m_raw);

			return iErrors;
        }

        //----------------------------------------------------------------------

        protected override Int32 Calculate(Int32 iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, Int32 iIndentLevel)
        {
			float[] rawValues = m_raw.Data[iCurrentCycle];


			UInt32 iSmoothedIndex = 0;
			UInt32 iRawIndex = 1;

			Int32 iCount = rawValues.Length;

            double degPerCycle = GetCAPerCycle();
            double clockPeriod = Configuration.Engine.Settings.Timer.ClockPeriod;
            double maxCounts = Configuration.Engine.Settings.Timer.CountMax;

			// Average speed over the whole cycle
			double cycleCounts = rawValues[iCount-1] - rawValues[0];
			// A zero or negative span is treated as a timer wrap, so one full counter range,
			// clockPeriod·(maxCounts+1), is added back.
			if (cycleCounts <= 0)
				cycleCounts += clockPeriod * ((double) maxCounts + 1);

			// Example: 720 degrees per cycle over a span of 0.1 gives 60·720/(0.1·360) = 1200. It
			// also seeds smpTime and is the fallback when a window's span is zero.
			double avgTime = 60.0 * GetCAPerCycle() / (cycleCounts * 360.0);
			double smpTime = avgTime;

			double saveDeg, currentDeg = 0;
			double nextDeg = currentDeg + m_iSamplingInterval;

			while (iSmoothedIndex < iCount)
			{
				// Once the raw index passes the end, each remaining point repeats the last value
				// computed.
				if (iRawIndex >= iCount)
					Data[iCurrentCycle][iSmoothedIndex++] = (float) (smpTime);
				else
				{
					// Sample i sits at i·degPerCycle/(iCount−1) degrees, so 721 samples over 720
					// degrees are 1 degree apart.
					double dRawDeg = iRawIndex * degPerCycle / ((double) iCount - 1);
					// The raw index moves forward until it lies at least m_iSamplingInterval
					// degrees past the current output point.
					if (dRawDeg < nextDeg)
						++iRawIndex;
					else
					{
						saveDeg = currentDeg;
						currentDeg = dRawDeg;

						// Update Sample Time
						double degInterval = currentDeg - saveDeg;
						// Example with 1-degree spacing and an interval of 6: output 0 uses
						// raw[6]−raw[0] over 6 degrees, and output 1 uses raw[7]−raw[1].
						double countInterval = rawValues[iRawIndex] - rawValues[iSmoothedIndex];

						// Handle rollover
						if (countInterval < 0)
							countInterval += clockPeriod * ((double) maxCounts + 1);

						if (countInterval <= 0)
							smpTime = avgTime;
						else
							smpTime = 60.0 * degInterval / (countInterval * 360.0);
			
						// Write Data
						Data[iCurrentCycle][iSmoothedIndex++] = (float)(smpTime);

						// Move ahead the next sample
						currentDeg = iSmoothedIndex * degPerCycle / ((double) iCount - 1);
						// currentDeg was just reset to the new output point's own angle, so the
						// next window starts there while the raw index stays where it is.
						nextDeg = currentDeg + m_iSamplingInterval;
					}
				}
			}

			return 0;
		}
    }

//------------------------------------------------------------------------------
}
