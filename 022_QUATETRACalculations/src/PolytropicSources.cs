namespace QUATETRA.Calculations
{
	/// <summary> Defines the various types of polytropic sources. </summary>
	public enum PolytropicSources {
		/// <summary> A fixed value for polytropic. </summary>
		Fixed		= 0x01,
		/// <summary> A calculated value for polytropic. </summary>
		Calculated	= 0x00
	}
}
