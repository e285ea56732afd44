/*
 * Declares the global boolean setting "Use Tangent", which defaults to "False" and has Display
 * false. The default "False" makes the dialog select the threshold method when no stored value
 * exists.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.UnitInjection
{
	//==========================================================================
	public class CUseTangentProperty : CCalculationProperty
	{
		//----------------------------------------------------------------------
		#region Constructors

		public CUseTangentProperty()
		{
			try
			{
				Name = "Use Tangent";
				Type = CalculationPropertyTypes.Boolean;
				Value = Boolean.FalseString;
				Display = false;
				Scope = CalculationPropertyScopes.Global;
			}
			catch(Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion Contructors
		//----------------------------------------------------------------------
	}
}
