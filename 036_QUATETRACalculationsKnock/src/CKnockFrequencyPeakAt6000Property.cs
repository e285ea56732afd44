/*
 * Defines the pressure-typed "Peak @ 6000 RPM" value, default 5000000, the 6000 end point of
 * CKnockFrequency's threshold line. Its DisplayUnit also decides whether both peaks are converted
 * from bar to Pa.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.Knock
{
    public class CKnockFrequencyPeakAt6000Property : CCalculationProperty
    {
        public CKnockFrequencyPeakAt6000Property()
        {
            Name = "Peak @ 6000 RPM";
            Value = "5000000";
            UnitType = "PRESSURE";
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
                // The base check runs first; its failure is turned into an exception so that every
                // rejection shares the catch below.
                if (!base.ValidateValue(strValue))
                {
                    throw new System.InvalidCastException();
                }

                // Text that double.Parse cannot read throws, which leads to the message box and a
                // false return.
                double temp = double.Parse(strValue);

                if (temp < double.MinValue || temp > double.MaxValue)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Knock Frequency Peak at 6000 RPM must be a number between " + double.MinValue + " and " + double.MaxValue + ".", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }
    }
}
