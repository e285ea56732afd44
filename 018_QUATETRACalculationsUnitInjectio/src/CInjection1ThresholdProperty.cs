/*
 * Defines the injection 1 threshold property, a hidden float of unknown scope defaulting to 50.
 * CEOI uses it as a percentage of maximum needle lift, so 50 means half lift. Exceptions during
 * setup are shown in a message box.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Property for injection 1 threshold.
	/// </summary>
	public class CInjection1ThresholdProperty : CCalculationProperty
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CInjection1ThresholdProperty()
		{
			try
			{
				Name = "Injection 1 Threshold";
				Type = CalculationPropertyTypes.Float;
				Value = "50";
				Display = false;
				Scope = CalculationPropertyScopes.Unknown;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
