/*
 * Writes a data file of three short samples with a time file name, reads it back, writes that copy
 * to a second file and reads it again. The samples must match the ones first written, and the time
 * file name must survive the second round. Reading and writing run inside DismissingDialogs, whose
 * timer closes any modal dialog they open.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.FileIO;
using Xunit;

namespace Foundation.Tests
{
	public class ACAPDataFileTests
	{
		/// <summary> Runs the action while closing every modal dialog it opens. </summary>
		private static void DismissingDialogs(MethodInvoker action)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The ArrayList copy lets forms close without changing the collection being
				// enumerated.
				foreach (Form form in new ArrayList(Application.OpenForms))
					if (form.Modal)
						form.Close();
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
		}

		[Fact]
		public void WrittenFileReadsBackItsSamplesAndTimeFile()
		{
			string strDir = Path.Combine(Path.GetTempPath(), "Foundation.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			CACAPDataFile file = new CACAPDataFile();
			file.TimeFile = "time.001";
			file.RecordLength = 3;
			// The samples are stored as boxed shorts, so the comparison at the end checks both the
			// values and their element type.
			file.Data.AddRange(new object[] { (short)100, (short)-200, (short)300 });
			file.Write(strDir + "/a.001");

			// Read, written again and read again: the samples and the time file stay as written.
			CACAPDataFile read = new CACAPDataFile();
			CACAPDataFile reread = new CACAPDataFile();
			DismissingDialogs(delegate
			{
				Assert.True(read.Read(strDir + "/a.001"));
				read.Write(strDir + "/b.001");
				Assert.True(reread.Read(strDir + "/b.001"));
			});

			Assert.Equal(file.Data.ToArray(), reread.Data.ToArray());
			Assert.Equal(read.TimeFile, reread.TimeFile);
		}
	}
}
