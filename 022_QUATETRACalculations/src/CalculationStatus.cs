namespace QUATETRA.Calculations {
	/// <summary> Defines the various types of calculation statuses. </summary>
	public enum CalculationStatus {
		/// <summary>Indicates the calculation is waiting to be ready. </summary>
		Waiting	= 0x02,
		/// <summary> Indicates the calculation is ready to be calculated. </summary>
		Ready	= 0x01,
		/// <summary> Indicates the calculation is done. </summary>
		Done	= 0x00
	}
}
