/*
 * Defines POLYE's "End" crank-angle property, defaulting to 90 degrees. Only integer text from
 * -360 to 539 inclusive is accepted, and any failure shows a warning box and returns false.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPOLYEEndProperty : CCalculationProperty
	{
		#region Construction / Destruction
		public CPOLYEEndProperty()
		{
			this.Name = "End";
			this.Value = "90";
			this.DisplayUnit = "degrees";
			this.Type = CalculationPropertyTypes.Float;
		}
		#endregion

		#region Virtual Methods
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				// Base rejection is turned into an exception so that every failure shares the
				// single catch and message.
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				int i = int.Parse(strValue);
				// Inclusive range: 539 is accepted and 540 is not.
				if (i < -360 || i > 539)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("POLYE end must be an integer between -360 and 539.",
					"Invalid Property",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		#endregion
	}
}
