/*
 * Holds the settings of a signal filter: a filter type, a sub-type, and integer values for
 * averaging window, attenuation, two cut-offs, two rejects and RPM. The default constructor fills
 * in fixed starting values, and the copy constructor and Clone duplicate all nine settings.
 * WriteData and ReadData map the settings to and from attributes of one XML element. FilterType is
 * written under its own names and SubFilterType under the enum member name; on reading, any text
 * that is not recognised maps to Unknown. Each method catches exceptions, shows them in an error
 * dialog, and returns false or null.
 */
using System;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// This object stores the attributes of the filter.
    /// </summary>
    public class CFilterAttributes : CXmlSerialize, ICloneable
    {
        #region Members

        /// <summary>
        /// Stored in XML as AdaptiveWindow, FIRFilter or FixedWindow, not as the enum member name.
        /// </summary>
        private FilterTypes m_filterType;
        private int m_iAveragingWindow;
        private int m_iAttenuation;
        private int m_iCutOff1;
        private int m_iCutOff2;
        private int m_iReject1;
        private int m_iReject2;
        private int m_iRPM;
        /// <summary>
        /// Stored in XML as the enum member name, e.g. LowPass.
        /// </summary>
        private SubFilterTypes m_subFilterType;

        #endregion

        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public CFilterAttributes()
        {
            try
            {
                // Starting values for a new object. These differ from the zeros ReadData uses for
                // missing attributes, so an element with no attributes does not read back as a
                // freshly constructed object.
                FilterType = FilterTypes.Adaptive;
                Attenuation = 40;
                AveragingWindow = 41;
                CutOff1 = 1000;
                CutOff2 = 3000;
                Reject1 = 2000;
                Reject2 = 4000;
                RPM = 2000;
                SubFilterType = SubFilterTypes.LowPass;

                // Element name used when this object is serialized; the copy constructor sets the
                // same value.
                XmlName = "FilterAttributes";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="attributes">CFilterAttributes : The CFilterAttributes object to copy</param>
        public CFilterAttributes(CFilterAttributes attributes)
        {
            try
            {
                // Copies through the properties. All nine values are enums or ints, so the copy
                // shares no state with the source.
                FilterType = attributes.FilterType;
                Attenuation = attributes.Attenuation;
                AveragingWindow = attributes.AveragingWindow;
                CutOff1 = attributes.CutOff1;
                CutOff2 = attributes.CutOff2;
                Reject1 = attributes.Reject1;
                Reject2 = attributes.Reject2;
                RPM = attributes.RPM;
                SubFilterType = attributes.SubFilterType;

                XmlName = "FilterAttributes";
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone function declared in the ICloneable interface
        /// </summary>
        /// <returns>object : The passed in object's clone</returns>
        public object Clone()
        {
            try
            {
                // Returns the copy typed as object, so callers cast it back. If construction
                // throws, the dialog is shown and null is returned, so the cast result must be
                // checked.
                return new CFilterAttributes(this);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught!"
                   , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }

        #endregion

        #region Properties
        /// <summary>
        /// get/sets for the filter type
        /// </summary>
        public FilterTypes FilterType
        {
            get
            {
                return m_filterType;
            }
            set
            {
                m_filterType = value;
            }
        }
        /// <summary>
        /// get/sets fo the averaging window
        /// </summary>
        public int AveragingWindow
        {
            get
            {
                return m_iAveragingWindow;
            }
            set
            {
                m_iAveragingWindow = value;
            }
        }
        /// <summary>
        /// get/sets for the attenuation rate
        /// </summary>
        public int Attenuation
        {
            get
            {
                return m_iAttenuation;
            }
            set
            {
                m_iAttenuation = value;
            }
        }
        /// <summary>
        /// gets/sets for the cutoff frequency 1
        /// </summary>
        public int CutOff1
        {
            get
            {
                return m_iCutOff1;
            }
            set
            {
                m_iCutOff1 = value;
            }
        }
        /// <summary>
        /// gets/sets for the cutoff frequency 2
        /// </summary>
        public int CutOff2
        {
            get
            {
                return m_iCutOff2;
            }
            set
            {
                m_iCutOff2 = value;
            }
        }
        /// <summary>
        /// get/sets for the reject frequency 1
        /// </summary>
        public int Reject1
        {
            get
            {
                return m_iReject1;
            }
            set
            {
                m_iReject1 = value;
            }
        }
        /// <summary>
        /// gets/sets for the reject frequency 2
        /// </summary>
        public int Reject2
        {
            get
            {
                return m_iReject2;
            }
            set
            {
                m_iReject2 = value;
            }
        }
        /// <summary>
        /// get/sets for the RPM value
        /// </summary>
        public int RPM
        {
            get
            {
                return m_iRPM;
            }
            set
            {
                m_iRPM = value;
            }
        }
        /// <summary>
		/// get/sets for the subfilter type
		/// </summary>
		public SubFilterTypes SubFilterType
        {
            get
            {
                return m_subFilterType;
            }
            set
            {
                m_subFilterType = value;
            }
        }
        #endregion

        #region Xml Functions

        /// <summary>
		/// Write the object to an xml doc
		/// </summary>
		/// <param name="doc">XmlDocument : Current xml document object</param>
		/// <param name="node">XmlNode : Node to write data into</param>
		/// <returns>bool : True if success</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
            bool bRtn = true;
            try
            {
                String strFilter = "";
                // Maps FilterType to its XML text. Unknown, or any value not listed, leaves
                // strFilter empty; on reading, that text matches no case and comes back as
                // Unknown, so this round trip holds.
                switch(FilterType)
                {
                    case FilterTypes.Adaptive:
                        strFilter = "AdaptiveWindow";
                        break;
                    case FilterTypes.FIR:
                        strFilter = "FIRFilter";
                        break;
                    case FilterTypes.Fixed:
                        strFilter = "FixedWindow";
                        break;
               }
               AddAttribute(doc, node, "FilterType", strFilter);
               // Each integer setting becomes its own attribute named after its property, and
               // ReadData reads it back by the same name.
               AddAttribute(doc, node, "AveragingWindow", AveragingWindow);
               AddAttribute(doc, node, "Attenuation", Attenuation);
               AddAttribute(doc, node, "CutOff1", CutOff1);
               AddAttribute(doc, node, "CutOff2", CutOff2);
               AddAttribute(doc, node, "Reject1", Reject1);
              AddAttribute(doc, node, "Reject2", Reject2);
              AddAttribute(doc, node, "RPM", RPM);
              // Written as the enum member name, which is exactly the text ReadData compares
              // against.
              AddAttribute(doc, node, "SubFilterType", SubFilterType.ToString());
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Attributes added before the exception stay on the node even though false is
                // returned.
                bRtn = false;
            }
            return bRtn;
        }
        /// <summary>
        /// read the object out of an xml node
        /// </summary>
        /// <param name="node">XmlNode : xml node to read the data from</param>
        /// <returns>bool : True if success</returns>
        protected override bool ReadData(XmlNode node)
        {
            bool bRtn = true;
            try
            {
                // A missing attribute yields the text of FilterTypes.Unknown. That matches none of
                // the three names below and so ends as Unknown.
                String sTemp = GetAttribute(node, "FilterType", FilterTypes.Unknown.ToString());
                if (sTemp == "FIRFilter")
                {
                    FilterType = FilterTypes.FIR;
                }
                else if (sTemp == "FixedWindow")
                {
                    FilterType = FilterTypes.Fixed;
                }
                else if (sTemp == "AdaptiveWindow")
                {
                    FilterType = FilterTypes.Adaptive;
                }
                else
                {
                    // Also taken for misspelt or differently cased text; no error is reported for
                    // text that is not recognised.
                    FilterType = FilterTypes.Unknown;
                }
                // Missing numeric attributes become 0 here, not the constructor's defaults. For
                // example, a node without Attenuation sets Attenuation to 0 rather than 40.
                AveragingWindow = GetAttribute(node, "AveragingWindow", 0);
                Attenuation = GetAttribute(node, "Attenuation", 0);
                CutOff1 = GetAttribute(node, "CutOff1", 0);
                CutOff2 = GetAttribute(node, "CutOff2", 0);
                Reject1 = GetAttribute(node, "Reject1", 0);
                Reject2 = GetAttribute(node, "Reject2", 0);
                RPM = GetAttribute(node, "RPM", 0);
                // Compared against each member's ToString, so this accepts exactly the text
                // WriteData writes. Any other spelling or case falls through to Unknown.
                sTemp = GetAttribute(node, "SubFilterType", SubFilterTypes.Unknown.ToString());
                if (sTemp == SubFilterTypes.BandPass.ToString())
                {
                    SubFilterType = SubFilterTypes.BandPass;
                }
                else if (sTemp == SubFilterTypes.HighPass.ToString())
                {
                    SubFilterType = SubFilterTypes.HighPass;
                }
                else if (sTemp == SubFilterTypes.Notch.ToString())
                {
                    SubFilterType = SubFilterTypes.Notch;
                }
                else if (sTemp == SubFilterTypes.LowPass.ToString())
                {
                    SubFilterType = SubFilterTypes.LowPass;
                }
                else
                {
                    SubFilterType = SubFilterTypes.Unknown;
                }
               }
               catch (Exception ex)
               {
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Example Instruments Co.\n\n" + ex.ToString(), "Exception Caught."
                    , System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                  // Properties set before the exception keep their new values; the rest keep what
                  // they held before.
                  bRtn = false;
               }
               return bRtn;
        }
        #endregion
    }
}
