/*
 * Declares a float-typed property named "Ignition Post1 End Angle" with the default text "-100"
 * and Display switched off; the matching start property defaults to "-120".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition post 1 'end angle'
	/// </summary>
	public class CIgnitionPost1EndAngleProperty : CCalculationProperty
	{
		public CIgnitionPost1EndAngleProperty()
		{
			try
			{
				// This constructor sets no Scope, so the base class's scope is kept rather than
				// Global.
				Name					= "Ignition Post1 End Angle";
				Type					= CalculationPropertyTypes.Float;
				Value					= "-100";
				Display					= false;
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
