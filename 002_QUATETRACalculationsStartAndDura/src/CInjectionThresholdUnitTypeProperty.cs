/*
 * Sets up the hidden global property "Injection Threshold Unit Type", whose default is the name of
 * ThresholdMethods.Percentage as a string. The injection range settings dialog reads and writes it
 * as a single setting, not per injector.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Configuration;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CInjectionThresholdUnitTypeProperty : CCalculationProperty
    {
        public CInjectionThresholdUnitTypeProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Injection Threshold Unit Type";
                this.Scope = CalculationPropertyScopes.Global;
                this.Value = ThresholdMethods.Percentage.ToString();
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
