namespace QUATETRA.Calculations.Raw {
  using System;

	using QUATETRA.Calculations;

  /// <summary>
  /// 'Statistic' property.
  /// </summary>
  public class StatisticProperty : CCalculationProperty {
		#region Construction

    /// <summary>
    /// Initializes an instance of the 'StatisticProperty' class.
    /// </summary>
    public StatisticProperty() {
			// A list property whose value must be one of the three entries below.
			this.Name = "Statistic";

			this.Type = CalculationPropertyTypes.Choice;

			this.Value = "Average";

			this.ValueList.Add( "Average" );
			this.ValueList.Add( "Minimum" );
			this.ValueList.Add( "Maximum" );
		}

    #endregion
	}
}
