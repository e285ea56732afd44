/*
 * Declares a float-typed property named "Ignition Pilot2 Start Angle" with the default text "-160"
 * and Display switched off; its paired end property defaults to "-140".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition pilot 2 'start angle'
	/// </summary>
	public class CIgnitionPilot2StartAngleProperty : CCalculationProperty
	{
		public CIgnitionPilot2StartAngleProperty()
		{
			try
			{
				// Scope is not set here, so it stays whatever the base class gives it.
				Name					= "Ignition Pilot2 Start Angle";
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
