/*
 * Defines a global choice property named Address whose choices are Address1 through Address32.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CGenericAddressProperty : CCalculationProperty
    {
        public CGenericAddressProperty()
        {
            try
            {
                Name= "Address";
                Type = CalculationPropertyTypes.Choice;

                string genericName = "Address";
                // No Value is set, so this constructor preselects no address; i + 1 keeps the
                // suffixes one-based.
                for (int i = 0; i < 32; ++i)
                    ValueList.Add(genericName + (i+1).ToString());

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
