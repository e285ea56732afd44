/*
 * Defines a relative transducer kind that carries a sensitivity, a display unit and a unit type on
 * top of the shared transducer state, with no offset. An instance starts blank with IsRelative
 * true or copies another instance. It persists through XML: WriteData and ReadData each defer to
 * the base step and return false if that fails, then handle their own attributes. Exceptions in
 * the constructors and XML methods are caught and shown in a message box instead of reaching the
 * caller.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Instruments
{
    public class CRelativeGenericTransducer : CTransducer
    {
#region centerline data members

        private double m_dSensitivity;
        private string m_strDisplayUnit;
#endregion
#region centerline constructor / destructor

        public CRelativeGenericTransducer()
        {
            // XmlName set below overrides the "Transducer" name that the CTransducer constructor
            // assigned, because the base constructor runs first.
            try
            {
	            // default values
	            Sensitivity = 0.0;
	            UnitType = "";
	            DisplayUnit = "";
	            IsRelative = true;

                // set class member variables
                XmlName = "Instrument";
	            Type = InstrumentTypes.RelativeGenericTransducer;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public CRelativeGenericTransducer(CRelativeGenericTransducer transducer)
            : base(transducer)
        {
            // IsRelative comes from the base copy constructor, which takes it from the source.
            try
            {
                // default values
	            Sensitivity = transducer.Sensitivity;
	            UnitType = transducer.UnitType;
	            DisplayUnit = transducer.DisplayUnit;
	
	            // set class member variables
	            XmlName = "Instrument";
	            Type = InstrumentTypes.RelativeGenericTransducer;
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
                AddAttribute(doc, node, "Type", "Rel. Generic Xducr");

                if (!base.WriteData(doc, node))
                    return false;

                // Sensitivity is passed as a string made by ToString(), which formats with the
                // current culture. ReadData reads it back through the overload with a double
                // default.
                AddAttribute(doc, node, "Sensitivity", Sensitivity.ToString());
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

                // A node that lacks these attributes leaves Sensitivity at 0.0 and both unit
                // strings empty.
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
