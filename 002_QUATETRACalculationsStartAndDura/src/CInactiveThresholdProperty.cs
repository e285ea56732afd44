using System;

using System.Windows.Forms;

using QUATETRA.Common;				// For CObject
using QUATETRA.Calculations;		// For CCalculationProperty


namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Class that provides the device inactive threshold properties for the Ignition Range calculation.
    /// </summary>
    public class CInactiveThresholdProperty : CCalculationProperty
	{
		#region Public Members
		/// <summary>
		/// Constructor for the Inactive Threshold property.
		/// </summary>
		public CInactiveThresholdProperty()
		{
            try
            {
                // The name is the lookup key in the global property list, so changing it separates
                // this property from values already saved.
                Name = "Inactive Threshold";
                Scope = CalculationPropertyScopes.Global;
                // This is the default used when no global value with this name exists.
                Value = "5";
                // Not shown to the user, so this value cannot be edited through the displayed
                // properties.
                Display = false;
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		} // End of the constructor.
		#endregion
	} // End of CInactiveThresholdProperty class.
} // End of QUATETRA.Calculations.StartAndDuration namespace.
