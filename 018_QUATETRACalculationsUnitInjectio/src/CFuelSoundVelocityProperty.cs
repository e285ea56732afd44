/*
 * Defines the fuel sound velocity property, a hidden float of unknown scope defaulting to 0. CEOI
 * reads it on its pressure path, where 0 leaves the EOI at the first angle. Errors during setup
 * appear in a message box.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Property for fuel sound velocity.
	/// </summary>
	public class CFuelSoundVelocityProperty : CCalculationProperty
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CFuelSoundVelocityProperty()
		{
			try
			{
				Name = "Fuel Sound Velocity";
				Type = CalculationPropertyTypes.Float;
				Value = "0";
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
