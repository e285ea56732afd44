/*
 * Defines a global, pressure-typed threshold property that accepts a text value only when the base
 * check passes and the value parses as a double. On rejection it shows a warning box and returns
 * false. CIMEPPctLow registers this property and looks it up by name to use as the lower bound of
 * its low-IMEP band.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Definition for the IMEP Low Lower Threshold property.
	/// </summary>
	public class CIMEPLowLowerThresholdProperty : CCalculationProperty
	{
	    public CIMEPLowLowerThresholdProperty()
	    {
	        // This name must stay exactly as written, because CIMEPPctLow finds the property with
	        // this string.
	        Name		= "IMEP Low Lower Threshold";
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
                // Every failure lands here and is reported instead of rethrown, including the
                // exception raised when the base check fails.
                MessageBox.Show(
                    "IMEP Low lower " +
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
