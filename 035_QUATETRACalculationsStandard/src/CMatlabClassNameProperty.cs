using System;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabClassNameProperty.
	/// </summary>
	public class CMatlabClassNameProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabClassNameProperty()
		{
			base.Name = "Class Name";
			// This default class name is passed to SetupMatlab unchanged unless someone edits it
			// in the properties form.
			base.Value = "Matlab.MatlabClass.1_0";
			base.Type = CalculationPropertyTypes.String;
			base.Display = false;
		}
	}
}
