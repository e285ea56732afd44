/*
 * Defines a float property named TDC starting at 0.0. No Scope is set, so it keeps the base
 * class's scope, and only the base float check applies.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CTDCField : CCalculationProperty
    {
        public CTDCField()
        {
            try
            {
                Name = "TDC";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "0.0";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
