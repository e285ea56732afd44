/*
 * Defines the global Knock Window End property, defaulting to 60 degrees. It accepts a value only
 * if the base check passes and the value parses to a number from -360 to 539 inclusive. Any
 * failure, of whatever kind, shows the same warning and returns false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QUATETRA.Common;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockWindowEndProperty.
	/// </summary>
	public class CKnockWindowEndProperty : CCalculationProperty
	{
		public CKnockWindowEndProperty() : base()
		{
            Name = "Knock Window End";
			Value			=	"60";
			DisplayUnit		=	"degrees";
			DisplayColor	=	Color.FromArgb(230, 255, 255);
			Scope			=	CalculationPropertyScopes.Global;
		}
		
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				double d = double.Parse(strValue);
				
				// Range of the value for the end must be -360 to 539.
				if (d < -360.0 || d > 539.0)
					throw new ArgumentOutOfRangeException();
			}
			catch
			{
                MessageBox.Show("Knock window end property must be a value between -360 and 539.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			
			return true;
		}
	}
}
