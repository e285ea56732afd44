using System;

using System.Windows.Forms;

using QUATETRA.Common;				// For CObject
using QUATETRA.Calculations;		// For CCalculationProperty


namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// Class that provides the device inactive detection properties for the Ignition Range calculation.
    /// </summary>
    public class CInactiveDetectionProperty : CCalculationProperty
	{
		#region Public Members
		/// <summary>
		/// Constructor for the Inactive Detection property.
		/// </summary>
		public CInactiveDetectionProperty()
		{
            try
            {
                // The name is the key used by Find in the global property list, so renaming it
                // loses any stored value.
                Name = "Inactive Detection";
                Scope = CalculationPropertyScopes.Global;
                // This is the default used when no global value is stored.
                Value = "80";
                // Hidden from the property display; only the default applies unless it is set
                // elsewhere.
                Display = false;
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		} // End of the constructor.
		#endregion
	} // End of CInactiveDetectionProperty class.
} // End of QUATETRA.Calculations.StartAndDuration namespace.
