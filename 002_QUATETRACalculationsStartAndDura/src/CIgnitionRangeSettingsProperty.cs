using System;
using System.Windows.Forms;
using System.Drawing;

using QUATETRA.Common;				// For CObject
using QUATETRA.Calculations;		// For CCalculationProperty

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Class that provides the base configurable properties associated with the Ignition Range calculation.
	/// </summary>
	public class CIgnitionRangeSettingsProperty : CCalculationProperty
	{
		#region Public Members
		/// <summary>
		/// Constructor for the Ignition Range Settings property.
		/// </summary>
		public CIgnitionRangeSettingsProperty()
		{
            // Any exception thrown while setting these fields is reported in a message box rather
            // than rethrown, so the object can be left part-initialised.
            try
            {
                Name = "Ignition Range Settings";
                Type = CalculationPropertyTypes.Form;
                // The value is only the editor button text; the real settings are kept as separate
                // global properties.
                Value = "Edit...";
                DisplayColor = Color.CornflowerBlue;

                //  The scope is global.
                Scope = CalculationPropertyScopes.Global;
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		} // End of the constructor.

		/// <summary>
		/// Method that display the form that allows the configuration of the properties.
		/// </summary>
		/// <param name="owner">The window that owns the opening form.</param>
		/// <param name="icon">The icon to use for the form.</param>
		public override void ShowForm(IWin32Window owner, Icon icon)
		{
            // Any failure while loading or saving is reported in a message box, so some properties
            // may already have been saved when an error stops the rest.
            try
            {
                //  Get the default pilot and main ignition properties.
                string defaultPilot1Start = GetProperty(new CIgnitionPilot1StartAngleProperty());
                string defaultPilot1End = GetProperty(new CIgnitionPilot1EndAngleProperty());
                string defaultPilot2Start = GetProperty(new CIgnitionPilot2StartAngleProperty());
                string defaultPilot2End = GetProperty(new CIgnitionPilot2EndAngleProperty());
                string defaultMainStart = GetProperty(new CIgnitionMainStartAngleProperty());
                string defaultMainEnd = GetProperty(new CIgnitionMainEndAngleProperty());
                string defaultPost1Start = GetProperty(new CIgnitionPost1StartAngleProperty());
                string defaultPost1End = GetProperty(new CIgnitionPost1EndAngleProperty());
                string defaultPost2Start = GetProperty(new CIgnitionPost2StartAngleProperty());
                string defaultPost2End = GetProperty(new CIgnitionPost2EndAngleProperty());

                //  Get the active levels and thresholds.
                string[] strActiveLevels = GetProperties(new CActiveLevelProperty());
                // This is the list of allowed choices, not the current per-coil values read just
                // above.
                string[] astrActiveLevels = GetValueListArray(new CActiveLevelProperty());
                string[] astrLowToHighThresholds = GetProperties(new CLowToHighThresholdProperty());
                string[] astrHighToLowThresholds = GetProperties(new CHighToLowThresholdProperty());

                //  Create an instance of the form.
                CIgnitionRangePropertiesForm form = new CIgnitionRangePropertiesForm(icon, Name, "IgnitionCoil", 16, defaultPilot1Start, defaultPilot1End, defaultPilot2Start, defaultPilot2End,
                                                                                        defaultMainStart, defaultMainEnd, defaultPost1Start, defaultPost1End, defaultPost2Start, defaultPost2End, strActiveLevels,
                                                                                        astrActiveLevels, astrLowToHighThresholds, astrHighToLowThresholds);

                //  Show the properties form as a modal dialog.
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    SetProperty(new CIgnitionPilot1StartAngleProperty(), form.Pilot1Start);
                    SetProperty(new CIgnitionPilot1EndAngleProperty(), form.Pilot1End);
                    SetProperty(new CIgnitionPilot2StartAngleProperty(), form.Pilot2Start);
                    SetProperty(new CIgnitionPilot2EndAngleProperty(), form.Pilot2End);
                    SetProperty(new CIgnitionMainStartAngleProperty(), form.MainStart);
                    SetProperty(new CIgnitionMainEndAngleProperty(), form.MainEnd);
                    SetProperty(new CIgnitionPost1StartAngleProperty(), form.Post1Start);
                    SetProperty(new CIgnitionPost1EndAngleProperty(), form.Post1End);
                    SetProperty(new CIgnitionPost2StartAngleProperty(), form.Post2Start);
                    SetProperty(new CIgnitionPost2EndAngleProperty(), form.Post2End);

                    //  Save the active levels and thresholds as global properties.
                    SetProperties(new CActiveLevelProperty(), form.ActiveLevels);
                    // The thresholds are saved per coil under names such as "IgnitionCoil3 Low To
                    // High...", matching the names that GetProperties reads.
                    SetProperties(new CLowToHighThresholdProperty(), form.LowToHighThresholds);
                    SetProperties(new CHighToLowThresholdProperty(), form.HighToLowThresholds);
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		} // End of ShowForm method.
		#endregion

		#region Private Members
		/// <summary>
		/// Method that gets a global property.  If the global property
		/// is not found, the property value is returned.
		/// </summary>
		private string GetProperty(CCalculationProperty property)
		{
            //  Assume the global property isn't found.
            string strValue = property.Value;

            // If the lookup throws, the message box is shown and the property's own default is
            // still returned.
            try
            {
                //  See if the global property exists.
                CCalculationProperty found = Calculation.GlobalProperties.Find(property.Name);

                //  If it exists, then set the local property's value to the global property's value.
                if (found != null)
                {
                    // A stored global value always takes precedence over the default in the
                    // property object.
                    strValue = found.Value;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return strValue;
		} // End of the GetProperty method.

		/// <summary>
		/// Method that sets a global property.  If the global property
		/// does not exist, a new property is created.
		/// </summary>
		private void SetProperty(CCalculationProperty property, string strValue)
		{
            try
            {
                //  See if the global property exists.
                CCalculationProperty found = Calculation.GlobalProperties.Find(property.Name);

                //  If it doesn't exist, add it; otherwise set the global property's value.
                if (found == null)
                {
                    // The caller's property instance is itself added to the global list, so the
                    // caller should not reuse it after this call.
                    property.Value = strValue;
                    Calculation.GlobalProperties.Add(property);
                }
                else
                {
                    found.Value = strValue;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		} // End of the SetProperty method.

        /// <summary>
        /// Returns one value per coil, always sixteen entries, with index 0 for coil 1; a coil with
        /// no stored value gets the property's default.
        /// </summary>
        private string[] GetProperties(CCalculationProperty property)
        {
            //  Assume we have 16 to find.
            string[] astrProperties = new string[16];

            // If a lookup throws partway through, the remaining entries stay null.
            try
            {
                //  Go find all the properties.
                for (int i = 0; i < 16; ++i)
                {
                    // See if the global property exists.
                    CCalculationProperty found = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", "IgnitionCoil", i + 1, property.Name));

                    //  If it exists, then set the local property's value to the global property's value.
                    if (found == null)
                    {
                        astrProperties[i] = property.Value;
                    }
                    else
                    {
                        astrProperties[i] = found.Value;
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return astrProperties;
        }

        /// <summary>
        /// Expects at least sixteen values, with index 0 for coil 1; a shorter array throws and is
        /// caught below, leaving the earlier coils already saved.
        /// </summary>
        private void SetProperties(CCalculationProperty property, string[] astrValues)
        {
            try
            {
                //  Go set all the properties.
                for (int i = 0; i < 16; ++i)
                {
                    // See if the global property exists.
                    CCalculationProperty found = Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", "IgnitionCoil", i + 1, property.Name));

                    //  If it doesn't exist, then create it as a new global property.
                    if (found == null)
                    {
                        // Copies the template so that each coil gets its own property object
                        // instead of sharing one instance.
                        found = new CCalculationProperty(property);
                        // Prefixes the copied name with the coil, so index 0 becomes
                        // "IgnitionCoil1 " followed by the base name, which is the same name
                        // format used for the lookup.
                        found.Name = string.Format("{0}{1} {2}", "IgnitionCoil", i + 1, found.Name);
                        Calculation.GlobalProperties.Add(found);
                    }

                    // Runs for both existing and newly created properties, so every coil is
                    // overwritten on each save.
                    found.Value = astrValues[i];
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Produces an array of string properties based on a list of numeric properties.
        /// </summary>
        /// <param name="property">A numeric property value list of which to create the array.</param>
        /// <returns>A collection of value list items.</returns>
        private string[] GetValueListArray(CCalculationProperty property)
        {
            // The array is sized before sorting, so it matches the list count even if the sort
            // fails, though the entries would then be left null.
            string[] astr = new string[property.ValueList.Count];

            try
            {
                // First we'll sort the list just because.
                property.ValueList.Sort();

                // Fill the string array.
                for (int i = 0; i < property.ValueList.Count; ++i)
                {
                    // The items are converted with ToString, so the form receives the sorted
                    // values as text.
                    astr[i] = property.ValueList[i].ToString();
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Vendor, Inc.\n\n" + Ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return astr;
        }
		#endregion
	} // End of CIgnitionRangeSettingsProperty class.
} // End of QUATETRA.Calculations.StartAndDuration namespace.
