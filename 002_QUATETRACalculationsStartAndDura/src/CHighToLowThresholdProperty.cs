/*
 * Serves as the template for the 32 per-event high-to-low thresholds, which are stored under names
 * such as "Generic1 High To Low Threshold". The default "5" fills any slot that has no stored
 * entry.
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
	///	Start/Duration calculation property for high to low threshold
	/// </summary>
	public class CHighToLowThresholdProperty : CCalculationProperty
	{
		public CHighToLowThresholdProperty()
		{
			try
			{
				Name					= "High To Low Threshold";
				Value					= "5";
				Scope					= CalculationPropertyScopes.Global;
				// Turning Display off also carries over to every prefixed copy that SetProperties
				// creates from this template.
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
