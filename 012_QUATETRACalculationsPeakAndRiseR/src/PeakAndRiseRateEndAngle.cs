/*
 * Hidden numeric end angle for one test object, stored as text with default "90".
 */
namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class PeakAndRiseRateEndAngle : CCalculationProperty
	{
		public PeakAndRiseRateEndAngle()
		{
			Name = "EndAngle";
			Type = CalculationPropertyTypes.Integer;
			Value = "90";
			Display = false;
			Scope = CalculationPropertyScopes.Global;

		}
	}
}
