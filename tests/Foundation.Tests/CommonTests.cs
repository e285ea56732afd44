/*
 * Round-trips definition, alias and application settings collections through XML files in fresh
 * temporary folders. Each test saves a collection, loads it into a new instance and checks names,
 * descriptions, aliases or the order of recent files. Two tests cover loading failures: a missing
 * file, and a malformed file whose message box a timer records and closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Application;
using QUATETRA.Common;
using Xunit;

namespace Foundation.Tests
{
	public class CommonTests
	{
		/// <summary>
		/// A fresh folder per test; the code joins folder and file name with a backslash, as it does.
		/// </summary>
		private static string TempFile(string strName)
		{
			string strDir = Path.Combine(Path.GetTempPath(), "Foundation.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir + "\\" + strName;
		}

		[Fact]
		public void DefinitionCollectionRoundTrip()
		{
			CDefinitionCollection definitions = new CDefinitionCollection();
			foreach (string strName in new string[] { "First", "Second" })
			{
				CDefinition definition = new CDefinition();
				definition.Name = strName;
				definition.Description = "The " + strName + " one";
				definitions.Add(definition);
			}
			string strFile = TempFile("defs.xml");
			Assert.True(definitions.Save(strFile));

			CDefinitionCollection loaded = new CDefinitionCollection();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(2, loaded.Count);
			Assert.Equal("The First one", loaded.Find("First").Description);
			Assert.Equal("The Second one", loaded.Find("Second").Description);
		}

		[Fact]
		public void AliasedObjectCollectionRoundTrip()
		{
			CAliasedObjectCollection objects = new CAliasedObjectCollection();
			CAliasedObject cylinder = new CAliasedObject();
			cylinder.Name = "Cylinder 1";
			cylinder.Alias = "CYL1";
			objects.Add(cylinder);
			string strFile = TempFile("aliases.xml");
			Assert.True(objects.Save(strFile));

			CAliasedObjectCollection loaded = new CAliasedObjectCollection();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(1, loaded.Count);
			// The loaded object is looked up by its alias, which shows that the alias was saved
			// along with the name.
			Assert.Equal("Cylinder 1", loaded.FindAlias("CYL1").Name);
		}

		[Fact]
		public void SettingsKeepRecentFilesNewestFirst()
		{
			CApplicationSettings settings = new CApplicationSettings();
			settings.RecentFileList.Add("a.cfg");
			settings.RecentFileList.Add("b.cfg");
			string strFile = TempFile("Settings.xml");
			Assert.True(settings.Save(strFile));

			CApplicationSettings loaded = new CApplicationSettings();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(2, loaded.RecentFileList.Count);
			// b.cfg was added last and comes back at index 0, so the list reads newest first after
			// the round trip.
			Assert.Equal("b.cfg", loaded.RecentFileList[0]);
		}

		[Fact]
		public void MissingFileIsNotLoaded()
		{
			// Here a missing file returns false, whereas CFilterCollection.Load returns true for a
			// missing file.
			Assert.False(new CDefinitionCollection().Load(TempFile("missing.xml")));
		}

		/// <summary>
		/// The code reports invalid XML in a modal message box and returns false. A timer that
		/// ticks inside the message box's loop records and closes it, so the test does not wait
		/// for a user.
		/// </summary>
		[Fact]
		public void InvalidXmlIsReportedInAMessageBox()
		{
			string strFile = TempFile("broken.xml");
			// The element is never closed, so parsing fails.
			File.WriteAllText(strFile, "<Definitions><Definition Name=\"x\"");
			string strCaption = null;
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// Only the first open form is recorded and closed on each tick, and the return
				// ends that tick.
				foreach (Form form in Application.OpenForms)
				{
					strCaption = form.Text;
					form.Close();
					return;
				}
			};
			timer.Start();

			bool bLoaded = new CDefinitionCollection().Load(strFile);
			// The timer is stopped before the asserts so that it closes no later form.
			timer.Stop();

			Assert.False(bLoaded);
			Assert.Equal("Exception Caught!", strCaption);
		}
	}
}
