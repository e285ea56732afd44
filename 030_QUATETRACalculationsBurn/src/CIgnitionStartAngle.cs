/*
 * Defines the global integer property Search Start Angle, -60 degrees by default, where CDwell
 * starts scanning for the coil edge after it subtracts the additional window. Accepted values run
 * from -360 to 540.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
	public class CIgnitionStartAngle : CCalculationProperty
	{
		#region Constructors

		public CIgnitionStartAngle() : base()
		{
			//-- Set our properties.
			Name = "Search Start Angle";
			DisplayUnit = "degrees";
			Type = CalculationPropertyTypes.Integer;
			Value = "-60";
			Scope = CalculationPropertyScopes.Global;
		} // end method.


		#endregion


		#region Methods

		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();
				// With both defaults, CDwell begins its scan at -60 − 60 = -120.
				int iAngle = Int32.Parse(strValue);
				if (iAngle < -360 || iAngle > 540)
					throw new IndexOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Ignition start angle must be an integer between -360 and 540.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		} // end method.

		#endregion

	} // end CIgnitionStartAngle class.
} // end namespace.
