/*
 * Defines an integer calculation property, "Number Of Coefficients", which defaults to "100" and
 * is not displayed.
 */
namespace QUATETRA.Calculations.Raw {
	using System;
	/// <summary>
	/// Summary description for NumberCoefficients.
	/// </summary>
	public class NumberOfCoefficientsProperty : CCalculationProperty {
		public NumberOfCoefficientsProperty() {
			Name = "Number Of Coefficients";
			Value = "100";
			Type = CalculationPropertyTypes.Integer;
			Display = false;
		}
	}
}
