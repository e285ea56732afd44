/*
 * Defines the calculation properties for injection start and duration: a form-type global property
 * that edits settings for 16 injectors through a dialog, a choice property for the main detection
 * method, and ten hidden float properties that hold default start and end angles for the main,
 * pilot and post events. The settings property reads each setting from the calculation's global
 * property list and falls back to the default of a freshly built property. It passes the values to
 * CInjectionEventPropertiesForm and, on OK, writes the edited values back, creating any entries
 * that do not exist yet. Per-injector entries are stored under names made of "Injector", the
 * one-based injector number, a space and the property's Name. Every method catches its own
 * exceptions and shows them in a message box instead of rethrowing, so a failure can leave results
 * only partly built or written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Units;
 
namespace QUATETRA.Calculations.StartAndDuration
{
    //******************************************************************************
    public class CInjectionEventSettingsProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionEventSettingsProperty()
        {
            // Value holds only the label "Edit..." and is not read as data here. The settings
            // edited by ShowForm are kept as separate entries in the calculation's global property
            // list.
            try
            {
                Name = "Injection Event Settings";
                Type = CalculationPropertyTypes.Form;
                Value = "Edit...";
                DisplayColor = Color.CornflowerBlue;
                Scope = CalculationPropertyScopes.Global;
            }
            catch (Exception exception)
            {
                // The exception is reported and then swallowed, so construction completes even if
                // a setter failed. The object may then be only partly initialised.
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //******************************************************************************
        public override void ShowForm(IWin32Window owner, Icon icon)
        {
            try
            {
                // Collects the current values before opening the dialog. Per-injector settings
                // come back as 16-element arrays. The two threshold-unit settings come back as
                // single strings. The active level and polarity choices come back as sorted option
                // lists. Each new property instance is used only as a lookup key (its Name) and as
                // a default (its Value).
                string[] astrInjectorActiveLevelValues = this.GetProperties(new CActiveLevelProperty());
                string[] astrInjectorActiveLevels = this.GetValueListArray(new CActiveLevelProperty());
                string[] astrInjectorPolarityValues = this.GetProperties(new CPolarityProperty());
                string[] astrInjectorPolarity = this.GetValueListArray(new CPolarityProperty());
                // Threshold unit type and units are single values shared by all injectors, so they
                // use GetProperty and SetProperty rather than the 16-slot array helpers.
                string strInjectorThresholdUnitType = this.GetProperty(new CInjectionThresholdUnitTypeProperty());
                string strInjectorThresholdUnits = this.GetProperty(new CInjectionThresholdUnitsProperty());
                string[] astrInjectorLowToHighValues = this.GetProperties(new CLowToHighThresholdProperty());
                string[] astrInjectorHighToLowValues = this.GetProperties(new CHighToLowThresholdProperty());
                string[] astrInjectorStartValues = this.GetProperties(new CActiveStartProperty());
                string[] astrInjectorActiveValues = this.GetProperties(new CActiveDetectionProperty());
                string[] astrInjectorInactiveValues = this.GetProperties(new CInactiveDetectionProperty());
                string[] astrInjectorInactiveThresholdValues = this.GetProperties(new CInactiveThresholdProperty());

                //  Show the event settings form.
                CInjectionEventPropertiesForm form = new CInjectionEventPropertiesForm(icon, this.Name, "Injector", 16, astrInjectorActiveLevelValues, astrInjectorActiveLevels, astrInjectorPolarityValues, astrInjectorPolarity,
                    strInjectorThresholdUnitType, strInjectorThresholdUnits, astrInjectorLowToHighValues, astrInjectorHighToLowValues, astrInjectorStartValues, astrInjectorActiveValues, astrInjectorInactiveValues, astrInjectorInactiveThresholdValues, this.Units);
                // The count of 16 passed to the form must match the fixed loop bound in
                // GetProperties and SetProperties. SetProperties reads the form's returned arrays
                // at indexes 0 through 15.
                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    // Values are written back only when the dialog returns OK, so Cancel leaves
                    // the global list untouched. Each SetProperties call catches its own
                    // exceptions, so a failure in one setting does not stop the later settings
                    // from being written.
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
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //******************************************************************************
        private string GetProperty(CCalculationProperty property)
        {
            // Starts from the template's default value, so a missing entry, or an exception during
            // the lookup, returns the default.
            string strValue = property.Value;

            try
            {
                // Looks up the bare property name with no injector prefix, because this helper is
                // only used for the settings shared by all injectors.
                CCalculationProperty instance = this.Calculation.GlobalProperties.Find(property.Name);
                if (instance != null)
                {
                    strValue = instance.Value;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return (strValue);
        }

        //******************************************************************************
        private void SetProperty(CCalculationProperty property, string strValue)
        {
            try
            {
                // When no entry exists, the passed-in object itself is added to the list. Callers
                // must therefore pass a new instance each time, as ShowForm does. Reusing one
                // instance would tie two entries to the same object.
                CCalculationProperty instance = this.Calculation.GlobalProperties.Find(property.Name);
                if (instance == null)
                {
                    // The value is set before the object is added, so the new entry never appears
                    // in the list with its default value.
                    property.Value = strValue;
                    this.Calculation.GlobalProperties.Add(property);
                }
                else instance.Value = strValue;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //******************************************************************************
        private string[] GetProperties(CCalculationProperty property)
        {
            // The array has a fixed size of 16. If an exception interrupts the loop, the remaining
            // slots stay null and the partly filled array is still returned.
            string[] getProperty = new string[16];

            try
            {
                for (int iIndex = 0; iIndex < 16; iIndex++)
                {
                    // For example, iIndex 2 looks up "Injector3 " followed by the template's Name.
                    // The index is zero-based, but the number in the name is one-based.
                    CCalculationProperty instance = this.Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", "Injector", iIndex + 1, property.Name));
                    if (instance == null)
                    {
                        // A missing entry falls back to the template's default. This gives all 16
                        // slots a value even before any per-injector entries have been saved.
                        getProperty[iIndex] = property.Value;
                    }
                    else getProperty[iIndex] = instance.Value;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return (getProperty);
        }

        //******************************************************************************
        private void SetProperties(CCalculationProperty property, string[] astrValues)
        {
            try
            {
                // astrValues must have at least 16 elements. A shorter array throws at the first
                // missing index, and the exception is caught there. Earlier injectors are then
                // updated but later ones are not.
                for (int iIndex = 0; iIndex < 16; iIndex++)
                {
                    CCalculationProperty instance = this.Calculation.GlobalProperties.Find(string.Format("{0}{1} {2}", "Injector", iIndex + 1, property.Name));
                    if (instance == null)
                    {
                        // Unlike SetProperty, this helper stores a copy of the template for each
                        // injector and never the template itself. This is needed because a single
                        // template is shared across all 16 iterations.
                        instance = new CCalculationProperty(property);
                        // The copy's Name gets the same "Injector" plus number prefix that the
                        // lookup above uses, so the next Find at this index returns this entry
                        // instead of adding another one.
                        instance.Name = string.Format("{0}{1} {2}", "Injector", iIndex + 1, instance.Name);
                        this.Calculation.GlobalProperties.Add(instance);
                    }
                    // Both existing and newly created entries receive the edited value here.
                    instance.Value = astrValues[iIndex];
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ******************************************************************************
        private string[] GetValueListArray(CCalculationProperty property)
        {
            // The array is sized from ValueList.Count before the try block. If conversion fails
            // partway, the returned array keeps null slots for the unconverted entries.
            string[] astrValueListArray = new string[property.ValueList.Count];

            try
            {
                // Sort reorders the template's own ValueList in place. ShowForm passes a throwaway
                // instance, so this only changes the order in which the dialog lists the options.
                property.ValueList.Sort();
                for (int iIndex = 0; iIndex < property.ValueList.Count; iIndex++)
                {
                    // Each option is passed to the dialog as its ToString text, so the stored
                    // values are compared as strings and not as the original list items.
                    astrValueListArray[iIndex] = property.ValueList[iIndex].ToString();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return (astrValueListArray);
        }
    }

    //******************************************************************************
    public class CInjectionMainDetectionMethodProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionMainDetectionMethodProperty()
        {
            // A choice property with three detection methods. The default is Amplitude because
            // ValueList[0] is read in insertion order and nothing here sorts the list.
            try
            {
                this.Name = "Main Injection Detection Method";
                this.Type = CalculationPropertyTypes.Choice;
                this.ValueList.Add(MainDetectionMethods.Amplitude);
                this.ValueList.Add(MainDetectionMethods.Area);
                this.ValueList.Add(MainDetectionMethods.Duration);
                this.Value = this.ValueList[0].ToString();
            }
            catch (Exception exception)
            {
                // The exception is swallowed, so a failure before Value is assigned leaves the
                // property without the Amplitude default.
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionMainEndAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionMainEndAngleProperty()
        {
            try
            {
                // The angle is kept as a string, like every property value in this file, and
                // readers must parse it as the Float type declares. Together with the start angle
                // of -140, the main window defaults to -140 through -120.
                this.Name = "Injection Main End Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-120";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionMainStartAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionMainStartAngleProperty()
        {
            try
            {
                // Default start of the main window. It equals the end of the pilot2 window (-140),
                // so with the defaults the two windows meet without a gap.
                this.Name = "Injection Main Start Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-140";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPilot1EndAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPilot1EndAngleProperty()
        {
            try
            {
                // The pilot1 window defaults to -180 through -160. It is the earliest of the five
                // event windows.
                this.Name = "Injection Pilot1 End Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-160";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPilot1StartAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPilot1StartAngleProperty()
        {
            try
            {
                // With the default values sorted, the five windows are contiguous and each is 20
                // units wide: pilot1 -180 to -160, pilot2 -160 to -140, main -140 to -120, post1
                // -120 to -100, and post2 -100 to -80.
                this.Name = "Injection Pilot1 Start Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-180";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPilot2EndAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPilot2EndAngleProperty()
        {
            try
            {
                // The pilot2 end of -140 is the same value as the main start, so any test at the
                // shared boundary decides which event a value at exactly -140 belongs to.
                this.Name = "Injection Pilot2 End Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-140";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPilot2StartAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPilot2StartAngleProperty()
        {
            try
            {
                // The pilot2 start of -160 matches the pilot1 end. Changing either default alone
                // opens a gap or an overlap between the pilot windows.
                this.Name = "Injection Pilot2 Start Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-160";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPost1EndAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPost1EndAngleProperty()
        {
            try
            {
                // The post1 window defaults to -120 through -100 and starts where the main window
                // ends.
                this.Name = "Injection Post1 End Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-100";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPost1StartAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPost1StartAngleProperty()
        {
            try
            {
                // The post1 start shares the value -120 with the main end angle. Both are hidden
                // from display, so they keep these defaults unless some other code sets them.
                this.Name = "Injection Post1 Start Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-120";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPost2EndAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPost2EndAngleProperty()
        {
            try
            {
                // The post2 window ends at -80, the latest of the five default angles.
                this.Name = "Injection Post2 End Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-80";
                this.Display = false;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    //******************************************************************************
    public class CInjectionPost2StartAngleProperty : CCalculationProperty
    {
        //******************************************************************************
        public CInjectionPost2StartAngleProperty()
        {
            try
            {
                // The post2 start of -100 matches the post1 end, which completes the contiguous
                // chain of default windows from -180 to -80.
                this.Name = "Injection Post2 Start Angle";
                this.Type = CalculationPropertyTypes.Float;
                this.Value = "-100";
                this.Display = false;
            }
            catch (Exception exception)
            {
                // As in the other constructors, a failure is only reported, so the property may be
                // left without its name or default angle.
                MessageBox.Show("Please copy this information and report this incident to Northwind Labs.\n\n" + exception.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
} // End of Namespace
