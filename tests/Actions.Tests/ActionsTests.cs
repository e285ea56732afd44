/*
 * Tests the action plug-ins end to end. References builds the action catalogue by loading three
 * plug-in libraries through the private LoadAssembly. Results fills a temporary folder with a
 * logged calculation result and a saved engine configuration. Run then processes a one-action
 * ActionSet against that folder. The checks read back the files the actions write and the messages
 * they report. Actions that read the destination need Results called first, and Run fails the test
 * if any dialog opens during processing.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using QUATETRA.ActionSets;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Filters;
using QUATETRA.Instruments;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Actions.Tests
{
	#region Test-only calculation
	/// <summary> Peak pressure of three cycles in Pa: 200000, 400000, 600000. </summary>
	public class TestPeak : CCalculation
	{
		/// <summary>
		/// A pressure-typed parameter, so its stored Pa values are shown through the unit set of
		/// Bar.
		/// </summary>
		public TestPeak() { Name = "Peak"; Settings.Type = CalculationTypes.Parameter; Settings.UnitType = "Pressure"; }

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			// Three cycles, one slot each; Calculate fills each slot by its cycle index.
			Data = new float[3][];
			return 0;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			// Cycle 0 gives 200000 Pa, cycle 1 gives 400000 and cycle 2 gives 600000; read at
			// 100000 Pa a bar, these are the 2, 4 and 6 the tests expect.
			Data[iCurrentCycle] = new float[] { 200000 * (iCurrentCycle + 1) };
			return 0;
		}
	}
	#endregion

	public class ActionsTests
	{
		#region Helpers
		/// <summary>
		/// The catalogue as Refresh builds it, scanning the three plug-ins of the build folder
		/// (Refresh looks beside Application.StartupPath, the SDK's folder under the test host).
		/// </summary>
		private static CActionReferenceCollection References()
		{
			CActionReferenceCollection references = new CActionReferenceCollection();
			// Invokes the private loader on each library of the build folder, so the catalogue
			// does not depend on what lies beside the startup path.
			MethodInfo load = typeof(CActionReferenceCollection).GetMethod("LoadAssembly", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (string strPlugIn in new[] { "QUATETRA.ActionSets.DataConversion.dll", "QUATETRA.ActionSets.Programs.dll", "QUATETRA.ActionSets.Reports.dll" })
				load.Invoke(references, new object[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPlugIn) });
			return references;
		}

		/// <summary> Pressure shown in bar (system unit Pa). </summary>
		private static CUnits Bar()
		{
			CUnits units = new CUnits();
			// The CSV test reads 200000 Pa back as 2, which matches the 100000 given here.
			units.Conversions.Add(new CUnitConversion("bar", 100000, 0, "Pa", "Pressure", "bar", "psi", ""));
			units.DisplayUnits.Add(new CDisplayUnit("Pressure", "bar"));
			return units;
		}

		/// <summary>
		/// A destination as processing leaves it: the peak pressure of Cyl1 logged by its
		/// calculation, and the configuration of the engine "Bench" (that cylinder and an encoder).
		/// </summary>
		private static string Results()
		{
			string strDir = TempDir();
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			TestPeak peak = new TestPeak();
			peak.InputSignals.Add(cylinder);
			// With Log set, processing leaves the peak's result in the destination, where the
			// actions later find it.
			peak.Log = true;
			peak.Units = Bar();
			peak.Destination = strDir;
			CCalculationCollection calcList = new CCalculationCollection();
			calcList.Add(peak);
			// Processing must report no error, or there is nothing for the actions to read.
			Assert.Equal(0, peak.Process(calcList, Display(new ArrayList()), 0));

			CCASConfiguration config = new CCASConfiguration();
			config.Engine.Name = "Bench";
			config.Engine.Cylinders.Add(cylinder);
			CEncoder encoder = new CEncoder();
			encoder.CDM = 360;
			config.Instruments.Encoders.Add(encoder);
			// The CSV action loads the configuration under this file name; without it, the action
			// reports that it is unable to load the configuration.
			Assert.True(config.Save(strDir + "\\cas.CASConfiguration.xml"));
			// Ends with a separator, so the tests can append file names directly.
			return strDir + Path.DirectorySeparatorChar;
		}

		/// <summary> Runs an ActionSet of the named action, its properties set to the name/value pairs given; returns its error count. </summary>
		private static int Run(string strAction, string strDestination, ArrayList messages, params string[] astrProperties)
		{
			CAction action = References().CreateAction(strAction);
			// Arguments come in pairs, a property name and then its value; each name must belong
			// to the action.
			for (int i = 0; i < astrProperties.Length; i += 2)
				action.Properties.Find(astrProperties[i]).Value = astrProperties[i + 1];
			CActionSet actionSet = new CActionSet();
			actionSet.Actions.Add(action);
			int iErrors = 0;
			// No message box may open while the actions run.
			Assert.Equal(0, DismissingDialogs(delegate
			{
				// "Src" is the source name; the custom program test sees it substituted for
				// %PROCDIR%.
				iErrors = actionSet.Process("Src", "Default", "CalcSet", new CFilterCollection(), strDestination, new CCalculations(), Bar(),
					delegate(string strMessage, int iIndentLevel) { messages.Add(strMessage); }, 0);
			}));
			return iErrors;
		}
		#endregion

		[Fact]
		public void RefreshFindsTheFiveActions()
		{
			CActionReferenceCollection references = References();
			ArrayList names = new ArrayList();
			for (int i = 0; i < references.Count; i++)
				names.Add(references[i].Name);
			// Sorting makes the comparison independent of the order in which the libraries yield
			// their actions.
			names.Sort();

			Assert.Equal(new ArrayList { "CAS Configuration Report", "Data Conversion - CSV", "Data Conversion - CSV Composite",
				"Data Summary Report", "Execute Custom Program" }, names);
		}

		[Fact]
		public void CsvWritesEachResultInUserUnits()
		{
			string strDir = Results();

			Assert.Equal(0, Run("Data Conversion - CSV", strDir, new ArrayList()));
			string[] astrLines = File.ReadAllLines(strDir + "Peak.Cyl1.csv");
			// The second line names the signal as alias plus calculation name.
			Assert.Equal("Signal:,Cyl1Peak", astrLines[1]);
			// From the seventh line on, the file holds the unit and then one value per cycle, in
			// bar.
			Assert.Equal(new[] { "bar", "2", "4", "6" }, astrLines.Skip(6));
		}

		[Fact]
		public void CsvCompositeWritesOneColumnPerResult()
		{
			string strDir = Results();

			Assert.Equal(0, Run("Data Conversion - CSV Composite", strDir, new ArrayList(), "File Name", "All.csv"));
			string[] astrLines = File.ReadAllLines(strDir + "All.csv");
			// strDir already ends with a separator, so the reported path carries one more
			// backslash.
			Assert.Equal("Data Path:, " + strDir + "\\", astrLines[0]);
			// The column is named after the file, its folder cut at the last backslash.
			Assert.EndsWith("Peak.Cyl1, ", astrLines[4]);
			Assert.Equal(new[] { "bar, ", "2,", "4,", "6," }, astrLines.Skip(5));
		}

		[Fact]
		public void CsvNeedsADestinationHoldingItsConfiguration()
		{
			ArrayList messages = new ArrayList();
			// An empty destination counts as a starting or ending action and gives one error.
			Assert.Equal(1, Run("Data Conversion - CSV", "", messages));
			Assert.Contains("ERROR: This action can not be run as a starting or ending action. Processing terminated.", messages.Cast<string>());

			// A folder with no configuration file in it.
			string strDir = TempDir() + Path.DirectorySeparatorChar;
			Assert.Equal(1, Run("Data Conversion - CSV", strDir, messages));
			Assert.Contains("ERROR: Unable to load configuration: " + strDir + "cas.CASConfiguration.xml", messages.Cast<string>());
		}

		[Fact]
		public void CustomProgramRunsWithItsCommandLine()
		{
			string strDir = Results();

			// The source "Src" keeps its case; the destination as CProcess passes it, ending with a
			// backslash, then one more argument ($1).
			Assert.Equal(0, Run("Execute Custom Program", strDir.TrimEnd(Path.DirectorySeparatorChar) + "\\", new ArrayList(), "Executable", "/bin/sh",
				"Command Line Parameters", "-c \"echo %PROCDIR% $1 > $0ran.txt\" %DESTDIR% next", "Pause until complete", "True"));
			// The shell gets $0 as the destination and $1 as "next", so the output file lands in
			// the destination folder and holds "Src next".
			Assert.Equal("Src next", File.ReadAllText(strDir + "ran.txt").Trim());
		}

		[Fact]
		public void CustomProgramStopsWithoutAnExistingExecutable()
		{
			ArrayList messages = new ArrayList();
			// Without an Executable value, the run stops with one error.
			Assert.Equal(1, Run("Execute Custom Program", TempDir(), messages));
			Assert.Contains("ERROR: \"Executable\" property is not set to a valid file. Processing terminated.", messages.Cast<string>());

			// A path that does not exist gives a separate not-found message.
			Assert.Equal(1, Run("Execute Custom Program", TempDir(), messages, "Executable", "/no/such.exe"));
			Assert.Contains("ERROR: \"/no/such.exe\" was not found. Processing terminated.", messages.Cast<string>());
		}

		[Fact]
		public void DataSummaryReportWritesTheReportAndItsCsv()
		{
			string strDir = Results();

			Assert.Equal(0, Run("Data Summary Report", strDir, new ArrayList()));
			// 2, 4 and 6 bar: mean 4, maximum 6, minimum 2.
			Assert.Contains("Cyl1Peak            bar      4.00    1.633     6.00     2.00", File.ReadAllText(strDir + "datasum.rpt"));
			// CSV row: the result file, the signal, the unit and the mean of 4.
			Assert.Contains("Peak.Cyl1,Cyl1Peak,bar,4,", File.ReadAllText(strDir + "datasum.csv"));
		}

		[Fact]
		public void CasConfigurationReportWritesCasRpt()
		{
			string strDir = Results();

			Assert.Equal(0, Run("CAS Configuration Report", strDir, new ArrayList()));
			string strReport = File.ReadAllText(strDir + "cas.rpt");
			Assert.Contains("CAS Configuration Report", strReport);
			// The engine name comes from the configuration that Results saved.
			Assert.Contains("Engine Name             : Bench", strReport);
		}

		[Fact]
		public void ReportWithEveryOutputOffTakesNoAction()
		{
			string strDir = Results();
			ArrayList messages = new ArrayList();

			// Turning off the only output leaves the action nothing to do, which counts as one
			// error.
			Assert.Equal(1, Run("CAS Configuration Report", strDir, messages, "Create", "0"));
			// The data summary turns an output off only for "0" or "false".
			Assert.Equal(1, Run("Data Summary Report", strDir, messages, "Create", "False", "Create separate CSV report", "0"));
			// Each of the two runs adds the same message once.
			Assert.Equal(2, messages.Cast<string>().Count(m => m == "ERROR: No action taken, check the properties."));
			// Neither report action wrote any of its files.
			Assert.False(File.Exists(strDir + "cas.rpt") || File.Exists(strDir + "datasum.rpt") || File.Exists(strDir + "datasum.csv"));
		}
	}
}
