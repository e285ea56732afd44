/*
 * Declares a float-typed property named "Ignition Pilot2 End Angle" with the default text "-140"
 * and Display switched off; the matching start property defaults to "-160".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition pilot 2 'end angle'
	/// </summary>
	public class CIgnitionPilot2EndAngleProperty : CCalculationProperty
	{
		public CIgnitionPilot2EndAngleProperty()
		{
			try
			{
				// No Scope is assigned, so unlike the generic threshold properties, this one keeps
				// the base class's scope.
				Name					= "Ignition Pilot2 End Angle";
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
