/*
 * Declares the global boolean property "CNL Correction", which switches CCNL's dB offset on or off
 * and is off by default.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.NVH
{
	public class CCNLCorrectionProperty : CCalculationProperty
	{
		public CCNLCorrectionProperty()
		{
			try
			{
				base.Name = "CNL Correction";
				base.Type = CalculationPropertyTypes.Boolean;
				base.Scope = CalculationPropertyScopes.Global;

				// CCNL treats any value other than "0" or a case-insensitive "false" as on, so "0"
				// leaves the offset unapplied.
				base.Value = "0";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
		} // CCNLCorrectionProperty
	} // CCNLCorrectionProperty
} // QUATETRA.Calculations.NVH
