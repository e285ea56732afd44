/*
 * Declares a float-typed property named "Ignition Pilot1 Start Angle" with the default text "-180"
 * and Display switched off; the paired end property defaults to "-160".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition pilot 1 'start angle'
	/// </summary>
	public class CIgnitionPilot1StartAngleProperty : CCalculationProperty
	{
		public CIgnitionPilot1StartAngleProperty()
		{
			try
			{
				// As with the other ignition angles, no Scope is set, so the base class's scope is
				// kept.
				Name					= "Ignition Pilot1 Start Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-180";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
