/*
 * Defines the single threshold units setting shared by all generic events. GetProperty falls back
 * to this default "V" when no global entry named "Generic Threshold Units" exists, and SetProperty
 * adds this instance itself when saving.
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
	///	Threshold units for the generic event calculation.
	/// </summary>
	public class CGenericThresholdUnitsProperty : CCalculationProperty
	{
		public CGenericThresholdUnitsProperty()
		{
			try
			{
				Name					= "Generic Threshold Units";
				Scope					= CalculationPropertyScopes.Global;
				Value					= "V";
				// Display is switched off because the form owned by Generic Event Settings edits
				// this value.
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
