/*
 * Holds the shared settings and serializes them through CXmlSerialize. These are four cycle counts
 * for logging, two flags, and eight nested objects: logging options, file conversion formats,
 * common attributes, logging settings, DAC outputs, digital outputs and two log-entry lists. The
 * counts and flags go out as attributes on this node, and each nested object writes and reads
 * itself through the node's children. The copy constructor builds every nested object with that
 * type's own copy constructor, and Clone wraps it. The attribute names in WriteData and ReadData
 * must stay paired, and two of them differ from their property names.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;
using QUATETRA.Wiring;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CCommonSettings.
	/// </summary>
	public class CCommonSettings : CXmlSerialize, ICloneable
	{
        /// <summary>
        /// The cycle counts start at 50 through field initializers, which run before either
        /// constructor body. The two flags start as false.
        /// </summary>
        private int m_iCalcCyclesToLog = 50;
        private int m_iSecondaryCalculationCyclesToLog = 50;
        private int m_iSecondaryTraceCyclesToLog = 50;
        private int m_iTraceCyclesToLog = 50;
        private bool m_bUsingSliderCrank;
        private bool m_bOneDegreeMEPAndEnvelopes;
        private CLoggingOptions m_loggingOptions;
        private CFileConversionFormats m_fileConversionFormats;
        private CCommonAttributes m_commonAttributes;
        private CLoggingSettings m_loggingSettings;
        private CDACOutputCollection m_dacOutputs;
        private CDigitalOutputCollection m_digitalOutputs;
        private CLogEntryCollection m_logList;
        private CLogEntryCollection m_onlineLogList;

		/// <summary>
		/// Creates a default instance of every nested object so that the getters are non-null for
		/// WriteData and ReadData. The cycle counts keep their initializer value of 50.
		/// </summary>
		public CCommonSettings()
		{
			try
			{
                this.LoggingOptions = new CLoggingOptions();
                this.FileConversionFormats = new CFileConversionFormats();
                this.CommonAttributes = new CCommonAttributes();
                this.LoggingSettings = new CLoggingSettings();
                this.DACOutputs = new CDACOutputCollection();
                this.DigitalOutputs = new CDigitalOutputCollection();
                this.LogList = new CLogEntryCollection();
                this.OnlineLogList = new CLogEntryCollection();

				this.XmlName = "CommonSettings";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Copies the counts and flags by value and builds each nested object with its own copy
		/// constructor, so the new object shares none of the source's instances. A null argument
		/// throws at the first line; the counts then stay at 50 and every nested object stays null,
		/// and the catch reports it.
		/// </summary>
		public CCommonSettings( CCommonSettings settings )
		{
			try
			{
                this.CalcCyclesToLog = settings.CalcCyclesToLog;
                this.TraceCyclesToLog = settings.TraceCyclesToLog;
                this.SecondaryCalculationCyclesToLog = settings.SecondaryCalculationCyclesToLog;
                this.SecondaryTraceCyclesToLog = settings.SecondaryTraceCyclesToLog;
                this.OneDegreeMEPAndEnvelopes = settings.OneDegreeMEPAndEnvelopes;
                // Assigning through the property stores the value the source holds.
                this.UsingSliderCrank = settings.UsingSliderCrank;
                this.LoggingOptions = new CLoggingOptions( settings.LoggingOptions );
                this.FileConversionFormats = new CFileConversionFormats( settings.FileConversionFormats );
                this.CommonAttributes = new CCommonAttributes( settings.CommonAttributes );
                this.LoggingSettings = new CLoggingSettings( settings.LoggingSettings );
                this.DACOutputs = new CDACOutputCollection( settings.DACOutputs );
                this.DigitalOutputs = new CDigitalOutputCollection( settings.DigitalOutputs );
                this.LogList = new CLogEntryCollection( settings.LogList );
                this.OnlineLogList = new CLogEntryCollection( settings.OnlineLogList );

				this.XmlName = "CommonSettings";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Returns the copy made by the copy constructor. Null comes back only if the catch here
		/// runs, because that constructor handles its own exceptions.
		/// </summary>
		public Object Clone()
		{
			try
			{
				return new CCommonSettings( this );
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return null;
		}

        #region Properties!
        public int CalcCyclesToLog
        {
            get { return m_iCalcCyclesToLog; }
            set { m_iCalcCyclesToLog = value; }
        }

        public int SecondaryCalculationCyclesToLog
        {
            get { return m_iSecondaryCalculationCyclesToLog; }
            set { m_iSecondaryCalculationCyclesToLog = value; }
        }

        public int SecondaryTraceCyclesToLog
        {
            get { return m_iSecondaryTraceCyclesToLog; }
            set { m_iSecondaryTraceCyclesToLog = value; }
        }

        public int TraceCyclesToLog
        {
            get { return m_iTraceCyclesToLog; }
            set { m_iTraceCyclesToLog = value; }
        }

        public bool OneDegreeMEPAndEnvelopes
        {
            get { return m_bOneDegreeMEPAndEnvelopes; }
            set { m_bOneDegreeMEPAndEnvelopes = value; }
        }

        /// <summary>
        /// The setter stores the value it is given.
        /// </summary>
        public bool UsingSliderCrank
        {
            get { return m_bUsingSliderCrank; }
            set { m_bUsingSliderCrank = value; }
        }

        public CLoggingOptions LoggingOptions
        {
            get { return m_loggingOptions; }
            set { m_loggingOptions = value; }
        }

        public CFileConversionFormats FileConversionFormats
        {
            get { return m_fileConversionFormats; }
            set { m_fileConversionFormats = value; }
        }

        public CCommonAttributes CommonAttributes
        {
            get { return m_commonAttributes; }
            set { m_commonAttributes = value; }
        }

        public CLoggingSettings LoggingSettings
        {
            get { return m_loggingSettings; }
            set { m_loggingSettings = value; }
        }

        public CDACOutputCollection DACOutputs
        {
            get { return m_dacOutputs; }
            set { m_dacOutputs = value; }
        }

        public CDigitalOutputCollection DigitalOutputs
        {
            get { return m_digitalOutputs; }
            set { m_digitalOutputs = value; }
        }

        public CLogEntryCollection LogList
        {
            get { return m_logList; }
            set { m_logList = value; }
        }

        public CLogEntryCollection OnlineLogList
        {
            get { return m_onlineLogList; }
            set { m_onlineLogList = value; }
        }
        #endregion

		/// <summary>
		/// Writes the counts and flags as attributes on node, then has each nested object write
		/// itself with node as parent. It carries on after any false result so that all eight are
		/// written, and returns false if any of them failed.
		/// </summary>
		protected override bool WriteData(  XmlDocument doc, XmlNode node )
		{
			bool bSuccess = true;

			try
			{
                // CalcCyclesToLog and TraceCyclesToLog are written as strings, while the secondary
                // counts go through the int overload. The secondary calculation count is written
                // as SecondaryCalcCyclesToLog and the flag as OneDegreeMepAndEnvelopes; ReadData
                // must repeat these names exactly.
                base.AddAttribute(doc, node, "CalcCyclesToLog", this.CalcCyclesToLog.ToString());
                base.AddAttribute(doc, node, "TraceCyclesToLog", this.TraceCyclesToLog.ToString());
                base.AddAttribute(doc, node, "SecondaryCalcCyclesToLog", this.SecondaryCalculationCyclesToLog);
                base.AddAttribute(doc, node, "SecondaryTraceCyclesToLog", this.SecondaryTraceCyclesToLog);
                base.AddAttribute(doc, node, "UsingSliderCrank", this.UsingSliderCrank);
                base.AddAttribute(doc, node, "OneDegreeMepAndEnvelopes", this.OneDegreeMEPAndEnvelopes);

                if (!this.LoggingOptions.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.FileConversionFormats.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.CommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.LoggingSettings.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.DACOutputs.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.DigitalOutputs.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!this.LogList.Write(doc, node))
                {
                    bSuccess = false;
                }

                // OnlineLogList is written with the explicit name OnlineLogList, and ReadData
                // passes the same name back. LogList, which has the same type, is written without
                // a name.
                if (!this.OnlineLogList.Write("OnlineLogList", doc, node))
                {
                    bSuccess = false;
                }
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				
				bSuccess = false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Reads the counts and flags from attributes first, then offers every child node to each
		/// nested object.
		/// </summary>
		protected override bool ReadData( XmlNode node )
		{
			bool bSuccess = true;

			try
			{
                // A missing CalcCyclesToLog or TraceCyclesToLog attribute sets that count to 0,
                // not 50. The other four values fall back to what the object holds now, which on a
                // newly built object is 50 for the counts and false for the flags.
                this.CalcCyclesToLog = base.GetAttribute(node, "CalcCyclesToLog", 0);
                this.TraceCyclesToLog = base.GetAttribute(node, "TraceCyclesToLog", 0);
                this.SecondaryCalculationCyclesToLog = base.GetAttribute(node, "SecondaryCalcCyclesToLog", SecondaryCalculationCyclesToLog);
                this.SecondaryTraceCyclesToLog = base.GetAttribute(node, "SecondaryTraceCyclesToLog", SecondaryTraceCyclesToLog);
                this.UsingSliderCrank = base.GetAttribute(node, "UsingSliderCrank", UsingSliderCrank);
                this.OneDegreeMEPAndEnvelopes = base.GetAttribute(node, "OneDegreeMepAndEnvelopes", OneDegreeMEPAndEnvelopes);

				// Each child is passed to all eight nested objects, and which one takes it is
				// decided inside their Read methods. The last four calls are made through the
				// CXmlSerialize type. Their results are ignored, so bSuccess turns false only on
				// an exception.
				for( int i = 0; i < node.ChildNodes.Count; i++ )
				{
                    this.LoggingOptions.Read(node.ChildNodes[i]);
                    this.FileConversionFormats.Read(node.ChildNodes[i]);
                    this.CommonAttributes.Read(node.ChildNodes[i]);
                    this.LoggingSettings.Read(node.ChildNodes[i]);
                    ((CXmlSerialize)this.DACOutputs).Read(node.ChildNodes[i]);
                    ((CXmlSerialize)this.DigitalOutputs).Read(node.ChildNodes[i]);
                    ((CXmlSerialize)this.LogList).Read(node.ChildNodes[i]);
                    ((CXmlSerialize)this.OnlineLogList).Read("OnlineLogList", node.ChildNodes[i]);
				}
			}
			catch( Exception ex )
			{
				// An exception stops the loop. The counts, the flags and any children already read
				// keep their new values.
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );

				bSuccess = false;
			}

			return bSuccess;
		}
	}
}
