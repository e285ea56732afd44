/*
 * Registers numbered calculation properties on a CCalculation's GlobalProperties and measures, one
 * cycle at a time, where a thresholded signal event starts and ends and how long it lasts inside a
 * crank-angle window. The Add… methods first append group-level properties and then one copy of
 * each per-signal property for every channel, so list order follows call order. Each CalculateSAC,
 * CalculateSAT, CalculateSEC and CalculateSSC overload pairs raw.Data[iCurrentCycle] with the
 * angle axis tqca.Data[0] by sample index. It then either runs a two-threshold scan inline or uses
 * the shared four-threshold finder FindBipolarEvent. Angles come back in radians, with −360° in
 * radians marking a missing edge, and a private helper lays out string columns as a fixed-width
 * text table.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so nothing carries over between calls:
    /// each Add… call only appends to the calc it is given, and each calculator reads only its
    /// arguments.
    /// </summary>
    public class CStartAndDuration
    {
        #region Properties

        /// <summary>
        /// Appends 193 properties: one CSignalActiveProperty, then for each group in turn (16
        /// IgnitionCoil, 8 ExhaustManifold, 8 IntakeManifold, 32 Generic) first all its threshold
        /// properties, then all its range properties, then all its level properties. Each helper
        /// catches its own exceptions and returns normally, so a failure inside one group shows a
        /// dialog and the following groups are still added.
        /// </summary>
        public static void AddSignalActiveProperties(CCalculation calc)
        {
            try
            {
                // This is the only Add… entry point with a null check. In the others a null calc
                // throws at its first GlobalProperties access, inside their try, and ends in the
                // error dialog instead.
                if (calc == null)
                    return;
                calc.GlobalProperties.Add(new CSignalActiveProperty());
                CStartAndDuration.AddSignalActiveThresholdProperty(16, "IgnitionCoil", calc);
                CStartAndDuration.AddSignalActiveRangeProperty(16, "IgnitionCoil", calc);
                CStartAndDuration.AddSignalActiveLevelProperty(16, "IgnitionCoil", calc);
                CStartAndDuration.AddSignalActiveThresholdProperty(8, "ExhaustManifold", calc);
                CStartAndDuration.AddSignalActiveRangeProperty(8, "ExhaustManifold", calc);
                CStartAndDuration.AddSignalActiveLevelProperty(8, "ExhaustManifold", calc);
                CStartAndDuration.AddSignalActiveThresholdProperty(8, "IntakeManifold", calc);
                CStartAndDuration.AddSignalActiveRangeProperty(8, "IntakeManifold", calc);
                CStartAndDuration.AddSignalActiveLevelProperty(8, "IntakeManifold", calc);
                CStartAndDuration.AddSignalActiveThresholdProperty(32, "Generic", calc);
                CStartAndDuration.AddSignalActiveRangeProperty(32, "Generic", calc);
                CStartAndDuration.AddSignalActiveLevelProperty(32, "Generic", calc);
            }
            catch (Exception e)
            {
                // The exception is shown with its full text in a modal error dialog and is not
                // rethrown, so the caller goes on with whatever properties were already appended.
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Adds iNumberOfSignals threshold properties for one group, numbered from 1; a count of
        /// zero or less adds nothing and leaves the list unchanged.
        /// </summary>
        private static void AddSignalActiveThresholdProperty(int iNumberOfSignals, string strSignalName, CCalculation calc)
        {
            try
            {
                for (int index = 0; index < iNumberOfSignals; index++)
                {
                    CCalculationProperty tempCalcProperty = new CSignalActiveThresholdProperty();
                    // The channel number follows the group name with no space, and the property's
                    // own default name follows after one space. For group "ExhaustManifold" and
                    // index 2 the name becomes "ExhaustManifold3 " plus that default. The default
                    // is read from the fresh instance before it is overwritten.
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", strSignalName, index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same numbering and naming as the threshold helper, applied to CSignalActiveRangeProperty
        /// instances.
        /// </summary>
        private static void AddSignalActiveRangeProperty(int iNumberOfSignals, string strSignalName, CCalculation calc)
        {
            try
            {
                for (int index = 0; index < iNumberOfSignals; index++)
                {
                    CCalculationProperty tempCalcProperty = new CSignalActiveRangeProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", strSignalName, index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same numbering and naming again, applied to CSignalActiveLevelProperty instances.
        /// </summary>
        private static void AddSignalActiveLevelProperty(int iNumberOfSignals, string strSignalName, CCalculation calc)
        {
            try
            {
                for (int index = 0; index < iNumberOfSignals; index++)
                {
                    CCalculationProperty tempCalcProperty = new CSignalActiveLevelProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", strSignalName, index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Appends 65 properties: one CSignalStartProperty, then start-threshold properties for 16
        /// IgnitionCoil, 8 ExhaustManifold, 8 IntakeManifold and 32 Generic channels, group by
        /// group. There is no null check here, so a null calc throws at the first Add and is
        /// reported by the catch below.
        /// </summary>
        public static void AddSignalStartProperties(CCalculation calc)
        {
            try
            {
                calc.GlobalProperties.Add(new CSignalStartProperty());
                CStartAndDuration.AddSignalStartThresholdProperty(16, "IgnitionCoil", calc);
                CStartAndDuration.AddSignalStartThresholdProperty(8, "ExhaustManifold", calc);
                CStartAndDuration.AddSignalStartThresholdProperty(8, "IntakeManifold", calc);
                CStartAndDuration.AddSignalStartThresholdProperty(32, "Generic", calc);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Numbered start-threshold properties for one group, named as in the signal-active
        /// helpers; index 0 of "Generic" yields "Generic1 " plus the property's default name.
        /// </summary>
        private static void AddSignalStartThresholdProperty(int iNumObjects, string strName, CCalculation calc)
        {
            try
            {
                for (int index = 0; index < iNumObjects; index++)
                {
                    CCalculationProperty prop = new CSignalStartThresholdProperty();
                    prop.Name = string.Format("{0}{1} {2}", strName, index + 1, prop.Name);
                    calc.GlobalProperties.Add(prop);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Appends three group-level properties and then eight per channel for 32 Generic channels,
        /// 3 + 32 × 8 = 259 in all. A channel's eight sit together in a fixed order from active
        /// detection to polarity, so all of Generic1's come before any of Generic2's.
        /// </summary>
        public static void AddGenericEventsProperties(CCalculation calc)
        {
            try
            {
                calc.GlobalProperties.Add(new CGenericEventSettingsProperty());
                calc.GlobalProperties.Add(new CGenericThresholdUnitTypeProperty());
                calc.GlobalProperties.Add(new CGenericThresholdUnitsProperty());
                // 32 matches the Generic group size used by AddSignalActiveProperties and
                // AddSignalStartProperties.
                for (int index = 0; index < 32; index++)
                {
                    CCalculationProperty tempCalcProperty = new CActiveDetectionProperty();
                    // Each new instance's default Name is read before the prefix is added, so
                    // reusing one variable for all eight types never carries a name from one
                    // property into the next.
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveLevelProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveStartProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CHighToLowThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveDetectionProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CLowToHighThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CPolarityProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Generic", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The same eight-property set per channel as the Generic events, here for 16 channels
        /// prefixed "Injector", after three injection-level properties: 3 + 16 × 8 = 131
        /// properties.
        /// </summary>
        public static void AddInjectionEventsProperties(CCalculation calc)
        {
            try
            {
                calc.GlobalProperties.Add(new CInjectionEventSettingsProperty());
                calc.GlobalProperties.Add(new CInjectionThresholdUnitTypeProperty());
                calc.GlobalProperties.Add(new CInjectionThresholdUnitsProperty());
                for (int index = 0; index < 16; index++)
                {
                    CCalculationProperty tempCalcProperty = new CActiveDetectionProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveLevelProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveStartProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CHighToLowThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveDetectionProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CLowToHighThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CPolarityProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Thirteen group-level properties come first: range settings, threshold unit type and
        /// units, and a start and end angle property for each of Pilot1, Pilot2, Main, Post1 and
        /// Post2. Then follow the same eight properties per channel as AddInjectionEventsProperties
        /// for 16 injectors, 13 + 128 = 141 in all.
        /// </summary>
        public static void AddInjectionRangeProperties(CCalculation calc)
        {
            try
            {
                calc.GlobalProperties.Add(new CInjectionRangeSettingsProperty());
                calc.GlobalProperties.Add(new CInjectionThresholdUnitTypeProperty());
                calc.GlobalProperties.Add(new CInjectionThresholdUnitsProperty());
                calc.GlobalProperties.Add(new CInjectionPilot1StartAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPilot1EndAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPilot2StartAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPilot2EndAngleProperty());
                calc.GlobalProperties.Add(new CInjectionMainStartAngleProperty());
                calc.GlobalProperties.Add(new CInjectionMainEndAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPost1StartAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPost1EndAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPost2StartAngleProperty());
                calc.GlobalProperties.Add(new CInjectionPost2EndAngleProperty());
                for (int index = 0; index < 16; index++)
                {
                    CCalculationProperty tempCalcProperty = new CActiveDetectionProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveLevelProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CActiveStartProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CHighToLowThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveDetectionProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CInactiveThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CLowToHighThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CPolarityProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "Injector", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Eleven group-level properties: settings plus start and end angles for Pilot1, Pilot2,
        /// Main, Post1 and Post2. Then only three per coil for 16 IgnitionCoil channels, giving 11
        /// + 16 × 3 = 59. No detection, start, inactive, polarity or threshold-unit properties are
        /// added here.
        /// </summary>
        public static void AddIgnitionRangeProperties(CCalculation calc)
        {
            try
            {
                calc.GlobalProperties.Add(new CIgnitionRangeSettingsProperty());
                calc.GlobalProperties.Add(new CIgnitionPilot1StartAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPilot1EndAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPilot2StartAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPilot2EndAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionMainStartAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionMainEndAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPost1StartAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPost1EndAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPost2StartAngleProperty());
                calc.GlobalProperties.Add(new CIgnitionPost2EndAngleProperty());
                // Per coil the order is active level, high-to-low threshold, low-to-high
                // threshold, so IgnitionCoil1's three come before IgnitionCoil2's.
                for (int index = 0; index < 16; index++)
                {
                    CCalculationProperty tempCalcProperty = new CActiveLevelProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "IgnitionCoil", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CHighToLowThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "IgnitionCoil", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                    tempCalcProperty = new CLowToHighThresholdProperty();
                    tempCalcProperty.Name = string.Format("{0}{1} {2}", "IgnitionCoil", index + 1, tempCalcProperty.Name);
                    calc.GlobalProperties.Add(tempCalcProperty);
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region General
        /// <summary>
        /// Builds a bordered fixed-width table: a title row centred over the full width, a row of
        /// centred header cells, then one right-aligned row per astrValues entry. Every line is
        /// indented by 12 spaces and ends in "\n". The caller's header and value arrays are changed
        /// in place, each entry gaining one space on each side. On an exception the dialog is shown
        /// and the text built so far is returned.
        /// </summary>
        private static string GenerateTable(string strTitle, string[] astrColumnHeaders, string[][] astrValues)
        {
            StringBuilder stbTable = new StringBuilder();
            try
            {
                // find max column widths
                int[] aiColumnWidths = new int[astrColumnHeaders.Length];
                // Cells are padded before they are measured, so every column keeps at least one
                // space inside its borders; header "A" becomes " A ", width 3, and widths start at
                // 0 so the first entry sets them.
                for (int index = 0; index < astrColumnHeaders.Length; index++)
                {
                    astrColumnHeaders[index] = string.Format(" {0} ", astrColumnHeaders[index]);
                    if (astrColumnHeaders[index].Length > aiColumnWidths[index])
                        aiColumnWidths[index] = astrColumnHeaders[index].Length;
                }
                // Value cells are indexed against the header widths. A row with more cells than
                // there are headers runs past aiColumnWidths and ends in the catch, while a
                // shorter row just closes its line early.
                for (int index1 = 0; index1 < astrValues.Length; index1++)
                {
                    for (int index2 = 0; index2 < astrValues[index1].Length; index2++)
                    {
                        astrValues[index1][index2] = string.Format(" {0} ", astrValues[index1][index2]);
                        if (astrValues[index1][index2].Length > aiColumnWidths[index2])
                            aiColumnWidths[index2] = astrValues[index1][index2].Length;
                    }
                }

                // title
                strTitle = string.Format(" {0} ", strTitle);
                int iTotalChars = strTitle.Length;

                // Table width is the larger of the padded title length and the column widths plus
                // one '|' per border. With headers "A", "BB" and one row "1", "22", the widths are
                // 3 and 4, so the total is 3 + 4 + 3 = 10.
                int iTotalChars2 = 0;
                for (int index = 0; index < aiColumnWidths.Length; index++)
                    iTotalChars2 += aiColumnWidths[index];
                iTotalChars2 += (aiColumnWidths.Length + 1);

                if (iTotalChars2 > iTotalChars)
                    iTotalChars = iTotalChars2;

                // The two outer '|' take 2 characters of the width, so the title is left-padded to
                // half the width minus 2 plus half its length, then right-padded to width − 2.
                // With width 10 and " T ": PadLeft(5 − 2 + 1 = 4) gives "  T ", PadRight(8) gives
                // "  T     ", and with its borders the row is exactly 10 wide.
                strTitle = strTitle.PadLeft(((iTotalChars / 2) - (2) + (strTitle.Length / 2)), ' ');
                strTitle = strTitle.PadRight(iTotalChars - 2, ' ');
                // Rule lines are exactly the table width in dashes, with the same 12-space indent
                // as the bordered rows.
                stbTable.Append("            " + "".PadLeft(iTotalChars, '-') + "\n");
                stbTable.Append("            " + string.Format("|{0}|\n", strTitle));
                stbTable.Append("            " + "".PadLeft(iTotalChars, '-') + "\n");

                // header
                string strLine = "            ";
                for (int index = 0; index < aiColumnWidths.Length; index++)
                {
                    string strHeaderCell = astrColumnHeaders[index];
                    int iCellWidth = aiColumnWidths[index];
                    // Header cells are centred: PadLeft to half the column width plus half the
                    // text length, then PadRight to the full width. A " A " header in a column 7
                    // wide becomes "  A    "; a header already at full width is left as it is.
                    strHeaderCell = strHeaderCell.PadLeft((iCellWidth / 2) + (strHeaderCell.Length / 2), ' ');
                    strHeaderCell = strHeaderCell.PadRight(iCellWidth, ' ');
                    if(!strHeaderCell.StartsWith(" "))
                        strHeaderCell = " " + strHeaderCell;
                    strLine += "|" + strHeaderCell;
                    // The closing border and newline are added after the last column only.
                    if (index >= aiColumnWidths.Length - 1)
                        strLine += "|\n";
                }
                stbTable.Append(strLine);
                stbTable.Append("            " + "".PadLeft(iTotalChars, '-'));
                stbTable.Append("\n");

                // values
                for (int index1 = 0; index1 < astrValues.Length; index1++)
                {
                    strLine = "            ";
                    for (int index2 = 0; index2 < astrValues[index1].Length; index2++)
                    {
                        int iCellWidth = aiColumnWidths[index2];
                        string strValueCell = astrValues[index1][index2];
                        // Values are right-aligned: each cell is left-padded to its column width
                        // behind a single '|', so " 1 " in a column 4 wide prints as "|  1 ".
                        strValueCell = "|" + strValueCell.PadLeft(iCellWidth, ' ');
                        strLine += strValueCell;
                        if (index2 >= astrValues[index1].Length - 1)
                            strLine += "|\n";
                    }
                    stbTable.Append(strLine);
                }
                stbTable.Append("            " + "".PadLeft(iTotalChars, '-'));
                stbTable.Append("\n");
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after success and after a caught exception alike; in the second case the
            // table stops at the line where the failure happened.
            return stbTable.ToString();
        }
        #endregion

        #region Calculators

        public static float CalculateSAC_Old(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, float fHighToLowThreshold, float fLowToHighThreshold)
        {
            float[] aRaw = null;
            float[] aTQCA = null;
            bool bStart = false;
            float fStart = 0;
            float fD = 0;
            if (aRaw[0] > fLowToHighThreshold)
            {
                bStart = true;                
                fStart = aTQCA[0];
            }
            float fTQCA;            
            for (int iIndex = 1; iIndex < aRaw.Length && iIndex < aTQCA.Length; iIndex++)                            
            {
                fTQCA = aTQCA[iIndex];
                if (aRaw[iIndex] > fLowToHighThreshold)
                {
                    if (!bStart)
                    {
                        bStart = true;
                        fStart = fTQCA;
                    }
                }
                else if (aRaw[iIndex] <= fLowToHighThreshold)
                {
                    if (bStart)
                    {
                        bStart = false;
                        fD += fTQCA - fStart;
                    }
                }
            }
            if (bStart)
                fD += aTQCA[aTQCA.Length - 1] - fD;

            float fSAC = 0;
            if (bActiveHigh)
                fSAC = fD;
            else
                fSAC = aTQCA[aTQCA.Length - 1] - aTQCA[0] - fD;

            return fSAC;
        }
        /// <summary>
        /// Turns the two thresholds, given in percent of the cycle's range, into signal levels:
        /// min + (max − min) × percent / 100. For example, 5 % of a cycle from 20 to 100 is 24.
        /// </summary>
        private static void PercentageToLevels(float[] aRaw, ref float fHighToLowThreshold, ref float fLowToHighThreshold)
        {
            // The range comes from the whole cycle, not only the window, so the same percentages
            // give the same levels for any window. A flat cycle makes both levels equal to its
            // constant value, and an empty cycle throws here.
            float fMin = aRaw[0];
            float fMax = aRaw[0];
            for (int i = 1; i < aRaw.Length; i++)
            {
                if (aRaw[i] < fMin)
                    fMin = aRaw[i];
                if (aRaw[i] > fMax)
                    fMax = aRaw[i];
            }
            // Both results overwrite the ref arguments. Callers pass their own by-value
            // parameters, so only the method's local copies change and the outside caller keeps
            // its percentages.
            fHighToLowThreshold = fMin + (fMax - fMin) * fHighToLowThreshold / 100;
            fLowToHighThreshold = fMin + (fMax - fMin) * fLowToHighThreshold / 100;
        }
        /// <summary>
        /// Finds the first bipolar event in the window [fCAStart, fCAEnd], scanned as in the
        /// unipolar detectors, and gives the sample indices of its start and end, or −1 for one not
        /// found in the window. As in CESC and CEDC, the start is the last sample at or below the
        /// active start level (the window's first sample if there is none) before the signal rises
        /// above the active detection level. The end is the first sample back above the inactive
        /// level once the signal has fallen to the inactive detection level. Active low turns the
        /// signal and the levels upside down. With bUsePercentage the active levels are percent of
        /// the rise from the baseline, the mean of the cycle's first 10°, to its max, and the
        /// inactive levels percent of the fall from the baseline to its min.
        /// </summary>
        private static void FindBipolarEvent(float[] aRaw, float[] aTQCA, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fActiveStartThreshold, float fActiveDetectionThreshold, float fInactiveDetectionThreshold, float fInactiveThreshold, out int iStart, out int iEnd)
        {
            // Multiplying by −1 for active low turns a falling event into a rising one, so the
            // single scan below, written for active high, handles both polarities.
            float fSign = bActiveHigh ? 1 : -1;
            if (bUsePercentage)
            {
                float fBaseline = 0;
                int iPoints = 0;
                // The baseline is the mean of the sign-adjusted samples whose angle lies within
                // 10° of the cycle's first angle, taken from the whole cycle and not from the
                // window. The loop is bounded by aRaw.Length while it reads aTQCA, so aTQCA must
                // be at least as long as aRaw.
                while (iPoints < aRaw.Length && aTQCA[iPoints] <= aTQCA[0] + 10)
                    fBaseline += fSign * aRaw[iPoints++];
                if (iPoints != 0)
                    fBaseline /= iPoints;
                float fMin = fSign * aRaw[0];
                float fMax = fSign * aRaw[0];
                for (int i = 1; i < aRaw.Length; i++)
                {
                    fMin = Math.Min(fMin, fSign * aRaw[i]);
                    fMax = Math.Max(fMax, fSign * aRaw[i]);
                }
                // Active levels lie above the baseline toward the max, and inactive ones lie below
                // it toward the min. For example, baseline 2, max 10 and min −6 with 10 %, 50 %,
                // 50 %, 10 % give active start 2.8, active detection 6, inactive detection −2 and
                // inactive 1.2.
                fActiveStartThreshold = fBaseline + (fMax - fBaseline) * fActiveStartThreshold / 100;
                fActiveDetectionThreshold = fBaseline + (fMax - fBaseline) * fActiveDetectionThreshold / 100;
                fInactiveDetectionThreshold = fBaseline - (fBaseline - fMin) * fInactiveDetectionThreshold / 100;
                fInactiveThreshold = fBaseline - (fBaseline - fMin) * fInactiveThreshold / 100;
            }
            else
            {
                // Absolute levels are in signal units and are flipped along with the signal. For
                // active low, raw −5 against an active detection level of −3 becomes 5 > 3 and
                // counts as active.
                fActiveStartThreshold *= fSign;
                fActiveDetectionThreshold *= fSign;
                fInactiveDetectionThreshold *= fSign;
                fInactiveThreshold *= fSign;
            }

            iStart = -1;
            iEnd = -1;
            // Skips to the first sample at or after fCAStart. If there is none, the scan below
            // never runs and both indices stay −1.
            int iCA = 0;
            while (iCA < aTQCA.Length && aTQCA[iCA] < fCAStart)
                iCA++;

            // iQuiet is the last sample at or below the active start level. It starts at the
            // window's first sample, so a signal already above detection level there gets its
            // start at that first sample.
            int iQuiet = iCA;
            bool bFellToInactive = false;
            // The window end is inclusive. Passing fCAEnd or the data end leaves iEnd at −1, and
            // iStart at −1 as well if no start was seen.
            for (; iCA < aTQCA.Length && aTQCA[iCA] <= fCAEnd; iCA++)
            {
                float fValue = fSign * aRaw[iCA];
                // Samples between the start and detection levels neither move iQuiet nor start an
                // event, so the start dates back to where the signal last sat at rest. With
                // flipped values 0, 1, 4, 8 and levels 2.8 and 6, iQuiet reaches 1, and the sample
                // with value 8 sets iStart to 1.
                if (iStart < 0)
                {
                    if (fValue <= fActiveStartThreshold)
                        iQuiet = iCA;
                    else if (fValue > fActiveDetectionThreshold)
                        iStart = iQuiet;
                }
                else if (!bFellToInactive)
                    bFellToInactive = fValue <= fInactiveDetectionThreshold;
                // The fall flag is only set once a start exists and never clears, so iEnd ≥ 0
                // implies iStart ≥ 0. Continuing the example, −3 sets it (≤ −2), −1 is not above
                // 1.2, and 2 is, so that sample becomes iEnd. The test also runs on the sample
                // that set the flag.
                if (bFellToInactive && fValue > fInactiveThreshold)
                {
                    iEnd = iCA;
                    break;
                }
            }
        }
        /// <summary>
        /// Active duration of one cycle, in crank angle, within the window [fCAStart, fCAEnd], both
        /// ends inclusive. The result is returned in radians. raw holds one array per cycle.
        /// tqca.Data[0] is one angle axis shared by all cycles, and samples are matched by index.
        /// The scan assumes the angles rise along the array. With bUsePercentage the thresholds are
        /// percent of the cycle's range, as in PercentageToLevels.
        /// </summary>
        public static float CalculateSAC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fHighToLowThreshold, float fLowToHighThreshold)
        {
            float[] aRaw = raw.Data[iCurrentCycle];
            float[] aTQCA = tqca.Data[0];
            if (bUsePercentage)
                CStartAndDuration.PercentageToLevels(aRaw, ref fHighToLowThreshold, ref fLowToHighThreshold);

            // Finds the first sample at or after fCAStart. If every angle lies before it, iCA
            // reaches the array length, the scan is skipped and the result is 0.
            int iCA = 0;
            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] >= fCAStart)
                    break;
                iCA++;
            }

            float fStartCA = 0;
            float fEndCA = 0;
            float fSAC = 0;

            // bFirstFoundCA is true while inside a run of active samples. fStartCA and fEndCA hold
            // the angles of that run's first and latest sample.
            bool bFirstFoundCA = false;

            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] > fCAEnd)
                    break;
                // Active high counts samples at or above fLowToHighThreshold, and active low
                // counts samples at or below fHighToLowThreshold. Each polarity uses only its one
                // threshold.
                if (bActiveHigh)
                {
                    if (aRaw[iCA] >= fLowToHighThreshold)
                    {
                        if (!bFirstFoundCA)
                        {
                            fStartCA = aTQCA[iCA];
                            bFirstFoundCA = true;
                        }
                        // A run is measured from its first to its last active sample, not to the
                        // first inactive one, so a run of a single sample adds 0.
                        fEndCA = aTQCA[iCA];
                    }
                    else
                    {
                        if (bFirstFoundCA)
                        {
                            bFirstFoundCA = false;
                            // With angles 0 to 5, raw 0, 5, 5, 5, 0, 5 and level 3, the run over
                            // samples 1 to 3 closes at angle 4 and adds 2°. The sample at 5 opens
                            // a run that adds 0, so the result is 2° ≈ 0.0349 rad.
                            fSAC += (fEndCA - fStartCA);
                            // Resetting both angles to 0 stops the addition after the loop from
                            // counting an already closed run a second time.
                            fStartCA = 0;
                            fEndCA = 0;
                        }
                    }
                }
                else
                {
                    if (aRaw[iCA] <= fHighToLowThreshold)
                    {
                        if (!bFirstFoundCA)
                        {
                            fStartCA = aTQCA[iCA];
                            bFirstFoundCA = true;
                        }
                        fEndCA = aTQCA[iCA];
                    }
                    else
                    {
                        if (bFirstFoundCA)
                        {
                            bFirstFoundCA = false;
                            fSAC += (fEndCA - fStartCA);
                            fStartCA = 0;
                            fEndCA = 0;
                        }
                    }
                }
                iCA++;
            }
            // Adds a run still active at the window end, measured to its last sample. When no run
            // is open both values are 0 and nothing is added.
            fSAC += (fEndCA - fStartCA);
            // Degrees to radians, so 90° comes back as about 1.5708.
            return (float)(fSAC * Math.PI / 180);
        }
        /// <summary>
        /// Duration in crank angle, in radians, of the first bipolar event in the window, from its
        /// start to its end as FindBipolarEvent finds them, as CEDC measures an event. An event
        /// without an end in the window, or no event, gives 0.
        /// </summary>
        public static float CalculateSAC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fActiveStartThreshold, float fActiveDetectionThreshold, float fInactiveDetectionThreshold, float fInactiveThreshold)
        {
            float[] aTQCA = tqca.Data[0];
            int iStart, iEnd;
            CStartAndDuration.FindBipolarEvent(raw.Data[iCurrentCycle], aTQCA, fCAStart, fCAEnd, bActiveHigh, bUsePercentage, fActiveStartThreshold, fActiveDetectionThreshold, fInactiveDetectionThreshold, fInactiveThreshold, out iStart, out iEnd);
            // An end can only be found after a start, so aTQCA[iStart] is a valid index here. A
            // start without an end gives 0 rather than a partial duration.
            if (iEnd < 0)
                return 0;
            return (float)((aTQCA[iEnd] - aTQCA[iStart]) * Math.PI / 180);
        }

        /// <summary>
        /// Same run detection as the angle-based CalculateSAC, but each run is measured on the
        /// cycle's time axis trtime.Data[iCurrentCycle], matched by sample index. The window is still
        /// chosen by crank angle, and the result is returned in the units of trtime with no conversion.
        /// </summary>
        public static float CalculateSAT(int iCurrentCycle, CCalculation raw, CCalculation tqca, CCalculation trtime, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fHighToLowThreshold, float fLowToHighThreshold)
        {
            float[] aRaw = raw.Data[iCurrentCycle];
            float[] aTQCA = tqca.Data[0];
            // The time axis is per cycle while the angle axis is shared. The window is chosen by
            // angle, and each run is timed with the values at the same sample indices.
            float[] aTRTIME = trtime.Data[iCurrentCycle];
            if (bUsePercentage)
                CStartAndDuration.PercentageToLevels(aRaw, ref fHighToLowThreshold, ref fLowToHighThreshold);

            int iCA = 0;
            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] >= fCAStart)
                    break;
                iCA++;
            }

            float fStartTime = 0;
            float fEndTime = 0;
            float fSAT = 0;

            bool bFirstFoundCA = false;

            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] > fCAEnd)
                    break;
                if (bActiveHigh)
                {
                    if (aRaw[iCA] >= fLowToHighThreshold)
                    {
                        if (!bFirstFoundCA)
                        {
                            fStartTime = aTRTIME[iCA];
                            bFirstFoundCA = true;
                        }
                        // As in CalculateSAC, a run spans the times of its first and last active
                        // sample, so a run of one sample adds nothing.
                        fEndTime = aTRTIME[iCA];
                    }
                    else
                    {
                        if (bFirstFoundCA)
                        {
                            bFirstFoundCA = false;
                            fSAT += (fEndTime - fStartTime);
                            // The reset keeps the addition after the loop from counting this
                            // closed run twice.
                            fStartTime = 0;
                            fEndTime = 0;
                        }
                    }
                }
                else
                {
                    if (aRaw[iCA] <= fHighToLowThreshold)
                    {
                        if (!bFirstFoundCA)
                        {
                            fStartTime = aTRTIME[iCA];
                            bFirstFoundCA = true;
                        }
                        fEndTime = aTRTIME[iCA];
                    }
                    else
                    {
                        if (bFirstFoundCA)
                        {
                            bFirstFoundCA = false;
                            fSAT += (fEndTime - fStartTime);
                            fStartTime = 0;
                            fEndTime = 0;
                        }
                    }
                }
                iCA++;
            }
            // Adds a run still open at the window end; after a closed run both times are 0 and the
            // sum is unchanged.
            fSAT += (fEndTime - fStartTime);
            return fSAT;
        }
        /// <summary>
        /// Same event as the bipolar CalculateSAC, measured on the cycle's time axis
        /// trtime.Data[iCurrentCycle] as CEDT does, in the units of trtime. An event without an end
        /// in the window, or no event, gives 0.
        /// </summary>
        public static float CalculateSAT(int iCurrentCycle, CCalculation raw, CCalculation tqca, CCalculation trtime, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fActiveStartThreshold, float fActiveDetectionThreshold, float fInactiveDetectionThreshold, float fInactiveThreshold)
        {
            float[] aTRTIME = trtime.Data[iCurrentCycle];
            int iStart, iEnd;
            CStartAndDuration.FindBipolarEvent(raw.Data[iCurrentCycle], tqca.Data[0], fCAStart, fCAEnd, bActiveHigh, bUsePercentage, fActiveStartThreshold, fActiveDetectionThreshold, fInactiveDetectionThreshold, fInactiveThreshold, out iStart, out iEnd);
            // As in the bipolar CalculateSAC, an unfinished or missing event gives 0, and a found
            // end guarantees a found start.
            if (iEnd < 0)
                return 0;
            return aTRTIME[iEnd] - aTRTIME[iStart];
        }

        /// <summary>
        /// Crank angle, in radians, of the first sample where the signal leaves its active state
        /// inside the window. If no such edge is found, the result is −360° converted to radians,
        /// about −6.2832. Callers can tell a missing event by that value. With bUsePercentage the
        /// thresholds are percent of the cycle's range, as in PercentageToLevels.
        /// </summary>
        public static float CalculateSEC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fHighToLowThreshold, float fLowToHighThreshold)
        {
            // Also stays −360 when no sample lies at or after fCAStart, because the scan then
            // never runs.
            float fSEC = -360;

            float[] aRaw = raw.Data[iCurrentCycle];
            float[] aTQCA = tqca.Data[0];
            if (bUsePercentage)
                CStartAndDuration.PercentageToLevels(aRaw, ref fHighToLowThreshold, ref fLowToHighThreshold);

            int iCA = 0;
            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] >= fCAStart)
                    break;
                iCA++;
            }

            bool bFoundEvent = false;

            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] > fCAEnd)
                    break;
                // Any sample above fLowToHighThreshold marks the event, and the first later sample
                // at or back below that same level is the end. A signal already active at fCAStart
                // counts. With angles 10 to 13, raw 0, 5, 5, 1 and level 3, sample 11 marks the
                // event and 13° ≈ 0.2269 rad is returned.
                if (bActiveHigh)
                {
                    if (aRaw[iCA] > fLowToHighThreshold)
                        bFoundEvent = true;
                    // On the sample that sets bFoundEvent this test is false, so the end is at
                    // least one sample after the first active one.
                    if (bFoundEvent && aRaw[iCA] <= fLowToHighThreshold)
                    {
                        fSEC = aTQCA[iCA];
                        break;
                    }
                }
                else
                {
                    // Active low mirrors this with fHighToLowThreshold: a sample below it marks
                    // the event, and the first later sample at or above it is the end.
                    if (aRaw[iCA] < fHighToLowThreshold)
                        bFoundEvent = true;
                    if (bFoundEvent && aRaw[iCA] >= fHighToLowThreshold)
                    {
                        fSEC = aTQCA[iCA];
                        break;
                    }
                }
                iCA++;
            }
            return (float)(fSEC * Math.PI / 180);
        }
        /// <summary>
        /// Crank angle, in radians, of the end of the first bipolar event in the window, as
        /// FindBipolarEvent finds it (the sample where CEEC ends an event). As in the unipolar
        /// overload, a missing end gives −360° in radians.
        /// </summary>
        public static float CalculateSEC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fActiveStartThreshold, float fActiveDetectionThreshold, float fInactiveDetectionThreshold, float fInactiveThreshold)
        {
            float[] aTQCA = tqca.Data[0];
            int iStart, iEnd;
            CStartAndDuration.FindBipolarEvent(raw.Data[iCurrentCycle], aTQCA, fCAStart, fCAEnd, bActiveHigh, bUsePercentage, fActiveStartThreshold, fActiveDetectionThreshold, fInactiveDetectionThreshold, fInactiveThreshold, out iStart, out iEnd);
            // Only the end index is used, so a start found without an end still gives the
            // sentinel.
            return (float)((iEnd < 0 ? -360 : aTQCA[iEnd]) * Math.PI / 180);
        }

        /// <summary>
        /// Crank angle, in radians, of the first sample where the signal enters its active state
        /// inside the window. It returns −360° in radians (about −6.2832) when no such edge is
        /// found. An edge counts only after the signal has been seen inactive in the window, so a
        /// signal already active at fCAStart is reported at its next rise. With bUsePercentage the
        /// thresholds are percent of the cycle's range, as in PercentageToLevels.
        /// </summary>
        public static float CalculateSSC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fHighToLowThreshold, float fLowToHighThreshold)
        {
            // Kept as −360 when no entering edge is found, including when the window begins after
            // the last angle.
            float fSSC = -360;

            float[] aRaw = raw.Data[iCurrentCycle];
            float[] aTQCA = tqca.Data[0];
            if (bUsePercentage)
                CStartAndDuration.PercentageToLevels(aRaw, ref fHighToLowThreshold, ref fLowToHighThreshold);

            int iCA = 0;
            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] >= fCAStart)
                    break;
                iCA++;
            }

            bool bFoundEvent = false;

            while (iCA < aTQCA.Length)
            {
                if (aTQCA[iCA] > fCAEnd)
                    break;
                // The signal must first be seen below fHighToLowThreshold, and then the first
                // sample at or above that same level is the start. With angles 10 to 13, raw 5, 1,
                // 5, 5 and level 3, the first sample is passed over and 11 marks the signal
                // inactive. The result is 12° ≈ 0.2094 rad.
                if (bActiveHigh)
                {
                    if (aRaw[iCA] < fHighToLowThreshold)
                        bFoundEvent = true;
                    if (bFoundEvent && aRaw[iCA] >= fHighToLowThreshold)
                    {
                        fSSC = aTQCA[iCA];
                        break;
                    }
                }
                else
                {
                    // Active low mirrors this with fLowToHighThreshold: first above it, then the
                    // first sample at or below it. For each polarity the start edge is judged
                    // against the other threshold from the one CalculateSEC uses.
                    if (aRaw[iCA] > fLowToHighThreshold)
                        bFoundEvent = true;
                    if (bFoundEvent && aRaw[iCA] <= fLowToHighThreshold)
                    {
                        fSSC = aTQCA[iCA];
                        break;
                    }
                }
                iCA++;
            }
            return (float)(fSSC * Math.PI / 180);
        }
        /// <summary>
        /// Crank angle, in radians, of the start of the first bipolar event in the window, as
        /// FindBipolarEvent finds it (the sample where CESC starts an event). As in the unipolar
        /// overload, a missing start gives −360° in radians.
        /// </summary>
        public static float CalculateSSC(int iCurrentCycle, CCalculation raw, CCalculation tqca, float fCAStart, float fCAEnd, bool bActiveHigh, bool bUsePercentage, float fActiveStartThreshold, float fActiveDetectionThreshold, float fInactiveDetectionThreshold, float fInactiveThreshold)
        {
            float[] aTQCA = tqca.Data[0];
            int iStart, iEnd;
            CStartAndDuration.FindBipolarEvent(raw.Data[iCurrentCycle], aTQCA, fCAStart, fCAEnd, bActiveHigh, bUsePercentage, fActiveStartThreshold, fActiveDetectionThreshold, fInactiveDetectionThreshold, fInactiveThreshold, out iStart, out iEnd);
            // Only the start index is used, so for the same data this can return an angle while
            // the bipolar CalculateSEC returns the sentinel.
            return (float)((iStart < 0 ? -360 : aTQCA[iStart]) * Math.PI / 180);
        }
        #endregion
    }

    public enum MainDetectionMethods
    {
        Amplitude,
        Area,
        Duration
    }
    /// <summary>
    /// Property named "Event Number", created with Display set to false and a default Value of the
    /// string "1". A failure in the constructor is shown in the error dialog, and the object keeps
    /// whatever was set before it.
    /// </summary>
    public class CStartAndDurationEventNumberProperty:CCalculationProperty
    {
        public CStartAndDurationEventNumberProperty()
        {
            try
            {
                this.Name = "Event Number";
                this.Display = false;
                this.Value = "1";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc." + "\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
