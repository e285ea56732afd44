/*
 * Checks that CDatasetCollection keeps datasets through an XML file: a save, load, find and report
 * round trip ending in a delete, the entries Load skips in hand-written XML, and a missing file
 * loading as empty. Each test gets its path from TempFile, which first removes any file already
 * there.
 */
using System.IO;
using QUATETRA.Datasets;
using Xunit;

namespace Datasets.Tests
{
	public class DatasetTests
	{
		private static string TempFile(string strName)
		{
			// The save finds the folder at the file's last backslash, as the program's paths have one.
			string strFile = Path.GetTempPath() + "\\" + strName;
			// Removing a left-over file is what lets the missing-file test find nothing, and it
			// keeps an earlier run's data out of the loads.
			if (File.Exists(strFile)) File.Delete(strFile);
			return strFile;
		}

		[Fact]
		public void DatasetSavedLoadedAndDeleted()
		{
			CDatasetCollection datasets = new CDatasetCollection();
			CDataset dataset = new CDataset();
			dataset.Name = "Trial runs";
			dataset.Description = "Runs one and two";
			// These are added out of sorted order, so the later array check shows that loading
			// returns them in insertion order.
			dataset.Directories.Add("/data/run2");
			dataset.Directories.Add("/data/run1");
			datasets.Add(dataset);
			string strFile = TempFile("QUATETRA.DataSets.xml");
			Assert.True(datasets.Save(strFile));

			CDatasetCollection loaded = new CDatasetCollection();
			Assert.True(loaded.Load(strFile));
			CDataset read = loaded.Find("Trial runs");
			Assert.Equal("Runs one and two", read.Description);
			Assert.Equal(new object[] { "/data/run2", "/data/run1" }, read.Directories.ToArray());
			Assert.Contains("    /data/run1\n", CDatasetCollection.GenerateReport(loaded));

			loaded.Delete("Trial runs");
			Assert.True(loaded.Save(strFile));
			CDatasetCollection empty = new CDatasetCollection();
			Assert.True(empty.Load(strFile));
			Assert.Equal(0, empty.Count);
		}

		[Fact]
		public void NamelessDatasetAndBlankPathsAreSkipped()
		{
			string strFile = TempFile("datasets-rules.xml");
			// Only Named should survive, since the first dataset has no Name; of its entries, the
			// empty Path and the non-Path element are dropped, leaving /c.
			File.WriteAllText(strFile, "<DataSets><DataSet Description=\"no name\"><Path Path=\"/a\" /></DataSet>"
				+ "<DataSet Name=\"Named\"><Path Path=\"\" /><Other Path=\"/b\" /><Path Path=\"/c\" /></DataSet></DataSets>");
			CDatasetCollection datasets = new CDatasetCollection();
			Assert.True(datasets.Load(strFile));
			Assert.Equal(1, datasets.Count);
			Assert.Equal(new object[] { "/c" }, datasets.Find("Named").Directories.ToArray());
		}

		[Fact]
		public void MissingFileLoadsEmpty()
		{
			CDatasetCollection datasets = new CDatasetCollection();
			Assert.True(datasets.Load(TempFile("no-such-datasets.xml")));
			Assert.Equal(0, datasets.Count);
		}
	}
}
