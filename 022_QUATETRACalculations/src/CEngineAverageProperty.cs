/*
 * Provides a global, form-type property that opens a dialog for choosing which of 16 cylinders
 * count toward the engine average. ShowForm reads each "Include CylinderN" global property and
 * turns it into a bool. It passes those bools to CEngineAveragePropertyForm. Only if the dialog
 * returns OK does it write "1" or "0" back into the properties it can find.
 */
using System;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for EngineAverageProperty.
	/// </summary>
	public class CEngineAverageProperty : CCalculationProperty
	{
		#region Constructors

		public CEngineAverageProperty()
		{
			try
			{
				Name = "Engine Average Settings";
				Type = CalculationPropertyTypes.Form;
				// Value holds a label rather than data, because the cylinder selections live in
				// the separate per-cylinder Include properties.
				Value = "Edit...";
				Scope = CalculationPropertyScopes.Global;
			}
			catch(Exception err)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion


		#region Class functions

		/// <summary>
		/// Show this property's UI.
		/// </summary>
		public override void ShowForm(IWin32Window owner, System.Drawing.Icon icon)
		{
			try
			{
				bool[] initial = new bool[16];
				int i;
                for (i = 0; i < initial.Length; i++)
                {
                    string strValue = "";
                    // Names are 1-based, so index 0 looks up "Include Cylinder1" and index 15
                    // looks up "Include Cylinder16".
                    CCalculationProperty property = Calculation.GlobalProperties.Find(string.Format("Include Cylinder{0}", i + 1));
                    if (property == null)
                    {
                        // A cylinder with no matching property is treated as included.
                        strValue = "1";
                    }
                    else
                    {
                        strValue = property.Calculate();
                    }
                    // Only the exact string "1" counts as included, so "0", an empty result or
                    // "true" all give false.
                    initial[i] = (strValue == "1");
                }

                CEngineAveragePropertyForm form = new CEngineAveragePropertyForm(icon, initial);
				// Cancelling leaves every property unchanged.
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					for (int cylinder = 0; cylinder < form.IncludeCylinder.Length; cylinder++)
                    {
                        CCalculationProperty property = Calculation.GlobalProperties.Find(string.Format("Include Cylinder{0}", cylinder + 1));
                        // Missing properties are not created, so a choice made for such a cylinder
                        // is dropped.
                        if(property != null)
                        {
                            property.Value = (form.IncludeCylinder[cylinder] ? "1" : "0");
                        }
					}
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion


	}
}
