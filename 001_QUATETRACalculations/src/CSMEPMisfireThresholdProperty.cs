/*
 * Defines a global, pressure-typed SMEP misfire threshold with a default of 0. ValidateValue runs
 * the base check first and then Double.Parse. Any exception from either step is caught, a warning
 * box is shown, and false is returned, so invalid text is rejected rather than stored.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Definition for the SMEP Misfire Threshold property.
	/// </summary>
	public class CSMEPMisfireThresholdProperty : CCalculationProperty
	{
	    public CSMEPMisfireThresholdProperty()
	    {
	        Name		= "SMEP Misfire Threshold";
	        Value		= "0";
	        UnitType	= "PRESSURE";
	        Scope		= CalculationPropertyScopes.Global;
	    }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                    throw new System.InvalidCastException();

                // Double.Parse without a format provider uses the current culture, so the accepted
                // decimal separator depends on the machine's settings.
                double dValue = Double.Parse(strValue);
                if (dValue < Double.MinValue || dValue > Double.MaxValue)
                    throw new System.ArgumentOutOfRangeException();
            }
            catch
            {
                MessageBox.Show(
                    "SMEP Misfire threshold must be a number between " +
                    Double.MinValue + " and " + Double.MaxValue + ".",
                    "Invalid Property",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }
	}
}
