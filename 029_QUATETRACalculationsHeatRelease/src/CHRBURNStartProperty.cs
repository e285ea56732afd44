/*
 * Checks the HRBURN Start text. It must pass the base property check, parse as a double and lie
 * from 0 to 100, with both ends allowed.
 */
using System;

using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Calculations.HeatRelease
{
    /// <summary>
    /// Validates the Start percentage of HRBURN. Any text is accepted as long as it is a number
    /// from 0 to 100.
    /// </summary>
    public class CHRBURNStartProperty : CCalculationProperty
    {
        public CHRBURNStartProperty()
        {
            Name = "Start";
            Value = "0";
            UnitType = "PERCENTAGE";
        }

        protected override bool ValidateValue(string strValue)
        {
            // Each failure, parse errors included, ends in the catch below, which shows one
            // warning and returns false. For example, "100" passes, while "100.5" and "abc" fail.
            try
            {
                if (base.ValidateValue(strValue) == false)
                {
                    throw new System.InvalidCastException();
                }
                // double.Parse uses the current culture, so the decimal separator follows the
                // user's settings.
                double dbl = double.Parse(strValue);
                if (dbl < 0 || dbl > 100)
                {
                    throw new System.IndexOutOfRangeException();
                }
            }
            catch
            {
                MessageBox.Show("HRBURN start must be a number between 0 and 100.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
}
