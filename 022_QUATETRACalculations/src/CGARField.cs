/*
 * Defines a float property named Garr Field with a default of 0.350. No Scope is set, so it keeps
 * whatever scope the base class gives.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
    public class CGARField : CCalculationProperty
    {
        public CGARField()
        {
            try
            {
                Name = "Garr Field";
                Type = CalculationPropertyTypes.Float;

                Value = "0.350";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Controls Ltd.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
    }
}
