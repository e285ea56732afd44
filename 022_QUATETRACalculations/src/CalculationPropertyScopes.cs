namespace QUATETRA.Calculations {
	/// <summary> Defines the values for calculation scopes. </summary>
	public enum CalculationPropertyScopes {
		/// <summary> Unknown, or undefined scope. </summary>
		Unknown		= 0x03,
		/// <summary> Local scope. </summary>
		Local		= 0x02,
		/// <summary> Inherited scope. </summary>
		Inherited	= 0x01,
		/// <summary> Global scope. </summary>
		Global		= 0x00
	};
}
