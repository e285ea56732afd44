/*
 * Defines a hidden, local choice property named "Signal Active Range" with two options, "Current
 * Cycle" and "CAIGN to CAIGN".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.StartAndDuration
{
	/*===========================================================================
	' CLASS:
	'	CSignalActiveRangeProperty
	'
	'===========================================================================*/
	public class CSignalActiveRangeProperty : CCalculationProperty
	{
		/*===========================================================================
		' METHOD:
		'	CSignalActiveRangeProperty() [constructor]
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		public CSignalActiveRangeProperty()
		{
			try
			{
				// Object members:
				Name  = "Signal Active Range";
				Type  = CalculationPropertyTypes.Choice;

				ValueList.Add("Current Cycle");
				ValueList.Add("CAIGN to CAIGN");

				// The default is taken from ValueList[0], so it is whichever option is added
				// first. Changing the order of the Add calls changes the default.
				Value = ValueList[0].ToString();

				DisplayColor = Color.CornflowerBlue;
				Display      = false;
				Scope        = CalculationPropertyScopes.Local;
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	};
};
