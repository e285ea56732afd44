/*
 * Two test-only plug-in calculations from this assembly are loaded through LoadWith and used to
 * test the calculation framework. RAW fills three cycles with one sample each, and Double doubles
 * it per cycle. The tests create and join these calculations on a cylinder, then check type and
 * group listings, alias editing and reload, dependency sharing, processing order, property copying
 * and choice checks. They also run statistics over known numbers, build the data summary report
 * from logged results, and look up a value by crank angle.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Reports;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Calculations.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary> Raw data of three cycles, one sample each: 1, 2, 3. </summary>
	public class TestRaw : CCalculation
	{
		/// <summary>
		/// RAW is a Trace calculation with no dependencies of its own, so it is the root that every
		/// Double's chain ends at.
		/// </summary>
		public TestRaw() { Name = "RAW"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }

		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations,
			CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			return 0;
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			// Only the three cycle slots are allocated here; Calculate fills each one, giving
			// cycle 0, 1 and 2 the values 1, 2 and 3.
			Data = new float[3][];
			return 0;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			Data[iCurrentCycle] = new float[] { iCurrentCycle + 1 };
			return 0;
		}
	}

	/// <summary> Twice the RAW value of each cycle; keeps its result before PostCalculate releases it. </summary>
	public class TestDouble : CCalculation
	{
		/// <summary>
		/// Holds the same array as Data after PostCalculate, so the values can still be read once
		/// processing has set Data to null.
		/// </summary>
		public float[][] Result;

		public TestDouble()
		{
			// No Settings.Type is set, yet the listing test finds Double under Parameter while RAW
			// is a Trace.
			Name = "Double";
			Settings.Group = "Test";
			Settings.EnableCylinder = true;
			// The Polytropic Type property is what the creation, copy and choice tests read back.
			SpecificProperties.Add(new CPolytropicTypeProperty());
		}

		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			// Sizes Data after RAW, the first parent. Calculate writes into slot 0 of each cycle
			// without allocating, so it depends on this step.
			SetDataSize(Parents[0]);
			return 0;
		}

		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			// For RAW's 1, 2 and 3 this gives 2, 4 and 6.
			Data[iCurrentCycle][0] = 2 * Parents[0].Data[iCurrentCycle][0];
			return 0;
		}

		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			// Takes a reference to Data before the collection releases it.
			Result = Data;
			return 0;
		}
	}
	#endregion

	public class CalculationsTests
	{
		#region Helpers
		private static CCalculations LoadWithTestPlugIn(string strFile)
		{
			return LoadWith(strFile, typeof(TestRaw).Assembly.Location);
		}
		#endregion

		[Fact]
		public void LoadFindsEveryCalculationOfThePlugInsAndSkipsMissingOnes()
		{
			CCalculations calculations = LoadWithTestPlugIn(TempDir() + "\\QUATETRA.Calculations.xml");

			// "All Types" comes first, then the three types; RAW lands under Trace and Double
			// under Parameter.
			Assert.Equal(new ArrayList { "All Types", "Envelope", "Parameter", "Trace" }, calculations.GetCalculationTypes());
			Assert.True(calculations.GetCalculationGroups().Contains("Test"));
			Assert.Equal(new ArrayList { "Double" }, calculations.GetCalculations("Parameter", "Test", "Cylinder", false));
			Assert.Equal(new ArrayList { "Double", "RAW" }, calculations.GetCalculations("All Types", "Test", "Cylinder", false));
			Assert.NotNull(calculations.Create("Double").SpecificProperties.Find("Polytropic Type"));
			// The standard plug-ins are not beside the test host: each is unchecked, none throws.
			CCalculationAssemblyCollection assemblies = calculations.References.Assemblies;
			// A library counts as checked only when its file exists at the recorded path.
			for (int i = 0; i < assemblies.Count; i++)
				Assert.Equal(File.Exists(assemblies[i].Name), assemblies[i].Checked);
		}

		[Fact]
		public void AliasFormRenamesACalculationAndTheAliasIsReadBack()
		{
			string strFile = TempDir() + "\\QUATETRA.Calculations.xml";
			CCalculations calculations = LoadWithTestPlugIn(strFile);

			using (CCalculationAliasForm form = new CCalculationAliasForm())
			{
				form.Calculations = calculations;
				form.Show();
				// The alias grid is the first child of the fpAlias control. Only Double appears in
				// it, with its name in column 0 and its alias in column 1.
				DataGridView grid = (DataGridView)((Control)form.Controls.Find("fpAlias", true)[0]).Controls[0];
				Assert.Equal(1, grid.RowCount);
				Assert.Equal("Double", grid[0, 0].Value);

				grid.CurrentCell = grid[1, 0];
				// Editing through the editing control and EndEdit commits the text as typing in
				// the cell would.
				grid.BeginEdit(true);
				grid.EditingControl.Text = "Twice";
				grid.EndEdit();
				form.Close();
			}
			// The alias is saved to file, then reloaded into a fresh CCalculations. Create applies
			// it, so a new Double comes out named Twice.
			Assert.True(calculations.Save(strFile));

			CCalculations reloaded = new CCalculations();
			DismissingDialogs(delegate { reloaded.Load(strFile); });
			Assert.Equal("Twice", reloaded.Alias.GetAlias("Double"));
			Assert.Equal("Twice", reloaded.Create("Double").Alias);
		}

		[Fact]
		public void RunResolvesTheDependencyAndCalculatesEveryCycle()
		{
			CCalculations calculations = LoadWithTestPlugIn(TempDir() + "\\QUATETRA.Calculations.xml");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			CCalculationCollection calcList = new CCalculationCollection();
			TestDouble dbl = (TestDouble)calculations.Create("Double");
			dbl.InputSignals.Add(cylinder);
			calcList.Add(dbl);
			ArrayList messages = new ArrayList();

			// Joining Double on the cylinder creates RAW in calcList and links the two as parent
			// and child.
			Assert.Equal(0, dbl.AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0));
			CCalculation raw = calcList.FindAlias("RAW", cylinder);
			Assert.Same(raw, dbl.Parents[0]);
			Assert.Same(dbl, raw.Children[0]);

			// RAW has to be processed first, because Double's Calculate reads RAW's data for the
			// same cycle.
			Assert.Equal(0, raw.Process(calcList, Display(messages), 0) + dbl.Process(calcList, Display(messages), 0));
			Assert.Equal(new float[][] { new float[] { 2 }, new float[] { 4 }, new float[] { 6 } }, dbl.Result);
			Assert.Equal(CalculationStatus.Done, raw.Status);
			// Both are done, so both left the list and released their data.
			Assert.Equal(0, calcList.Count);
			Assert.Null(raw.Data);
		}

		[Fact]
		public void DependencyIsSharedBySignalAndAnUnknownOneIsAnError()
		{
			CCalculations calculations = LoadWithTestPlugIn(TempDir() + "\\QUATETRA.Calculations.xml");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation first = calculations.Create("Double");
			CCalculation second = calculations.Create("Double");
			second.Alias = "Double2";
			ArrayList messages = new ArrayList();

			// Neither Double is in calcList; after both join, the only entry is one RAW shared by
			// the same cylinder, which now has two children.
			first.AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			second.AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			Assert.Equal(1, calcList.Count);
			Assert.Equal(2, calcList[0].Children.Count);

			// An empty CCalculations cannot create RAW, so joining counts one error and reports
			// it.
			Assert.Equal(1, first.AddDependencies(cylinder, new CCalculationCollection(), new CCalculations(), calcList.GlobalProperties, Display(messages), 0));
			Assert.True(messages.Contains("*** ERROR ***: Unable to create dependency - RAW"));
		}

		[Fact]
		public void CopyOfACalculationKeepsItsPropertyValues()
		{
			TestDouble dbl = new TestDouble();
			dbl.SpecificProperties.Find("Polytropic Type").Value = "Calculated";
			CCalculationProperty speed = new CCalculationProperty();
			speed.Name = "Speed";
			speed.Value = "1500";
			dbl.GlobalProperties.Add(speed);

			// The copy constructor carries over both the specific and the global property values.
			CCalculation copy = new CCalculation(dbl);
			Assert.Equal("Calculated", copy.SpecificProperties.Find("Polytropic Type").Value);
			Assert.Equal("1500", copy.GlobalProperties.Find("Speed").Value);
		}

		[Fact]
		public void ValueOutsideTheChoicesIsRejected()
		{
			CCalculationProperty property = new CCalculationProperty();
			property.Type = CalculationPropertyTypes.Choice;
			property.ValueList.Add("Fixed");
			property.ValueList.Add("Calculated");
			property.Value = "Fixed";

			// SetValue and Validate both refuse a value outside ValueList, and the stored value
			// stays Fixed.
			Assert.False(property.SetValue("Cycle"));
			Assert.False(property.Validate("Cycle"));
			Assert.Equal("Fixed", property.Value);
			Assert.True(property.SetValue("Calculated"));
			Assert.Equal("Calculated", property.Value);
		}

		[Fact]
		public void StatisticsOverKnownNumbers()
		{
			double dMean, dMax, dMin, dStd, dCOV, dLNV, dMNV, dLast;
			// All values of both cycles count together: 2, 4 and 6 give a mean of 4 and deviations
			// of -2, 0 and 2. Their squares sum to 8 and are divided by 3, giving sqrt(8 / 3).
			Statistics.GetStatistics(new float[][] { new float[] { 2, 4 }, new float[] { 6 } },
				out dMean, out dMax, out dMin, out dStd, out dCOV, out dLNV, out dMNV, out dLast);

			Assert.Equal(4, dMean);
			Assert.Equal(Math.Sqrt(8.0 / 3), dStd, 9);
			// LNV is the minimum as a percentage of the mean, 2 / 4 × 100. MNV is the maximum the
			// same way, 6 / 4 × 100.
			Assert.Equal(50, dLNV);
			Assert.Equal(150, dMNV);
			Assert.Equal(6, dLast);
			// Items that do not parse are skipped.
			Assert.Equal(1, Statistics.CalculateStandardDeviation(new ArrayList { "2", "x", "4" }));
		}

		[Fact]
		public void DataSummaryReportOfTheLoggedResultsOpensInAReportForm()
		{
			string strDir = TempDir();
			CCalculations calculations = LoadWithTestPlugIn(strDir + "\\QUATETRA.Calculations.xml");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation dbl = calculations.Create("Double");
			dbl.InputSignals.Add(cylinder);
			dbl.Log = true;
			dbl.Units = new CUnits();
			dbl.Destination = strDir;
			ArrayList messages = new ArrayList();
			// Logging is on with the temp folder as destination, so processing RAW and then Double
			// writes Double's results there for the report.
			dbl.AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			calcList.FindAlias("RAW", cylinder).Process(calcList, Display(messages), 0);
			dbl.Process(calcList, Display(messages), 0);

			CDataSummaryReport summary = new CDataSummaryReport();
			// LoadStats reads the logged statistics back from the folder; Double's cycle values 2,
			// 4 and 6 give mean 4 and maximum 6.
			CCalculationStatistics stats = summary.LoadStats(strDir, false).Find("Double.Cyl1.001");
			Assert.Equal(4, stats.Mean);
			Assert.Equal(6, stats.Maximum);

			string strReport = null;
			Assert.Equal(0, DismissingDialogs(delegate
			{
				strReport = summary.CreateDataSummaryReport(new CCASConfiguration(), strDir, false, false, calculations, new CUnits());
			}));
			Assert.Contains("Double.Cyl1.001", strReport);
			// ViewReport shows the text in a CReportForm, which is then found among the open forms
			// and compared.
			summary.ViewReport("Data Summary", strReport, false);
			CReportForm report = null;
			foreach (Form form in Application.OpenForms)
				if (form is CReportForm)
					report = (CReportForm)form;
			Assert.NotNull(report);
			Assert.Equal(strReport, report.Report);
			report.Close();
		}

		[Fact]
		public void ValueAtAnAngleBetweenTwoSamplesIsTheOneAtTheLowerSample()
		{
			float[] afAngles = new float[720];
			float[] afValues = new float[720];
			for (int i = 0; i < afAngles.Length; i++)
			{
				// Angles run from -180 to 539. -19.5 falls between index 160 (-20) and index 161
				// (-19), so the expected value is afValues[160], which is 320.
				afAngles[i] = i - 180;
				afValues[i] = 2 * i;
			}

			Assert.Equal(afValues[160], CCalculation.GetAtCA(-19.5f, afValues, afAngles));
		}

		[Fact]
		public void IMEPLowCountOfTheTextReportTakesTheValuesWithinTheLimits()
		{
			string strDir = TempDir();
			CCalculations calculations = LoadWithTestPlugIn(strDir + "\\QUATETRA.Calculations.xml");
			CCylinder cylinder = new CCylinder();
			cylinder.Name = "Cylinder1";
			cylinder.Alias = "Cyl1";
			CCalculationCollection calcList = new CCalculationCollection();
			CCalculation imep = calculations.Create("Double");
			// Renaming Double to IMEP gives the logged results the name that the Misfire & Low
			// section is searched for by below.
			imep.Alias = "IMEP";
			imep.InputSignals.Add(cylinder);
			imep.Log = true;
			imep.Units = new CUnits();
			imep.Destination = strDir;
			ArrayList messages = new ArrayList();
			imep.AddDependencies(cylinder, calcList, calculations, calcList.GlobalProperties, Display(messages), 0);
			calcList.FindAlias("RAW", cylinder).Process(calcList, Display(messages), 0);
			imep.Process(calcList, Display(messages), 0);
			CCASConfiguration config = new CCASConfiguration();
			config.CommonSettings.CommonAttributes.LowCommonAttributes.LowLimit = 3;
			config.CommonSettings.CommonAttributes.LowCommonAttributes.HighLimit = 7;

			string strReport = null;
			DismissingDialogs(delegate
			{
				strReport = new CDataSummaryReport().CreateDataSummaryReport(config, strDir, false, false, calculations, new CUnits());
			});
			// Of the cycle values 2, 4 and 6, two lie within [3, 7): TOTLOW 2, % Low 66.67.
			string strSection = strReport.Substring(strReport.IndexOf("IMEP:Misfire & Low"));
			// The row for the logged result is the first line from its name on. It is split on
			// runs of spaces, and its last two fields are the count and the percentage.
			string[] astrRow = strSection.Substring(strSection.IndexOf("IMEP.Cyl1.001")).Split('\n')[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal("2", astrRow[astrRow.Length - 2]);
			// Two of three values in range is 200 / 3, written as 66.67.
			Assert.Equal((200.0 / 3).ToString("F2"), astrRow[astrRow.Length - 1]);
		}
	}
}
