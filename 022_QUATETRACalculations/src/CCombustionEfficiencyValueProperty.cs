/*
 * Defines a global float property holding a fixed combustion efficiency in percent, starting at
 * 100, and narrows the base float check to the range 0 to 100.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CCombustionEfficiencyValueProperty : CCalculationProperty
    {
        public CCombustionEfficiencyValueProperty()
        {
            try
            {
                Name = "Combustion Efficiency Value";
                Type = CalculationPropertyTypes.Float;

                Value = "100";
                Scope = CalculationPropertyScopes.Global;
                UnitType = "PERCENTAGE";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the base float check first, so float.Parse below only sees text the base already
        /// accepted. It then rejects values outside the range with an informational message. Both
        /// ends are allowed: "0" and "100" pass, while "100.5" or "-1" fail.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                    return false;

                float fValue = float.Parse(strValue);

                if (fValue < 0 || fValue > 100)
                {
                    MessageBox.Show("Please enter a number between 0 and 100.", "Invalid Combustion Efficiency",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return true;
        }
    }
}
