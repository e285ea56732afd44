/*
 * Declares the global boolean property "CNL A-Weighting", which is enabled by default.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.NVH
{
	public class CCNLAWeightingProperty : CCalculationProperty
	{
		public CCNLAWeightingProperty()
		{
			try
			{
				// CCNLTrace finds this property by this exact name, so renaming it breaks that
				// lookup.
				base.Name = "CNL A-Weighting";
				base.Type = CalculationPropertyTypes.Boolean;
				base.Scope = CalculationPropertyScopes.Global;

				// CCNLTrace applies A-weighting only when the value evaluates to exactly "1", so
				// weighting stays on unless it is changed.
				base.Value = "1";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
		} // CCNLAWeightingProperty
	} // CCNLAWeightingProperty
} // QUATETRA.Calculations.NVH
