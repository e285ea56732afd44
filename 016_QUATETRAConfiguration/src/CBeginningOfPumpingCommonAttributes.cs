/*
 * Holds three integer settings for a beginning-of-pumping calculation: an averaging window start
 * (default -60), its length (default 120) and a pressure offset (default 1). It also provides a
 * copy constructor, Clone and an XML round trip through the CXmlSerialize overrides. WriteData
 * stores each value as attribute text, and ReadData reads each one back through the float-default
 * overload of GetAttribute and casts the result to int. Errors in these methods are shown in a
 * message box, and the two XML methods also return false.
 */
namespace QUATETRA.Configuration
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// This class will house the common attributes data
    /// for the Beginning of Pumping calculation.
    /// </summary>
    public class CBeginningOfPumpingCommonAttributes : QUATETRA.FileIO.CXmlSerialize, System.ICloneable
    {
        private int m_iAveragingWindowStart;
        private int m_iAveragingWindowLength;
        private int m_iOffsetPressure;

        public CBeginningOfPumpingCommonAttributes()
        {
            try
            {
                // The start may be negative. These defaults equal the ReadData fallbacks, so a
                // node without attributes loads to the same values as a new object.
                AveragingWindowStart = -60;
                AveragingWindowLength = 120;
                OffsetPressure = 1;

                // Both constructors set the same XmlName, so a copy keeps its source's name.
                XmlName = "BeginningOfPumpingCommonAttributes";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Copies all three values. A null argument throws inside the try and, after the message
        /// box, leaves the fields at zero.
        /// </summary>
        public CBeginningOfPumpingCommonAttributes(CBeginningOfPumpingCommonAttributes attributes)
        {
            try
            {
                AveragingWindowStart = attributes.AveragingWindowStart;
                AveragingWindowLength = attributes.AveragingWindowLength;
                OffsetPressure = attributes.OffsetPressure;

                XmlName = "BeginningOfPumpingCommonAttributes";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Clone this object.
        /// </summary>
        public object Clone()
        {
            try
            {
                // Clone goes through the copy constructor, so the copy is fully independent
                // because all fields are value types.
                return new CBeginningOfPumpingCommonAttributes(this);

            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        #region Properties

        /// <summary>
        /// Averaging window length.
        /// </summary>
        public int AveragingWindowLength
        {
            get { return m_iAveragingWindowLength; }
            set { m_iAveragingWindowLength = value; }
        }
        /// <summary>
        /// Averaging window start point in degrees. 
        /// </summary>
        public int AveragingWindowStart
        {
            get { return m_iAveragingWindowStart; }
            set { m_iAveragingWindowStart = value; }
        }
        /// <summary>
        /// Offset the TDC pressure by
        /// </summary>
        public int OffsetPressure
        {
            get { return m_iOffsetPressure; }
            set { m_iOffsetPressure = value; }
        }

        #endregion

        #region Xml Serialization

        /// <summary>
        /// Write the data out to the Xml file.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bResult = true;
            try
            {
                // Each value is written as integer text under its property name, which is the same
                // name ReadData looks up.
                AddAttribute(doc, node, "AveragingWindowStart", AveragingWindowStart.ToString());
                AddAttribute(doc, node, "AveragingWindowLength", AveragingWindowLength.ToString());
                AddAttribute(doc, node, "OffsetPressure", OffsetPressure.ToString());
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Load the data from the Xml file.
        /// </summary>
        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;
            try
            {
                // The (int) cast truncates toward zero, so a stored fraction is dropped: -60.7
                // loads as -60 and 1.9 as 1.
                AveragingWindowStart = (int)GetAttribute(node, "AveragingWindowStart", -60f);
                AveragingWindowLength = (int)GetAttribute(node, "AveragingWindowLength", 120f);
                OffsetPressure = (int)GetAttribute(node, "OffsetPressure", 1f);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // A failed read leaves any values already assigned before the exception in place
                // and returns false.
                bResult = false;
            }

            return bResult;
        }
        #endregion

    }
}
