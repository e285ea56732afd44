/*
 * Accumulates a running work trace for each cycle by adding pressure times the change in volume,
 * one sample at a time. AddDependencies registers vol, tqca and trtime on top of the base
 * dependencies. PreCalculate then looks up RAW, vol, tqca and trtime in Parents, cancels
 * processing at the first one missing, and sizes the output after RAW. Calculate runs once per
 * cycle on those cached references, and PostCalculate drops them, so the calls must come in that
 * order. Errors are counted and shown through the display delegate, not thrown.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.Standard
{
	public class CWork : CCalculation
	{
		/// <summary>
		/// Cached RAW calculation. Its row for the current cycle gives the pressure samples and
		/// also sets the output size. It is set in PreCalculate and cleared in PostCalculate.
		/// </summary>
		private CCalculation m_presTrace;	// pressure graph


		/// <summary>
		/// Only row 0 of this trace is read, so the same volume curve is paired with every cycle's
		/// pressure.
		/// </summary>
		private CCalculation m_vol;			// volume graph
		private CCalculation m_trtime;		// relative time graph
		private CCalculation m_tqca;		// true qca graph


		public CWork()
		{
			this.Name = "Work";
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Standard";
			this.Settings.UnitType = "ENERGY";
			this.Settings.EnableCylinder = true;
		}

		#region CCalculation Members

		/// <summary>
		/// Each AddDependency result is added to the error count. An exception from any of them
		/// skips the remaining registrations and counts as one more error.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
			try
			{
				iNumErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
				iNumErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
				iNumErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iNumErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Acme Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}
			return iNumErrors;
		}

		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;
			try
			{
				// Lookups run in a fixed order and stop at the first missing parent, so the later
				// fields keep whatever they held before, which is null after a PostCalculate.
				m_presTrace = Parents.Find("RAW", testObj);
				if (null == m_presTrace)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW", iIndentLevel+1);
					iNumErrors++;
					CancelProcessing(display, iIndentLevel);
					return iNumErrors;
				}

				m_vol = Parents.Find("vol", testObj);
				if (null == m_vol)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol", iIndentLevel+1);
					iNumErrors++;
					CancelProcessing(display, iIndentLevel);
					return iNumErrors;
				}

				m_tqca = Parents.Find("tqca", testObj);
				if (null == m_tqca)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca", iIndentLevel+1);
					iNumErrors++;
					CancelProcessing(display, iIndentLevel);
					return iNumErrors;
				}

				m_trtime = Parents.Find("trtime", testObj);
				if (null == m_trtime)
				{
					display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime", iIndentLevel+1);
					iNumErrors++;
					CancelProcessing(display, iIndentLevel);
					return iNumErrors;
				}

				// Logging is passed on to vol, tqca and trtime, but not to RAW.
				if (Log)
				{
					m_tqca.Log = true;
					m_trtime.Log = true;
					m_vol.Log = true;
				}

				// The output is sized after the RAW trace, so Calculate can write one value for
				// each pressure sample.
				SetDataSize(m_presTrace);
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Acme Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}
			return iNumErrors;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				float[] pressure = m_presTrace.Data[iCurrentCycle];
				float[] volume = m_vol.Data[0];
				float currentPressure;

				// Seeding with volume[0] makes the volume change at the first step zero, so the
				// first output sample is 0.
				float currentVolume = volume[0];
				float previousVolume;
				float work = 0F;

				// The loop length follows the pressure row, and volume is read at the same index.
				// Example: pressure {2,3,4} and volume {10,12,11} give 0, then 0+3*(12-10)=6, then
				// 6+4*(11-12)=2, so the row becomes {0,6,2}.
				for (int ii = 0; ii < pressure.Length; ii++)
				{
					currentPressure = pressure[ii];

					previousVolume = currentVolume;
					currentVolume = volume[ii];

					//work = force * diff in vol
					work = (currentPressure) * (currentVolume - previousVolume) + work;

					// Each sample stores the running sum so far, not the step increment, so the
					// last sample holds the total for the cycle.
					Data[iCurrentCycle][ii] = work;
				}
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Acme Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}

			return iNumErrors;
		}

		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumErrors = 0;

			try
			{
				// The cached parents are only valid between PreCalculate and PostCalculate. A
				// Calculate run after this without a new PreCalculate hits a null reference, which
				// its catch turns into an error count.
				m_presTrace = null;
				m_tqca = null;
				m_trtime = null;
				m_vol = null;
			}
			catch (Exception e)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Acme Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iNumErrors++;
			}

			return (iNumErrors);
		}

		#endregion
	}
}
