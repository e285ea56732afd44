/*
 * Defines a hidden, local float property named "Signal Active Threshold" that holds a percentage
 * with a default of 50. Entered values outside 0 to 100 are rejected with a message box.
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
	'	CSignalActiveThresholdProperty
	'
	'===========================================================================*/
	public class CSignalActiveThresholdProperty : CCalculationProperty
	{
		/*===========================================================================
		' METHOD:
		'	CSignalActiveThresholdProperty() [constructor]
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		public CSignalActiveThresholdProperty()
		{
			try
			{
				// Object members:
				Name     = "Signal Active Threshold";
				// Typed as a number; ValidateValue below takes entered values from 0 to 100.
				Type     = CalculationPropertyTypes.Float;
				// The default must itself lie within 0 to 100 to pass the check in ValidateValue.
				Value    = "50";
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

		/*===========================================================================
		' METHOD:
		'	ValidateValue()
		'
		' DESCRIPTION:
		'
		'===========================================================================*/
		protected override bool ValidateValue(string strValue)
		{
			bool bIsValid = true;
			
			try
			{
				float fValue;

				// The base check runs first. A rejection by the base, a parse failure and an
				// out-of-range value are each turned into an exception, so one catch shows the
				// same message and returns false.
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				fValue = float.Parse(strValue);

				// Bounds are inclusive: 0 and 100 pass, while -0.1 or 100.5 are rejected.
				if (fValue < 0 || fValue > 100)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("Please enter a number between 0 and 100.", "Invalid Threshold!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				bIsValid = false;
			}
			
			return bIsValid;
		}
	};
};
