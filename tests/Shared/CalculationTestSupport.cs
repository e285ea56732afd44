using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Calculations;

namespace Tests.Shared
{
	/// <summary>
	/// Helpers shared by the tests of the calculation framework and its plug-ins: a scratch folder,
	/// modal dialogs closed while an action runs, and the calculations loaded with given plug-ins.
	/// </summary>
	public static class CalculationTestSupport
	{
		/// <summary> A new empty folder under the temporary path. </summary>
		public static string TempDir()
		{
			string strDir = Path.Combine(Path.GetTempPath(), "QUATETRA.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir;
		}

		/// <summary>
		/// Runs the action while closing every modal dialog it opens (the plug-ins missing beside the
		/// test host are each reported in a message box), and returns how many were closed.
		/// </summary>
		public static int DismissingDialogs(MethodInvoker action)
		{
			int iClosed = 0;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
					if (form.Modal)
					{
						form.Close();
						iClosed++;
					}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return iClosed;
		}

		/// <summary>
		/// Loads the shipped calculations file, adds the given plug-in assemblies (by file name in the
		/// build folder, or by full path), saves it into strFile and loads it again from there, as the
		/// program does with its system file, with the plug-ins in the list.
		/// </summary>
		public static CCalculations LoadWith(string strFile, params string[] plugIns)
		{
			CCalculations calculations = new CCalculations();
			DismissingDialogs(delegate
			{
				calculations.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QUATETRA.Calculations.xml"));
				foreach (string strPlugIn in plugIns)
					calculations.References.Assemblies.Add(new CCalculationAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPlugIn), true, true));
				calculations.Save(strFile);
				calculations = new CCalculations();
				calculations.Load(strFile);
				// The file keeps no QUATETRA plug-in: LoadDefaults adds them from the program's
				// folder, the SDK's under the test host. Those are added from the build folder again.
				foreach (string strPlugIn in plugIns)
				{
					string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPlugIn);
					if (calculations.References.Assemblies.Find(strPath) == null)
						calculations.References.Assemblies.Add(new CCalculationAssembly(strPath, true, true));
				}
				calculations.Refresh();
			});
			return calculations;
		}

		/// <summary> A message displayer that collects the messages. </summary>
		public static CCalculation.MessageDisplayer2 Display(ArrayList messages)
		{
			return delegate(string strMessage, int iIndentLevel) { messages.Add(strMessage); };
		}
	}
}
