/*
 * Defines the global, pressure-typed upper bound of the low-IMEP band, which CIMEPPctLow reads
 * back by name and parses as a float. ValidateValue accepts a value only if the base check passes
 * and Double.Parse succeeds; any exception shows a warning and yields false.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Definition for the IMEP Low Upper Threshold property.
	/// </summary>
	public class CIMEPLowUpperThresholdProperty : CCalculationProperty
	{
	    public CIMEPLowUpperThresholdProperty()
	    {
	        Name		= "IMEP Low Upper Threshold";
	        // With the lower default of 0, a cycle counts as low when its IMEP lies between 0 and
	        // 50000 inclusive, so an IMEP of 120 counts and 50001 does not.
	        Value		= "50000";
	        UnitType	= "PRESSURE";
	        Scope		= CalculationPropertyScopes.Global;
	    }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // The base check's failure becomes an exception so that it shares the single
                // warning path in the catch.
                if (!base.ValidateValue(strValue))
                    throw new System.InvalidCastException();

                double dValue = Double.Parse(strValue);
                if (dValue < Double.MinValue || dValue > Double.MaxValue)
                    throw new System.ArgumentOutOfRangeException();
            }
            catch
            {
                MessageBox.Show(
                    "IMEP Low upper " +
                    "threshold must be a number between " + Double.MinValue + " and " +
                    Double.MaxValue + ".",
                    "Invalid Property",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }
	}
}
