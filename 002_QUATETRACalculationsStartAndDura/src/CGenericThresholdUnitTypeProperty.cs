/*
 * Defines the single threshold unit type shared by all generic events, with the default "VOLTAGE".
 * GetProperty in CGenericEventSettingsProperty returns this default whenever the global list has
 * no entry by this name.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Threshold unit type for the generic event calculation.
	/// </summary>
	public class CGenericThresholdUnitTypeProperty : CCalculationProperty
	{
		public CGenericThresholdUnitTypeProperty()
		{
			try
			{
				Name					= "Generic Threshold Unit Type";
				Scope					= CalculationPropertyScopes.Global;
				Value					= "VOLTAGE";
				// Display is switched off; this value is read and written through the Generic
				// Event Settings form instead.
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
