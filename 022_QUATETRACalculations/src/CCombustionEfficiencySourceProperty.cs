/*
 * Defines a global choice property that picks where the combustion efficiency comes from, a fixed
 * number or a signal.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CCombustionEfficiencySourceProperty : CCalculationProperty
    {
        public CCombustionEfficiencySourceProperty()
        {
            try
            {
                Name = "Combustion Efficiency Source";
                Type = CalculationPropertyTypes.Choice;

                ValueList.Add("Fixed");
                ValueList.Add("Signal");

                // The default must match a ValueList entry exactly, because ValidateChoice
                // compares case-sensitively.
                Value = "Fixed";
                Scope = CalculationPropertyScopes.Global;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                 "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
    }
}
