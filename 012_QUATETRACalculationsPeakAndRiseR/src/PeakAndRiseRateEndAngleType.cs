/*
 * Hidden choice of how a test object's window ends: at the end of the cycle, or at its separate
 * end angle value.
 */
using System;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class PeakAndRiseRateEndAngleType : CCalculationProperty
	{
		public enum Types
		{
			EndOfCycle,
			Value
		}

		public PeakAndRiseRateEndAngleType()
		{
			Name = "End Angle Type";
			Type = CalculationPropertyTypes.Choice;
			ValueList.AddRange(Enum.GetNames(typeof(Types)));
			ValueList.Add(Types.EndOfCycle.ToString());
			// Starts as EndOfCycle, the first enum name.
			Value = ValueList[0].ToString();
			Scope = CalculationPropertyScopes.Global;
			Display = false;
		}
	}
}
