using System;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	/// <summary>
	/// A settable calculation property holding the user specified start angle.
	/// </summary>
	public class PeakAndRiseRateStartAngle : CCalculationProperty
	{
		/// <summary>
		/// Defaults to "-90", the same fallback value the dialog shows.
		/// </summary>
		public PeakAndRiseRateStartAngle() : base()
		{
			this.Name = "StartAngle";
			this.Type = CalculationPropertyTypes.Float;
			this.Value = "-90";
			// Hidden from display; set through the dialog only.
			this.Display = false;
			this.Scope = CalculationPropertyScopes.Local;
		}
	}
}
