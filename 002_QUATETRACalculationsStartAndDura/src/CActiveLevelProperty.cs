/*
 * Defines a hidden, locally scoped calculation property named "Active Level" that offers the
 * choices "High" and "Low". The constructor fills the choice list before picking the default
 * value, and any exception is reported in an error message box.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CActiveLevelProperty : CCalculationProperty
    {
        public CActiveLevelProperty() : base()
        {
            try
            {
                Name = "Active Level";
                Scope = CalculationPropertyScopes.Local;
                ValueList.Add("High");
                ValueList.Add("Low");
                // The default is the first list entry, "High". The EDC calculation treats a level
                // as active high only when its lowercased text equals "high".
                Value = ValueList[0].ToString();
                Display = false;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
