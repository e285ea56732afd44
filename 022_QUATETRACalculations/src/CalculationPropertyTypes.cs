using System;

namespace QUATETRA.Calculations {
	/// <summary>
	///		Defines the types of the values
	///		of a calculation Calculation Property
	/// </summary>
	public enum CalculationPropertyTypes {
		/// <summary> Indicates the value is a boolean. </summary>
		Boolean		= 0x00,
		/// <summary> Indicates the value is a string choice. </summary>
		Choice		= 0x01,
		/// <summary> Indicates the value is a float. </summary>
		Float		= 0x02,
		/// <summary> Indicates the value is a form string. </summary>
		Form		= 0x03,
		/// <summary> Indicates the value is an integer. </summary>
		Integer		= 0x04,
		/// <summary> Indicates the value is a string. </summary>
		String		= 0x05
	}
}
