/*
 * Declares a float-typed property named "Ignition Post2 Start Angle" with the default text "-100"
 * and Display switched off; the paired end property defaults to "-80".
 */
using System;
using System.Windows.Forms;

/*---------------------------------------------------------------------------*
 *	Namespaces																 *
 *---------------------------------------------------------------------------*/
namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	///	Start/Duration calculation property for the ignition post 2 'start angle'
	/// </summary>
	public class CIgnitionPost2StartAngleProperty : CCalculationProperty
	{
		public CIgnitionPost2StartAngleProperty()
		{
			try
			{
				// No Scope is set here, unlike the generic threshold properties, so the base
				// class's scope is kept.
				Name					= "Ignition Post2 Start Angle";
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
