/*
 * Defines the "Start" percentage property, default 0. Values are checked the same way, against an
 * inclusive 0 to 100 range.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Configuration;
using System.Windows.Forms;

namespace Calculations.DualZoneHR
{
	public class DZHR_BURNStartProperty : CCalculationProperty
	{
		public DZHR_BURNStartProperty()
		{
			this.Name = "Start";
			this.Value = "0";
			this.UnitType = "PERCENTAGE";
		}

		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				// Parsing uses the current culture. "100" passes, while "100.5", "-1" or text
				// shows the warning and returns false.
				double num = double.Parse(strValue);

				if (num < 0 || num > 100)
				{
					throw new IndexOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("DZHRBURN start must be a value between 0 and 100.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}
	}
}
