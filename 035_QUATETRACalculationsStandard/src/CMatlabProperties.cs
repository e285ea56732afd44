using System;
using System.Windows.Forms;
using System.Drawing;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabProperties.
	/// </summary>
	public class CMatlabProperties : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabProperties()
		{
			base.Name = "Matlab Properties";
			base.Type = CalculationPropertyTypes.Form;
			base.Value = "Edit...";
		}

		/// <summary>
		/// Shows the properties form.
		/// </summary>
		/// <param name="owner">Owner form.</param>
		/// <param name="icon">Icon to display for this form.</param>
		override public void ShowForm(System.Windows.Forms.IWin32Window owner, System.Drawing.Icon icon)
		{
			// Create the Matlab properties
			MatlabProperties p = new MatlabProperties();

			// Get data from the calculation
			p.FromCalculation(base.Calculation);

			CMatlabPropertiesForm f = new CMatlabPropertiesForm(p, base.Units);
			f.Icon = icon;

			// Values are written back to the calculation only when the dialog returns OK.
			if (f.ShowDialog(owner) == DialogResult.OK)
			{
				// Save the data to the calculation
				p.ToCalculation(base.Calculation);
			}
		}
	}
}
