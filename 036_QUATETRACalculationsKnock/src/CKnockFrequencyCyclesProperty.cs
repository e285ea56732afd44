/*
 * Defines the "Calculate Over" integer, default 50 cycles, which CKnockFrequency uses as its
 * rolling buffer length and percentage divisor.
 */
using System;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockFrequencyCyclesProperty : CCalculationProperty
    {
        public CKnockFrequencyCyclesProperty()
        {
            Name = "Calculate Over";
            Value = "50";
            DisplayUnit = "cycles";
            Type = CalculationPropertyTypes.Integer;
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
                // A failed base check, a parse failure or a range failure all lead to the same
                // message box and a false return.
                if (!base.ValidateValue(strValue))
                {
                    throw new System.InvalidCastException();
                }

                int temp = int.Parse(strValue);

                // Negative counts are rejected; zero passes this check.
                if (temp < 0 || temp > int.MaxValue)
                {
                    throw new System.IndexOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Knock Frequency cycles property must be an integer between 0 and " + int.MaxValue + ".", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }
    }
}
