/*
 * Defines the Averaging Window property, 0 by default, which CPIGN parses as a float. CPIGN turns
 * it into a window on each side of the ignition angle and averages the pressure samples inside
 * that window.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
	public class CPIGNAveragingWindowProperty : CCalculationProperty
	{
		#region Constructors

		public CPIGNAveragingWindowProperty() : base()
		{
			//-- Set our properties.
			Name = "Averaging Window";
			Value = "0";
			DisplayUnit = "degrees";
		} // end method.

		#endregion


		#region Methods

		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				// Parsed as a double so that fractional values pass. Anything below -90 or above
				// 90 is rejected.
				double d = Double.Parse(strValue);
				if ((d < -90) || (d > 90))
					throw new IndexOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("PIGN averaging window must be a number between -90 and 90.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		} // end method.

		#endregion

	} // end CPIGNAveragingWindowProperty class.
} // end namespace.
