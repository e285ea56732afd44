/*
 * Defines the per-signal start threshold: a hidden, local float property named "SSCThreshold".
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
	'	CSignalStartThresholdProperty
	'
	'===========================================================================*/
	public class CSignalStartThresholdProperty : CCalculationProperty
	{
		/*===========================================================================
		' METHOD:
		'	CSignalStartThresholdProperty() [constructor]
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		public CSignalStartThresholdProperty()
		{
			// CSSC and CSignalStartProperty both build their global-property lookup keys from a
			// new instance's Name. Renaming it here changes every key they search for.
			try
			{
				// Object members:
				Name     = "SSCThreshold";
				Type     = CalculationPropertyTypes.Float;
				// Stored as text. CSSC parses it with float.Parse, and CSignalStartProperty shows
				// it for signals with no stored property.
				Value    = "50";
				// Default is 50 percent of the signal's range, with percentage as its unit type.
				UnitType = ThresholdMethods.Percentage.ToString();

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
