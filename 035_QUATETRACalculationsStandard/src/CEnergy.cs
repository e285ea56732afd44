/*
 * Builds, for each engine cycle, a running total of work from the cylinder pressure trace and the
 * volume against crank angle, using separate polytropic exponents for compression and expansion.
 * AddDependencies registers the tqca, vol, trtime and polytropic inputs. PreCalculate caches the
 * RAW, tqca, trtime and vol parents and stops at the first one missing. Calculate fills one cycle
 * at a time from those cached references, and PostCalculate drops them. Each method returns an
 * error count instead of throwing; caught exceptions go to the display callback and count as one
 * error.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// CEnergy
	/// </summary>
	public class CEnergy : CCalculation
	{
        /// <summary>
        /// Parent calculations cached by PreCalculate and read by Calculate; they are null outside
        /// a PreCalculate/PostCalculate pair.
        /// </summary>
        private CCalculation m_presTrace = null;
        private CCalculation m_tqca = null;
        private CCalculation m_vol = null;
        private CCalculation m_trtime = null;

        public CEnergy()
        {
            this.Name = "Energy";
            this.Settings.Type = CalculationTypes.Trace;
            this.Settings.Group = "Standard";
            this.Settings.UnitType = "ENERGY";
            this.Settings.EnableCylinder = true;

			this.AddPolytropicProperties();
        }

        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, 
            CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
            // Each AddDependency call returns its own error count, so the sum counts failures, and
            // a failure does not stop the registrations after it.
            int result = 0; 
            try
            {
	            result += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				result += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				result += base.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
	            result += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				result += base.AddPolytropicDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch(Exception e)
            {
                display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                result++;
            }
            return result;
        }

        /// <summary>
        /// PreCalculate.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int result = 0;
            try
            {
                // Lookups run in a fixed order; the first missing parent cancels processing and
                // returns 1, leaving the later fields unset.
                m_presTrace = Parents.Find("RAW", testObj);
                if (null == m_presTrace)
                {
	                display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel+1);
	                ++result;
	                CancelProcessing(display, iIndentLevel);
	                return result;
	            }

                m_tqca = Parents.Find("tqca", testObj);
	            if (null == m_tqca)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel+1);
		            result++;
		            CancelProcessing(display, iIndentLevel);
		            return result;
	            }
	            m_trtime = Parents.Find("trtime", testObj);
	            if (null == m_trtime)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel+1);
		            result++;
		            CancelProcessing(display, iIndentLevel);
		            return result;
	            }
                m_vol = Parents.Find("vol", testObj);
	            if (null == m_vol)
	            {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel+1);
		            result++;
		            CancelProcessing(display, iIndentLevel);
		            return result;
	            }

	            // With logging on, the parents log as well; nothing here switches their flag back
	            // off.
	            if (Log == true)
	            {
		            m_tqca.Log = true;
		            m_vol.Log = true;
		            m_trtime.Log = true;
	            }
                // Output storage is set up from the RAW trace, and Calculate writes into
                // this.Data[cycle][i] by index, so it relies on that storage existing for every
                // cycle and sample.
                SetDataSize(m_presTrace);
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                result++;
            }
            return result;
        }

        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int result = 0;
            try
            {
	            // Pressure is taken per cycle, but crank angle and volume come from their first
	            // cycle only and are shared by all cycles; the loop runs over pres.Length, so tqca
	            // and vol must be at least that long.
	            float[] pres = m_presTrace.Data[iCurrentCycle];
	            float[] tqca = m_tqca.Data[0];
                float[] yolume = m_vol.Data[0];

                CCylinder cylinder = (CCylinder) testObject;

	            // The work window runs from intake valve close up to exhaust valve open, both
	            // compared as crank angles against tqca.
	            float cycleSOT = cylinder.ExhaustValveOpen;
                float cycleEOT = cylinder.IntakeValveClose;

				float compN = 0;
				float expN  = 0;
				// Each call adds its error count to result; compN and expN stay 0 if a call leaves
				// them unchanged, and the polyN < 1.01 branch then applies.
				result += GetCompressionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref compN);
				result += GetExpansionPolytropic(iCurrentCycle, testObject, display, iIndentLevel, ref expN);

	            float curTqca, curPressure, curVolume, polyN, workToBeDone, workDone;

                // Seeding the previous values with sample 0 makes the first increment zero, so
                // sample 0 of the output always holds 0.
                float previousPressure = pres[0];
                float previousVolume   = yolume[0];

                float totalWork = 0;

	            int i;
	            this.Data[iCurrentCycle][0] = totalWork;
	            for (i = 0; i < pres.Length; i++) 
	            {
		            curTqca = tqca[i];
		            curPressure = pres[i];
		            curVolume = yolume[i];

		            // Outside the window nothing is added, but totalWork is still stored, so the
		            // curve stays flat. The previous pressure and volume keep advancing, so the
		            // first sample back inside uses the step from the sample just before it.
		            if (curTqca < cycleEOT || curTqca > cycleSOT)
		            {
			            workDone = 0;
		            }
		            else 
		            {
			            // Positive crank angles use the expansion exponent; zero and negative
			            // angles use the compression exponent.
			            polyN = (curTqca > 0) ? expN : compN;
			            // P·dV + V·dP is the first-order change in P·V between consecutive
			            // samples; for example P=10, prevP=9, V=2, prevV=2.1 gives 10×(−0.1) + 2×1
			            // = 1.
			            workToBeDone = curPressure * (curVolume - previousVolume) + curVolume * (curPressure - previousPressure);
			            // Dividing by n−1 grows without bound as n nears 1, so below 1.01 the
			            // divisor is held at 0.01, which is the same as multiplying by 100. With
			            // the step of 1 above, n=1.3 gives 3.33 and n=1.0 gives 100.
			            if (polyN < 1.01)
			            {
				            workDone = workToBeDone * 100;
			            }
			            else 
			            {
				            workDone = workToBeDone / (polyN - 1);
			            }

			            totalWork += workDone;
		            }
		            // Each sample stores the cumulative work up to that point, not the increment.
		            this.Data[iCurrentCycle][i] = totalWork;
		            previousPressure = curPressure;
		            previousVolume = curVolume;
	            }
            }
            catch (Exception e)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
                result++;
            }
            return result;
        }

        /// <summary>
        /// PostCalculate.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int result = 0;
            try
            {
	            m_presTrace = null;
	            m_tqca = null;
	            m_vol = null;
	            m_trtime = null;
            }
            catch (Exception e)
            {
	            display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Instruments Ltd.\n\n" + e.ToString() + "\n", iIndentLevel);
	            result++;
            }
            return result;
        }
	}
}
