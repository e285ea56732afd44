namespace QUATETRA.Calculations {
	/// <summary> Defines the calculation types. </summary>
	public enum CalculationTypes {
		/// <summary> Parameter calcualtion type. </summary>
		Parameter	= 0x01,
		/// <summary> Envelope calcualtion type. </summary>
		Envelope	= 0x00,
		/// <summary> Trace calcualtion type. </summary>
		Trace		= 0x02
	}
}
