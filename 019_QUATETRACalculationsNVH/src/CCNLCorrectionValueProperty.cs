/*
 * Declares the global float property "CNL Correction Value", the decibel amount CCNL adds to its
 * result when CNL Correction is on.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.NVH
{
	public class CCNLCorrectionValueProperty : CCalculationProperty
	{
		public CCNLCorrectionValueProperty()
		{
			try
			{
				base.Name = "CNL Correction Value";
				base.Type = CalculationPropertyTypes.Float;
				base.Scope = CalculationPropertyScopes.Global;

				// The default is 1 dB. CCNL reads it with Single.Parse, and it has no effect while
				// CNL Correction stays "0".
				base.Value = "1";
				base.UnitType = "DECIBEL";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n" + e.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
		} // CCNLCorrectionValueProperty
	} // CCNLCorrectionValueProperty
} // QUATETRA.Calculations.NVH
