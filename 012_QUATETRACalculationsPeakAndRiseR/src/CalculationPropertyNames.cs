namespace QUATETRA.Calculations.PeakAndRiseRate
{
	/// <summary>
	/// Names of the peak and rise rate properties that other code looks up by text (e.g. the
	/// filters set "&lt;signal&gt; Start Angle Type").
	/// </summary>
	public class CalculationPropertyNames
	{
		/// <summary> Base name of the per-object start angle type property. </summary>
		public const string StartAngleType = "Start Angle Type";
	}
}
