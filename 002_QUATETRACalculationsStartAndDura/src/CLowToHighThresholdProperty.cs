/*
 * Sets up the hidden global "Low To High Threshold" property with the default "5". The range
 * settings code stores it once per injector under prefixed names, so each unset injector falls
 * back to this default.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CLowToHighThresholdProperty : CCalculationProperty
    {
        public CLowToHighThresholdProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Low To High Threshold";
                this.Value = "5";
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
