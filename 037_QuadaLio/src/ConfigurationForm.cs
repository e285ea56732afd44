/*
 * Edits the shared ConfigurationSettings through three tabs. The first tab holds the GPIB
 * instrument addresses, the voltage source model and the pass/fail tolerances, the second holds
 * the log file path, and the third holds the Ethernet connection values. Each tab's Initialize
 * method copies the settings into its controls and then disables that tab's Apply button, and the
 * change handlers re-enable that button, so it serves as the tab's dirty flag. Apply copies
 * control values back into the settings and calls SaveCurrentSettings. Only the first tab is
 * filled on Load; the others are refilled each time they are selected, so reselecting a tab
 * discards its unapplied edits.
 */
using System;
using System.IO;
using System.Windows.Forms;


using ProductionTestControlsLib;

using NationalInstruments.NI4882;

using QuadaLio;


namespace QuadaLio
{
	/// <summary>
	/// Summary description for ConfigurationForm.
	/// </summary>
	public class ConfigurationForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Parent form that receives progress messages, owns the progress log file, and holds the
		/// two tolerance track bars that the password box enables.
		/// </summary>
		private ProductionTestForm	MyParent;
		/// <summary>
		/// Settings object read by every Initialize method and written by every Apply handler; the
		/// same instance is handed to GPIBToolForm.
		/// </summary>
		private ConfigurationSettings		TheConfigSettings;
		/// <summary>
		/// Used only by the Ethernet tool buttons, for the ARP cache flush and the ping.
		/// </summary>
		private ProductionTest		TheProductionTest;

		private System.ComponentModel.IContainer components;

		#region Certification Tool Controls
		private System.Windows.Forms.Label label1;
		private ProductionTestControlsLib.NumericTextBox BoardId;
		private ProductionTestControlsLib.NumericTextBox VoltageSourceAddress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private ProductionTestControlsLib.NumericTextBox DacMuxAddress;
		#endregion

		private System.Windows.Forms.Button GPIBToolButton;
		private System.Windows.Forms.Button SaveGPIBConfigurationButton;
		private System.Windows.Forms.TabPage GPIBConfigurationTabPage;
		private System.Windows.Forms.TabControl ConfigurationTabControl;
		private System.Windows.Forms.ErrorProvider MainErrorProvider;

		private System.Windows.Forms.TabPage LogFileConfigurationTabPage;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox LogFileName;
		private System.Windows.Forms.Button SelectLogFileButton;
		private System.Windows.Forms.CheckBox AppendLogFileCheckBox;
		private System.Windows.Forms.Button SaveLogFileConfigurationButton;
		private System.Windows.Forms.Button ExitButton;
		private System.Windows.Forms.Button ExitTwoButton;
		private System.Windows.Forms.GroupBox VoltageSourceGroupBox;
		private System.Windows.Forms.RadioButton Fluke5440BAFVoltageSourceButton;
		private System.Windows.Forms.RadioButton HP3245AVoltageSourceButton;
		private System.Windows.Forms.RadioButton ADR6161VoltageSourceButton;
		private System.Windows.Forms.GroupBox DACMUXGroupBox;
		private System.Windows.Forms.GroupBox GPIBDriverGroupBox;

		private System.Windows.Forms.GroupBox ToleranceGroupBox;
		private System.Windows.Forms.Label VerfificationToleranceLabel;
		private System.Windows.Forms.DomainUpDown VoltageToleranceUpDown;
		private System.Windows.Forms.TabPage EthernetConfigurationTabPage;

		private System.Windows.Forms.GroupBox ConfigurationGroupBox;
		private IPAddressControlLib.IPAddressControl EthernetAddress;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label23;
		private ProductionTestControlsLib.NumericTextBox EthernetPortNumber;
		private ProductionTestControlsLib.NumericTextBox SocketSendTimeOutMs;
		private ProductionTestControlsLib.NumericTextBox SocketRecieveTimeOutMs;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.GroupBox ToolsGroupBox;
		private System.Windows.Forms.Button PingPhoenixButton;
		private System.Windows.Forms.Button FlushArpCacheButton;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button EthernetConfigurationSaveButton;
		#region Member Variables
		#endregion
		#region Methods

		/// <summary>
		/// The fields are stored before InitializeComponent runs; no control reads the settings
		/// until Load.
		/// </summary>
		public	ConfigurationForm(	ProductionTestForm		Parent,
										ref ProductionTest		ProdTest,
										ref ConfigurationSettings	ConfigSettings)
		{
			MyParent				= Parent;
			TheConfigSettings		= ConfigSettings;
			TheProductionTest		= ProdTest;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Only the GPIB tab is filled here, since TabControl.Selected is not raised for the tab
		/// shown first.
		/// </summary>
		private void	ConfigurationForm_Load(	object		sender,
												System.EventArgs e)
		{
			// center this form within the main form
			CenterToParent();
			// Initialize this forms elements
			InitializeGPIBConfigurationTabPage();
		}
		/// <summary>
		/// Entering a tab reloads it from the stored settings, replacing whatever was shown there
		/// before.
		/// </summary>
		private void	ConfigurationTabControl_Selected(	object					sender,
															TabControlEventArgs		e)
		{
			// update this dialogs appropriate controls
			if( e.TabPage == GPIBConfigurationTabPage )
				InitializeGPIBConfigurationTabPage();
			if( e.TabPage == LogFileConfigurationTabPage )
				InitializeLogFileConfigurationTabPage();
			if( e.TabPage == EthernetConfigurationTabPage )
				InitializeEthernetConfigurationTabPage();
		}
		/// <summary>
		/// Shared by the Exit buttons on all three tabs. Only the GPIB Apply button is tested, so
		/// the prompt and the save it triggers cover only the GPIB and tolerance values.
		/// </summary>
		private void	ExitButton_Click(	object		sender,
											EventArgs	e)
		{
			if( SaveGPIBConfigurationButton.Enabled )
			{
				if( MessageBox.Show("Do you want to save recent changes?",
									"Save Changes",
									MessageBoxButtons.YesNo) == DialogResult.Yes )
					this.SaveGPIBConfigurationButton_Click(sender, e);
			}

			Close();
		}

		private	void	InitializeGPIBConfigurationTabPage()
		{
			// set files control values
			this.BoardId.Text				= TheConfigSettings.BoardId.ToString();
			this.VoltageSourceAddress.Text	= TheConfigSettings.VoltageSourceAddress.ToString();
			this.DacMuxAddress.Text			= TheConfigSettings.DacMuxAddress.ToString();
			// Any model value other than the first two selects the third radio button.
			if( TheConfigSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF )
				Fluke5440BAFVoltageSourceButton.Checked = true;
			else if( TheConfigSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.HP3245A )
				HP3245AVoltageSourceButton.Checked	= true;
			else
				ADR6161VoltageSourceButton.Checked			= true;
			


			// This loads the up/downs for the checked product. Setting their SelectedIndex raises
			// SelectedItemChanged, which enables Apply, and setting the text boxes above raises
			// TextChanged, which does the same. For that reason the disable on the next line must
			// come after both.
			ToleranceSelection_CheckedChanged(null,null);
			// reset config dirty flag
			this.SaveGPIBConfigurationButton.Enabled = false;
		}
		private	void	SaveGPIBConfigurationButton_Click(	object		sender,
															EventArgs	e)
		{
			// get current values
			TheConfigSettings.BoardId					= Convert.ToInt32(this.BoardId.Text);
			// Convert.ToSByte throws FormatException on non-numeric text and OverflowException
			// above 127. The Validating handlers hold the addresses within 0 to 30 only when focus
			// leaves those boxes.
			TheConfigSettings.VoltageSourceAddress		= Convert.ToSByte(this.VoltageSourceAddress.Text);
			TheConfigSettings.DacMuxAddress				= Convert.ToSByte(this.DacMuxAddress.Text);

			if( Fluke5440BAFVoltageSourceButton.Checked )
				TheConfigSettings.VoltageSourceMakeAndModel	= eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF;
			else if( HP3245AVoltageSourceButton.Checked )
				TheConfigSettings.VoltageSourceMakeAndModel	= eVOLTAGE_SOURCE_MODEL.HP3245A;
			else
				TheConfigSettings.VoltageSourceMakeAndModel	= eVOLTAGE_SOURCE_MODEL.ADR6161;

			if (rdoAM.Checked == true)
            {
				// Tolerances are stored as Items.Count minus the selected index, so the first item
				// maps to the largest number. For example, the 13 voltage items give "±5.0%" at
				// index 0 the value 13 and "±0.05%" at index 12 the value 1. The 7 source items
				// give "±20.0%" the value 7 and "±5.0%" the value 1. Only the pair for the checked
				// product radio button is written.
				TheConfigSettings.CalibrationOutputVoltagePassFailTolerance = (ushort)(this.VoltageToleranceUpDown.Items.Count - this.VoltageToleranceUpDown.SelectedIndex);
				TheConfigSettings.CalibrationSourceVoltagePassFailTolerance = (ushort)(this.SourceVoltageToleranceUpDown.Items.Count - this.SourceVoltageToleranceUpDown.SelectedIndex);
			}
			else if (rdoC3_MP.Checked == true)
            {
				TheConfigSettings.CalibrationOutputVoltagePassFailToleranceC3_MP = (ushort)(this.VoltageToleranceUpDown.Items.Count - this.VoltageToleranceUpDown.SelectedIndex);
				TheConfigSettings.CalibrationSourceVoltagePassFailToleranceC3_MP = (ushort)(this.SourceVoltageToleranceUpDown.Items.Count - this.SourceVoltageToleranceUpDown.SelectedIndex);
			}
			else
            {
				TheConfigSettings.CalibrationOutputVoltagePassFailToleranceC3_VI = (ushort)(this.VoltageToleranceUpDown.Items.Count - this.VoltageToleranceUpDown.SelectedIndex);
				TheConfigSettings.CalibrationSourceVoltagePassFailToleranceC3_VI = (ushort)(this.SourceVoltageToleranceUpDown.Items.Count - this.SourceVoltageToleranceUpDown.SelectedIndex);
			}

			// Settings are persisted before the dirty flag is cleared and the change is logged, so
			// if saving throws, Apply stays enabled.
			TheConfigSettings.SaveCurrentSettings();

			// reset config dirty flag
			this.SaveGPIBConfigurationButton.Enabled = false;

			// log configuration change
			MyParent.AddProgressString(	string.Format("Successfully saved new GPIB configuration values "+
														" on {0} at {1}",
														DateTime.Now.ToLongDateString(),
														DateTime.Now.ToLongTimeString()),
										e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
		}
		/// <summary>
		/// Shared TextChanged handler for the three GPIB numeric boxes.
		/// </summary>
		private	void	GPIBConfiguration_TextChanged(	object		sender,
														EventArgs	e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}


		/// <summary>
		/// A radio button raises CheckedChanged both when it is checked and when it is unchecked,
		/// so switching models runs two of these handlers with the same effect.
		/// </summary>
		private void HP3245AVoltageSourceButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}

		private void Fluke5440BAFVoltageSourceButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}

		private void ADR6161VoltageSourceButton_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}

		private void	VoltageToleranceUpDown_SelectedItemChanged(	object		sender,
																			EventArgs	e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}
		private void SourceVoltageToleranceUpDown_SelectedItemChanged(object sender, System.EventArgs e)
		{
			this.SaveGPIBConfigurationButton.Enabled = true;
		}


		private	void	GPIBToolButton_Click(	object		sender,
												EventArgs	e)
		{
			// The tool form is shown modeless, with this form as its owner, and receives the same
			// settings object.
			GPIBToolForm		StatusForm = new GPIBToolForm(MyParent, TheConfigSettings);
			StatusForm.Show(this);
		}
		/// <summary>
		/// Setting e.Cancel keeps focus in the box until the address is between 0 and 30 and
		/// differs from the DAC/MUX address. Passing an empty string clears the error icon.
		/// </summary>
		private	void	VoltageSourceAddress_Validating(	object					sender,
															System.ComponentModel.CancelEventArgs	e)
		{
			// validate the value as a GPIB address
			if( VoltageSourceAddress.Value < 0 ||
				VoltageSourceAddress.Value > (uint)30 )
			{
				this.MainErrorProvider.SetIconAlignment((Control)sender,ErrorIconAlignment.MiddleRight );
				this.MainErrorProvider.SetError((Control)sender,"This is the GPIB address (0-30) of the universal voltage source.");
				e.Cancel = true;
			}
			else if( VoltageSourceAddress.Value == DacMuxAddress.Value )
			{
				this.MainErrorProvider.SetIconAlignment((Control)sender,ErrorIconAlignment.MiddleRight );
				this.MainErrorProvider.SetError((Control)sender,"GBIB addresses must be unique, change either the voltage source or DAC/MUX address.");
				e.Cancel = true;
			}
			else
			{
				// clear the text box error
				this.MainErrorProvider.SetError((Control)sender,"");
			}
		}
		private	void	DacMuxAddress_Validating(	object					sender,
													System.ComponentModel.CancelEventArgs	e)
		{
			// validate the value as a GPIB address
			if( DacMuxAddress.Value < 0 ||
				DacMuxAddress.Value > (uint)30 )
			{
				this.MainErrorProvider.SetIconAlignment((Control)sender,ErrorIconAlignment.MiddleRight );
				this.MainErrorProvider.SetError((Control)sender,"This is the GPIB address (0-30) of the DAC/MUX.");
				e.Cancel = true;
			}
			else if( VoltageSourceAddress.Value == DacMuxAddress.Value )
			{
				this.MainErrorProvider.SetIconAlignment((Control)sender,ErrorIconAlignment.MiddleRight );
				this.MainErrorProvider.SetError((Control)sender,"GBIB addresses must be unique, change either the voltage source or DAC/MUX address.");
				e.Cancel = true;
			}
			else
			{
				// clear the text box error
				this.MainErrorProvider.SetError((Control)sender,"");
			}
		}
		/// <summary>
		/// Shared CheckedChanged handler for the three product radio buttons, also called directly
		/// with null arguments. It reverses the stored mapping as index = Items.Count minus the
		/// stored value, so a stored 13 selects "±5.0%" at index 0 and a stored 1 selects the last
		/// item. A stored value must lie between 1 and Items.Count for the index to fall within the
		/// list. Switching products replaces the shown tolerances with the new product's stored
		/// pair.
		/// </summary>
		private	void	ToleranceSelection_CheckedChanged(	object					sender,
															System.EventArgs e)
		{
			// Calibration
			if (rdoAM.Checked == true)
			{
				VoltageToleranceUpDown.SelectedIndex = (ushort)(VoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationOutputVoltagePassFailTolerance);
				SourceVoltageToleranceUpDown.SelectedIndex = (ushort)(SourceVoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationSourceVoltagePassFailTolerance);
			}
			else if (rdoC3_MP.Checked == true)
			{
				VoltageToleranceUpDown.SelectedIndex = (ushort)(VoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationOutputVoltagePassFailToleranceC3_MP);
				SourceVoltageToleranceUpDown.SelectedIndex = (ushort)(SourceVoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationSourceVoltagePassFailToleranceC3_MP);
			}
			else
			{
				VoltageToleranceUpDown.SelectedIndex = (ushort)(VoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationOutputVoltagePassFailToleranceC3_VI);
				SourceVoltageToleranceUpDown.SelectedIndex = (ushort)(SourceVoltageToleranceUpDown.Items.Count - TheConfigSettings.CalibrationSourceVoltagePassFailToleranceC3_VI);
			}
		}

		#region Log file configuration	

		private	void	InitializeLogFileConfigurationTabPage()
		{
			// Directory and file name are joined with a backslash for display. Setting Text raises
			// TextChanged, so Apply is disabled after it.
			this.LogFileName.Text				= string.Format("{0}\\{1}",
																TheConfigSettings.LogFileDirectory,
																TheConfigSettings.LogFileName);
			this.AppendLogFileCheckBox.Checked	= TheConfigSettings.AppendLogFile;
			this.SaveLogFileConfigurationButton.Enabled = false;
		}
		private void SelectLogFileButton_Click(object sender, System.EventArgs e)
		{
			// select a log file
			OpenFileDialog	logFileDialog = new OpenFileDialog();
			logFileDialog.FileName = TheConfigSettings.LogFileName;
			logFileDialog.DefaultExt = "log";
			logFileDialog.Filter = "LOG files (*.log)|*.log";
			logFileDialog.InitialDirectory = TheConfigSettings.LogFileDirectory;
			// With CheckFileExists off, a new file name can be chosen. The chosen full path
			// replaces the text box content, and that marks the tab dirty.
			logFileDialog.CheckFileExists = false;

			if( logFileDialog.ShowDialog() == DialogResult.OK )
			{
				this.LogFileName.Text = logFileDialog.FileName;
				this.SaveLogFileConfigurationButton.Enabled = true;
			}
		}
		private void AppendLogFileCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SaveLogFileConfigurationButton.Enabled = true;
		}
		private void SaveLogFileConfigurationButton_Click(object sender, System.EventArgs e)
		{
			// save new file setting
			TheConfigSettings.AppendLogFile = AppendLogFileCheckBox.Checked;
			// The text is split at the last backslash or directory separator into directory and file
			// name. If it has neither, both stored parts keep their previous values, while
			// AppendLogFile is still saved.
			int		lastIndex = this.LogFileName.Text.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
			// For example, "C:\Logs\run.log" gives a lastIndex of 7, the directory "C:\Logs" and
			// the name "run.log".
			if( lastIndex > -1 )
			{
				TheConfigSettings.LogFileDirectory = this.LogFileName.Text.Substring(0,lastIndex);
				TheConfigSettings.LogFileName = this.LogFileName.Text.Substring(lastIndex+1);
			}

			// save the new configuration
			TheConfigSettings.SaveCurrentSettings();

			// update progress display
			MyParent.CloseProgressLogFile();
			// The parent's progress log is closed and reopened at the joined path with the new
			// append setting before the success message is added.
			MyParent.OpenProgressLogFile(string.Format("{0}\\{1}",
													TheConfigSettings.LogFileDirectory,
													TheConfigSettings.LogFileName),
										TheConfigSettings.AppendLogFile);

			// reset config dirty flag
			this.SaveLogFileConfigurationButton.Enabled = false;

			// log configuration change
			MyParent.AddProgressString(	string.Format("Successfully saved new Log file configuration values "+
													" on {0} at {1}",
													DateTime.Now.ToLongDateString(),
													DateTime.Now.ToLongTimeString()),
										e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
		}
		private	void	LogFileName_TextChanged(	object		sender,
													EventArgs	e)
		{
			this.SaveLogFileConfigurationButton.Enabled = true;
		}
		#endregion

		#region Ethernet configuration	
		private	void	InitializeEthernetConfigurationTabPage()
		{
			this.EthernetAddress.Text			= TheConfigSettings.EthernetIPAddress;
			this.EthernetPortNumber.Text		= TheConfigSettings.EthernetPort.ToString();
			this.SocketRecieveTimeOutMs.Text	= TheConfigSettings.SocketRecieveTimeOutMs.ToString();
			this.SocketSendTimeOutMs.Text		= TheConfigSettings.SocketSendTimeOutMs.ToString();
			
			// reset config dirty flag
			this.EthernetConfigurationSaveButton.Enabled = false;
		}
		private	void	EthernetConfiguration_TextChanged(	object		sender,
															EventArgs	e)
		{
			this.EthernetConfigurationSaveButton.Enabled = true;
		}

		private	void	EthernetConfigurationSaveButton_Click(	object		sender,
																EventArgs	e)
		{
			// get current values
			TheConfigSettings.EthernetIPAddress			= this.EthernetAddress.Text;
			// The NumericTextBox values are cast to int. Unlike the GPIB tab, nothing here checks
			// ranges, and no progress message is logged.
			TheConfigSettings.EthernetPort				= (int)this.EthernetPortNumber.Value;
			TheConfigSettings.SocketRecieveTimeOutMs	= (int)this.SocketRecieveTimeOutMs.Value;
			TheConfigSettings.SocketSendTimeOutMs		= (int)this.SocketSendTimeOutMs.Value;

			// save the new configuration
			TheConfigSettings.SaveCurrentSettings();

			// reset config dirty flag
			this.EthernetConfigurationSaveButton.Enabled = false;
		}
		#endregion

		private void FlushArpCacheButton_Click(object sender, System.EventArgs e)
		{
			// The wait cursor shows while the call blocks the UI thread. Only a failure is
			// reported, at INFORMATIONAL level.
			this.Cursor = Cursors.WaitCursor;

			if( TheProductionTest.FlushARPCache(true) == false )
				MyParent.AddProgressString(	string.Format("Error submitting FlushARPCache on {0} at {1}",
														DateTime.Now.ToLongDateString(),
														DateTime.Now.ToLongTimeString()),
										e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

			this.Cursor = Cursors.Default;
		}

		private void PingPhoenixButton_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			// The ping uses the address currently in the box, even if it has not been applied.
			if( TheProductionTest.PingPhoenixDevice(this.EthernetAddress.Text) == false )
				MyParent.AddProgressString(	string.Format("Error submitting PingPhoenixDevice on {0} at {1}",
														DateTime.Now.ToLongDateString(),
														DateTime.Now.ToLongTimeString()),
										e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Source tolerance list, disabled and read-only until the password matches; its order
		/// matches the stored mapping in ToleranceSelection_CheckedChanged.
		/// </summary>
		private DomainUpDown SourceVoltageToleranceUpDown;
		private Label label7;
		private TextBox txtPassword;
		private Label label8;
		private RadioButton rdoC3_VI;
		private RadioButton rdoC3_MP;
		/// <summary>
		/// The product selectors choose which stored pair of tolerances the two up/downs show and
		/// Apply writes; rdoAM is checked by default.
		/// </summary>
		private RadioButton rdoAM;

		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			// The text is compared on every keystroke. Once it matches, both up/downs here and the
			// parent's two tolerance track bars are enabled, and nothing in this form disables
			// them again. Tolerance changes are still stored only when Apply is pressed.
			if (txtPassword.Text == "<ENGINEERING_PASSWORD>")
            {
				SourceVoltageToleranceUpDown.Enabled = true;
				VoltageToleranceUpDown.Enabled = true;
				MyParent.VoltageToleranceTrackBar.Enabled = true;
				MyParent.SourceVoltageToleranceTrackBar.Enabled = true;
			}
		}
		#endregion

		/// <summary>
		/// Disposes the designer container, which holds MainErrorProvider, before the base form's
		/// own cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
			this.label1 = new System.Windows.Forms.Label();
			this.BoardId = new ProductionTestControlsLib.NumericTextBox();
			this.VoltageSourceAddress = new ProductionTestControlsLib.NumericTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.DacMuxAddress = new ProductionTestControlsLib.NumericTextBox();
			this.GPIBToolButton = new System.Windows.Forms.Button();
			this.SaveGPIBConfigurationButton = new System.Windows.Forms.Button();
			this.GPIBConfigurationTabPage = new System.Windows.Forms.TabPage();
			this.ToleranceGroupBox = new System.Windows.Forms.GroupBox();
			this.rdoC3_VI = new System.Windows.Forms.RadioButton();
			this.rdoC3_MP = new System.Windows.Forms.RadioButton();
			this.rdoAM = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.SourceVoltageToleranceUpDown = new System.Windows.Forms.DomainUpDown();
			this.VoltageToleranceUpDown = new System.Windows.Forms.DomainUpDown();
			this.VerfificationToleranceLabel = new System.Windows.Forms.Label();
			this.GPIBDriverGroupBox = new System.Windows.Forms.GroupBox();
			this.DACMUXGroupBox = new System.Windows.Forms.GroupBox();
			this.VoltageSourceGroupBox = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.Fluke5440BAFVoltageSourceButton = new System.Windows.Forms.RadioButton();
			this.HP3245AVoltageSourceButton = new System.Windows.Forms.RadioButton();
			this.ADR6161VoltageSourceButton = new System.Windows.Forms.RadioButton();
			this.ExitButton = new System.Windows.Forms.Button();
			this.ConfigurationTabControl = new System.Windows.Forms.TabControl();
			this.LogFileConfigurationTabPage = new System.Windows.Forms.TabPage();
			this.ExitTwoButton = new System.Windows.Forms.Button();
			this.SaveLogFileConfigurationButton = new System.Windows.Forms.Button();
			this.AppendLogFileCheckBox = new System.Windows.Forms.CheckBox();
			this.SelectLogFileButton = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.LogFileName = new System.Windows.Forms.TextBox();
			this.EthernetConfigurationTabPage = new System.Windows.Forms.TabPage();
			this.button1 = new System.Windows.Forms.Button();
			this.ToolsGroupBox = new System.Windows.Forms.GroupBox();
			this.PingPhoenixButton = new System.Windows.Forms.Button();
			this.FlushArpCacheButton = new System.Windows.Forms.Button();
			this.ConfigurationGroupBox = new System.Windows.Forms.GroupBox();
			this.EthernetAddress = new IPAddressControlLib.IPAddressControl();
			this.label26 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.EthernetPortNumber = new ProductionTestControlsLib.NumericTextBox();
			this.SocketSendTimeOutMs = new ProductionTestControlsLib.NumericTextBox();
			this.SocketRecieveTimeOutMs = new ProductionTestControlsLib.NumericTextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.EthernetConfigurationSaveButton = new System.Windows.Forms.Button();
			this.MainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.GPIBConfigurationTabPage.SuspendLayout();
			this.ToleranceGroupBox.SuspendLayout();
			this.GPIBDriverGroupBox.SuspendLayout();
			this.DACMUXGroupBox.SuspendLayout();
			this.VoltageSourceGroupBox.SuspendLayout();
			this.ConfigurationTabControl.SuspendLayout();
			this.LogFileConfigurationTabPage.SuspendLayout();
			this.EthernetConfigurationTabPage.SuspendLayout();
			this.ToolsGroupBox.SuspendLayout();
			this.ConfigurationGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(26, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(116, 12);
			this.label1.TabIndex = 11;
			this.label1.Text = "Board GPIB ID (dec)";
			// 
			// BoardId
			// 
			this.BoardId.Location = new System.Drawing.Point(29, 40);
			this.BoardId.Name = "BoardId";
			this.BoardId.Size = new System.Drawing.Size(67, 19);
			this.BoardId.TabIndex = 13;
			this.BoardId.Text = "0";
			this.BoardId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.BoardId.Value = ((uint)(0u));
			this.BoardId.Value64 = ((ulong)(0ul));
			this.BoardId.TextChanged += new System.EventHandler(this.GPIBConfiguration_TextChanged);
			// 
			// VoltageSourceAddress
			// 
			this.VoltageSourceAddress.Location = new System.Drawing.Point(24, 93);
			this.VoltageSourceAddress.Name = "VoltageSourceAddress";
			this.VoltageSourceAddress.Size = new System.Drawing.Size(67, 19);
			this.VoltageSourceAddress.TabIndex = 14;
			this.VoltageSourceAddress.Text = "9";
			this.VoltageSourceAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.VoltageSourceAddress.Value = ((uint)(9u));
			this.VoltageSourceAddress.Value64 = ((ulong)(9ul));
			this.VoltageSourceAddress.ValueDouble = 9;
			this.VoltageSourceAddress.TextChanged += new System.EventHandler(this.GPIBConfiguration_TextChanged);
			this.VoltageSourceAddress.Validating += new System.ComponentModel.CancelEventHandler(this.VoltageSourceAddress_Validating);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(21, 78);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(130, 15);
			this.label2.TabIndex = 12;
			this.label2.Text = "GPIB Address (dec)";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(26, 15);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(126, 18);
			this.label5.TabIndex = 2;
			this.label5.Text = "GPIB Address (dec)";
			// 
			// DacMuxAddress
			// 
			this.DacMuxAddress.Location = new System.Drawing.Point(29, 35);
			this.DacMuxAddress.Name = "DacMuxAddress";
			this.DacMuxAddress.Size = new System.Drawing.Size(67, 19);
			this.DacMuxAddress.TabIndex = 4;
			this.DacMuxAddress.Text = "12";
			this.DacMuxAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.DacMuxAddress.Value = ((uint)(12u));
			this.DacMuxAddress.Value64 = ((ulong)(12ul));
			this.DacMuxAddress.ValueDouble = 12;
			this.DacMuxAddress.TextChanged += new System.EventHandler(this.GPIBConfiguration_TextChanged);
			this.DacMuxAddress.Validating += new System.ComponentModel.CancelEventHandler(this.DacMuxAddress_Validating);
			// 
			// GPIBToolButton
			// 
			this.GPIBToolButton.Location = new System.Drawing.Point(228, 182);
			this.GPIBToolButton.Name = "GPIBToolButton";
			this.GPIBToolButton.Size = new System.Drawing.Size(75, 21);
			this.GPIBToolButton.TabIndex = 23;
			this.GPIBToolButton.Text = "Tool...";
			this.GPIBToolButton.Click += new System.EventHandler(this.GPIBToolButton_Click);
			// 
			// SaveGPIBConfigurationButton
			// 
			this.SaveGPIBConfigurationButton.Location = new System.Drawing.Point(134, 182);
			this.SaveGPIBConfigurationButton.Name = "SaveGPIBConfigurationButton";
			this.SaveGPIBConfigurationButton.Size = new System.Drawing.Size(75, 21);
			this.SaveGPIBConfigurationButton.TabIndex = 22;
			this.SaveGPIBConfigurationButton.Text = "Apply";
			this.SaveGPIBConfigurationButton.Click += new System.EventHandler(this.SaveGPIBConfigurationButton_Click);
			// 
			// GPIBConfigurationTabPage
			// 
			this.GPIBConfigurationTabPage.Controls.Add(this.ToleranceGroupBox);
			this.GPIBConfigurationTabPage.Controls.Add(this.GPIBDriverGroupBox);
			this.GPIBConfigurationTabPage.Controls.Add(this.DACMUXGroupBox);
			this.GPIBConfigurationTabPage.Controls.Add(this.VoltageSourceGroupBox);
			this.GPIBConfigurationTabPage.Controls.Add(this.ExitButton);
			this.GPIBConfigurationTabPage.Controls.Add(this.GPIBToolButton);
			this.GPIBConfigurationTabPage.Controls.Add(this.SaveGPIBConfigurationButton);
			this.GPIBConfigurationTabPage.Location = new System.Drawing.Point(4, 22);
			this.GPIBConfigurationTabPage.Name = "GPIBConfigurationTabPage";
			this.GPIBConfigurationTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.GPIBConfigurationTabPage.Size = new System.Drawing.Size(609, 217);
			this.GPIBConfigurationTabPage.TabIndex = 0;
			this.GPIBConfigurationTabPage.Text = "Calibration";
			this.GPIBConfigurationTabPage.UseVisualStyleBackColor = true;
			// 
			// ToleranceGroupBox
			// 
			this.ToleranceGroupBox.Controls.Add(this.rdoC3_VI);
			this.ToleranceGroupBox.Controls.Add(this.rdoC3_MP);
			this.ToleranceGroupBox.Controls.Add(this.rdoAM);
			this.ToleranceGroupBox.Controls.Add(this.label8);
			this.ToleranceGroupBox.Controls.Add(this.txtPassword);
			this.ToleranceGroupBox.Controls.Add(this.label7);
			this.ToleranceGroupBox.Controls.Add(this.SourceVoltageToleranceUpDown);
			this.ToleranceGroupBox.Controls.Add(this.VoltageToleranceUpDown);
			this.ToleranceGroupBox.Controls.Add(this.VerfificationToleranceLabel);
			this.ToleranceGroupBox.Location = new System.Drawing.Point(369, 6);
			this.ToleranceGroupBox.Name = "ToleranceGroupBox";
			this.ToleranceGroupBox.Size = new System.Drawing.Size(229, 168);
			this.ToleranceGroupBox.TabIndex = 31;
			this.ToleranceGroupBox.TabStop = false;
			this.ToleranceGroupBox.Text = "Tolerance";
			// 
			// rdoC3_VI
			// 
			this.rdoC3_VI.AutoSize = true;
			this.rdoC3_VI.Location = new System.Drawing.Point(6, 110);
			this.rdoC3_VI.Name = "rdoC3_VI";
			this.rdoC3_VI.Size = new System.Drawing.Size(54, 16);
			this.rdoC3_VI.TabIndex = 9;
			this.rdoC3_VI.Text = "C3-VI";
			this.rdoC3_VI.UseVisualStyleBackColor = true;
			this.rdoC3_VI.CheckedChanged += new System.EventHandler(this.ToleranceSelection_CheckedChanged);
			// 
			// rdoC3_MP
			// 
			this.rdoC3_MP.AutoSize = true;
			this.rdoC3_MP.Location = new System.Drawing.Point(6, 89);
			this.rdoC3_MP.Name = "rdoC3_MP";
			this.rdoC3_MP.Size = new System.Drawing.Size(59, 16);
			this.rdoC3_MP.TabIndex = 8;
			this.rdoC3_MP.Text = "C3-MP";
			this.rdoC3_MP.UseVisualStyleBackColor = true;
			this.rdoC3_MP.CheckedChanged += new System.EventHandler(this.ToleranceSelection_CheckedChanged);
			// 
			// rdoAM
			// 
			this.rdoAM.AutoSize = true;
			this.rdoAM.Checked = true;
			this.rdoAM.Location = new System.Drawing.Point(6, 69);
			this.rdoAM.Name = "rdoAM";
			this.rdoAM.Size = new System.Drawing.Size(40, 16);
			this.rdoAM.TabIndex = 7;
			this.rdoAM.TabStop = true;
			this.rdoAM.Text = "AM";
			this.rdoAM.UseVisualStyleBackColor = true;
			this.rdoAM.CheckedChanged += new System.EventHandler(this.ToleranceSelection_CheckedChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(6, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(54, 12);
			this.label8.TabIndex = 6;
			this.label8.Text = "Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(6, 37);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(73, 19);
			this.txtPassword.TabIndex = 5;
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(92, 83);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(129, 39);
			this.label7.TabIndex = 4;
			this.label7.Text = "Calibration Source Voltage Mimimum Pass Fail Tolerance Range";
			// 
			// SourceVoltageToleranceUpDown
			// 
			this.SourceVoltageToleranceUpDown.Enabled = false;
			this.SourceVoltageToleranceUpDown.Items.Add("±20.0%");
			this.SourceVoltageToleranceUpDown.Items.Add("±17.5%");
			this.SourceVoltageToleranceUpDown.Items.Add("±15.0%");
			this.SourceVoltageToleranceUpDown.Items.Add("±12.5%");
			this.SourceVoltageToleranceUpDown.Items.Add("±10.0%");
			this.SourceVoltageToleranceUpDown.Items.Add("±7.5%");
			this.SourceVoltageToleranceUpDown.Items.Add("±5.0%");
			this.SourceVoltageToleranceUpDown.Location = new System.Drawing.Point(95, 125);
			this.SourceVoltageToleranceUpDown.Name = "SourceVoltageToleranceUpDown";
			this.SourceVoltageToleranceUpDown.ReadOnly = true;
			this.SourceVoltageToleranceUpDown.Size = new System.Drawing.Size(120, 19);
			this.SourceVoltageToleranceUpDown.TabIndex = 3;
			this.SourceVoltageToleranceUpDown.Wrap = true;
			this.SourceVoltageToleranceUpDown.SelectedItemChanged += new System.EventHandler(this.SourceVoltageToleranceUpDown_SelectedItemChanged);
			// 
			// VoltageToleranceUpDown
			// 
			this.VoltageToleranceUpDown.Enabled = false;
			this.VoltageToleranceUpDown.Items.Add("±5.0%");
			this.VoltageToleranceUpDown.Items.Add("±4.5%");
			this.VoltageToleranceUpDown.Items.Add("±4.0%");
			this.VoltageToleranceUpDown.Items.Add("±3.5%");
			this.VoltageToleranceUpDown.Items.Add("±3.0%");
			this.VoltageToleranceUpDown.Items.Add("±2.5%");
			this.VoltageToleranceUpDown.Items.Add("±2.0%");
			this.VoltageToleranceUpDown.Items.Add("±1.5%");
			this.VoltageToleranceUpDown.Items.Add("±1.0%");
			this.VoltageToleranceUpDown.Items.Add("±0.5%");
			this.VoltageToleranceUpDown.Items.Add("±0.25%");
			this.VoltageToleranceUpDown.Items.Add("±0.10%");
			this.VoltageToleranceUpDown.Items.Add("±0.05%");
			this.VoltageToleranceUpDown.Location = new System.Drawing.Point(95, 56);
			this.VoltageToleranceUpDown.Name = "VoltageToleranceUpDown";
			this.VoltageToleranceUpDown.ReadOnly = true;
			this.VoltageToleranceUpDown.Size = new System.Drawing.Size(120, 19);
			this.VoltageToleranceUpDown.TabIndex = 2;
			this.VoltageToleranceUpDown.Wrap = true;
			this.VoltageToleranceUpDown.SelectedItemChanged += new System.EventHandler(this.VoltageToleranceUpDown_SelectedItemChanged);
			// 
			// VerfificationToleranceLabel
			// 
			this.VerfificationToleranceLabel.Location = new System.Drawing.Point(92, 15);
			this.VerfificationToleranceLabel.Name = "VerfificationToleranceLabel";
			this.VerfificationToleranceLabel.Size = new System.Drawing.Size(129, 39);
			this.VerfificationToleranceLabel.TabIndex = 1;
			this.VerfificationToleranceLabel.Text = "Calibration Voltage Mimimum Pass Fail Tolerance Range";
			// 
			// GPIBDriverGroupBox
			// 
			this.GPIBDriverGroupBox.Controls.Add(this.BoardId);
			this.GPIBDriverGroupBox.Controls.Add(this.label1);
			this.GPIBDriverGroupBox.Location = new System.Drawing.Point(18, 6);
			this.GPIBDriverGroupBox.Name = "GPIBDriverGroupBox";
			this.GPIBDriverGroupBox.Size = new System.Drawing.Size(195, 76);
			this.GPIBDriverGroupBox.TabIndex = 30;
			this.GPIBDriverGroupBox.TabStop = false;
			this.GPIBDriverGroupBox.Text = "GPIB Driver";
			// 
			// DACMUXGroupBox
			// 
			this.DACMUXGroupBox.Controls.Add(this.DacMuxAddress);
			this.DACMUXGroupBox.Controls.Add(this.label5);
			this.DACMUXGroupBox.Location = new System.Drawing.Point(18, 107);
			this.DACMUXGroupBox.Name = "DACMUXGroupBox";
			this.DACMUXGroupBox.Size = new System.Drawing.Size(196, 67);
			this.DACMUXGroupBox.TabIndex = 29;
			this.DACMUXGroupBox.TabStop = false;
			this.DACMUXGroupBox.Text = "DAC/MUX ";
			// 
			// VoltageSourceGroupBox
			// 
			this.VoltageSourceGroupBox.Controls.Add(this.label9);
			this.VoltageSourceGroupBox.Controls.Add(this.label4);
			this.VoltageSourceGroupBox.Controls.Add(this.label3);
			this.VoltageSourceGroupBox.Controls.Add(this.Fluke5440BAFVoltageSourceButton);
			this.VoltageSourceGroupBox.Controls.Add(this.HP3245AVoltageSourceButton);
			this.VoltageSourceGroupBox.Controls.Add(this.ADR6161VoltageSourceButton);
			this.VoltageSourceGroupBox.Controls.Add(this.VoltageSourceAddress);
			this.VoltageSourceGroupBox.Controls.Add(this.label2);
			this.VoltageSourceGroupBox.Location = new System.Drawing.Point(220, 6);
			this.VoltageSourceGroupBox.Name = "VoltageSourceGroupBox";
			this.VoltageSourceGroupBox.Size = new System.Drawing.Size(143, 168);
			this.VoltageSourceGroupBox.TabIndex = 28;
			this.VoltageSourceGroupBox.TabStop = false;
			this.VoltageSourceGroupBox.Text = "Voltage Source";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(9, 148);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(128, 17);
			this.label9.TabIndex = 29;
			this.label9.Text = "AD R6161: 5";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(9, 132);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 17);
			this.label4.TabIndex = 28;
			this.label4.Text = "Fluke 5440B/A: 7";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(9, 116);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(131, 16);
			this.label3.TabIndex = 27;
			this.label3.Text = "HP 3245A: 9";
			// 
			// Fluke5440BAFVoltageSourceButton
			// 
			this.Fluke5440BAFVoltageSourceButton.AutoSize = true;
			this.Fluke5440BAFVoltageSourceButton.Location = new System.Drawing.Point(24, 38);
			this.Fluke5440BAFVoltageSourceButton.Name = "Fluke5440BAFVoltageSourceButton";
			this.Fluke5440BAFVoltageSourceButton.Size = new System.Drawing.Size(108, 16);
			this.Fluke5440BAFVoltageSourceButton.TabIndex = 26;
			this.Fluke5440BAFVoltageSourceButton.Text = "Fluke 5440B/AF";
			this.Fluke5440BAFVoltageSourceButton.UseVisualStyleBackColor = true;
			this.Fluke5440BAFVoltageSourceButton.CheckedChanged += new System.EventHandler(this.Fluke5440BAFVoltageSourceButton_CheckedChanged);
			// 
			// HP3245AVoltageSourceButton
			// 
			this.HP3245AVoltageSourceButton.AutoSize = true;
			this.HP3245AVoltageSourceButton.Checked = true;
			this.HP3245AVoltageSourceButton.Location = new System.Drawing.Point(24, 17);
			this.HP3245AVoltageSourceButton.Name = "HP3245AVoltageSourceButton";
			this.HP3245AVoltageSourceButton.Size = new System.Drawing.Size(74, 16);
			this.HP3245AVoltageSourceButton.TabIndex = 25;
			this.HP3245AVoltageSourceButton.TabStop = true;
			this.HP3245AVoltageSourceButton.Text = "HP 3245A";
			this.HP3245AVoltageSourceButton.UseVisualStyleBackColor = true;
			this.HP3245AVoltageSourceButton.CheckedChanged += new System.EventHandler(this.HP3245AVoltageSourceButton_CheckedChanged);
			// 
			// ADR6161VoltageSourceButton
			// 
			this.ADR6161VoltageSourceButton.AutoSize = true;
			this.ADR6161VoltageSourceButton.Location = new System.Drawing.Point(25, 58);
			this.ADR6161VoltageSourceButton.Name = "ADR6161VoltageSourceButton";
			this.ADR6161VoltageSourceButton.Size = new System.Drawing.Size(71, 16);
			this.ADR6161VoltageSourceButton.TabIndex = 30;
			this.ADR6161VoltageSourceButton.Text = "ADR6161";
			this.ADR6161VoltageSourceButton.UseVisualStyleBackColor = true;
			this.ADR6161VoltageSourceButton.CheckedChanged += new System.EventHandler(this.ADR6161VoltageSourceButton_CheckedChanged);
			// 
			// ExitButton
			// 
			this.ExitButton.Location = new System.Drawing.Point(322, 182);
			this.ExitButton.Name = "ExitButton";
			this.ExitButton.Size = new System.Drawing.Size(75, 21);
			this.ExitButton.TabIndex = 24;
			this.ExitButton.Text = "Exit";
			this.ExitButton.UseVisualStyleBackColor = true;
			this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// ConfigurationTabControl
			// 
			this.ConfigurationTabControl.Controls.Add(this.GPIBConfigurationTabPage);
			this.ConfigurationTabControl.Controls.Add(this.LogFileConfigurationTabPage);
			this.ConfigurationTabControl.Controls.Add(this.EthernetConfigurationTabPage);
			this.ConfigurationTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ConfigurationTabControl.Location = new System.Drawing.Point(0, 0);
			this.ConfigurationTabControl.Multiline = true;
			this.ConfigurationTabControl.Name = "ConfigurationTabControl";
			this.ConfigurationTabControl.SelectedIndex = 0;
			this.ConfigurationTabControl.Size = new System.Drawing.Size(617, 243);
			this.ConfigurationTabControl.TabIndex = 0;
			this.ConfigurationTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.ConfigurationTabControl_Selected);
			// 
			// LogFileConfigurationTabPage
			// 
			this.LogFileConfigurationTabPage.Controls.Add(this.ExitTwoButton);
			this.LogFileConfigurationTabPage.Controls.Add(this.SaveLogFileConfigurationButton);
			this.LogFileConfigurationTabPage.Controls.Add(this.AppendLogFileCheckBox);
			this.LogFileConfigurationTabPage.Controls.Add(this.SelectLogFileButton);
			this.LogFileConfigurationTabPage.Controls.Add(this.label6);
			this.LogFileConfigurationTabPage.Controls.Add(this.LogFileName);
			this.LogFileConfigurationTabPage.Location = new System.Drawing.Point(4, 22);
			this.LogFileConfigurationTabPage.Name = "LogFileConfigurationTabPage";
			this.LogFileConfigurationTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.LogFileConfigurationTabPage.Size = new System.Drawing.Size(609, 217);
			this.LogFileConfigurationTabPage.TabIndex = 2;
			this.LogFileConfigurationTabPage.Text = "Log File";
			this.LogFileConfigurationTabPage.UseVisualStyleBackColor = true;
			// 
			// ExitTwoButton
			// 
			this.ExitTwoButton.Location = new System.Drawing.Point(265, 181);
			this.ExitTwoButton.Name = "ExitTwoButton";
			this.ExitTwoButton.Size = new System.Drawing.Size(75, 21);
			this.ExitTwoButton.TabIndex = 24;
			this.ExitTwoButton.Text = "Exit";
			this.ExitTwoButton.UseVisualStyleBackColor = true;
			this.ExitTwoButton.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// SaveLogFileConfigurationButton
			// 
			this.SaveLogFileConfigurationButton.Enabled = false;
			this.SaveLogFileConfigurationButton.Location = new System.Drawing.Point(162, 181);
			this.SaveLogFileConfigurationButton.Name = "SaveLogFileConfigurationButton";
			this.SaveLogFileConfigurationButton.Size = new System.Drawing.Size(75, 21);
			this.SaveLogFileConfigurationButton.TabIndex = 23;
			this.SaveLogFileConfigurationButton.Text = "Apply";
			this.SaveLogFileConfigurationButton.Click += new System.EventHandler(this.SaveLogFileConfigurationButton_Click);
			// 
			// AppendLogFileCheckBox
			// 
			this.AppendLogFileCheckBox.AutoSize = true;
			this.AppendLogFileCheckBox.Location = new System.Drawing.Point(15, 60);
			this.AppendLogFileCheckBox.Name = "AppendLogFileCheckBox";
			this.AppendLogFileCheckBox.Size = new System.Drawing.Size(192, 16);
			this.AppendLogFileCheckBox.TabIndex = 3;
			this.AppendLogFileCheckBox.Text = "Append Production Test Log File";
			this.AppendLogFileCheckBox.UseVisualStyleBackColor = true;
			this.AppendLogFileCheckBox.CheckedChanged += new System.EventHandler(this.AppendLogFileCheckBox_CheckedChanged);
			// 
			// SelectLogFileButton
			// 
			this.SelectLogFileButton.Location = new System.Drawing.Point(346, 78);
			this.SelectLogFileButton.Name = "SelectLogFileButton";
			this.SelectLogFileButton.Size = new System.Drawing.Size(36, 21);
			this.SelectLogFileButton.TabIndex = 2;
			this.SelectLogFileButton.Text = "...";
			this.SelectLogFileButton.UseVisualStyleBackColor = true;
			this.SelectLogFileButton.Click += new System.EventHandler(this.SelectLogFileButton_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(12, 17);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(328, 30);
			this.label6.TabIndex = 1;
			this.label6.Text = "Production Test Log and Calibration Log File(s) Root Directory";
			// 
			// LogFileName
			// 
			this.LogFileName.Location = new System.Drawing.Point(15, 81);
			this.LogFileName.Name = "LogFileName";
			this.LogFileName.Size = new System.Drawing.Size(325, 19);
			this.LogFileName.TabIndex = 0;
			this.LogFileName.TextChanged += new System.EventHandler(this.LogFileName_TextChanged);
			// 
			// EthernetConfigurationTabPage
			// 
			this.EthernetConfigurationTabPage.Controls.Add(this.button1);
			this.EthernetConfigurationTabPage.Controls.Add(this.ToolsGroupBox);
			this.EthernetConfigurationTabPage.Controls.Add(this.ConfigurationGroupBox);
			this.EthernetConfigurationTabPage.Controls.Add(this.EthernetConfigurationSaveButton);
			this.EthernetConfigurationTabPage.Location = new System.Drawing.Point(4, 22);
			this.EthernetConfigurationTabPage.Name = "EthernetConfigurationTabPage";
			this.EthernetConfigurationTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.EthernetConfigurationTabPage.Size = new System.Drawing.Size(609, 217);
			this.EthernetConfigurationTabPage.TabIndex = 3;
			this.EthernetConfigurationTabPage.Text = "Ethernet";
			this.EthernetConfigurationTabPage.UseVisualStyleBackColor = true;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(272, 180);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 21);
			this.button1.TabIndex = 45;
			this.button1.Text = "Exit";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.ExitButton_Click);
			// 
			// ToolsGroupBox
			// 
			this.ToolsGroupBox.Controls.Add(this.PingPhoenixButton);
			this.ToolsGroupBox.Controls.Add(this.FlushArpCacheButton);
			this.ToolsGroupBox.Location = new System.Drawing.Point(343, 6);
			this.ToolsGroupBox.Name = "ToolsGroupBox";
			this.ToolsGroupBox.Size = new System.Drawing.Size(177, 150);
			this.ToolsGroupBox.TabIndex = 44;
			this.ToolsGroupBox.TabStop = false;
			this.ToolsGroupBox.Text = "Tools";
			// 
			// PingPhoenixButton
			// 
			this.PingPhoenixButton.Location = new System.Drawing.Point(22, 20);
			this.PingPhoenixButton.Name = "PingPhoenixButton";
			this.PingPhoenixButton.Size = new System.Drawing.Size(130, 20);
			this.PingPhoenixButton.TabIndex = 41;
			this.PingPhoenixButton.Text = "Ping";
			this.PingPhoenixButton.UseVisualStyleBackColor = true;
			this.PingPhoenixButton.Click += new System.EventHandler(this.PingPhoenixButton_Click);
			// 
			// FlushArpCacheButton
			// 
			this.FlushArpCacheButton.Location = new System.Drawing.Point(22, 46);
			this.FlushArpCacheButton.Name = "FlushArpCacheButton";
			this.FlushArpCacheButton.Size = new System.Drawing.Size(130, 20);
			this.FlushArpCacheButton.TabIndex = 40;
			this.FlushArpCacheButton.Text = "Flush ARP Cache";
			this.FlushArpCacheButton.UseVisualStyleBackColor = true;
			this.FlushArpCacheButton.Click += new System.EventHandler(this.FlushArpCacheButton_Click);
			// 
			// ConfigurationGroupBox
			// 
			this.ConfigurationGroupBox.Controls.Add(this.EthernetAddress);
			this.ConfigurationGroupBox.Controls.Add(this.label26);
			this.ConfigurationGroupBox.Controls.Add(this.label25);
			this.ConfigurationGroupBox.Controls.Add(this.label23);
			this.ConfigurationGroupBox.Controls.Add(this.EthernetPortNumber);
			this.ConfigurationGroupBox.Controls.Add(this.SocketSendTimeOutMs);
			this.ConfigurationGroupBox.Controls.Add(this.SocketRecieveTimeOutMs);
			this.ConfigurationGroupBox.Controls.Add(this.label24);
			this.ConfigurationGroupBox.Location = new System.Drawing.Point(8, 6);
			this.ConfigurationGroupBox.Name = "ConfigurationGroupBox";
			this.ConfigurationGroupBox.Size = new System.Drawing.Size(329, 150);
			this.ConfigurationGroupBox.TabIndex = 43;
			this.ConfigurationGroupBox.TabStop = false;
			this.ConfigurationGroupBox.Text = "Communication Configuration";
			// 
			// EthernetAddress
			// 
			this.EthernetAddress.AllowInternalTab = false;
			this.EthernetAddress.AutoHeight = true;
			this.EthernetAddress.BackColor = System.Drawing.SystemColors.Window;
			this.EthernetAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.EthernetAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.EthernetAddress.Location = new System.Drawing.Point(22, 41);
			this.EthernetAddress.MinimumSize = new System.Drawing.Size(84, 19);
			this.EthernetAddress.Name = "EthernetAddress";
			this.EthernetAddress.ReadOnly = false;
			this.EthernetAddress.Size = new System.Drawing.Size(87, 19);
			this.EthernetAddress.TabIndex = 33;
			this.EthernetAddress.Text = "10.203.0.207";
			this.EthernetAddress.TextChanged += new System.EventHandler(this.EthernetConfiguration_TextChanged);
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(22, 23);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(116, 15);
			this.label26.TabIndex = 30;
			this.label26.Text = "Phoenix IP Address";
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(22, 72);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(165, 15);
			this.label25.TabIndex = 31;
			this.label25.Text = "Phoenix Port Number (dec)";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(171, 25);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(150, 16);
			this.label23.TabIndex = 39;
			this.label23.Text = "Socket Send TimeOut (ms)";
			// 
			// EthernetPortNumber
			// 
			this.EthernetPortNumber.Location = new System.Drawing.Point(22, 90);
			this.EthernetPortNumber.Name = "EthernetPortNumber";
			this.EthernetPortNumber.Size = new System.Drawing.Size(59, 19);
			this.EthernetPortNumber.TabIndex = 32;
			this.EthernetPortNumber.Text = "6000";
			this.EthernetPortNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.EthernetPortNumber.Value = ((uint)(6000u));
			this.EthernetPortNumber.Value64 = ((ulong)(6000ul));
			this.EthernetPortNumber.ValueDouble = 6000;
			this.EthernetPortNumber.TextChanged += new System.EventHandler(this.EthernetConfiguration_TextChanged);
			// 
			// SocketSendTimeOutMs
			// 
			this.SocketSendTimeOutMs.Location = new System.Drawing.Point(174, 51);
			this.SocketSendTimeOutMs.Name = "SocketSendTimeOutMs";
			this.SocketSendTimeOutMs.Size = new System.Drawing.Size(59, 19);
			this.SocketSendTimeOutMs.TabIndex = 38;
			this.SocketSendTimeOutMs.Text = "2000";
			this.SocketSendTimeOutMs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.SocketSendTimeOutMs.Value = ((uint)(2000u));
			this.SocketSendTimeOutMs.Value64 = ((ulong)(2000ul));
			this.SocketSendTimeOutMs.ValueDouble = 2000;
			this.SocketSendTimeOutMs.TextChanged += new System.EventHandler(this.EthernetConfiguration_TextChanged);
			// 
			// SocketRecieveTimeOutMs
			// 
			this.SocketRecieveTimeOutMs.Location = new System.Drawing.Point(174, 115);
			this.SocketRecieveTimeOutMs.Name = "SocketRecieveTimeOutMs";
			this.SocketRecieveTimeOutMs.Size = new System.Drawing.Size(59, 19);
			this.SocketRecieveTimeOutMs.TabIndex = 36;
			this.SocketRecieveTimeOutMs.Text = "2000";
			this.SocketRecieveTimeOutMs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.SocketRecieveTimeOutMs.Value = ((uint)(2000u));
			this.SocketRecieveTimeOutMs.Value64 = ((ulong)(2000ul));
			this.SocketRecieveTimeOutMs.ValueDouble = 2000;
			this.SocketRecieveTimeOutMs.TextChanged += new System.EventHandler(this.EthernetConfiguration_TextChanged);
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(171, 87);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(168, 17);
			this.label24.TabIndex = 37;
			this.label24.Text = "Socket Recieve TimeOut (ms)";
			// 
			// EthernetConfigurationSaveButton
			// 
			this.EthernetConfigurationSaveButton.Enabled = false;
			this.EthernetConfigurationSaveButton.Location = new System.Drawing.Point(174, 181);
			this.EthernetConfigurationSaveButton.Name = "EthernetConfigurationSaveButton";
			this.EthernetConfigurationSaveButton.Size = new System.Drawing.Size(74, 20);
			this.EthernetConfigurationSaveButton.TabIndex = 34;
			this.EthernetConfigurationSaveButton.Text = "Apply";
			this.EthernetConfigurationSaveButton.Click += new System.EventHandler(this.EthernetConfigurationSaveButton_Click);
			// 
			// MainErrorProvider
			// 
			this.MainErrorProvider.ContainerControl = this;
			// 
			// ConfigurationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(617, 243);
			this.Controls.Add(this.ConfigurationTabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ConfigurationForm";
			this.Text = "Production Test Configuration";
			this.Load += new System.EventHandler(this.ConfigurationForm_Load);
			this.GPIBConfigurationTabPage.ResumeLayout(false);
			this.ToleranceGroupBox.ResumeLayout(false);
			this.ToleranceGroupBox.PerformLayout();
			this.GPIBDriverGroupBox.ResumeLayout(false);
			this.GPIBDriverGroupBox.PerformLayout();
			this.DACMUXGroupBox.ResumeLayout(false);
			this.DACMUXGroupBox.PerformLayout();
			this.VoltageSourceGroupBox.ResumeLayout(false);
			this.VoltageSourceGroupBox.PerformLayout();
			this.ConfigurationTabControl.ResumeLayout(false);
			this.LogFileConfigurationTabPage.ResumeLayout(false);
			this.LogFileConfigurationTabPage.PerformLayout();
			this.EthernetConfigurationTabPage.ResumeLayout(false);
			this.ToolsGroupBox.ResumeLayout(false);
			this.ConfigurationGroupBox.ResumeLayout(false);
			this.ConfigurationGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
