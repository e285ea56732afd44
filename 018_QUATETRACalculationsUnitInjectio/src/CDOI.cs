using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Class for calculating DOI (Actual Duration of Injection).
	/// </summary>
	public class CDOI : CCalculation
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CDOI()
		{
			// Only the name, group and shared global properties are set here; this class adds no
			// calculation overrides of its own.
			try
			{
				Name = "DOI";
				//MEL-660 || Set the type and type category;
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Unit Injection";
				Settings.EnableInjection = true;
				Settings.UnitType = "ANGLE";

				// This registers the same global property set as EOI, so both share one copy of
				// the thresholds and flags.
				CUnitInjection.AddUnitInjectionSettingsProperties(this);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
