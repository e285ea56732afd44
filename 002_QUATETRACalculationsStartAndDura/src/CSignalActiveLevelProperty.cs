/*
 * Defines a global choice property named "Signal Active Level" that offers "High" and "Low",
 * starts with display switched off and uses a cornflower-blue display color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace QUATETRA.Calculations.StartAndDuration {
	public class CSignalActiveLevelProperty : CCalculationProperty {
		public CSignalActiveLevelProperty() {
			try {
				base.Name = "Signal Active Level";
				base.Type = CalculationPropertyTypes.Choice;
				// The starting value "High" is the first of the two entries added to ValueList
				// below.
				base.Value = "High";
				base.ValueList.Add("High");
				base.ValueList.Add("Low");
				base.DisplayColor = Color.CornflowerBlue;
				base.Display = false;
				base.Scope = CalculationPropertyScopes.Global;
			} catch (Exception Ex) {
				// Alert anyone who may be watching...
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Test Systems.\n\n" + Ex.ToString(), "Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

		}
	}
}
