/*
 * Defines the injection 2 threshold property, a hidden float of unknown scope defaulting to 60,
 * which CUnitInjection adds alongside the injection 1 threshold. Exceptions while its fields are
 * set appear in an error message box.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Property for injection 2 threshold.
	/// </summary>
	public class CInjection2ThresholdProperty : CCalculationProperty
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CInjection2ThresholdProperty()
		{
			try
			{
				Name = "Injection 2 Threshold";
				Type = CalculationPropertyTypes.Float;
				Value = "60";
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
