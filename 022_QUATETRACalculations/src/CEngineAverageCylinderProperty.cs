/*
 * Sets up a hidden, global Boolean property whose default value is "1", meaning true. Any
 * exception thrown during setup is shown to the user in a message box.
 */
using System;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for CEngineAverageCylinderProperty.
	/// </summary>
	public class CEngineAverageCylinderProperty : CCalculationProperty
	{
		#region Constructors

		public CEngineAverageCylinderProperty()
		{
			try
			{
				Name = "Include ";
				Type = CalculationPropertyTypes.Boolean;
				// "1" is the true form, matching the "1"/"0" strings that the engine average
				// dialog reads and writes for each cylinder flag.
				Value = "1";
				Scope = CalculationPropertyScopes.Global;
				// this is an internal property--not displayed
				Display = false;
			}
			catch(Exception err)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion

	}
}
