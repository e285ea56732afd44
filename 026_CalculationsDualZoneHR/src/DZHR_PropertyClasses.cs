/*
 * Defines the editable settings of a dual-zone heat-release calculation, with one
 * CCalculationProperty subclass per setting. Each constructor fixes the setting's display name,
 * data type, default text and unit. Five quantities (air-fuel ratio, EGR rate, exhaust pressure,
 * exhaust temperature, intake flow rate) each get a group of five classes: a Choice between a
 * fixed value, an average over a range in degrees and an average over the full cycle; a String
 * naming a signal; a Float fixed value; and Float range start and end bounds. Every class
 * overrides ValidateValue the same way: run the base check, parse Float text with double.Parse,
 * and on any failure show a modal warning and return false.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QUATETRA.Configuration;
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
    #region AirFuelRatioConfig
    /// <summary>
    /// Mode selector for the air-fuel ratio. It decides whether the fixed value, the signal
    /// averaged over the range bounds, or the signal averaged over the full cycle is meant.
    /// </summary>
    public class DZHR_AirFuelRatioProperty : CCalculationProperty
    {
        #region Ctor
        /// <summary>
        /// The default "Fixed Value" is spelled exactly like the first ValueList entry, so a new
        /// instance starts on a listed option. Any renamed option must be changed in both places.
        /// </summary>
        public DZHR_AirFuelRatioProperty()
        {
            Name = DZHR_PropertyNames.DZHRAFRType;
            Type = CalculationPropertyTypes.Choice;
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }
        /// <summary>
        /// Returns true only when the base check passes. The base result is the only test applied
        /// here, because a Choice value needs no numeric parse.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // A false result is turned into an exception so that both outcomes, a false result
                // and any exception the base check throws itself, reach the one catch block below.
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                // The dialog is modal, so ValidateValue does not return false until the user
                // dismisses the warning. Validation therefore has a visible side effect every time
                // it fails.
                MessageBox.Show(DZHR_PropertyNames.DZHRAFRType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Holds the signal name used when the air-fuel ratio mode is one of the averaging options. It
    /// is stored as free text.
    /// </summary>
    public class DZHR_AirFuelRatioSignalProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_AirFuelRatioSignalProperty()
        {
            Name = DZHR_PropertyNames.DZHRAFRSignal;
            Type = CalculationPropertyTypes.String;
            // The default is empty text, and DisplayUnit is empty because a signal name has no
            // unit.
            Value = "";
            DisplayUnit = "";
            Display = true;
        }
        /// <summary>
        /// String values get only the base check. No further parsing happens here, so any text that
        /// passes the base class is accepted as a signal name.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRAFRSignal +
                    " must be a string.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Fixed air-fuel ratio used when the mode selector is on "Fixed Value".
    /// </summary>
    public class DZHR_AirFuelRatioValueProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_AirFuelRatioValueProperty()
        {
            Name = DZHR_PropertyNames.DZHRAFRValue;
            Type = CalculationPropertyTypes.Float;
            // The default is stored as text and read back through double.Parse. No DisplayUnit is
            // set, so this value is shown without one.
            Value = "14.7";
            Display = true;
        }
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                // The base check runs first. If it fails, the parse below is never reached.
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                // double.Parse uses the current culture. Under a culture whose decimal separator
                // is a comma, "14.7" may not parse as 14.7. Text it rejects, such as "abc" or
                // null, throws, and the catch turns that into the same warning as a failed base
                // check.
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRAFRValue +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Start bound of the averaging window for the air-fuel ratio, in degrees.
    /// </summary>
    public class DZHR_AirFuelRatioRangeStartProperty : CCalculationProperty
    {
        public DZHR_AirFuelRatioRangeStartProperty()
        {
            Name = DZHR_PropertyNames.DZHRAFRRangeStart;
            Type = CalculationPropertyTypes.Float;
            // With the end default of 0.0, the default window is 0 - (-180) = 180 degrees wide.
            Value = "-180.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                // Start and end are validated separately. Nothing in this class compares this
                // bound with the end bound, so start below end is not enforced here.
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRAFRRangeStart +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// End bound of the air-fuel ratio averaging window, in degrees.
    /// </summary>
    public class DZHR_AirFuelRatioRangeEndProperty : CCalculationProperty
    {
        public DZHR_AirFuelRatioRangeEndProperty()
        {
            Name = DZHR_PropertyNames.DZHRAFRRangeEnd;
            Type = CalculationPropertyTypes.Float;
            // The default 0.0 closes the 180-degree default window that opens at -180.0.
            Value = "0.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRAFRRangeEnd +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Ambient air temperature input, grouped with the air-fuel ratio settings. Its default is in
    /// kelvin.
    /// </summary>
    public class DZHR_AirTempProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_AirTempProperty()
        {
            // The name is a literal, not a DZHR_PropertyNames constant. The warning text below
            // repeats the same literal, so a rename must change both strings.
            Name = "Air Temp";
            Type = CalculationPropertyTypes.Float;
            Value = "298.15"; // 77F
            Display = true;
        }
        /// <summary>
        /// Same pattern as the other Float settings: the base check, then a culture-dependent
        /// double.Parse, with any failure reported by a modal warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                // This must match the Name literal above, or the warning names a different setting
                // than the one being edited.
                MessageBox.Show("Air Temp" +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    #endregion

    #region EGRConfig

    /// <summary>
    /// Mode selector for the EGR rate. It offers the same three options as the air-fuel ratio
    /// selector.
    /// </summary>
    public class DZHR_EGRRateProperty : CCalculationProperty
    {
        public DZHR_EGRRateProperty()
        {
            Name = DZHR_PropertyNames.DZHREGRType;
            Type = CalculationPropertyTypes.Choice;
            // The default equals the first ValueList entry, so an unedited setting selects the
            // fixed EGR value.
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }

        /// <summary>
        /// Only the base check applies. Its false result and its exceptions both lead to the list
        /// warning and a false return.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHREGRType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fixed EGR rate used in "Fixed Value" mode, shown as a percentage.
    /// </summary>
    public class DZHR_EGRRateValueProperty : CCalculationProperty
    {
        public DZHR_EGRRateValueProperty()
        {
            Name = DZHR_PropertyNames.DZHREGRValue;
            Type = CalculationPropertyTypes.Float;
            // The default text "10.0" with unit "%" is ten percent. Whether it is later divided by
            // 100 is decided outside this class.
            Value = "10.0";
            DisplayUnit = "%";
            Display = true;
        }
        /// <summary>
        /// The base check runs first, then double.Parse under the current culture. Either failure
        /// shows the "must be a number" warning and returns false.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHREGRValue +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Signal name read for the EGR rate in the averaging modes. It starts empty and has no unit.
    /// </summary>
    public class DZHR_EGRRateSignalProperty : CCalculationProperty
    {
        public DZHR_EGRRateSignalProperty()
        {
            Name = DZHR_PropertyNames.DZHREGRSignal;
            Type = CalculationPropertyTypes.String;
            Value = "";
            DisplayUnit = "";
            Display = true;
        }
        /// <summary>
        /// Accepts whatever the base check accepts. No parsing is needed for a name.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHREGRSignal +
                    " must be a string.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Start of the EGR averaging window, in degrees, with the same -180.0 default as the other
    /// range starts in this file.
    /// </summary>
    public class DZHR_EGRRateRangeStartProperty : CCalculationProperty
    {
        public DZHR_EGRRateRangeStartProperty()
        {
            Name = DZHR_PropertyNames.DZHREGRRangeStart;
            Type = CalculationPropertyTypes.Float;
            Value = "-180.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// Validated alone. A start greater than the end bound is not rejected here.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHREGRRangeStart +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// End of the EGR averaging window, in degrees. The default 0.0 gives a 180-degree window with
    /// the -180.0 start.
    /// </summary>
    public class DZHR_EGRRateRangeEndProperty : CCalculationProperty
    {
        public DZHR_EGRRateRangeEndProperty()
        {
            Name = DZHR_PropertyNames.DZHREGRRangeEnd;
            Type = CalculationPropertyTypes.Float;
            Value = "0.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// The base check runs, then a culture-dependent parse. A value such as "1e400" is outside
        /// double's range; depending on the runtime, double.Parse either throws or returns
        /// infinity, and only the throw is caught.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHREGRRangeEnd +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    #endregion

    #region ExhaustPressureConfig

    /// <summary>
    /// Mode selector for exhaust pressure. Its options and its default are identical to the other
    /// selectors.
    /// </summary>
    public class DZHR_ExhaustPressureProperty : CCalculationProperty
    {
        public DZHR_ExhaustPressureProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustPressureType;
            Type = CalculationPropertyTypes.Choice;
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }
        /// <summary>
        /// The message text comes from the same DZHRExhaustPressureType constant as Name, so the
        /// warning names whatever the setting is currently called.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustPressureType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fixed exhaust pressure in pascals, used in "Fixed Value" mode.
    /// </summary>
    public class DZHR_ExhaustPressureValueProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_ExhaustPressureValueProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustPressureValue;
            Type = CalculationPropertyTypes.Float;
            // 101325 Pa is one standard atmosphere. The text has no decimal point, but
            // double.Parse reads it as 101325.0 all the same.
            Value = "101325";
            DisplayUnit = "Pa";
            Display = true;
        }
        /// <summary>
        /// The base check runs, then double.Parse. A value like "101 325" with a space would
        /// normally fail the parse and show the number warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustPressureValue +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Signal name for exhaust pressure in the averaging modes. It is empty by default and has no
    /// unit.
    /// </summary>
    public class DZHR_ExhaustPressureSignalProperty : CCalculationProperty
    {
        public DZHR_ExhaustPressureSignalProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustPressureSignal;
            Type = CalculationPropertyTypes.String;
            Value = "";
            DisplayUnit = "";
            Display = true;
        }
        /// <summary>
        /// Passes exactly when the base check passes, because string settings are not parsed
        /// further.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustPressureSignal +
                    " must be a string.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Start of the exhaust pressure averaging window in degrees. The default is -180.0.
    /// </summary>
    public class DZHR_ExhaustPressureRangeStartProperty : CCalculationProperty
    {
        public DZHR_ExhaustPressureRangeStartProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustPressureRangeStart;
            Type = CalculationPropertyTypes.Float;
            Value = "-180.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// Any exception from the base check or from double.Parse is caught, so callers only ever
        /// see true or false from this override.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustPressureRangeStart +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// End of the exhaust pressure averaging window in degrees. The default is 0.0.
    /// </summary>
    public class DZHR_ExhaustPressureRangeEndProperty : CCalculationProperty
    {
        public DZHR_ExhaustPressureRangeEndProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustPressureRangeEnd;
            Type = CalculationPropertyTypes.Float;
            Value = "0.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// Same base-then-parse sequence as the start bound. The two bounds are not checked against
        /// each other.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustPressureRangeEnd +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    #endregion

    #region ExhaustTemperatureConfig

    /// <summary>
    /// Mode selector for exhaust temperature. It defaults to "Fixed Value", the first of its three
    /// options.
    /// </summary>
    public class DZHR_ExhaustTemperatureProperty : CCalculationProperty
    {
        public DZHR_ExhaustTemperatureProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustTemperatureType;
            Type = CalculationPropertyTypes.Choice;
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }
        /// <summary>
        /// No numeric parse is needed for a Choice setting. The base result alone decides whether
        /// the list warning appears.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustTemperatureType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Signal name for exhaust temperature in the averaging modes. It starts as empty text.
    /// </summary>
    public class DZHR_ExhaustTemperatureSignalProperty : CCalculationProperty
    {
        public DZHR_ExhaustTemperatureSignalProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustTemperatureSignal;
            Type = CalculationPropertyTypes.String;
            Value = "";
            DisplayUnit = "";
            Display = true;
        }
        /// <summary>
        /// The base check is the only test, and a failure shows the "must be a string" warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustTemperatureSignal +
                    " must be a string.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fixed exhaust temperature in kelvin, used in "Fixed Value" mode.
    /// </summary>
    public class DZHR_ExhaustTemperatureValueProperty : CCalculationProperty
    {
        public DZHR_ExhaustTemperatureValueProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustTemperatureValue;
            Type = CalculationPropertyTypes.Float;
            // The default 800.0 K is about 527 °C (800 - 273.15 = 526.85).
            Value = "800.0";
            DisplayUnit = "K";
            Display = true;
        }
        /// <summary>
        /// The base check runs first, then double.Parse under the current culture. This class
        /// places no bounds on the parsed number, so negative kelvin text passes this override.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustTemperatureValue +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Start of the exhaust temperature averaging window in degrees. The default is -180.0.
    /// </summary>
    public class DZHR_ExhaustTemperatureRangeStartProperty : CCalculationProperty
    {
        public DZHR_ExhaustTemperatureRangeStartProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustTemperatureRangeStart;
            Type = CalculationPropertyTypes.Float;
            Value = "-180.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// A false base result or an unparsable value both end in the same modal warning and a
        /// false return.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustTemperatureRangeStart +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// End of the exhaust temperature averaging window in degrees. The default 0.0 closes a
    /// 180-degree span.
    /// </summary>
    public class DZHR_ExhaustTemperatureRangeEndProperty : CCalculationProperty
    {
        public DZHR_ExhaustTemperatureRangeEndProperty()
        {
            Name = DZHR_PropertyNames.DZHRExhaustTemperatureRangeEnd;
            Type = CalculationPropertyTypes.Float;
            Value = "0.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// Validated independently of the start bound, using the same base-then-parse sequence.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRExhaustTemperatureRangeEnd +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    #endregion

    #region FuelConfig

    /// <summary>
    /// Fuel mass flow rate in kg/s, a standalone Float setting with no mode selector or signal.
    /// </summary>
    public class DZHR_FuelFlowRateProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_FuelFlowRateProperty()
        {
            // The name is a literal, repeated in the warning below. Both strings must stay
            // identical.
            Name = "Fuel Mass Flow Rate";
            Type = CalculationPropertyTypes.Float;
            // 0.001 kg/s is one gram per second.
            Value = "0.001";
            DisplayUnit = "kg/s";
            Display = true;
        }
        /// <summary>
        /// The base check runs, then double.Parse. Zero and negative numbers parse successfully and
        /// are accepted here.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show("Fuel Mass Flow Rate" +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Fuel heat capacity setting. It uses a literal name, and its unit text is shown exactly as
    /// given.
    /// </summary>
    public class DZHR_HeatRatioFuelProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_HeatRatioFuelProperty()
        {
            Name = "Heat Capacity cp of Fuel";
            Type = CalculationPropertyTypes.Float;
            // The default 0.0 parses successfully, so a new instance passes validation without
            // being edited.
            Value = "0.0";
            DisplayUnit = "J/Kmol";
            Display = true;
        }
        /// <summary>
        /// Same base-then-parse sequence as the other Float settings. Any exception becomes the
        /// literal-named warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show("Heat Capacity cp of Fuel" +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }

    #endregion

    #region IntakeFlowRateConfig
    /// <summary>
    /// Mode selector for intake flow rate. It offers the same three options and the same default as
    /// the other selectors.
    /// </summary>
    public class DZHR_IntakeFlowRateProperty : CCalculationProperty
    {
        public DZHR_IntakeFlowRateProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakeFlowRateType;
            Type = CalculationPropertyTypes.Choice; 
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }

        /// <summary>
        /// The base check decides the result. A false result or an exception shows the list
        /// warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeFlowRateType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

    }

    /// <summary>
    /// Signal name for intake flow rate in the averaging modes. It is empty by default and has no
    /// unit.
    /// </summary>
    public class DZHR_IntakeFlowRateSignalProperty : CCalculationProperty
    {
        public DZHR_IntakeFlowRateSignalProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakeFlowRateSignal;
            Type = CalculationPropertyTypes.String;
            Value = "";
            DisplayUnit = "";
            Display = true;
        }
        /// <summary>
        /// Only the base check applies, so no format is imposed on the signal name here.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeFlowRateSignal +
                    " must be a string.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Fixed intake volumetric flow rate in m3/s. Unlike the other Float value classes in this
    /// file, its constructor does not set Display, so Display keeps whatever the base class gives
    /// it.
    /// </summary>
    public class DZHR_IntakeFlowRateValueProperty : CCalculationProperty
    {
        public DZHR_IntakeFlowRateValueProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakeFlowRateValue;
            Type = CalculationPropertyTypes.Float;
            // 0.008 m3/s is 8 litres per second.
            Value = "0.008";
            DisplayUnit = "m3/s";
        }

        /// <summary>
        /// The base check runs, then a culture-dependent double.Parse. A failure in either shows
        /// the number warning and returns false.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeFlowRateValue +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Start of the intake flow rate averaging window in degrees. Display is not set here either,
    /// so it is left at the base class's value.
    /// </summary>
    public class DZHR_IntakeFlowRateRangeStartProperty : CCalculationProperty
    {
        public DZHR_IntakeFlowRateRangeStartProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakeFlowRateRangeStart;
            Type = CalculationPropertyTypes.Float;
            Value = "-180.0";
            DisplayUnit = "degrees";
        }

        /// <summary>
        /// Validated alone with the same base-then-parse sequence. Its relation to the end bound is
        /// not checked here.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeFlowRateRangeStart +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// End of the intake flow rate averaging window in degrees. Unlike the start bound, this class
    /// sets Display to true.
    /// </summary>
    public class DZHR_IntakeFlowRateRangeEndProperty : CCalculationProperty
    {
        public DZHR_IntakeFlowRateRangeEndProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakeFlowRateRangeEnd;
            Type = CalculationPropertyTypes.Float;
            Value = "0.0";
            DisplayUnit = "degrees";
            Display = true;
        }

        /// <summary>
        /// A failure in the base check or in double.Parse shows the number warning, and true is
        /// returned only when both succeed.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
                double val = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeFlowRateRangeEnd +
                    " must be a number.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }
    #endregion
    
    #region IntakePressureConfig
    /// <summary>
    /// Mode selector for intake pressure, with the same three options as the other selectors. It
    /// defaults to "Fixed Value".
    /// </summary>
    public class DZHR_IntakePressureProperty : CCalculationProperty
    {
        #region Ctor
        public DZHR_IntakePressureProperty()
        {
            Name = DZHR_PropertyNames.DZHRIntakePressureType;
            Type = CalculationPropertyTypes.Choice;
            Value = "Fixed Value";
            ValueList.Add("Fixed Value");
            ValueList.Add("Average Over Range");
            ValueList.Add("Average Full Cycle");
        }
        /// <summary>
        /// Only the base check applies. Its false result or any exception it throws becomes the
        /// list warning and a false return.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakePressureType +
                    " must be a value from the list.",
                    "Invalid Property",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion
    }
    #endregion
}
