/*
 * Declares a float-typed property named "Ignition Post2 End Angle" with the default text "-80" and
 * Display switched off; the matching start property defaults to "-100".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition post 2 'end angle'
	/// </summary>
	public class CIgnitionPost2EndAngleProperty : CCalculationProperty
	{
		public CIgnitionPost2EndAngleProperty()
		{
			try
			{
				// Scope is left unassigned, so this property keeps the scope the base class sets.
				Name					= "Ignition Post2 End Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-80";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
