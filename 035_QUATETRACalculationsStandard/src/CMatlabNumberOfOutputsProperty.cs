using System;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabNumberOfOutputsProperty.
	/// </summary>
	public class CMatlabNumberOfOutputsProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabNumberOfOutputsProperty()
		{
			base.Name = "Number Of Outputs";
			base.Type = CalculationPropertyTypes.Float;
			// With the default of zero outputs, every calculation number fails its output check
			// until outputs are configured.
			base.Value =  0.ToString();
			base.Display = false;
		}
	}
}
