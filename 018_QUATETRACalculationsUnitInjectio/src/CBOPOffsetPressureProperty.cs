/*
 * Defines the offset-pressure setting that CBOP adds to its window average: a float in pressure
 * units with a default of 1, whose validation rejects negative and non-numeric input.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.UnitInjection
{
	public class CBOPOffsetPressureProperty : CCalculationProperty
	{
		#region Constructor

		public CBOPOffsetPressureProperty()
			:
			base()
		{
			try
			{
				this.Name = "Offset Pressure";
				this.Type = CalculationPropertyTypes.Float;
				this.Value = "1";
				this.UnitType = "PRESSURE";
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Parse failures and negative values both end in the inner catch, which shows a prompt and
		/// returns false; zero passes. The outer catch only reports an unexpected error and still
		/// returns true.
		/// </summary>
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				float fOffsetPressure;

				try
				{
					fOffsetPressure = float.Parse(strValue);
					if (fOffsetPressure < 0)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				catch
				{
					MessageBox.Show("Please enter a positive number", "Invalid " + this.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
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
