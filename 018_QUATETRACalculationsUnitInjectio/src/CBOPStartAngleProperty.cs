/*
 * Defines the start angle of CBOP's averaging window, a float in degrees with a default of -60,
 * and limits entered values to the inclusive range -360 to 540.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.UnitInjection
{
	public class CBOPStartAngleProperty : CCalculationProperty
	{
		#region Constructor

		public CBOPStartAngleProperty()
			:
			base()
		{
			try
			{
				this.Name = "Start Angle";
				this.Type = CalculationPropertyTypes.Float;
				this.Value = "-60";
				this.DisplayUnit = "degrees";
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// A value that fails to parse or falls outside the range reaches the inner catch, which
		/// prompts and returns false; the bounds -360 and 540 themselves are accepted. Any other
		/// exception is reported and the value is still accepted.
		/// </summary>
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				float fTempStartAngle;

				try 
				{
					fTempStartAngle = float.Parse(strValue);
					if (fTempStartAngle < -360 || fTempStartAngle > 540)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540", "Inavlid " + this.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return true;
		}

		#endregion
	}
}
