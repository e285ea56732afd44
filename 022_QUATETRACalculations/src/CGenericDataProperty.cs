/*
 * Defines a global choice property named Data whose 32 choices are the generic signal enum
 * member's name followed by 1 to 32.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CGenericDataProperty : CCalculationProperty
    {
        public CGenericDataProperty()
        {
            try
            {
                Name= "Data";
                Type = CalculationPropertyTypes.Choice;

                // ToString gives the enum member's name, so renaming that member changes every
                // choice string that ValidateChoice will accept.
                string genericName = Signal.enumGenericSignalName.eGeneric.ToString();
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
