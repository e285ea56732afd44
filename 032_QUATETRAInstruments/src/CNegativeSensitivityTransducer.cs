/*
 * Defines a non-relative transducer kind that adds a sensitivity, an offset and a display unit to
 * the shared transducer state. An object is created blank or copied from another one. It is saved
 * to or loaded from an XML node through the WriteData and ReadData overrides, and each of those
 * runs the base transducer's step before handling its own attributes. The constructors and XML
 * methods catch any exception and show it in a message box, so callers get false or a partly set
 * object instead of an exception.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Instruments
{
    public class CNegativeSensitivityTransducer : CTransducer
    {
#region centerline data members

        /// <summary>
        /// These values are kept only in this class and go to and from XML as the Sensitivity,
        /// Offset and DisplayUnit attributes.
        /// </summary>
        private double m_dSensitivity;
        private double m_dOffset;
        private string m_strDisplayUnit;
#endregion
#region centerline constructor / destructor

        public CNegativeSensitivityTransducer()
        {
            // This runs after the CTransducer constructor, so XmlName set below replaces the
            // "Transducer" name set there. UnitType is assigned before Type, and its setter
            // consults Type, so the value stored depends on what Type is at that moment.
            try
            {
	            // default values
	            Sensitivity = 0.0;
	            Offset = 0.0;
	            UnitType = "";
	            DisplayUnit = "";
	            IsRelative = false;

                // set class member variables
                XmlName = "Instrument";
	            Type = InstrumentTypes.NegativeSensitivityTransducer;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public CNegativeSensitivityTransducer(CNegativeSensitivityTransducer transducer) : base(transducer)
        {
            // IsRelative is not copied here because the CTransducer copy constructor already
            // copied it from the source.
            try
            {
                // default values
	            Sensitivity = transducer.Sensitivity;
	            Offset = transducer.Offset;
	            UnitType = transducer.UnitType;
	            DisplayUnit = transducer.DisplayUnit;
	
	            // set class member variables
	            XmlName = "Instrument";
	            Type = InstrumentTypes.NegativeSensitivityTransducer;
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

        public double Offset
        {
            get { return m_dOffset; }
            set { m_dOffset = value; }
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
                // The Type attribute is added before the base data, so if base.WriteData fails the
                // method returns false with that attribute already on the node.
                AddAttribute(doc, node, "Type", "Neg. Sens. Xducr");

                if (! base.WriteData(doc, node))
                    return false;

                AddAttribute(doc, node, "Offset", Offset);
                AddAttribute(doc, node, "Sensitivity", Sensitivity);
                AddAttribute(doc, node, "DisplayUnit", DisplayUnit);
                AddAttribute(doc, node, "UnitType", UnitType);
                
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

                // Missing attributes fall back to the defaults passed here, 0.0 or an empty
                // string, which match the blank constructor's values.
                Offset = GetAttribute(node, "Offset", 0.0);
                Sensitivity = GetAttribute(node, "Sensitivity", 0.0);
                DisplayUnit = GetAttribute(node, "DisplayUnit", "");
                UnitType = GetAttribute(node, "UnitType", "");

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
