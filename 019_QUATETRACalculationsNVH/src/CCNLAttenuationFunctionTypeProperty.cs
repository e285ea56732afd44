/*
 * Declares the global choice property "CNL Attenuation Function Type", which selects the built-in
 * attenuation table or a user file.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.NVH
{
	public class CCNLAttenuationFunctionTypeProperty : CCalculationProperty
	{
		public CCNLAttenuationFunctionTypeProperty()
		{
			try
			{
				base.Name = "CNL Attenuation Function Type";
				base.Type = CalculationPropertyTypes.Choice;
				base.Scope = CalculationPropertyScopes.Global;

				// CCNLTrace compares the chosen value with these two exact strings and cancels
				// processing on any other value.
				base.ValueList.Add("Standard");
				base.ValueList.Add("User Defined");

				// The first entry, "Standard", is the default, so the built-in table is used
				// unless the value is changed.
				base.Value = base.ValueList[0].ToString();
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
		} // CCNLAttenuationFunctionTypeProperty
	} // CCNLAttenuationFunctionTypeProperty
} // QUATETRA.Calculations.NVH
