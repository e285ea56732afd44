namespace QUATETRA.Calculations {
	/// <summary> Defines the sources of calculations properties. </summary>
	public enum CalculationPropertySources {
		/// <summary> A formula </summary>
		Formula		= 0x00,
		/// <summary> A reference to a table </summary>
		Table		= 0x01,
		/// <summary> A value </summary>
		Value		= 0x02
	}
}
