/*
 * Holds the global compression exponent, starting at 1.33 with Display turned off. A value is
 * accepted when the base check passes and it parses as a double.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
    public class CPolytropicCompressionProperty : CCalculationProperty
    {
        public CPolytropicCompressionProperty()
        {
            this.Name = "Polytropic Compression";
            this.Value = "1.33";
            this.Display = false;
            this.Scope = CalculationPropertyScopes.Global;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                    throw new InvalidCastException();

                // Parse failures and a failed base check both end in the catch, which shows a
                // warning and returns false instead of letting the exception escape.
                double dblValue = double.Parse(strValue);
                if (dblValue < double.MinValue || dblValue > double.MaxValue)
                    throw new ArgumentOutOfRangeException();
            }
            catch
            {
                MessageBox.Show("Polytopic Compression must be a number between " + double.MinValue + " and " + double.MaxValue + ".",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
