/*
 * Sets up the hidden global calculation property "Start Search At" with the default string value
 * "-360". Its constructor is all it has, and it reports a setup exception in a message box instead
 * of throwing.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CInjectionStartSearchAtProperty : CCalculationProperty
    {
        public CInjectionStartSearchAtProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Start Search At";
                this.Value = "-360";
                this.Scope = CalculationPropertyScopes.Global;
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
