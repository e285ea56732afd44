/*
 * Drives the CalcSet definition form and collection end to end, reaching the forms' private
 * controls through reflection and clicking their buttons in code. Load builds the calculations
 * from a temporary calculations file, with this test assembly as a plug-in, so TestPeak and
 * TestTrace appear under the group "Test". One test builds a CalcSet in the form, then saves,
 * reloads, lists, reports and deletes it. Others build CFilter objects straight from a
 * configuration's log list, or check which parts of a saved file are skipped on load. Modal
 * dialogs opened along the way are answered or dismissed by timers that tick inside their message
 * loops.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Filters;
using QUATETRA.Units;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace Filters.Tests
{
	#region Test-only calculations (picked up as plug-ins from this assembly)
	/// <summary>
	/// Enabled on cylinders only. The test that checks a single injector relies on this.
	/// </summary>
	public class TestPeak : CCalculation
	{
		public TestPeak() { Name = "TestPeak"; Settings.Type = CalculationTypes.Parameter; Settings.Group = "Test"; Settings.EnableCylinder = true; }
	}

	public class TestTrace : CCalculation
	{
		public TestTrace() { Name = "TestTrace"; Settings.Type = CalculationTypes.Trace; Settings.Group = "Test"; Settings.EnableCylinder = true; }
	}
	#endregion

	/// <summary>
	/// CalcSet definitions as 005 joins them: the definition form on the loaded calculations, the
	/// CalcSets file, the available CalcSets form and the CalcSets report.
	/// </summary>
	public class FiltersTests
	{
		#region Helpers
		/// <summary> A private field of the form or of one of its base forms. </summary>
		private static T Get<T>(object form, string strField)
		{
			// GetField with NonPublic does not return private fields declared on a base type, so
			// the search climbs the type chain. For reference types, a field name that is not
			// found gives null, and the failure then shows at the call site.
			for (Type type = form.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
					return (T)field.GetValue(form);
			}
			return default(T);
		}

		/// <summary> Runs the action, answering each modal dialog it opens with the given result. </summary>
		private static void Answering(DialogResult result, MethodInvoker action)
		{
			// A Windows Forms Timer ticks on the UI thread, and a modal dialog keeps pumping that
			// thread's messages. A tick can therefore run while action is blocked in the dialog,
			// and setting DialogResult closes the dialog with that result.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The copy is needed because closing a form changes Application.OpenForms while it
				// is being enumerated.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
					if (form.Modal)
						form.DialogResult = result;
			};
			timer.Start();
			// The timer is disposed in finally, so it stops ticking even when action throws.
			try { action(); }
			finally { timer.Dispose(); }
		}

		private static string[] Names(CCalculationCollection calculations)
		{
			// The collection is indexed by position, so the names come back in collection order.
			return Enumerable.Range(0, calculations.Count).Select(i => calculations[i].Name).ToArray();
		}

		private static CCalculations Load(string strDir)
		{
			// Passing this assembly's location adds TestPeak and TestTrace to the loaded
			// calculations.
			return LoadWith(strDir + "\\QUATETRA.Calculations.xml", typeof(TestPeak).Assembly.Location);
		}
		#endregion

		[Fact]
		public void CalcSetMadeInTheFormIsSavedReloadedReportedAndDeleted()
		{
			string strDir = TempDir();
			string strFile = strDir + "\\QUATETRA.CalcSets.xml";
			CCalculations calculations = Load(strDir);
			CFilterCollection filters = new CFilterCollection();
			filters.CalculationReferences = calculations;
			CFilterDefinitionForm form = new CFilterDefinitionForm(null, filters, calculations, new CUnits());
			form.Show();

			// The loaded list restricted by group, signal and type.
			ListBox available = Get<ListBox>(form, "lstAvailableCalculations");
			// Group "Test" and signal "Cylinder" leave both test calculations. Type "Trace"
			// narrows the list to TestTrace, and "All Types" restores both before anything is
			// added.
			Get<ComboBox>(form, "cmbCalculationGroup").SelectedItem = "Test";
			Get<ComboBox>(form, "cmbCalculationSignal").SelectedItem = "Cylinder";
			Assert.Equal(new[] { "TestPeak", "TestTrace" }, available.Items.Cast<string>());
			Get<ComboBox>(form, "cmbCalculationType").SelectedItem = "Trace";
			Assert.Equal(new[] { "TestTrace" }, available.Items.Cast<string>());
			Get<ComboBox>(form, "cmbCalculationType").SelectedItem = "All Types";

			// Both calculations on two cylinders, then TestTrace removed from both.
			CheckedListBox signals = Get<CheckedListBox>(form, "clbAvailableSignals");
			signals.SetItemChecked(signals.Items.IndexOf("Cylinder1"), true);
			signals.SetItemChecked(signals.Items.IndexOf("Cylinder2"), true);
			available.SetSelected(0, true);
			available.SetSelected(1, true);
			// Two calculations on two checked cylinders give four rows.
			Get<Button>(form, "btnAdd").PerformClick();
			ListView rows = Get<ListView>(form, "lsvCalculationsInFilter");
			Assert.Equal(4, rows.Items.Count);
			// Removing rows 2 and 3 leaves only TestPeak, which shows that the rows are grouped by
			// calculation, with TestPeak's two rows first.
			rows.Items[2].Selected = true;
			rows.Items[3].Selected = true;
			Get<Button>(form, "btnRemove").PerformClick();
			// Filter.Calculations holds one entry per calculation, not per row. The two cylinders
			// become that entry's signals, as the report below shows.
			Assert.Equal(new[] { "TestPeak" }, Names(form.Filter.Calculations));

			// The set's name is typed into the definitions combo. Save in the form stores the set
			// in filters, and filters.Save then writes it to the file.
			Get<ComboBox>(form, "cmbDefinitions").Text = "Cylinders";
			Get<TextBox>(form, "txtDescription").Text = "Peak of two cylinders";
			Get<Button>(form, "btnSave").PerformClick();
			form.Close();
			Assert.True(filters.Save(strFile));

			// Loaded again, listed in the available CalcSets form and reported.
			CFilterCollection reloaded = new CFilterCollection();
			reloaded.CalculationReferences = calculations;
			Assert.True(reloaded.Load(strFile));
			CAvailableFiltersForm availableForm = new CAvailableFiltersForm(null, reloaded, calculations, new CUnits());
			availableForm.Show();
			// One row per signal of the set, with the signal in the second column.
			Assert.Equal(new[] { "Cylinder1", "Cylinder2" }, Get<ListView>(availableForm, "lsvItems").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
			availableForm.Close();
			string strReport = CFilterCollection.GenerateReport(reloaded);
			Assert.Contains("CalcSets Report", strReport);
			// The report is matched exactly, including its line breaks and spacing.
			Assert.Contains("Name:       Cylinders\nDescrption: Peak of two cylinders\n", strReport);
			Assert.Contains("    TestPeak\n\n        Enabled for signals:\n            Cylinder1, Cylinder2\n", strReport);

			// Deleted in the form once confirmed.
			form = new CFilterDefinitionForm(null, reloaded, calculations, new CUnits());
			// The set is chosen before Show, so the form opens on it, as the next assertion
			// checks.
			form.Filter = reloaded.Find("Cylinders");
			form.Show();
			Assert.Equal("Cylinders", Get<ComboBox>(form, "cmbDefinitions").Text);
			// Delete asks for confirmation, and Yes lets it go ahead.
			Answering(DialogResult.Yes, Get<Button>(form, "btnDelete").PerformClick);
			form.Close();
			Assert.Equal(0, reloaded.Count);
		}

		[Fact]
		public void CalculationIsNotAddedForSignalsItDoesNotTake()
		{
			CCalculations calculations = Load(TempDir());
			CFilterDefinitionForm form = new CFilterDefinitionForm(null, new CFilterCollection(), calculations, new CUnits());
			form.Show();
			Get<ComboBox>(form, "cmbCalculationGroup").SelectedItem = "Test";
			CheckedListBox signals = Get<CheckedListBox>(form, "clbAvailableSignals");
			// Only an injector is checked, while both test calculations are enabled on cylinders
			// only.
			signals.SetItemChecked(signals.Items.IndexOf("Injector1"), true);
			Get<ListBox>(form, "lstAvailableCalculations").SetSelected(0, true);

			// "No Calculations Added!" is shown and the set stays empty.
			Assert.Equal(1, DismissingDialogs(Get<Button>(form, "btnAdd").PerformClick));
			Assert.Equal(0, form.Filter.Calculations.Count);
			form.Close();
		}

		[Fact]
		public void DefaultCalcSetTakesParameterEntriesByTheirParameterName()
		{
			CCalculations calculations = Load(TempDir());
			CCASConfiguration config = new CCASConfiguration();
			config.Version = "CAS 5.2";
			CLogEntry peak = new CLogEntry();
			peak.Name = "Calc";
			peak.Type = LogTypes.Parameter;
			// A Parameter entry is matched by its Parameter value, not by its Name "Calc". The
			// TestTrace entry has no type set and is matched by its Name.
			peak.Parameter = "TestPeak";
			peak.Signal = "Cylinder1";
			config.CommonSettings.LogList.Add(peak);
			CLogEntry trace = new CLogEntry();
			trace.Name = "TestTrace";
			trace.Signal = "Cylinder2";
			config.CommonSettings.LogList.Add(trace);

			CFilter filter = null;
			// No dialog is expected while the set is built.
			Assert.Equal(0, DismissingDialogs(delegate { filter = new CFilter(config, calculations); }));
			Assert.Equal(new[] { "TestPeak", "TestTrace" }, Names(filter.Calculations));
			// Each calculation takes the signal of its log entry as its first input.
			Assert.Equal("Cylinder1", filter.Calculations[0].InputSignals[0].Name);
			Assert.Equal("Cylinder2", filter.Calculations[1].InputSignals[0].Name);
		}

		[Fact]
		public void EventEntryOnAnUnwiredSignalDoesNotStopTheLaterEntries()
		{
			// The StartAndDuration library is loaded as well, so that "edc1" can be matched.
			CCalculations calculations = LoadWith(TempDir() + "\\QUATETRA.Calculations.xml",
				"QUATETRA.Calculations.StartAndDuration.dll", typeof(TestPeak).Assembly.Location);
			CCASConfiguration config = new CCASConfiguration();
			config.Version = "CAS 5.2";
			CLogEntry edc = new CLogEntry();
			edc.Name = "edc1";
			edc.Signal = "Injector1";
			config.CommonSettings.LogList.Add(edc);
			CLogEntry peak = new CLogEntry();
			peak.Name = "TestPeak";
			peak.Signal = "Cylinder1";
			config.CommonSettings.LogList.Add(peak);

			CFilter filter = null;
			Assert.Equal(0, DismissingDialogs(delegate { filter = new CFilter(config, calculations); }));
			// The injector entry gives EDC, and the TestPeak entry after it is still added.
			Assert.Equal(new[] { "EDC", "TestPeak" }, Names(filter.Calculations));
		}

		[Fact]
		public void LoadingSkipsUnnamedSetsAndUnknownCalculations()
		{
			string strDir = TempDir();
			string strFile = strDir + "\\QUATETRA.CalcSets.xml";
			CCalculations calculations = Load(strDir);
			CFilterCollection filters = new CFilterCollection();
			filters.CalculationReferences = calculations;
			// A missing file is no error and leaves the collection as it is.
			Assert.True(filters.Load(strFile));
			Assert.Equal(0, filters.Count);

			// Both sets hold TestPeak and TestTrace before the file is changed.
			foreach (string strName in new[] { "Kept", "Unnamed" })
			{
				CFilter filter = new CFilter();
				filter.Name = strName;
				filter.Calculations.Add(calculations.Create("TestPeak"));
				filter.Calculations.Add(calculations.Create("TestTrace"));
				filters.Add(filter);
			}
			filters.Save(strFile);
			// Replace changes every occurrence. The second set's name is blanked, and TestTrace
			// becomes an unknown name in both sets.
			File.WriteAllText(strFile, File.ReadAllText(strFile).Replace("\"Unnamed\"", "\"\"").Replace("\"TestTrace\"", "\"NoSuchCalculation\""));

			CFilterCollection reloaded = new CFilterCollection();
			reloaded.CalculationReferences = calculations;
			Assert.True(reloaded.Load(strFile));
			// The blank-named set is dropped, and the unknown calculation is dropped from the set
			// that stays.
			Assert.Equal(new[] { "Kept" }, Enumerable.Range(0, reloaded.Count).Select(i => reloaded[i].Name));
			Assert.Equal(new[] { "TestPeak" }, Names(reloaded[0].Calculations));
		}
	}
}
