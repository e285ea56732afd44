/*
 * Declares a float-typed property named "Ignition Pilot1 End Angle" with the default text "-160"
 * and Display switched off; the matching start property defaults to "-180".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition pilot 1 'end angle'
	/// </summary>
	public class CIgnitionPilot1EndAngleProperty : CCalculationProperty
	{
		public CIgnitionPilot1EndAngleProperty()
		{
			try
			{
				// Scope is left unset in this constructor, so the value comes from the base class
				// rather than being Global.
				Name					= "Ignition Pilot1 End Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-160";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
