namespace QUATETRA.Calculations.Signal
{
	/// <summary> Defines the name prefixes of the generic signals. </summary>
	public enum enumGenericSignalName
	{
		/// <summary> A generic signal, numbered 1 to 32 after the prefix. </summary>
		eGeneric
	}
}
