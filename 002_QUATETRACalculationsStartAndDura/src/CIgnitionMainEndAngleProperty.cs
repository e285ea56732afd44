/*
 * Declares a float-typed property named "Ignition Main End Angle" with the default text "-120" and
 * Display switched off; its paired start property defaults to "-140".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition main 'end angle'
	/// </summary>
	public class CIgnitionMainEndAngleProperty : CCalculationProperty
	{
		public CIgnitionMainEndAngleProperty()
		{
			try
			{
				// Unlike the generic threshold properties, this constructor assigns no Scope, so
				// the scope stays whatever the base class sets.
				Name					= "Ignition Main End Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-120";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
