/*
 * Defines the global "Knock Filter Value" integer in samples, default 41, which CKnock uses as its
 * filter width when the filter type is "Fixed".
 */
using System;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockFilterValueProperty : CCalculationProperty
    {
        public CKnockFilterValueProperty()
        {
            Name			= "Knock Filter Value";
            Value			= "41";
            DisplayUnit		= "Samples";
            Type			= CalculationPropertyTypes.Integer;
            DisplayColor	= System.Drawing.Color.FromArgb(230, 255, 255);
            Scope			= CalculationPropertyScopes.Global;
        }

        /// <summary>
        /// Overrides the base behavior so we can display a custom error message
        /// </summary>
        /// <param name="strValue">Value to be validated</param>
        /// <returns>True if validation passes, false otherwise</returns>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new System.InvalidCastException();
                }

                // Non-integer text makes int.Parse throw, which also leads to the message box and
                // false.
                int temp = int.Parse(strValue);

                // The value must be odd because CKnock's sliding window runs from i − w/2 to i +
                // w/2, which spans exactly w samples only when w is odd. Examples: 41 passes, 40
                // fails parity, and 7 and 67 fail the range check.
                if (temp % 2 == 0)
                {
                    throw new System.ArgumentOutOfRangeException();
                }

                if (temp < 9 || temp > 65)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Knock filter value must be an odd integer between 9 and 65.", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }
    }
}
