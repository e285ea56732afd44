/*
 * Defines the global, pressure-typed misfire threshold that CIMEPPctMis looks up by this exact
 * name and parses as a float. In CIMEPPctMis, a cycle counts as a misfire when its IMEP is
 * strictly below this value. Validation accepts text only if the base check passes and
 * Double.Parse succeeds, and otherwise warns and returns false.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Definition for the IMEP Misfire Threshold property.
	/// </summary>
	public class CIMEPMisfireThresholdProperty : CCalculationProperty
	{
	    public CIMEPMisfireThresholdProperty()
	    {
	        Name		= "IMEP Misfire Threshold";
	        // With the default of 0, only cycles with negative IMEP count as misfires, and a cycle
	        // at exactly 0 does not.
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

                double dValue = Double.Parse(strValue);
                if (dValue < Double.MinValue || dValue > Double.MaxValue)
                    throw new System.ArgumentOutOfRangeException();
            }
            catch
            {
                MessageBox.Show(
                    "IMEP Misfire threshold must be a number between " +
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
