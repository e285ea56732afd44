using System;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for CFFTEndAngleProperty.
	/// </summary>
	public class CFFTEndAngleProperty : CCalculationProperty
	{
		#region Constructors

		public CFFTEndAngleProperty()
		{
			try
			{
				Name = "FFT End Angle";
				Type = CalculationPropertyTypes.Integer;
				Value = "540";
				DisplayUnit = "degrees";
				Scope = CalculationPropertyScopes.Global;
			}
			catch(Exception err)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion


		#region Class functions

		/// <summary>
		/// Validate the given value.
		/// </summary>
		/// <param name="strValue">String value to validate</param>
		/// <returns>True if the value is valid; false otherwise.</returns>
		protected override bool ValidateValue(string strValue)
		{
			// Starts true, so if the outer handler catches an unexpected error the value is still
			// accepted.
			bool bRet = true;
			try
			{
				// Any failure here, whether a bad format from the base check, a failed Int32.Parse
				// or an out-of-range angle, lands in the same catch and gives the same message.
				try
				{
					if (!base.ValidateValue(strValue))
						// invalid value format
						throw new InvalidCastException();

					// try to parse the value
					int nAngle = Int32.Parse(strValue);
					// Both ends are inclusive: -360 and 540 pass, while 541 or -361 fail.
					if (nAngle < -360 || nAngle > 540)
						// not within range
						throw new ArgumentOutOfRangeException();
				}
				catch
				{
					MessageBox.Show("Please enter an integer between -360 and 540.", "Invalid End Angle",
									MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					bRet = false;
				}
			}
			catch(Exception err)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return bRet;
		}

		#endregion

	}
}
