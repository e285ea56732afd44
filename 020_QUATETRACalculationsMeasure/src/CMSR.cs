/*
 * Computes, for each cycle, the mean of a test object's "RAW" trace over a window centred on a
 * configurable "Relative Angle". The half-width comes from the global "Measure Averaging Window"
 * property. The angle is part of Alias and can be set through a dialog in GetProperties.
 * PreCalculate parses both properties, adjusts them against the "tqca" angles and caches the
 * window bounds together with the parents. Calculate scans each cycle's samples against those
 * bounds. Two property classes check the window (0 to 360) and the angle (whole numbers from -360
 * to 539).
 */
using System;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.Calculations;
using System.Windows.Forms;
using System.Drawing;

namespace QUATETRA.Calculations.Measure
{
    public class CMSR : CCalculation
    {
        private CCalculation m_pressure;
        private CCalculation m_tqca;

        /// <summary>
        /// Window bounds already passed through GetAdjustedCA. Calculate includes samples from the
        /// first angle at or after the start up to angles not greater than the end.
        /// </summary>
        private float m_fAdjustedStart;
        private float m_fAdjustedEnd;

        public CMSR()
        {
            Name = "MSR";
            Settings.Type = CalculationTypes.Parameter;
            Settings.Group = "Measure";
            Settings.UnitType = "PRESSURE";
            Settings.EnableCylinder = true;
            Settings.EnableIntakeManifold = true;
            Settings.EnableExhaustManifold = true;
            Settings.EnableGenericTestObject = true;

            SpecificProperties.Add(new CMSRRelativeAngleProperty());
            
            // This property is added to GlobalProperties, and its own Scope is Global.
            // PreCalculate therefore reads it from GlobalProperties, not SpecificProperties.
            GlobalProperties.Add(new CMSRAveragingWindowProperty());
        }

        public override string Alias
        {
            get
            {
                string strAlias = base.Alias;
                CCalculationProperty prop = this.SpecificProperties.Find("Relative Angle");
                if (prop != null)
                {
                    // Appending the angle gives each MSR instance a distinct alias, for example
                    // the base alias followed by "@90" for a relative angle of 90.
                    strAlias += "@" + prop.Calculate();
                }

                return strAlias;
            }
        }

        public override bool GetProperties()
        {
            CMSRProperties props = new CMSRProperties();
            // Only an OK result changes the property. Any other result leaves it as it was and
            // returns false.
            if (props.ShowDialog() == DialogResult.OK)
            {
                CCalculationProperty prop = this.SpecificProperties.Find("Relative Angle");
                if (prop != null)
                {
                    prop.Value = props.Angle;
                }
                return true;
            }
            return false;
        }

        public override int AddDependencies(CTestObject testObj,
            CCalculationCollection calcList,
            CCalculations calculations,
            CCalculationPropertyCollection globalProperties,
            MessageDisplayer2 display,
            int iIndentLevel)
        {
            int iErrorCount = 0;
            try
            {
                iErrorCount += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // Requests "tqca" for the same test object, which PreCalculate needs in order to
                // place the window.
                iErrorCount += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    " Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int PreCalculate(CTestObject testObj,
                                            MessageDisplayer2 display,
                                            int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                m_pressure = Parents.Find("RAW", testObj);
                if (m_pressure == null)
                {
                    display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                m_tqca = Parents.Find("tqca", testObj);
                if (m_tqca == null)
                {
                    display("*** ERROR *** Uanble to find calculation: " + testObj.Alias + "tqca", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }

                float fRelativeAngle = 0.0F;
                CCalculationProperty prop = SpecificProperties.Find("Relative Angle");
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find relative angle property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                // The angle is adjusted against tqca once here, and the bounds below are adjusted
                // again after the window is added.
                fRelativeAngle = Single.Parse(prop.Calculate());
                fRelativeAngle = GetAdjustedCA(fRelativeAngle, m_tqca);

                float fAveragingWindow = 0.0F;
                prop = GlobalProperties.Find("Measure Averaging Window");
                if (prop == null)
                {
                    display("*** ERROR *** Unable to find averaging window property.", iIndentLevel + 1);
                    iErrorCount++;
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrorCount;
                }
                fAveragingWindow = Single.Parse(prop.Calculate());

                // The property value is used as a half-width on each side of the angle. With the
                // defaults of 0 and 20, the bounds come from -20 and +20 before adjustment, a span
                // of 40 degrees.
                fAveragingWindow = GetAdjustedWindowLength(fAveragingWindow);

                this.m_fAdjustedStart = GetAdjustedCA(fRelativeAngle - fAveragingWindow, m_tqca);
                this.m_fAdjustedEnd = GetAdjustedCA(fRelativeAngle + fAveragingWindow, m_tqca);

                // The output is sized from the "RAW" parent before the unit type is set from the
                // test object.
                SetDataSize(m_pressure);
                SetUnitType(testObj);
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    " Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }

        protected override int Calculate(int iCurrentCycle,
                                         CTestObject testObject,
                                         MessageDisplayer2 display,
                                         int iIndentLevel)
        {
            int iErrorCount = 0;

            try
            {
                float[] fPressure = m_pressure.Data[iCurrentCycle];
                // As in the other measures, tqca cycle 0 supplies the angle for each index of
                // every pressure cycle.
                float[] fTQCA = m_tqca.Data[0];

                // Reading index 1 needs at least two angle entries. A shorter array throws, and
                // the catch counts it as an error.
                float fFirstCA = fTQCA[0];
                float fSecondCA = fTQCA[1];

                int i;
                // Finds the first sample at or after the start. If none exists, i ends at the
                // array length, the sum loop is skipped and the result is 0.
                for (i = 0; i < fTQCA.Length; ++i)
                {
                    if (fTQCA[i] >= m_fAdjustedStart)
                    {
                        break;
                    }
                }

                double dSum = 0.0;
                int iNum = 0;
                // The sample at i is added before the end test. The first sample found is
                // therefore always counted, and the loop stops once the next angle is greater than
                // the end.
                while (i < fTQCA.Length)
                {
                    dSum += fPressure[i];
                    ++iNum;
                    ++i;

                    // The length check comes first, so fTQCA[i] is never read past the end of the
                    // array.
                    if (i >= fTQCA.Length ||
                        fTQCA[i] > m_fAdjustedEnd)
                    {
                        break;
                    }
                }

                double dAverage = 0.0;
                // With no samples counted, the average is 0 rather than a division by zero.
                if (iNum != 0)
                {
                    dAverage = dSum / iNum;
                }

                Data[iCurrentCycle][0] = (float)dAverage;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    " Please copy this information and report this incident to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }

            return iErrorCount;

        }

        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrorCount = 0;
            
            try
            {
                // Clears the parents after a run. PreCalculate finds them again before the next
                // one.
                m_pressure = null;
                m_tqca = null;
            }
            catch (Exception ex)
            {
                display("*** ERROR *** Exception Caught!\n\n" +
                    "Please copy this information and report this incident " +
                    "to Example Instruments, Inc.\n\n" +
                    ex.ToString() + "\n\n",
                    iIndentLevel + 1);
                iErrorCount++;
            }
            return iErrorCount;
        }
    }

    public class CMSRAveragingWindowProperty : CCalculationProperty
    {
        public CMSRAveragingWindowProperty()
        {
            Name = "Measure Averaging Window";
            Value = "20";
            DisplayUnit = "degress";
            // This colour and the Global scope mark the value as a shared setting rather than one
            // that belongs to a single calculation.
            DisplayColor = Color.FromArgb(230, 255, 230);
            Scope = CalculationPropertyScopes.Global;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                double dValue = Double.Parse(strValue);
                // Inclusive range: 0 and 360 pass, and a negative width is rejected.
                if (dValue < 0.0 || dValue > 360.0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                MessageBox.Show("Measure averaging window must be between 0 and 360.",
                    "Invalid Property",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }

    public class CMSRRelativeAngleProperty : CCalculationProperty
    {
        public CMSRRelativeAngleProperty()
        {
            Name = "Relative Angle";
            Value = "0";
            DisplayUnit = "degrees";
            // Although the type is Float, ValidateValue parses with Int32.Parse. A decimal entry
            // such as "90.5" therefore fails and shows the warning.
            Type = CalculationPropertyTypes.Float;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

                int iValue = Int32.Parse(strValue);
                // Inclusive range: -360 and 539 are accepted, and 540 shows the warning and
                // returns false.
                if (iValue < -360 || iValue > 539)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                MessageBox.Show("MSR relative angle property must be an integer between -360 and 539.",
                    "Invalid Property",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }
}
