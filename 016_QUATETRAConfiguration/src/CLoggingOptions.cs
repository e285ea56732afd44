using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
    /// <summary>
    /// Storage for Logging Options.
    /// </summary>
	public class CLoggingOptions : CXmlSerialize, ICloneable
	{
        /// <summary>
        /// Stores the next point to use.
        /// </summary>
		private int m_iNextPoint;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto increment the point.
        /// </summary>
		private bool m_bAutoIncrementPath;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto convert the files.
        /// </summary>
		private bool m_bAutoFileConvert;
        /// <summary>
        /// Stores the data location directory.
        /// </summary>
		private string m_strDataLocation;
        /// <summary>
        /// Stores a flag that indicates whether or not to prompt for a comment.
        /// </summary>
		private bool m_bPromptForComment;
        /// <summary>
        /// Stores the test comment.
        /// </summary>
		private string m_strTestComment;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto report the test config.
        /// </summary>
		private bool m_bAutoReportConfigReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto view the test config.
        /// </summary>
		private bool m_bAutoViewConfigReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto print the test config.
        /// </summary>
		private bool m_bAutoPrintConfigReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto report the asc data.
        /// </summary>
		private bool m_bAutoReportDataSummaryReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto view the asc data.
        /// </summary>
		private bool m_bAutoViewDataSummaryReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto print the asc data.
        /// </summary>
		private bool m_bAutoPrintDataSummaryReport;
        /// <summary>
        /// Stores a flag that indicates whether or not to auto launch a custom program.
        /// </summary>
		private bool m_bAutoCustomProgram;
        /// <summary>
        /// Stores the custom program name.
        /// </summary>
		private string m_strCustomProgramName;
        /// <summary>
        /// Stores a flag that indicates whether or not to give a warning if the directory will not be empty.
        /// </summary>
		private bool m_bDataDirectoryWarning;
        /// <summary>
        /// Stores a flag that indicates whether or not to pause during file conversion.
        /// </summary>
		private bool m_bFileConvertPause;
        /// <summary>
        /// Stores a flag that indicates whether or not to view in data review.
        /// </summary>
		private bool m_bAutoDataReview;
		/// <summary>
		/// Stores a string that indicates the name of the template(s) to use in converting 
		/// the .ASC file after an acquisition to Excel format. If this is blank, then no template
		/// will be used.
		/// </summary>
		private string m_strTemplateName;
		/// <summary>
		/// Stores a flag that indicates whether or not to run the pre-acquisition calibration review.
		/// </summary>
		private bool m_bPreAcquisitionReview;

        /// <summary>
        /// Constructor that initializes the class to default values.
        /// </summary>
		public CLoggingOptions()
		{
			// Any exception is reported in a message box and not rethrown, so the caller always
			// gets an object back. If an assignment throws, the fields after it keep their CLR
			// defaults (0, false, null).
			try
			{
				// The first point is 1 here, but ReadData falls back to 0 when the attribute is
				// missing.
				NextPoint = 1;
				// These defaults are true here, but ReadData falls back to false for them. This
				// also applies to AutoReportConfigReport, DataDirectoryWarning and
				// FileConvertPause.
				AutoIncrementPath = true;
				AutoFileConvert = false;
				DataLocation = "";
				PromptForComment = false;
				TestComment = "";
				AutoReportConfigReport = true;
				AutoViewConfigReport = false;
				AutoPrintConfigReport = false;
				AutoReportDataSummaryReport = true;
                AutoViewDataSummaryReport = false;
                AutoPrintDataSummaryReport = false;
                AutoCustomProgram = false;
                CustomProgramName = "";
                DataDirectoryWarning = true;
                FileConvertPause = true;
                AutoDataReview = false;
				// An empty template name means no template is used for the spreadsheet conversion.
				TemplateName = "";
				PreAcquisitionReview = false;
				
				// The element name is set last. If an earlier assignment throws, XmlName is never
				// set for this instance.
				XmlName = "LoggingOptions";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="options">The object to copy from.</param>
		public CLoggingOptions(CLoggingOptions options)
		{
			// A null argument throws a NullReferenceException on the first read. It is caught and
			// shown, and the new object keeps CLR defaults: null strings, 0 and false, with no
			// XmlName.
			try
			{
				// Every property is copied one by one. A new option must be added here, in the
				// default constructor, in WriteData and in ReadData, or it is silently lost on
				// copy or save.
				NextPoint = options.NextPoint;
				AutoIncrementPath = options.AutoIncrementPath;
				AutoFileConvert = options.AutoFileConvert;
				DataLocation = options.DataLocation;
				PromptForComment = options.PromptForComment;
				TestComment = options.TestComment;
				AutoReportConfigReport = options.AutoReportConfigReport;
				AutoViewConfigReport = options.AutoViewConfigReport;
				AutoPrintConfigReport = options.AutoPrintConfigReport;
				AutoReportDataSummaryReport = options.AutoReportDataSummaryReport;
                AutoViewDataSummaryReport = options.AutoViewDataSummaryReport;
                AutoPrintDataSummaryReport = options.AutoPrintDataSummaryReport;
                AutoCustomProgram = options.AutoCustomProgram;
                CustomProgramName = options.CustomProgramName;
                DataDirectoryWarning = options.DataDirectoryWarning;
                FileConvertPause = options.FileConvertPause;
                AutoDataReview = options.AutoDataReview;
                TemplateName = options.TemplateName;
				PreAcquisitionReview = options.PreAcquisitionReview;

				XmlName = "LoggingOptions";
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
				// The copy constructor catches its own exceptions. A failed copy therefore still
				// returns a partly filled object rather than null.
				return new CLoggingOptions(this);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Reached only if the catch above runs. Callers that cast the result must allow for
			// null.
			return null;
		}

        /// <summary>
        /// Property that sets/gets the next point.
        /// </summary>
		public int NextPoint
		{
			get
			{
				return m_iNextPoint;
			}
			set
			{
				m_iNextPoint = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto increment flag.
        /// </summary>
		public bool AutoIncrementPath
		{
			get
			{
				return m_bAutoIncrementPath;
			}
			set
			{
				m_bAutoIncrementPath = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto file convert flag.
        /// </summary>
		public bool AutoFileConvert
		{
			get
			{
				return m_bAutoFileConvert;
			}
			set
			{
				m_bAutoFileConvert = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the data location.
        /// </summary>
		public string DataLocation
		{
			get
			{
				return m_strDataLocation;
			}
			set
			{
				m_strDataLocation = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the prompt for comment flag.
        /// </summary>
		public bool PromptForComment
		{
			get
			{
				return m_bPromptForComment;
			}
			set
			{
				m_bPromptForComment = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the test comments.
        /// </summary>
		public string TestComment
		{
			get
			{
				return m_strTestComment;
			}
			set
			{
				m_strTestComment = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto report config report flag.
        /// </summary>
		public bool AutoReportConfigReport
		{
			get
			{
				return m_bAutoReportConfigReport;
			}
			set
			{
				m_bAutoReportConfigReport = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto view config report flag.
        /// </summary>
		public bool AutoViewConfigReport
		{
			get
			{
				return m_bAutoViewConfigReport;
			}
			set
			{
				m_bAutoViewConfigReport = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto print config report flag.
        /// </summary>
		public bool AutoPrintConfigReport
		{
			get
			{
				return m_bAutoPrintConfigReport;
			}
			set
			{
				m_bAutoPrintConfigReport = value;
			}
		}

        /// <summary>
        /// Property that set/gets the auto report data summary report flag.
        /// </summary>
		public bool AutoReportDataSummaryReport
		{
			get
			{
				return m_bAutoReportDataSummaryReport;
			}
			set
			{
				m_bAutoReportDataSummaryReport = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto view data summary report flag.
        /// </summary>
		public bool AutoViewDataSummaryReport
		{
			get
			{
				return m_bAutoViewDataSummaryReport;
			}
			set
			{
				m_bAutoViewDataSummaryReport = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto print data summary report flag.
        /// </summary>
		public bool AutoPrintDataSummaryReport
		{
			get
			{
				return m_bAutoPrintDataSummaryReport;
			}
			set
			{
				m_bAutoPrintDataSummaryReport = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto custom program flag.
        /// </summary>
		public bool AutoCustomProgram
		{
			get
			{
				return m_bAutoCustomProgram;
			}
			set
			{
				m_bAutoCustomProgram = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the custom program name.
        /// </summary>
		public string CustomProgramName
		{
			get
			{
				return m_strCustomProgramName;
			}
			set
			{
				m_strCustomProgramName = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the data directory warning flag.
        /// </summary>
		public bool DataDirectoryWarning
		{
			get
			{
				return m_bDataDirectoryWarning;
			}
			set
			{
				m_bDataDirectoryWarning = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the file convert pause flag.
        /// </summary>
		public bool FileConvertPause
		{
			get
			{
				return m_bFileConvertPause;
			}
			set
			{
				m_bFileConvertPause = value;
			}
		}

        /// <summary>
        /// Property that sets/gets the auto data review flag.
        /// </summary>
		public bool AutoDataReview
		{
			get
			{
				return m_bAutoDataReview;
			}
			set
			{
				m_bAutoDataReview = value;
			}
		}

		/// <summary>
		/// Property that sets/gets the name of the template(s) to use in spreadsheet conversion.
		/// </summary>
		public string TemplateName
		{
			get
			{
				return m_strTemplateName;
			}
			set
			{
				m_strTemplateName = value;
			}
		}

		/// <summary>
		/// Property that sets/gets the flag for pre-acquisition calibration review.
		/// </summary>
		public bool PreAcquisitionReview
		{
			get
			{
				return m_bPreAcquisitionReview;
			}
			set
			{
				m_bPreAcquisitionReview = value;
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
			// Stays true unless an exception is caught. A false result means attributes written
			// before the failure remain on the node.
			bool bRetVal = true;

			try
			{
				// The attribute names are the stored file format. Renaming one means older files
				// fall back to their ReadData defaults for it. The write order does not match the
				// property order.
				AddAttribute(doc, node, "NextPoint", NextPoint);
				AddAttribute(doc, node, "AutoIncrementPath", AutoIncrementPath);
				AddAttribute(doc, node, "AutoReportConfigReport", AutoReportConfigReport);
				AddAttribute(doc, node, "AutoReportDataSummaryReport", AutoReportDataSummaryReport);
				AddAttribute(doc, node, "AutoFileConvert", AutoFileConvert);
				AddAttribute(doc, node, "DataLocation", DataLocation);
				AddAttribute(doc, node, "PromptForComment", PromptForComment);
				AddAttribute(doc, node, "TestComment", TestComment);
				AddAttribute(doc, node, "AutoViewConfigReport", AutoViewConfigReport);
				AddAttribute(doc, node, "AutoPrintConfigReport", AutoPrintConfigReport);
                AddAttribute(doc, node, "AutoViewDataSummaryReport", AutoViewDataSummaryReport);
                AddAttribute(doc, node, "AutoPrintDataSummaryReport", AutoPrintDataSummaryReport);
                AddAttribute(doc, node, "AutoCustomProgram", AutoCustomProgram);
                AddAttribute(doc, node, "CustomProgramName", CustomProgramName);
                AddAttribute(doc, node, "DataDirectoryWarning", DataDirectoryWarning);
                AddAttribute(doc, node, "FileConvertPause", FileConvertPause);
                AddAttribute(doc, node, "AutoDataReview", AutoDataReview);
				AddAttribute(doc, node, "TemplateName", TemplateName);
				AddAttribute(doc, node, "PreAcquisitionReview", PreAcquisitionReview);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The message box has already been shown. The caller only sees the false result.
				bRetVal = false;
			}

			return bRetVal;
		}

        /// <summary>
        /// This function reads the data from an xml file.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <returns>The status of reading the data from an xml file.</returns>
		protected override bool ReadData(XmlNode node)
		{
			// Stays true unless an exception is caught. Properties read before the failure keep
			// their new values, and later ones keep their old values.
			bool bRetVal = true;

			try
			{
				// A missing NextPoint reads as 0, whereas the constructor uses 1.
				NextPoint = GetAttribute(node, "NextPoint", 0);
				// A missing flag reads as false. For AutoIncrementPath, AutoReportConfigReport,
				// AutoReportDataSummaryReport, DataDirectoryWarning and FileConvertPause, this
				// differs from the constructor default of true.
				AutoIncrementPath = GetAttribute(node, "AutoIncrementPath", false);
				AutoReportConfigReport = GetAttribute(node, "AutoReportConfigReport", false);
				AutoReportDataSummaryReport = GetAttribute(node, "AutoReportDataSummaryReport", false);
				AutoFileConvert = GetAttribute(node, "AutoFileConvert", false);
				// Missing strings read as empty, which matches the constructor defaults.
				DataLocation = GetAttribute(node, "DataLocation", "");
				PromptForComment = GetAttribute(node, "PromptForComment", false);
				TestComment = GetAttribute(node, "TestComment", "");
				AutoViewConfigReport = GetAttribute(node, "AutoViewConfigReport", false);
				AutoPrintConfigReport = GetAttribute(node, "AutoPrintConfigReport", false);
                AutoViewDataSummaryReport = GetAttribute(node, "AutoViewDataSummaryReport", false);
                AutoPrintDataSummaryReport = GetAttribute(node, "AutoPrintDataSummaryReport", false);
                AutoCustomProgram = GetAttribute(node, "AutoCustomProgram", false);
                CustomProgramName = GetAttribute(node, "CustomProgramName", "");
                DataDirectoryWarning = GetAttribute(node, "DataDirectoryWarning", false);
                FileConvertPause = GetAttribute(node, "FileConvertPause", false);
                AutoDataReview = GetAttribute(node, "AutoDataReview", false);
				TemplateName = GetAttribute(node, "TemplateName", "");
				PreAcquisitionReview = GetAttribute(node, "PreAcquisitionReview", false);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments Ltd.\n\n"
				                + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRetVal = false;
			}

			return bRetVal;
		}
	}
}
