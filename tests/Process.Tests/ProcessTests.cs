using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.ActionSets;
using QUATETRA.ActionSets.DataConversion;
using QUATETRA.Calculations;
using QUATETRA.Engine;
using QUATETRA.Filters;
using QUATETRA.Process;
using QUATETRA.Units;
using Xunit;
using static Tests.Cas.CasTestData;
using static Tests.Shared.CalculationTestSupport;

namespace Process.Tests
{
	public class ProcessTests
	{
		#region Helpers
		/// <summary> A cycle of 1000 Pa plus the sample index times the cycle number. </summary>
		private static float[][] Cycles()
		{
			float[][] afCycles = new float[3][];
			for (int c = 0; c < 3; c++)
			{
				afCycles[c] = new float[Samples];
				for (int i = 0; i < Samples; i++)
					afCycles[c][i] = 1000 + c * i;
			}
			return afCycles;
		}

		/// <summary> A source folder with cas.CASConfiguration.xml and, if asked, Cylinder1's data files. </summary>
		private static string MakeSource(bool bConfiguration, bool bData)
		{
			string strSource = TempDir();
			if (bConfiguration)
				MakeConfiguration().Save(strSource + "\\cas.CASConfiguration.xml");
			if (bData)
				WriteCylinder(strSource, Cycles());
			return strSource;
		}

		/// <summary>
		/// Runs the processing list of strSource to ".\Post" as the program does: the CalcSet
		/// "Pressure" (RAW on Cylinder1) and the ActionSet "CSV" (Data Conversion - CSV), a
		/// non-empty destination prompted; a dialog opened on the way is handed to answer. The
		/// configuration is named by its path: "Default" finds it by FileInfo.FullName, which has
		/// '/' under Mono, and the file name CProcess saves it under is cut at the last '\'.
		/// Returns the errors counted.
		/// </summary>
		private static int Run(string strSource, ArrayList messages, Action<Form> answer = null)
		{
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml", "QUATETRA.Calculations.Raw.dll", "QUATETRA.Calculations.Standard.dll");
			CFilter calcSet = new CFilter();
			calcSet.Name = "Pressure";
			CCalculation raw = calculations.Create("RAW");
			CTestObject cylinder = new CTestObject();
			cylinder.Name = "Cylinder1";
			raw.InputSignals.Add(cylinder);
			calcSet.Calculations.Add(raw);
			CFilterCollection calcSets = new CFilterCollection();
			calcSets.Add(calcSet);
			CActionSet actionSet = new CActionSet();
			actionSet.Name = "CSV";
			actionSet.Actions.Add(new CCSV());
			CActionSetCollection actionSets = new CActionSetCollection();
			actionSets.Add(actionSet);
			CProcessingNode node = new CProcessingNode(strSource);
			node.Configuration = strSource + "\\cas.CASConfiguration.xml";
			node.Filter = "Pressure";
			node.ActionSet = "CSV";
			CProcessingNodeCollection list = new CProcessingNodeCollection();
			list.Add(node);

			CProcess process = new CProcess();
			CProcess.MessageDisplayer collect = delegate(string strMessage, int iIndentLevel) { messages.Add(strMessage); };
			int iErrors = 0;
			// The same dialog answering as in PostProcessingPro.Tests: ticks run while PostProcess
			// blocks in a modal dialog.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in new ArrayList(System.Windows.Forms.Application.OpenForms))
					if (form.Modal)
						(answer ?? (f => f.Close()))(form);
			};
			timer.Start();
			// With Prompt, a non-empty destination opens the dialog that answer handles.
			try { iErrors = process.PostProcess(list, DataDirectoryActions.Prompt, calcSets, calculations, actionSets, false, new CUnits(), collect); }
			finally { timer.Dispose(); }
			return iErrors;
		}
		#endregion

		[Fact]
		public void PromptAnsweredWithDeleteClearsTheDestination()
		{
			string strSource = MakeSource(true, true);
			// An existing, non-empty Post is what makes the prompt appear.
			Directory.CreateDirectory(strSource + "\\Post");
			File.WriteAllText(strSource + "\\Post\\old.txt", "old");
			ArrayList messages = new ArrayList();

			Assert.Equal(0, Run(strSource, messages, form =>
			{
				((ComboBox)form.Controls.Find("cmbAction", true)[0]).SelectedItem = "Delete";
				((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
			}));
			Assert.Contains("Files will be deleted.", messages.ToArray());
			Assert.False(File.Exists(strSource + "\\Post\\old.txt"));
			Assert.True(File.Exists(strSource + "\\Post\\PresTrace.Cyl1.csv"));
		}

		[Fact]
		public void PromptCancelledLeavesTheDestinationAsItWas()
		{
			string strSource = MakeSource(true, true);
			Directory.CreateDirectory(strSource + "\\Post");
			File.WriteAllText(strSource + "\\Post\\old.txt", "old");
			ArrayList messages = new ArrayList();

			// With no answer the prompt is closed, which counts as a cancel: 0 errors, and the
			// destination keeps only old.txt.
			Assert.Equal(0, Run(strSource, messages));
			Assert.Contains("Processing Terminated", messages.ToArray());
			Assert.Equal(new[] { "old.txt" }, Array.ConvertAll(Directory.GetFiles(strSource + "\\Post"), Path.GetFileName));
		}

		[Fact]
		public void PromptAnsweredWithAnotherDestinationDeletesThereOnly()
		{
			string strSource = MakeSource(true, true);
			Directory.CreateDirectory(strSource + "\\Post");
			File.WriteAllText(strSource + "\\Post\\old.txt", "old");
			Directory.CreateDirectory(strSource + "\\Other");
			File.WriteAllText(strSource + "\\Other\\old.txt", "old");

			Assert.Equal(0, Run(strSource, new ArrayList(), form =>
			{
				((TextBox)form.Controls.Find("txtDestination", true)[0]).Text = strSource + "\\Other\\";
				((ComboBox)form.Controls.Find("cmbAction", true)[0]).SelectedItem = "Delete";
				((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
			}));
			Assert.True(File.Exists(strSource + "\\Post\\old.txt"));
			Assert.False(File.Exists(strSource + "\\Other\\old.txt"));
		}

		[Fact]
		public void ReprocessingReplacesALongerOutputLog()
		{
			string strSource = MakeSource(true, true);
			Directory.CreateDirectory(strSource + "\\Post");
			// 10000 lines, longer than any new log, so leftover tail text would show if the file
			// were not cut to the new length.
			File.WriteAllText(strSource + "\\Post\\PPPOutput.txt", string.Concat(System.Linq.Enumerable.Repeat("stale line\n", 10000)));

			Assert.Equal(0, Run(strSource, new ArrayList(), form =>
			{
				((ComboBox)form.Controls.Find("cmbAction", true)[0]).SelectedItem = "Overwrite";
				((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
			}));
			Assert.DoesNotContain("stale line", File.ReadAllText(strSource + "\\Post\\PPPOutput.txt"));
		}

		[Fact]
		public void DestinationInTheParentFolderKeepsItsParentStep()
		{
			CProcessingNode node = new CProcessingNode("C:\\Run1");
			node.Destination = ".\\..\\Out";

			// ".\" becomes the source folder, "..\" is kept as a step, and a trailing '\' is
			// added.
			Assert.Equal("C:\\Run1\\..\\Out\\", node.GetFullDestination());
		}

		[Fact]
		public void MissingConfigurationIsReportedAndEndsTheFolder()
		{
			string strSource = MakeSource(false, true);
			ArrayList messages = new ArrayList();

			// Exactly one error: the folder ends at the configuration step.
			Assert.Equal(1, Run(strSource, messages));
			// Without a *.CASConfiguration.xml the source is taken for an old format, which needs the converter.
			Assert.Contains("Loading configuration: \"Default\"", messages.ToArray());
			Assert.Contains(messages.ToArray(), m => ((string)m).StartsWith(" ERROR: Unable to start external process:"));
			Assert.Contains("1 Error", messages.ToArray());
			// The folder ended before any output, so Post was never created.
			Assert.False(Directory.Exists(strSource + "\\Post"));
		}

		[Fact]
		public void MissingDataFileIsReportedInTheOutput()
		{
			string strSource = MakeSource(true, false);
			ArrayList messages = new ArrayList();

			Assert.NotEqual(0, Run(strSource, messages));
			string strOutput = File.ReadAllText(strSource + "\\Post\\PPPOutput.txt");
			Assert.Contains("*** ERROR *** Unable to load file: " + strSource + "\\PresTrace.Cyl1.001", strOutput);
			// A data file that failed to load is not written to the destination.
			Assert.False(File.Exists(strSource + "\\Post\\PresTrace.Cyl1.001"));
		}

		[Fact]
		public void ActionsOnlyRunsTheActionSetsOnTheProcessedDestination()
		{
			// A source with no data, its destination holding results already processed.
			string strSource = TempDir();
			Directory.CreateDirectory(strSource + "\\Post");
			// The data sits only in Post, so nothing is processed; the ActionSets run on what is
			// already there.
			WriteCylinder(strSource + "\\Post", Cycles());
			MakeConfiguration().Save(strSource + "\\Post\\cas.CASConfiguration.xml");
			CActionSet actionSet = new CActionSet();
			actionSet.Name = "CSV";
			actionSet.Actions.Add(new CCSV());
			CActionSetCollection actionSets = new CActionSetCollection();
			actionSets.Add(actionSet);
			CProcessingNode node = new CProcessingNode(strSource);
			node.ActionSet = "CSV";
			CProcessingNodeCollection list = new CProcessingNodeCollection();
			list.Add(node);
			list.StartingActionSet = "CSV";
			list.EndingActionSet = "CSV";
			ArrayList messages = new ArrayList();

			// The starting and the ending ActionSet have no destination, which CSV refuses: an error each.
			Assert.Equal(2, new CProcess().ProcessActionsOnly(list, new CFilterCollection(), new CCalculations(), actionSets, new CUnits(),
				delegate(string strMessage, int iIndentLevel) { messages.Add(strMessage); }));
			Assert.Contains("ERROR: This action can not be run as a starting or ending action. Processing terminated.", messages.ToArray());
			// With a fresh CUnits the value stays 1000, unlike the bar of the program's own run.
			Assert.Equal("-180,1000", File.ReadAllLines(strSource + "\\Post\\PresTrace.Cyl1.csv")[7]);
		}
	}
}
