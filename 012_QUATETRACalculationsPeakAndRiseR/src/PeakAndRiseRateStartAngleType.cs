using System;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	/// <summary>
	/// A settable calculation property.  The valid values are 'StartOfCycle', 'Value' or 'Ignition'.
	/// This defines whether to use the start of cycle, the user specified angle
	/// or the ignition angle as the start angle.
	/// </summary>
	public class PeakAndRiseRateStartAngleType : CCalculationProperty
	{
		/// <summary>
		/// The names are used as the property's list values, so renaming a member changes the
		/// stored strings.
		/// </summary>
		public enum Types
		{
			StartOfCycle,
			Value,
			Ignition,
		}

		public PeakAndRiseRateStartAngleType()
		{
			this.Name = CalculationPropertyNames.StartAngleType;
			this.Type = CalculationPropertyTypes.Choice;
			// The list holds "StartOfCycle", "Value" and "Ignition" in declaration order.
			this.ValueList.AddRange(Enum.GetNames(typeof(Types)));
			this.Value = Types.StartOfCycle.ToString();
			this.Scope = CalculationPropertyScopes.Local;
			this.Display = false;
		}
	}
}
