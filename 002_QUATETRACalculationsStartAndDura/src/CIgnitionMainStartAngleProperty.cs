/*
 * Declares a float-typed property named "Ignition Main Start Angle" with the default text "-140"
 * and Display switched off; the matching end property defaults to "-120".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition main 'start angle'
	/// </summary>
	public class CIgnitionMainStartAngleProperty : CCalculationProperty
	{
		public CIgnitionMainStartAngleProperty()
		{
			try
			{
				// No Scope is assigned here, unlike the global generic properties, so the base
				// class's scope applies.
				Name					= "Ignition Main Start Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-140";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
