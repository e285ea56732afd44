/*
 * For each engine cycle, finds the crank angle at which the raw trace is highest inside a
 * configurable start-to-end angle window, and stores that angle in radians. AddDependencies runs
 * first: it reads the start angle type and pulls in ignition dependencies when the window starts
 * at ignition. PreCalculate then resolves the RAW and tqca parents and turns the angle settings
 * into m_fStart and m_fEnd. Calculate uses these for each cycle, and PostCalculate drops the
 * parent references. The EA test object skips all of this and depends only on engine-average
 * inputs.
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class CPeakLoc : CCalculation
	{
		/// <summary>
		/// Raw trace of the current test object, set by PreCalculate and cleared by PostCalculate;
		/// Calculate reads one cycle of it by index.
		/// </summary>
		private CCalculation m_presTrace;
		/// <summary>
		/// Parent whose first data row gives the angle for each sample index of the trace.
		/// </summary>
		private CCalculation m_tqca;
		/// <summary>
		/// Window bounds in degrees; m_fStart is recomputed every cycle when the start type is
		/// Ignition.
		/// </summary>
		private float m_fStart;
		private float m_fEnd;
		/// <summary>
		/// Set in AddDependencies rather than PreCalculate, so PreCalculate and Calculate rely on
		/// AddDependencies having run for the same test object.
		/// </summary>
		private PeakAndRiseRateStartAngleType.Types m_eStartAngleType;
		private PeakAndRiseRateEndAngleType.Types m_eEndAngleType;

		public CPeakLoc()
		{
			Name = "Peak Loc";

			Settings.Type = CalculationTypes.Parameter;
			Settings.Group = "Peak and Rise Rate";
			Settings.UnitType = "ANGLE";
			Settings.EnableCylinder = true;
			Settings.EnableEngine = true;
			Settings.EnableIntakeManifold = true;
			Settings.EnableExhaustManifold = true;
			Settings.EnableGenericTestObject = true;

			// Each Peak Loc instance adds the settings entry plus 256 per-object angle properties
			// (four kinds for 16+8+32+8 objects) to its global properties.
			PeakAndRiseRate.AddPeakAndRiseRateProperties(this);
			AddEngineAverageProperties();
			AddIgnitionProperties();
		}
	
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				// Only do this for non-EA calculations
				if( testObj.Name != "EA" )
				{
					iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
					iErrorCount += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

					// The name is the test object's name, a space and the property's default name,
					// so it matches the names PeakAndRiseRate creates only when testObj.Name is a
					// family prefix with a one-based index, such as "Cylinder1".
					CCalculationProperty property = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngleType().Name));
					if( property != null ) 
					{
						m_eStartAngleType = (PeakAndRiseRateStartAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateStartAngleType.Types), property.Value);

						if( m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition ) 
						{
							iErrorCount += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
						}
					}
					else 
					{
						// Without a start angle type the window cannot be set up, so processing is
						// cancelled and the error is counted.
						display("*** ERROR *** Unable to find Start Angle Type Property", iIndentLevel + 1); ++iErrorCount;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}

				}

				// For EA computations
				else
				{
					iErrorCount += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
				}

			}
			catch (System.Exception ex)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrorCount;
			}

			return iErrorCount;
		}

		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;
			try
			{
				if( testObj.Name != "EA" )
				{
					// Both parents must resolve before any window is set up; a missing one cancels
					// processing and returns at once.
					m_presTrace = Parents.Find("RAW", testObj);
					if( m_presTrace == null) 
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1); ++iErrorCount;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}
				
					m_tqca = Parents.Find("tqca", testObj);
					if( m_tqca == null) 
					{
						display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1); ++iErrorCount;
						CancelProcessing(display, iIndentLevel);
						return iErrorCount;
					}
				
					CCalculationProperty property = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateEndAngleType().Name));
					if( property == null ) 
					{
						display("*** ERROR *** Unable to find End Angle Type Property", iIndentLevel + 1); ++iErrorCount;
						CancelProcessing(display, iIndentLevel + 1);
						return iErrorCount;
					}
				
					m_eEndAngleType = (PeakAndRiseRateEndAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateEndAngleType.Types), property.Value);

					// For Ignition, CycleBegin is set here, but Calculate overwrites m_fStart
					// every cycle with the value GetCAIgnition returns.
					switch( m_eStartAngleType ) 
					{
						case PeakAndRiseRateStartAngleType.Types.StartOfCycle:
							m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
						break;
					
						case PeakAndRiseRateStartAngleType.Types.Value:
							property = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngle().Name));
							if( property == null ) 
							{
								display("*** ERROR *** Unable to find Start Angle Property", iIndentLevel + 1); ++iErrorCount;
								CancelProcessing(display, iIndentLevel + 1);
								return iErrorCount;
							}
							// float.Parse throws on non-numeric text, and the catch below counts
							// that as one error.
							m_fStart = float.Parse(property.Value);
						break;
					
						case PeakAndRiseRateStartAngleType.Types.Ignition:
							m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
							break;
					
						default:
							display("Unknown Start angle type: " + m_eStartAngleType.ToString(), iIndentLevel + 1);
							display("Defaulting to use Start of Cycle.", iIndentLevel + 1);
							m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
						break;
					}

					switch( m_eEndAngleType ) 
					{
						case PeakAndRiseRateEndAngleType.Types.EndOfCycle:
							// End of cycle is 720 degrees past the start: a cycle beginning at
							// -180 ends at 540.
							m_fEnd = Configuration.CommonSettings.LoggingSettings.CycleBegin + 720;
						break;
					
						case PeakAndRiseRateEndAngleType.Types.Value:
							property = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateEndAngle().Name));
							if( property == null ) 
							{
								display("*** ERROR *** Unable to find End Angle Property", iIndentLevel + 1); ++iErrorCount;
								CancelProcessing(display, iIndentLevel + 1);
								return iErrorCount;
							}
						
							m_fEnd = float.Parse(property.Value);
						break;
					
						default:
							display("Unknown End angle type: " + m_eEndAngleType.ToString(), iIndentLevel + 1);
							display("Defaulting to use End of Cycle.", iIndentLevel + 1);
							// The fallback here picks 540 when CycleBegin is -180 and 360 for any
							// other CycleBegin.
							m_fEnd = (Configuration.CommonSettings.LoggingSettings.CycleBegin == -180 ? 540 : 360);
						break;
					}	

					// Output size follows the raw trace for normal test objects and the first
					// parent for EA.
					SetDataSize(m_presTrace);
				}
				else if( Parents.Count > 0 )
				{
					SetDataSize(Parents[0]);
				}
			}
			catch (System.Exception ex)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrorCount;
			}

			return iErrorCount;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
    			// Samples of afRes and afTheta are paired by index, and the scan assumes afTheta
    			// ascends so that the window is one contiguous run of samples.
    			float [] afRes = m_presTrace.Data[iCurrentCycle];
				float [] afTheta = m_tqca.Data[0];

				int i = 0;

				if( m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
				{
					m_fStart = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
				}

				// Advances i to the first sample at or after m_fStart. If there is none, i equals
				// the length and the max scan below does not run.
				for( ; i < afTheta.Length; ++i ) 
				{
					if( afTheta[i] >= m_fStart ) 
					{
						break;
					}
				}

				float fResMax = float.MinValue;
				float fMaxLoc = float.MinValue;
				// The window is half-open, so the first sample at or past m_fEnd ends the scan.
				// Strict greater-than keeps the earliest angle when the peak value repeats. If no
				// sample lies in the window, fMaxLoc stays float.MinValue.
				for( ; i < afTheta.Length; ++i ) 
				{
					if( afTheta[i] >= m_fEnd ) 
					{
						break;
					}
					if( afRes[i] > fResMax ) 
					{
						fResMax = afRes[i];
						fMaxLoc = afTheta[i];
					}
				}
				// Degrees become radians: a peak at 12 degrees stores 12 * pi / 180, about 0.2094.
				Data[iCurrentCycle][0] = (float)(fMaxLoc * Math.PI / 180);
			}
			catch (System.Exception ex)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrorCount;
			}

			return iErrorCount;
		}

		protected override int PostCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrorCount = 0;

			try
			{
				// Once these are cleared, Calculate needs a new PreCalculate before it can use the
				// parents again.
				m_presTrace = null;
				m_tqca = null;	
			}
			catch (System.Exception ex)
			{
				display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Contoso Test Systems.\n\n" + ex.ToString() + "\n", iIndentLevel);
				++iErrorCount;
			}

			return iErrorCount;
		}
	}
}
