/*
 * Computes a per-cycle begin-of-injection angle in radians, like the BOI calculation, and
 * additionally requires the configuration to be marked dual spring. Dependency registration,
 * parent lookups, the threshold search and the pressure path with its wave-travel correction
 * follow the same steps. PreCalculate caches the parents and settings, Calculate reads them for
 * each cycle, and PostCalculate clears the references. The tangent construction differs: it first
 * finds the smallest neighbour slope in the needle lift, then starts the steepest-rise search at
 * that index and the seat-minimum search one sample after it.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Instruments;
using QUATETRA.Engine;
using QUATETRA.Wiring;

namespace QUATETRA.Calculations.UnitInjection
{
	public class CBOI2 : CCalculation
	{
		#region Fields

		/// <summary>
		/// Injector trace indexed by cycle; only the pressure path scans it, against the tqca
		/// angles.
		/// </summary>
		private CCalculation m_raw;
		/// <summary>
		/// Angle axis in degrees; only row 0 is read, so all cycles share it.
		/// </summary>
		private CCalculation m_tqca;
		private CCalculation m_needleRaw;
		/// <summary>
		/// This and m_needleRaw are resolved only when needle lift is in use and stay null
		/// otherwise.
		/// </summary>
		private CCalculation m_needleTqca;
		/// <summary>
		/// Crankshaft 0 RPM, resolved only on the pressure path.
		/// </summary>
		private CCalculation m_rpm;
		private CInjector m_injector;
		private CNeedleLift m_needleLift;
		private bool m_bUseNeedleLift;
		/// <summary>
		/// Selects the tangent construction; read only when needle lift is in use.
		/// </summary>
		private bool m_bUseTangent;
		/// <summary>
		/// Percentage of maximum needle lift, read only for the threshold search.
		/// </summary>
		private float m_fThreshold;
		/// <summary>
		/// Fuel sound velocity for the wave-travel shift, read only on the pressure path.
		/// </summary>
		private float m_fSoundVelocity;

		#endregion

		#region Constructor

		/// <summary>
		/// Registers an angle-valued parameter named BOI2 in the Unit Injection group and adds the
		/// unit-injection settings properties; a failure is shown in a message box.
		/// </summary>
		public CBOI2()
			:
			base()
		{
			try
			{
				this.Name = "BOI2";

				this.Settings.Type = CalculationTypes.Parameter;
				this.Settings.Group = "Unit Injection";
				this.Settings.EnableInjection = true;
				this.Settings.UnitType = "ANGLE";

				CUnitInjection.AddUnitInjectionSettingsProperties(this);
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds up the error counts of each AddDependency call. The injector's RAW and tqca are
		/// always requested; the use-needle-lift property then adds the needle's RAW and tqca when
		/// true, or crankshaft 0's RPM when false. A missing property adds neither, and
		/// PreCalculate reports the missing property.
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
		/// Checks, in order, unit injection, dual spring, the injector wire and its pressure
		/// transducer, the RAW and tqca parents, and then the settings for whichever path the
		/// needle-lift flag selects. Each failed check displays a message, counts an error and
		/// cancels processing, and an exception is handled the same way in the catch.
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

				// Rejects configurations not marked dual spring, displaying the message and
				// cancelling processing.
				if (!Configuration.CommonSettings.CommonAttributes.InjectorCommonAttributes.DualSpring)
				{
					display("*** ERROR *** This calculation is only valid for dual spring injectors.", iIndentLevel + 1);
					errors++;
					CancelProcessing(display, iIndentLevel + 1);
				}

				// A test object that is not an injector fails this cast and ends in the catch.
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
				// bool.Parse accepts only true or false text, in any letter case; other text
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

					// The threshold is read only for the threshold search; with the tangent method
					// m_fThreshold keeps its earlier value.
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
					// Always the first crankshaft; with none configured, the index throws into the
					// catch.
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

				// Sizes the output after RAW, once every needed parent and setting has been found.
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
		/// Produces one angle per cycle. fBoi defaults to the first tqca angle, which is kept
		/// whenever a search finds no crossing. Any exception, such as a needle trace shorter than
		/// two samples, is displayed, counted and cancels processing.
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
				// Indexed with the same i as the RAW row on the pressure path, so it must be at
				// least as long.
				float[] tqca = m_tqca.Data[0];
				float fBoi = tqca[0];

				if (m_bUseNeedleLift)
				{
					// The needle uses its own angle axis from row 0, indexed in step with the lift
					// samples.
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

						// iSlope1 ends as the start index of the smallest slope between
						// neighbouring samples; the first pair only seeds the value, and the <=
						// test lets a later equal slope win.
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

						float fSlope = (needleLift[1] - needleLift[0]) / (needleQca[1] - needleQca[0]);
						int iSlope = 0;
						float fTempSlope;
						// The post-increment starts i at the smallest-slope index and leaves
						// iSlope1 one past it. The comparison still begins from the slope of
						// samples 0 and 1 with iSlope 0, so that pair is kept if nothing later is
						// steeper.
						for (int i = iSlope1++; i < needleLift.Length - 1; i++)
						{
							// find max slope
							fTempSlope = (needleLift[i + 1] - needleLift[i]) / (needleQca[i + 1] - needleQca[i]);
							if (fTempSlope > fSlope)
							{
								fSlope = fTempSlope;
								iSlope = i;
							}
						}

						// Seeds the minimum from one past the smallest-slope index. Example: with
						// that index at 3, the seed is sample 4, and the loop's post-increment
						// below starts i at 4 while moving iSlope1 to 5.
						float fMinLift = needleLift[iSlope1];
						int iMinLift = iSlope1;
						// Runs up to iSlope - 1; when iSlope is not beyond the seed index, the
						// loop is skipped and the seed stands as the minimum.
						for (int i = iSlope1++; i < iSlope; i++)
						{
							// find minimum prior to max slope
							if (needleLift[i] < fMinLift)
							{
								fMinLift = needleLift[i];
								iMinLift = i;
							}
						}

						// Angle where the tangent through the steepest point drops to the minimum
						// lift. Example: angle 5, lift 0.2, minimum 0.01 and slope 0.1 per degree
						// give 3.1 degrees.
						float fTangentIntersection = needleQca[iSlope] - (needleLift[iSlope] - needleLift[iMinLift]) / fSlope;
						float fValveSeatingPressure = fMinLift;
						int iValveSeatingPressureCount = 1;
						// Starts after iMinLift, so the sum is the minimum plus the following
						// samples. The count includes the minimum, and the result is divided by
						// that count.
						for (int i = iMinLift + 1; i < iSlope; i++)
						{
							if (needleQca[i] > fTangentIntersection)
							{
								break;
							}

							fValveSeatingPressure += needleLift[i];
							iValveSeatingPressureCount++;
						}

						if (iValveSeatingPressureCount != 0)
						{
							fValveSeatingPressure /= iValveSeatingPressureCount;
						}

						// The tangent is extended to the averaged seat level; with a seat level of
						// 0.02 in the example, the result is 5 - 0.18/0.1 = 3.2 degrees.
						fBoi = needleQca[iSlope] - (needleLift[iSlope] - fValveSeatingPressure) / fSlope;
					}
					else
					{
						// Converts the percentage into lift units. Example: maximum lift 0.4 and
						// threshold 10 give 0.04.
						float fLiftThreshold = m_injector.MaximumNeedleLift * m_fThreshold / 100;

						bool bFoundFirst = false;
						// The lift must first drop below the threshold; the first later sample
						// above it then sets the angle. A sample exactly equal to the threshold
						// satisfies neither stage.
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
					// Element 0 of this cycle's crankshaft RPM row is the engine speed.
					float fRPM = m_rpm.Data[iCurrentCycle][0];

					float fCycleTime;
					float fSoundVelocity = m_fSoundVelocity;
					// A non-positive RPM zeroes the sound velocity, so the block below is skipped
					// and the default angle is kept. Otherwise 60/fRPM is the time of one
					// revolution in seconds.
					if (fRPM > 0)
					{
						fCycleTime = 60f / fRPM;
					}
					else
					{
						fSoundVelocity = 0;
						fCycleTime = 0;
					}

					float fBoiCorrection = 0f;
					if (fSoundVelocity != 0)
					{
						// Wave travel time (m at m/s) as a fraction of the revolution time, times
						// 360 degrees, subtracted from the crossing angle.
						fBoiCorrection = 360f * m_injector.DistanceToTransducer / (fCycleTime * fSoundVelocity);

						// Example: distance 0.5 m, 1200 RPM and 1400 m/s give 360*0.5/(0.05*1400)
						// = 2.57 degrees, subtracted from the angle of the first sample above the
						// nozzle limit pressure. Without such a sample, the default angle is kept
						// unshifted.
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
		/// Releases the parent and injector references cached by PreCalculate; the flags and
		/// numeric settings keep their values.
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
