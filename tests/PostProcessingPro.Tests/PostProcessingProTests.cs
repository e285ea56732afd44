using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Datasets;
using QUATETRA.FileIO;
using QUATETRA.Process;
using QUATETRA.Tools;
using Xunit;
using static Tests.Cas.CasTestData;
using static Tests.Shared.CalculationTestSupport;

namespace PostProcessingPro.Tests
{
	/// <summary>
	/// PostProcessingPro's jobs through its own form, its handlers called as its menus, buttons and
	/// context menus call them; the dialogs they open are answered (or closed) as they come up.
	/// Under the test host the default plug-ins are missing beside the program (their message boxes
	/// are closed) and the system folder is the test host's; the command-line run uses the program's
	/// folder.
	/// </summary>
	public class PostProcessingProTests
	{
		#region Helpers
		/// <summary> A field of the form (or of the dialog), declared there or in a base class. </summary>
		private static object Member(object o, string strName)
		{
			for (Type type = o.GetType(); ; type = type.BaseType)
				if (type.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)
					return type.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		private static void Call(object o, string strMethod, params object[] args)
		{
			Type type = o.GetType();
			while (type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly) == null)
				type = type.BaseType;
			type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Invoke(o, args);
		}

		/// <summary> Calls a handler of the form as its menu or button does. </summary>
		private static void Click(object o, string strHandler)
		{
			Call(o, strHandler, null, EventArgs.Empty);
		}

		/// <summary> The text of a dialog: its title and every text box in it. </summary>
		private static string Text(Control control)
		{
			string strText = control is Form || control is TextBoxBase ? control.Text + "\n" : "";
			foreach (Control child in control.Controls)
				strText += Text(child);
			return strText;
		}

		/// <summary>
		/// Runs the action and returns the text of each modal dialog it opened, answered by answer
		/// (closed if none).
		/// </summary>
		private static ArrayList Dialogs(MethodInvoker action, Action<Form> answer = null)
		{
			ArrayList dialogs = new ArrayList();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
					if (form.Modal)
					{
						dialogs.Add(Text(form));
						(answer ?? (f => f.Close()))(form);
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return dialogs;
		}

		/// <summary>
		/// A new form; with plug-ins, those of the build folder are added to its calculations (the
		/// test host's folder has none).
		/// </summary>
		private static CPostProcessingProForm NewForm(params string[] plugIns)
		{
			CPostProcessingProForm form = null;
			Dialogs(delegate { form = new CPostProcessingProForm(); });
			CCalculations calculations = (CCalculations)Member(form, "m_calculations");
			foreach (string strPlugIn in plugIns)
				calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPlugIn), true, true));
			calculations.Refresh();
			return form;
		}

		private static CProcessingNodeCollection List(CPostProcessingProForm form)
		{
			return (CProcessingNodeCollection)Member(form, "m_processingList");
		}

		private static CProcessingNode[] Nodes(CProcessingNodeCollection list)
		{
			return Enumerable.Range(0, list.Count).Select(i => list[i]).ToArray();
		}

		private static TreeView Tree(CPostProcessingProForm form)
		{
			return (TreeView)Member(form, "tvwProcessingList");
		}

		/// <summary> Cycles of 1000 Pa plus the sample index times the cycle number. </summary>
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

		/// <summary>
		/// A made CAS data directory whose configuration (CAS 5.2) logs Cylinder1's pressure trace, so
		/// that the Default CalcSet is RAW on it; the configuration is named by its path (see
		/// Process.Tests).
		/// </summary>
		private static CProcessingNode Node()
		{
			string strSource = TempDir();
			CCASConfiguration config = MakeConfiguration();
			config.Version = "CAS 5.2";
			CLogEntry entry = new CLogEntry();
			entry.Name = "PresTrace";
			entry.Signal = "Cyl1";
			config.CommonSettings.LogList.Add(entry);
			config.Save(strSource + "\\cas.CASConfiguration.xml");
			WriteCylinder(strSource, Cycles());
			CProcessingNode node = new CProcessingNode(strSource);
			node.Configuration = strSource + "\\cas.CASConfiguration.xml";
			return node;
		}

		/// <summary> Puts the nodes into the form's processing list, as File Open does. </summary>
		private static void Load(CPostProcessingProForm form, params CProcessingNode[] nodes)
		{
			CProcessingNodeCollection list = new CProcessingNodeCollection();
			foreach (CProcessingNode node in nodes)
				list.Add(node);
			string strFile = TempDir() + "\\list.PPPConfiguration.xml";
			list.Save(strFile);
			Call(form, "OpenConfiguration", strFile);
		}

		private static string Output(CPostProcessingProForm form)
		{
			return ((RichTextBox)Member(form, "rtbOutputWindow")).Text;
		}
		#endregion

		[Fact]
		public void StartShowsTheDirectoriesAndAnEmptyProcessingList()
		{
			CPostProcessingProForm form = NewForm();

			TreeView directories = (TreeView)Member(form, "dtAvailableDirectories");
			Assert.Equal("DataSets", directories.Nodes[0].Text);
			Assert.Contains(directories.Nodes.Cast<TreeNode>(), node => node.Text == Path.GetPathRoot(Path.GetTempPath()));
			Assert.Equal(new[] { "Starting ActionSet: None", "Ending ActionSet: None" }, Tree(form).Nodes.Cast<TreeNode>().Select(node => node.Text));
			Assert.Equal("Ready", ((StatusBarPanel)Member(form, "sbpStatus")).Text);
			Assert.True(Directory.Exists(new CPPPSystem32Path().Path));
		}

		[Fact]
		public void ProcessingListAddsSetsAndRemovesDirectories()
		{
			CPostProcessingProForm form = NewForm();
			CDatasetTree directories = (CDatasetTree)Member(form, "dtAvailableDirectories");
			CProcessingNodeCollection list = List(form);
			TreeView tree = Tree(form);
			string strOne = TempDir(), strTwo = TempDir(), strThree = TempDir();
			CDataset dataset = new CDataset();
			dataset.Name = "Runs";
			dataset.Directories.Add(strOne);
			dataset.Directories.Add(strTwo);
			((CDatasetCollection)Member(form, "m_datasets")).Add(dataset);
			directories.UpdateAll();

			// A DataSet adds its directories; a folder of the drive adds its path.
			directories.SelectedNode = directories.Nodes[0].Nodes[0];
			Click(form, "btnAdd_Click");
			// (The folders are put under the drive as the tree lists them when expanded.)
			TreeNode folder = directories.Nodes.Cast<TreeNode>().First(node => node.Text == Path.GetPathRoot(strThree));
			foreach (string strFolder in strThree.Substring(folder.Text.Length).Split(Path.DirectorySeparatorChar))
				folder = folder.Nodes.Add(strFolder);
			directories.SelectedNode = folder;
			Click(form, "btnAdd_Click");
			Assert.Equal(new[] { strOne, strTwo }, Nodes(list).Take(2).Select(node => node.Name));
			// The drive's separator is not doubled by the one the tree joins after it.
			Assert.Equal(Path.GetPathRoot(strThree) + strThree.Substring(1).Replace(Path.DirectorySeparatorChar, '\\'), list[2].Name);

			// Apply to all and the defaults, per node.
			list[0].Destination = strOne + "\\Out";
			list[0].Filter = "Pressure";
			Call(form, "UpdateProcessingList");
			tree.SelectedNode = tree.Nodes[1].Nodes[2];
			Click(form, "ctxDestinationApplyToAll_Click");
			tree.SelectedNode = tree.Nodes[1].Nodes[1];
			Click(form, "ctxFilterApplyToAll_Click");
			Assert.All(Nodes(list), node => Assert.Equal(strOne + "\\Out", node.Destination));
			Assert.All(Nodes(list), node => Assert.Equal("Pressure", node.Filter));
			tree.SelectedNode = tree.Nodes[2].Nodes[2];
			Click(form, "ctxDestinationDefault_Click");
			Assert.Equal(".\\Post", list[1].Destination);
			Assert.Equal("Destination: .\\Post", tree.Nodes[2].Nodes[2].Text);

			// Expand and collapse, kept in the list.
			Click(form, "menuViewExpandProcessingList_Click");
			Assert.True(list[0].Expanded);
			Click(form, "menuViewCollapseProcessingList_Click");
			Assert.False(list[0].Expanded);

			// Delete a node from its context menu, remove one with the button.
			tree.SelectedNode = tree.Nodes[3];
			Click(form, "ctxSourceDelete_Click");
			tree.SelectedNode = tree.Nodes[1];
			Click(form, "btnRemove_Click");
			Assert.Equal(new[] { strTwo }, Nodes(list).Select(node => node.Name));
			Assert.Equal(new[] { "Starting ActionSet: None", strTwo, "Ending ActionSet: None" }, tree.Nodes.Cast<TreeNode>().Select(node => node.Text));
		}

		[Fact]
		public void ConfigureOpensTheDefinitionsFromTheToolBarAndSavesThem()
		{
			CPostProcessingProForm form = NewForm();
			string[] astrFiles = { "QUATETRA.DataSets.xml", "QUATETRA.CalcSets.xml", "QUATETRA.ActionSets.xml" };
			foreach (string strFile in astrFiles)
				File.Delete(new CPPPSystem32Path().Path + strFile);

			ArrayList dialogs = Dialogs(delegate
			{
				foreach (string strButton in new[] { "tbbDataSets", "tbbFilters", "tbbActionSets" })
					Call(form, "toolBar_Click", null, new ToolBarButtonClickEventArgs((ToolBarButton)Member(form, strButton)));
			});
			Assert.Equal(new[] { "DataSet Definitions", "CalcSet Definitions", "ActionSet Definitions" }, dialogs.Cast<string>().Select(dialog => dialog.Split('\n')[0]));
			Assert.All(astrFiles, strFile => Assert.True(File.Exists(new CPPPSystem32Path().Path + strFile)));
		}

		[Fact]
		public void StartProcessingWritesTheResultsWithProgressInTheOutputWindow()
		{
			CPostProcessingProForm form = NewForm("QUATETRA.Calculations.Raw.dll");
			CProcessingNode node = Node();
			Load(form, node);

			Assert.Empty(Dialogs(delegate { Click(form, "menuProcessStartProcessing_Click"); }));
			Assert.Contains("Processing directory: " + node.Name, Output(form));
			Assert.Contains("Logging File: PresTrace.Cyl1.001", Output(form));
			Assert.EndsWith(" 0 Errors\n", Output(form));
			Assert.Equal(Cycles(), Logged(node.Name + "\\Post", "PresTrace.Cyl1.001"));
			Assert.Equal("Ready", ((StatusBarPanel)Member(form, "sbpStatus")).Text);
		}

		[Fact]
		public void StopProcessingHaltsTheRun()
		{
			CPostProcessingProForm form = NewForm("QUATETRA.Calculations.Raw.dll");
			CProcessingNode last = Node();
			Load(form, Node(), Node(), last);
			Timer stop = new Timer();
			stop.Interval = 1;
			stop.Tick += delegate
			{
				stop.Dispose();
				Click(form, "menuProcessStopProcessing_Click");
			};

			stop.Start();
			Dialogs(delegate { Click(form, "menuProcessStartProcessing_Click"); });
			Assert.Contains("Processing Stopped", Output(form));
			Assert.False(Directory.Exists(last.Name + "\\Post"));
			Assert.Equal("Ready", ((StatusBarPanel)Member(form, "sbpStatus")).Text);
		}

		[Fact]
		public void ReportsShowTheLogTheSetsAndTheNode()
		{
			CPostProcessingProForm form = NewForm();
			CProcessingNode node = Node();
			Load(form, node);
			Dialogs(delegate { Click(form, "menuProcessStartProcessing_Click"); });

			ArrayList reports = Dialogs(delegate
			{
				foreach (string strMenu in new[] { "PostProcessingProLog", "DataSetsReport", "FiltersReport", "ActionSetsReport" })
					Click(form, "menuReports" + strMenu + "_Click");
			});
			Assert.StartsWith("Processing Log\n", (string)reports[0]);
			Assert.Contains("Processing directory: " + node.Name, (string)reports[0]);
			Assert.Contains("DataSets Report", (string)reports[1]);
			Assert.Contains("CalcSets Report", (string)reports[2]);
			Assert.Contains("ActionSets Report", (string)reports[3]);

			// Node reports open beside the window.
			Tree(form).SelectedNode = Tree(form).Nodes[1].Nodes[0];
			Click(form, "menuReportsNodeReports_Click");
			Form nodeReports = Application.OpenForms.Cast<Form>().Last();
			Assert.Equal("Reports for node: " + node.Name, nodeReports.Text);
			Assert.Contains("Using the default CalcSet", Text(nodeReports));
			nodeReports.Close();
		}

		[Fact]
		public void ToolsOptionsTakeEffectAndAToolStartsFromTheToolsMenu()
		{
			File.Delete(new CPPPSystem32Path().Path + "Tools.xml");
			CPostProcessingProForm form = NewForm();
			Dialogs(delegate { Click(form, "menuToolsOptions_Click"); }, dialog =>
			{
				((ComboBox)Member(dialog, "cmbDataDirectoryAction")).SelectedItem = "Overwrite";
				dialog.DialogResult = DialogResult.OK;
			});
			Assert.Equal(DataDirectoryActions.Overwrite, form.PostProcessingProApplicationSettings.DataDirectoryAction);

			string strLaunched = TempDir() + "/launched";
			CTool tool = new CTool();
			tool.Name = "Touch";
			tool.Path = "/usr/bin/touch";
			tool.CommandLineParameters = strLaunched;
			form.Tools.Add(tool);
			ArrayList dialogs = Dialogs(delegate
			{
				foreach (string strMenu in new[] { "EditTools", "ParameterNames", "UnitConversions" })
					Click(form, "menuTools" + strMenu + "_Click");
			});
			Assert.Equal(new[] { "Available Tools", "Parameter Names", "Unit Conversions" }, dialogs.Cast<string>().Select(dialog => dialog.Split('\n')[0]));
			Assert.Contains("Touch", File.ReadAllText(new CPPPSystem32Path().Path + "Tools.xml"));
			((MenuItem)Member(form, "menuTools")).MenuItems.Cast<MenuItem>().First(item => item.Text == "Touch").PerformClick();
			for (int i = 0; i < 100 && !File.Exists(strLaunched); i++)
				System.Threading.Thread.Sleep(100);
			Assert.True(File.Exists(strLaunched));
		}

		[Fact]
		public void FileSavesOpensAndNewsTheListAndPrintsIt()
		{
			CPostProcessingProForm form = NewForm();
			Load(form, new CProcessingNode(TempDir()), new CProcessingNode(TempDir()));
			List(form)[0].ActionSet = "CSV";
			string strFile = TempDir() + "\\saved.PPPConfiguration.xml";

			Call(form, "SaveConfiguration", strFile);
			Call(form, "NewConfiguration");
			Assert.Equal(0, List(form).Count);
			Assert.Equal(2, Tree(form).Nodes.Count);
			Call(form, "OpenConfiguration", strFile);
			Assert.Equal(2, List(form).Count);
			Assert.Equal("ActionSet: CSV", Tree(form).Nodes[1].Nodes[3].Text);

			// Print takes the processing list when it has the focus.
			form.Show();
			Tree(form).Focus();
			Application.DoEvents();
			Call(form, "GetPrintString");
			Assert.Contains("        ActionSet: CSV\n", (string)Member(form, "m_strPrintString"));
			ArrayList dialogs = Dialogs(delegate { Call(form, "toolBar_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)Member(form, "tbbAbout"))); });
			Assert.StartsWith("About", (string)dialogs[0]);
			form.Close();
		}

		/// <summary>
		/// The command line as a batch job: the program (CommandLineRun) processes a source, or a
		/// loaded processing list, and exits; the destination's files are read back.
		/// </summary>
		[Fact]
		public void CommandLineProcessesAndExits()
		{
			// The program's system folder in that run is named after this assembly; it holds the
			// ActionSet named on the command line.
			string strSystem = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PostProcessingPro.Tests", "PostProcessingPro.Tests", "PPP");
			Directory.CreateDirectory(strSystem);
			File.WriteAllText(Path.Combine(strSystem, "QUATETRA.ActionSets.xml"), "<ActionSets><ActionSet Name=\"CSV\"><Action Name=\"Data Conversion - CSV\" /></ActionSet></ActionSets>");
			CProcessingNode node = Node(), listed = Node();
			string strDestination = TempDir(), strList = TempDir() + "\\run.PPPConfiguration.xml";
			CProcessingNodeCollection list = new CProcessingNodeCollection();
			list.Add(listed);
			list.Save(strList);

			foreach (string strArguments in new[]
			{
				string.Format("/s \"{0}\" /c \"{1}\" /cs Default /d \"{2}\" /a CSV /sa None /ea None /noremote /pp /x", node.Name, node.Configuration, strDestination),
				string.Format("/l \"{0}\" /pp /x", strList)
			})
			{
				ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PostProcessingPro.Tests.exe") + "\" " + strArguments);
				info.UseShellExecute = false;
				info.EnvironmentVariables["MONO_IOMAP"] = "all";
				using (Process process = Process.Start(info))
					Assert.True(process.WaitForExit(120000));
			}
			Assert.Equal(Cycles(), Logged(strDestination, "PresTrace.Cyl1.001"));
			// The ActionSet's CSV holds the trace in the program's display unit of pressure, bar.
			Assert.Equal("-180,0.01", File.ReadAllLines(strDestination + "\\PresTrace.Cyl1.csv")[7]);
			Assert.Equal(Cycles(), Logged(listed.Name + "\\Post", "PresTrace.Cyl1.001"));
		}

		[Fact]
		public void WrongInputsAreReportedAsTheCodeReportsThem()
		{
			CPostProcessingProForm form = NewForm();
			CProcessingNode node = Node();
			node.Configuration = node.Name + "\\other.CASConfiguration.xml";
			Load(form, new CProcessingNode(TempDir() + "\\missing"), node);

			// A source that doesn't exist: no destination can be chosen for it.
			Tree(form).SelectedNode = Tree(form).Nodes[1].Nodes[2];
			Assert.Equal(new[] { "Invalid Source Directory\n" }, Dialogs(delegate { Click(form, "ctxDestinationSelectDestination_Click"); }).Cast<string>());
			// A configuration that doesn't load: the run says so in the output window.
			Dialogs(delegate { Click(form, "menuProcessStartProcessing_Click"); });
			Assert.Contains("ERROR: Unable to load configuration. Processing terminated.", Output(form));
		}
	}
}
