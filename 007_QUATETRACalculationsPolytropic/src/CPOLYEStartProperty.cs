/*
 * Defines POLYE's "Start" crank-angle property, defaulting to 60 degrees. Entered text must pass
 * base validation and parse as an integer from -360 to 539 inclusive, or a warning box appears and
 * the value is rejected.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPOLYEStartProperty : CCalculationProperty
	{
		#region Construction / Destruction
		public CPOLYEStartProperty()
		{
			this.Name = "Start";
			this.Value = "60";
			this.DisplayUnit = "degrees";
			this.Type = CalculationPropertyTypes.Float;
		}
		#endregion

		#region Virtual Methods
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				// Throwing here routes a base rejection into the same catch as parse and range
				// failures.
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				int i = int.Parse(strValue);
				// Inclusive bounds: -360 and 539 pass, while -361 and 540 fail.
				if (i < -360 || i > 539)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("POLYE start must be an integer between -360 and 539.",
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
