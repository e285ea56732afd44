/*
 * Presents the knock meter table as a calculation property whose value reads Edit.... Opening it
 * gathers the 18 per-class weighting factors and maximum pressures from sibling properties named
 * with a class suffix. It then picks a display unit and runs CKnockMeterTableForm. On OK it writes
 * the edited values and the chosen unit back.
 */
using System;

using QUATETRA.Common;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for CKnockMeterTableProperty.
	/// </summary>
	public class CKnockMeterTableProperty : CCalculationProperty
	{
		public CKnockMeterTableProperty() : base()
		{
			Name			=	"Knock Meter Table";
			Value			=	"Edit...";
			Type			=	CalculationPropertyTypes.Form;
		}
		
		public override void ShowForm(System.Windows.Forms.IWin32Window owner, System.Drawing.Icon icon)
		{
			CKnockMeterTableForm		form;
			string[]					astrWeightingFactors;
			string[]					astrMaxPressures;

			// Create the return variables
			astrWeightingFactors		=	GetTableColumn("Weighting Factor");
			astrMaxPressures			=	GetTableColumn("Max Pressure");

			// Create the unit		
			string			strUnits	=	"";
			// The unit comes from the class 0 maximum pressure property. If that property is
			// missing or its unit is empty, the PRESSURE display unit is used. If that is also
			// missing, the form gets an empty name.
			CCalculationProperty	prp		=	Calculation.SpecificProperties.Find("Max Pressure0");
            if (prp != null)
                strUnits = prp.DisplayUnit;
			
			// If it's empty, then use the display unit instead
			if (strUnits == "")
			{
				CDisplayUnit	disUnit		=	Units.DisplayUnits.Find("PRESSURE");
				
				if (disUnit != null)
					strUnits = disUnit.DisplayUnit;
			}
			
			// Show the form
			form	=	new CKnockMeterTableForm(icon, astrWeightingFactors, astrMaxPressures, strUnits, Units);

			// Update the properties
			if (form.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
			{
				// Properties that cannot be found are skipped. Every maximum pressure property
				// that is found receives the same unit: the one the user last chose.
				for (int iClass = 0; iClass < form.WeightingFactors.Length; iClass++)
				{
					prp = Calculation.SpecificProperties.Find("Weighting Factor" + iClass);
                    if (prp != null)
                        prp.Value = form.WeightingFactors[iClass];
				}

				for (int iClass = 0; iClass < form.MaxPressures.Length; iClass++)
				{
					prp = Calculation.SpecificProperties.Find("Max Pressure" + iClass);
                    if (prp != null)
                    {
                        prp.Value       = form.MaxPressures[iClass];
                        prp.DisplayUnit = form.Unit;
                    }
				}
			}
		}

		/// <summary>
		/// Names are built with no space before the number, as in Max Pressure3. Classes without a
		/// property leave a null entry.
		/// </summary>
		private string[] GetTableColumn(string strName)
		{
			string[]	astrTable	=	new string[18];
			
			try
			{
				for (int iClass = 0; iClass < 18; iClass++)
				{
					CCalculationProperty	prp		=	Calculation.SpecificProperties.Find(strName + iClass);

					if (prp != null)
					{
						astrTable[iClass]	=	prp.Value;
					}
				}
			}
			catch(Exception excep)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			
			return astrTable;
		}
	}
}
