/*
 * Backs the "Injection Range Settings" entry, a global form-type calculation property whose value
 * is only the text "Edit...". ShowForm reads the current injection range settings from the
 * calculation's global property collection, shows them in a dialog for 16 injectors, and writes
 * every value back only when the dialog returns OK. Single settings are stored under the
 * property's own name, and per-injector settings are stored under names such as "Injector1
 * Polarity". Only the two set helpers add entries to the collection; the get helpers only read it.
 * Every method shows an exception in a message box and swallows it, so callers still get defaults
 * or partly filled arrays.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Configuration;
using QUATETRA.Common;

namespace QUATETRA.Calculations.StartAndDuration
{
    public class CInjectionRangeSettingsProperty : CCalculationProperty
    {
        public CInjectionRangeSettingsProperty()
        {
            try
            {
                //Setup the calculation property
                this.Name = "Injection Range Settings";
                this.Type = CalculationPropertyTypes.Form;
                // The value is only the text shown for this entry; the actual settings live in
                // other global properties that ShowForm reads and writes.
                this.Value = "Edit...";
                this.DisplayColor = Color.CornflowerBlue;
                this.Scope = CalculationPropertyScopes.Global;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void ShowForm(IWin32Window owner, Icon icon)
        {
            try
            {
                // Each getter gets a fresh instance only for its name and default value, and that
                // instance is never stored.
                string strPilot1Start = GetProperty(new CInjectionPilot1StartAngleProperty());
                string strPilot1End = GetProperty(new CInjectionPilot1EndAngleProperty());

                string strPilot2Start = GetProperty(new CInjectionPilot2StartAngleProperty());
                string strPilot2End = GetProperty(new CInjectionPilot2EndAngleProperty());

                string strMainStart = GetProperty(new CInjectionMainStartAngleProperty());
                string strMainEnd = GetProperty(new CInjectionMainEndAngleProperty());

                string strPost1Start = GetProperty(new CInjectionPost1StartAngleProperty());
                string strPost1End = GetProperty(new CInjectionPost1EndAngleProperty());

                string strPost2Start = GetProperty(new CInjectionPost2StartAngleProperty());
                string strPost2End = GetProperty(new CInjectionPost2EndAngleProperty());

                // Per-injector settings come back as 16-entry arrays, and the matching value lists
                // give the dialog its allowed choices.
                string[] astrActiveLevels = GetProperties(new CActiveLevelProperty());
                string[] astrActiveLevelsList = GetValueListArray(new CActiveLevelProperty());

                string[] astrPolarity = GetProperties(new CPolarityProperty());
                string[] astrPolarityList = GetValueListArray(new CPolarityProperty());

                string strThresholdUnitType = GetProperty(new CInjectionThresholdUnitTypeProperty());
                string strThresholdUnits = GetProperty(new CInjectionThresholdUnitsProperty());

                string[] astrLowToHighThreshold = GetProperties(new CLowToHighThresholdProperty());
                string[] astrHighToLowThreshold = GetProperties(new CHighToLowThresholdProperty());

                string[] astrActiveStart = GetProperties(new CActiveStartProperty());

                string[] astrActiveDetection = GetProperties(new CActiveDetectionProperty());
                string[] astrInactiveDetection = GetProperties(new CInactiveDetectionProperty());
                string[] astrInactiveThreshold = GetProperties(new CInactiveThresholdProperty());

                // The prefix "Injector" and the count 16 must match the literals in GetProperties
                // and SetProperties, which build keys from "Injector1 <name>" to "Injector16
                // <name>". Changing only one of them misaligns the arrays.
                CInjectionRangePropertiesForm form = new CInjectionRangePropertiesForm(icon, this.Name, "Injector"
                    , 16, 
                    strPilot1Start, strPilot1End, strPilot2Start, strPilot2End, strMainStart, strMainEnd, strPost1Start, strPost1End, strPost2Start, strPost2End,
                    astrActiveLevels, astrActiveLevelsList, astrPolarity, astrPolarityList, strThresholdUnitType, strThresholdUnits,
                    astrLowToHighThreshold, astrHighToLowThreshold, astrActiveStart, astrActiveDetection, astrInactiveDetection, astrInactiveThreshold, this.Units);

                // Nothing is written unless the dialog returns OK, so Cancel leaves the global
                // collection as it was.
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    this.SetProperty(new CInjectionPilot1StartAngleProperty(), form.Pilot1Start);
                    this.SetProperty(new CInjectionPilot1EndAngleProperty(), form.Pilot1End);
                    this.SetProperty(new CInjectionPilot2StartAngleProperty(), form.Pilot2Start);
                    this.SetProperty(new CInjectionPilot2EndAngleProperty(), form.Pilot2End);
                    this.SetProperty(new CInjectionMainStartAngleProperty(), form.MainStart);
                    this.SetProperty(new CInjectionMainEndAngleProperty(), form.MainEnd);
                    this.SetProperty(new CInjectionPost1StartAngleProperty(), form.Post1Start);
                    this.SetProperty(new CInjectionPost1EndAngleProperty(), form.Post1End);
                    this.SetProperty(new CInjectionPost2StartAngleProperty(), form.Post2Start);
                    this.SetProperty(new CInjectionPost2EndAngleProperty(), form.Post2End);

                    // Each array from the form must hold at least 16 entries, because
                    // SetProperties indexes it from 0 to 15.
                    this.SetProperties(new CActiveLevelProperty(), form.ActiveLevels);
                    this.SetProperties(new CPolarityProperty(), form.Polarity);

                    this.SetProperty(new CInjectionThresholdUnitTypeProperty(), form.ThresholdUnitType);
                    this.SetProperty(new CInjectionThresholdUnitsProperty(), form.ThresholdUnits);
                    this.SetProperties(new CLowToHighThresholdProperty(), form.LowToHighThresholds);
                    this.SetProperties(new CHighToLowThresholdProperty(), form.HighToLowThresholds);

                    this.SetProperties(new CActiveStartProperty(), form.ActiveStart);

                    this.SetProperties(new CActiveDetectionProperty(), form.ActiveDetection);
                    this.SetProperties(new CInactiveDetectionProperty(), form.InactiveDetection);
                    this.SetProperties(new CInactiveThresholdProperty(), form.InactiveThreshold);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the stored value of the global property with the same name, or the passed
        /// instance's constructor default when there is none. For example, with no "Injection
        /// Threshold Units" entry yet it returns "%". After an exception it also returns the
        /// default.
        /// </summary>
        private string GetProperty(CCalculationProperty property)
        {
            string strValue = property.Value;

            try
            {
                CCalculationProperty value = this.Calculation.GlobalProperties.Find(property.Name);
                if (value != null)
                {
                    strValue = value.Value;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return strValue;
        }

        /// <summary>
        /// Updates an existing entry in place. When the name is absent, the passed instance itself
        /// is given the value and added, so callers pass a new instance each time rather than one
        /// they keep using.
        /// </summary>
        private void SetProperty(CCalculationProperty property, string strValue)
        {
            try
            {
                CCalculationProperty value = this.Calculation.GlobalProperties.Find(property.Name);
                if (value == null)
                {
                    property.Value = strValue;
                    this.Calculation.GlobalProperties.Add(property);
                }
                else
                {
                    value.Value = strValue;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads 16 per-injector values keyed "Injector&lt;n&gt; &lt;name&gt;", with n from 1 to
        /// 16. For instance, a missing "Injector3 Low To High Threshold" yields that property's
        /// default "5". If an exception stops the loop, the remaining slots stay null.
        /// </summary>
        private string[] GetProperties(CCalculationProperty property)
        {
            string[] astr = new string[16];

            try
            {
                for (int i = 0; i < 16; i++)
                {
                    CCalculationProperty value = this.Calculation.GlobalProperties.Find(
                       string.Format("{0}{1} {2}", "Injector", i + 1, property.Name));
                    if (value == null)
                    {
                        astr[i] = property.Value;
                    }
                    else
                    {
                        astr[i] = value.Value;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return astr;
        }

        private void SetProperties(CCalculationProperty property, string[] astrValues)
        {
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    CCalculationProperty value = this.Calculation.GlobalProperties.Find(
                        string.Format("{0}{1} {2}", "Injector", i + 1, property.Name));
                    if (value == null)
                    {
                        // The template is copied and then renamed with the injector prefix, so the
                        // passed instance keeps its plain name and can serve every pass of the
                        // loop.
                        value = new CCalculationProperty(property);
                        value.Name = string.Format("{0}{1} {2}", "Injector", i + 1, value.Name);
                        this.Calculation.GlobalProperties.Add(value);
                    }
                    // An array shorter than 16 throws here. By then the earlier injectors are
                    // already written, and the later ones keep their old values.
                    value.Value = astrValues[i];
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sorts the instance's own value list in place and copies it as strings, so the dialog
        /// lists its choices in sorted order; Polarity's list, for example, becomes Bipolar then
        /// Unipolar. The array is sized before sorting, which does not change the count.
        /// </summary>
        private string[] GetValueListArray(CCalculationProperty property)
        {
            string[] astr = new string[property.ValueList.Count];

            try
            {
                property.ValueList.Sort();
                for (int i = 0; i < property.ValueList.Count; i++)
                {
                    astr[i] = property.ValueList[i].ToString();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                                exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return astr;
        }
    }
}
