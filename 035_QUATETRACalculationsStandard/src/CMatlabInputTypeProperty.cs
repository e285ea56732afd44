using System;

using QUATETRA.Configuration;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabInputTypeProperty.
	/// </summary>
	public class CMatlabInputTypeProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabInputTypeProperty()
		{
			base.Name = "Input Type";
			base.Type = CalculationPropertyTypes.Choice;
			// The default input type; the properties form selects the real type from a list.
			base.Value = "Raw Data";
			base.Display = false;
		}
	}
}
