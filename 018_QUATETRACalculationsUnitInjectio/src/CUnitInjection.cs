using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.UnitInjection
{
	/// <summary>
	/// Provides common routines for unit injection calcuations.
	/// </summary>
	public class CUnitInjection
	{
		/// <summary>
		/// Adds the properties for unit injection, and the injection threshold.
		/// </summary>
		/// <param name="calc">CCalculation to add properties to.</param>
		public static void AddUnitInjectionSettingsProperties(CCalculation calc)
		{
			// The order of adds has no effect on lookups, which go by name. A failure part-way
			// leaves the earlier properties added.
			try
			{
				// Each caller gets fresh instances, so defaults are set per calculation until
				// global values override them.
				calc.GlobalProperties.Add(new CUnitInjectionSettingsProperty());
				calc.GlobalProperties.Add(new CFuelSoundVelocityProperty());
				calc.GlobalProperties.Add(new CInjection1ThresholdProperty());
				calc.GlobalProperties.Add(new CInjection2ThresholdProperty());
				calc.GlobalProperties.Add(new CUseNeedleLiftProperty());
				calc.GlobalProperties.Add(new CUseTangentProperty());
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
