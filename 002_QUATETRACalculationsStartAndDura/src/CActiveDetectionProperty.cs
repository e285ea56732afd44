/*
 * Defines a hidden, locally scoped calculation property named "Active Detection" whose default
 * value is the text "80". Any exception during setup is shown in an error message box rather than
 * passed on.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CActiveDetectionProperty : CCalculationProperty
    {
        public CActiveDetectionProperty() : base()
        {
            try
            {
                Name = "Active Detection";
                Scope = CalculationPropertyScopes.Local;
                Value = "80";
                Display = false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
