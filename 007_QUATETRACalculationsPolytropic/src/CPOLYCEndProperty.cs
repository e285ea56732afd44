/*
 * Defines POLYC's "End" crank-angle property, defaulting to -60 degrees. It accepts only integer
 * text from -360 to 539 inclusive, and on any failure it shows a message box and returns false.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPOLYCEndProperty : CCalculationProperty
	{
		#region Construction / Destruction
		public CPOLYCEndProperty()
		{
			this.Name = "End";
			this.Value = "-60";
			this.DisplayUnit = "degrees";
			this.Type = CalculationPropertyTypes.Float;
		}
		#endregion

		#region Virtual Methods
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				// A base rejection is turned into an exception so it reaches the same catch and
				// message as a parse or range failure.
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				int i = int.Parse(strValue);
				// Both ends are inclusive: 539 passes and 540 is rejected.
				if (i < -360 || i > 539)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("POLYC end property must be an integer between -360 and 539.");
				return false;
			}
			return true;
		}
		#endregion
	}
}
