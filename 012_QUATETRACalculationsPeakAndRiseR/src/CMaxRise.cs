/*
 * Finds, per cycle, the steepest positive rate of change of a test object's "RAW" trace between a
 * start and an end crank angle; for the "EA" engine object it takes engine-average dependencies
 * instead. AddDependencies reads the start-angle type into a field that PreCalculate and Calculate
 * rely on, so it must run first. PreCalculate locates the "RAW" and "tqca" parents, resolves both
 * window angles from global properties, and sets the size and a per-angle unit type. Calculate
 * walks the crank-angle samples with a weighted four-point difference, and PostCalculate drops the
 * parent references.
 */
using System;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
    public class CMaxRise : CCalculation
    {
        /// <summary>
        /// Set by PreCalculate and cleared by PostCalculate; Calculate dereferences both, so it
        /// only works between those two calls.
        /// </summary>
        private CCalculation m_presTrace;
        private CCalculation m_tqca;
        /// <summary>
        /// Window bounds in crank angle; m_fStart is overwritten every cycle when the start type is
        /// Ignition.
        /// </summary>
        private float m_fStart, m_fEnd;
        /// <summary>
        /// Assigned in AddDependencies rather than PreCalculate, then read in both later phases.
        /// </summary>
        private PeakAndRiseRateStartAngleType.Types m_eStartAngleType;
        private PeakAndRiseRateEndAngleType.Types m_eEndAngleType;

        public CMaxRise()
            : base()
        {
            Name = "Max Rise";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Peak and Rise Rate";
            Settings.UnitType = "PRESSPERANGLE";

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
                // Non-"EA" objects need the start-angle type now, because it decides whether
                // ignition parents are added. Property keys are the test object's name, a space,
                // then the property type's Name.
                if (testObj.Name != "EA")
                {
                    iError += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                    iError += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);

                    CCalculationProperty prop = GlobalProperties.Find(string.Format("{0} {1}", testObj.Name, new PeakAndRiseRateStartAngleType().Name));
                    if (prop != null)
                    {
                        // store it, we'll need it later
                        m_eStartAngleType = (PeakAndRiseRateStartAngleType.Types)Enum.Parse(typeof(PeakAndRiseRateStartAngleType.Types), prop.Value);

                        // Enum.Parse throws for text that names no member; the catch below counts
                        // one error and cancels processing.
                        if (m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                        {
                            iError += AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
                        }
                    }
                    else
                    {
                        // A missing start-type property is fatal: one error is counted, processing
                        // is cancelled and the remaining setup is skipped.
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
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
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
                    // and returns at once, leaving later fields unset.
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

                    // The end-angle type is read here, unlike the start type, which
                    // AddDependencies already stored.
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
                            // The window opens at the logging cycle start; for example, CycleBegin
                            // -180 gives -180.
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

                            // float.Parse throws on non-numeric text; that is caught below as one
                            // error, and processing is cancelled.
                            m_fStart = float.Parse(prop.Value);

                            break;
                        case PeakAndRiseRateStartAngleType.Types.Ignition:
                            // CycleBegin is only a placeholder here; Calculate replaces it each
                            // cycle with the angle from GetCAIgnition.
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
                            // End of cycle is one full 720 degree cycle after the cycle begin. For
                            // example, CycleBegin -180 gives 540.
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
                            // The fallback end is 540 when CycleBegin is -180 and 360 for any
                            // other start; for example, CycleBegin 0 gives 360.
                            m_fEnd = Configuration.CommonSettings.LoggingSettings.CycleBegin == -180 ? 360 + 180 : 360;
                            break;
                    }
                    // Order matters: SetUnitType takes the unit from the test object, and
                    // ChangeUnitTypeToPerAngle then converts whatever it left. The output is sized
                    // like the "RAW" parent.
                    SetDataSize(m_presTrace);
                    SetUnitType(testObj);
                    ChangeUnitTypeToPerAngle();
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

        /// <summary>
        /// Maps a base unit to its per-angle counterpart. Any unit not listed, including one that
        /// is already per-angle, becomes the generic "PERANGLE".
        /// </summary>
        private void ChangeUnitTypeToPerAngle()
        {
            switch (Settings.UnitType)
            {
                case "PRESSURE":
                    Settings.UnitType = "PRESSPERANGLE";
                    break;
                case "VOLTAGE":
                    Settings.UnitType = "VOLTPERANGLE";
                    break;
                case "LENGTH":
                    Settings.UnitType = "LENGTHPERANGLE";
                    break;
                case "FORCE":
                    Settings.UnitType = "FORCEPERANGLE";
                    break;
                default:
                    Settings.UnitType = "PERANGLE";
                    break;
            }
        }

        protected override int Calculate(int iCurrentCycle, QUATETRA.Engine.CTestObject testObject, CCalculation.MessageDisplayer2 display, int iIndentLevel)
        {
            int iError = 0;
            try
            {
                float[] Pres = m_presTrace.Data[iCurrentCycle];
                // Row 1 of the tqca data serves as the crank-angle axis for every cycle, while the
                // pressure row follows the current cycle.
                float[] CrankAngle = m_tqca.Data[1];

                //recalc Start Angle
                if (m_eStartAngleType == PeakAndRiseRateStartAngleType.Types.Ignition)
                {
                    m_fStart = GetCAIgnition(iCurrentCycle, testObject, m_tqca, display, iIndentLevel);
                }

                float fCurPres = 0;
                float fMaxRise = 0;

                int iStart = GetIndexOfCA(m_fStart, CrankAngle);
                int iEnd = GetIndexOfCA(m_fEnd, CrankAngle);

                // Clamping to 1 keeps CrankAngle[iStart - 1] in range; that previous sample seeds
                // fStep for the first spacing. The loop stops before iEnd, and if iEnd is not
                // above iStart nothing runs and the result is 0.
                iStart = iStart < 1 ? 1 : iStart;
                float fStep = CrankAngle[iStart - 1];
                float fDeltaAngle;

                ///////form start to end find maximum slope
                for (int i = iStart; i < iEnd; i++)
                {
                    float fAngle = CrankAngle[i];
                    // Neighbours are found by angle, 2 and 1 degrees either side, not by adjacent
                    // index, so the stencil keeps its width whatever the sample spacing.
                    int iIndex0 = GetIndexOfCA(fAngle - 2, CrankAngle);
                    int iIndex1 = GetIndexOfCA(fAngle - 1, CrankAngle);
                    int iIndex2 = GetIndexOfCA(fAngle + 1, CrankAngle);
                    int iIndex3 = GetIndexOfCA(fAngle + 2, CrankAngle);

                    fDeltaAngle = fAngle - fStep;
                    // fDeltaAngle is the spacing from the previous sample, floored at 1, so a
                    // 0.5-degree spacing still divides by 10.
                    fDeltaAngle = fDeltaAngle < 1 ? 1 : fDeltaAngle;

                    float pres0 = Pres[iIndex0];
                    float pres1 = Pres[iIndex1];
                    float pres2 = Pres[iIndex2];
                    float pres3 = Pres[iIndex3];

                    // Example with spacing 1 and p0..p3 = 10, 11, 13, 14: (-20 - 11 + 13 + 28) /
                    // 10 = 1.0.
                    fCurPres = (-2 * pres0 - pres1 + pres2 + 2 * pres3) / (10 * fDeltaAngle);

                    // keep track of highest slope
                    if (fCurPres > fMaxRise)
                        fMaxRise = fCurPres;

                    fStep = fAngle;
                }

                // fMaxRise starts at 0, so only positive slopes count and a falling trace stores
                // 0. Scaling by 180/π turns 1.0 per degree into about 57.3 per radian.
                Data[iCurrentCycle][0] = (float)(fMaxRise * 180f / Math.PI);
            }
            catch (Exception exc)
            {
                // Any exception, for example from array indexing, counts one error and cancels
                // processing.
                display.Invoke("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Contoso Instruments Ltd.\n\n" + exc.ToString() + "\n", iIndentLevel);
                iError++;

                CancelProcessing(display, iIndentLevel);
            }
            return iError;
        }

        /// <summary>
        /// After this, Calculate cannot run until PreCalculate has found the parents again.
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
