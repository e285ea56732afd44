/*
 * Defines a global choice property named Measured Value whose choices are GeneralData1 through
 * GeneralData32.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CSignalProperty : CCalculationProperty
    {
        public CSignalProperty()
        {
            try
            {
                Name = "Measured Value";
                Type = CalculationPropertyTypes.Choice;

                for (int i = 0; i < 32; ++i)
                {
                    // The prefix is a fixed literal, not taken from the generic signal enum, so
                    // renaming that enum leaves these choices unchanged.
                    ValueList.Add(string.Format("GeneralData{0}", i + 1));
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
