/*
 * Sets up the hidden global "Polarity" property with a two-entry value list, defaulting to its
 * first entry, "Unipolar". The range settings code sorts a fresh instance's list to offer the
 * choices and stores one polarity per injector.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CPolarityProperty : CCalculationProperty
    {
        public CPolarityProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Polarity";
                this.Scope = CalculationPropertyScopes.Global;
                this.ValueList.Add("Unipolar");
                this.ValueList.Add("Bipolar");
                this.Value = this.ValueList[0].ToString();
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
