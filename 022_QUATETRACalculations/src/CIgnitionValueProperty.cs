/*
 * Holds the global ignition value in degrees, defaulting to -20, and accepts a new entry only when
 * the base check passes and it parses as a number from -90 to 40 inclusive.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Engine;

namespace QUATETRA.Calculations
{
    public class CIgnitionValueProperty : CCalculationProperty
    {
        public CIgnitionValueProperty()
        {
            this.Name = "Ignition Value";
            this.Value = "-20";
            this.DisplayUnit = "degrees";
            this.DisplayColor = System.Drawing.Color.FromArgb(255, 255, 230);
            this.Scope = CalculationPropertyScopes.Global;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                    throw new InvalidCastException();

                // A non-numeric string makes double.Parse throw, which lands in the catch just
                // like an out-of-range number; for example -95 or 41 are refused while -90 and 40
                // pass.
                double dblValue = double.Parse(strValue);
                if (dblValue < -90 || dblValue > 40)
                    throw new ArgumentOutOfRangeException();
            }
            catch
            {
                MessageBox.Show("Ignition Value must be a number between -90 and 40.",
                                "Invalid Property",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
