/*
 * Defines the HRBURN End property, a percentage defaulting to 10. It accepts a number from 0 to
 * 100 inclusive and warns the user in a message box otherwise.
 */
using System;

using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Calculations.HeatRelease
{
    public class CHRBURNEndProperty : CCalculationProperty
    {
        public CHRBURNEndProperty()
        {
            Name = "End";
            Value = "10";
            UnitType = "PERCENTAGE";
        }
        // NOTE: we are adding limitations to the selectable values and are allowing the user to type a different value
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // A failed base check or an out-of-range value throws only to reach the shared
                // catch, which also handles a value double.Parse rejects. All three cases show the
                // same warning and return false.
                if (base.ValidateValue(strValue) == false)
                {
                    throw new System.InvalidCastException();
                }
                double dbl = double.Parse(strValue);
                if (dbl < 0 || dbl > 100)
                {
                    throw new System.IndexOutOfRangeException();
                }
            }
            catch
            {
                MessageBox.Show("HRBURN end must be a number between 0 and 100.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
}
