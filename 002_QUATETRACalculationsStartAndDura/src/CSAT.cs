/*
 * Measures, per cycle, how long a manifold or generic signal stays above a threshold and reports
 * that length as time. The threshold is set as a percentage between the cycle's minimum and
 * maximum sample. PreCalculate resolves the RAW, tqca and trtime parents, reads the threshold,
 * level and range settings, and derives a noise margin from the wire's range. Calculate scans
 * samples against the tqca angle axis, either over the whole cycle or only up to the ignition
 * angle. In the second mode, the portion after ignition is carried over into the next calculated
 * cycle.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

using QUATETRA.Configuration;

using QUATETRA.Engine;

using QUATETRA.Units;

using QUATETRA.Wiring;

namespace QUATETRA.Calculations.StartAndDuration
{
	public class CSAT : CCalculation
	{
		private CCalculation m_raw;
		private CCalculation m_tqca;
		/// <summary>
		/// Per-cycle sample times aligned with the RAW samples. They are used for the cycle period,
		/// the time at ignition and the mean sample spacing.
		/// </summary>
		private CCalculation m_trtime;
		/// <summary>
		/// Percentage between the cycle's minimum and maximum sample, not an absolute level.
		/// </summary>
		private float m_fThreshold;
		private bool m_bActiveHigh;
		/// <summary>
		/// Was this a currentcycle calc (or Post)
		/// </summary>
		private bool m_bCurrentCycle;
		/// <summary>
		/// Carry-over from the part of a cycle after ignition. It is added to the next calculated
		/// cycle's result in post mode and reset to zero in PreCalculate, so the first cycle gets
		/// none.
		/// </summary>
		private float m_fPreviousPostCAIGNCA = 0;
		private float m_fPreviousPostCAIGNTime = 0;
        /// <summary>
        /// Amount by which a sample must exceed the threshold to count as inside a pulse during the
        /// main scans.
        /// </summary>
        private float m_fMinDifference;

		public CSAT()
		{
			try
			{
				this.Name = "SAT";
				this.Settings.Type = CalculationTypes.Parameter;
				this.Settings.Group = "Start And Duration";

				this.Settings.EnableExhaustManifold = true;
				this.Settings.EnableIntakeManifold = true;
				this.Settings.EnableGenericTestObject = true;

				this.Settings.UnitType = "TIME";

				CStartAndDuration.AddSignalActiveProperties(this);
				this.AddIgnitionProperties();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				iErrors += this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += this.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += this.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.Message, iIndentLevel + 2);
				display.Invoke(ex.Source, iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}
			return iErrors;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				// The carry-over is cleared first so a new run never includes a value left over
				// from a previous one.
				this.m_fPreviousPostCAIGNCA = 0;
				this.m_fPreviousPostCAIGNTime = 0;
				m_raw = base.Parents.Find("RAW", testObj);
				if (null == this.m_raw)
				{
					display.Invoke(string.Format("***ERROR*** Unable to find calculation {0}RAW.", testObj.Alias), iIndentLevel + 1);
					this.CancelProcessing(display, iIndentLevel + 1);
					iErrors++;
					return iErrors;
				}

				this.m_tqca = base.Parents.Find("tqca", testObj);
				if (null == this.m_tqca)
				{
					display.Invoke(string.Format("***ERROR*** Unable to find calculation {0}tqca.", testObj.Alias), iIndentLevel + 1);
					this.CancelProcessing(display, iIndentLevel + 1);
					iErrors++;
					return iErrors;
				}

				this.m_trtime = base.Parents.Find("trtime", testObj);
				if (null == this.m_trtime)
				{
					display.Invoke(string.Format("***ERROR*** Unable to find calculation {0}trtime.", testObj.Alias), iIndentLevel + 1);
					this.CancelProcessing(display, iIndentLevel + 1);
					iErrors++;
					return iErrors;
				}

				CCalculationProperty property = this.GlobalProperties.Find(testObj.Name + " " + new CSignalActiveThresholdProperty().Name);
				if (null == property)
				{
					display.Invoke("***ERROR*** Unable to find active threshold property.", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				this.m_fThreshold = float.Parse(property.Calculate());

				property = this.GlobalProperties.Find(testObj.Name + " Signal Active Range");
				if (null == property)
				{
					display.Invoke("***ERROR*** Unable to find active range property.", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				// Only the text "current cycle", in any case, selects whole-cycle mode. Any other
				// value selects the post-ignition mode.
				this.m_bCurrentCycle = ("current cycle" == property.Calculate().ToLower());

				property = this.GlobalProperties.Find(testObj.Name + " Signal Active Level");
				if (null == property)
				{
					display.Invoke("***ERROR*** Unable to find active threshold property.", iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				this.m_bActiveHigh = ("high" == property.Calculate().ToLower());

				CWire wire = this.Configuration.Wiring.Wires.Find(testObj.Name);
				if (null == wire)
				{
					display.Invoke("***ERROR*** Unable to find wire for testObject: " + testObj.Name, iIndentLevel + 1);
					iErrors++;
					this.CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
                // The margin is the wire's range divided by 2^14. A range from -10 to 10 gives 20
                // / 16384, about 0.00122.
                this.m_fMinDifference = (float)((wire.RangeMaximum - wire.RangeMinimum) / System.Math.Pow(2,14));

				this.SetDataSize(m_raw);
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.Message, iIndentLevel + 2);
				display.Invoke(ex.Source, iIndentLevel + 2);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				float[] CylData = m_raw.Data[iCurrentCycle];
				// The angle axis comes from row 0 of tqca for every cycle, while RAW and trtime
				// use the current cycle's row.
				float[] TQCA = m_tqca.Data[0];
				float[] TRTime = m_trtime.Data[iCurrentCycle];

				float CAIGNCA = base.GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
				// The ignition angle is mapped to a sample index so the matching time can be read
				// from trtime.
				float CAIGNTime = TRTime[this.GetIndexOfCA(CAIGNCA, TQCA)];
				int iCAPerCycle = this.GetCAPerCycle();
				float fTQCATime;
				// When a next cycle exists, the period is that cycle's first time minus this
				// cycle's first time. Otherwise it comes from this cycle's own first and last
				// times.
				if (iCurrentCycle <= this.m_trtime.Data.Length - 2)
				{
					fTQCATime = this.m_trtime.Data[iCurrentCycle + 1][0] - TRTime[0];
				}
				else
				{
					fTQCATime = TRTime[TRTime.Length - 1] + TRTime[TRTime.Length - 1] - TRTime[TRTime.Length - 1] - TRTime[0];
				}

				float fCABegin = base.Configuration.CommonSettings.LoggingSettings.CycleBegin;

                float fMin = CylData[0];
                float fMax = CylData[0];
                // Minimum and maximum come from every sample in the cycle, not only from the
                // scanned window.
                for (int j = 0; j < CylData.Length; j++)
                {
                    if (CylData[j] > fMax) fMax = CylData[j];
                    if (CylData[j] < fMin) fMin = CylData[j];
                }

				// With min 0, max 5 and a threshold of 40, the level is 0 + 5 × 40 / 100 = 2.0.
				float fRealThreshold = (fMin + ((fMax - fMin) * m_fThreshold / 100));

				float fLastCA = iCAPerCycle + fCABegin;
				float fLastTime = fTQCATime;
				// In post mode, the window ends at the ignition angle and time instead of the
				// cycle's end.
				if (!this.m_bCurrentCycle)
				{
					fLastCA = CAIGNCA;
					fLastTime = CAIGNTime;
				}

				//Calc
				bool bInPulse = false;
				float fStartCA = 0;
				float fDurCA = 0;
				float fStartTime = 0;
				float fDurTime = 0;
				// The first sample is compared with the bare threshold. Later samples must exceed
				// it by more than m_fMinDifference.
				if (CylData[0] > fRealThreshold)
				{
					bInPulse = true;
					fStartCA = TQCA[0];
					fStartTime = TRTime[0];
				}

				int i;
				// i is kept after the loop. In post mode, it marks the first sample past the
				// window, where the post scan begins.
				for (i = 1; i < CylData.Length; i++)
				{
					float fCA = TQCA[i];
					if (fCA > fLastCA)
						break;

					//the first threshold should consider noise
                    if (CylData[i] - fRealThreshold > m_fMinDifference)
					{
						if (!bInPulse)
						{
							bInPulse = true;
							fStartCA = fCA;
							fStartTime = TRTime[i];
						}
					}
					else
					{
						// Falling back under the threshold plus the margin closes the pulse and
						// adds its angle and time spans.
						if (bInPulse)
						{
							fDurCA += (fCA - fStartCA);
							fDurTime += (TRTime[i] - fStartTime);
							bInPulse = false;
						}
					}
				}

				// A pulse still open at the end of the window is closed at the cycle end in
				// current-cycle mode, or at the ignition point in post mode.
				if (bInPulse)
				{
					if (this.m_bCurrentCycle)
					{
						fDurCA += base.GetCAPerCycle() + fCABegin - fStartCA;
						fDurTime += fTQCATime + TRTime[0] - fStartTime;
					}
					else
					{
						fDurCA += fLastCA - fStartCA;
						fDurTime += fLastTime - fStartTime;
					}
				}

				float fCASAT = 0f;
				float fTimeSAT = 0f;
				if (this.m_bActiveHigh)
				{
					fCASAT = fDurCA;
					fTimeSAT = fDurTime;
				}
				else
				{
					// For active low, the result is the window length minus the high duration.
					// With 720 degrees per cycle and 200 high in current-cycle mode, this gives
					// 520.
					if (!this.m_bCurrentCycle)
					{
						fCASAT = fLastCA - fCABegin - fDurCA;
						fTimeSAT = fLastTime - TRTime[0] - fDurTime;
					}
					else
					{
						fCASAT = iCAPerCycle - fDurCA;
						fTimeSAT = fTQCATime - TRTime[0] - fDurTime;
					}
				}

				//POST
				if (!this.m_bCurrentCycle)
				{
					fCASAT += this.m_fPreviousPostCAIGNCA;
					fTimeSAT += this.m_fPreviousPostCAIGNTime;

					this.m_fPreviousPostCAIGNCA = 0;
					this.m_fPreviousPostCAIGNTime = 0;

					//calc the next post cycle portion
					if (i < CylData.Length)
					{
						bInPulse = false;
						fStartCA = 0;
						fDurCA = 0;
						fStartTime = 0;
						fDurTime = 0;
						if (CylData[i - 1] - fRealThreshold > m_fMinDifference)
						{
							bInPulse = true;
							fStartCA = TQCA[i - 1];
							fStartTime = TRTime[i - 1];
						}
						for (; i < CylData.Length; i++)
						{
							float fCA = TQCA[i];
                            if (CylData[i] - fRealThreshold > m_fMinDifference)
							{
								if (!bInPulse)
								{
									bInPulse = true;
									fStartCA = TQCA[i];
									fStartTime = TRTime[i];
								}
							}
							else
							{
								if (bInPulse)
								{
									fDurCA += (fCA - fStartCA);
									fDurTime += (TRTime[i] - fStartTime);
									bInPulse = false;
								}
							}
						}

						if (bInPulse)
						{
							fDurCA += iCAPerCycle + fCABegin - fStartCA;
							fDurTime += fTQCATime + TRTime[0] - fStartTime;
						}

						// The carry covers the angle from ignition to cycle end. For active low,
						// it is that span minus the high duration.
						if (this.m_bActiveHigh)
						{
							this.m_fPreviousPostCAIGNCA = fDurCA;
							this.m_fPreviousPostCAIGNTime = fDurTime;
						}
						else
						{
							this.m_fPreviousPostCAIGNCA = iCAPerCycle + fCABegin - CAIGNCA - fDurCA;
							this.m_fPreviousPostCAIGNTime = fTQCATime - CAIGNTime - fDurTime;
						}
					}
				}
				//END POST


				//calcs SAT based on average of SATTime
				float fAverage = 0;
				int iSize = 0;
				// This is the mean spacing of consecutive trtime samples. It stays zero if the
				// cycle has a single sample.
				for (int j = 1; j < TRTime.Length; j++)
				{
                    fAverage += TRTime[j] - TRTime[j - 1];
					iSize++;
				}
				if (iSize != 0)
					fAverage /= iSize;

				// The angle result is scaled by the mean sample spacing. 30 with a spacing of 0.1
				// gives 3.
				base.Data[iCurrentCycle][0] = fCASAT * fAverage;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.Message, iIndentLevel + 2);
				display.Invoke(ex.Source, iIndentLevel + 2);
				// Unlike PreCalculate, an exception here is counted but processing is not
				// cancelled.
				iErrors++;
			}

			return iErrors;
		}

		/// <summary>
		/// Only RAW and tqca references are released here. Settings and the carry-over stay until
		/// the next PreCalculate.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;
			try
			{
				this.m_raw = null;
				this.m_tqca = null;
			}
			catch (Exception ex)
			{
				display.Invoke("*** ERROR *** Exception Caught!", iIndentLevel + 1);
				display.Invoke(ex.Message, iIndentLevel + 2);
				display.Invoke(ex.Source, iIndentLevel + 2);
				iErrors++;
			}
			return iErrors;
		}
	}
}
