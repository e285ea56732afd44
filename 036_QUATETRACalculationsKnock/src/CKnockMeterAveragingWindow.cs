/*
 * Defines the integer "Average over" property, default 50 cycles, and refuses with a message box
 * any text the base check rejects, that int.Parse cannot read, or that is negative.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Knock
{
	public class CKnockMeterAveragingWindow : CCalculationProperty
	{
		public CKnockMeterAveragingWindow()
		{
			Name                = "Average over";
			Value               = "50";
			DisplayUnit			= "cycles";
			Type                = CalculationPropertyTypes.Integer;
		}
        /**
         * Correct must be integer and valid number
         */
		protected override bool ValidateValue(string strValue)
		{
            try
            {
                // If we can't cast it, it is invalid
                if (false == base.ValidateValue(strValue)) throw new InvalidCastException();

                // Overflow, bad text and the exceptions thrown on either side all reach the one
                // catch, so every failure shows the same message and returns false; zero passes.
                int i = int.Parse(strValue);
                // range check
                if (i < 0 || i > int.MaxValue) throw new IndexOutOfRangeException();

            }
            catch
            {
                MessageBox.Show("Knock Meter average window must be an integer between 0 and " + int.MaxValue + ".", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
                

			return true;
		}
	}
}
