/*
 * Declares a float-typed property named "Ignition Post1 Start Angle" with the default text "-120"
 * and Display switched off; the paired end property defaults to "-100".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition post 1 'start angle'
	/// </summary>
	public class CIgnitionPost1StartAngleProperty : CCalculationProperty
	{
		public CIgnitionPost1StartAngleProperty()
		{
			try
			{
				// Like the other ignition angles, no Scope is assigned here, so the base class's
				// scope applies.
				Name					= "Ignition Post1 Start Angle";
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
