using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Class for window size calculation properties.
	/// </summary>
	public class CBOPWindowSizeProperty : CCalculationProperty
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CBOPWindowSizeProperty()
		{
			// The default is stored as the string "120" and is read back through the same parsing
			// as user input, so it must stay inside 0 to 720.
			try
			{
				Name = "Window Size";
				Type = CalculationPropertyTypes.Float;
				Value = "120";
				DisplayUnit = "degrees";
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Validates that the property value is valid.
		/// </summary>
		/// <param name="strValue">Value to validate.</param>
		/// <returns>True if the property value is valid, false otherwise.</returns>
		protected override bool ValidateValue(string strValue)
		{
			try
			{
				try
				{
					float f = System.Single.Parse(strValue);
					// Both ends are inclusive, so 0 and 720 are accepted; a non-numeric string,
					// null or an out-of-range value all land in the catch below.
					if (f < 0 || f > 720)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show("Please enter a number between 0 and 720", "Inavlid " + Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

					return false;
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);

			}
			return true;
		}
	}
}
