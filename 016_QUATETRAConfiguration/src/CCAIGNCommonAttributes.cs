/*
 * Holds eight settings for CAIGN subtests: a window start and length, voltage and CAIGN min/max
 * limits, a varying-spark flag and a dwell-end search window. It moves them to and from XML
 * through the CXmlSerialize overrides WriteData and ReadData. The default constructor sets
 * starting values, the copy constructor and Clone duplicate all eight, and ReadData falls back on
 * the same numbers. The constructors, Clone, WriteData and ReadData show exceptions in an error
 * message box rather than throwing them.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using QUATETRA.FileIO;
using QUATETRA.Units;
using QUATETRA.Wiring;
using QUATETRA.Common;

namespace QUATETRA.Configuration
{
    // The new way to handle new subtest attributes/parameters aka Bites.
    // do not have to handle Writing to the XML file manually. Also do not have to handle reading the xml as this is taken care of at the engine level.
    // From the XML serialize there is a base class that takes care of fileSaving and loading for any new bites that i need to add.
    public class CCAIGNCommonAttributes : CXmlSerialize, ICloneable
    {
        #region Member Variables
        /// <summary>
        /// The value in each trailing comment is what the default constructor assigns and what
        /// ReadData passes as that attribute's fallback.
        /// </summary>
        private int m_iWindowBegin;     // = -60;
        private int m_iWindowLengthInCA;   // = 120;
        private int m_iMinVolts;     // = 0;
        private int m_iMaxVolts;     // = 5;
        private int m_iMinCAIGN;     // = -20;
        private int m_iMaxCAIGN;     // = 20;
        private bool m_bUseVaryingSpark;   // = false;
        private int m_iDwellEndSearchWindow;   // = 60;
        #endregion // Member Variables

        #region Constructors
        /// <summary>
        /// Sets the defaults through the properties and names the XML element. These numbers must
        /// stay in step with the third arguments in ReadData, so a file missing an attribute loads
        /// the same as a new object.
        /// </summary>
        public CCAIGNCommonAttributes()
        {
            try
            {
                // Initialize our member variables
                this.WindowBegin = -60;
                this.WindowLengthInCA = 120;
                this.MinVolts = 0;
                this.MaxVolts = 5;
                this.MinCAIGN = -20;
                this.MaxCAIGN = 20;
                this.UseVaryingSpark = false;
                this.DwellEndSearchWindow = 60;
                XmlName = "CaignCommonAttributes";
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs." + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies all eight values one by one; the casts change nothing because the parameter
        /// already has this type. A null argument throws on the first copy and the catch shows it,
        /// leaving the new object with zero and false fields and XmlName not assigned here.
        /// </summary>
        public CCAIGNCommonAttributes(CCAIGNCommonAttributes attributes)
        {
            try
            {
                // Copy all over
                this.WindowBegin = ((CCAIGNCommonAttributes)attributes).WindowBegin;
                this.WindowLengthInCA = ((CCAIGNCommonAttributes)attributes).WindowLengthInCA;
                this.MinVolts = ((CCAIGNCommonAttributes)attributes).MinVolts;
                this.MaxVolts = ((CCAIGNCommonAttributes)attributes).MaxVolts;
                this.MinCAIGN = ((CCAIGNCommonAttributes)attributes).MinCAIGN;
                this.MaxCAIGN = ((CCAIGNCommonAttributes)attributes).MaxCAIGN;
                this.UseVaryingSpark = ((CCAIGNCommonAttributes)attributes).UseVaryingSpark;
                this.DwellEndSearchWindow = ((CCAIGNCommonAttributes)attributes).DwellEndSearchWindow;
                XmlName = "CaignCommonAttributes";
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs." + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // Constructors

        #region ICloneable Members

        /// <summary>
        /// Builds a separate object through the copy constructor, so editing the clone leaves this
        /// instance unchanged; the null return is reached only if that construction throws out of
        /// the try.
        /// </summary>
        public object Clone()
        {
            try
            {
                return new CCAIGNCommonAttributes(this);
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs." + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each property is a plain pass-through with no validation, so any int is accepted,
        /// including a MinVolts above MaxVolts or a negative window length.
        /// </summary>
        public int WindowBegin
        {
            get { return m_iWindowBegin; }
            set { m_iWindowBegin = value; }
        }

        public int WindowLengthInCA
        {
            get { return m_iWindowLengthInCA; }
            set { m_iWindowLengthInCA = value; }
        }

        public int MinVolts
        {
            get { return m_iMinVolts; }
            set { m_iMinVolts = value; }
        }

        public int MaxVolts
        {
            get { return m_iMaxVolts; }
            set { m_iMaxVolts = value; }
        }

        public int MinCAIGN
        {
            get { return m_iMinCAIGN; }
            set { m_iMinCAIGN = value; }
        }

        public int MaxCAIGN
        {
            get { return m_iMaxCAIGN; }
            set { m_iMaxCAIGN = value; }
        }

        public bool UseVaryingSpark
        {
            get { return m_bUseVaryingSpark; }
            set { m_bUseVaryingSpark = value; }
        }

        public int DwellEndSearchWindow
        {
            get { return m_iDwellEndSearchWindow; }
            set { m_iDwellEndSearchWindow = value; }
        }


        #endregion // Properties

        /// <summary>
        /// Writes each value as an attribute on the given node. These attribute names, including
        /// the mixed-case MinCaign and MaxCaign, are the keys ReadData looks up, so renaming one
        /// side alone makes saved files load the fallback instead. If a write throws, it returns
        /// false after the message box, possibly with some attributes already added.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool Results = true;
            try
            {
                AddAttribute(doc, node, "WindowBegin", this.WindowBegin);
                AddAttribute(doc, node, "WindowLengthInCA", this.WindowLengthInCA);
                AddAttribute(doc, node, "MinVolts", this.MinVolts);
                AddAttribute(doc, node, "MaxVolts", this.MaxVolts);
                AddAttribute(doc, node, "MinCaign", this.MinCAIGN);
                AddAttribute(doc, node, "MaxCaign", this.MaxCAIGN);
                AddAttribute(doc, node, "UseVaryingSpark", this.UseVaryingSpark);
                AddAttribute(doc, node, "DwellEndSearchWindow", this.DwellEndSearchWindow);
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs." + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Results = false;
            }
            return Results;
        }

        /// <summary>
        /// Reads the same attribute names back, passing the constructor defaults as the third
        /// argument. If a read throws, it returns false after the message box; properties set
        /// before the failing read keep their newly read values.
        /// </summary>
        protected override bool ReadData(XmlNode node)
        {
            bool Results = true;
            try
            {
                this.WindowBegin = GetAttribute(node, "WindowBegin", -60);
                this.WindowLengthInCA = GetAttribute(node, "WindowLengthInCA", 120);
                // These four are read with float defaults and then cast to int, which truncates
                // toward zero, so a value that comes back as 4.7 becomes 4 and -2.5 becomes -2.
                this.MinVolts = (int)GetAttribute(node, "MinVolts", 0f);
                this.MaxVolts = (int)GetAttribute(node, "MaxVolts", 5f);
                this.MinCAIGN = (int)GetAttribute(node, "MinCaign", -20f);
                this.MaxCAIGN = (int)GetAttribute(node, "MaxCaign", 20f);
                this.UseVaryingSpark = GetAttribute(node, "UseVaryingSpark", false);
                this.DwellEndSearchWindow = GetAttribute(node, "DwellEndSearchWindow", 60);
            } // try
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Labs." + "\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Results = false;
            }
            return Results;
        }
    }
}
