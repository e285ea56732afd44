/*
 * Finds, for each cycle, the highest sample of the RAW trace inside a crank-angle window and
 * stores it as this calculation's value; for the "EA" test object it only sizes its output from
 * its first parent. AddDependencies registers the parent calculations and reads the start angle
 * type from the global properties. PreCalculate looks up the RAW and tqca parents, reads the end
 * angle type and turns both window bounds into fields. Calculate then scans each cycle, and
 * PostCalculate drops the parent references. The start angle type set in AddDependencies must
 * already be in place when PreCalculate runs, and in Ignition mode Calculate recomputes the start
 * for every cycle.
 */
using System;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
    public class CPeak : CCalculation
    {
        /// <summary>
        /// Parent found as "RAW" in PreCalculate; Calculate reads one row of its Data per cycle as
        /// the samples to search.
        /// </summary>
        private CCalculation            m_presTrace;
        /// <summary>
        /// Parent found as "tqca"; only its Data[0] row is read, as the angle of each sample index,
        /// and that one row is shared by all cycles.
        /// </summary>
        private CCalculation            m_tqca;

        /// <summary>
        /// Window bounds in degrees. Samples whose angle is at least m_fStart and below m_fEnd are
        /// searched, so the start is inclusive and the end exclusive.
        /// </summary>
        private float                   m_fStart;
        private float                   m_fEnd;

        /// <summary>
        /// Set in AddDependencies, not PreCalculate, so PreCalculate and Calculate depend on
        /// AddDependencies having already run for the same test object.
        /// </summary>
        private PeakAndRiseRateStartAngleType.Types     m_eStartAngleType;
        private PeakAndRiseRateEndAngleType.Types       m_eEndAngleType;

        /// <summary>
        /// The property helpers add the window, engine average and ignition properties to this
        /// calculation; the Settings flags allow it on each listed kind of test object.
        /// </summary>
        public CPeak()
        {
            Name                            = "Peak";
            Settings.Type                   = CalculationTypes.Parameter;
            Settings.Group                  = "Peak and Rise Rate";
            Settings.UnitType               = "PRESSURE";
            Settings.EnableCylinder         = true;
            Settings.EnableEngine           = true;
            Settings.EnableIntakeManifold   = true;
            Settings.EnableExhaustManifold  = true;
            Settings.EnableGenericTestObject= true;

            PeakAndRiseRate.AddPeakAndRiseRateProperties(this);
            AddEngineAverageProperties();
            AddIgnitionProperties();
        }

        /// <summary>
        /// Returns the number of errors found; an exception is reported and counted as one error
        /// instead of propagating. EA gets only engine average dependencies; every other object
        /// gets the base ones and tqca, plus the ignition dependencies when the start type is
        /// Ignition.
        /// </summary>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
        {
			int iErrCnt = 0;

			try
			{		
                if(testObj.Name != "EA")
                {
                    iErrCnt += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iErrCnt += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                    // Global properties are keyed as the object name, a space, then the property
                    // class's Name, so each test object carries its own window settings.
                    CCalculationProperty propertyTemp;

                    // check start angle type
                    propertyTemp = base.GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngleType().Name));
                    if(propertyTemp != null)
                    {
                        // Enum.Parse throws on a name that is not a member; that lands in the
                        // catch and counts one error without calling CancelProcessing.
                        m_eStartAngleType = (PeakAndRiseRateStartAngleType.Types) Enum.Parse(typeof(PeakAndRiseRateStartAngleType.Types), propertyTemp.Value);
                        if(m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                        {
                            iErrCnt += base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                        }
                    }
                    else
                    {
                        // A missing start type cancels processing and returns at once, so nothing
                        // after this runs.
                        display("*** ERROR *** Unable to find Start Angle Type Property", iIndentLevel + 1);
                        ++iErrCnt;

                        base.CancelProcessing(display, iIndentLevel);
                        return iErrCnt;
                    }
                }
                else
                {
                    // add engine average calcs
                    iErrCnt +=  AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
			}	
			catch( Exception e ) 
			{	
				display( "*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
				++iErrCnt;
			}
				
			return iErrCnt;
        }

        /// <summary>
        /// Each missing parent or property below adds one error, cancels processing and returns
        /// before any window field is set.
        /// </summary>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
			int iErrCnt = 0;

			try
			{
                if(testObj.Name != "EA")
                {
                    m_presTrace = base.Parents.Find("RAW", testObj);
                    if(m_presTrace == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                        ++iErrCnt;

                        base.CancelProcessing(display, iIndentLevel);
                        return iErrCnt;
                    }			

                    m_tqca = base.Parents.Find("tqca", testObj);
                    if(m_tqca == null)
                    {
                        display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        ++iErrCnt;

                        base.CancelProcessing(display, iIndentLevel);
                        return iErrCnt;
                    }			

                    CCalculationProperty propertyTemp;

                    // check end angle type
                    propertyTemp = base.GlobalProperties.Find(string.Format("{0} {1}",testObj.Name, new PeakAndRiseRateEndAngleType().Name));
                    if(propertyTemp == null)
                    {
                        display("*** ERROR *** Unable to find End Angle Type Property", iIndentLevel  + 1);
                        ++iErrCnt;

                        base.CancelProcessing(display, iIndentLevel  + 1);
                        return iErrCnt;
                    }
                    m_eEndAngleType = (PeakAndRiseRateEndAngleType.Types) Enum.Parse(typeof(PeakAndRiseRateEndAngleType.Types), propertyTemp.Value);

                    // get cycle start and end
                    switch(m_eStartAngleType)
                    {
                        case PeakAndRiseRateStartAngleType.Types.StartOfCycle:
                        {
                            m_fStart = base.Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            break;
                        }
                        case PeakAndRiseRateStartAngleType.Types.Value:
                        {
                            propertyTemp = base.GlobalProperties.Find(string.Format("{0} {1}",testObj.Name, new PeakAndRiseRateStartAngle().Name));
                            if(propertyTemp== null)
                            {
                                display("*** ERROR *** Unable to find Start Angle Property", iIndentLevel  + 1);
                                ++iErrCnt;

                                base.CancelProcessing(display, iIndentLevel  + 1);
                                return iErrCnt;
                            }

                            m_fStart = float.Parse(propertyTemp.Value);
                            break;
                        }
                        // Only a placeholder; Calculate replaces m_fStart for every cycle with the
                        // ignition angle from GetCAIgnition.
                        case PeakAndRiseRateStartAngleType.Types.Ignition:
                        {
                            m_fStart = base.Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            break;
                        }
                        // Any other start type falls back to the cycle begin with a message but no
                        // error count.
                        default:
                        {
                            display("Unknown Start angle type: " + m_eStartAngleType.ToString(), iIndentLevel  + 1);
                            display("Defaulting to use Start of Cycle.", iIndentLevel  + 1);
                            m_fStart = base.Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            break;
                        }
                    }
                    switch(m_eEndAngleType)
                    {
                        case PeakAndRiseRateEndAngleType.Types.EndOfCycle:
                        {
                            // End of cycle is one full 720 degree cycle after the cycle begin.
                            m_fEnd = base.Configuration.CommonSettings.LoggingSettings.CycleBegin + 720;
                            break;
                        }
                        case PeakAndRiseRateEndAngleType.Types.Value:
                        {
                            propertyTemp = base.GlobalProperties.Find(string.Format("{0} {1}",testObj.Name, new PeakAndRiseRateEndAngle().Name));
                            if(propertyTemp== null)
                            {
                                display("*** ERROR *** Unable to find End Angle Property", iIndentLevel  + 1);
                                ++iErrCnt;

                                base.CancelProcessing(display, iIndentLevel  + 1);
                                return iErrCnt;
                            }

                            m_fEnd = float.Parse(propertyTemp.Value);
                            break;
                        }
                        default:
                        {
                            display("Unknown End angle type: " + m_eEndAngleType.ToString(), iIndentLevel  + 1);
                            display("Defaulting to use End of Cycle.", iIndentLevel  + 1);
                            // Fallback end: with a cycle begin of -180 this gives 540, which is
                            // -180 + 720; any other begin gives a fixed 360 rather than begin +
                            // 720.
                            m_fEnd = (base.Configuration.CommonSettings.LoggingSettings.CycleBegin == -180 ? 540 : 360);
                            break;
                        }
                    }

                    // The output takes its data size from the RAW trace, and its unit type is set
                    // per object.
                    SetDataSize(m_presTrace);
				    SetUnitType(testObj);
                }
                else
                {
                    // For EA no window is resolved; only the data size is taken, and only when
                    // there is at least one parent.
                    if(this.Parents.Count > 0)
                    {
                        SetDataSize(this.Parents[0]);
                    }
                }
			}	
			catch( Exception e ) 
			{	
				display( "*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
				++iErrCnt;
			}
				
			return iErrCnt;
        }

		/// <summary>
		/// Writes one value per cycle into Data[cycle][0]: the largest trace sample whose angle
		/// lies in [m_fStart, m_fEnd).
		/// </summary>
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrCnt     = 0;

			try
			{	
                float[] afTrace      = m_presTrace.Data[iCurrentCycle];
                float[] afDegrees    = m_tqca.Data[0];

                // find start angle
                int iPos = 0;
                if(m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                {
                    m_fStart = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
                }
                // Both loops share iPos: this one stops at the first angle at or past the start,
                // and the next one continues from there. Example: angles -2,-1,0,1,2 with start -1
                // and end 1 examine indices 1 and 2 only.
                for(; iPos < afDegrees.Length; ++iPos)
                {
                    if(afDegrees[iPos] >= m_fStart)
                    {
                        break;
                    }
                }

                // If no sample falls in the window, for example when the start is past the last
                // angle or the start is at or past the end, float.MinValue is stored as the
                // result.
                float fValue = float.MinValue;

                // find calculation value
                for(; iPos < afDegrees.Length; ++iPos)
                {
                    // The end test comes before the compare, so a sample exactly at m_fEnd is
                    // excluded. These early breaks bound the window as intended only when the
                    // angles ascend.
                    if(afDegrees[iPos] >= m_fEnd)
                    {
                        break;
                    }

                    if(afTrace[iPos] > fValue)
                    {
                        fValue = afTrace[iPos];
                    }
                }

                // save calculation value
                base.Data[iCurrentCycle][0] = fValue;
			}	
			catch( Exception e ) 
			{	
				display( "*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
				++iErrCnt;
			}
				
			return iErrCnt;
		}

        /// <summary>
        /// Clears both parent references after a run; PreCalculate looks them up again before
        /// Calculate uses them.
        /// </summary>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
			int iErrCnt = 0;

			try
			{
                m_presTrace = null;
                m_tqca      = null;
			}	
			catch( Exception e ) 
			{	
				display( "*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e + "\n", iIndentLevel);
				++iErrCnt;
			}
				
			return iErrCnt;
        }
    }
}
