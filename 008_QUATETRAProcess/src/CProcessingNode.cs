/*
 * Describes one source data folder to be processed and turns its settings into the objects a run
 * needs. Each node holds a source folder path in Name, plus names for the configuration, calc set,
 * destination and action set, with "Default", ".\Post" and "None" as their defaults. These
 * settings persist as XML attributes through WriteData and ReadData. The Process methods return an
 * error count, hand results back through out parameters and report progress through a
 * MessageDisplayer2 callback with an indent level. ProcessConfiguration resolves the configuration
 * file through GetSourceConfiguration and converts old formats with an external tool, while
 * ProcessDestination resolves and prepares the output folder through GetFullDestination.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using QUATETRA.FileIO;
using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Configuration;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.ActionSets;
using QUATETRA.Wiring;

using QUATETRA.Engine;

namespace QUATETRA.Process
{
	public class CProcessingNode : CObject
	{
		/// <summary>
		/// The Process methods send every progress and error line through this callback. The indent
		/// level nests detail lines one step under their heading, as the iIndentLevel+1 calls show.
		/// </summary>
		public delegate void MessageDisplayer2(string strMessage, int iIndentLevel);

		string m_strConfiguration;
		/// <summary>
		/// Holds either "Default", which makes GetSourceConfiguration search the source folder, or
		/// a configuration path that is used as given.
		/// </summary>
		public string Configuration
		{
			get { return m_strConfiguration; }
			set { m_strConfiguration = value; }
		}

		string m_strFilter;
		/// <summary>
		/// "Default" and "Online" make ProcessCalcSet build a calc set from the configuration. Any
		/// other value is looked up by name in the filter collection. The value is stored in XML as
		/// the CalcSet attribute.
		/// </summary>
		public string Filter
		{
			get { return m_strFilter; }
			set { m_strFilter = value; }
		}

		string m_strDestination;
		/// <summary>
		/// GetFullDestination takes a path that starts with ".\" as relative to the source folder
		/// and uses any other path as written.
		/// </summary>
		public string Destination
		{
			get { return m_strDestination; }
			set { m_strDestination = value; }
		}

		string m_strActionSet;
		public string ActionSet
		{
			get { return m_strActionSet; }
			set { m_strActionSet = value; }
		}

		bool m_bExpanded;
		/// <summary>
		/// Only stored and written to XML here. The collection reads it to decide whether expanding
		/// or collapsing is available.
		/// </summary>
		public bool Expanded
		{
			get { return m_bExpanded; }
			set { m_bExpanded = value; }
		}

///////////////////////////////////////////////////////////////////////////
//Constructors
///////////////////////////////////////////////////////////////////////////
		public CProcessingNode()
		{
			Name = "";
			Configuration = "Default";
			Filter = "Default";
			Destination = ".\\Post";
			ActionSet = "None";
            XmlName = "Node";
		}

		/// <summary>
		/// Name holds the source folder path, and the other settings take the same defaults as the
		/// parameterless constructor.
		/// </summary>
		public CProcessingNode(String strSource)
		{
			Name = strSource;
			Configuration = "Default";
			Filter = "Default";
			Destination = ".\\Post";
			ActionSet = "None";
            XmlName = "Node";
		}

		/// <summary>
		/// Name and the other base state come from the base copy constructor, and the four settings
		/// below are copied as strings.
		/// </summary>
		public CProcessingNode(CProcessingNode processingNode)
			: base(processingNode)
		{
			Configuration = processingNode.Configuration;
			Filter = processingNode.Filter;
			Destination = processingNode.Destination;
			ActionSet	= processingNode.ActionSet;
		}

        /// <summary>
        /// Returns the configuration file path for this node. With "Default", the source folder is
        /// searched: a file named cas.casconfiguration.xml, matched without regard to case, is
        /// returned, and any other *.CASConfiguration.xml file is ignored. Failing that, the first
        /// *.cpf file is taken. If neither is found, "Default" itself is returned, and a missing
        /// folder gives "". Any exception is shown in a message box and gives "".
        /// </summary>
        public string GetSourceConfiguration()
        {
            try
            {
                if (Configuration == "Default")
                {
                    string tmp = Name;
                    if (!tmp.EndsWith("\\"))
                        tmp += "\\";

                    DirectoryInfo directory = new DirectoryInfo(tmp);
                    if (!directory.Exists)
                        return "";

                    FileInfo[] files = directory.GetFiles("*.CASConfiguration.xml");

                    if (files.Length != 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            if (string.Compare(files[i].Name, "cas.casconfiguration.xml", true) == 0)
                                return files[i].FullName;
                        }
                    }

                    files = directory.GetFiles("*.cpf");
                    if (files.Length != 0)
                        return files[0].FullName;
                }

                return Configuration;
            }
            catch (Exception exception)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n"
                        + exception.Message + "\n"
                        + exception.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }

        /// <summary>
        /// Example: Name "C:\Data" with Destination ".\Post" gives "C:\Data\Post\", and Destination
        /// "D:\Out" gives "D:\Out\". The result always ends in a backslash.
        /// </summary>
        public string GetFullDestination()
        {
            string tmp = Destination;
            if (tmp.StartsWith(".\\"))
            {
                string src = Name;
                if (!src.EndsWith("\\"))
                    src += "\\";

                // Only the leading ".\" is substituted.
                tmp = src + tmp.Substring(2);
            }

            if (!tmp.EndsWith("\\"))
                tmp += "\\";

            return tmp;
        }

		/// <summary>
		/// Builds the calc set chosen by Filter into calcSet and returns the error count. calcSet
		/// stays null when filters is null or when a named calc set is not found. An exception is
		/// reported through display and counted as one error.
		/// </summary>
		public int ProcessCalcSet(out CFilter calcSet, CFilterCollection filters, CCalculations calculations, CCASConfiguration config, bool bLogOnlineAndRealtime, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumberOfErrors = 0;
			calcSet = null;
			try
			{
				// The null check applies even for "Default" and "Online", although neither of them
				// uses the collection.
				if (filters == null)
				{
					display("***ERROR***: Null Reference Passed - CFilterCollection", iIndentLevel);
					iNumberOfErrors++;
					return iNumberOfErrors;
				}

				if (Filter == "Default")
				{
					display("Creating Default CalcSet", iIndentLevel);
					calcSet = new CFilter(config, calculations);
					// The online calculations are appended when bLogOnlineAndRealtime is set, and
					// only for the Default calc set.
					if (bLogOnlineAndRealtime)
					{
						display("Option enabled to log online parameters with realtime parameters.", iIndentLevel+1);
						display("Online parameters being appended to realtime parameters.", iIndentLevel+1);
						calcSet.AppendOnlineCalcs(config, calculations);
					}
				}
				else if (Filter == "Online")
				{
					display("Creating Online CalcSet", iIndentLevel);
					calcSet = new CFilter(config, calculations, true);
				}
				else
				{
					display("Loading CalcSet: " + Filter, iIndentLevel);
					if (filters.Find(Filter) == null)
					{
						display("Unable to load CalcSet: " + Filter, iIndentLevel+1);
						iNumberOfErrors++;
						return iNumberOfErrors;
					}

					// A named calc set is built from the filter that was found, together with the
					// current calculations.
					calcSet = new CFilter(filters.Find(Filter), calculations);
				}
			}
			catch (Exception exception)
			{
				display("Exception Caught!\n\n Please copy this information and report this incident to Example Test Systems, Inc.\n\n" +
                        exception.ToString(), iIndentLevel);
				iNumberOfErrors++;
			}
			return iNumberOfErrors;
		}

        /// <summary>
        /// Loads the configuration for this node into config, puts its bare file name in
        /// strConfigName and returns the error count. A missing converter, a failed conversion or a
        /// failed load sets config to null. TestDate is set to today's short date only after a
        /// successful load.
        /// </summary>
        public int ProcessConfiguration(out string strConfigName, out CCASConfiguration config, MessageDisplayer2 display, int iIndentLevel)
        {
            int iNumberOfErrors = 0;
			config = null;
			strConfigName = "";

            try
            {
                string tmp = GetSourceConfiguration();
                config = new CCASConfiguration();

                display("Loading configuration: \"" + tmp + "\"", iIndentLevel);

                // Anything without ".CASConfiguration.xml" after the first character, such as a
                // .cpf file or the literal "Default", is treated as an old format and sent to the
                // converter. The match ignores case.
                if (tmp.IndexOf(".CASConfiguration.xml", StringComparison.OrdinalIgnoreCase) <= 0)
                {
                	display("Converting old configuration files.", iIndentLevel);
                	string strConverter = String.Format("{0}\\{1}", Application.StartupPath, "versionconverter.exe");
                    FileInfo info = new FileInfo(strConverter);
                    if (!info.Exists)
                    {
                        display(" ERROR: Unable to start external process: \"" + strConverter + "\" Processing terminated.", iIndentLevel);
                		display(" Please verify that this file exists.", iIndentLevel+1);
                        iNumberOfErrors++;
                        config = null;
                        return iNumberOfErrors;
                    }
                    // The converter receives the old file path after -s. The loop pumps window
                    // messages so the form keeps responding while the converter runs, and the exit
                    // code is checked only after the converter has exited.
                    System.Diagnostics.Process processConvert = System.Diagnostics.Process.Start(strConverter, "-s \"" + tmp + "\"");
                    while (!processConvert.HasExited)
                        Application.DoEvents();						

                    if (processConvert.ExitCode != 0)
					{
						display("ERROR: Unable to convert configuration: \"" + tmp + "\". Processing Terminated.", iIndentLevel);

						config = null;
						iNumberOfErrors++;
						return iNumberOfErrors;
					}

					// Example: "C:\Data\run.cpf" gives strConfigName "run.CASConfiguration.xml"
					// and tmp "C:\Data\run.CASConfiguration.xml", which is the file loaded below,
					// beside the old one.
					strConfigName = tmp.Substring(tmp.LastIndexOf("\\")+1);
					strConfigName = strConfigName.Substring(0, strConfigName.LastIndexOf("."));
					strConfigName += ".CASConfiguration.xml";

					tmp = tmp.Substring(0, tmp.LastIndexOf("\\")) + "\\" + strConfigName;
				}
				else
					strConfigName = tmp;

                // Keeps only the text after the last separator, so both branches end with a bare
                // file name. A name with no separator is kept whole, because LastIndexOfAny then
                // returns -1.
                strConfigName = strConfigName.Substring(strConfigName.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar })+1);

				if (!config.Load(tmp))
				{
					display("ERROR: Unable to load configuration. Processing terminated.", iIndentLevel);
					config = null;
					iNumberOfErrors++;
					return iNumberOfErrors;
				}

				config.TestDate = System.DateTime.Now.ToShortDateString();
			}
			catch (Exception exception)
			{
				display("Exception Caught!\n\n Please copy this information and report this incident to Example Test Systems, Inc.\n\n"+
                    exception.ToString(), iIndentLevel);
				iNumberOfErrors++;
			}
			return iNumberOfErrors;
		}

		/// <summary>
		/// Resolves the output folder into strDestination and prepares it. A missing folder is
		/// created and used at once. For a folder that is not empty, dataDirectoryAction decides:
		/// Delete removes its top-level files, Overwrite leaves them in place, and Prompt asks
		/// first and then applies the chosen action. Cancelling the dialog returns zero errors with
		/// an empty strDestination, so callers must check for "". Exceptions from creating the
		/// folder or deleting files are not caught here.
		/// </summary>
		public int ProcessDestination(out string strDestination, DataDirectoryActions dataDirectoryAction, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumberOfErrors = 0;
			strDestination = GetFullDestination();

			DirectoryInfo directoryInfo = new DirectoryInfo(strDestination);
			if (!directoryInfo.Exists)
			{
				display("Creating destination: \"" + strDestination + "\"", iIndentLevel);
				directoryInfo.Create();
				return iNumberOfErrors;
			}

			FileInfo[] fileInfos = directoryInfo.GetFiles();
			if (fileInfos.Length != 0)
			{
				display("Destination: \"" + strDestination + "\" is not empty.", iIndentLevel);
				if (dataDirectoryAction == DataDirectoryActions.Prompt)
				{
					CDataDirectoryPrompt prompt = new CDataDirectoryPrompt(strDestination);
					if (prompt.ShowDialog() == DialogResult.Cancel)
					{
						display("Processing Terminated", iIndentLevel+1);
						strDestination = "";
						return iNumberOfErrors;
					}

					// If the dialog returns Prompt as the action, the switch below matches no case
					// and the files are left in place.
					dataDirectoryAction = prompt.Action;
					// The dialog may change the destination, so the files are listed again
					// from the chosen folder.
					strDestination = prompt.Destination;
					directoryInfo = new DirectoryInfo(strDestination);
					fileInfos = directoryInfo.Exists ? directoryInfo.GetFiles() : new FileInfo[0];
				}

				switch (dataDirectoryAction)
				{
					case DataDirectoryActions.Delete:
						display("Files will be deleted.", iIndentLevel+1);
						// Only files directly inside the folder are deleted, and subfolders stay.
						for (int i=0; i<fileInfos.Length; i++)
							fileInfos[i].Delete();
						break;
					case DataDirectoryActions.Overwrite:
						display("Files will be overwritten.", iIndentLevel+1);
						break;
				}
			}

			return iNumberOfErrors;
		}

		/// <summary>
		/// Puts Name with a trailing backslash into strSource. If Name is null, the exception is
		/// reported, one error is counted and strSource is "".
		/// </summary>
		public int ProcessSource(out string strSource, MessageDisplayer2 display, int iIndentLevel)
		{
			int iNumberOfErrors = 0;
			string tmp = "";
			try
			{
				tmp = Name;
				if (!tmp.EndsWith("\\"))
					tmp += "\\";
			}
			catch (Exception exception)
			{
				display("Exception Caught!\n\n Please copy this information and report this incident to Example Test Systems, Inc.\n\n"+
                    exception.ToString(), 0);
				iNumberOfErrors++;
			}
			strSource = tmp;
			return iNumberOfErrors;
		}

		/// <summary>
		/// Two attribute names differ from their property names: Name is written as Source and
		/// Filter as CalcSet. ReadData must use the same names.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			AddAttribute(doc, node, "Source", Name);
			AddAttribute(doc, node, "Configuration", Configuration);
			AddAttribute(doc, node, "CalcSet", Filter);
			AddAttribute(doc, node, "Destination", Destination);
			AddAttribute(doc, node, "ActionSet", ActionSet);
			AddAttribute(doc, node, "Expanded", Expanded.ToString());
			return true;
		}

		protected override bool ReadData(XmlNode node)
		{
			// A node whose Source attribute is missing or empty is rejected, and the collection
			// then skips it.
			Name			= GetAttribute(node, "Source", "");
			if (Name == "")
				return false;
			Configuration	= GetAttribute(node, "Configuration", "Default");
			Filter			= GetAttribute(node, "CalcSet", "Default");
			Destination		= GetAttribute(node, "Destination", ".\\Post");
			ActionSet		= GetAttribute(node, "ActionSet", "None");
			// Convert.ToBoolean accepts "True" or "False" in any case and throws FormatException
			// for any other text.
			Expanded		= System.Convert.ToBoolean(GetAttribute(node, "Expanded", "False"));
			return true;
		}
	}
}
