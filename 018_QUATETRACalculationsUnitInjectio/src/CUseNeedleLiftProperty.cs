/*
 * Declares the global boolean setting "Use Needle Lift", which defaults to "False" and has Display
 * false. The unit injection settings property builds fresh instances of it to get the name to look
 * up and the default to use.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.UnitInjection
{
	//==========================================================================
	public class CUseNeedleLiftProperty : CCalculationProperty
	{
		//----------------------------------------------------------------------
		#region Constructors

		public CUseNeedleLiftProperty()
		{
			try
			{
				Name = "Use Needle Lift";
				Type = CalculationPropertyTypes.Boolean;
				// Boolean.FalseString is "False", the same form that Boolean.Parse reads and
				// Boolean.ToString writes in the dialog.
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
