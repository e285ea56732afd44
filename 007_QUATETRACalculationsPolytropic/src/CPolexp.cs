/*
 * Produces a trace of the local polytropic index between each pair of neighbouring samples of a
 * cylinder's pressure trace. AddDependencies adds the base dependencies plus "vol", "tqca" and
 * "trtime". PreCalculate finds the "RAW", "tqca", "vol" and "trtime" parents, passes the Log flag
 * on to them, and sizes Data from the pressure parent. For each sample that lies between the
 * cylinder's intake-valve-close and exhaust-valve-open angles, Calculate stores the negative ratio
 * of the log pressure change to the log volume change; every other sample gets 0. PostCalculate
 * clears the parent references.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.FileIO;


namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPolexp : CCalculation
	{
		#region Member Variables
		private CCalculation m_presTrace;
		private CCalculation m_vol;
		private CCalculation m_tqca;
		private CCalculation m_trtime;
		#endregion

		#region Construction / Destruction
		public CPolexp()
		{
			this.Name = "Polexp";
			this.Settings.Type = CalculationTypes.Trace;
			this.Settings.Group = "Polytropic";
			this.Settings.EnableCylinder = true;
		}
		#endregion

		#region Protected Methods
		#region Dependency Stage
		public override int AddDependencies(CTestObject testObj,
			CCalculationCollection calcList,
			CCalculations calculations,
			CCalculationPropertyCollection globalProperties,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				iErrors += base.AddDependencies(
					testObj,
					calcList,
					calculations,
					globalProperties,
					display,
					iIndentLevel);

				iErrors += base.AddDependency(
					testObj,
					"vol",
					calcList,
					calculations,
					globalProperties,
					display,
					iIndentLevel);

				iErrors += base.AddDependency(
					testObj,
					"tqca",
					calcList,
					calculations,
					globalProperties,
					display,
					iIndentLevel);

				iErrors += base.AddDependency(
					testObj,
					"trtime",
					calcList,
					calculations,
					globalProperties,
					display,
					iIndentLevel);
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}
		#endregion

		#region Calculations Stage
		protected override int PreCalculate(
			CTestObject testObj,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				m_presTrace = base.Parents.Find("RAW", testObj);
				if (m_presTrace == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel);
					return iErrors;
				}

				m_tqca = this.Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel);
					return iErrors;
				}

				m_vol = this.Parents.Find("vol", testObj);
				if (m_vol == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel);
					return iErrors;
				}

				m_trtime = this.Parents.Find("trtime", testObj);
				if (m_trtime == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel);
					return iErrors;
				}

				// When this calculation logs, logging is also switched on for the trtime, tqca and
				// vol parents.
				if (this.Log)
				{
					m_trtime.Log = true;
					m_tqca.Log = true;
					m_vol.Log = true;
				}

				// Calculate writes one value per angle index for each cycle, so each Data row must
				// be at least as long as the angle trace.
				SetDataSize(m_presTrace);
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
			}
			return iErrors;
		}

		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				float[] pres = m_presTrace.Data[iCurrentCycle];
				// Angles and volume come from row 0, so every cycle shares the same
				// sample-to-angle and volume mapping.
				float[] angles = m_tqca.Data[0];
				float[] vol = m_vol.Data[0];

				float curAngle = 0;
				float curPressure = 0;
				float lastPressure = 0;
				// Starting from the last volume sample means the first step compares vol[0] with
				// vol[Length - 1].
				float curVol = vol[vol.Length - 1];
				float lastVol = 0;
				double dPoly = 0;
				// A test object that is not a CCylinder throws here, which is counted as one error
				// and cancels processing.
				CCylinder cyl = (CCylinder)testObject;
				double ivc = cyl.IntakeValveClose;
				double evo = cyl.ExhaustValveOpen;

				for (int i = 0; i < angles.Length; i++)
				{
					curAngle = angles[i];
					lastPressure = curPressure;
					curPressure = pres[i];
					lastVol = curVol;
					curVol = vol[i];
					// Equal neighbouring volumes are skipped because the log difference in the
					// denominator would be 0. Example: pressure 10 to 12 and volume 0.50 to 0.45
					// gives (ln 12 - ln 10) / (ln 0.50 - ln 0.45) = 0.1823 / 0.1054 ≈ 1.73.
					if ((curAngle >= ivc) && (curAngle <= evo) && (lastVol != curVol))
					{
						dPoly = (Math.Log(curPressure) - Math.Log(lastPressure)) / (Math.Log(lastVol) - Math.Log(curVol));
					}
					else
					{
						dPoly = 0;
					}
					Data[iCurrentCycle][i] = (float)dPoly;
				}
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
			}
			return iErrors;
		}

		protected override int PostCalculate(
			CTestObject testObj,
			CCalculation.MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// Releases the four parent references after the run.
				m_presTrace = null;
				m_tqca = null;
				m_vol = null;
				m_trtime = null;
			}
			catch (Exception err)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems Ltd.\n\n" + err.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			return iErrors;
		}
		#endregion
		#endregion
	}
}
