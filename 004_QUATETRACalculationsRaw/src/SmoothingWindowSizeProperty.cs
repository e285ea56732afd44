namespace QUATETRA.Calculations.Raw {
	using System;

	using QUATETRA.Calculations;

  /// <summary>
  /// 'Smoothing Window Size' property.
  /// </summary>
  public class SmoothingWindowSizeProperty : CCalculationProperty {
    #region Construction

    /// <summary>
    /// Initializes an instance of the 'SmoothingWindowSizeProperty' class.
    /// </summary>
    public SmoothingWindowSizeProperty() {
			// Per-object properties are named with this text after the object prefix, e.g.
			// "Generic5 Smoothing Window Size".
			this.Name = "Smoothing Window Size";

      this.Type = CalculationPropertyTypes.Integer;

			// The default of 5 lies within the accepted range of odd sizes from 3 to 65.
			this.Value = "5";

      this.Display = false;
		}

    #endregion
	}
}
