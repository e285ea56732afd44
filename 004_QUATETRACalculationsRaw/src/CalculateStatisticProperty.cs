/*
 * Defines a boolean calculation property, "Calculate Statistic", that defaults to off.
 */
using System;

namespace QUATETRA.Calculations.Raw
{
	public class CalculateStatisticProperty : CCalculationProperty
	{
		public CalculateStatisticProperty()
		{
			Name = "Calculate Statistic";
			Type = CalculationPropertyTypes.Boolean;
			Value = "0";
		}
	}
}
