/*
 * Defines a global choice property for the Q21-detonation signal, offering the generic signal enum
 * member's name followed by 1 to 32.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CQ21DetonationSignalProperty : CCalculationProperty
    {
        public CQ21DetonationSignalProperty()
        {
            try
            {
                Name = "Q21-Detonation Signal";
                this.Type = CalculationPropertyTypes.Choice;

                for (int i = 0; i < 32; i++)
                {
                    // string.Format renders the enum member by its name, so these choices match
                    // those of the other generic signal properties, and no Value is preselected.
                    ValueList.Add(string.Format("{0}{1}", Signal.enumGenericSignalName.eGeneric, (i + 1)));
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
