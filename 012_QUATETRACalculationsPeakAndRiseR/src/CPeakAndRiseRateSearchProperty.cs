/*
 * Hidden global choice of a test object's search region, offering the two texts that
 * PeakAndRiseRate.SetProperties recognises.
 */
namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class CPeakAndRiseRateSearchProperty : CCalculationProperty
	{
		public CPeakAndRiseRateSearchProperty()
		{
			Name = "Peak And Rise Rate Search Region";
			Value = "Limited ( -90 to 90 )";
			ValueList.Add("Limited ( -90 to 90 )");
			ValueList.Add("Entire Engine Cycle");
			Scope = CalculationPropertyScopes.Global;
			Display = false;
		}		
	}
}
