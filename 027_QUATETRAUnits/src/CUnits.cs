/*
 * Keeps a table of unit conversions and a chosen display unit for each unit type, and converts
 * values between user units and each type's system unit. A user value v becomes a system value as
 * v × Scale + Offset. Converting between two user units goes through the system unit. Load reads
 * the XML file through the base class and then adds the built-in rows. Refresh rebuilds the
 * display units so there is one per unit type found in Conversions. Most methods catch exceptions,
 * show them in a message box and return a fallback value instead of rethrowing.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.FileIO;

namespace QUATETRA.Units
{
    /// <summary>
    /// ICloneable is implemented through the copy constructor; the two collections below are the
    /// only state, and every query and conversion reads them.
    /// </summary>
    public class CUnits : CXmlSerialize, ICloneable
    {
        /// <summary>
        /// Conversion rows that the conversion methods search with Find and that the query methods
        /// group by their UnitType string.
        /// </summary>
        private CUnitConversionCollection m_conversions;
        /// <summary>
        /// The setter accepts any collection, null included; methods that then loop over
        /// Conversions.Count throw inside their try blocks and end in the message box.
        /// </summary>
        public CUnitConversionCollection Conversions
        {
            get { return m_conversions; }
            set { m_conversions = value; }
        }

        /// <summary>
        /// Holds the chosen display unit for each unit type; Refresh looks entries up by unit-type
        /// name.
        /// </summary>
        private CDisplayUnitCollection m_displayUnits;
        /// <summary>
        /// Refresh replaces the whole collection through this setter, so a reference taken before a
        /// Refresh keeps pointing at the old collection.
        /// </summary>
        public CDisplayUnitCollection DisplayUnits
        {
            get { return m_displayUnits; }
            set { m_displayUnits = value; }
        }

        //------------------------------------
        public CUnits()
        {
            // A new instance starts with both collections empty, so it has no rows to convert with
            // until Load or LoadDefaults runs.
            try
            {
                this.Conversions = new CUnitConversionCollection();
                this.DisplayUnits = new CDisplayUnitCollection();
                // Both constructors set the same XmlName, so an original and its copy carry the
                // same value for the base class.
                XmlName = "Units";   
            }
            catch(Exception ex)
            {
                // The exception is shown rather than rethrown; after a failure here one or both
                // properties can still be null.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //------------------------------------

        public CUnits(CUnits units)
        {
            // Copies by handing each source collection to that collection's own copy constructor;
            // how deep the copy goes is decided there. A null units argument throws before either
            // property is set, so both stay null after the message box.
            try
            {
                this.Conversions = new CUnitConversionCollection(units.Conversions);
                this.DisplayUnits = new CDisplayUnitCollection(units.DisplayUnits);
                XmlName = "Units";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //------------------------------------
        public object Clone()
        {
            // Because the copy constructor catches its own exceptions, a failed copy usually comes
            // back as an object whose collections may be null rather than reaching this catch.
            try
            {
                return new CUnits(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached only when the try block throws, so callers that cast the result must allow
            // for null.
            return null;
        }

        //------------------------------------
        public ArrayList GetUnitTypes()
        {
            // Gathers each distinct UnitType string once and then sorts them. With the defaults
            // loaded, the four LENGTH rows add the single entry "LENGTH".
            ArrayList arryUnitTypes = new ArrayList();
            try
            {
                for (int i = 0; i < Conversions.Count; i++)
                {
                    // ArrayList.Contains compares with Equals, so "LENGTH" and "length" count as
                    // two types, and the whole list is scanned again for each row.
                    if (arryUnitTypes.Contains(Conversions[i].UnitType) == false)
                        arryUnitTypes.Add(Conversions[i].UnitType);
                }
                // ArrayList.Sort uses the default comparer, which gives culture-aware string
                // order; Refresh builds its display units in this order.
                arryUnitTypes.Sort();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // After an exception, the list built up to that point is returned, possibly partial
            // and unsorted.
            return arryUnitTypes;
        }

        //------------------------------------
        public CUnitConversionCollection GetUnitType(string strUnitType)
        {
            // Returns a new collection of the rows whose UnitType equals strUnitType. An unknown
            // or null type gives an empty collection. Rows keep their order from Conversions,
            // which is why Refresh can take index 0 as the first row of a type.
            CUnitConversionCollection collUnitConversions = new CUnitConversionCollection();
            try
            {
                for (int i = 0; i < Conversions.Count; i++)
                {
                    // String == is an ordinal, case-sensitive comparison, so the type name must
                    // match the UnitType column exactly.
                    if (Conversions[i].UnitType == strUnitType)
                        collUnitConversions.Add(Conversions[i]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return collUnitConversions;
        }

        //------------------------------------
        public ArrayList GetUserUnits(string strUnitType)
        {
            // Lists the Name of each row of the given type, sorted. Unlike GetUnitTypes there is
            // no duplicate check, so two rows with the same Name both appear.
            ArrayList arryUnits = new ArrayList();
            try
            {
                for (int i = 0; i < Conversions.Count; i++)
                {
                    if (Conversions[i].UnitType == strUnitType)
                        arryUnits.Add(Conversions[i].Name);
                }
                arryUnits.Sort();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Empty when no row has the given type.
            return arryUnits;
        }

        //------------------------------------
        public override bool Load(string strFileName)
        {
            // The bool returned by base.Load is not used, so only an exception thrown from
            // base.Load or LoadDefaults makes this method return false.
            bool bRet = true;
            try
            {
                base.Load(strFileName);
                // Defaults are added after the file has been read, so AddDefault runs against the
                // rows the file supplied. What AddDefault does with a symbol that is already
                // present decides whether the file or the built-in value wins.
                LoadDefaults();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // LoadDefaults may already have added some rows before it failed, and nothing
                // removes them.
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Adds the built-in conversion rows, and then one default display unit per unit type,
        /// through AddDefault. A user value maps to the system unit as v × Scale + Offset: 2 psi
        /// gives 2 × 6895 = 13790 Pa. There is no try block here, so an exception goes to the
        /// caller; for Load that is its catch.
        /// </summary>
        public void LoadDefaults()
        {
            //================
            // LENGTH conversions
            //	Symbol  Scale   Offset          SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol

            //================
            // LENGTH conversions
            //	Symbol  Scale   Offset          SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("mm", 0.001, 0, "m", "LENGTH", "mm", "in", "Millimeters"));
            // In most groups, the row whose symbol equals its SystemUnit has Scale 1 and Offset 0,
            // so converting to or from it changes nothing. POWER, ANGULARSPEED and AREA have no
            // such row, so their system symbol is not itself a findable user unit.
            Conversions.AddDefault(new CUnitConversion("m", 1, 0, "m", "LENGTH", "m", "in", "Meters"));
            // ConvertUserToUser(1, "in", "mm") gives 1 × 0.0254 = 0.0254 m, then 0.0254 / 0.001 =
            // 25.4.
            Conversions.AddDefault(new CUnitConversion("in", 0.0254, 0, "m", "LENGTH", "mm", "in", "Inches"));
            Conversions.AddDefault(new CUnitConversion("cm", 0.01, 0, "m", "LENGTH", "cm", "in", "Centimeters"));

            //================
            //PRESSURE conversions
            //================
            //PRESSURE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("psi", 6895, 0, "Pa", "PRESSURE", "kPa", "psi", "Pounds per square inch"));
            Conversions.AddDefault(new CUnitConversion("bar", 100000, 0, "Pa", "PRESSURE", "bar", "bar", "Bar"));
            Conversions.AddDefault(new CUnitConversion("mm HG", 133.3, 0, "Pa", "PRESSURE", "mm Hg", "in H2O", "Millimeters of mercury"));
            Conversions.AddDefault(new CUnitConversion("kPa", 1000, 0, "Pa", "PRESSURE", "kPa", "psi", "Kilopascals"));
            Conversions.AddDefault(new CUnitConversion("in Hg", 3386, 0, "Pa", "PRESSURE", "mm Hg", "in Hg", "Inches of mercury"));
            Conversions.AddDefault(new CUnitConversion("in H20", 249.1, 0, "Pa", "PRESSURE", "mm H2O", "in H2O", "Inches of water"));
            Conversions.AddDefault(new CUnitConversion("atm", 101300, 0, "Pa", "PRESSURE", "kPa", "atm", "Atmospheres"));
            Conversions.AddDefault(new CUnitConversion("Pa", 1, 0, "Pa", "PRESSURE", "mm Hg", "atm", "Pascals"));

            //================
            //TEMPERATURE conversions
            //================
            //TEMPERATURE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("deg C", 1, 273.15, "deg K", "TEMPERATURE", "deg C", "deg F", "Degrees celsius"));
            // The deg C row above uses Offset: 25 deg C becomes 25 × 1 + 273.15 = 298.15 deg K.
            // ConvertSystemToUser subtracts 273.15 before dividing, which gives 25 back.
            Conversions.AddDefault(new CUnitConversion("deg K", 1, 0, "deg K", "TEMPERATURE", "deg C", "deg F", "Degrees Kelvin"));
            // Only the deg C and deg F rows have a nonzero Offset, so they are the only rows where
            // the order of scaling and offsetting matters.
            Conversions.AddDefault(new CUnitConversion("deg F", 0.556, 255.3722, "deg K", "TEMPERATURE", "deg C", "deg F", "Degrees Fahrenheit"));

            //================
            // VOLUME conversions
            //================
            //VOLUME conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("mm3", 0.000000001, 0, "m3", "VOLUME", "mm3", "in3", "Cubic millimeters"));
            // 2 lit becomes 2 × 0.001 = 0.002 m3, and converting that to "cm3" gives 0.002 /
            // 0.000001 = 2000.
            Conversions.AddDefault(new CUnitConversion("lit", 0.001, 0, "m3", "VOLUME", "lit", "gal", "Liters"));
            Conversions.AddDefault(new CUnitConversion("in3", 0.00001639, 0, "m3", "VOLUME", "cm3", "in3", "Cubic inches"));
            Conversions.AddDefault(new CUnitConversion("gal", 0.003785, 0, "m3", "VOLUME", "lit", "gal", "Gallons"));
            Conversions.AddDefault(new CUnitConversion("cm3", 0.000001, 0, "m3", "VOLUME", "cm3", "in3", "Cubic centimeters"));
            Conversions.AddDefault(new CUnitConversion("m3", 1, 0, "m3", "VOLUME", "m3", "m3", "Cubic Meters"));

            //================
            // TORQUE conversions
            //================
            //TORQUE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("Nm", 1, 0, "Nm", "TORQUE", "Nm", "lbf-ft", "Newton meters"));
            Conversions.AddDefault(new CUnitConversion("lbf-ft", 1.355818, 0, "Nm", "TORQUE", "Nm", "lbf-ft", "Footpound Meters"));

            //================
            // POWER conversions
            //================
            //POWER conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("kW", 1000, 0, "W", "POWER", "kW", "HP", "Kilowatt"));
            Conversions.AddDefault(new CUnitConversion("HP", 745.7, 0, "W", "POWER", "kW", "HP", "Horsepower"));

            //================
            // DELTATEMP conversions
            //================
            //DELTATEMP conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("del C", 1, 0, "del K", "DELTATEMP", "del C", "del F", "Delta degrees celsius"));
            // 9 del F becomes 9 × 5/9 = 5 del K. Delta rows have no Offset, unlike the TEMPERATURE
            // rows, so a difference converts by scale alone.
            Conversions.AddDefault(new CUnitConversion("del F", (5.0 / 9.0), 0, "del K", "DELTATEMP", "del C", "del F", "Delta degrees fahrenheit"));
            Conversions.AddDefault(new CUnitConversion("del K", 1, 0, "del K", "DELTATEMP", "del C", "del F", "Delta degrees kelvin"));

            //================
            // CHARGE conversions
            //================
            //CHARGE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("C", 1, 0, "C", "CHARGE", "pC", "pC", "Coloumbs"));
            // 5 pC becomes 5 × 0.000000000001 = 5e-12 C.
            Conversions.AddDefault(new CUnitConversion("pC", 0.000000000001, 0, "C", "CHARGE", "pC", "pC", "Picocoloumbs"));

            //================
            // VOLTAGE conversions
            //================
            //VOLTAGE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("V", 1, 0, "V", "VOLTAGE", "V", "V", "Volts"));

            //================
            // RESISTANCE conversions
            //================
            //RESISTANCE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("Ohm", 1, 0, "Ohm", "RESISTANCE", "Ohm", "Ohm", "Ohms"));
            Conversions.AddDefault(new CUnitConversion("kOhm", 1000, 0, "Ohm", "RESISTANCE", "Ohm", "Ohm", "Kilohms"));

            //================
            // ANGLE conversions
            //================
            //ANGLE conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("deg", 0.017453292519938, 0, "rad", "ANGLE", "rad", "rad", "Degrees"));
            Conversions.AddDefault(new CUnitConversion("rad", 1, 0, "rad", "ANGLE", "rad", "rad", "Radians"));

            //================
            // PERCENT conversions
            //================
            //PERCENT conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("%", 1, 0, "%", "PERCENTAGE", "%", "%", "Percent"));

            //================
            // TIME conversions
            //================
            //TIME conversions
            //	Symbol  Scale   Offset  SystemUnit  UnitType    SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("sec", 1, 0, "sec", "TIME", "sec", "sec", "Seconds"));
            // 250 msec becomes 250 × 0.001 = 0.25 sec. The msec and Msec rows have the same Scale
            // under different symbols.
            Conversions.AddDefault(new CUnitConversion("msec", .001, 0, "sec", "TIME", "sec", "sec", "milliseconds"));
            Conversions.AddDefault(new CUnitConversion("Msec", .001, 0, "sec", "TIME", "sec", "sec", "Milliseconds"));
            Conversions.AddDefault(new CUnitConversion("Usec", .000001, 0, "sec", "TIME", "sec", "sec", "Microseconds"));

            //    ANGLE* PRESSURE = PRESSPERANGLE
            //    ANGLE* PRESSURE = PRESSPERANGLE
            //================
            // PRESSPERANGLE conversions
            //================
            //PRESSPERANGLE conversions
            //	Symbol  Scale   Offset      SystemUnit  UnitType        SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("psi/rad", 6895, 0, "Pa/rad", "PRESSPERANGLE", "kPa/rad", "psi/rad", "Pounds per square inch per radian"));
            Conversions.AddDefault(new CUnitConversion("bar/rad", 100000, 0, "Pa/rad", "PRESSPERANGLE", "bar/rad", "bar/rad", "Bar per radian"));
            Conversions.AddDefault(new CUnitConversion("mm HG/rad", 133.33, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/rad", "in H2O/rad", "Millimeters of mercury per radian"));
            Conversions.AddDefault(new CUnitConversion("kPa/rad", 1000, 0, "Pa/rad", "PRESSPERANGLE", "kPa/rad", "psi/rad", "Kilopascals per radian"));
            Conversions.AddDefault(new CUnitConversion("in Hg/rad", 3386, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/rad", "in Hg/rad", "Inches of mercury per radian"));
            Conversions.AddDefault(new CUnitConversion("in H20/rad", 249.1, 0, "Pa/rad", "PRESSPERANGLE", "mm H2O/rad", "in H2O/rad", "Inches of water per radian"));
            Conversions.AddDefault(new CUnitConversion("atm/rad", 101300.0, 0, "Pa/rad", "PRESSPERANGLE", "kPa/rad", "atm/rad", "Atmospheres per radian"));
            Conversions.AddDefault(new CUnitConversion("Pa/rad", 1.0, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/rad", "atm/rad", "Pascals per radian"));

            // Each per-degree pressure scale equals the matching per-radian scale times
            // 57.29577951618. psi/deg is 6895 × 57.29577951618 ≈ 395054.3998, and bar/deg is
            // 100000 × 57.29577951618 = 5729577.951618. All of these rows share the Pa/rad system
            // unit, so /deg and /rad values convert into each other.
            Conversions.AddDefault(new CUnitConversion("psi/deg", 395054.3997641, 0, "Pa/rad", "PRESSPERANGLE", "kPa/deg", "psi/deg", "Pounds per square inch per degree"));
            Conversions.AddDefault(new CUnitConversion("bar/deg", 5729577.951618, 0, "Pa/rad", "PRESSPERANGLE", "bar/deg", "bar/deg", "Bar per degree"));
            Conversions.AddDefault(new CUnitConversion("mm Hg/deg", 7637.527409507, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/deg", "in H2O/deg", "Millimeters of mercury per degree"));
            Conversions.AddDefault(new CUnitConversion("kPa/deg", 57295.77951618, 0, "Pa/rad", "PRESSPERANGLE", "kPa/deg", "psi/deg", "kilopascals per degree"));
            Conversions.AddDefault(new CUnitConversion("in Hg/deg", 194003.5094418, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/deg", "in Hg/deg", "Inches of mercury per degree"));
            Conversions.AddDefault(new CUnitConversion("in H20/deg", 14272.37867748, 0, "Pa/rad", "PRESSPERANGLE", "mm H2O/deg", "in H2O/deg", "Inches of water per degree"));
            Conversions.AddDefault(new CUnitConversion("atm/deg", 5804062.464989, 0, "Pa/rad", "PRESSPERANGLE", "kPa/deg", "atm/deg", "Atmospheres per degree"));
            Conversions.AddDefault(new CUnitConversion("Pa/deg", 57.29577951618, 0, "Pa/rad", "PRESSPERANGLE", "mm Hg/deg", "atm/deg", "Pascals per degree"));



            //================
            // VOLTPERANGLE conversions
            //================
            //VOLTPERANGLE conversions
            //	Symbol  Scale      Offset      SystemUnit  UnitType        SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("V/rad", 1, 0, "V/rad", "VOLTPERANGLE", "V/rad", "V/rad", "Volts per radian"));
            // V/deg uses the same multiplier: 2 V/deg gives 2 × 57.29577951618 ≈ 114.59 V/rad.
            Conversions.AddDefault(new CUnitConversion("V/deg", 57.29577951618, 0, "V/rad", "VOLTPERANGLE", "V/rad", "V/rad", "Volts per degree"));

            //================
            // PERSSURESQUARED conversions
            //================
            //PERSSURESQUARED conversions
            //	Symbol  Scale      Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("Pa2", 1.0, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Pascalcs squared"));
            // Each PRESSURESQUARED scale is the square of the matching PRESSURE scale: bar2 is
            // 100000² = 10000000000, psi2 is 6895² = 47541025 and mm Hg2 is 133.3² = 17768.89.
            Conversions.AddDefault(new CUnitConversion("bar2", 10000000000, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Bar squared"));
            Conversions.AddDefault(new CUnitConversion("kPa2", 1000000, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Kilopascals squared"));
            Conversions.AddDefault(new CUnitConversion("psi2", 47541025, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Pounds per square inch squared"));
            Conversions.AddDefault(new CUnitConversion("mm Hg2", 17768.89, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Millimeters of mercury squared"));
            Conversions.AddDefault(new CUnitConversion("in Hg2", 11464996, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Square inches of mercury"));
            Conversions.AddDefault(new CUnitConversion("in H202", 62050.81, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Square inches of water "));
            Conversions.AddDefault(new CUnitConversion("atm2", 10261690000, 0, "Pa2", "PRESSURESQUARED", "Pa2", "Pa2", "Atmospheres squared"));

            //================
            // PERANGLE conversions
            //================
            //PERANGLE conversions
            //	Symbol  Scale       Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("1/rad", 1.0, 0, "1/rad", "PERANGLE", "1/rad", "1/rad", "Per radian"));
            Conversions.AddDefault(new CUnitConversion("1/deg", 57.295779513082, 0, "1/rad", "PERANGLE", "1/rad", "1/rad", "Per degree"));

            //================
            // ENEGYPERANGLE conversions
            //================
            //ENEGYPERANGLE conversions
            //	Symbol  Scale       Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("J/rad", 1.0, 0, "J/rad", "ENERGYPERANGLE", "J/rad", "J/rad", "Joules pre radian"));
            Conversions.AddDefault(new CUnitConversion("J/deg", 57.295779513082, 0, "J/rad", "ENERGYPERANGLE", "J/rad", "J/rad", "Joules per degree"));

            //================
            // ANGULARSPEED conversions
            //================
            //ANGULARSPEED conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("RPM", 0.10471966, 0, "rad/s", "ANGULARSPEED", "RPM", "RPM", "Rotations per minute"));

            //================
            // ENERGYPERANGLEPERVOLUME conversions
            //================
            //ENERGYPERANGLEPERVOLUME conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("J/deg/m3", 57.296779513082, 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "J/deg/m3", "J/deg/m3", "Joules per degree per cubic meter"));
            // These rows have volume-only symbols in the SystemSymbol and DisplayUnit columns.
            // Their scales divide the angle factor by the matching VOLUME scale, like the
            // per-volume scales in ENERGYPERVOLUME.
            Conversions.AddDefault(new CUnitConversion("J/deg/mm3", (57.29577951618 / 0.000000001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "mm3", "in3", "Joules per degree per cubic millimeter"));
            Conversions.AddDefault(new CUnitConversion("J/deg/lit", (57.29577951618 / 0.001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "lit", "gal", "Joules per degree per liter"));
            Conversions.AddDefault(new CUnitConversion("J/deg/in3", (57.29577951618 / 0.00001639), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "cm3", "in3", "Joules per degree per cubic inch"));
            Conversions.AddDefault(new CUnitConversion("J/deg/gal", (57.29577951618 / 0.003785), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "lit", "gal", "Joules per degree per gallon"));
            Conversions.AddDefault(new CUnitConversion("J/deg/cm3", (57.29577951618 / 0.000001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "cm3", "in3", "Joules per degree per cubic centimeter"));

            // The J/rad rows below divide 1 by the matching VOLUME scale, with no angle factor:
            // J/rad/lit is 1 / 0.001 = 1000.
            Conversions.AddDefault(new CUnitConversion("J/rad/m3", 1, 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "J/deg/m3", "J/deg/m3", "Joules per Radian per cubic meter"));
            Conversions.AddDefault(new CUnitConversion("J/rad/mm3", (1.0 / 0.000000001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "mm3", "in3", "Joules per radian per cubic millimeter"));
            Conversions.AddDefault(new CUnitConversion("J/rad/lit", (1.0 / 0.001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "lit", "gal", "Joules per radian per liter"));
            Conversions.AddDefault(new CUnitConversion("J/rad/in3", (1.0 / 0.00001639), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "cm3", "in3", "Joules per radian per cubic inch"));
            Conversions.AddDefault(new CUnitConversion("J/rad/gal", (1.0 / 0.003785), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "lit", "gal", "Joules per radian per gallon"));
            Conversions.AddDefault(new CUnitConversion("J/rad/cm3", (1.0 / 0.000001), 0, "J/rad/m3", "ENERGYPERANGLEPERVOLUME", "cm3", "in3", "Joules per radian per cubic centimeter"));

            //================
            // LENGTHPERANGLE conversions
            //================
            //LENGTHPERANGLE conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("m/rad", 1, 0, "m/rad", "LENGTHPERANGLE", "m/rad", "m/rad", "Meters per radian"));
            Conversions.AddDefault(new CUnitConversion("m/deg", 57.29577951618, 0, "m/rad", "LENGTHPERANGLE", "m/rad", "m/rad", "Meters per degree"));
            // mm/deg is the m/deg scale times 0.001: 57.29577951618 × 0.001 = 0.05729577951618.
            Conversions.AddDefault(new CUnitConversion("mm/deg", 0.05729577951618, 0, "m/rad", "LENGTHPERANGLE", "m/rad", "m/rad", "Millimeters per degree"));

            //================
            // FORCE conversions
            //================
            //FORCE conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("N", 1, 0, "N", "FORCE", "N", "N", "Newtons"));
            Conversions.AddDefault(new CUnitConversion("lbf", 4.448222, 0, "N", "FORCE", "N", "N", "Footpounds"));

            //================
            // FORCEPERANGLE conversions
            //================
            //FORCEPERANGLE conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("N/rad", 1, 0, "N/rad", "FORCEPERANGLE", "N/rad", "N/rad", "Newtons per radian"));
            Conversions.AddDefault(new CUnitConversion("N/deg", 57.29577951618, 0, "N/rad", "FORCEPERANGLE", "N/rad", "N/rad", "Newtons per degree"));
            Conversions.AddDefault(new CUnitConversion("lbf/rad", 4.448222, 0, "N/rad", "FORCEPERANGLE", "N/rad", "N/rad", "Footpounds per radian"));
            // lbf/deg multiplies the lbf scale by the per-degree multiplier used above: 4.448222 ×
            // 57.29577951618 ≈ 254.864.
            Conversions.AddDefault(new CUnitConversion("lbf/deg", (4.448222 * 57.29577951618), 0, "N/rad", "FORCEPERANGLE", "N/rad", "N/rad", "Footppunds per degree"));

            //================
            // AREA conversions
            //================
            //AREA conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("mm2", 0.000001, 0, "m2", "AREA", "mm2", "in2", "Millimeters squared"));

            //================
            // MASS conversions
            //================
            //MASS conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("g", 0.001, 0, "kg", "MASS", "g", "lb", "Grams"));
            // 500 g becomes 500 × 0.001 = 0.5 kg.
            Conversions.AddDefault(new CUnitConversion("kg", 1, 0, "kg", "MASS", "g", "lb", "Kilograms"));

            //================
            // ENERGY conversions
            //================
            //ENERGY conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("J", 1, 0, "J", "ENERGY", "J", "J", "Joules"));

            //================
            // ENERGYPERVOLUME conversions
            //================
            //ENERGYPERVOLUME conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("J/m3", 1, 0, "J/m3", "ENERGYPERVOLUME", "J/m3", "J/m3", "Joules per cubic meter"));
            // Each ENERGYPERVOLUME scale is 1 divided by a VOLUME scale: J/in3 is 1 / 0.00001639 ≈
            // 61012.81, and J/gal is 1 / 0.003785 ≈ 264.20.
            Conversions.AddDefault(new CUnitConversion("J/mm3", 1000000000, 0, "J/m3", "ENERGYPERVOLUME", "J/mm3", "J/in3", "Joules per cubic millimeter"));
            Conversions.AddDefault(new CUnitConversion("J/lit", (1.0 / 0.001), 0, "J/m3", "ENERGYPERVOLUME", "J/lit", "J/gal", "Joules per liter"));
            Conversions.AddDefault(new CUnitConversion("J/in3", 61012.81269066504, 0, "J/m3", "ENERGYPERVOLUME", "J/cm3", "J/in3", "Joules per inch"));
            Conversions.AddDefault(new CUnitConversion("J/gal", 264.2007926023778, 0, "J/m3", "ENERGYPERVOLUME", "J/lit", "J/gal", "Joules per gallon"));
            Conversions.AddDefault(new CUnitConversion("J/cm3", 1000000, 0, "J/m3", "ENERGYPERVOLUME", "J/cm3", "J/in3", "Joules per centimeter"));

            //================
            // DB conversions
            //================
            //DB conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("dB", 1, 0, "dB", "DECIBEL", "dB", "dB", "Decibels"));

            //================
            // MOLE conversions
            //================
            //MOLE conversions
            //	Symbol  Scale		  Offset      SystemUnit  UnitType              SystemSymbol DisplayUnit DisplayUnitSymbol
            Conversions.AddDefault(new CUnitConversion("mol", 1, 0, "mol", "MOLE", "mol", "mol", "Mole"));


            // There is one entry for each of the 29 unit types used above. The first argument must
            // equal a UnitType string exactly, because Refresh finds entries by type name and
            // rebuilds any type it cannot match. The second argument names a symbol from that
            // type's rows.
            DisplayUnits.AddDefault(new CDisplayUnit("ANGLE", "deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("ANGULARSPEED", "RPM"));
            DisplayUnits.AddDefault(new CDisplayUnit("AREA", "mm2"));
            DisplayUnits.AddDefault(new CDisplayUnit("CHARGE", "pC"));
            DisplayUnits.AddDefault(new CDisplayUnit("DECIBEL", "dB"));
            DisplayUnits.AddDefault(new CDisplayUnit("DELTATEMP", "del C"));
            DisplayUnits.AddDefault(new CDisplayUnit("ENERGY", "J"));
            DisplayUnits.AddDefault(new CDisplayUnit("ENERGYPERANGLE", "J/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("ENERGYPERVOLUME", "J/mm3"));
            DisplayUnits.AddDefault(new CDisplayUnit("ENERGYPERANGLEPERVOLUME", "J/deg/m3"));
            DisplayUnits.AddDefault(new CDisplayUnit("FORCE", "N"));
            DisplayUnits.AddDefault(new CDisplayUnit("FORCEPERANGLE", "N/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("LENGTH", "mm"));
            DisplayUnits.AddDefault(new CDisplayUnit("LENGTHPERANGLE", "mm/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("MASS", "g"));
            DisplayUnits.AddDefault(new CDisplayUnit("PERANGLE", "1/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("PERCENTAGE", "%"));
            DisplayUnits.AddDefault(new CDisplayUnit("POWER", "kW"));
            DisplayUnits.AddDefault(new CDisplayUnit("PRESSPERANGLE", "bar/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("PRESSURE", "bar"));
            DisplayUnits.AddDefault(new CDisplayUnit("PRESSURESQUARED", "bar2"));
            DisplayUnits.AddDefault(new CDisplayUnit("RESISTANCE", "kOhm"));
            DisplayUnits.AddDefault(new CDisplayUnit("TEMPERATURE", "deg C"));
            DisplayUnits.AddDefault(new CDisplayUnit("TIME", "sec"));
            DisplayUnits.AddDefault(new CDisplayUnit("TORQUE", "Nm"));
            DisplayUnits.AddDefault(new CDisplayUnit("VOLTAGE", "V"));
            DisplayUnits.AddDefault(new CDisplayUnit("VOLTPERANGLE", "V/deg"));
            DisplayUnits.AddDefault(new CDisplayUnit("VOLUME", "mm3"));
            // MOLE comes last, out of alphabetical order; Refresh rebuilds the collection in
            // GetUnitTypes order.
            DisplayUnits.AddDefault(new CDisplayUnit("MOLE", "mol"));

        }

        //------------------------------------
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            // Writes both collections under the given node. The second write is attempted even
            // when the first reports failure, so a false result can still leave partial content in
            // doc.
            bool bRet = true;
            try
            {
                if (Conversions.Write(doc, node) == false)
                    bRet = false;

                if (DisplayUnits.Write(doc, node) == false)
                    bRet = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bRet = false;
            }
            return bRet;
        }

        //------------
        protected override bool ReadData(XmlNode node)
        {
            bool bRet = true;
            try
            {
                // Every child node goes to both collections, so each collection's Read decides
                // which nodes it takes and which it ignores.
                for (int nChild = 0; nChild < node.ChildNodes.Count; nChild++)
                {
                    Conversions.Read(node.ChildNodes[nChild]);
                    DisplayUnits.Read(node.ChildNodes[nChild]);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A failure partway through leaves the rows already read in the collections.
                bRet = false;
            }
            return bRet;
        }
        //------------------------------------
        public double ConvertSystemToUser(double dValue, string strConvertTo)
        {
            // Reverses ConvertUserToSystem by subtracting Offset and then dividing by Scale.
            // Converting 0.01 m to "mm" gives (0.01 − 0) / 0.001 = 10.
            try 
            {
                CUnitConversion UnitConversion = Conversions.Find(strConvertTo);
                // If no row matches strConvertTo, dValue is returned unchanged, so a mistyped
                // symbol yields the system value with no error.
                if(UnitConversion != null)
                {
                    dValue -= UnitConversion.Offset;
                    // A zero Scale skips the division, so only the offset is removed; no default
                    // row has Scale 0.
                    if (UnitConversion.Scale != 0)
                        dValue /= UnitConversion.Scale;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dValue;
        }

        //------------------------------------
        public double ConvertUserToSystem(double dValue, string strConvertFrom)
        {
            try
            {
                CUnitConversion UnitConversion = Conversions.Find(strConvertFrom);
                // An unmatched strConvertFrom leaves dValue as given, so the value is treated as
                // if it were already in the system unit.
                if (UnitConversion != null)
                {
                    // Scale is applied before Offset, and ConvertSystemToUser undoes them in
                    // reverse order. 10 deg F becomes 10 × 0.556 + 255.3722 = 260.9322 deg K.
                    // Adding first would give (10 + 255.3722) × 0.556 instead.
                    dValue *= UnitConversion.Scale;
                    dValue += UnitConversion.Offset;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dValue;
        }

        //------------------------------------
        public double ConvertUserToUser(double dValue, string strConvertFrom, string strConvertTo)
        {
            try
            {
                // Nothing checks that the two symbols share a UnitType; each step only applies its
                // own row's arithmetic. If a symbol is unknown, its step passes the value through.
                // ConvertUserToUser(3, "in", "mm") gives 3 × 0.0254 / 0.001 = 76.2.
                dValue = ConvertUserToSystem(dValue, strConvertFrom);
                dValue = ConvertSystemToUser(dValue, strConvertTo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dValue;
        }

        //----------------------------
        public bool Load()
        {
            bool bRet = true;
            try
            {
                // The file name is appended directly to the Path string, so Path must already end
                // where the file name begins. Save builds the same full name, so the two methods
                // read and write one file.
                bRet = Load(new CPPPSystem32Path().Path + "QUATETRA.Units.xml");
            }
            catch (Exception ex)
            {
                // bRet is still true if the path object throws before the overload runs.
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bRet;
        }

        //----------------------------
        public bool Save()
        {
            // Starts false, unlike Load(), so an exception before the overload returns is reported
            // as failure.
            bool bRet = false;
            try
            {
                // Calls the inherited Save(string) with the same full path that Load() reads.
                bRet = Save(new CPPPSystem32Path().Path + "QUATETRA.Units.xml");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bRet;
        }
        //---------------------------
        public void Refresh()
        {
            // Rebuilds DisplayUnits so it holds exactly one entry for each unit type present in
            // Conversions, in sorted order. Entries whose type still has rows are kept as they
            // are; entries for types with no rows are dropped.
            try
            {
                ArrayList arryUnitTypes = GetUnitTypes();
                CDisplayUnitCollection collDisplayUnitTmp = new CDisplayUnitCollection();
                arryUnitTypes.Sort();

                for (int i = 0; i < arryUnitTypes.Count; i++)
                {
                    // Entries are matched by unit-type name, which is why the default display-unit
                    // names must equal the UnitType strings.
                    CDisplayUnit DisplayUnit = DisplayUnits.Find(arryUnitTypes[i].ToString());
                    if (DisplayUnit == null)
                    {
                        DisplayUnit = new CDisplayUnit();
                        DisplayUnit.Name = arryUnitTypes[i].ToString();
                        // A type taken from GetUnitTypes always has at least one row here, so the
                        // new entry gets the Name of the first row of that type in Conversions
                        // order. For LENGTH with the defaults first, that is the mm row.
                        CUnitConversionCollection collUnitConversions = GetUnitType(DisplayUnit.Name);
                        if (collUnitConversions.Count > 0)
                            DisplayUnit.DisplayUnit = collUnitConversions[0].Name;
                    }
                    collDisplayUnitTmp.Add(DisplayUnit);
                }
                // The swap happens only after the whole loop finishes, so an exception partway
                // through leaves the previous DisplayUnits in place.
                DisplayUnits = collDisplayUnitTmp;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
