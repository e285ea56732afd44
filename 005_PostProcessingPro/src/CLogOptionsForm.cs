/*
 * An options dialog for the data directory action and three checkbox flags, plus a button that
 * either registers this executable as the default post processing application or relaunches it
 * elevated. The constructor loads the values passed in into the controls, and the properties read
 * them back from those controls afterwards. On load, the button's role depends on whether the
 * current user is in the Administrators role.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;
using QUATETRA.Application;
using QUATETRA.Process;
using System.Security.Principal;


namespace PostProcessingPro
{
	public partial class CLogOptionsForm : Form
	{
		#region Constants

		const uint BCM_SETSHIELD = 0x0000160C;
		#endregion //Constants

		public CLogOptionsForm(string strName, CVersion version, DataDirectoryActions action, bool processAsStartUpData, bool bShowRemoteDrives, bool bLogOnlineWithRealtime)
		{
			InitializeComponent();

			DialogResult = DialogResult.Cancel;

			// Lists every enum member by name, so the selection below can match the action by its
			// string.
			foreach(DataDirectoryActions val in Enum.GetValues(typeof(DataDirectoryActions)))
			{
				cmbDataDirectoryAction.Items.Add(val.ToString());
			}
			// Matches because the items are the same ToString names that were just added.
			cmbDataDirectoryAction.SelectedItem = action.ToString();

			m_strName = strName;
			m_version = version;
			lblSetAsDefault.Text = lblSetAsDefault.Text.Replace("[ApplicationName]", string.Format("{0} {1}", m_strName, m_version.ToString()));

			ProcessAsStartUpData = processAsStartUpData;
			ShowRemoteDrives = bShowRemoteDrives;
			LogOnlineWithRealtime = bLogOnlineWithRealtime;
		}

		public bool ProcessAsStartUpData
		{
			get	{return chkProcessAsStartUpData.Checked;}
			set	{chkProcessAsStartUpData.Checked = value;}
		}
		public bool ShowRemoteDrives
		{
			get	{return checkShowRemoteDrives.Checked;}
			set	{checkShowRemoteDrives.Checked = value;}
		}
		public bool LogOnlineWithRealtime
		{
			get { return checkBoxLogOnlineWithRealtime.Checked; }
			set { checkBoxLogOnlineWithRealtime.Checked = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		public DataDirectoryActions SelectedAction
		{
			// Parses the combo text back to the enum; Enum.Parse throws if the text is not a
			// member name, so an item must be selected.
			get	{return (DataDirectoryActions)Enum.Parse(typeof(DataDirectoryActions), cmbDataDirectoryAction.Text);}

		}

		private void btnMakeDefault_Click(object sender, System.EventArgs e)
		{
			// Administrators write the default into HKEY_LOCAL_MACHINE directly; other users get
			// an elevated relaunch instead.
			if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
			{

				// Dotted version text; e.g. Major 5, Minor 1 and Revision 3 give "5.1.3".
				string productName = string.Format("{0}.{1}.{2}", m_version.Major, m_version.Minor, m_version.Revision);
				RegistryKey pppKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\WelreNor\\Post Processing Pro");
				pppKey.SetValue("Default Name", m_strName);
				pppKey.SetValue("Default Version", productName);
				pppKey.Close();


				//write to registry
				RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZENROTEC\ADAPTCAS\SETTINGS");
				// Stores the full path of the running executable in a second machine-wide key.
				key.SetValue("PPPLocation", System.Windows.Forms.Application.ExecutablePath);
				key.Close();


				MessageBox.Show(string.Format("{0} {1}", m_strName, m_version.ToString()) + " has been set as your default post processing application.", 
					"Default Set", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				//launch the application as administrator
				System.Diagnostics.ProcessStartInfo info = new ProcessStartInfo();
				info.UseShellExecute = true;
				info.WorkingDirectory = Environment.CurrentDirectory;
				info.FileName = System.Windows.Forms.Application.ExecutablePath;
				// With shell execute, the runas verb asks Windows to start the process elevated,
				// which shows a UAC prompt.
				info.Verb = "runas";
				try
				{
					// If the user declines the prompt, Process.Start throws and the empty catch
					// leaves this instance running as before.
					System.Diagnostics.Process.Start(info);
				}
				catch
				{
				}
			}
		}

		private void CLogOptionsForm_Load(object sender, System.EventArgs e)
		{
			if (new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
			{
				lblRunAdmin.Visible = false;
				lblSetAsDefault.Visible = true;
				btnMakeDefault.Text = "&Set as Default";
			}
			else
			{
				// The shield icon sent by BCM_SETSHIELD is only drawn when the button uses the
				// system flat style, so the style is set first.
				btnMakeDefault.FlatStyle = FlatStyle.System;
				SendMessage(btnMakeDefault.Handle, BCM_SETSHIELD, 0, (IntPtr)1);
			}
		}

		private QUATETRA.Application.CVersion m_version;
		private string m_strName;

		[DllImport("user32", CharSet=CharSet.Auto, SetLastError=true)]
		static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam);
	}
}
