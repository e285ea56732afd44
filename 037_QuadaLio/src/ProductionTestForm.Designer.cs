using System;
using System.Drawing;
using System.Windows.Forms;
using ProductionTestControlsLib;

namespace QuadaLio
{
	public partial class ProductionTestForm
	{
		#region Form layout

		/// <summary>
		/// Creates the main window's controls: menu, tool strip, the Board Identity, Calibration and
		/// Board Tests pages, the output list and status strip, the background workers, and wires
		/// their events to the handlers of the form.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			SuspendLayout();

			// Menu
			MenuItemClose = new MenuItem("&Close", MenuItemClose_Click);
			MenuItemUnitTest = new MenuItem("Curve fit &unit test", MenuItemUnitTest_Click);
			MenuItemAbout = new MenuItem("&About", MenuItemAbout_Click);
			MenuItemFile = new MenuItem("&File", new MenuItem[] { MenuItemUnitTest, MenuItemClose });
			MenuItemHelp = new MenuItem("&Help", new MenuItem[] { MenuItemAbout });
			ProductionTestMainMenu = new MainMenu(new MenuItem[] { MenuItemFile, MenuItemHelp });
			Menu = ProductionTestMainMenu;

			// Tool strip; the connect and disconnect buttons are looked up by name
			MyImageList = new ImageList(components);
			ConfigurationButton = ToolButton("ConfigurationButton", "Configuration", ConfigurationButton_Click);
			AccessKeyButton = ToolButton("AccessKeyButton", "Access Key", AccessKeyButton_Click);
			ConnectButton = ToolButton("ConnectButton", "Connect", ConnectButton_Click);
			DisconnectButton = ToolButton("DisconnectButton", "Disconnect", DisconnectButton_Click);
			RebootButton = ToolButton("RebootButton", "Reboot", RebootButton_Click);
			ViewLogFilesButton = ToolButton("ViewLogFilesButton", "View Log Files", ViewLogFilesButton_Click);
			CoefficentSnapshotButton = ToolButton("CoefficentSnapshotButton", "Coefficient Snapshot", CoefficentSnapshotButton_Click);
			DisconnectButton.Visible = false;
			RebootButton.Enabled = false;
			CoefficentSnapshotButton.Enabled = false;
			ProductionTestToolStrip = new ToolStrip();
			ProductionTestToolStrip.Items.AddRange(new ToolStripItem[] { ConfigurationButton, AccessKeyButton, ConnectButton, DisconnectButton,
				RebootButton, ViewLogFilesButton, CoefficentSnapshotButton });

			// Status strip
			ProductionTestStatusLabel = new ToolStripStatusLabel("Ready") { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
			ProductionTestProgressBar = new ToolStripProgressBar { Visible = false };
			ProductionTestProgressStatusLabel = new ToolStripStatusLabel { Visible = false };
			ProductionTestStatusStrip = new StatusStrip();
			ProductionTestStatusStrip.Items.AddRange(new ToolStripItem[] { ProductionTestStatusLabel, ProductionTestProgressBar, ProductionTestProgressStatusLabel });

			MainErrorProvider = new ErrorProvider(components);
			TheToolTip = new ToolTip(components);
			DDR2MemoryContextMenuStrip = new ContextMenuStrip(components);
			DDR2MemoryContextMenuStrip.Opening += DDR2MemoryContextMenuStrip_Opening;
			DDR2MemoryContextMenuStrip.ItemClicked += DDR2MemoryContextMenuStrip_ItemClicked;

			// Pages
			BoardIdentityTabPage = new TabPage("Board Identity");
			CalibrationTabPage = new TabPage("Calibration");
			BoardTestsTabPage = new TabPage("Board Tests");
			ProductionTestTabControl = new TabControl { Dock = DockStyle.Fill, Enabled = false };
			ProductionTestTabControl.TabPages.AddRange(new TabPage[] { BoardIdentityTabPage, CalibrationTabPage, BoardTestsTabPage });
			ProductionTestTabControl.Selected += ProductionTestTabControl_Selected;
			ProductionTestTabControl.Deselected += ProductionTestTabControl_Deselected;
			InitializeBoardIdentityPage();
			InitializeCalibrationPage();
			InitializeBoardTestsPage();

			OutputListBoxControl = new OutputListBoxControl { Dock = DockStyle.Fill };
			panel1 = new Panel { Dock = DockStyle.Top, Height = 440 };
			panel1.Controls.Add(ProductionTestTabControl);
			panel2 = new Panel { Dock = DockStyle.Fill };
			panel2.Controls.Add(OutputListBoxControl);

			// Workers
			CalibrationBackgroundWorker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			CalibrationBackgroundWorker.DoWork += CalibrationBackgroundWorker_DoWork;
			CalibrationBackgroundWorker.ProgressChanged += CalibrationBackgroundWorker_ProgressChanged;
			CalibrationBackgroundWorker.RunWorkerCompleted += CalibrationBackgroundWorker_RunWorkerCompleted;
			BoardTestBackgroundWorker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			BoardTestBackgroundWorker.DoWork += BoardTestBackgroundWorker_DoWork;
			BoardTestBackgroundWorker.ProgressChanged += BoardTestBackgroundWorker_ProgressChanged;
			BoardTestBackgroundWorker.RunWorkerCompleted += BoardTestBackgroundWorker_RunWorkerCompleted;
			DigCalBackgroundWorker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			DigCalBackgroundWorker.DoWork += DigCalBackgroundWorker_DoWork;
			DigCalBackgroundWorker.RunWorkerCompleted += DigCalBackgroundWorker_RunWorkerCompleted;

			// Form
			Controls.Add(panel2);
			Controls.Add(panel1);
			Controls.Add(ProductionTestToolStrip);
			Controls.Add(ProductionTestStatusStrip);
			ClientSize = new Size(1000, 700);
			Name = "ProductionTestForm";
			Text = "QuadaLio Production Test";
			Load += ProductionTestForm_Load;
			FormClosing += ProductionTestForm_FormClosing;
			FormClosed += ProductionTestForm_FormClosed;
			ResumeLayout(false);
			PerformLayout();
		}

		private void InitializeBoardIdentityPage()
		{
			TabPage Page = BoardIdentityTabPage;
			MacAddressLabel = Place(Page, new Label(), "MAC Address", 10, 15, 120, 20);
			MACAddress = Place(Page, new MACAddressControlLib.MACAddressControl(), "", 140, 10, 240, 27);
			label29 = Place(Page, new Label(), "MAC Address 2", 10, 50, 120, 20);
			MACAddress2 = Place(Page, new MACAddressControlLib.MACAddressControl(), "", 140, 45, 240, 27);
			SerialNumberLabel = Place(Page, new Label(), "Serial Number", 10, 85, 120, 20);
			SerialNumber = Place(Page, new NumericTextBox(), "", 140, 82, 120, 20);
			ProductionDateLabel = Place(Page, new Label(), "Production Date", 10, 115, 120, 20);
			ProductionDate = Place(Page, new DateTimePicker(), "", 140, 112, 200, 20);
			label27 = Place(Page, new Label(), "Engineering Change Order", 10, 145, 130, 20);
			EngineeringChangeOrder = Place(Page, new NumericTextBox(), "", 140, 142, 120, 20);
			label18 = Place(Page, new Label(), "Product Modification", 10, 175, 130, 20);
			ProductModificationNumber = Place(Page, new NumericTextBox(), "", 140, 172, 120, 20);
			grpBoardAccess = Place(Page, new GroupBox(), "Board Access", 10, 205, 250, 50);
			AllAccessRadioButton = Place(grpBoardAccess, new RadioButton { Checked = true }, "All Access", 10, 20, 100, 20);
			SlaveOnlyAccessRadioButton = Place(grpBoardAccess, new RadioButton(), "Slave Only", 120, 20, 100, 20);
			RebootAfterBoardIdentityFlashCheckBox = Place(Page, new CheckBox(), "Reboot after flash", 10, 265, 150, 20);
			FlashBoardIdentityButton = Place(Page, new Button(), "Flash Board Identity", 10, 290, 150, 28);
			FlashBoardIdentityButton.Click += FlashBoardIdentityButton_Click;
			SerialNumber.TextChanged += BoardInformation_Changed;
			EngineeringChangeOrder.TextChanged += BoardInformation_Changed;
			ProductModificationNumber.TextChanged += BoardInformation_Changed;
			ProductionDate.ValueChanged += BoardInformation_Changed;
			MACAddress.MACAddressChanged += BoardInformation_Changed;
			MACAddress2.MACAddressChanged += BoardInformation_Changed;
			SlaveOnlyAccessRadioButton.CheckedChanged += SlaveOnlyAccessRadioButton_CheckedChanged;

			groupBox8 = Place(Page, new GroupBox(), "Used MAC Addresses", 420, 10, 300, 120);
			btnViewMAC = Place(groupBox8, new Button(), "View MAC List", 10, 20, 130, 28);
			btnCreateBinary = Place(groupBox8, new Button { Visible = false }, "Create MAC List", 150, 20, 130, 28);
			lblMacPassword = Place(groupBox8, new Label { Visible = false }, "Override password", 10, 60, 130, 20);
			txtMACPassword = Place(groupBox8, new TextBox { Visible = false, PasswordChar = '*' }, "", 150, 58, 130, 20);
			btnViewMAC.Click += btnViewMAC_Click;
			btnCreateBinary.Click += btnCreateBinary_Click;

			grpExpIdentity = Place(Page, new GroupBox { Enabled = false }, "C3-VI Board Identity", 420, 140, 300, 60);
			label31 = Place(grpExpIdentity, new Label(), "Board", 10, 25, 50, 20);
			cboBoard = Place(grpExpIdentity, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "", 60, 22, 60, 20);
			cboBoard.Items.AddRange(new object[] { "1", "2" });
			cboBoard.SelectedIndex = 0;
			SetBoardInfo = Place(grpExpIdentity, new Button(), "Set Board Info", 150, 20, 130, 28);
			SetBoardInfo.Click += SetBoardInfo_Click;
		}

		private void InitializeCalibrationPage()
		{
			AnalogCalTabPage = new TabPage("Analog Calibration");
			DigitalCalTabPage = new TabPage("Digital Calibration");
			CalibrationTabControl = Place(CalibrationTabPage, new TabControl { Dock = DockStyle.Fill }, "", 0, 0, 0, 0);
			CalibrationTabControl.TabPages.AddRange(new TabPage[] { AnalogCalTabPage, DigitalCalTabPage });
			CalibrationTabControl.SelectedIndexChanged += CalibrationTabControl_SelectedIndexChanged;

			TabPage Page = AnalogCalTabPage;
			grpChannels = Place(Page, new GroupBox(), "Channels", 10, 5, 180, 185);
			CalibrationChannels = Place(grpChannels, new PhoenixModuleChannelSelectionControl(), "", 7, 15, 166, 164);
			CalibrationChannels.AfterChecked += CalibrationChannels_AfterChecked;
			CalibrationRangeType = Place(Page, new GroupBox(), "Ranges", 200, 5, 165, 95);
			CalibrationRanges = Place(CalibrationRangeType, new PhoenixModuleRangeSelectionControl(), "", 8, 15, 148, 73);
			lblCalTarget = Place(Page, new Label { Visible = false }, "Calibration Target", 200, 110, 110, 20);
			cboCalTarget = Place(Page, new ComboBox { Visible = false, DropDownStyle = ComboBoxStyle.DropDownList }, "", 200, 130, 120, 20);
			cboCalTarget.Items.AddRange(new object[] { "C3-MP", "C3-VI 1", "C3-VI 2" });
			cboCalTarget.SelectedIndex = 0;
			cboCalTarget.SelectedIndexChanged += cboCalTarget_SelectedIndexChanged;
			label2 = Place(Page, new Label(), "Last calibrated", 380, 10, 100, 20);
			LastCalibrationDate = Place(Page, new Label(), "Unknown", 480, 10, 200, 20);
			label3 = Place(Page, new Label(), "Calibrated by", 380, 35, 100, 20);
			LastCalibratorInitials = Place(Page, new Label(), "???", 480, 35, 100, 20);

			CheckBox[] Options = {
				VerifyComponentTolerance = new CheckBox(), VerifyOnlyCheckBox = new CheckBox(), CheckLinearization = new CheckBox(),
				RebootAfterCalCheckBox = new CheckBox(), StopOnVerificationErrorCheckBox = new CheckBox(), StopOnCalibrationWarningCheckBox = new CheckBox() };
			string[] OptionText = { "Verify component tolerance", "Verify only", "Check linearization", "Reboot after calibration",
				"Stop on verification error", "Stop on calibration warning" };
			for (int i = 0; i < Options.Length; i++)
			{
				Place(Page, Options[i], OptionText[i], 380 + (i / 3) * 200, 65 + (i % 3) * 22, 195, 20);
			}
			StartCalibrationButton = Place(Page, new Button(), "Start Calibration", 380, 140, 140, 28);
			StopCalibrationButton = Place(Page, new Button { Visible = false }, "Stop Calibration", 380, 140, 140, 28);
			StartCalibrationButton.Click += StartCalibrationBtn_Click;
			StopCalibrationButton.Click += StopCalibrationButton_Click;

			// Tolerance track bars; tick i pairs with label i of the arrays built in the constructor
			groupBox7 = Place(Page, new GroupBox(), "Output voltage verification tolerance (+/-)", 10, 195, 640, 75);
			VoltageToleranceTrackBar = Place(groupBox7, new TrackBar { AutoSize = false, Minimum = 0, Maximum = 12, Enabled = false }, "", 5, 15, 630, 30);
			VoltageToleranceTrackBar.Scroll += VoltageToleranceTrackBar_Scroll;
			Label[] OutputLabels = {
				PointOnePercentLabel = new Label(), PointTwoPercentLabel = new Label(), PointFivePercentLabel = new Label(), OnePercentLabel = new Label(),
				TwoPercentLabel = new Label(), ThreePercentLabel = new Label(), FourPercentLabel = new Label(), FivePercentLabel = new Label(),
				SixPercentLabel = new Label(), SevenPercentLabel = new Label(), EightPercentLabel = new Label(), NinePercentLabel = new Label(), TenPercentLabel = new Label() };
			string[] OutputText = { "0.1%", "0.2%", "0.5%", "1%", "2%", "3%", "4%", "5%", "6%", "7%", "8%", "9%", "10%" };
			for (int i = 0; i < OutputLabels.Length; i++)
			{
				Place(groupBox7, OutputLabels[i], OutputText[i], 5 + i * 48, 50, 46, 18);
			}
			groupBox13 = Place(Page, new GroupBox(), "Source voltage verification tolerance (+/-)", 660, 195, 290, 75);
			SourceVoltageToleranceTrackBar = Place(groupBox13, new TrackBar { AutoSize = false, Minimum = 0, Maximum = 6, Enabled = false }, "", 5, 15, 280, 30);
			SourceVoltageToleranceTrackBar.Scroll += SourceVoltageToleranceTrackBar_Scroll;
			Label[] SourceLabels = { label10p = new Label(), label15p = new Label(), label20p = new Label(), label25p = new Label(),
				label30p = new Label(), label35p = new Label(), label40p = new Label() };
			for (int i = 0; i < SourceLabels.Length; i++)
			{
				Place(groupBox13, SourceLabels[i], string.Format("{0}%", 5 + i * 2.5), 5 + i * 40, 50, 40, 18);
			}

			Page = DigitalCalTabPage;
			label35 = Place(Page, new Label(), "Last calibrated", 10, 10, 100, 20);
			LastDigCalDate = Place(Page, new Label(), "Unknown", 110, 10, 200, 20);
			label36 = Place(Page, new Label(), "Calibrated by", 10, 35, 100, 20);
			LastDigCalInitials = Place(Page, new Label(), "???", 110, 35, 100, 20);
			RebootAfterDigCalCheckBox = Place(Page, new CheckBox(), "Reboot after calibration", 10, 65, 200, 20);
			StartDigCalButton = Place(Page, new Button(), "Start Digital Calibration", 10, 95, 170, 28);
			StopDigCalButton = Place(Page, new Button { Visible = false }, "Stop Digital Calibration", 10, 95, 170, 28);
			StartDigCalButton.Click += StartDigCalButton_Click;
			StopDigCalButton.Click += StopDigCalButton_Click;
			DigCompGroupBox = Place(Page, new GroupBox(), "Comparator edge registers", 330, 10, 200, 100);
			ReadDigCalButton = Place(DigCompGroupBox, new Button(), "Read", 10, 25, 80, 28);
			ZeroDigCalButton = Place(DigCompGroupBox, new Button(), "Zero", 100, 25, 80, 28);
			ReadDigCalButton.Click += ReadDigCalButton_Click;
			ZeroDigCalButton.Click += ZeroDigCalButton_Click;
		}

		private void InitializeBoardTestsPage()
		{
			FPGATestTabPage = new TabPage("FPGA");
			MainDspTestTabPage = new TabPage("Main DSP");
			DACADCTestTabPage = new TabPage("DAC/ADC");
			EthernetTestTabPage = new TabPage("Ethernet");
			TedsPodsTestTabPage = new TabPage("TEDS Pods");
			EncoderTestTabPage = new TabPage("Encoder DSP");
			PCIEBusTestTabPage = new TabPage("PCIE Bus");
			I2CTestTabPage = new TabPage("I2C");
			USBTestTabPage = new TabPage("USB");
			BoardTestsTabControl = Place(BoardTestsTabPage, new TabControl { Dock = DockStyle.Fill }, "", 0, 0, 0, 0);
			BoardTestsTabControl.TabPages.AddRange(new TabPage[] { FPGATestTabPage, MainDspTestTabPage, DACADCTestTabPage, EthernetTestTabPage,
				TedsPodsTestTabPage, EncoderTestTabPage, PCIEBusTestTabPage, I2CTestTabPage, USBTestTabPage });
			BoardTestsTabControl.Selected += BoardTestsTabControl_Selected;
			BoardTestsTabControl.Deselected += BoardTestsTabControl_Deselected;

			// FPGA: registers, SPI chain, front panel LEDs, flashing
			TabPage Page = FPGATestTabPage;
			FPGARegistersGroupBox = Place(Page, new GroupBox(), "FPGA Registers", 10, 5, 200, 200);
			FPGARegistersListBox = Place(FPGARegistersGroupBox, new ListBox(), "", 10, 20, 80, 170);
			ReadFPGARegisterButton = Place(FPGARegistersGroupBox, new Button(), "Read", 100, 20, 90, 28);
			label8 = Place(FPGARegistersGroupBox, new Label(), "Value", 100, 60, 90, 20);
			FPGARegisterValue = Place(FPGARegistersGroupBox, new Label(), "0x0", 100, 80, 95, 20);
			ReadFPGARegisterButton.Click += ReadFPGARegisterButton_Click;
			groupBox1 = Place(Page, new GroupBox(), "Board SPI Chain", 220, 5, 200, 120);
			ReadBoardSPIChainButton = Place(groupBox1, new Button(), "Read", 10, 20, 80, 28);
			label11 = Place(groupBox1, new Label(), "PCB Rev", 10, 55, 80, 18);
			PCBRevision = Place(groupBox1, new Label(), "0x0", 100, 55, 80, 18);
			label1 = Place(groupBox1, new Label(), "Assembly Rev", 10, 75, 80, 18);
			AssemblyRevision = Place(groupBox1, new Label(), "0x0", 100, 75, 80, 18);
			label4 = Place(groupBox1, new Label(), "DIP S3", 10, 95, 80, 18);
			DIPSwitchS3 = Place(groupBox1, new Label(), "0x0", 100, 95, 80, 18);
			ReadBoardSPIChainButton.Click += ReadBoardSPIChainButton_Click;
			label5 = Place(Page, new Label(), "FPGA Revision", 220, 135, 90, 18);
			FPGARevision = Place(Page, new Label(), "?.?.?.?", 310, 135, 100, 18);
			FlashFPGAButton = Place(Page, new Button(), "Flash FPGA...", 220, 158, 100, 28);
			RebootAfterFpgaFlashCheckBox = Place(Page, new CheckBox(), "Reboot after flash", 220, 190, 150, 20);
			FlashFPGAButton.Click += FlashFPGAButton_Click;
			groupBox2 = Place(Page, new GroupBox(), "Front Panel SPI Chain", 430, 5, 560, 200);
			FrontPanelSpiChainChannels = Place(groupBox2, new PhoenixModuleChannelSelectionControl(), "", 5, 15, 166, 164);
			groupBox3 = Place(groupBox2, new GroupBox(), "LED", 200, 15, 110, 90);
			GreenLedButton = Place(groupBox3, new RadioButton { Checked = true }, "Green", 10, 18, 90, 20);
			RedLedButton = Place(groupBox3, new RadioButton(), "Red", 10, 40, 90, 20);
			FiftyVoltButton = Place(groupBox3, new RadioButton(), "Fifty Volt", 10, 62, 90, 20);
			groupBox4 = Place(groupBox2, new GroupBox(), "Dual Channel", 320, 15, 110, 150);
			CheckBox[] Duals = { DualCh1_2CheckBox = new CheckBox(), DualCh3_4CheckBox = new CheckBox(), DualCh5_6CheckBox = new CheckBox(),
				DualCh7_8CheckBox = new CheckBox(), DualCh9_10CheckBox = new CheckBox(), DualCh11_12CheckBox = new CheckBox() };
			for (int i = 0; i < Duals.Length; i++)
			{
				Place(groupBox4, Duals[i], string.Format("Ch {0}-{1}", i * 2 + 1, i * 2 + 2), 10, 18 + i * 21, 90, 20);
			}
			groupBox6 = Place(groupBox2, new GroupBox(), "Pod Power", 440, 15, 110, 90);
			Pod1CheckBox = Place(groupBox6, new CheckBox(), "Pod 1", 10, 18, 90, 20);
			Pod2CheckBox = Place(groupBox6, new CheckBox(), "Pod 2", 10, 40, 90, 20);
			Pod3CheckBox = Place(groupBox6, new CheckBox(), "Pod 3", 10, 62, 90, 20);
			groupBox5 = Place(groupBox2, new GroupBox(), "Power", 200, 110, 110, 65);
			FiveVoltCheckBox = Place(groupBox5, new CheckBox(), "5 V", 10, 18, 90, 20);
			ThreeVoltCheckBox = Place(groupBox5, new CheckBox(), "3.3 V", 10, 40, 90, 20);
			WriteFrontPanelSpiChainButton = Place(groupBox2, new Button(), "Write", 440, 120, 100, 28);
			WriteFrontPanelSpiChainButton.Click += WriteFrontPanelSpiChainButton_Click;

			// Main DSP: revision, flashing, DDR2 memory tests
			Page = MainDspTestTabPage;
			label6 = Place(Page, new Label(), "Main DSP Revision", 10, 12, 110, 18);
			MainDSPRevision = Place(Page, new Label(), "?.?.?.?", 120, 12, 100, 18);
			FlashMainDSPButton = Place(Page, new Button(), "Flash Main DSP...", 10, 35, 130, 28);
			RebootAfterMainDspFlashCheckBox = Place(Page, new CheckBox(), "Reboot after flash", 150, 40, 150, 20);
			FlashMainDSPButton.Click += FlashMainDSPButton_Click;
			DDR2MemoryTestsGroupBox = Place(Page, new GroupBox(), "DDR2 Memory Tests", 10, 75, 420, 150);
			MemoryFillTestButton = Place(DDR2MemoryTestsGroupBox, new RadioButton(), "Fill", 10, 20, 120, 20);
			MemoryAddressTestButton = Place(DDR2MemoryTestsGroupBox, new RadioButton(), "Address", 10, 42, 120, 20);
			MemoryWalkingTestButton = Place(DDR2MemoryTestsGroupBox, new RadioButton(), "Walking ones", 10, 64, 120, 20);
			MemoryByteStrobeTestButton = Place(DDR2MemoryTestsGroupBox, new RadioButton(), "Byte strobe", 10, 86, 120, 20);
			StartAddressLabel = Place(DDR2MemoryTestsGroupBox, new Label(), "Start address (hex)", 150, 22, 120, 18);
			DDR2MemoryStartAddress = Place(DDR2MemoryTestsGroupBox, new NumericTextBox { NumericBase = NumericBases.HEXADECIMAL_BASE }, "", 280, 20, 120, 20);
			LengthLabel = Place(DDR2MemoryTestsGroupBox, new Label(), "Length (hex)", 150, 52, 120, 18);
			DDR2MemoryAddressLength = Place(DDR2MemoryTestsGroupBox, new NumericTextBox { NumericBase = NumericBases.HEXADECIMAL_BASE }, "", 280, 50, 120, 20);
			DDR2MemoryStartAddress.ContextMenuStrip = DDR2MemoryContextMenuStrip;
			DDR2MemoryAddressLength.ContextMenuStrip = DDR2MemoryContextMenuStrip;
			DDR2MemoryStartAddress.Validating += DDR2MemoryStartAddress_Validating;
			DDR2MemoryAddressLength.Validating += DDR2MemoryAddressLength_Validating;
			StartDDR2MemoryTestButton = Place(DDR2MemoryTestsGroupBox, new Button(), "Start Test", 280, 85, 120, 28);
			StartDDR2MemoryTestButton.Click += StartDDR2MemoryTestButton_Click;

			// DAC/ADC: DAC values, ADC coefficients, ADC configuration and samples
			Page = DACADCTestTabPage;
			label10 = Place(Page, new Label(), "Channel", 10, 12, 60, 18);
			DACADCChannelComboBox = Place(Page, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "", 70, 10, 100, 20);
			for (int i = 1; i <= ProductionTest.MAX_CHANNELS; i++)
			{
				DACADCChannelComboBox.Items.Add(string.Format("Channel {0}", i));
			}
			DACCalibrationGroupBox = Place(Page, new GroupBox(), "DAC (hex)", 10, 40, 200, 110);
			label9 = Place(DACCalibrationGroupBox, new Label(), "Gain", 10, 22, 50, 18);
			DACGainValue = Place(DACCalibrationGroupBox, new NumericTextBox { NumericBase = NumericBases.HEXADECIMAL_BASE }, "", 60, 20, 120, 20);
			label7 = Place(DACCalibrationGroupBox, new Label(), "Offset", 10, 47, 50, 18);
			DACOffsetValue = Place(DACCalibrationGroupBox, new NumericTextBox { NumericBase = NumericBases.HEXADECIMAL_BASE }, "", 60, 45, 120, 20);
			ReadDACButton = Place(DACCalibrationGroupBox, new Button(), "Read", 10, 72, 80, 28);
			WriteDACButton = Place(DACCalibrationGroupBox, new Button(), "Write", 100, 72, 80, 28);
			DACGainValue.Validating += DacValues_Validating;
			DACOffsetValue.Validating += DacValues_Validating;
			ReadDACButton.Click += ReadDACButton_Click;
			WriteDACButton.Click += WriteDACButton_Click;
			ADCCalibrationGroupBox = Place(Page, new GroupBox(), "ADC Coefficients", 220, 10, 380, 140);
			DACADCRanges = Place(ADCCalibrationGroupBox, new PhoenixModuleRangeSelectionControl { ShowAllRangeButton = false }, "", 10, 18, 148, 73);
			DACADCRanges.AfterChecked += DACADCRanges_AfterChecked;
			label14 = Place(ADCCalibrationGroupBox, new Label(), "Gain", 200, 22, 50, 18);
			ADCGainCoeff = Place(ADCCalibrationGroupBox, new NumericTextBox { AllowSignedNumber = true }, "", 250, 20, 120, 20);
			label13 = Place(ADCCalibrationGroupBox, new Label(), "Offset", 200, 47, 50, 18);
			ADCOffsetCoeff = Place(ADCCalibrationGroupBox, new NumericTextBox { AllowSignedNumber = true }, "", 250, 45, 120, 20);
			ReadADCCoeffButton = Place(ADCCalibrationGroupBox, new Button(), "Read", 200, 100, 80, 28);
			WriteADCCoeffButton = Place(ADCCalibrationGroupBox, new Button(), "Write", 290, 100, 80, 28);
			ReadADCCoeffButton.Click += ReadADCCoeffButton_Click;
			WriteADCCoeffButton.Click += WriteADCCoeffButton_Click;
			groupBox9 = Place(Page, new GroupBox(), "ADC Configuration", 610, 10, 380, 190);
			FrontEndRadioButton = Place(groupBox9, new RadioButton(), "Front end input", 10, 20, 130, 20);
			VrefConnectedRadioButton = Place(groupBox9, new RadioButton(), "Vref input", 10, 42, 90, 20);
			VrefSelectionComboBox = Place(groupBox9, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false }, "", 100, 40, 90, 20);
			VrefSelectionComboBox.Items.AddRange(new object[] { "+5 V", "-5 V", "+10 V" });
			VrefConnectedRadioButton.CheckedChanged += VrefConnectionRadioButton_CheckedChanged;
			groupBox10 = Place(groupBox9, new GroupBox(), "Conversions", 195, 8, 180, 85);
			EncoderBasedConversionsRadioButton = Place(groupBox10, new RadioButton { Checked = true }, "Encoder based", 5, 14, 170, 20);
			TimerBasedConversionsRadioButton = Place(groupBox10, new RadioButton(), "Timer based (Hz)", 5, 36, 170, 20);
			ConversionRateHz = Place(groupBox10, new NumericTextBox { Enabled = false }, "", 25, 58, 100, 20);
			TimerBasedConversionsRadioButton.CheckedChanged += TimerBasedConversionsRadioButton_CheckedChanged;
			ConversionRateHz.Validating += ConversionRateHz_Validating;
			ADCUpdate = Place(groupBox9, new Button(), "Update", 10, 70, 80, 28);
			ADCUpdate.Click += ADCUpdate_Click;
			ADCConfigStatusTextBox = Place(groupBox9, new TextBox { Multiline = true, ReadOnly = true }, "", 10, 105, 360, 75);
			groupBox11 = Place(Page, new GroupBox(), "ADC Samples", 10, 155, 590, 75);
			OneShotReadAdcSampleButton = Place(groupBox11, new Button(), "Read Sample", 10, 20, 100, 28);
			ContinuousReadAdcSampleButton = Place(groupBox11, new Button(), "Start Continuous", 120, 20, 120, 28);
			ContinuousAdcSampleUpdateRateComboBox = Place(groupBox11, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, "", 250, 24, 70, 20);
			ContinuousAdcSampleUpdateRateComboBox.Items.AddRange(new object[] { "1 Hz", "2 Hz", "3 Hz", "4 Hz", "5 Hz" });
			label12 = Place(groupBox11, new Label(), "Volts", 340, 27, 40, 18);
			ADCSample = Place(groupBox11, new Label(), "0", 380, 27, 170, 18);
			OneShotReadAdcSampleButton.Click += OneShotReadAdcSampleButton_Click;
			ContinuousReadAdcSampleButton.Click += ContinuousReadAdcSampleButton_Click;

			// Ethernet and encoder DSP
			PingPhoenixButton = Place(EthernetTestTabPage, new Button(), "Ping Phoenix", 10, 10, 120, 28);
			FlushArpCacheButton = Place(EthernetTestTabPage, new Button(), "Flush ARP Cache", 140, 10, 120, 28);
			PingPhoenixButton.Click += PingPhoenixButton_Click;
			FlushArpCacheButton.Click += FlushArpCacheButton_Click;
			label15 = Place(EncoderTestTabPage, new Label(), "Encoder DSP Revision", 10, 12, 130, 18);
			EncoderDSPRevision = Place(EncoderTestTabPage, new Label(), "?.?.?.?", 140, 12, 100, 18);
			FlashEncoderDSPButton = Place(EncoderTestTabPage, new Button(), "Flash Encoder DSP...", 10, 35, 140, 28);
			RebootAfterEncoderDspFlashCheckBox = Place(EncoderTestTabPage, new CheckBox(), "Reboot after flash", 160, 40, 150, 20);
			FlashEncoderDSPButton.Click += FlashEncoderDSPButton_Click;
		}

		/// <summary>
		/// Adds Item to Parent at the given bounds with the given text and returns it.
		/// </summary>
		private static T Place<T>(Control Parent, T Item, string Text, int X, int Y, int Width, int Height) where T : Control
		{
			Item.Text = Text;
			if (Item.Dock == DockStyle.None)
			{
				Item.SetBounds(X, Y, Width, Height);
			}
			Parent.Controls.Add(Item);
			return Item;
		}

		private static ToolStripButton ToolButton(string Name, string Text, EventHandler Click)
		{
			ToolStripButton Button = new ToolStripButton(Text, null, Click, Name);
			Button.DisplayStyle = ToolStripItemDisplayStyle.Text;
			return Button;
		}

		#endregion
	}
}
