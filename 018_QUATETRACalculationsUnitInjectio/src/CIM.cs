using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Class for calculating IM (Start of Nozzle Movement).
	/// </summary>
	public class CIM : CCalculation
	{
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public CIM()
		{
			try
			{
				// Unlike DOI and EOI, this does not call AddUnitInjectionSettingsProperties, so no
				// shared properties are registered here.
				Name = "IM";
				//MEL-660 || Set the type and type category;
				Settings.Type = CalculationTypes.Parameter;
				Settings.Group = "Unit Injection";
				Settings.EnableInjection = true;
				Settings.UnitType = "ANGLE";
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
