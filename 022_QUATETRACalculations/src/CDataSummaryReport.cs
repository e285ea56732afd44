/*
 * Builds a fixed-width text data summary report and a CSV variant from the per-signal statistic
 * files ("*.*.001") in a destination folder, and can print the text or show it in a report form.
 * CreateDataSummaryReport first calls LoadStats, which reads each qualifying file, computes its
 * statistics and orders the results; that one collection then feeds most of the section builders,
 * whose strings are joined in a fixed order. The misfire/low, IMEP global and lump-sum parts read
 * files from the folder again instead of using the collection. CreateCSVDataSummaryReport builds
 * its own statistics while it writes the rows. Nearly every method catches its exceptions, shows
 * them in a message box and returns the text built so far, so a failing section gives partial or
 * empty text rather than stopping the report. Printing depends on the m_stringReader field, which
 * PrintReport sets and the PrintPage handler reads one page at a time.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	#region Summary Report Class Definition

	/// <summary>
	/// Holds no report data between calls except the print reader, so one instance can create any
	/// number of reports; sections that find nothing return an empty string and drop out of the
	/// output.
	/// </summary>
	public class CDataSummaryReport
	{
		#region Class Declarations

		/// <summary>
		/// Reader over the text being printed. PrintReport replaces it for each job, and
		/// printDocument_PrintPage advances it across page events, so its position is what carries
		/// the job from one page to the next. A second PrintReport call on the same instance
		/// replaces it.
		/// </summary>
		private StringReader m_stringReader;

		#endregion

		#region Private Members
		/// <summary>
		/// Produces the title block: the date right-aligned to 77 columns, a blank line, a 79-dash
		/// rule, the title, and a second rule. The title is indented by 40 minus half its length,
		/// using integer division. For example, "CAS Data Summary Report" has 23 characters, 23/2 =
		/// 11, so the indent is 29 spaces. A title longer than 81 characters gives a negative
		/// count, which makes Append throw. The exception is caught and only the date and first
		/// rule are returned.
		/// </summary>
		private string GetReportHeader(string strReportName)
		{
			StringBuilder sbHeader = new StringBuilder();

			try
			{
				// Write the date
				sbHeader.Append(DateTime.Now.ToShortDateString().PadLeft(77, ' ') + "\n");
				sbHeader.Append("\n");

				// Write the line
				sbHeader.Append("".PadLeft(79, '-') + "\n");

				// Create the Title
				sbHeader.Append(' ', ((40-strReportName.Length/2)));
				sbHeader.Append(strReportName + "\n");
			
				// Write the line
				sbHeader.Append("".PadLeft(79, '-') + "\n");
			}
			catch(Exception ex)
			{
				// The message and stack trace are shown in a modal box, and execution falls
				// through to return whatever header text was already appended.
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

            return sbHeader.ToString();
        }

		/// <summary>
		/// Puts a section name between two 79-dash rules, each line ending in "\n". Every section
		/// builder opens with this, so sections line up in the report. The name is neither centred
		/// nor truncated.
		/// </summary>
		private string GetSectionHeader(string strSectionName)
		{
			StringBuilder sbHeader = new StringBuilder();

			try
			{
				// Write the line
				sbHeader.Append("".PadLeft(79, '-') + "\n");

				// Create the Title
				sbHeader.Append(strSectionName + "\n");
			
				// Write the line
				sbHeader.Append("".PadLeft(79, '-') + "\n");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
			
			return sbHeader.ToString();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Sends the report text to the default printer, because a new PrinterSettings starts on
		/// the system default. Each call creates its own PrintDocument, so page handlers never pile
		/// up on a shared document. An empty string prints nothing. A null string fails in the
		/// StringReader constructor, and that error goes to the message box.
		/// </summary>
		public void PrintReport(String strReportName, String strReport)
		{
			try
			{
				// Ignore empty reports
				if(strReport == "")
					return;

				// The reader has to be in place before Print, because the page handler takes its
				// lines from this field and not from a parameter.
				m_stringReader = new StringReader(strReport); 
				PrintDocument printDocument = new PrintDocument();
				printDocument.PrinterSettings = new PrinterSettings();   
				printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
				
				// The document name is the job name the spooler shows.
				printDocument.DocumentName = strReportName;
				// Print raises PrintPage once per page and keeps going until the handler sets
				// HasMorePages to false.
				printDocument.Print();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
		}

		private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			try
			{
				// This paints the report one page at a time...

				float numLines = 0, yPosition = 0;
				int linesFilled = 0;
				// Drawing starts at the top-left corner of the margin bounds, and every line uses
				// the same x.
				float x = e.MarginBounds.Left; 
				float y = e.MarginBounds.Top;
				// The font and brush are created per page event and released at the end of the try
				// block.
				System.Drawing.Font font = new System.Drawing.Font("Courier New", 12);
				String line = null;
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

				// Calculate the number of lines per page:
				numLines = e.MarginBounds.Height/font.GetHeight(e.Graphics);

				// Print by lines
				while(linesFilled < numLines && (line = m_stringReader.ReadLine()) != null)
				{
					// Calculate the next line position based on the height of the font according to the printing device
					yPosition = y + (linesFilled*font.GetHeight(e.Graphics));

					// Draw the next line
					e.Graphics.DrawString(line, font, brush, x, yPosition, new StringFormat());
				
					// linesFilled drives both the y offset of the next line and the page-full test
					// in the loop condition.
					linesFilled++;
				}

				// Because of short-circuit evaluation, ReadLine is not called once the page is
				// full. In that case line still holds the last drawn text, which is non-null, so
				// another page is requested. Only a ReadLine that returns null ends the job.
				if(line !=  null)
				{
					// If more lines exist, print another page.
					e.HasMorePages = true;
				}
				else
				{
					// No more lines exist
					e.HasMorePages = false;
				}

				// Released only on the normal path, after all lines for this page are drawn.
				brush.Dispose();
				font.Dispose();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
		}


		/// <summary>
		/// Opens the report text in a CReportForm with Show, which is non-modal, so this method
		/// returns at once while the form stays open. The report name, text and bShowClear flag are
		/// passed straight to the form's constructor.
		/// </summary>
		public void ViewReport(String strReportName, String strReport, bool bShowClear)
		{
			try
			{
				Reports.CReportForm frmReport = new QUATETRA.Reports.CReportForm(null, strReportName, strReport, bShowClear);
				
				frmReport.Show();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
		}

		/// <summary>
		/// Gathers the Signal of each log-list entry whose type is Trace and whose name is exactly
		/// "PresTrace", in list order and with duplicates kept. Any exception, such as a null
		/// Signal failing in ToString, is shown and turns into an empty array.
		/// </summary>
		private string[] GetLoggedCylinders(Configuration.CCASConfiguration config)
		{
			try
			{
				// When configured properly, there should be at least
				// one crankangle file per configured cylinder...
				ArrayList aryCyliders = new ArrayList();
				for(int i=0; i < config.CommonSettings.LogList.Count; i++)
				{
					if(config.CommonSettings.LogList[i].Type ==  Configuration.LogTypes.Trace)
					{
						if(config.CommonSettings.LogList[i].Name == "PresTrace" )
						{
							aryCyliders.Add(config.CommonSettings.LogList[i].Signal);
						}
					}
				}

				// The ArrayList is copied into a string array through ToString, so the caller gets
				// plain strings whatever type Signal holds.
				string[] strCylinders = new string[aryCyliders.Count];

				for(int i=0; i < aryCyliders.Count; i++)
				{
					strCylinders[i] = aryCyliders[i].ToString();
				}

				return(strCylinders);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			// Reached only after a caught exception; callers get an empty array, never null.
			return(new String[0]);
		}

		/// <summary>
		/// Produces the whole text report. strDestination is both the folder scanned for data files
		/// and the folder named in the File section. bACAPNames switches the file column to the
		/// short names from GetACAPName, and bLumpSums adds global rows under the Data File
		/// Summary. The same bACAPNames goes to LoadStats and to the sections, and that matters
		/// because LoadStats fills ACAPName only when the flag is set.
		/// </summary>
		public string CreateDataSummaryReport(Configuration.CCASConfiguration config, String strDestination, 
			bool bACAPNames, bool bLumpSums, CCalculations calculations, Units.CUnits units)
		{
			StringBuilder sbReport = new StringBuilder();

			// LoadStats runs once before any section, so the RPM, IMEP, NMEP, PMEP, engine-global
			// and summary sections all read the same sorted collection.
			try
			{
				// Create an array of all the statistics.			
				CCalculationStatisticsCollection stats = LoadStats(strDestination, bACAPNames);

				// Generate the report
				sbReport.Append(GetReportHeader("CAS Data Summary Report"));
				// Only prints the folder plus DATASUM.RPT; nothing is written to disk here.
				sbReport.Append(GetFileSection(strDestination));
				sbReport.Append(GetFileLabelsSection(config));
				sbReport.Append(GetEngineCyclesSection(config));
				sbReport.Append(GetEngineParametersSection(config, units));
				// This section looks only at the single statistic named "RPM.Timer.001".
				sbReport.Append(GetRPMStatsSection(stats, units, bACAPNames));
				// The calculation name is used as a file-name prefix followed by a dot, so only
				// "IMEP.*" statistics reach this section.
				sbReport.Append(GetStatsSection(stats, "IMEP", units, bACAPNames));
                // Reads the IMEP files from the folder again and counts misfire and low cycles
                // using the thresholds in the configuration.
                sbReport.Append(GetIMEPMisfireAndLowSection(config, strDestination, bACAPNames, calculations));
				// Looks the IMEP prefix up in the calculation aliases, then pools every wired
				// cylinder's IMEP values into one ELSIMEP row.
				sbReport.Append(GetIMEPGlobalSection(config, strDestination, calculations, units));
				sbReport.Append(GetStatsSection(stats, "NMEP", units, bACAPNames));
				sbReport.Append(GetStatsSection(stats, "PMEP", units, bACAPNames));
				// Lists only the statistics whose names contain ".EA.001".
				sbReport.Append(GetEngineGlobalSection(stats, units, bACAPNames));
				// Lists every loaded statistic, followed by lump sums when bLumpSums is set.
				sbReport.Append(GetDataFileSummarySection(stats, strDestination, units, bACAPNames, bLumpSums));
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}            

			// Returns everything appended before any exception, so one bad section can leave a
			// truncated report.
			return(sbReport.ToString());
		}

		/// <summary>
		/// The cycle count comes from TraceCyclesToLog in the configuration; it is not counted from
		/// the data files.
		/// </summary>
		private string GetEngineCyclesSection(Configuration.CCASConfiguration config)
		{
			StringBuilder sbReport = new StringBuilder();

			try
			{
				sbReport.Append(this.GetSectionHeader("Engine Cycles:"));

				sbReport.Append("   Number of engine cycles : " + config.CommonSettings.TraceCyclesToLog + "\n");	
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbReport.ToString());
		}

		/// <summary>
		/// Shortens a data file name. It takes the text before the first dot with spaces removed,
		/// then adds a suffix from the second dot-separated part. "Cyl" parts become a two-digit
		/// number, "Ign" parts add "Ign", "Timer" parts add "Time", and anything else is appended
		/// whole. For example, "Max Rise.Cyl3.001" becomes "MaxRise03" and "RPM.Timer.001" becomes
		/// "RPMTime". "CycleNumber" is cut to "CycleNumbe" before the suffix is added. Cylinder
		/// numbers of three digits are not trimmed.
		/// </summary>
		private string GetACAPName(string strFileName)
		{
			// A name with no dot makes IndexOf return -1 and Substring throw. The method has no
			// catch, so the exception reaches the caller's handler.
			string strName = strFileName.Substring(0, strFileName.IndexOf(".")).Replace(" ", "");

			if(strName == "MaxRiseLoc")
		    	strName = "MaxRiseLoc";
			else if(strName == "CycleNumber")
				strName = "CycleNumbe";

			// strNames[1] is the part between the first and second dots; for "Max Rise
			// Loc.Cyl1.001" it is "Cyl1".
			string[] strNames = strFileName.Split('.');
			if(strNames[1].StartsWith("Cyl"))
				strName = strName + strNames[1].Replace("Cyl", "").PadLeft(2, '0');
			else if(strNames[1].StartsWith("Ign"))
				strName = strName + "Ign";
			else if(strNames[1].StartsWith("Timer"))
				strName = strName + "Time";
			else
				strName = strName + strNames[1];

			// "Cyl12" gives "12" unchanged by PadLeft, while "Cyl4" gives "04".
			return(strName);
		}

		/// <summary>
		/// Works in two passes over "*.*.001". The first pass keeps files whose header loads and
		/// reports a valid block size of exactly 1. The second pass reads each kept file, computes
		/// its statistics and records the distinct first and second name parts. The collection is
		/// then rebuilt grouped by the sorted second part, with the sorted first part inside each
		/// group. For example, IMEP.Cyl1, IMEP.Cyl2 and PMEP.Cyl1 come out as IMEP.Cyl1, PMEP.Cyl1,
		/// IMEP.Cyl2.
		/// </summary>
		public CCalculationStatisticsCollection LoadStats(String strDestination, bool bUseACAPNames)
		{
			CCalculationStatisticsCollection statsReturn = new CCalculationStatisticsCollection();
			try
			{
				// Create an array of all the statistics.
				DirectoryInfo di = new DirectoryInfo(strDestination);
				// Files without the ".001" ending, or without two dot-separated parts before it,
				// are not picked up at all.
				FileInfo[] rgFiles = di.GetFiles("*.*.001");
				ArrayList aryFiles = new ArrayList();

				for(int i=0; i < rgFiles.Length; i++)
				{
					FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
					// Only the header is read here, so files with other block sizes are dropped
					// without loading their data.
					if(dataFile.LoadHeader(rgFiles[i].FullName))
					{
						if(dataFile.ValidBlockSize && dataFile.BlockSize== 1)
						{
							aryFiles.Add(rgFiles[i]);
						}
					}
				}

				// aryCalculations holds the second name part (the signal) and aryParameters the
				// first (the calculation); they exist only to set the final sort order.
				ArrayList aryCalculations = new ArrayList();
				ArrayList aryParameters = new ArrayList();

				// Store the files...
				for(int i=0; i < aryFiles.Count; i++)
				{
					FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
					// A file whose full read fails is skipped silently and never appears in the
					// collection.
					if(dataFile.ReadEx(((FileInfo)aryFiles[i]).FullName) == true)
					{	
						CCalculationStatistics calcStats = new CCalculationStatistics();

						// Get the attributes...
						double mean, maximum, minimum, stdDev, cov, lnv, last;
						// Statistics are computed over the file's whole DataBin. The outputs
						// arrive in the order mean, maximum, minimum, standard deviation, COV, LNV
						// and last.
						Statistics.GetStatistics(dataFile.DataBin, out mean, out maximum, out minimum, out stdDev, out cov, out lnv, out last);

						// Store the attributes in the array...
                        String fileName = ((FileInfo)aryFiles[i]).Name;
						string[] rgNames = fileName.Split('.');
						string strFileName = rgNames[0];
						string strSignal = rgNames[1];

						// With four dot parts, as in "A.B.C.001", the middle two parts are kept
						// together as "B.C". That keeps the rebuilt lookup name "A.B.C.001" equal
						// to the file name.
						if(rgNames.Length > 3)
							strSignal += "." + rgNames[2];
						
						if(aryParameters.Contains(strFileName) == false)
						{
							aryParameters.Add(strFileName);
						}

						if(aryCalculations.Contains(strSignal) == false)
						{
							aryCalculations.Add(strSignal);
						}

						// ACAPName is filled only when requested. Sections that print it must
						// therefore be called with the same flag, or they will print an unset
						// value.
						if(bUseACAPNames)
							calcStats.ACAPName = GetACAPName(fileName);
							
						calcStats.Name = fileName;
						calcStats.Mean = mean;
						calcStats.Maximum = maximum;
						calcStats.Minimum = minimum;
						calcStats.StandardDeviation = stdDev;
						calcStats.COV = cov;
						calcStats.LNV = lnv;
						calcStats.Last = last;
						
						// The unit string is the user unit name when it is valid, otherwise the
						// vertical unit name. The sections pass it to ConvertSystemToUser with
						// every value they print.
						if(dataFile.UserUnits.ValidName)
							calcStats.UserUnits = dataFile.UserUnits.Name;
						else
							calcStats.UserUnits = dataFile.VertUnits.Name;

						calcStats.Signal = dataFile.Signal;
						statsReturn.Add(calcStats);
						// Each data file is disposed and a full collection is forced before the
						// next one is read. The statistics object keeps only the computed numbers
						// and the names.
						dataFile.Dispose();
						GC.Collect();
					}
				}

				// Sort the calcs and signals...
				aryCalculations.Sort();
				aryParameters.Sort();

				CCalculationStatisticsCollection statsTemp = new CCalculationStatisticsCollection();

				// Use the sorted calcs and signals to sort the collection
				for(int j=0; j < aryCalculations.Count; j++)
				{
					for(int k=0; k < aryParameters.Count; k++)
					{
						// The key is rebuilt as "first.second.001", the same form as the file name
						// stored in Name, so each loaded file is matched by its exact name.
						CCalculationStatistics statFound = statsReturn.Find(String.Format("{0}.{1}.001", 
							aryParameters[k].ToString(), aryCalculations[j].ToString()));

						if(statFound != null)
						{
							statsTemp.Add(statFound);
						}
					}
				}

				// The reordered collection replaces the original only here. An exception earlier
				// leaves the caller with the unsorted, possibly partial collection, or an empty
				// one if the first pass failed.
				statsReturn = statsTemp;
				statsTemp = null;


			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            			
			
			return(statsReturn);				
		}
		
		/// <summary>
		/// Produces the CSV report without calling LoadStats; the section it calls reads the folder
		/// and computes its own statistics.
		/// </summary>
		public string CreateCSVDataSummaryReport(Configuration.CCASConfiguration config, String strDestination,
            bool bACAPNames, bool bLumpSums, Units.CUnits units)
		{
            StringBuilder sbRep = new StringBuilder();

            try
            {
                sbRep.Append(GetCSVDataFileSummarySection(config, strDestination, bLumpSums, units, bACAPNames));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n"
                    + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return (sbRep.ToString());
		}		

		/// <summary>
		/// The filename line joins the folder, a backslash if one is missing, and DATASUM.RPT, so
		/// "C:\Data" becomes "C:\Data\DATASUM.RPT". The time stamp is the moment the report is
		/// built. The log number is fixed at "001", matching the ".001" files read elsewhere.
		/// </summary>
		private string GetFileSection(String strDestination)
		{
			StringBuilder sbReport = new StringBuilder();

			try
			{
				sbReport.Append(this.GetSectionHeader("File:"));

				sbReport.Append(String.Format("   Filename             : {0}{1}DATASUM.RPT\n", strDestination, (strDestination.EndsWith("\\") ? "" : "\\")));
				sbReport.Append("   Time Stamp           : " + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToLongTimeString() + "\n");
				sbReport.Append("   Transient log number : 001\n");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbReport.ToString());
		}

		/// <summary>
		/// The test comment and version come from the configuration. The test label line is always
		/// written with no value.
		/// </summary>
		private string GetFileLabelsSection(Configuration.CCASConfiguration config)
		{
			StringBuilder sbReport = new StringBuilder();

			try
			{
				sbReport.Append(this.GetSectionHeader("File Labels:"));

				sbReport.Append("   Test comment : " + config.CommonSettings.LoggingOptions.TestComment + "\n");
				sbReport.Append("   Test label   : \n");
				sbReport.Append("   CAS Version  : " + config.Version + "\n");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			return(sbReport.ToString());
		}

		/// <summary>
		/// The pegging line appears only when at least one wire exists, and it describes only the
		/// first wire. Value pegging is converted to user units in the wire's display unit, or in
		/// the PRESSURE display unit when that is empty, and printed to two decimals. Signal and
		/// Unknown both print "Reference Signal", and Poly prints "PolyC". Any other type leaves
		/// the value blank but still ends the line. The burn reference, volume method, MEP
		/// resolution and firing-indicator lines always follow.
		/// </summary>
		private string GetEngineParametersSection(Configuration.CCASConfiguration config, Units.CUnits units)
		{
			StringBuilder sbReport = new StringBuilder();

			try
			{
				sbReport.Append(this.GetSectionHeader("Engine Parameters:"));

				if(config.Wiring.Wires.Count > 0)
				{
					sbReport.Append("   Pegging Reference Value       : ");

					Wiring.CWire wire = config.Wiring.Wires[0];

					if(wire.Pegging.Type == Wiring.PeggingTypes.Value)
					{
						string strParameter = wire.DisplayUnit;
						if(strParameter == "")
							strParameter = units.DisplayUnits.Find("PRESSURE").DisplayUnit;

						// An alignment of 0 adds no padding; F2 gives two decimals, so 101.325
						// prints as "101.33" followed by the unit.
						sbReport.Append(String.Format("{0,0:F2} {1}", 
							units.ConvertSystemToUser(wire.Pegging.Value, strParameter), strParameter));
					}
					else if(wire.Pegging.Type == Wiring.PeggingTypes.Signal ||
							wire.Pegging.Type == Wiring.PeggingTypes.Unknown )
					{
						sbReport.Append("Reference Signal");
					}
					else if(wire.Pegging.Type == Wiring.PeggingTypes.Poly)
					{
						sbReport.Append("PolyC");
					}

					sbReport.Append("\n");
				}

				// Get the Start of Burn Reference
				// === There Are Two Places To Look ===
				// Start Of Burn Reference - Pegging, Signal or PolyC
				sbReport.Append("   Start of Burn Reference Value : ");
				// Value burn references print CAIGNRefValue to two decimals with "Degrees". The
				// two reference types print text, and every other type prints "Unknown".
				if(config.CommonSettings.CommonAttributes.BurnCommonAttributes.BurnType == QUATETRA.Configuration.BurnTypes.Value)
				{
					sbReport.Append(String.Format("{0,0:F2} Degrees", config.CommonSettings.CommonAttributes.BurnCommonAttributes.CAIGNRefValue));
				}
				else if(config.CommonSettings.CommonAttributes.BurnCommonAttributes.BurnType == QUATETRA.Configuration.BurnTypes.Reference)
				{
					sbReport.Append("Reference Signal");
				}
				else if(config.CommonSettings.CommonAttributes.BurnCommonAttributes.BurnType == QUATETRA.Configuration.BurnTypes.Cyl1Reference)
				{
					sbReport.Append("Cylinder 1 Reference Signal");
				}
				else
				{
					sbReport.Append("Unknown");
				}

				sbReport.Append("\n");

				// These three lines only turn configuration booleans into fixed words. A blank
				// line then closes the section.
				sbReport.Append("   Volume Calculation Method     : " + (config.CommonSettings.UsingSliderCrank ? "Slider Crank" : "Standard") + "\n");
				sbReport.Append("   MEP/Envelope Resolution       : " + (config.CommonSettings.OneDegreeMEPAndEnvelopes ? "One Degree" : "Encoder Resolution") + "\n");
				sbReport.Append("   Firing Indicators             : " + (config.Engine.UseFiringIndicators ? "Yes" : "No") + "\n");
				sbReport.Append("\n");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}           

			return(sbReport.ToString());
		}

		/// <summary>
		/// Returns an empty string, with no header, when "RPM.Timer.001" was not loaded. The single
		/// row fills the columns up to Minimum; the COV and LNV cells stay empty. The short-name
		/// layout gives the file column 8 characters and the full-name layout gives it 15, matching
		/// their header rules.
		/// </summary>
		private string GetRPMStatsSection(CCalculationStatisticsCollection stats, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				CCalculationStatistics stat = stats.Find("RPM.Timer.001");
				if(stat == null)
					return("");

				sbSection.Append(GetSectionHeader("RPM:Stats"));

				if(bACAPNames)
				{
					sbSection.Append("File    Parameter    Unit   Mean   Std Dev  Maximum  Minimum   COV     LNV\n");
					sbSection.Append("------- ------------ ----  ------- -------- -------- -------- ------- -------\n");
					// Mean, standard deviation, maximum and minimum are converted to user units,
					// and the standard deviation gets three decimals instead of two.
					sbSection.Append(String.Format("{0,-8}{1,-13}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}\n", stat.ACAPName, stat.Signal, stat.UserUnits, units.ConvertSystemToUser(stat.Mean, stat.UserUnits), units.ConvertSystemToUser(stat.StandardDeviation, stat.UserUnits), units.ConvertSystemToUser(stat.Maximum, stat.UserUnits), units.ConvertSystemToUser(stat.Minimum, stat.UserUnits)));
				}
				else
				{
					sbSection.Append("File           Parameter    Unit   Mean   Std Dev  Maximum  Minimum   COV     LNV\n");
					sbSection.Append("-------        ------------ ----  ------- -------- -------- -------- ------- -------\n");
					sbSection.Append(String.Format("{0,-15}{1,-13}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}\n", stat.Name, stat.Signal, stat.UserUnits, units.ConvertSystemToUser(stat.Mean, stat.UserUnits), units.ConvertSystemToUser(stat.StandardDeviation, stat.UserUnits), units.ConvertSystemToUser(stat.Maximum, stat.UserUnits), units.ConvertSystemToUser(stat.Minimum, stat.UserUnits)));
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());
		}		

		/// <summary>
		/// Picks the statistics whose Name starts with the calculation name plus a dot. "IMEP."
		/// therefore matches "IMEP.Cyl1.001" but not "IMEPAvg.Cyl1.001". It prints one row per
		/// match and then engine averages over the rows that are not ".EA.". The plain averages
		/// divide summed COV and summed standard deviation by the cylinder count. The RMS standard
		/// deviation is sqrt(sum of SD squared / count). The RMS COV is 100 × count × that RMS /
		/// summed means. For SDs of 1 and 3 with means of 10 and 10: sqrt(10/2) = 2.236, and 100 ×
		/// 2 × 2.236 / 20 = 22.36.
		/// </summary>
		private string GetStatsSection(CCalculationStatisticsCollection stats, string strCalcName, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				// Create a new collection witht the subset of stats...
				CCalculationStatisticsCollection statsTemp = new CCalculationStatisticsCollection();

				for(int i = 0; i < stats.Count; i++)
				{
					if(stats[i].Name.StartsWith(strCalcName + "."))
						statsTemp.Add(stats[i]);
				}
				
				// No matching statistics means no section at all, not even a header.
				if(statsTemp.Count <= 0)
					return("");

				sbSection.Append(GetSectionHeader(strCalcName + ":Stats"));

				if(bACAPNames)
				{
					sbSection.Append("File    Parameter    Unit   Mean   Std Dev  Maximum  Minimum   COV     LNV\n");
					sbSection.Append("------- ------------ ----  ------- -------- -------- -------- ------- -------\n");
				}
				else
				{
					sbSection.Append("File           Parameter    Unit   Mean   Std Dev  Maximum  Minimum   COV     LNV\n");
					sbSection.Append("-------        ------------ ----  ------- -------- -------- -------- ------- -------\n");
				}

				double totalCOV = 0.0;
				double avgStdDev = 0.0;
				double sigmaSQ = 0.0;
				double imep = 0.0;
				string strUserUnits = string.Empty;
                int count = 0;

                for (int i = 0; i < statsTemp.Count; i++)
				{
					if(bACAPNames)
					{
						// COV and LNV are printed as stored, with three decimals and no unit
						// conversion; the other four values go through ConvertSystemToUser.
						sbSection.Append(String.Format("{0,-8}{1,-13}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,8:F3}{8,8:F3}\n", 
							statsTemp[i].ACAPName, statsTemp[i].Signal, statsTemp[i].UserUnits, 
							units.ConvertSystemToUser(statsTemp[i].Mean, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].StandardDeviation, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].Maximum, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].Minimum, statsTemp[i].UserUnits), 
							statsTemp[i].COV, statsTemp[i].LNV));
					}
					else
					{
						sbSection.Append(String.Format("{0,-15}{1,-13}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,8:F3}{8,8:F3}\n", 
							statsTemp[i].Name, statsTemp[i].Signal, statsTemp[i].UserUnits, 
							units.ConvertSystemToUser(statsTemp[i].Mean, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].StandardDeviation, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].Maximum, statsTemp[i].UserUnits), 
							units.ConvertSystemToUser(statsTemp[i].Minimum, statsTemp[i].UserUnits), 
							statsTemp[i].COV, statsTemp[i].LNV));
					}

					// Only total the cylinders...
					if(statsTemp[i].Name.IndexOf(".EA.") <= 0)
					{
						// Only non-EA rows feed the totals. IndexOf returns -1 for names without
						// ".EA.", and "<= 0" treats that as a cylinder row.
						totalCOV += statsTemp[i].COV;
						avgStdDev += statsTemp[i].StandardDeviation;
						sigmaSQ += statsTemp[i].StandardDeviation * statsTemp[i].StandardDeviation;
						imep += statsTemp[i].Mean;
                        count++;
						// The averages are converted with the units of the first cylinder row; the
						// other cylinders are assumed to share them.
						if(strUserUnits == string.Empty)
							strUserUnits = statsTemp[i].UserUnits;
					}
				}

                // The average block is always written for IMEP and PMEP, but for NMEP only when at
                // least one cylinder row was totalled.
                if (strCalcName == "IMEP" || strCalcName == "PMEP" || (strCalcName == "NMEP" && count > 0))
				{
					sbSection.Append(GetSectionHeader(strCalcName + ":Engine Average COV"));

					sbSection.Append("   Engine Average COV           : " + String.Format("{0,0:F3}", totalCOV/count) + "\n");
					sbSection.Append("   Engine Average Std Dev       : " + String.Format("{0,0:F3}", units.ConvertSystemToUser(avgStdDev/count, strUserUnits)) + "\n");
					// Means and deviations here are the stored system-unit values, so the units
					// cancel in this percentage and it is not converted.
					sbSection.Append("   Engine Average COV (RMS)     : " + String.Format("{0,0:F3}", (100.0 * count * Math.Sqrt(sigmaSQ/count) / imep)) + "\n");
					sbSection.Append("   Engine Average Std Dev (RMS) : " + String.Format("{0,0:F3}", units.ConvertSystemToUser(Math.Sqrt(sigmaSQ/count), strUserUnits)) + "\n");
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());
		}

        /// <summary>
        /// Counts, per IMEP cylinder file, how many cycles fall under the misfire threshold and
        /// within the low limits. The percentages are taken against that file's cycle count, and an
        /// empty file gives 0%.
        /// </summary>
        private string GetIMEPMisfireAndLowSection(Configuration.CCASConfiguration config, String strDestination, bool bACAPNames, CCalculations calculations)
        {
            StringBuilder sbSection = new StringBuilder();

            try
            {
                DirectoryInfo di = new DirectoryInfo(strDestination);
                // The pattern uses the literal "IMEP" prefix, and a folder without such files
                // gives an empty section.
                FileInfo[] rgFiles = di.GetFiles("IMEP.*.001");

                if (rgFiles.Length == 0)
                    return ("");

                sbSection.Append(GetSectionHeader("IMEP:Misfire & Low"));

                if (bACAPNames)
                {
                    sbSection.Append("File    Parameter       TOTMIS    % Misfire    TOTLOW     % Low\n");
                    sbSection.Append("------- ------------    ------    ---------    -------    -----\n");
                }
                else
                {
                    sbSection.Append("File           Parameter       TOTMIS    % Misfire    TOTLOW     % Low\n");
                    sbSection.Append("-------        ------------    ------    ---------    -------    -----\n");
                }

                for (int i = 0; i < rgFiles.Length; i++)
                {
                    // Engine-average files are skipped, so each row is one cylinder file.
                    if (rgFiles[i].Name.IndexOf(".EA.") < 0)
                    {
                        FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
                        dataFile.ReadEx(rgFiles[i].FullName);

                        // The thresholds are read from the configuration inside the loop, so every
                        // file is judged against the same limits.
                        double lowHigh = config.CommonSettings.CommonAttributes.LowCommonAttributes.HighLimit;
                        double lowLow = config.CommonSettings.CommonAttributes.LowCommonAttributes.LowLimit;
                        double misfireValue = config.CommonSettings.CommonAttributes.MisfireCommonAttributes.Threshold;

                        double misfire = 0.0;
                        double low = 0.0;

                        for (int j = 0; j < dataFile.DataBin.Length; j++)
                        {
                            // Only the first value of each record is tested. Misfire and low are
                            // counted separately, so one cycle can add to both counts.
                            if (dataFile.DataBin[j][0] < misfireValue)
                            {
                                misfire += 1.0;
                            }

                            // The low band is half-open: a value equal to LowLimit counts as low,
                            // and a value equal to HighLimit does not.
                            if (dataFile.DataBin[j][0] < lowHigh && dataFile.DataBin[j][0] >= lowLow)
                            {
                                low += 1.0;
                            }
                        }

                        // For example, 3 misfires in 200 records gives 1.5, printed as 1.50 by the
                        // F2 format.
                        double pctMisfire = (dataFile.DataBin.Length != 0) ? (misfire / (double)dataFile.DataBin.Length) * 100.0 : 0.0;
                        double pctLow = (dataFile.DataBin.Length != 0) ? (low / (double)dataFile.DataBin.Length) * 100.0 : 0.0;

                        if (bACAPNames)
                        {
                            // The counts are doubles printed without a format string, so three
                            // misfires show as "3" right-aligned in 10 characters.
                            sbSection.Append(String.Format("{0,-8}{1,-12}{2,10}{3,13:F2}{4,10}{5,10:F2}\n", this.GetACAPName(rgFiles[i].Name), dataFile.Signal, misfire, pctMisfire, low, pctLow));
                        }
                        else
                        {
                            sbSection.Append(String.Format("{0,-15}{1,-12}{2,10}{3,13:F2}{4,10}{5,10:F2}\n", rgFiles[i].Name, dataFile.Signal, misfire, pctMisfire, low, pctLow));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n"
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Forced after every data file in the section has been read, including when an
            // exception was caught.
            GC.Collect();

            return (sbSection.ToString());
        }

		/// <summary>
		/// Finds the file prefix for IMEP through the calculation aliases, falling back to "IMEP"
		/// when there is none. It returns an empty string when no "prefix.*.001" file exists. It
		/// then loads each wire's file through LoadData and pools every value of every record from
		/// all cylinders into one series for a single ELSIMEP row. The units of the last file
		/// loaded label the row.
		/// </summary>
		private string GetIMEPGlobalSection(Configuration.CCASConfiguration config, String strDestination, CCalculations calculations, Units.CUnits units)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				// first see if IMEP files exist
				CCalculationAlias alias = calculations.Alias.Find("IMEP");	
				string strPrefix;
				if(alias != null)
				{
					strPrefix = alias.Alias;
				}
				else
				{
					// Do this just in case we have calcs, but an invalid engine...
					strPrefix = "IMEP";
				}

				DirectoryInfo di = new DirectoryInfo(strDestination);
				FileInfo[] rgFiles = di.GetFiles(strPrefix + ".*.001");

				if(rgFiles.Length == 0)
					return("");

				// Get the header...
				sbSection.Append(GetSectionHeader("IMEP Global"));
				sbSection.Append("Name            Unit   Mean   Std Dev  Maximum  Minimum   COV     LNV\n");
				sbSection.Append("--------------- ----  ------- -------- -------- -------- ------- -------\n");

				// Create an array of all the ELSIMEP files...
				ArrayList aryELSIMEPData = new ArrayList();

				string strUserUnits = "";

				// First find the preferred selected IMEP for each cylinder...
				for(int i=0; i < config.Wiring.Wires.Count; i++)
				{
					// LoadData returns null for a wire whose file cannot be read, and that wire
					// then contributes nothing to the pool.
					FileIO.CCASDataFile dataFile = this.LoadData(strPrefix, config.Wiring.Wires[i].TestObject.Name, config, strDestination, calculations);

					if(dataFile != null)
					{
						if(dataFile.UserUnits.ValidName)
							strUserUnits = dataFile.UserUnits.Name;
						else
							strUserUnits = dataFile.VertUnits.Name;

						for(int j=0; j < dataFile.DataBin.Length; j++)
						{
							for(int k=0; k < dataFile.DataBin[j].Length; k++)
							{
								aryELSIMEPData.Add(dataFile.DataBin[j][k]);
							}
						}
					}
				}

				// The pooled values are wrapped as one row, in the same float[][] shape
				// GetStatistics receives from DataBin elsewhere.
				float[][] data = new float[1][];
				data[0] = new float[aryELSIMEPData.Count];

				for(int j=0; j < aryELSIMEPData.Count; j++)
				{
					// The ArrayList holds boxed float values from DataBin, so unboxing with a
					// float cast matches their type.
					data[0][j] = (float)aryELSIMEPData[j];
				}

				// Get the attributes...
				double mean, maximum, minimum, stdDev, cov, lnv, last;
				Statistics.GetStatistics(data, out mean, out minimum, out maximum, out stdDev, out cov, out lnv, out last);

				// COV and LNV are printed with two decimals here and are not unit-converted; the
				// other values are converted with the pooled units.
				sbSection.Append(String.Format("{0,-16}{1,-5}{2,8:F2}{3,9:F3}{4,9:F2}{5,9:F2}{6,8:F2}{7,8:F2}\n", 
					"ELSIMEP", strUserUnits, units.ConvertSystemToUser(mean, strUserUnits), units.ConvertSystemToUser(stdDev, strUserUnits), units.ConvertSystemToUser(minimum, strUserUnits), units.ConvertSystemToUser(maximum, strUserUnits), cov, lnv));

			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}           
			
			GC.Collect();

			return(sbSection.ToString());
		}		

		/// <summary>
		/// Selects the statistics whose names contain ".EA.001" and prints one row each without COV
		/// or LNV. The unit is cut to four characters so it fits its 5-wide column. Signal names
		/// longer than 28 characters are not cut, so they push the remaining columns to the right,
		/// because a format alignment is only a minimum width.
		/// </summary>
		private string GetEngineGlobalSection(CCalculationStatisticsCollection stats, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				CCalculationStatisticsCollection statsTemp = new CCalculationStatisticsCollection();

				for(int i = 0; i < stats.Count; i++)
				{
					if(stats[i].Name.IndexOf(".EA.001") >= 0)
						statsTemp.Add(stats[i]);
				}
				
				if(statsTemp.Count <= 0)
					return("");

				sbSection.Append(GetSectionHeader("Engine Global"));
				sbSection.Append("File                Parameter                    Unit   Mean   Std Dev  Maximum  Minimum\n");
				sbSection.Append("-------             ---------------------------- ----  ------- -------- -------- --------\n");

				for(int i=0; i < statsTemp.Count; i++)
				{
					if(bACAPNames)
					{
						sbSection.Append(String.Format("{0,-20}{1,-29}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}\n", 
							statsTemp[i].ACAPName, statsTemp[i].Signal, (statsTemp[i].UserUnits.Length > 4 ? statsTemp[i].UserUnits.Substring(0, 4) : statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Mean, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].StandardDeviation, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Maximum, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Minimum, statsTemp[i].UserUnits)));
					}
					else
					{
						sbSection.Append(String.Format("{0,-20}{1,-29}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}\n", 
							statsTemp[i].Name, statsTemp[i].Signal, (statsTemp[i].UserUnits.Length > 4 ? statsTemp[i].UserUnits.Substring(0, 4) : statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Mean, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].StandardDeviation, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Maximum, statsTemp[i].UserUnits), units.ConvertSystemToUser(statsTemp[i].Minimum, statsTemp[i].UserUnits)));
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());
		}


		/// <summary>
		/// Lists every loaded statistic, engine-average files included, and this is the only text
		/// section with a Last column. The signal is cut to 19 characters and the unit to 4, which
		/// leaves one space before the next column at widths 20 and 5. An empty collection returns
		/// nothing, and in that case the lump sums are skipped too.
		/// </summary>
		private string GetDataFileSummarySection(CCalculationStatisticsCollection stats, string strDestination, Units.CUnits units, bool bACAPNames, bool bLumpSums)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				if(stats.Count <= 0)
					return("");

				sbSection.Append(GetSectionHeader("Data File Summary"));

				if(bACAPNames)
				{
					sbSection.Append("File             Parameter           Unit  Mean     Std Dev  Maximum  Minimum  Last     COV      LNV\n");
					sbSection.Append("---------------- ------------------- ----  -------- -------- -------- -------- -------- -------- --------\n");
				}
				else
				{
					sbSection.Append("File                       Parameter           Unit  Mean     Std Dev  Maximum  Minimum  Last     COV      LNV\n");
					sbSection.Append("----------------           ------------------- ----  -------- -------- -------- -------- -------- -------- --------\n");
				}

				for(int i=0; i < stats.Count; i++)
				{
					if(bACAPNames)
					{
						sbSection.Append(String.Format("{0,-17}{1,-20}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,9:F2}{8,9:F3}{9,9:F3}\n", 
							stats[i].ACAPName, (stats[i].Signal.Length > 19 ? stats[i].Signal.Substring(0, 19) : stats[i].Signal), (stats[i].UserUnits.Length > 4 ? stats[i].UserUnits.Substring(0, 4) : stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Mean, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].StandardDeviation, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Maximum, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Minimum, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Last, stats[i].UserUnits), stats[i].COV, stats[i].LNV));
					}
					else
					{
						sbSection.Append(String.Format("{0,-27}{1,-20}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,9:F2}{8,9:F3}{9,9:F3}\n", 
							stats[i].Name, (stats[i].Signal.Length > 19 ? stats[i].Signal.Substring(0, 19) : stats[i].Signal), (stats[i].UserUnits.Length > 4 ? stats[i].UserUnits.Substring(0, 4) : stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Mean, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].StandardDeviation, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Maximum, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Minimum, stats[i].UserUnits), units.ConvertSystemToUser(stats[i].Last, stats[i].UserUnits), stats[i].COV, stats[i].LNV));
					}
				}

				// Lump-sum rows use the same column widths, so they sit directly under the
				// per-file rows.
				if(bLumpSums)
					sbSection.Append(GetLumpSums(stats, strDestination, units, bACAPNames));
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());		
		}

		/// <summary>
		/// Tries every name the calculation set can produce: Burn0000–Burn9999 and
		/// HRBURN0000–HRBURN9999 (10,000 each), CA00–CA99 and HRCA00–HRCA99 (100 each), plus nine
		/// named calculations. That is 20,209 GetLumpSum calls, each scanning the statistics
		/// collection. Only names with a matching statistic go on to read files. Each named
		/// calculation has a compact label, such as "MaxRise", and a search string matching the
		/// file-name spelling, such as "Max Rise.".
		/// </summary>
		private string GetLumpSums(CCalculationStatisticsCollection stats, string strDestination, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				// Rather than parse the alias file, just write lumpsums for all the possible calcs...

				// Burn
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < 100; j++)
					{
						// The two-digit padding makes i=5, j=50 produce "Burn0550". The search
						// string has no trailing dot, so it works as a plain prefix.
						string strName = String.Format("Burn{0}{1}", i.ToString().PadLeft(2, '0'), j.ToString().PadLeft(2, '0'));
						sbSection.Append(GetLumpSum(stats, strDestination, strName, strName, units, bACAPNames));
					}
				}

				// CA
				for(int i=0; i < 100; i++)
				{
					string strName = String.Format("CA{0}", i.ToString().PadLeft(2, '0'));
					sbSection.Append(GetLumpSum(stats, strDestination, strName, strName, units, bACAPNames));
				}

				// HiResBurn
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < 100; j++)
					{
						string strName = String.Format("HRBURN{0}{1}", i.ToString().PadLeft(2, '0'), j.ToString().PadLeft(2, '0'));
						sbSection.Append(GetLumpSum(stats, strDestination, strName, strName, units, bACAPNames));
					}
				}

				// HiResCA
				for(int i=0; i < 100; i++)
				{
					string strName = String.Format("HRCA{0}", i.ToString().PadLeft(2, '0'));
					sbSection.Append(GetLumpSum(stats, strDestination, strName, strName, units, bACAPNames));
				}

				// Others
				sbSection.Append(GetLumpSum(stats, strDestination, "IMEP", "IMEP.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "MaxRise", "Max Rise.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "MaxRiseLoc", "Max Rise Loc.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "NMEP", "NMEP.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "Peak", "Peak.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "PeakLoc", "Peak Loc.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "PMEP", "PMEP.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "POLYC", "POLYC.", units, bACAPNames));
				sbSection.Append(GetLumpSum(stats, strDestination, "POLYE", "POLYE.", units, bACAPNames));
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
			
			return(sbSection.ToString());
		}

		/// <summary>
		/// Same candidate names as GetLumpSums, each tried with seven suffixes: none, Avg, COV,
		/// LNV, Max, Min and StdDev. That gives 7 × 20,209 = 141,463 GetCSVLumpSum calls. For named
		/// calculations the suffix goes before the dot, as in "IMEPAvg.".
		/// </summary>
		private string GetCSVLumpSums(CCalculationStatisticsCollection stats, string strDestination, Units.CUnits units)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				string[] strFunction = new string[]{"", "Avg", "COV", "LNV", "Max", "Min", "StdDev"};

				// Rather than parse the alias file, just write lumpsums for all the possible calcs...

				// Burn
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < 100; j++)
					{
						for(int k=0; k < strFunction.Length; k++)
						{
							// The name is rebuilt for each suffix, and the suffixed text serves as
							// both the row label and the search prefix.
							string strName = String.Format("Burn{0}{1}", i.ToString().PadLeft(2, '0'), j.ToString().PadLeft(2, '0'));
							sbSection.Append(GetCSVLumpSum(stats, strDestination, strName + strFunction[k], strName + strFunction[k], units));
						}
					}
				}

				// CA
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < strFunction.Length; j++)
					{
						string strName = String.Format("CA{0}", i.ToString().PadLeft(2, '0'));
						sbSection.Append(GetCSVLumpSum(stats, strDestination, strName + strFunction[j], strName + strFunction[j], units));
					}
				}

				// HiResBurn
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < 100; j++)
					{
						for(int k=0; k < strFunction.Length; k++)
						{
							string strName = String.Format("HRBURN{0}{1}", i.ToString().PadLeft(2, '0'), j.ToString().PadLeft(2, '0'));
							sbSection.Append(GetCSVLumpSum(stats, strDestination, strName + strFunction[k], strName + strFunction[k], units));
						}
					}
				}

				// HiResCA
				for(int i=0; i < 100; i++)
				{
					for(int j=0; j < strFunction.Length; j++)
					{
						string strName = String.Format("HRCA{0}", i.ToString().PadLeft(2, '0'));
						sbSection.Append(GetCSVLumpSum(stats, strDestination, strName + strFunction[j], strName + strFunction[j], units));
					}
				}

				// Others
				for(int j=0; j < strFunction.Length; j++)
				{
					// "IMEP" with the "Avg" suffix gives the label "IMEPAvg" and the search prefix
					// "IMEPAvg.".
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "IMEP" + strFunction[j], "IMEP" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "MaxRise" + strFunction[j], "Max Rise" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "MaxRiseLoc" + strFunction[j], "Max Rise Loc" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "NMEP" + strFunction[j], "NMEP" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "Peak" + strFunction[j], "Peak" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "PeakLoc" + strFunction[j], "Peak Loc" + strFunction[j] + ".", units));
				}
	
				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "PMEP" + strFunction[j], "PMEP" + strFunction[j] + ".", units));
				}

				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "POLYC" + strFunction[j], "POLYC" + strFunction[j] + ".", units));
				}
				
				for(int j=0; j < strFunction.Length; j++)
				{
					sbSection.Append(GetCSVLumpSum(stats, strDestination, "POLYE" + strFunction[j], "POLYE" + strFunction[j] + ".", units));
				}	
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            
			
			return(sbSection.ToString());
		}

		/// <summary>
		/// Makes one global row for a calculation, with two gates. The first needs a non-EA
		/// statistic whose Name starts with the search string; the first such statistic also
		/// supplies the units. The second needs at least one file matching the search string plus
		/// "*.001" in the folder. Every value of every non-EA file that reads successfully is then
		/// pooled into one series. In short-name mode the file column is "ELS" plus the name, for
		/// example "ELSIMEP"; otherwise it is blank. The parameter column reads "IMEP Global".
		/// </summary>
		private string GetLumpSum(CCalculationStatisticsCollection stats, string strDestination, string strCalcName, string strSearchString, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				// Make sure that calcs exist...
				bool bCalcExists = false;
				string strUserUnits = "";
				for(int i=0; i < stats.Count; i++)
				{
					if(stats[i].Name.StartsWith(strSearchString) && stats[i].Name.IndexOf(".EA.") < 0)
					{
						bCalcExists = true;
						strUserUnits = stats[i].UserUnits;
						break;
					}
				}

				if(bCalcExists == false)
					return("");


				// Create an array of all the tran files...
				DirectoryInfo di = new DirectoryInfo(strDestination);
				// With "IMEP." the pattern becomes "IMEP.*.001"; with "Burn1050" it becomes
				// "Burn1050*.001".
				FileInfo[] rgFiles = di.GetFiles(strSearchString + "*.001");
				
				if(rgFiles.Length == 0)
					return("");

				ArrayList aryData = new ArrayList();

				// Collect the data of each cylinder file...
				for(int i=0; i < rgFiles.Length; i++)
				{
					FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();

					// The EA test runs first, so engine-average files are never read into memory.
					if(rgFiles[i].Name.IndexOf(".EA.") < 0 && dataFile.ReadEx(rgFiles[i].FullName) == true)
					{
						for(int j=0; j < dataFile.DataBin.Length; j++)
						{
							for(int k=0; k < dataFile.DataBin[j].Length; k++)
							{
								aryData.Add(dataFile.DataBin[j][k]);
							}
						}
					}
				}

				// All cylinders' values go into one row, so the global statistics weigh every
				// cycle equally across cylinders.
				float[][] data = new float[1][];
				data[0] = new float[aryData.Count];

				for(int i=0; i < data[0].Length; i++)
				{
					data[0][i] = (float)aryData[i];
				}
				
				double mean = 0.0;
				double maximum = 0.0;
				double minimum = 0.0;
				double stdDev = 0.0;
				double cov = 0.0;
				double lnv = 0.0;
				double last = 0.0;

				Statistics.GetStatistics(data, out mean, out maximum, out minimum, out stdDev, out cov, out lnv, out last);

				if(bACAPNames)
				{
					// The Last column gets the integer 0, which the F2 format prints as "0.00".
					sbSection.Append(String.Format("{0,-17}{1,-20}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,9:F2}{8,9:F3}{9,9:F3}\n", 
						"ELS" + strCalcName, strCalcName + " Global", (strUserUnits.Length > 4 ? strUserUnits.Substring(0, 4) : strUserUnits), units.ConvertSystemToUser(mean, strUserUnits), units.ConvertSystemToUser(stdDev, strUserUnits), units.ConvertSystemToUser(maximum, strUserUnits), units.ConvertSystemToUser(minimum, strUserUnits), 0, cov, lnv));
				}
				else
				{
					sbSection.Append(String.Format("{0,-27}{1,-20}{2,-5}{3,8:F2}{4,9:F3}{5,9:F2}{6,9:F2}{7,9:F2}{8,9:F3}{9,9:F3}\n", 
						"", strCalcName + " Global", (strUserUnits.Length > 4 ? strUserUnits.Substring(0, 4) : strUserUnits), units.ConvertSystemToUser(mean, strUserUnits), units.ConvertSystemToUser(stdDev, strUserUnits), units.ConvertSystemToUser(maximum, strUserUnits), units.ConvertSystemToUser(minimum, strUserUnits), 0, cov, lnv));
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());
		}

		/// <summary>
		/// CSV form of GetLumpSum, with the same gates, pooling and "ELS"/"Global" naming. It
		/// writes ten comma-separated fields, with the unit uncut and Last fixed at 0. Numbers use
		/// default ToString, so their digits and decimal separator follow the current culture and
		/// are not rounded.
		/// </summary>
		private string GetCSVLumpSum(CCalculationStatisticsCollection stats, string strDestination, string strCalcName, string strSearchString, Units.CUnits units)
		{
			StringBuilder sbSection = new StringBuilder();

			try
			{
				// Make sure that calcs exist...
				bool bCalcExists = false;
				string strUserUnits = "";
				for(int i=0; i < stats.Count; i++)
				{
					if(stats[i].Name.StartsWith(strSearchString) && stats[i].Name.IndexOf(".EA.") < 0)
					{
						bCalcExists = true;
						strUserUnits = stats[i].UserUnits;
						break;
					}
				}
				
				if(bCalcExists == false)
					return("");


				// Create an array of all the tran files...
				DirectoryInfo di = new DirectoryInfo(strDestination);
				FileInfo[] rgFiles = di.GetFiles(strSearchString + "*.001");
				
				if(rgFiles.Length == 0)
					return("");

				ArrayList aryData = new ArrayList();

				// Collect the data of each cylinder file...
				for(int i=0; i < rgFiles.Length; i++)
				{
					FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();

					if(rgFiles[i].Name.IndexOf(".EA.") < 0 && dataFile.ReadEx(rgFiles[i].FullName) == true)
					{
						for(int j=0; j < dataFile.DataBin.Length; j++)
						{
							for(int k=0; k < dataFile.DataBin[j].Length; k++)
							{
								aryData.Add(dataFile.DataBin[j][k]);
							}
						}
					}
				}

				float[][] data = new float[1][];
				data[0] = new float[aryData.Count];

				for(int i=0; i < data[0].Length; i++)
				{
					data[0][i] = (float)aryData[i];
				}
					
				double mean = 0.0;
				double maximum = 0.0;
				double minimum = 0.0;
				double stdDev = 0.0;
				double cov = 0.0;
				double lnv = 0.0;
				double last = 0.0;

				Statistics.GetStatistics(data, out mean, out maximum, out minimum, out stdDev, out cov, out lnv, out last);

				// The "ELS" label is always used here, whatever name mode the text report uses.
				sbSection.Append("ELS" + strCalcName + ",");
				sbSection.Append(strCalcName + " Global" + ",");
				sbSection.Append(strUserUnits + ",");
				sbSection.Append(units.ConvertSystemToUser(mean, strUserUnits) + ",");
				sbSection.Append(units.ConvertSystemToUser(stdDev, strUserUnits) + ",");
				sbSection.Append(units.ConvertSystemToUser(maximum, strUserUnits) + ",");
				sbSection.Append(units.ConvertSystemToUser(minimum, strUserUnits) + ",");
				sbSection.Append(0 + ",");
				sbSection.Append(cov + ",");
				sbSection.Append(lnv + "\n");				
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
					+ ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			return(sbSection.ToString());
		}

        /// <summary>
        /// Collects the distinct middle parts of "*.*.001" names, the text between the first and
        /// last dot, and sorts them. "IMEP.Cyl1.001" gives "Cyl1" and "A.B.C.001" gives "B.C". For
        /// each part it finds "*.part.001" files, keeps those with a block size of 1, skips angle
        /// files, and writes one CSV row per file, so rows are grouped by signal as in LoadStats.
        /// The misfire/low rows are appended after all file rows, then lump sums when requested.
        /// </summary>
        private string GetCSVDataFileSummarySection(Configuration.CCASConfiguration config, String strDestination, bool bLumpSums, Units.CUnits units, bool bACAPNames)
		{
			StringBuilder sbSection = new StringBuilder();

            try
            {
                DirectoryInfo di = new DirectoryInfo(strDestination);
                FileInfo[] rgFiles = di.GetFiles("*.*.001");

                if (rgFiles.Length == 0)
                    return ("");

                CCalculationStatisticsCollection statsTemp = new CCalculationStatisticsCollection();

                // Create an array of all the data files
                ArrayList aryFiles = new ArrayList();

                // Store the files...
                for (int i = 0; i < rgFiles.Length; i++)
                {
                    String fileName = rgFiles[i].Name;
                    // Split it up
                    int idx = fileName.IndexOf(".");
                    int idx1 = fileName.LastIndexOf(".");
                    // For "IMEP.Cyl1.001", idx is 4 and idx1 is 9, so Substring(5, 4) yields
                    // "Cyl1".
                    fileName = fileName.Substring(idx + 1, idx1 - idx - 1);
                    // Store
                    if (idx1 >= 1 && !aryFiles.Contains(fileName)) // Cut off ".001"
                    {
                        aryFiles.Add(fileName);
                    }
                }

                // Sort the calcs and signals...
                aryFiles.Sort();

                if(aryFiles.Count <= 0)
                    return("");

                sbSection.Append("File,Parameter,Unit,Mean,Std Dev,Maximum,Minimum,Last,COV,LNV\n");

                for (int i = 0; i < aryFiles.Count; i++)
                {
                    String file = aryFiles[i].ToString();

                    // The folder is searched again for each middle part; rgFiles is reused for the
                    // narrower result.
                    rgFiles = di.GetFiles("*." + file + ".001");

                    // Create an array of valid parameters...
                    ArrayList aryParameters = new ArrayList();
                    for (int j = 0; j < rgFiles.Length; j++ )
                    {
                        FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
                        dataFile.LoadHeader(rgFiles[j].FullName);
                        // Same header gate as LoadStats: only files whose block size is valid and
                        // equal to 1 are fully read.
                        if (dataFile.ValidBlockSize && dataFile.BlockSize == 1)
                        {
                            aryParameters.Add(rgFiles[j]);
                        }
                    }

                    for (int j = 0; j < aryParameters.Count; j++)
                    {                        
                        string strFileName = ((FileInfo)aryParameters[j]).FullName;
                        QUATETRA.FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
                        if (dataFile.ReadEx(strFileName))
                        {
                            // Strips the folder by cutting after the last backslash, leaving the
                            // bare file name.
                            strFileName = strFileName.Substring(strFileName.LastIndexOf("\\") + 1);

                            // Exclude angular files...
                            if (!dataFile.ValidAngleFile)
                            {
                                String unit;
                                if (dataFile.UserUnits.ValidName)
                                    unit = dataFile.UserUnits.Name;
                                else
                                    unit = dataFile.VertUnits.Name;
                                                                
                                double mean, maximum, minimum, stdDev, cov, lnv, last;
                                // Get the attributes...   
                                Statistics.GetStatistics(dataFile.DataBin, out mean, out maximum, out minimum, out stdDev, out cov, out lnv, out last);

                                CCalculationStatistics calcStats = new CCalculationStatistics();
                                // Name and ACAPName both get the file name without ".001", so in
                                // this CSV the short-name flag does not change the file column.
                                calcStats.Name = strFileName.Substring(0, strFileName.LastIndexOf(".001"));
                                calcStats.ACAPName = strFileName.Substring(0, strFileName.LastIndexOf(".001"));
                                calcStats.UserUnits = unit;
                                calcStats.Mean = mean;
                                calcStats.Maximum = maximum;
                                calcStats.Minimum = minimum;
                                calcStats.StandardDeviation = stdDev;
                                calcStats.COV = cov;
                                calcStats.LNV = lnv;
                                calcStats.Last = last;

                                // These statistics are used only by the CSV lump sums. Their names
                                // lack ".001", which the lump-sum prefix and ".EA." tests do not
                                // depend on.
                                statsTemp.Add(calcStats);

                                if(bACAPNames)
                                {
                                    sbSection.Append(calcStats.ACAPName + ",");
                                }
                                else
                                {
                                    sbSection.Append(calcStats.Name + ",");
                                }

                                // The signal is cut to 19 characters as in the text report, but
                                // the unit is written in full.
                                sbSection.Append((dataFile.Signal.Length > 19 ? dataFile.Signal.Substring(0, 19) : dataFile.Signal) + ",");
                                sbSection.Append(unit + ",");
                                sbSection.Append(units.ConvertSystemToUser(mean, unit) + ",");
                                sbSection.Append(units.ConvertSystemToUser(stdDev, unit) + ",");
                                sbSection.Append(units.ConvertSystemToUser(maximum, unit) + ",");
                                sbSection.Append(units.ConvertSystemToUser(minimum, unit) + ",");
                                sbSection.Append(units.ConvertSystemToUser(last, unit) + ",");
                                sbSection.Append(cov + ",");
                                sbSection.Append(lnv + "\n");
                            }
                        }
                    }
                }

                // The per-cylinder misfire and low rows are always appended; bLumpSums controls
                // only the global rows inside that method.
                sbSection.Append(GetCSVIMEPMisfireAndLowSection(config, strDestination, bLumpSums));

                if (bLumpSums)
                    sbSection.Append(GetCSVLumpSums(statsTemp, strDestination, units));
            }
            catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Test Systems, Inc.\n\n" 
                    + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}            

			// Forced after all files in the CSV section are read, whether or not an exception was
			// caught.
			GC.Collect();
			return(sbSection.ToString());		
		}

        /// <summary>
        /// Has no try/catch, so its exceptions reach the catch in GetCSVDataFileSummarySection, and
        /// the CSV then ends without these rows. For each wired cylinder whose
        /// "IMEP.wire-alias.001" file exists, it writes four rows: total low, percent low, total
        /// misfire and percent misfire. Each row repeats the value in the Mean, Maximum and Minimum
        /// fields and leaves Std Dev, Last, COV and LNV empty. Row names drop "Cylinder" from the
        /// cylinder name and pad to two digits, so "Cylinder3" gives "IMEPTotLow03".
        /// </summary>
        private string GetCSVIMEPMisfireAndLowSection(Configuration.CCASConfiguration config, String strDestination, bool bLumpSums)
        {
            StringBuilder sbRep = new StringBuilder();

            DirectoryInfo di = new DirectoryInfo(strDestination);
            // A missing folder returns an empty string, with no rows and no globals.
            if (!di.Exists)
            {
                return sbRep.ToString();
            }

            if (!strDestination.EndsWith("\\"))
                strDestination += "\\";

            // The misfire threshold
            var misfireThreshold = config.CommonSettings.CommonAttributes.MisfireCommonAttributes.Threshold;
            // The low limits
            var high = config.CommonSettings.CommonAttributes.LowCommonAttributes.HighLimit;
            var low = config.CommonSettings.CommonAttributes.LowCommonAttributes.LowLimit;

            float numMisfire = 0;
            float numLow = 0;
            int	numValsPerCyl = 0;
            
            // These totals run across all cylinders and are reset only once per call; the
            // per-cylinder counters are reset for each file.
            double fileTotLowCount = 0;
            double fileTotMisfireCount = 0;
            int numVals = 0;

            String fName;
            String pName;
            for (int i = 0; i < config.Engine.Cylinders.Count; i++)
            {           
                Engine.CCylinder cyl = config.Engine.Cylinders[i];
                    
                if (cyl.IsWired)
                {
                    Wiring.CWire w = config.Wiring.Wires.Find(cyl.Name);
                    // Assemble the full file path
                    String filePath = strDestination + "IMEP." + w.Alias + ".001";
                    FileInfo fi = new FileInfo(filePath);
                    if (fi.Exists) // Some files may not exist
                    {                               
                        FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();
                        dataFile.ReadEx(filePath);
                        numMisfire = 0;
                        numLow = 0;
                        numValsPerCyl = 0;
                        
                        // Loops over RecordLength and tests only the first value of each record,
                        // using the same misfire and half-open low rules as the text report.
                        for (int j = 0; j < dataFile.RecordLength; j++)
                        {
                            float data = dataFile.DataBin[j][0];

                            if (data < misfireThreshold)
                            {
                                numMisfire += 1.0f;
                                fileTotMisfireCount += 1.0;
                            }

                            if (data >= low && data < high)
                            {
                                numLow += 1.0f;
                                fileTotLowCount += 1.0;
                            }

                            numValsPerCyl++;
                            numVals++;
                        }

                        fName = "IMEPTotLow" + cyl.Name.Replace("Cylinder", "").PadLeft(2,'0');
                        pName = fName;
		                // The field layout is File, Parameter, empty Unit, Mean, empty Std Dev,
		                // Maximum, Minimum, then three empty fields, giving ten fields to match
		                // the header row.
		                sbRep.Append(fName + ",");
		                sbRep.Append(pName + ",,");
		                sbRep.Append(numLow.ToString() + ",,");
		                sbRep.Append(numLow.ToString() + ",");
		                sbRep.Append(numLow.ToString() + ",");
		                sbRep.Append(",,\n");

                        // For example, 5 low values out of 250 gives 2. A cylinder with no records
                        // gives 0 instead of dividing.
                        double pctLow = ( numValsPerCyl > 0 ?
                            ( ( (float) numLow / (float) numValsPerCyl) * 100.0f ) : 0 );
                        fName = "IMEPPctLow" + cyl.Name.Replace("Cylinder", "").PadLeft(2,'0');
                        pName = fName;
		                sbRep.Append(fName + ",");
		                sbRep.Append(pName + ",%,");
		                sbRep.Append(pctLow.ToString()  + ",,");
		                sbRep.Append(pctLow.ToString()  + ",");
		                sbRep.Append(pctLow.ToString()  + ",");
		                sbRep.Append(",,\n");

                        fName = "IMEPTotMis" + cyl.Name.Replace("Cylinder", "").PadLeft(2,'0');
                        pName = fName;
		                sbRep.Append(fName + ",");
		                sbRep.Append(pName + ",,");
		                sbRep.Append(numMisfire.ToString() + ",,");
		                sbRep.Append(numMisfire.ToString() + ",");
		                sbRep.Append(numMisfire.ToString() + ",");
		                sbRep.Append(",,\n");

                        double pctMisfire =  ( numValsPerCyl > 0 ?
											( ( (float) numMisfire / (float) numValsPerCyl) * 100.0f ) : 0 );
		                fName = "IMEPPctMis" + cyl.Name.Replace("Cylinder", "").PadLeft(2,'0');
                        pName = fName;
		                sbRep.Append(fName + ",");
		                sbRep.Append(pName + ",%,");
		                sbRep.Append(pctMisfire.ToString() + ",,");
		                sbRep.Append(pctMisfire.ToString() + ",");
		                sbRep.Append(pctMisfire.ToString() + ",");
		                sbRep.Append(",,\n");
                    }
                }
            }

            // Global rows pool every cylinder's records. For two cylinders of 100 records with 2
            // and 4 misfires, the total is 6 and the percentage is 6 / 200 × 100 = 3.
            if (bLumpSums)
            {
                fName = "ELSIMEPTotLow";
                pName = "IMEPTotLow Global";
			    sbRep.Append(fName + ",");
			    sbRep.Append(pName + ",,");
			    sbRep.Append(fileTotLowCount.ToString() + ",,");
			    sbRep.Append(fileTotLowCount.ToString() + ",");
			    sbRep.Append(fileTotLowCount.ToString() + ",");
			    sbRep.Append(",,\n");

                double pctLow = (numVals > 0 ? fileTotLowCount / numVals * 100.0 : 0.0);
                fName = "ELSIMEPPctLow";
                pName = "IMEPPctLow Global";
			    sbRep.Append(fName + ",");
			    sbRep.Append(pName + ",%,");
			    sbRep.Append(pctLow.ToString() + ",,");
			    sbRep.Append(pctLow.ToString() + ",");
			    sbRep.Append(pctLow.ToString() + ",");
			    sbRep.Append(",,\n");

                fName = "ELSIMEPTotMis";
                pName = "IMEPTotMis Global";
			    sbRep.Append(fName + ",");
			    sbRep.Append(pName + ",,");
			    sbRep.Append(fileTotMisfireCount.ToString() + ",,");
			    sbRep.Append(fileTotMisfireCount.ToString() + ",");
			    sbRep.Append(fileTotMisfireCount.ToString() + ",");
			    sbRep.Append(",,\n");

                double pctMisfire = (numVals > 0 ? fileTotMisfireCount / numVals * 100.0 : 0.0);
                fName = "ELSIMEPPctMis";
                pName = "IMEPPctMis Global";
			    sbRep.Append(fName + ",");
			    sbRep.Append(pName + ",%,");
			    sbRep.Append(pctMisfire.ToString() + ",,");
			    sbRep.Append(pctMisfire.ToString() + ",");
			    sbRep.Append(pctMisfire.ToString() + ",");
			    sbRep.Append(",,\n");
            }

			return(sbRep.ToString());
		}

		/// <summary>
		/// Builds the path destination + calc + "." + signal + ".001". The calculation name is
		/// first replaced by its alias and the signal by its wire's alias, and a name with no match
		/// is used as given. For example, calc "IMEP" with no alias and a wire whose alias is
		/// "Cyl1" reads "...\IMEP.Cyl1.001". It returns null when ReadEx fails, and has no catch of
		/// its own.
		/// </summary>
		private FileIO.CCASDataFile LoadData(string strCalc, string strSignal, Configuration.CCASConfiguration config, string strDestination, CCalculations calculations)
		{
			// The trailing backslash is added only when missing, so "C:\Data" and "C:\Data\" give
			// the same path.
			if(strDestination.EndsWith("\\") == false)
				strDestination += "\\";

			CCalculationAlias alias = calculations.Alias.Find(strCalc);	
			if(alias != null)
				strCalc = alias.Alias;
					
			Wiring.CWire wire  = config.Wiring.Wires.Find(strSignal);	

			if(wire != null)
				strSignal = wire.Alias;
				
			FileIO.CCASDataFile dataFile = new QUATETRA.FileIO.CCASDataFile();

			if(dataFile.ReadEx(strDestination + strCalc + "." + strSignal + ".001")==false)
				return null;

			return(dataFile);	
		}
		#endregion
	}
	#endregion
}
