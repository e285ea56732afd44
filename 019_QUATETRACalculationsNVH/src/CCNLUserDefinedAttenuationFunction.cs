/*
 * Stores a user-picked attenuation file path as a calculation property. The constructor marks it
 * as a global, form-type property with placeholder text as its value; ShowForm lets the user
 * browse for a file and writes the chosen path into that value. Exceptions in either step are
 * reported in a message box and not rethrown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QUATETRA.Calculations.NVH
{
    public class CCNLUserDefinedAttenuationFunction
        : CCalculationProperty
    {
        public CCNLUserDefinedAttenuationFunction()
        {
            try
            {
                base.Name = "User Defined Attenuation Function";
                base.Type = CalculationPropertyTypes.Form;
                base.Scope = CalculationPropertyScopes.Global;
                // The placeholder stays until ShowForm stores a path.
                base.Value = "Browse...";
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so construction still completes.
                MessageBox.Show(
                    "Please copy this information and report this incident to Example Instruments, Inc." + "\n\n" + ex.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        public override void ShowForm(IWin32Window owner, Icon icon)
        {
            try
            {
                OpenFileDialog dlgOpen = new OpenFileDialog();
                dlgOpen.CheckFileExists = true;
                dlgOpen.CheckPathExists = true;
                dlgOpen.DefaultExt = "saf";
                // The .saf entry comes first, so it is the filter selected when the dialog opens.
                dlgOpen.Filter = "Standard Attenuation Files" + " " + "(*.saf)|*.saf" + "|" + "All Files" + " " + "(*.*)|*.*";
                dlgOpen.Multiselect = false;
                dlgOpen.RestoreDirectory = true;
                dlgOpen.ShowHelp = false;
                dlgOpen.ShowReadOnly = false;
                dlgOpen.Title = "Browse";

                // On cancel Value is left as it was, keeping an earlier path or the placeholder.
                if (dlgOpen.ShowDialog() == DialogResult.OK)
                {
                    base.Value = dlgOpen.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Please copy this information and report this incident to Example Instruments, Inc." + "\n\n" + ex.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }
    }
}
