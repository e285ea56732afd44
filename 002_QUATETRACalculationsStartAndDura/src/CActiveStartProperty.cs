/*
 * Defines a hidden, locally scoped calculation property named "Active Start" whose default value
 * is the text "5". Any exception during setup is shown in an error message box rather than passed
 * on.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CActiveStartProperty : CCalculationProperty
    {
        public CActiveStartProperty() : base()
        {
            try
            {
                Name = "Active Start";
                Scope = CalculationPropertyScopes.Local;
                Value = "5";
                Display = false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
