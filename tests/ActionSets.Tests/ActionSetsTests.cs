using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QUATETRA.ActionSets;
using Xunit;
using static Tests.Shared.CalculationTestSupport;

namespace ActionSets.Tests
{
	#region Test-only actions (deriving directly from CAction, as the action libraries' do)
	public class TestExport : CAction
	{
		public TestExport()
		{
			Name = "Test Export";
			Properties.Add(Property("File Name", ActionPropertyType.String, "out", "true"));
			Properties.Add(Property("Start Sequence", ActionPropertyType.Integer, "1", "1", "100"));
			Properties.Add(Property("Redefine Cycle", ActionPropertyType.Bool, "False"));
			Properties.Add(Property("Cycle Type", ActionPropertyType.Choice, "Fixed", "Fixed", "Variable"));
			Properties.Add(Property("Executable", ActionPropertyType.File, "Browse..."));
		}

		internal static CActionProperty Property(string strName, ActionPropertyType type, string strValue, params string[] astrValidation)
		{
			CActionProperty property = new CActionProperty();
			property.Name = strName;
			property.Type = type;
			property.Value = strValue;
			property.ValidationValues.AddRange(astrValidation);
			return property;
		}
	}

	public class TestProgram : CAction
	{
		public TestProgram()
		{
			Name = "Test Program";
			AllowMultiple = true;
			Properties.Add(TestExport.Property("Command Line", ActionPropertyType.String, ""));
		}
	}
	#endregion

	/// <summary>
	/// ActionSet definitions as 005 joins them. Refresh reads the action libraries beside the
	/// program (Application.StartupPath, the SDK's test host folder here), so the catalogue of this
	/// assembly's actions is filled as Refresh fills it: name, type name and library path.
	/// </summary>
	public class ActionSetsTests
	{
		private static CActionReferenceCollection References()
		{
			CActionReferenceCollection references = new CActionReferenceCollection();
			foreach (Type type in new[] { typeof(TestExport), typeof(TestProgram) })
				references.Add(new CActionReference(((CAction)Activator.CreateInstance(type)).Name, type.ToString(), type.Assembly.Location));
			return references;
		}

		private static string SaveExportSet(CActionReferenceCollection references)
		{
			CActionSet actionSet = new CActionSet();
			actionSet.Name = "Export";
			actionSet.Description = "CSV and a program";
			foreach (string strAction in new[] { "Test Export", "Test Program", "Test Program" })
				actionSet.Actions.Add(references.CreateAction(strAction));
			Assert.True(actionSet.Actions[0].Properties.Find("Start Sequence").Validate("7"));
			Assert.True(actionSet.Actions[0].Properties.Find("Redefine Cycle").Validate("1"));
			Assert.True(actionSet.Actions[2].Properties.Find("Command Line").Validate("-in %source%"));

			CActionSetCollection actionSets = new CActionSetCollection();
			actionSets.ActionReferences = references;
			actionSets.Add(actionSet);
			string strFile = TempDir() + "\\QUATETRA.ActionSets.xml";
			Assert.True(actionSets.Save(strFile));
			return strFile;
		}

		[Fact]
		public void ActionSetOfFoundActionsIsSavedReloadedAndReported()
		{
			CActionReferenceCollection references = References();
			string strFile = SaveExportSet(references);

			CActionSetCollection reloaded = new CActionSetCollection();
			reloaded.ActionReferences = references;
			Assert.True(reloaded.Load(strFile));
			CActionSet actionSet = reloaded.Find("Export");
			Assert.Equal(new[] { "Test Export", "Test Program", "Test Program" }, Enumerable.Range(0, actionSet.Actions.Count).Select(i => actionSet.Actions[i].Name));
			Assert.IsType<TestProgram>(actionSet.Actions[2]);
			Assert.Equal("-in %source%", actionSet.Actions[2].Properties.Find("Command Line").Value);

			string strReport = CActionSetCollection.GenerateReport(reloaded);
			Assert.Contains("ActionSets Report", strReport);
			Assert.Contains("Name:        Export\nDescription: CSV and a program\n", strReport);
			Assert.Contains("    Test Export\n", strReport);
			Assert.Contains("Start Sequence".PadRight(40) + "7\n", strReport);
			Assert.Contains("Redefine Cycle".PadRight(40) + "Yes\n", strReport);
		}

		[Fact]
		public void MissingActionLibrariesGiveNoActions()
		{
			string strFile = SaveExportSet(References());

			// No action library beside the test host: the catalogue is empty, without an error.
			CActionReferenceCollection references = new CActionReferenceCollection();
			Assert.Equal(0, DismissingDialogs(references.Refresh));
			Assert.Equal(0, references.Count);
			Assert.Null(references.CreateAction("Test Export"));

			// The set still loads; its actions, which nothing can create, are left out.
			CActionSetCollection reloaded = new CActionSetCollection();
			reloaded.ActionReferences = references;
			Assert.True(reloaded.Load(strFile));
			Assert.Equal(0, reloaded.Find("Export").Actions.Count);
		}

		[Fact]
		public void PropertyValuesAreCheckedByType()
		{
			CAction export = References().CreateAction("Test Export");
			string[,] aCases = {
				{ "Start Sequence", "0" }, { "Start Sequence", "101" }, { "Start Sequence", "seven" },
				{ "Cycle Type", "Sometimes" }, { "File Name", "" }, { "Executable", "Browse..." } };
			for (int i = 0; i < aCases.GetLength(0); i++)
			{
				CActionProperty property = export.Properties.Find(aCases[i, 0]);
				string strBefore = property.Value;
				bool bValid = true;
				// Each refused value is told in a message box and leaves the value as it was.
				Assert.Equal(1, DismissingDialogs(delegate { bValid = property.Validate(aCases[i, 1]); }));
				Assert.False(bValid);
				Assert.Equal(strBefore, property.Value);
			}
			Assert.True(export.Properties.Find("Start Sequence").Validate("100"));
			Assert.True(export.Properties.Find("Cycle Type").Validate("Variable"));
		}

		/// <summary>
		/// A start sequence edited out of range, then the other action selected: OK warns, shows the
		/// edited action again and keeps the form open; the untouched "Browse..." is not asked for.
		/// The form's Refresh finds no library beside the test host, so the working copy and the
		/// list are put in as its constructor makes them.
		/// </summary>
		[Fact]
		public void OKChecksTheEditedActionThatIsNotShown()
		{
			CActionCollection actions = new CActionCollection();
			actions.Add(References().CreateAction("Test Export"));
			actions.Add(References().CreateAction("Test Program"));
			CActionPropertiesForm form = new CActionPropertiesForm(null, new CActionCollection(), new CActionReferenceCollection(), -1,
				new QUATETRA.Filters.CFilterCollection(), new QUATETRA.Calculations.CCalculations(), new QUATETRA.Units.CUnits());
			form.Actions = actions;
			CActionCollection copy = new CActionCollection(actions, References());
			typeof(CActionPropertiesForm).GetField("m_actionsCopy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, copy);
			typeof(CActionPropertiesForm).GetMethod("UpdateActions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
			form.Show();
			ListBox list = (ListBox)form.Controls.Find("lstActions", true)[0];

			// The grid's change handler writes the edit into the copy as it is.
			copy[0].Properties.Find("Start Sequence").Value = "500";
			list.SelectedIndex = 1;
			Assert.Equal(1, DismissingDialogs(((Button)form.Controls.Find("btnOK", true)[0]).PerformClick));
			Assert.NotEqual(DialogResult.OK, form.DialogResult);
			Assert.Same(actions, form.Actions);
			Assert.Equal(0, list.SelectedIndex);
			DismissingDialogs(form.Dispose);
		}
	}
}
