/*
 * Finds, per cycle, the crank angle at which a test object's "RAW" trace rises fastest between a
 * start and an end angle, and stores it in radians; the "EA" engine object takes engine-average
 * dependencies instead. AddDependencies stores the start-angle type used later, so it must precede
 * PreCalculate. PreCalculate locates the "RAW" and "tqca" parents and resolves the window from
 * global properties. Calculate scans the window with the same weighted four-point slope as the
 * maximum-rise parameter and keeps the angle of the largest one. PostCalculate drops the parent
 * references.
 */
using System;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
    public class CMaxRiseLoc : CCalculation
    {
        /// <summary>
        /// Set by PreCalculate and cleared by PostCalculate; Calculate needs both in place.
        /// </summary>
        private CCalculation m_presTrace;
        private CCalculation m_tqca;
        /// <summary>
        /// Window bounds; m_fStart is replaced every cycle when the start type is Ignition.
        /// </summary>
        private float m_fStart, m_fEnd;
        /// <summary>
        /// Assigned in AddDependencies and read by both calculation phases.
        /// </summary>
        private PeakAndRiseRateStartAngleType.Types m_eStartAngleType;
        private PeakAndRiseRateEndAngleType.Types m_eEndAngleType;

        public CMaxRiseLoc()
            : base()
        {
            Name = "Max Rise Loc";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Peak and Rise Rate";
            Settings.UnitType = "ANGLE";

            Settings.EnableCylinder = true;
            Settings.EnableEngine = true;
            Settings.EnableIntakeManifold = true;
            Settings.EnableExhaustManifold = true;
            Settings.EnableGenericTestObject = true;

            PeakAndRiseRate.AddPeakAndRiseRateProperties(this);
            AddEngineAverageProperties();
            AddIgnitionProperties();
        }

        #region Dependency Methods
        public override int AddDependencies(QUATETRA.Engine.CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
            CCalculationPropertyCollection globalProperties, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                // The start-angle type is needed now because an Ignition start adds ignition
                // dependencies. Keys are the test object's name, a space, then the property type's
                // Name.
                if (testObj.Name != "EA")
                {
                    iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iError += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                    CCalculationProperty prop = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngleType().Name));
                    if (prop != null)
                    {
                        // store it, we'll need it later
                        m_eStartAngleType = (PeakAndRiseRateStartAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateStartAngleType.Types), prop.Value);

                        // Enum.Parse throws on text naming no member, and the catch then counts
                        // one error and cancels processing.
                        if (m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                            iError += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    }
                    else
                    {
                        // Without the start-type property, setup stops with one error and
                        // processing is cancelled.
                        display.Invoke("*** ERROR *** Unable to find Start Angle Type Property", iIndentLevel + 1);
                        iError++;
                        CancelProcessing(display, iIndentLevel);
                        return iError;
                    }
                }
                else
                {
                    iError += AddEngineAverageDependencies(calcList, calculations, globalProperties, display, iIndentLevel);
                }
            }
            catch (Exception exc)
            {
                display.Invoke("Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
                CancelProcessing(display, iIndentLevel);
            }
            return iError;
        }

        #endregion


        #region Calculation Methods

        protected override int PreCalculate(QUATETRA.Engine.CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                if (testObj.Name != "EA")
                {
                    // find dependencies

                    m_presTrace = Parents.Find("RAW", testObj);
                    // Each missing parent or property below counts one error, cancels processing
                    // and returns immediately.
                    if (m_presTrace == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                        iError++;
                        CancelProcessing(display, iIndentLevel);
                        return iError;
                    }

                    m_tqca = Parents.Find("tqca", testObj);
                    if (m_tqca == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                        iError++;
                        CancelProcessing(display, iIndentLevel);
                        return iError;
                    }

                    CCalculationProperty prop = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateEndAngleType().Name));
                    if (prop == null)
                    {
                        display.Invoke("*** ERROR *** Unable to find End Angle Type Property", iIndentLevel + 1);
                        iError++;

                        CancelProcessing(display, iIndentLevel + 1);
                        return iError;
                    }

                    // store it, we'll need it later
                    m_eEndAngleType = (PeakAndRiseRateEndAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateEndAngleType.Types), prop.Value);

                    // take the appropriate action for the start angle type
                    switch (m_eStartAngleType)
                    {
                        case PeakAndRiseRateStartAngleType.Types.StartOfCycle:
                            // For example, CycleBegin -180 opens the window at -180.
                            m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            break;
                        case PeakAndRiseRateStartAngleType.Types.Value:
                            // find the property
                            prop = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngle().Name));
                            if (prop == null)
                            {
                                display.Invoke("*** ERROR *** Unable to find Start Angle Property", iIndentLevel + 1);
                                iError++;

                                CancelProcessing(display, iIndentLevel + 1);
                                return iError;
                            }

                            // Non-numeric text throws here and is handled by the outer catch.
                            m_fStart = float.Parse(prop.Value);

                            break;
                        case PeakAndRiseRateStartAngleType.Types.Ignition:
                            // Placeholder only; Calculate computes the ignition angle per cycle.
                            m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            //we will calc this in calculation in access to data that is needed is limited
                            break;
                        default:
                            display.Invoke("Unknown Start angle type: " + m_eStartAngleType.ToString(), iIndentLevel + 1);
                            display.Invoke("Defaulting to use Start of Cycle.", iIndentLevel + 1);
                            m_fStart = Configuration.CommonSettings.LoggingSettings.CycleBegin;
                            break;
                    }

                    // take the appropriate action for the end angle type
                    switch (m_eEndAngleType)
                    {
                        case PeakAndRiseRateEndAngleType.Types.EndOfCycle:
                            // End of cycle is one full 720 degree cycle after the cycle begin.
                            m_fEnd = Configuration.CommonSettings.LoggingSettings.CycleBegin + 720;
                            break;
                        case PeakAndRiseRateEndAngleType.Types.Value:
                            // find the property
                            prop = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateEndAngle().Name));
                            if (prop == null)
                            {
                                display.Invoke("*** ERROR *** Unable to find End Angle Property", iIndentLevel + 1);
                                iError++;

                                CancelProcessing(display, iIndentLevel + 1);
                                return iError;
                            }

                            m_fEnd = float.Parse(prop.Value);

                            break;
                        default:
                            display.Invoke("Unknown End angle type: " + m_eEndAngleType.ToString(), iIndentLevel + 1);
                            display.Invoke("Defaulting to use End of Cycle.", iIndentLevel + 1);
                            // Fallback end: 540 when CycleBegin is -180, otherwise 360.
                            m_fEnd = Configuration.CommonSettings.LoggingSettings.CycleBegin == -180 ? 360 + 180 : 360;
                            break;
                    }

                    // Only the size is taken from "RAW"; the unit stays the "ANGLE" set in the
                    // constructor.
                    SetDataSize(m_presTrace);
                }
                else
                {
                    // get the size from the parent(s)
                    if (Parents.Count > 0)
                        SetDataSize(Parents[0]);
                }
            }
            catch (Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
                CancelProcessing(display, iIndentLevel);
            }
            return iError;
        }

        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                float[] Pres = m_presTrace.Data[iCurrentCycle];
                // Row 1 of the tqca data is the crank-angle axis for every cycle.
                float[] CrankAngle = m_tqca.Data[1];

                //recalc Start Angle
                if (m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                {
                    m_fStart = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
                }

                // This value is kept if no slope in the window is positive, so a flat or falling
                // trace reports the cycle start.
                float fLocRise = base.Configuration.CommonSettings.LoggingSettings.CycleBegin;
                float fCurPres = 0;
                float fMaxRise = 0;

                int iStart = GetIndexOfCA(m_fStart, CrankAngle);
                int iEnd = GetIndexOfCA(m_fEnd, CrankAngle);

                // Keeps CrankAngle[iStart - 1] valid for the first spacing; if iEnd is not above
                // iStart the loop does not run.
                iStart = iStart < 1 ? 1 : iStart;
                float fStep = CrankAngle[iStart - 1];
                float fDeltaAngle;

                ///////form start to end find maximum slope
                for (int i = iStart; i < iEnd; i++)
                {
                    float fAngle = CrankAngle[i];
                    // Neighbours 2 and 1 degrees either side are found by angle rather than by
                    // adjacent index.
                    int iIndex0 = GetIndexOfCA(fAngle - 2, CrankAngle);
                    int iIndex1 = GetIndexOfCA(fAngle - 1, CrankAngle);
                    int iIndex2 = GetIndexOfCA(fAngle + 1, CrankAngle);
                    int iIndex3 = GetIndexOfCA(fAngle + 2, CrankAngle);

                    fDeltaAngle = fAngle - fStep;
                    // Spacing is floored at 1, so sub-degree sampling does not enlarge the slope.
                    fDeltaAngle = fDeltaAngle < 1 ? 1 : fDeltaAngle;

                    float pres0 = Pres[iIndex0];
                    float pres1 = Pres[iIndex1];
                    float pres2 = Pres[iIndex2];
                    float pres3 = Pres[iIndex3];

                    // Example with spacing 1 and p0..p3 = 10, 11, 13, 14: (-20 - 11 + 13 + 28) /
                    // 10 = 1.0.
                    fCurPres = (-2 * pres0 - pres1 + pres2 + 2 * pres3) / (10 * fDeltaAngle);

                    // keep track of highest at its crank angle (loc)
                    if (fCurPres > fMaxRise)
                    {
                        // A strict comparison keeps the first angle that reaches the maximum when
                        // later samples tie.
                        fMaxRise = fCurPres;
                        fLocRise = fAngle;
                    }
                    fStep = fAngle;
                }

                // The angle is converted to radians: 90 becomes about 1.5708, and an unchanged
                // CycleBegin of -180 becomes about -3.1416.
                Data[iCurrentCycle][0] = (float)(fLocRise / 180f * Math.PI);
            }
            catch (Exception exc)
            {
                // Any exception counts one error and cancels processing.
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;
                CancelProcessing(display, iIndentLevel);
            }
            return iError;
        }

        /// <summary>
        /// Calculate cannot run again until PreCalculate has restored the parent references.
        /// </summary>
        protected override int PostCalculate(QUATETRA.Engine.CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                m_presTrace = null;
                m_tqca = null;
            }
            catch (Exception exc)
            {
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n\n", iIndentLevel + 1);
                iError++;
            }
            return iError;
        }

        #endregion
    }

}
