/*
 * Sets up the hidden global property "Injection Threshold Units" with the default "%", which fits
 * the percentage default of the threshold unit type. The range settings dialog reads and writes it
 * as one shared value.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CInjectionThresholdUnitsProperty : CCalculationProperty
    {
        public CInjectionThresholdUnitsProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Injection Threshold Units";
                this.Scope = CalculationPropertyScopes.Global;
                this.Value = "%";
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
