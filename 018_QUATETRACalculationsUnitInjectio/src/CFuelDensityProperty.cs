/*
 * Defines the fuel density property: a float defaulting to 830, hidden from display and of unknown
 * scope. An exception while these fields are set is shown in an error message box instead of being
 * thrown.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Property for fuel density.
	/// </summary>
	public class CFuelDensityProperty : CCalculationProperty
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CFuelDensityProperty()
		{
			try
			{
				Name = "Fuel Density";
				Type = CalculationPropertyTypes.Float;
				Value = "830";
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
