using System;
using System.Reflection;
using System.Windows.Forms;
using QUATETRA.Application;

namespace PostProcessingPro.Tests
{
	/// <summary>
	/// Runs PostProcessingPro's form on this process's command line. The form reads its switches in
	/// ProcessCommandLine, on its first Activated event, which Mono raises only through a window
	/// manager: here the Activated handler is called once the form is shown, as a window manager
	/// activates a new window.
	/// </summary>
	public static class CommandLineRun
	{
		[STAThread]
		public static void Main()
		{
			CPostProcessingProForm form = new CPostProcessingProForm();
			form.Shown += delegate
			{
				typeof(CSDIApplicationForm).GetMethod("CSDIApplicationForm_Activated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
			};
			Application.Run(form);
		}
	}
}
