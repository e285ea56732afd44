/*
 * Defines the global Knock Window Start property, defaulting to -10 degrees. The base validation
 * must pass and the value must parse to a number from -360 to 539 inclusive, so 539 is accepted
 * and 540 is rejected with a warning.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using QUATETRA.Common;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockWindowStartProperty.
	/// </summary>
	public class CKnockWindowStartProperty : CCalculationProperty
	{
		public CKnockWindowStartProperty() : base()
		{
            Name = "Knock Window Start";
			Value							=	"-10";
			DisplayUnit						=	"degrees";
			DisplayColor					=	Color.FromArgb(230, 255, 255);
			Scope							=	CalculationPropertyScopes.Global;
		}
		
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				double d = double.Parse(strValue);
				
				// Range of the value for the start must be -360 to 539.
				if (d < -360.0 || d > 539.0)
					throw new ArgumentOutOfRangeException();
			}
			catch
			{
                MessageBox.Show("Knock window start property must be a number between -360 and 539.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			
			return true;
		}
	}
}
