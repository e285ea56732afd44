/*
 * Keeps two integer settings in degrees, a lower angular limit (default 220) and an angular length
 * (default 100), and moves them to and from XML attributes through the WriteData and ReadData
 * overrides of CXmlSerialize. The copy constructor and Clone give an independent copy. The
 * constructors, Clone and the XML methods catch any exception and show it in a message box instead
 * of rethrowing it. Reading accepts a legacy misspelled attribute name as well as the current one.
 */
namespace QUATETRA.Configuration
{
    using System;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// This class will house the common attributes data for the
    /// Apparent Energy and Pressure calculation.
    /// </summary>
    public class CAEAPCommonAttributes : QUATETRA.FileIO.CXmlSerialize, System.ICloneable
    {
        private int m_iLowerAngularLimit;
        private int m_iAngularLength;

        public CAEAPCommonAttributes()
        {
            try
            {
                // These defaults match the fallbacks in ReadData, so a node with neither attribute
                // loads to the same state as a new object.
                LowerAngularLimit = 220;
                AngularLength = 100;

                // Both constructors assign the same XmlName, so a clone carries the same name as
                // its source.
                XmlName = "AeapCommonAttributes";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Copies the two values from attributes. A null argument throws inside the try, is shown
        /// in a message box, and leaves both fields at zero.
        /// </summary>
        public CAEAPCommonAttributes(CAEAPCommonAttributes attributes)
        {
            try
            {
                LowerAngularLimit = attributes.LowerAngularLimit;
                AngularLength = attributes.AngularLength;

                XmlName = "AeapCommonAttributes";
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
                // Clone goes through the copy constructor; callers receive an object and must cast
                // it back to CAEAPCommonAttributes.
                return new CAEAPCommonAttributes(this);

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
        /// Lower angular limit in window for computing AEAP values in Degrees.
        /// </summary>
        public int LowerAngularLimit
        {
            get { return m_iLowerAngularLimit; }
            set { m_iLowerAngularLimit = value; }
        }
        /// <summary>
        /// The Angular length of AEAP in Degrees
        /// </summary>
        public int AngularLength
        {
            get { return m_iAngularLength; }
            set { m_iAngularLength = value; }
        }
        #endregion

        #region Xml Serialization

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bResult = true;
            try
            {
                // Each value is written as decimal text under the correctly spelled name, so files
                // saved from here on no longer carry the legacy spelling.
                AddAttribute(doc, node, "LowerAngularLimit", LowerAngularLimit.ToString());
                AddAttribute(doc, node, "AngularLength", AngularLength.ToString());
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                bResult = false;
            }
            return bResult;
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;
            try
            {
                // LowerAngulatLimit is here to preserve data saved with the spelleing mistake
                // in an earlier version.  Once we save the data in this version, the correct
                // spelling shows from then on.
                LowerAngularLimit = GetAttribute(node, "LowerAngulatLimit", 220);
                // The legacy read supplies the fallback here. A node with only
                // LowerAngulatLimit="200" keeps 200, a node with both names takes the correctly
                // spelled one, and a node with neither ends at 220.
                LowerAngularLimit = GetAttribute(node, "LowerAngularLimit", LowerAngularLimit);
                AngularLength = GetAttribute(node, "AngularLength", 100);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return bResult;
        }
        #endregion

    }
}
