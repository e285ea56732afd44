/*
 * Computes EOI for a unit injector as one crank angle per cycle, stored in radians. The
 * constructor registers the shared unit injection properties. AddDependencies and PreCalculate
 * both read the use needle lift property to choose one of two sources: the needle's RAW and tqca
 * results, or the first crankshaft's RPM. PreCalculate caches the parent results and property
 * values in fields, and Calculate reads only those fields for each cycle, so PreCalculate must
 * succeed first. PostCalculate drops the cached references afterwards.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

using QUATETRA.Engine;
using QUATETRA.Wiring;
using QUATETRA.Instruments;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Class for calculating EOI (Start of Injection).
	/// </summary>
	public class CEOI : CCalculation
	{
		/// <summary>
		/// Parent results cached by PreCalculate: the injector's pressure RAW and its tqca angle
		/// axis, then either the needle's RAW and tqca when needle lift is used or the crankshaft
		/// RPM. Only the fields for the chosen source are set in a given run.
		/// </summary>
		private CCalculation m_raw;
		private CCalculation m_tqca;
		private CCalculation m_needleRaw;
		private CCalculation m_needleTqca;
		private CCalculation m_rpm;

		/// <summary>
		/// Set in PreCalculate from the test object; m_needleLift is set only on the needle lift
		/// path.
		/// </summary>
		private CInjector m_injector;
		private CNeedleLift m_needleLift;

		/// <summary>
		/// Settings read from global properties in PreCalculate. m_bUseTangent and m_fThreshold are
		/// read only on the needle lift path, m_fSoundVelocity only on the pressure path, and
		/// PostCalculate does not reset any of them.
		/// </summary>
		private bool m_bUseNeedleLift;
		private bool m_bUseTangent;
		private float m_fThreshold;
		private float m_fSoundVelocity;

		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CEOI()
		{
			try
			{
				Name = "EOI";
				//MEL-660 || Set the type and type category;
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Unit Injection";
				Settings.EnableInjection = true;
				Settings.UnitType = "ANGLE";

				// Adds six global properties, including use needle lift, use tangent, injection 1
				// threshold and fuel sound velocity, which PreCalculate later looks up by name.
				CUnitInjection.AddUnitInjectionSettingsProperties(this);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Adds the dependencies for the specified test object.
		/// </summary>
		/// <param name="testObj">CTestObject to add dependencies for.</param>
		/// <param name="calcList">CCalculationCollection of dependencies.</param>
		/// <param name="calculations">CCalculations of dependencies.</param>
		/// <param name="globalProperties">CCalculationPropertyCollection of global properties.</param>
		/// <param name="display">MessageDisplayer object.</param>
		/// <param name="iIndentLevel">Level of indentation for displayOutput messages.</param>
		/// <returns>Number of errors occured while attempting to add dependencies.</returns>
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			// Returns the sum of the counts from each AddDependency call, plus one if an exception
			// is caught.
			int iErrors = 0;

			try
			{
				iErrors += AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
				iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

				// The needle lift setting decides which extra parents are needed; if the property
				// is missing, only RAW and tqca are added. A value bool.Parse cannot read throws,
				// and the catch counts it as one error.
				CCalculationProperty property = GlobalProperties.Find(new CUseNeedleLiftProperty().Name);
				if (property != null)
				{
					if (bool.Parse(property.Calculate()) == true)
					{
						// The needle path needs the test object to be a CInjector; any other type
						// throws InvalidCastException, which the catch counts as an error.
						CInjector injector = (CInjector)testObj;
						iErrors += AddDependency(injector.Needle, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
						iErrors += AddDependency(injector.Needle, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
					}
					else
					{
						// Without needle lift, the crank speed of the first crankshaft is needed
						// to turn the pressure wave's travel time into an angle.
						iErrors += AddDependency(Configuration.Engine.Crankshafts[0], "RPM", calcList, calculations, globalProperties, display, iIndentLevel);
					}
				}
			}
			catch (Exception x)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(x.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		/// <summary>
		/// Used to validate data before calculations
		/// </summary>
		/// <param name="testObj">CTestObject being processed.</param>
		/// <param name="display">MessageDisplayer object.</param>
		/// <param name="iIndentLevel">Level of indentation for display OutPut messages.</param>
		/// <returns>Number of errors occured while attempting to validate data.</returns>
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// Each check below reports one error, cancels processing and returns at once, so a
				// failed check gives a result of exactly 1 and leaves later fields unset.
				if (!Configuration.CommonSettings.CommonAttributes.InjectorCommonAttributes.UnitInjection)
				{
					display("*** ERROR *** This calculation is only valid for unit injection.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				// A test object that is not a CInjector throws here and ends in the catch with one
				// error.
				m_injector = (CInjector)testObj;

				CWire wire = Configuration.Wiring.Wires.Find(m_injector.Name);
				if (wire == null)
				{
					display("*** ERROR *** Unable to find injector wire.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				CTransducer transducer = wire.Transducer;
				if (transducer == null)
				{
					display("*** ERROR *** Unable to find injector transducer.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				// The pressure path compares RAW samples against NozzleLimitPressure, so the
				// injector's transducer must carry pressure data.
				if (transducer.UnitType != "PRESSURE")
				{
					display("*** ERROR *** This calculation can only be processed on pressure data.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_raw = Parents.Find("RAW", testObj);
				if (m_raw == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				m_tqca = Parents.Find("tqca", testObj);
				if (m_tqca == null)
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}

				// This is the same lookup AddDependencies makes, so the parents searched for below
				// match the ones it requested.
				CCalculationProperty prop = GlobalProperties.Find(new CUseNeedleLiftProperty().Name);
				if (prop == null)
				{
					display("*** ERROR *** Unable to find use needle lift property.", iIndentLevel + 1);
					iErrors++;
					CancelProcessing(display, iIndentLevel + 1);
					return iErrors;
				}
				m_bUseNeedleLift = bool.Parse(prop.Calculate());

				if (m_bUseNeedleLift)
				{
					m_needleLift = m_injector.Needle;
					if (m_needleLift == null)
					{
						display("*** ERROR *** Unable to find needle.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_needleRaw = Parents.Find("RAW", m_needleLift);
					if (m_needleRaw == null)
					{
						display("*** ERROR *** Unable to find calculation: " + m_needleLift.Alias + "RAW.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					m_needleTqca = Parents.Find("tqca", m_needleLift);
					if (m_needleTqca == null)
					{
						display("*** ERROR *** Unable to find calculation: " + m_needleLift.Alias + "tqca", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					// The tangent method needs no threshold, so the threshold property is read
					// only when tangent is off.
					prop = GlobalProperties.Find(new CUseTangentProperty().Name);
					if (prop == null)
					{
						display("*** ERROR *** Unable to find use tangent property", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_bUseTangent = bool.Parse(prop.Calculate());
					if (!m_bUseTangent)
					{
						prop = GlobalProperties.Find(new CInjection1ThresholdProperty().Name);
						if (prop == null)
						{
							display("*** ERROR *** Unable to find threshold property.", iIndentLevel + 1);
							iErrors++;
							CancelProcessing(display, iIndentLevel + 1);
							return iErrors;
						}
						// The threshold is a percentage of the injector's maximum needle lift.
						m_fThreshold = float.Parse(prop.Calculate());
					}
				}
				else
				{
					// Crankshaft 0 is the same object AddDependencies registered for RPM.
					m_rpm = Parents.Find("RPM", Configuration.Engine.Crankshafts[0]);
					if (m_rpm == null)
					{
						display("*** ERROR *** Unable to find calculation: Timer RPM.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}

					prop = GlobalProperties.Find(new CFuelSoundVelocityProperty().Name);
					if (prop == null)
					{
						display("*** ERROR *** Unable to find sound velocity of fuel property.", iIndentLevel + 1);
						iErrors++;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrors;
					}
					m_fSoundVelocity = float.Parse(prop.Calculate());
				}

				// The output's size follows the pressure RAW result.
				SetDataSize(m_raw);
			}
			catch (Exception x)
			{
				display("***Exception Caught!***", iIndentLevel + 1);
				display(x.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		///<summary> 
		/// Calculates EOI
		///</summary>
		///<param name="iCurrentCycle">current cycle</param>
		///<param name="testObject">CTestObject of calculation</param>
		///<param name="display">MessageDisplayer2 Object</param>
		///<param name="iIndentLevel">indentation of the output messages</param>
		///<returns>int indictaing # of errors</returns> 
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				float[] raw = m_raw.Data[iCurrentCycle];
				// Pressure and needle angles both come from row 0 of tqca for every cycle.
				float[] angle = m_tqca.Data[0];
				// The first angle of the pressure axis is the fallback result, kept whenever no
				// method below finds a crossing.
				float fAngle = angle[0];

				if (m_bUseNeedleLift)
				{
					float[] needleRaw = m_needleRaw.Data[iCurrentCycle];
					float[] needleAngle = m_needleTqca.Data[0];

					if (m_bUseTangent)
					{
						float fMaximum = 0;

						float fSlope = 0;
						float fStepSlope = 0;

						int iIndex1 = 0;
						int iIndex2 = 0;

						float fPoint1 = 0;
						float fPoint2 = 0;

						for (int iPosition = 0; iPosition < needleRaw.Length; iPosition++)
						{
							if (needleRaw[iPosition] > fMaximum)
							{
								fMaximum = needleRaw[iPosition];
							}
						}

						if (!Configuration.CommonSettings.CommonAttributes.InjectorCommonAttributes.DualSpring)
						{
							//find exact maximum of first valve lift
							fSlope = (needleRaw[1] - needleRaw[0]) / (needleAngle[1] - needleAngle[0]);
							int iIndex3 = 0;
							for (int iCounter = 1; iCounter < needleRaw.Length - 1; iCounter++)
							{
								fStepSlope = (needleRaw[iCounter + 1] - needleRaw[iCounter]) / (needleAngle[iCounter + 1] - needleAngle[iCounter]);
								if (fStepSlope <= fSlope)
								{
									fSlope = fStepSlope;
									iIndex3 = iCounter;
								}
							}

							fMaximum = needleRaw[0];
							for (int iPosition = 0; iPosition < iIndex3; iPosition++)
							{
								if (needleRaw[iPosition] > fMaximum)
								{
									fMaximum = needleRaw[iPosition];
								}
							}
						}

						//find inflection point
						fSlope = (needleRaw[1] - needleRaw[0]) / (needleAngle[1] - needleAngle[0]);
						iIndex1 = 0;
						// Finds the steepest rising step between neighbouring needle samples.
						// iIndex1 is the left sample of that step and fSlope its slope, starting
						// from the step between samples 0 and 1; strict > keeps the first of equal
						// maxima.
						for (int iCounter = 1; iCounter < needleRaw.Length - 1; iCounter++)
						{
							fStepSlope = (needleRaw[iCounter + 1] - needleRaw[iCounter]) / (needleAngle[iCounter + 1] - needleAngle[iCounter]);
							if (fStepSlope > fSlope)
							{
								fSlope = fStepSlope;
								iIndex1 = iCounter;
							}
						}


						//Find the Lower POint
						float fLowest = needleRaw[0];
						int iMin = 0;
						// The lowest needle value before the steepest step serves as the baseline;
						// iMin stays 0 if sample 0 is lowest or if iIndex1 is 0 or 1.
						for (int iPosition = 1; iPosition < iIndex1; iPosition++)
						{
							if (needleRaw[iPosition] < fLowest)
							{
								fLowest = needleRaw[iPosition];
								iMin = iPosition;

							}
						}


						//Find Where the Tangent line crosses the x Axis
						fPoint1 = needleAngle[iIndex1] - (needleRaw[iIndex1] - needleRaw[iMin]) / fSlope;

						//Find Point2 as average of the points before tangent line crosses x axis
						fPoint2 = fLowest;
						// fPoint1 is the angle where the tangent falls to the lowest value. The
						// baseline is then refined by averaging fLowest with the samples after
						// iMin whose angles lie at or before fPoint1; iIndex2 counts them and
						// starts at 1 for fLowest.
						iIndex2 = 1;
						for (int iPosition = iMin + 1; iPosition < iIndex1; iPosition++)
						{
							if (needleAngle[iPosition] > fPoint1)
							{
								break;
							}
							else
							{
								fPoint2 += needleRaw[iPosition];
								iIndex2 += 1;
							}
						}
						// The tangent is then followed back to the averaged baseline for the
						// result. Example: tangent at angle 10, value 8, slope 2 per degree and
						// fLowest 0 gives fPoint1 = 10 - 8/2 = 6; with an averaged baseline of 1
						// the result is 10 - (8 - 1)/2 = 6.5 degrees.
						if (iIndex2 > 0)
						{
							fPoint2 = fPoint2 / iIndex2;
						}

						//Calculate point1 with distance to y axis
						fAngle = needleAngle[iIndex1] - (needleRaw[iIndex1] - fPoint2) / fSlope;
					}
					else
					{
						// Example: MaximumNeedleLift 0.4 with threshold 50 gives a target of 0.2.
						// The loop first waits for a sample below the target, so lift already high
						// at the window start is skipped, then takes the angle of the first later
						// sample strictly above it. With no such sample, fAngle keeps its
						// fallback.
						float fTarget = m_injector.MaximumNeedleLift * m_fThreshold / 100;
						bool needleStartCrossed = false;
						for (int i = 0; i < needleRaw.Length; i++)
						{
							if (needleStartCrossed && needleRaw[i] > fTarget)
							{
								fAngle = needleAngle[i];
								break;
							}
							else if (!needleStartCrossed && needleRaw[i] < fTarget)
							{
								needleStartCrossed = true;
							}
						}
					}

				}
				else
				{
					// Only the first RPM value for this cycle is used.
					float rpm = m_rpm.Data[iCurrentCycle][0];
					float period;
					float vs = m_fSoundVelocity;
					if (rpm > 0)
					{
						// rpm is in revolutions per minute, so period is the time of one
						// revolution in seconds. Zero or negative rpm turns the correction off
						// entirely.
						period = 60/rpm;
					}
					else
					{
						// With vs cleared, the pressure search below is skipped as well, so fAngle
						// keeps the fallback angle.
						vs = 0;
						period = 0;
					}
					float parallaxAngle = 0;
					// A sound velocity of 0, which is the property's default value, also skips the
					// search and keeps the fallback angle.
					if (vs != 0)
					{
						// The wave's travel time (m at m/s) over the revolution time, in degrees.
						parallaxAngle = 360 * m_injector.DistanceToTransducer / (period * vs);

						// Example: 600 rpm gives a period of 0.1 s; with 0.5 m and 1250 m/s the
						// wave takes 0.0004 s, so parallaxAngle is 360 * 0.0004 / 0.1 = 1.44
						// degrees. The first pressure sample above NozzleLimitPressure gives its
						// angle minus that shift.
						for (int i = 0; i < raw.Length; i++)
						{
							if (raw[i] > m_injector.NozzleLimitPressure)
							{
								fAngle = angle[i] - parallaxAngle;
								break;
							}
						}
					}
				}

				//set the data
				Data[iCurrentCycle][0] = (float)(fAngle * Math.PI / 180.0f);
			}
			catch (Exception x)
			{
				// An exception in any cycle counts one error and cancels processing; this cycle's
				// output keeps whatever it held before.
				display("***Exception Caught!***", iIndentLevel + 1);
				display(x.ToString(), iIndentLevel + 2);
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}

		///<summary> 
		/// Cleanup after calulations are performed
		///</summary>
		///<param name="testObj">CTestObject of calculation</param>
		///<param name="display">MessageDisplayer2 Object</param>
		///<param name="iIndentLevel">indentation of the output messages</param>
		///<returns>int indictaing # of errors</returns> 
		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// Once the cached parents are cleared, Calculate cannot run again until
				// PreCalculate sets them anew; the flags and floats are kept.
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
				iErrors++;
				CancelProcessing(display, iIndentLevel + 1);
			}

			return iErrors;
		}
	}
}
