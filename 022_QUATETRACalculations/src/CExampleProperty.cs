/*
 * Defines a global choice property named Example that offers Value1 through Value5, with Value1
 * preselected.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CExampleProperty : CCalculationProperty
    {
        public CExampleProperty()
        {
            try
            {
            this.Name = "Example";
            this.Type = CalculationPropertyTypes.Choice;
            this.Value = "Value1";

            // Adding one to i keeps the numbering one-based, so the list matches the preselected
            // Value1.
            for (int i = 0; i < 5; i++)
            {
                this.ValueList.Add("Value" + (i + 1).ToString());
            }

            this.Scope = CalculationPropertyScopes.Global;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
