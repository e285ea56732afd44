/*
 * Defines the settings of the dual-zone heat-release calculation as CCalculationProperty
 * subclasses. Each constructor sets a name, a value type, a default value held as text, and
 * usually a display unit. DZHR_PropertyNames builds most of the names by joining a signal base
 * such as "Intake Manifold Pressure" to a suffix such as " Range Start". A property and any code
 * that looks it up by name agree only while both use the same getter or the same literal. Most
 * float and string properties override ValidateValue: it runs the base check, then for floats a
 * double.Parse, and on any failure shows a warning box and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Common;
using QUATETRA.Configuration;

namespace Calculations.DualZoneHR
{
    /// <summary>
    /// This file contains all of the Propties in the Dual Zone HR Calculation Library.
    /// </summary>

    /// <summary>
    /// Intake Pressue ID Sheet
    /// </summary>
    public class DZHR_IntakePressureValueProperty : CCalculationProperty
    {
        /// <summary>
        /// The name resolves to "Intake Manifold Pressure Value". The default is kept as the text
        /// "101325" in Pa and not as a number, so it is checked by the same parse as any user
        /// entry.
        /// </summary>
        public DZHR_IntakePressureValueProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakePressureValue;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "101325";
            this.DisplayUnit = "Pa";
            this.Display = true;
        }

        /// <summary>
        /// Returns true only when base.ValidateValue accepts the text and double.Parse also
        /// succeeds. A base rejection is turned into an InvalidCastException so that both kinds of
        /// failure land in the one catch. The catch also takes any exception thrown inside
        /// base.ValidateValue itself.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                // The parse is the check, and its result is not kept. double.Parse(string) uses
                // the current culture, so "101,325" reads as 101.325 where the comma is the
                // decimal separator. Text such as "abc" throws a FormatException and a null throws
                // an ArgumentNullException, and both end in the catch.
                double test = double.Parse(strValue);
            }
            catch
            {
                // Each rejection opens a modal warning box before false is returned. A caller that
                // validates several values in turn therefore shows one box for each failure.
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakePressureValue + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// This is a text-typed companion to the pressure value and resolves to "Intake Manifold
    /// Pressure Signal". It defaults to the empty string.
    /// </summary>
    public class DZHR_IntakePressureSignalProperty : CCalculationProperty
    {
        public DZHR_IntakePressureSignalProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakePressureSignal;
            this.Type = CalculationPropertyTypes.String;
            this.Value = "";
            this.DisplayUnit = "";
            this.Display = true;
        }

        /// <summary>
        /// There is no parse here, so any text the base check accepts passes. Only a base rejection
        /// or an exception from the base check produces the "must be a string" warning.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakePressureSignal + " must be a string.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The default start is -180.0 degrees and the default end is 0.0 degrees, so together they
    /// span 180 degrees. Each bound is parsed on its own, and nothing in this file relates the
    /// start to the end.
    /// </summary>
    public class DZHR_IntakePressureRangeStartProperty : CCalculationProperty
    {
        public DZHR_IntakePressureRangeStartProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakePressureRangeStart;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "-180.0";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakePressureRangeStart + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The default is "0.0" degrees, which closes the -180 to 0 window opened by the range start
    /// default.
    /// </summary>
    public class DZHR_IntakePressureRangeEndProperty : CCalculationProperty
    {
        public DZHR_IntakePressureRangeEndProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakePressureRangeEnd;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakePressureRangeEnd + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

    }


    /// <summary>
    /// Intake Temperature ID Sheet
    /// </summary>
    class DZHR_IntakeTemperatureProperty : CCalculationProperty
    {
        /// <summary>
        /// This class has no access modifier, so it is internal to its assembly, unlike the public
        /// pressure and humidity classes. It is a Choice property whose default "Fixed Value" is
        /// the first of its three list entries. Display and DisplayUnit are left as the base class
        /// sets them. The three entries appear in the same order as the members of the
        /// DZHRPropertyTypes enum, but nothing in this file converts between the two.
        /// </summary>
        public DZHR_IntakeTemperatureProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakeTemperatureType;
            this.Type = CalculationPropertyTypes.Choice;
            this.Value = "Fixed Value";
            this.ValueList.Add("Fixed Value");
            this.ValueList.Add("Average Over Range");
            this.ValueList.Add("Average Full Cycle");
        }

        /// <summary>
        /// The check rests wholly on base.ValidateValue. Any rejection or exception from it gives
        /// the list warning and a return of false.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeTemperatureType + " must be a value from the list.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// This is the signal-name text for intake temperature. It resolves to "Intake Manifold
    /// Temperature Signal" and defaults to empty.
    /// </summary>
    class DZHR_IntakeTemperatureSignalProperty : CCalculationProperty
    {
        public DZHR_IntakeTemperatureSignalProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRIntakeTemperatureSignal;
            this.Type = CalculationPropertyTypes.String;
            this.Value = "";
            this.DisplayUnit = "";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRIntakeTemperatureSignal + " must be a string.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The name is a literal, not a DZHR_PropertyNames getter. Today it equals
    /// DZHRIntakeTemperatureValue, that is "Intake Manifold Temperature" + " Value", but a change
    /// to that base string would not reach this name or its message. The default is 300.00 K.
    /// </summary>
    class DZHR_IntakeTemperatureValueProperty : CCalculationProperty
    {
        public DZHR_IntakeTemperatureValueProperty()
        {
            this.Name = "Intake Manifold Temperature Value";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "300.00";
            this.DisplayUnit = "K";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                // As in the pressure classes, the parse exists only to throw on non-numeric or
                // null text. The parsed double is dropped.
                double test = double.Parse(strValue);
            }
            catch
            {
                // The warning text is also a literal, so it must be kept in step with the Name set
                // in the constructor.
                MessageBox.Show("Intake Manifold Temperature Value must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The name is a literal matching DZHRIntakeTemperatureRangeStart. The default -180.00 degrees
    /// pairs with the range end default of 0.0.
    /// </summary>
    class DZHR_IntakeTemperatureRangeStartProperty : CCalculationProperty
    {
        public DZHR_IntakeTemperatureRangeStartProperty()
        {
            this.Name = "Intake Manifold Temperature Range Start";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "-180.00";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show("Intake Manifold Temperature Range Start must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The name is a literal matching DZHRIntakeTemperatureRangeEnd. The default is 0.0 degrees.
    /// </summary>
    class DZHR_IntakeTemperatureRangeEndProperty : CCalculationProperty
    {
        public DZHR_IntakeTemperatureRangeEndProperty()
        {
            this.Name = "Intake Manifold Temperature Range End";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show("Intake Manifold Temperature Range End must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

    }

    /// <summary>
    /// This class has no ValidateValue override, so whatever check CCalculationProperty makes is
    /// the only one, and no parse or message box comes from here. The name is a literal, and the
    /// default is 0.0 kg.
    /// </summary>
    public class DZHR_MassAddCH4Property : CCalculationProperty
    {
        public DZHR_MassAddCH4Property()
        {
            this.Name = "Mass of Added CH4";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// Same pattern as the CH4 mass: a literal name, a float default of 0.0 kg, and only the base
    /// check.
    /// </summary>
    public class DZHR_MassAddCO2Property : CCalculationProperty
    {
        public DZHR_MassAddCO2Property()
        {
            this.Name = "Mass of Added CO2";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// Same pattern for added CO. DZHRConstants holds its molar mass and lower heating value.
    /// </summary>
    public class DZHR_MassAddCOProperty : CCalculationProperty
    {
        public DZHR_MassAddCOProperty()
        {
            this.Name = "Mass of Added CO";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// Same pattern for added H2, defaulting to 0.0 kg.
    /// </summary>
    public class DZHR_MassAddH2Property : CCalculationProperty
    {
        public DZHR_MassAddH2Property()
        {
            this.Name = "Mass of Added H2";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// The default 44000000.0 J/kg is 4.4e7 J/kg. That is below the H2 value of 1.21e8 and the CH4
    /// value of 5.55e7 in DZHRConstants, and above the CO value of 1.01e7. Only the base check
    /// applies.
    /// </summary>
    public class DZHR_LHV_FuelProperty : CCalculationProperty
    {
        public DZHR_LHV_FuelProperty()
        {
            this.Name = "Lower Heating Value of Fuel";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "44000000.0";
            this.DisplayUnit = "J/kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// Same added-mass pattern for N2. N2 has a molar mass in DZHRConstants but no heating value
    /// there.
    /// </summary>
    public class DZHR_MassAddN2Property : CCalculationProperty
    {
        public DZHR_MassAddN2Property()
        {
            this.Name = "Mass of Added N2";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "kg";
            this.Display = true;
        }
    }

    /// <summary>
    /// The carbon count is a Float, so fractional counts are not ruled out by the type. No
    /// DisplayUnit is set. Together with the H and O defaults, the default fuel molecule has 8
    /// carbon atoms, 18 hydrogen atoms and no oxygen.
    /// </summary>
    public class DZHR_NumAtomsCProperty : CCalculationProperty
    {
        public DZHR_NumAtomsCProperty()
        {
            this.Name = "Number of C atoms in a Fuel Molecule";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "8.0";
            this.Display = true;
        }
    }

    /// <summary>
    /// The default hydrogen count is 18.0. It is not checked against the carbon count or any other
    /// property.
    /// </summary>
    public class DZHR_NumAtomsHProperty : CCalculationProperty
    {
        public DZHR_NumAtomsHProperty()
        {
            this.Name = "Number of H atoms in a Fuel Molecule";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "18.0";
            this.Display = true;
        }
    }

    /// <summary>
    /// The default oxygen count is 0.0, which describes an oxygen-free fuel. Like the other atom
    /// counts it has no unit.
    /// </summary>
    public class DZHR_NumAtomsOProperty : CCalculationProperty
    {
        public DZHR_NumAtomsOProperty()
        {
            this.Name = "Number of O atoms in a Fuel Molecule";
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.Display = true;
        }
    }

    /// <summary>
    /// This class is the single source for most property names, so a base and a suffix must stay
    /// unchanged wherever names are looked up. Every getter builds its string when called, from
    /// private static fields.
    /// </summary>
    public static class DZHR_PropertyNames
    { 
        // Offsets for ID Sheet propterty names
        private static string m_DZHRIntakePressure = "Intake Manifold Pressure";
        private static string m_DZHRIntakeTemperature = "Intake Manifold Temperature";
        private static string m_DZHRIntakeFlowRate = "Intake Manifold Flow Rate";
        private static string m_DZHRExhaustPressure = "Exhaust Manifold Pressure";
        private static string m_DZHRExhaustTemperature = "Exhaust Temperature";
        private static string m_DZHREGR = "EGR Rate";
        private static string m_DZHRAFR = "Air Fuel Ratio";
        private static string m_DZHRRelativeHumidity = "Intake Relative Humidity";

        /// <summary>
        /// The suffix pieces are stored without a leading space. The sp getters add one space in
        /// front of each.
        /// </summary>
        private static string m_DZHRType = "Type";
        private static string m_DZHRSignal = "Signal";
        private static string m_DZHRValue = "Value";
        private static string m_DZHRRangeStart = "Range Start";
        private static string m_DZHRRangeEnd = "Range End";
        
        // outside-facing ID Sheet property names
        public static string DZHRIntakePressure { get { return m_DZHRIntakePressure; } }
        public static string DZHRIntakeTemperature { get { return m_DZHRIntakeTemperature; } }
        public static string DZHRIntakeFlowRate { get { return m_DZHRIntakeFlowRate; } }
        public static string DZHRExhaustPressure { get { return m_DZHRExhaustPressure; } }
        public static string DZHRExhaustTemperature { get { return m_DZHRExhaustTemperature; } }
        public static string DZHREGR { get { return m_DZHREGR; } }
        public static string DZHRAFR { get { return m_DZHRAFR; } }
        public static string DZHRRelativeHumidity { get { return m_DZHRRelativeHumidity; } }

        // Inside-facing ID Sheet property names (suffixes)
        public static string spType { get { return " " + m_DZHRType; } } 
        /// <summary>
        /// Each suffix getter prepends exactly one space, so the base strings must not end in a
        /// space or the names would carry a double space. For example, " Signal" added to the
        /// intake pressure base gives "Intake Manifold Pressure Signal".
        /// </summary>
        public static string spSignal { get { return " " + m_DZHRSignal; } }
        public static string spValue { get { return " " + m_DZHRValue; } }
        public static string spRangeStart { get { return " " + m_DZHRRangeStart; } }
        public static string spRangeEnd { get { return " " + m_DZHRRangeEnd; } }

        // inside-facing assembled ID Sheet property names
        public static string DZHRIntakePressureType { get { return DZHRIntakePressure + spType; } }
        /// <summary>
        /// Each assembled name is base + suffix. For example, this returns "Intake Manifold
        /// Pressure" + " Signal" = "Intake Manifold Pressure Signal", and the RangeStart getter
        /// below returns "Intake Manifold Pressure Range Start".
        /// </summary>
        public static string DZHRIntakePressureSignal { get { return DZHRIntakePressure + spSignal; } }
        public static string DZHRIntakePressureValue { get { return DZHRIntakePressure + spValue; } }
        public static string DZHRIntakePressureRangeStart { get { return DZHRIntakePressure + spRangeStart; } }
        public static string DZHRIntakePressureRangeEnd { get { return DZHRIntakePressure + spRangeEnd; } }

        /// <summary>
        /// The Type getter here names the intake temperature Choice property, and the Signal getter
        /// names its signal property. The value and range classes above spell their names as
        /// literals instead of calling these getters.
        /// </summary>
        public static string DZHRIntakeTemperatureType { get { return DZHRIntakeTemperature + spType; } }
        public static string DZHRIntakeTemperatureSignal { get { return DZHRIntakeTemperature + spSignal; } }
        public static string DZHRIntakeTemperatureValue { get { return DZHRIntakeTemperature + spValue; } }
        public static string DZHRIntakeTemperatureRangeStart { get { return DZHRIntakeTemperature + spRangeStart; } }
        public static string DZHRIntakeTemperatureRangeEnd { get { return DZHRIntakeTemperature + spRangeEnd; } }

        /// <summary>
        /// The flow-rate names follow the same scheme, for example "Intake Manifold Flow Rate
        /// Value".
        /// </summary>
        public static string DZHRIntakeFlowRateType { get { return DZHRIntakeFlowRate + spType; } }
        public static string DZHRIntakeFlowRateSignal { get { return DZHRIntakeFlowRate + spSignal; } }
        public static string DZHRIntakeFlowRateValue { get { return DZHRIntakeFlowRate + spValue; } }
        public static string DZHRIntakeFlowRateRangeStart { get { return DZHRIntakeFlowRate + spRangeStart; } }
        public static string DZHRIntakeFlowRateRangeEnd { get { return DZHRIntakeFlowRate + spRangeEnd; } }

        /// <summary>
        /// The exhaust pressure names follow the same scheme, for example "Exhaust Manifold
        /// Pressure Range End".
        /// </summary>
        public static string DZHRExhaustPressureType { get { return DZHRExhaustPressure + spType; } }
        public static string DZHRExhaustPressureSignal { get { return DZHRExhaustPressure + spSignal; } }
        public static string DZHRExhaustPressureValue { get { return DZHRExhaustPressure + spValue; } }
        public static string DZHRExhaustPressureRangeStart { get { return DZHRExhaustPressure + spRangeStart; } }
        public static string DZHRExhaustPressureRangeEnd { get { return DZHRExhaustPressure + spRangeEnd; } }

        /// <summary>
        /// This base is "Exhaust Temperature" without "Manifold", so its value name reads "Exhaust
        /// Temperature Value".
        /// </summary>
        public static string DZHRExhaustTemperatureType { get { return DZHRExhaustTemperature + spType; } }
        public static string DZHRExhaustTemperatureSignal { get { return DZHRExhaustTemperature + spSignal; } }
        public static string DZHRExhaustTemperatureValue { get { return DZHRExhaustTemperature + spValue; } }
        public static string DZHRExhaustTemperatureRangeStart { get { return DZHRExhaustTemperature + spRangeStart; } }
        public static string DZHRExhaustTemperatureRangeEnd { get { return DZHRExhaustTemperature + spRangeEnd; } }

        /// <summary>
        /// Here the base is short, for example "EGR Rate" + " Range End" = "EGR Rate Range End".
        /// </summary>
        public static string DZHREGRType { get { return DZHREGR + spType; } }
        public static string DZHREGRSignal { get { return DZHREGR + spSignal; } }
        public static string DZHREGRValue { get { return DZHREGR + spValue; } }
        public static string DZHREGRRangeStart { get { return DZHREGR + spRangeStart; } }
        public static string DZHREGRRangeEnd { get { return DZHREGR + spRangeEnd; } }

        /// <summary>
        /// The names read "Air Fuel Ratio Type", "Air Fuel Ratio Signal" and so on.
        /// </summary>
        public static string DZHRAFRType { get { return DZHRAFR + spType; } }
        public static string DZHRAFRSignal { get { return DZHRAFR + spSignal; } }
        public static string DZHRAFRValue { get { return DZHRAFR + spValue; } }
        public static string DZHRAFRRangeStart { get { return DZHRAFR + spRangeStart; } }
        public static string DZHRAFRRangeEnd { get { return DZHRAFR + spRangeEnd; } }

        /// <summary>
        /// These names feed the relative humidity classes that follow, for example "Intake Relative
        /// Humidity Value".
        /// </summary>
        public static string DZHRRelativeHumidityType { get { return DZHRRelativeHumidity + spType; } }
        public static string DZHRRelativeHumiditySignal { get { return DZHRRelativeHumidity + spSignal; } }
        public static string DZHRRelativeHumidityValue { get { return DZHRRelativeHumidity + spValue; } }
        public static string DZHRRelativeHumidityRangeStart { get { return DZHRRelativeHumidity + spRangeStart; } }
        public static string DZHRRelativeHumidityRangeEnd { get { return DZHRRelativeHumidity + spRangeEnd; } }        
    }

    /// <summary>
    /// This Choice property offers the same three entries and the same "Fixed Value" default as the
    /// intake temperature type. It is public and takes its name from DZHRRelativeHumidityType.
    /// </summary>
    public class DZHR_RelativeHumidityProperty : CCalculationProperty
    {
        public DZHR_RelativeHumidityProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRRelativeHumidityType;
            this.Type = CalculationPropertyTypes.Choice;
            this.Value = "Fixed Value";
            this.ValueList.Add("Fixed Value");
            this.ValueList.Add("Average Over Range");
            this.ValueList.Add("Average Full Cycle");
        }

        /// <summary>
        /// The check relies only on base.ValidateValue. A failure there gives the list warning
        /// built from the same getter as the Name.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }

            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRRelativeHumidityType + " must be a value from the list.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The text-typed signal name for humidity defaults to empty and is checked only by the base
    /// class.
    /// </summary>
    public class DZHR_RelativeHumiditySignalProperty : CCalculationProperty
    {
        public DZHR_RelativeHumiditySignalProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRRelativeHumiditySignal;
            this.Type = CalculationPropertyTypes.String;
            this.Value = "";
            this.DisplayUnit = "";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRRelativeHumiditySignal + " must be a string.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The default 20.0 is a percentage. The check only proves the text parses as a number, so
    /// values below 0 or above 100 pass.
    /// </summary>
    public class DZHR_RelativeHumidityValueProperty : CCalculationProperty
    {
        public DZHR_RelativeHumidityValueProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRRelativeHumidityValue;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "20.0";
            this.DisplayUnit = "%";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                // The parsed value is not compared to any range. Only the ability to parse decides
                // the result.
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRRelativeHumidityValue + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The default start is -180.0 degrees, matching the pressure and temperature range defaults.
    /// </summary>
    public class DZHR_RelativeHumidityRangeStartProperty : CCalculationProperty
    {
        public DZHR_RelativeHumidityRangeStartProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRRelativeHumidityRangeStart;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "-180.0";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRRelativeHumidityRangeStart + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The default end is 0.0 degrees. It is validated separately from the start, with no ordering
    /// check.
    /// </summary>
    public class DZHR_RelativeHumidityRangeEndProperty : CCalculationProperty
    {
        public DZHR_RelativeHumidityRangeEndProperty()
        {
            this.Name = DZHR_PropertyNames.DZHRRelativeHumidityRangeEnd;
            this.Type = CalculationPropertyTypes.Float;
            this.Value = "0.0";
            this.DisplayUnit = "degrees";
            this.Display = true;
        }

        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (!base.ValidateValue(strValue))
                {
                    throw new InvalidCastException();
                }
                double test = double.Parse(strValue);
            }
            catch
            {
                MessageBox.Show(DZHR_PropertyNames.DZHRRelativeHumidityRangeEnd + " must be a number.",
                    "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

    }

    /// <summary>
    /// The name is the literal "SW_InjType", which does not come from DZHR_PropertyNames. It offers
    /// two choices, and the default "Port Injection" is the first one added. There is no
    /// ValidateValue override, and Display and DisplayUnit are left as the base class sets them.
    /// </summary>
    public class DZHR_SW_InjTypeProperty : CCalculationProperty
    {
        public DZHR_SW_InjTypeProperty()
        {
            this.Name = "SW_InjType";
            this.Value = "Port Injection";
            this.Type = CalculationPropertyTypes.Choice;
            this.ValueList.Add("Port Injection");
            this.ValueList.Add("Direct Injection");

        }
    }

    /// <summary>
    /// The name is the literal "SW_k_Fuel". It offers three choices, and the default "Ignore" is
    /// the first one added. As with SW_InjType, only the base class validates the value.
    /// </summary>
    public class DZHR_SW_k_FuelProperty : CCalculationProperty
    {
        public DZHR_SW_k_FuelProperty()
        {
            this.Name = "SW_k_Fuel";
            this.Value = "Ignore";
            this.Type = CalculationPropertyTypes.Choice; ;
            this.ValueList.Add("Ignore");
            this.ValueList.Add("Fixed Value");
            this.ValueList.Add("Iso-octane");
        }
    }
}
