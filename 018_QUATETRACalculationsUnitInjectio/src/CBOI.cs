/*
 * Computes a begin-of-injection angle for each cycle of a unit-injection injector and stores it,
 * in radians, as a single value per cycle. AddDependencies registers the injector's RAW and tqca
 * calculations, plus either the needle's RAW and tqca or the first crankshaft's RPM, depending on
 * the global use-needle-lift property. PreCalculate checks the setup, resolves those parents and
 * caches them with the settings in fields. Calculate reads those fields for every cycle, and
 * PostCalculate drops the references. With needle lift, the angle comes from a tangent
 * construction or a lift threshold; without it, from the first pressure sample above the nozzle
 * limit, shifted back by the pressure wave's travel time.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Instruments;
using QUATETRA.Engine;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.UnitInjection
{
	public class CBOI : CCalculation
	{
		#region Fields

		/// <summary>
		/// Injector trace indexed by cycle; only the pressure path scans the current cycle's row
		/// against the tqca angles.
		/// </summary>
		private CCalculation m_raw;
		/// <summary>
		/// Angle axis for the injector samples; only row 0 is read, so every cycle shares one set
		/// of angles in degrees.
		/// </summary>
		private CCalculation m_tqca;
		/// <summary>
		/// This and m_needleTqca are the needle's trace and angle axis, resolved only when needle
		/// lift is in use; otherwise they stay null.
		/// </summary>
		private CCalculation m_needleRaw;
		private CCalculation m_needleTqca;
		/// <summary>
		/// Crankshaft 0 RPM, resolved only on the pressure path; Calculate reads element 0 of the
		/// current cycle's row.
		/// </summary>
		private CCalculation m_rpm;
		private CInjector m_injector;
		private CNeedleLift m_needleLift;
		private bool m_bUseNeedleLift;
		/// <summary>
		/// Read only when m_bUseNeedleLift is true; it selects the tangent construction over the
		/// threshold search.
		/// </summary>
		private bool m_bUseTangent;
		/// <summary>
		/// Percentage of the injector's maximum needle lift, read only for the threshold search.
		/// </summary>
		private float m_fThreshold;
		/// <summary>
		/// Fuel sound velocity, combined with the injector's distance to the transducer to shift
		/// the pressure angle; read only on the pressure path.
		/// </summary>
		private float m_fSoundVelocity;

		#endregion

		#region Constructor

		/// <summary>
		/// Registers an angle-valued parameter in the Unit Injection group and adds the
		/// unit-injection settings properties through CUnitInjection; any failure is shown in a
		/// message box instead of being thrown.
		/// </summary>
		public CBOI()
			:
			base()
		{
			try
			{
				this.Name = "BOI";

				this.Settings.Type = CalculationTypes.Parameter;
				this.Settings.Group = "Unit Injection";
				this.Settings.EnableInjection = true;
				this.Settings.UnitType = "ANGLE";

				CUnitInjection.AddUnitInjectionSettingsProperties(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds up the error counts returned by each AddDependency call. The branch mirrors
		/// PreCalculate: a true use-needle-lift property adds the needle's RAW and tqca, a false
		/// one adds crankshaft 0's RPM. If the property is not found, only the injector's own RAW
		/// and tqca are added, and PreCalculate later reports the missing property.
		/// </summary>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);				

				CCalculationProperty prop = GlobalProperties.Find((new CUseNeedleLiftProperty()).Name);
				if (prop != null)
				{
					if (bool.Parse(prop.Calculate()))
					{
						// testObj has to be an injector; a failed cast lands in the catch and
						// counts as one error.
						CInjector injector = (CInjector)testObj;

						iErrors += AddDependency(injector.Needle, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
						iErrors += AddDependency(injector.Needle, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					}
					else
					{
						iErrors += AddDependency(Configuration.Engine.Crankshafts[0], "RPM", calcList, calculations, globalProperties, display, iIndentLevel);
					}
				}
			}
			catch(Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Validates in a fixed order and stops at the first failure, which is displayed, counted
		/// and cancels processing, so the result is 0 or 1. Each step needs the one before it: the
		/// injector's name finds the wire, the wire gives the transducer, and only pressure
		/// transducers pass. Which fields get filled depends on the needle-lift flag, and Calculate
		/// reads exactly those.
		/// </summary>
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errors = 0;

			try
			{
				if (!Configuration.CommonSettings.CommonAttributes.InjectorCommonAttributes.UnitInjection)
				{
					display("*** ERROR *** This calculation is only valid for unit injection.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				m_injector = (CInjector)testObj;

				CWire wire = Configuration.Wiring.Wires.Find(m_injector.Name);
				if (wire == null)
				{
					display("*** ERROR *** Unable to find injector wire.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				CTransducer transducer = wire.Transducer;
				if (transducer == null)
				{
					display("*** ERROR *** Unable to find injector transducer.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				if (transducer.UnitType != "PRESSURE")
				{
					display("*** ERROR *** This calculation can only be processed on pressure data.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				m_raw = Parents.Find("RAW", testObj);
				if (m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}

				CCalculationProperty prop = GlobalProperties.Find((new CUseNeedleLiftProperty()).Name);
				if (prop == null)
				{
					display("*** ERROR *** Unable to find use needle lift property.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
					return errors;
				}
				// bool.Parse accepts only true or false text, in any letter case; anything else
				// throws into the catch.
				m_bUseNeedleLift = bool.Parse(prop.Calculate());

				if (m_bUseNeedleLift)
				{
					m_needleLift = m_injector.Needle;
					if (m_needleLift == null)
					{
						display("*** ERROR *** Unable to find needle.", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}

					m_needleRaw = Parents.Find("RAW", m_needleLift);
					if (m_needleRaw == null)
					{
						display("*** ERROR *** Unable to find calculation: " + m_needleLift.Alias + "RAW.", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}

					m_needleTqca = Parents.Find("tqca", m_needleLift);
					if (m_needleTqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + m_needleLift.Alias + "tqca", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}

					prop = GlobalProperties.Find((new CUseTangentProperty()).Name);
					if (prop == null)
					{
						display("*** ERROR *** Unable to find use tangent property", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}
					m_bUseTangent = bool.Parse(prop.Calculate());

					// With the tangent method the threshold is not read, so m_fThreshold keeps
					// whatever value it held before.
					if (!m_bUseTangent)
					{
						prop = GlobalProperties.Find((new CInjection1ThresholdProperty()).Name);
						if (prop == null)
						{
							display("*** ERROR *** Unable to find threshold property.", iIndentLevel + 1);
							errors++;
							CancelProcessing(display, iIndentLevel + 1);
							return errors;
						}
						m_fThreshold = float.Parse(prop.Calculate());
					}
				}
				else
				{
					// The index is always the first crankshaft; an engine with none throws here
					// and reaches the catch.
					m_rpm = Parents.Find("RPM", Configuration.Engine.Crankshafts[0]);
					if (m_rpm == null)
					{
						display("*** ERROR *** Unable to find calculation: Timer RPM.", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}

					prop = GlobalProperties.Find((new CFuelSoundVelocityProperty()).Name);
					if (prop == null)
					{
						display("*** ERROR *** Unable to find sound velocity of fuel property.", iIndentLevel + 1);
						errors++;
						CancelProcessing(display, iIndentLevel + 1);
						return errors;
					}
					m_fSoundVelocity = float.Parse(prop.Calculate());
				}

				// Sizes this calculation's output after RAW; this is reached only when every
				// required parent and setting was found.
				SetDataSize(m_raw);
			}
			catch (Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				errors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return errors;
		}

		/// <summary>
		/// Produces one angle per cycle. fBoi starts at the first tqca angle and stays there when
		/// no search finds a crossing, so a cycle without a detected start still gets a value. Any
		/// exception, such as a needle trace shorter than two samples on the tangent path, is
		/// displayed, counted and cancels processing.
		/// </summary>
		protected override int Calculate(
			int iCurrentCycle,
			CTestObject testObject,
			MessageDisplayer2 display,
			int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				float[] raw = m_raw.Data[iCurrentCycle];
				// Row 0 is indexed with the same i as the RAW row, so on the pressure path it must
				// be at least as long as RAW.
				float[] tqca = m_tqca.Data[0];
				float fBoi = tqca[0];

				if (m_bUseNeedleLift)
				{
					// The needle has its own angle axis, again taken from row 0 and indexed in
					// step with the lift samples.
					float[] needleLift = m_needleRaw.Data[iCurrentCycle];
					float[] needleQca = m_needleTqca.Data[0];

					if (m_bUseTangent)
					{
						float fMaxLift = 0f;
						for (int i = 0; i < needleLift.Length; i++)
						{
							if (needleLift[i] > fMaxLift)
							{
								fMaxLift = needleLift[i];
							}
						}

						if (!Configuration.CommonSettings.CommonAttributes.InjectorCommonAttributes.DualSpring)
						{
							float fSlope1 = (needleLift[1] - needleLift[0]) / (needleQca[1] - needleQca[0]);
							int iSlope1 = 0;
							float fSlope2;
							for (int i = 1; i < needleLift.Length - 1; i++)
							{
								fSlope2 = (needleLift[i + 1] - needleLift[i]) / (needleQca[i + 1] - needleQca[i]);

								if (fSlope2 <= fSlope1)
								{
									fSlope1 = fSlope2;
									iSlope1 = i;
								}
							}

							fMaxLift = needleLift[0];
							for (int i = 0; i < iSlope1; i++)
							{
								if (needleLift[i] > fMaxLift)
								{
									fMaxLift = needleLift[i];
								}
							}
						}

						// Slopes are lift change per degree between neighbouring samples. The
						// first pair gives the starting value with iSlope 0, and a later pair
						// replaces it only when strictly steeper, so ties keep the earlier index.
						// A zero angle step yields an infinite or NaN slope, since float division
						// does not throw.
						float fSlope = (needleLift[1] - needleLift[0]) / (needleQca[1] - needleQca[0]);
						int iSlope = 0;
						float fTempSlope;
						for (int i = 1; i < needleLift.Length - 1; i++)
						{
							// find max slope
							fTempSlope = (needleLift[i + 1] - needleLift[i]) / (needleQca[i + 1] - needleQca[i]);
							if (fTempSlope > fSlope)
							{
								fSlope = fTempSlope;
								iSlope = i;
							}
						}

						// Sample 0 seeds the search, which covers indices 1 to iSlope - 1; when
						// iSlope is 0 or 1, iMinLift stays 0.
						float fMinLift = needleLift[0];
						int iMinLift = 0;
						for (int i = 1; i < iSlope; i++)
						{
							// find minimum prior to max slope
							if (needleLift[i] < fMinLift)
							{
								fMinLift = needleLift[i];
								iMinLift = i;
							}
						}
						
						// Angle at which the tangent through the steepest point falls to the
						// minimum lift. Example: angle 5, lift 0.2 at iSlope, minimum 0.01 and
						// slope 0.1 per degree give 5 - 0.19/0.1 = 3.1 degrees.
						float fTangentIntersection = needleQca[iSlope] - (needleLift[iSlope] - needleLift[iMinLift]) / fSlope;
						float fValveSeatingPressure = fMinLift;
						int iValveSeatingPressureCount = 1;
						// Samples after the minimum join the average only while they lie before
						// iSlope and their angle has not passed the tangent intersection, so the
						// mean covers the seated stretch just ahead of the rise.
						for (int i = iMinLift + 1; i < iSlope; i++)
						{
							if (needleQca[i] > fTangentIntersection)
							{
								break;
							}

							// The sum starts from fMinLift and the count includes it, so each
							// sample counts once. Example: min 1, then 2 give (1+2)/2 = 1.5.
							fValveSeatingPressure += needleLift[i];
							iValveSeatingPressureCount++;
						}

						if (iValveSeatingPressureCount != 0)
						{
							fValveSeatingPressure /= iValveSeatingPressureCount;
						}

						// The tangent is extended down to the averaged seat level rather than to
						// the single minimum; in the example above, a seat level of 0.02 gives 5 -
						// 0.18/0.1 = 3.2 degrees.
						fBoi = needleQca[iSlope] - (needleLift[iSlope] - fValveSeatingPressure) / fSlope;
					}
					else
					{
						// Converts the percentage into lift units. Example: maximum lift 0.4 and
						// threshold 10 give 0.04.
						float fLiftThreshold = m_injector.MaximumNeedleLift * m_fThreshold / 100;
						bool bFoundFirst = false;
						// Two-stage search: a sample below the threshold must be seen first, so a
						// trace that starts lifted is skipped until it drops. After that, the
						// first sample above the threshold sets the angle. A sample exactly equal
						// to the threshold satisfies neither stage.
						for (int i = 0; i < needleLift.Length; i++)
						{
							if (bFoundFirst && needleLift[i] > fLiftThreshold)
							{
								fBoi = needleQca[i];
								break;
							}
							else if (!bFoundFirst && needleLift[i] < fLiftThreshold)
							{
								bFoundFirst = true;
							}
						}
					}
				}
				else
				{
					// Element 0 of this cycle's crankshaft RPM row is taken as the engine speed.
					float fRpm = m_rpm.Data[iCurrentCycle][0];

					float fCycleTime;
					float fSoundVelocity = m_fSoundVelocity;
					if (fRpm > 0)
					{
						// fRpm is in revolutions per minute, so 60/fRpm is the time of one
						// revolution in seconds. A zero or negative RPM disables the correction and
						// the search, leaving the default angle.
						fCycleTime = 60f / fRpm;
					}
					else
					{
						fSoundVelocity = 0;
						fCycleTime = 0;
					}

					float fBoiCorrection = 0f;
					if (fSoundVelocity != 0)
					{
						// Travel time over the distance (m at m/s) divided by the revolution time
						// gives the fraction of a revolution the pressure wave takes to arrive;
						// times 360 degrees, this is subtracted from the tqca angle.
						fBoiCorrection = 360f * m_injector.DistanceToTransducer / (fCycleTime * fSoundVelocity);

						// Example: distance 0.5 m, 1200 RPM (0.05 s per revolution) and 1400 m/s
						// give 360*0.5/(0.05*1400) = 2.57 degrees. The first sample above the
						// nozzle limit pressure sets its angle minus that shift; if no sample
						// exceeds the limit, the default angle stays unshifted.
						for (int i = 0; i < raw.Length; i++)
						{
							if (raw[i] > m_injector.NozzleLimitPressure)
							{
								fBoi = tqca[i] - fBoiCorrection;
								break;
							}

						}
					}
				}

				// return angle in radians
				Data[iCurrentCycle][0] = (float)(fBoi * Math.PI / 180);
			}
			catch (Exception exception)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(exception.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Drops the references cached by PreCalculate so the parents are not held between runs;
		/// the flags and numeric settings keep their values.
		/// </summary>
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int errors = 0;

			try
			{
				m_raw = null;
				m_tqca = null;
				m_needleRaw = null;
				m_needleTqca = null;
				m_rpm = null;
				m_injector = null;
				m_needleLift = null;
			}
			catch (Exception x)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(x.ToString(), iIndentLevel + 2);
				errors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return errors;
		}

		#endregion
	}
}
