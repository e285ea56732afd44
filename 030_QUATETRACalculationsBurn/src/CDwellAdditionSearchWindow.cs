/*
 * Holds the integer angle, in degrees and 60 by default, that CDwell subtracts from the ignition
 * search start angle so that its edge search begins earlier. Edits outside 0 to 720 are rejected.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
	public class CDwellAdditionSearchWindow : CCalculationProperty
	{
		#region Constructors

		public CDwellAdditionSearchWindow()
		{
			//-- Set our properties.
			Name = "Additional search window";
			Type = CalculationPropertyTypes.Integer;
			DisplayUnit = "degrees";
			Value = "60";
		} // end method.

		#endregion


		#region Methods

		protected override bool ValidateValue(string strValue)
		{
			try
			{
				// A base rejection, a parse failure and an out-of-range value all land in the one
				// catch, which shows the message and returns false.
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();
				int iWindow = Int32.Parse(strValue);
				if (iWindow < 0 || iWindow > 720)
					throw new IndexOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Additional search window must be an integer between 0 and 720.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		} // end method.

		#endregion

	} // end CDwellAdditionSearchWindow class.
} // end namespace.
