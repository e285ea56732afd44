/*
 * Holds output settings: a file name, a starting sequence number, a destination and four yes/no
 * options, with constructor defaults, a copy constructor, Clone and an XML round trip through the
 * CXmlSerialize overrides. Two values are stored under attribute names that differ from their
 * property names: Destination is stored as FileNameDestination and RedefineCycle as
 * RedefineCycleStart. ReadData reads the property-named attribute first and then lets the written
 * name override it, so files using either name load. Errors in any of these methods are shown in a
 * message box rather than rethrown.
 */
namespace QUATETRA.Configuration
{
    using System;
    using System.Windows.Forms;
    using System.Xml;
    using QUATETRA.FileIO;

    /// <summary>
    /// This class will house the AVL capture data
    /// </summary>
    public class CAvlConversion : QUATETRA.FileIO.CXmlSerialize, System.ICloneable
    {
        private string  m_strFileName;
        private int     m_iFileSequence;
        /// <summary>
        /// Stored in XML as FileNameDestination; ReadData still accepts an attribute named
        /// Destination.
        /// </summary>
        private string  m_strDestination;
        private bool    m_bPrefix;
        private bool    m_bDataDir;
        /// <summary>
        /// Stored in XML as RedefineCycleStart; ReadData still accepts an attribute named
        /// RedefineCycle.
        /// </summary>
        private bool    m_bRedefineCycle;
        private bool    m_bPadFirstCycle;

        public CAvlConversion()
        {
            try
            {
                // These are the defaults for a new object. ReadData uses the same fallbacks except
                // for FileName, where a missing attribute yields an empty string rather than
                // "indi".
                FileName = "indi";
                FileSequence = 1;
                Destination = "";
                Prefix = false;
                // DataDir starts true here and also falls back to true in ReadData, unlike the
                // other three flags.
                DataDir = true;
                RedefineCycle = false;
                PadFirstCycle = false;

                XmlName = "AvlConversion";
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

        }

        /// <summary>
        /// Copies every setting from conversion. The two strings are immutable, so sharing their
        /// references is enough for an independent copy.
        /// </summary>
        public CAvlConversion(CAvlConversion conversion)
        {
            try
            {
                FileName = conversion.FileName;
                FileSequence = conversion.FileSequence;
                Destination = conversion.Destination;
                Prefix = conversion.Prefix;
                DataDir = conversion.DataDir;
                RedefineCycle = conversion.RedefineCycle;
                PadFirstCycle = conversion.PadFirstCycle;

                XmlName = "AvlConversion";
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
                // Clone delegates to the copy constructor and returns the result as object.
                return new CAvlConversion(this);

            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        /// <summary>
        /// The name of the file
        /// </summary>
        public string FileName
        {
            get { return m_strFileName; }
            set { m_strFileName = value; }
        }
        /// <summary>
        /// The file Sequence
        /// </summary>
        public int FileSequence
        {
            get { return m_iFileSequence; }
            set { m_iFileSequence = value; }
        }

        /// <summary>
        /// The file path destination
        /// </summary>
        public string Destination
        {
            get { return m_strDestination; }
            set { m_strDestination = value; }
        }
        /// <summary>
        /// Add prefix or not.
        /// </summary>
        public bool Prefix
        {
            get { return m_bPrefix; }
            set { m_bPrefix = value; }
        }
        public bool DataDir
        {
            get { return m_bDataDir; }
            set { m_bDataDir = value; }
        }
        /// <summary>
        /// Redefine first cycle or not.
        /// </summary>
        public bool RedefineCycle
        {
            get { return m_bRedefineCycle; }
            set { m_bRedefineCycle = value; }
        }
        /// <summary>
        /// Pad the first cycle or not.
        /// </summary>
        public bool PadFirstCycle
        {
            get { return m_bPadFirstCycle; }
            set { m_bPadFirstCycle = value; }
        }

        #region Xml Serialization

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bResult = true;
            try
            {
                // Values are passed typed rather than converted to strings first, relying on the
                // matching AddAttribute overloads of the base class.
                AddAttribute(doc, node, "FileName", FileName);
                AddAttribute(doc, node, "FileSequence", FileSequence);
                // The attribute name differs from the property name. ReadData must keep looking
                // for FileNameDestination, or saved destinations would not load.
                AddAttribute(doc, node, "FileNameDestination", Destination);
                AddAttribute(doc, node, "Prefix", Prefix);
                AddAttribute(doc, node, "DataDir", DataDir);
                AddAttribute(doc, node, "RedefineCycleStart", RedefineCycle);
                AddAttribute(doc, node, "PadFirstCycle", PadFirstCycle);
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
                FileName = GetAttribute(node, "FileName", "");
                FileSequence = GetAttribute(node, "FileSequence", 1);
                // The legacy name is read first and the current name second. A node with only
                // Destination="out" keeps "out", a node with both takes FileNameDestination, and a
                // node with neither ends with an empty string.
                Destination = GetAttribute(node, "Destination", "");
                Destination = GetAttribute(node, "FileNameDestination", Destination);
                Prefix = GetAttribute(node, "Prefix", false);
                DataDir = GetAttribute(node, "DataDir", true);
                RedefineCycle = GetAttribute(node, "RedefineCycle", false);
                // Same two-step read as Destination: RedefineCycleStart, when present, overrides
                // RedefineCycle, and with neither attribute the flag is false.
                RedefineCycle = GetAttribute(node, "RedefineCycleStart", RedefineCycle);
                PadFirstCycle = GetAttribute(node, "PadFirstCycle", false);
            }
            catch (Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exc.ToString(), "Exception Caught!",
                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Besides the message box, a failed read is reported to the caller through the
                // false return.
                bResult = false;
            }

            return bResult;
        }
        #endregion

    }
}
