using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
    /// <summary>
    /// Storage class for low common attributes.
    /// </summary>
    public class CLowCommonAttributes : CXmlSerialize, ICloneable
    {
        /// <summary>
        /// Stores the low limit.
        /// </summary>
        private double m_dLowLimit;
        /// <summary>
        /// Stores the high limit.
        /// </summary>
        private double m_dHighLimit;

        /// <summary>
        /// Constructor that initializes the class to it's default settings.
        /// </summary>
        public CLowCommonAttributes()
        {
            // Errors are shown and swallowed. The limits then keep whatever was set before the
            // failure.
            try
            {
                LowLimit = 0.0;
                // The default upper limit is 50000, but ReadData falls back to 0.0 when the
                // attribute is missing.
                HighLimit = 50000.0;

                XmlName = "LowCommonAttributes";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="attributes">The object to copy from.</param>
        public CLowCommonAttributes(CLowCommonAttributes attributes)
        {
            // A null argument is caught and shown. Both limits then stay 0 and XmlName is not set.
            try
            {
                LowLimit = attributes.LowLimit;
                HighLimit = attributes.HighLimit;

                XmlName = "LowCommonAttributes";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public object Clone()
        {
            try
            {
                // Both fields are plain doubles, so the copy shares no state with this instance.
                return new CLowCommonAttributes(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

        /// <summary>
        /// Property that sets/gets the low limit.
        /// </summary>
        public double LowLimit
        {
            get
            {
                return m_dLowLimit;
            }
            set
            {
                m_dLowLimit = value;
            }
        }

        /// <summary>
        /// Property that sets/gets the high limit.
        /// </summary>
        public double HighLimit
        {
            get
            {
                return m_dHighLimit;
            }
            set
            {
                m_dHighLimit = value;
            }
        }

        /// <summary>
        /// This function writes the data to an xml file.
        /// </summary>
        /// <param name="doc">The xml document.</param>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of writing the data to an xml file.</returns>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            try
            {
                AddAttribute(doc, node, "LowLimit", LowLimit);
                AddAttribute(doc, node, "HighLimit", HighLimit);

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        /// <summary>
        /// This function reads the data from an xml file.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of reading the data from an xml file.</returns>
        protected override bool ReadData(XmlNode node)
        {
            try
            {
                LowLimit = GetAttribute(node, "LowLimit", 0.0);
                // A missing HighLimit reads as 0.0, not the constructor default of 50000. With
                // LowLimit also missing, the range becomes 0 to 0.
                HighLimit = GetAttribute(node, "HighLimit", 0.0);

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                                + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached only after an exception has been shown. A limit read before the failure
            // keeps its new value.
            return false;
        }
    }
}
