using System;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabFunctionNameProperty.
	/// </summary>
	public class CMatlabFunctionNameProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabFunctionNameProperty()
		{
			base.Name = "Function Name";
			base.Type = CalculationPropertyTypes.String;
			// The default routine name; it is hidden from the grid and edited through the
			// properties form.
			base.Value = "Matlab";
			base.Display = false;
		}
	}
}
