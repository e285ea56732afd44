/*
 * Represents one logged item, either a trace or a parameter. Each entry is identified by the
 * inherited Name, a signal and, for parameters, a parameter name. WriteData and ReadData map these
 * fields to attributes of one XML node. The copy constructor and Clone produce a separate object,
 * which CLogEntryCollection uses when it copies itself.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;

namespace QUATETRA.Configuration
{
    //! Class to represent a Log parameter/trace.
    public class CLogEntry : CObject, System.ICloneable
    {
        private LogTypes m_type;
        private string m_strParameter;
        private string m_strSignal;

        //! Constructor to initialize everything.
        public CLogEntry()
        {
            try
            {
                Type = LogTypes.Trace;
                Parameter = "";
                Signal = "";
                base.XmlName = "Log";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Copies the type, parameter and signal after the base copy constructor has run, and sets
        /// XmlName to Log again.
        /// </summary>
        public CLogEntry(CLogEntry entry)
            : base(entry)
        {
            try
            {
                Type = entry.Type;
                Parameter = entry.Parameter;
                Signal = entry.Signal;
                base.XmlName = "Log";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// CLogEntryCollection's copy constructor calls this and casts the result back to
        /// CLogEntry.
        /// </summary>
        public object Clone()
        {
            try
            {
                return new CLogEntry(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }

        //! Property to access the type of log value.
        public LogTypes Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        //! Property to access the parameter name of the log value.
        public string Parameter
        {
            get { return m_strParameter; }
            set { m_strParameter = value; }
        }

        //! Property to access the signal of the log value.
        public string Signal
        {
            get { return m_strSignal; }
            set { m_strSignal = value; }
        }

        //! Overridden function to write the data to xml node.
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bRetVal = true;

            try
            {
                // Type is stored as its enum text, which ReadData compares against the text of
                // LogTypes.Parameter.
                AddAttribute(doc, node, "Type", Type.ToString());
                // The Name attribute carries the parameter name and is written only for parameter
                // entries. The inherited Name is written under the Trace attribute instead.
                if (Type == LogTypes.Parameter)
                {
                    AddAttribute(doc, node, "Name", Parameter);
                }
                AddAttribute(doc, node, "Trace", Name);
                AddAttribute(doc, node, "Signal", Signal);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bRetVal = false;
            }

            return bRetVal;
        }

        //! Overridden function to read data from xml node.
        protected override bool ReadData(XmlNode node)
        {
            bool bRetVal = true;

            try
            {
                // An empty or missing Trace attribute makes the return value false, but the
                // remaining attributes are still read into the entry.
                Name = GetAttribute(node, "Trace", "");
                if (Name == "")
                {
                    bRetVal = false;
                }
                // Any Type text other than Parameter, including a missing attribute, gives a trace
                // entry.
                if (GetAttribute(node, "Type", "") == LogTypes.Parameter.ToString())
                {
                    Type = LogTypes.Parameter;
                }
                else
                {
                    Type = LogTypes.Trace;
                }
                // For a trace entry, Parameter keeps whatever value it had, which is the empty
                // string on a new entry.
                if (Type == LogTypes.Parameter)
                {
                    Parameter = GetAttribute(node, "Name", "");
                }
                Signal = GetAttribute(node, "Signal", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example " +
                    "Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bRetVal = false;
            }
            return bRetVal;
        }
    }
}
