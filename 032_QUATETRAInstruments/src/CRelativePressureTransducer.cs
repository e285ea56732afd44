/*
 * Defines a relative pressure transducer that stores a sensitivity and a display unit. Its unit
 * type is not stored: the CTransducer UnitType property fixes it to "PRESSURE" because Type is the
 * relative pressure kind. Instances are created with defaults or copied. WriteData and ReadData
 * save and load the two extra attributes after the base transducer data, and caught exceptions are
 * shown in a message box.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
    public class CRelativePressureTransducer : CTransducer
    {
#region centerline data members

        private double m_dSensitivity;
        private string m_strDisplayUnit;

#endregion
#region centerline constructor / destructor

        public CRelativePressureTransducer()
        {
            // The default display unit is "bar", while the other transducer kinds default to empty
            // strings.
            try
            {
                // default values
                Sensitivity = 1.0E16;
                DisplayUnit = "bar";
                IsRelative = true;

                // set class member variables
                XmlName = "Instrument";
                Type = InstrumentTypes.RelativePressureTransducer;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public CRelativePressureTransducer(CRelativePressureTransducer transducer)
            : base(transducer)
        {
            try
            {
                // default values
                Sensitivity = transducer.Sensitivity;
                DisplayUnit = transducer.DisplayUnit;

                // set class member variables
                XmlName = "Instrument";
                Type = InstrumentTypes.RelativePressureTransducer;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
#endregion
#region centerline property members

        // fields
        public double Sensitivity
        {
            get { return m_dSensitivity; }
            set { m_dSensitivity = value; }
        }

        public string DisplayUnit
        {
            get { return m_strDisplayUnit; }
            set { m_strDisplayUnit = value; }
        }

#endregion
#region centerline member functions

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            try
            {
                // No UnitType attribute is written, because for this Type the getter yields
                // "PRESSURE" and there is nothing to persist.
                AddAttribute(doc, node, "Type", "Rel. Press. Xducr");

                if (! base.WriteData(doc, node))
                    return false;

                AddAttribute(doc, node, "Sensitivity", Sensitivity);
                AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
                
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return false;
        }

        protected override bool ReadData(XmlNode node)
        {
            try
            {
                if (!base.ReadData(node))
                    return false;

                // These fallbacks differ from the constructor's. A node without Sensitivity gives
                // 0.0 rather than 1.0E16, and one without DisplayUnit gives an empty string rather
                // than "bar".
                Sensitivity = GetAttribute(node, "Sensitivity", 0.0);
                DisplayUnit = GetAttribute(node, "DisplayUnit", "");

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return false;
        }
#endregion
    }
}
