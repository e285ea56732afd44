/*
 * Defines the global integer property Search Window, 120 degrees by default, which CDwell parses
 * into its window field. Edits pass only if the base check succeeds and the value lies in 0 to 720
 * inclusive.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
	public class CIgnitionSearchWindow : CCalculationProperty
	{
		#region Constructors

		public CIgnitionSearchWindow() : base()
		{
			//-- Set our properties.
			Name = "Search Window";
			Type = CalculationPropertyTypes.Integer;
			DisplayUnit = "degrees";
			Value = "120";
			Scope = CalculationPropertyScopes.Global;
		} // end method.

		#endregion


		#region Methods

		protected override bool ValidateValue(string strValue)
		{
			try
			{
				// Every failure, including a string that Int32.Parse rejects, is caught below and
				// becomes one message and a false result.
				if (!base.ValidateValue(strValue))
					throw new InvalidCastException();

				int iWindow = Int32.Parse(strValue);
				if (iWindow < 0 || iWindow > 720)
					throw new IndexOutOfRangeException();
			}
			catch
			{
				MessageBox.Show("Ignition search window must be an integer between 0 and 720.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		} // end method.

		#endregion

	} // end CIgnitionSearchWindow class.
} // end namespace.
