using System;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabNumberOfInputsProperty.
	/// </summary>
	public class CMatlabNumberOfInputsProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabNumberOfInputsProperty()
		{
			base.Name = "Number Of Inputs";
			base.Type = CalculationPropertyTypes.Float;
			// The default is one input; PreCalculate loops over this many entries of the
			// configured input types.
			base.Value = 1.ToString();
			base.Display = false;
		}
	}
}
