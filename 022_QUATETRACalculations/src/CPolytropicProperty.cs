/*
 * Presents a Form-type property whose ShowForm edits polytropic settings for sixteen cylinders at
 * once. It reads each cylinder's source, compression and expansion into string arrays and opens
 * CPolytropicPropertiesForm on them. On OK it writes the arrays back to the matching per-cylinder
 * global properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace QUATETRA.Calculations
{
    public class CPolytropicProperty : CCalculationProperty
    {
        public CPolytropicProperty()
        {
            this.Name = "Polytropic Settings";
            this.Type = CalculationPropertyTypes.Form;
            this.Value = "Edit...";
        }

        public override void ShowForm(IWin32Window owner, Icon icon)
        {
            try
            {
                // Fresh property instances supply only their Name for the per-cylinder lookup and
                // their default value for cylinders with no property of their own.
                string[] astrTypes = GetProperties(new CPolytropicTypeProperty());
                string[] astrPolyCs = GetProperties(new CPolytropicCompressionProperty());
                string[] astrPolyEs = GetProperties(new CPolytropicExpansionProperty());

                CPolytropicPropertiesForm form = new CPolytropicPropertiesForm(icon, astrTypes, astrPolyCs, astrPolyEs);
                // On Cancel nothing is written back to the global properties.
                if (form.ShowDialog(owner) == DialogResult.OK)
                    {
                    SetProperties(new CPolytropicTypeProperty(), form.Sources);
                    SetProperties(new CPolytropicCompressionProperty(), form.PolyCs);
                    SetProperties(new CPolytropicExpansionProperty(), form.PolyEs);
                    }
            }
            catch(Exception ex)
            {
                MessageBox.Show(owner, "Please copy this information and report this incident to Example Engine Labs, Inc.\n\n" +
                    ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private string[] GetProperties(CCalculationProperty prop)
        {
            // Sixteen entries match the form's sixteen rows; if an exception stops the loop, the
            // later entries stay null and the partly filled array is still returned.
            string[] astrProperty = new string[16];
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    astrProperty[i] = prop.Calculate();

                    // The lookup name joins Cylinder, the number and the property name with no
                    // space after the word, so i = 2 with the compression property gives Cylinder3
                    // Polytropic Compression.
                    CCalculationProperty property = Calculation.GlobalProperties.Find(String.Format("{0}{1} {2}",
                                                "Cylinder",
                                                i + 1,
                                                prop.Name));
                    if (property != null)
                        {
                            astrProperty[i] = property.Calculate(); 
                        }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Engine Labs, Inc.\n\n" +
                    ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return astrProperty;
        }

        private void SetProperties(CCalculationProperty prop, string[] astrValues)
        {
            for (int i = 0; i < astrValues.Length; i++)
            {
                CCalculationProperty property = Calculation.GlobalProperties.Find(String.Format("{0}{1} {2}",
                                                "Cylinder",
                                                i + 1,
                                                prop.Name));
                // Cylinders with no such property are skipped; none are created here.
                if (property != null)
                    property.Value = astrValues[i];
            }
        }
    }
}
