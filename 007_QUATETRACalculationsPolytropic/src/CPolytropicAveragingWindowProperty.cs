/*
 * Defines the global "Polytropic Averaging Window Size" property, defaulting to 0 degrees and
 * shown in a tinted colour. POLYC and POLYE look it up by this name in GlobalProperties.
 * Validation accepts only integer text from 0 to 360 inclusive; any other value shows a warning
 * box and returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Polytropic
{
	[Serializable]
	public class CPolytropicAveragingWindowProperty : CCalculationProperty
	{
		#region Construction / Destruction
		public CPolytropicAveragingWindowProperty()
		{
			this.Name = "Polytropic Averaging Window Size";
			this.Value = "0";
			this.DisplayUnit = "degrees";
			this.DisplayColor = Color.FromArgb(255, 230, 255);
			// Global scope is why the calculations search GlobalProperties rather than
			// SpecificProperties for it.
			this.Scope = CalculationPropertyScopes.Global;
			this.Type = CalculationPropertyTypes.Float;
		}
		#endregion

		#region Virtual Methods
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				if (!base.ValidateValue(strValue))
				{
					throw new InvalidCastException();
				}

				int i = int.Parse(strValue);
				// Inclusive bounds: 0 and 360 pass, and a negative width is rejected.
				if (i < 0 || i > 360)
				{
					throw new ArgumentOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("Polytropic averaging window must be an integer between 0 and 360.",
					"Invalid Property",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		#endregion
	}
}
