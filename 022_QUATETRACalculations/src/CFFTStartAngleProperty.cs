using System;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for CFFTStartAngleProperty.
	/// </summary>
	public class CFFTStartAngleProperty : CCalculationProperty
	{
		#region Constructors

		/// <summary>
		/// The default of -180 lies inside the same -360 to 540 window that ValidateValue enforces.
		/// </summary>
		public CFFTStartAngleProperty()
		{
			try
			{
				Name = "FFT Start Angle";
				Type = CalculationPropertyTypes.Integer;
				Value = "-180";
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
				// A bad format, a failed parse and an out-of-range angle all fall into the catch
				// below, so the user sees one message whatever the cause.
				try
				{
					if (!base.ValidateValue(strValue))
						// invalid value format
						throw new InvalidCastException();

					// try to parse the value
					int nAngle = Int32.Parse(strValue);
					// Same inclusive window as the end angle; start and end are never compared to
					// each other here, so a start greater than the end still passes.
					if (nAngle < -360 || nAngle > 540)
						// not within range
						throw new ArgumentOutOfRangeException();
				}
				catch
				{
					MessageBox.Show("Please enter an integer between -360 and 540.", "Invalid Start Angle",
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
