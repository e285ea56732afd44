namespace QUATETRA.Calculations.Raw {
  using System;

	using QUATETRA.Calculations;

  /// <summary>
  /// 'Smoothing / Filtering Method' property.
  /// </summary>
	public class SmoothingFilteringMethodProperty : CCalculationProperty {
		#region Construction

    /// <summary>
    /// Initializes an instance of the 'SmoothingFilteringMethodProperty' class.
    /// </summary>
    public SmoothingFilteringMethodProperty() {
			// This name follows the object prefix in each per-object property name, e.g.
			// "Cylinder1 Smoothing / Filtering Method".
			this.Name = "Smoothing / Filtering Method";

			this.Type = CalculationPropertyTypes.Choice;

			this.Value = "None";

			// These strings must match the literals that SmoothingFilteringProperty reads and
			// writes.
			this.ValueList.Add( "None" );
			this.ValueList.Add( "Smooth" );
			this.ValueList.Add( "Fourier Series" );
      this.ValueList.Add( "FIR Filter" );

      this.Display = false;
		}

    #endregion
	}
}
