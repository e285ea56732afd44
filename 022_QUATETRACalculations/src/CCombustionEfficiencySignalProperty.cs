/*
 * Defines a global choice property that lets the user pick which of 32 numbered signals supplies
 * the combustion efficiency.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CCombustionEfficiencySignalProperty : CCalculationProperty
    {
        public CCombustionEfficiencySignalProperty()
        {
            try
            {
                Name = "Combustion Efficiency Signal";
                this.Type = CalculationPropertyTypes.Choice;

                // Adds Generic1 through Generic32; no Value is assigned here, so nothing is
                // preselected by this constructor.
                for (int i = 0; i < 32; i++)
                {
                    ValueList.Add(string.Format("{0}{1}", "Generic", (i + 1)));
                }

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
