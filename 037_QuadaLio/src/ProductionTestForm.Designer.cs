namespace QuadaLio
{
    partial class ProductionTestForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProductionTestMainMenu = new System.Windows.Forms.MainMenu();
            this.MenuItemFile = new System.Windows.Forms.MenuItem();
            this.MenuItemUnitTest = new System.Windows.Forms.MenuItem();
            this.MenuItemClose = new System.Windows.Forms.MenuItem();
            this.MenuItemHelp = new System.Windows.Forms.MenuItem();
            this.MenuItemAbout = new System.Windows.Forms.MenuItem();
            this.ProductionTestToolStrip = new System.Windows.Forms.ToolStrip();
            this.ConfigurationButton = new System.Windows.Forms.ToolStripButton();
            this.AccessKeyButton = new System.Windows.Forms.ToolStripButton();
            this.ConnectButton = new System.Windows.Forms.ToolStripButton();
            this.DisconnectButton = new System.Windows.Forms.ToolStripButton();
            this.RebootButton = new System.Windows.Forms.ToolStripButton();
            this.ViewLogFilesButton = new System.Windows.Forms.ToolStripButton();
            this.CoefficentSnapshotButton = new System.Windows.Forms.ToolStripButton();
            this.ProductionTestStatusStrip = new System.Windows.Forms.StatusStrip();
            this.ProductionTestStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ProductionTestProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.ProductionTestProgressStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.TheToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.DDR2MemoryContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MyImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.ProductionTestTabControl = new System.Windows.Forms.TabControl();
            this.BoardIdentityTabPage = new System.Windows.Forms.TabPage();
            this.MacAddressLabel = new System.Windows.Forms.Label();
            this.MACAddress = new MACAddressControlLib.MACAddressControl();
            this.label29 = new System.Windows.Forms.Label();
            this.MACAddress2 = new MACAddressControlLib.MACAddressControl();
            this.SerialNumberLabel = new System.Windows.Forms.Label();
            this.SerialNumber = new ProductionTestControlsLib.NumericTextBox();
            this.ProductionDateLabel = new System.Windows.Forms.Label();
            this.ProductionDate = new System.Windows.Forms.DateTimePicker();
            this.label27 = new System.Windows.Forms.Label();
            this.EngineeringChangeOrder = new ProductionTestControlsLib.NumericTextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.ProductModificationNumber = new ProductionTestControlsLib.NumericTextBox();
            this.grpBoardAccess = new System.Windows.Forms.GroupBox();
            this.AllAccessRadioButton = new System.Windows.Forms.RadioButton();
            this.SlaveOnlyAccessRadioButton = new System.Windows.Forms.RadioButton();
            this.RebootAfterBoardIdentityFlashCheckBox = new System.Windows.Forms.CheckBox();
            this.FlashBoardIdentityButton = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnViewMAC = new System.Windows.Forms.Button();
            this.btnCreateBinary = new System.Windows.Forms.Button();
            this.lblMacPassword = new System.Windows.Forms.Label();
            this.txtMACPassword = new System.Windows.Forms.TextBox();
            this.grpExpIdentity = new System.Windows.Forms.GroupBox();
            this.label31 = new System.Windows.Forms.Label();
            this.cboBoard = new System.Windows.Forms.ComboBox();
            this.SetBoardInfo = new System.Windows.Forms.Button();
            this.CalibrationTabPage = new System.Windows.Forms.TabPage();
            this.CalibrationTabControl = new System.Windows.Forms.TabControl();
            this.AnalogCalTabPage = new System.Windows.Forms.TabPage();
            this.grpChannels = new System.Windows.Forms.GroupBox();
            this.CalibrationChannels = new ProductionTestControlsLib.PhoenixModuleChannelSelectionControl();
            this.CalibrationRangeType = new System.Windows.Forms.GroupBox();
            this.CalibrationRanges = new ProductionTestControlsLib.PhoenixModuleRangeSelectionControl();
            this.lblCalTarget = new System.Windows.Forms.Label();
            this.cboCalTarget = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LastCalibrationDate = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LastCalibratorInitials = new System.Windows.Forms.Label();
            this.VerifyComponentTolerance = new System.Windows.Forms.CheckBox();
            this.VerifyOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.CheckLinearization = new System.Windows.Forms.CheckBox();
            this.RebootAfterCalCheckBox = new System.Windows.Forms.CheckBox();
            this.StopOnVerificationErrorCheckBox = new System.Windows.Forms.CheckBox();
            this.StopOnCalibrationWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.StartCalibrationButton = new System.Windows.Forms.Button();
            this.StopCalibrationButton = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.VoltageToleranceTrackBar = new System.Windows.Forms.TrackBar();
            this.PointOnePercentLabel = new System.Windows.Forms.Label();
            this.PointTwoPercentLabel = new System.Windows.Forms.Label();
            this.PointFivePercentLabel = new System.Windows.Forms.Label();
            this.OnePercentLabel = new System.Windows.Forms.Label();
            this.TwoPercentLabel = new System.Windows.Forms.Label();
            this.ThreePercentLabel = new System.Windows.Forms.Label();
            this.FourPercentLabel = new System.Windows.Forms.Label();
            this.FivePercentLabel = new System.Windows.Forms.Label();
            this.SixPercentLabel = new System.Windows.Forms.Label();
            this.SevenPercentLabel = new System.Windows.Forms.Label();
            this.EightPercentLabel = new System.Windows.Forms.Label();
            this.NinePercentLabel = new System.Windows.Forms.Label();
            this.TenPercentLabel = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.SourceVoltageToleranceTrackBar = new System.Windows.Forms.TrackBar();
            this.label10p = new System.Windows.Forms.Label();
            this.label15p = new System.Windows.Forms.Label();
            this.label20p = new System.Windows.Forms.Label();
            this.label25p = new System.Windows.Forms.Label();
            this.label30p = new System.Windows.Forms.Label();
            this.label35p = new System.Windows.Forms.Label();
            this.label40p = new System.Windows.Forms.Label();
            this.DigitalCalTabPage = new System.Windows.Forms.TabPage();
            this.label35 = new System.Windows.Forms.Label();
            this.LastDigCalDate = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.LastDigCalInitials = new System.Windows.Forms.Label();
            this.RebootAfterDigCalCheckBox = new System.Windows.Forms.CheckBox();
            this.StartDigCalButton = new System.Windows.Forms.Button();
            this.StopDigCalButton = new System.Windows.Forms.Button();
            this.DigCompGroupBox = new System.Windows.Forms.GroupBox();
            this.ReadDigCalButton = new System.Windows.Forms.Button();
            this.ZeroDigCalButton = new System.Windows.Forms.Button();
            this.BoardTestsTabPage = new System.Windows.Forms.TabPage();
            this.BoardTestsTabControl = new System.Windows.Forms.TabControl();
            this.FPGATestTabPage = new System.Windows.Forms.TabPage();
            this.FPGARegistersGroupBox = new System.Windows.Forms.GroupBox();
            this.FPGARegistersListBox = new System.Windows.Forms.ListBox();
            this.ReadFPGARegisterButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.FPGARegisterValue = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ReadBoardSPIChainButton = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.PCBRevision = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.AssemblyRevision = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.DIPSwitchS3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.FPGARevision = new System.Windows.Forms.Label();
            this.FlashFPGAButton = new System.Windows.Forms.Button();
            this.RebootAfterFpgaFlashCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FrontPanelSpiChainChannels = new ProductionTestControlsLib.PhoenixModuleChannelSelectionControl();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.GreenLedButton = new System.Windows.Forms.RadioButton();
            this.RedLedButton = new System.Windows.Forms.RadioButton();
            this.FiftyVoltButton = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.DualCh1_2CheckBox = new System.Windows.Forms.CheckBox();
            this.DualCh3_4CheckBox = new System.Windows.Forms.CheckBox();
            this.DualCh5_6CheckBox = new System.Windows.Forms.CheckBox();
            this.DualCh7_8CheckBox = new System.Windows.Forms.CheckBox();
            this.DualCh9_10CheckBox = new System.Windows.Forms.CheckBox();
            this.DualCh11_12CheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.Pod1CheckBox = new System.Windows.Forms.CheckBox();
            this.Pod2CheckBox = new System.Windows.Forms.CheckBox();
            this.Pod3CheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.FiveVoltCheckBox = new System.Windows.Forms.CheckBox();
            this.ThreeVoltCheckBox = new System.Windows.Forms.CheckBox();
            this.WriteFrontPanelSpiChainButton = new System.Windows.Forms.Button();
            this.MainDspTestTabPage = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.MainDSPRevision = new System.Windows.Forms.Label();
            this.FlashMainDSPButton = new System.Windows.Forms.Button();
            this.RebootAfterMainDspFlashCheckBox = new System.Windows.Forms.CheckBox();
            this.DDR2MemoryTestsGroupBox = new System.Windows.Forms.GroupBox();
            this.MemoryFillTestButton = new System.Windows.Forms.RadioButton();
            this.MemoryAddressTestButton = new System.Windows.Forms.RadioButton();
            this.MemoryWalkingTestButton = new System.Windows.Forms.RadioButton();
            this.MemoryByteStrobeTestButton = new System.Windows.Forms.RadioButton();
            this.StartAddressLabel = new System.Windows.Forms.Label();
            this.DDR2MemoryStartAddress = new ProductionTestControlsLib.NumericTextBox();
            this.LengthLabel = new System.Windows.Forms.Label();
            this.DDR2MemoryAddressLength = new ProductionTestControlsLib.NumericTextBox();
            this.StartDDR2MemoryTestButton = new System.Windows.Forms.Button();
            this.DACADCTestTabPage = new System.Windows.Forms.TabPage();
            this.label10 = new System.Windows.Forms.Label();
            this.DACADCChannelComboBox = new System.Windows.Forms.ComboBox();
            this.DACCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.DACGainValue = new ProductionTestControlsLib.NumericTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.DACOffsetValue = new ProductionTestControlsLib.NumericTextBox();
            this.ReadDACButton = new System.Windows.Forms.Button();
            this.WriteDACButton = new System.Windows.Forms.Button();
            this.ADCCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.DACADCRanges = new ProductionTestControlsLib.PhoenixModuleRangeSelectionControl();
            this.label14 = new System.Windows.Forms.Label();
            this.ADCGainCoeff = new ProductionTestControlsLib.NumericTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.ADCOffsetCoeff = new ProductionTestControlsLib.NumericTextBox();
            this.ReadADCCoeffButton = new System.Windows.Forms.Button();
            this.WriteADCCoeffButton = new System.Windows.Forms.Button();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.FrontEndRadioButton = new System.Windows.Forms.RadioButton();
            this.VrefConnectedRadioButton = new System.Windows.Forms.RadioButton();
            this.VrefSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.EncoderBasedConversionsRadioButton = new System.Windows.Forms.RadioButton();
            this.TimerBasedConversionsRadioButton = new System.Windows.Forms.RadioButton();
            this.ConversionRateHz = new ProductionTestControlsLib.NumericTextBox();
            this.ADCUpdate = new System.Windows.Forms.Button();
            this.ADCConfigStatusTextBox = new System.Windows.Forms.TextBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.OneShotReadAdcSampleButton = new System.Windows.Forms.Button();
            this.ContinuousReadAdcSampleButton = new System.Windows.Forms.Button();
            this.ContinuousAdcSampleUpdateRateComboBox = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.ADCSample = new System.Windows.Forms.Label();
            this.EthernetTestTabPage = new System.Windows.Forms.TabPage();
            this.PingPhoenixButton = new System.Windows.Forms.Button();
            this.FlushArpCacheButton = new System.Windows.Forms.Button();
            this.TedsPodsTestTabPage = new System.Windows.Forms.TabPage();
            this.EncoderTestTabPage = new System.Windows.Forms.TabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.EncoderDSPRevision = new System.Windows.Forms.Label();
            this.FlashEncoderDSPButton = new System.Windows.Forms.Button();
            this.RebootAfterEncoderDspFlashCheckBox = new System.Windows.Forms.CheckBox();
            this.PCIEBusTestTabPage = new System.Windows.Forms.TabPage();
            this.I2CTestTabPage = new System.Windows.Forms.TabPage();
            this.USBTestTabPage = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.OutputListBoxControl = new ProductionTestControlsLib.OutputListBoxControl();
            this.CalibrationBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.BoardTestBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.DigCalBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoltageToleranceTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourceVoltageToleranceTrackBar)).BeginInit();
            this.ProductionTestToolStrip.SuspendLayout();
            this.ProductionTestStatusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ProductionTestTabControl.SuspendLayout();
            this.BoardIdentityTabPage.SuspendLayout();
            this.grpBoardAccess.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.grpExpIdentity.SuspendLayout();
            this.CalibrationTabPage.SuspendLayout();
            this.CalibrationTabControl.SuspendLayout();
            this.AnalogCalTabPage.SuspendLayout();
            this.grpChannels.SuspendLayout();
            this.CalibrationRangeType.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.DigitalCalTabPage.SuspendLayout();
            this.DigCompGroupBox.SuspendLayout();
            this.BoardTestsTabPage.SuspendLayout();
            this.BoardTestsTabControl.SuspendLayout();
            this.FPGATestTabPage.SuspendLayout();
            this.FPGARegistersGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.MainDspTestTabPage.SuspendLayout();
            this.DDR2MemoryTestsGroupBox.SuspendLayout();
            this.DACADCTestTabPage.SuspendLayout();
            this.DACCalibrationGroupBox.SuspendLayout();
            this.ADCCalibrationGroupBox.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.EthernetTestTabPage.SuspendLayout();
            this.EncoderTestTabPage.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProductionTestMainMenu
            // 
            this.ProductionTestMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuItemFile,
            this.MenuItemHelp});
            // 
            // MenuItemFile
            // 
            this.MenuItemFile.Index = 0;
            this.MenuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuItemUnitTest,
            this.MenuItemClose});
            this.MenuItemFile.Text = "&File";
            // 
            // MenuItemUnitTest
            // 
            this.MenuItemUnitTest.Index = 0;
            this.MenuItemUnitTest.Text = "Curve fit &unit test";
            this.MenuItemUnitTest.Click += new System.EventHandler(this.MenuItemUnitTest_Click);
            // 
            // MenuItemClose
            // 
            this.MenuItemClose.Index = 1;
            this.MenuItemClose.Text = "&Close";
            this.MenuItemClose.Click += new System.EventHandler(this.MenuItemClose_Click);
            // 
            // MenuItemHelp
            // 
            this.MenuItemHelp.Index = 1;
            this.MenuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuItemAbout});
            this.MenuItemHelp.Text = "&Help";
            // 
            // MenuItemAbout
            // 
            this.MenuItemAbout.Index = 0;
            this.MenuItemAbout.Text = "&About";
            this.MenuItemAbout.Click += new System.EventHandler(this.MenuItemAbout_Click);
            // 
            // ProductionTestToolStrip
            // 
            this.ProductionTestToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConfigurationButton,
            this.AccessKeyButton,
            this.ConnectButton,
            this.DisconnectButton,
            this.RebootButton,
            this.ViewLogFilesButton,
            this.CoefficentSnapshotButton});
            this.ProductionTestToolStrip.Name = "ProductionTestToolStrip";
            this.ProductionTestToolStrip.TabIndex = 2;
            // 
            // ConfigurationButton
            // 
            this.ConfigurationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ConfigurationButton.Name = "ConfigurationButton";
            this.ConfigurationButton.Text = "Configuration";
            this.ConfigurationButton.Click += new System.EventHandler(this.ConfigurationButton_Click);
            // 
            // AccessKeyButton
            // 
            this.AccessKeyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AccessKeyButton.Name = "AccessKeyButton";
            this.AccessKeyButton.Text = "Access Key";
            this.AccessKeyButton.Click += new System.EventHandler(this.AccessKeyButton_Click);
            // 
            // ConnectButton
            // 
            this.ConnectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ConnectButton.Name = "ConnectButton";
            this.ConnectButton.Text = "Connect";
            this.ConnectButton.Click += new System.EventHandler(this.ConnectButton_Click);
            // 
            // DisconnectButton
            // 
            this.DisconnectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DisconnectButton.Name = "DisconnectButton";
            this.DisconnectButton.Text = "Disconnect";
            this.DisconnectButton.Visible = false;
            this.DisconnectButton.Click += new System.EventHandler(this.DisconnectButton_Click);
            // 
            // RebootButton
            // 
            this.RebootButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.RebootButton.Enabled = false;
            this.RebootButton.Name = "RebootButton";
            this.RebootButton.Text = "Reboot";
            this.RebootButton.Click += new System.EventHandler(this.RebootButton_Click);
            // 
            // ViewLogFilesButton
            // 
            this.ViewLogFilesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ViewLogFilesButton.Name = "ViewLogFilesButton";
            this.ViewLogFilesButton.Text = "View Log Files";
            this.ViewLogFilesButton.Click += new System.EventHandler(this.ViewLogFilesButton_Click);
            // 
            // CoefficentSnapshotButton
            // 
            this.CoefficentSnapshotButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.CoefficentSnapshotButton.Enabled = false;
            this.CoefficentSnapshotButton.Name = "CoefficentSnapshotButton";
            this.CoefficentSnapshotButton.Text = "Coefficient Snapshot";
            this.CoefficentSnapshotButton.Click += new System.EventHandler(this.CoefficentSnapshotButton_Click);
            // 
            // ProductionTestStatusStrip
            // 
            this.ProductionTestStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ProductionTestStatusLabel,
            this.ProductionTestProgressBar,
            this.ProductionTestProgressStatusLabel});
            this.ProductionTestStatusStrip.Name = "ProductionTestStatusStrip";
            this.ProductionTestStatusStrip.TabIndex = 3;
            // 
            // ProductionTestStatusLabel
            // 
            this.ProductionTestStatusLabel.Name = "ProductionTestStatusLabel";
            this.ProductionTestStatusLabel.Spring = true;
            this.ProductionTestStatusLabel.Text = "Ready";
            this.ProductionTestStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProductionTestProgressBar
            // 
            this.ProductionTestProgressBar.Name = "ProductionTestProgressBar";
            this.ProductionTestProgressBar.Visible = false;
            // 
            // ProductionTestProgressStatusLabel
            // 
            this.ProductionTestProgressStatusLabel.Name = "ProductionTestProgressStatusLabel";
            this.ProductionTestProgressStatusLabel.Visible = false;
            // 
            // DDR2MemoryContextMenuStrip
            // 
            this.DDR2MemoryContextMenuStrip.Name = "DDR2MemoryContextMenuStrip";
            this.DDR2MemoryContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.DDR2MemoryContextMenuStrip_Opening);
            this.DDR2MemoryContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DDR2MemoryContextMenuStrip_ItemClicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ProductionTestTabControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1000, 440);
            this.panel1.TabIndex = 1;
            // 
            // ProductionTestTabControl
            // 
            this.ProductionTestTabControl.Controls.Add(this.BoardIdentityTabPage);
            this.ProductionTestTabControl.Controls.Add(this.CalibrationTabPage);
            this.ProductionTestTabControl.Controls.Add(this.BoardTestsTabPage);
            this.ProductionTestTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProductionTestTabControl.Enabled = false;
            this.ProductionTestTabControl.Name = "ProductionTestTabControl";
            this.ProductionTestTabControl.TabIndex = 0;
            this.ProductionTestTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.ProductionTestTabControl_Selected);
            this.ProductionTestTabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.ProductionTestTabControl_Deselected);
            // 
            // BoardIdentityTabPage
            // 
            this.BoardIdentityTabPage.Controls.Add(this.MacAddressLabel);
            this.BoardIdentityTabPage.Controls.Add(this.MACAddress);
            this.BoardIdentityTabPage.Controls.Add(this.label29);
            this.BoardIdentityTabPage.Controls.Add(this.MACAddress2);
            this.BoardIdentityTabPage.Controls.Add(this.SerialNumberLabel);
            this.BoardIdentityTabPage.Controls.Add(this.SerialNumber);
            this.BoardIdentityTabPage.Controls.Add(this.ProductionDateLabel);
            this.BoardIdentityTabPage.Controls.Add(this.ProductionDate);
            this.BoardIdentityTabPage.Controls.Add(this.label27);
            this.BoardIdentityTabPage.Controls.Add(this.EngineeringChangeOrder);
            this.BoardIdentityTabPage.Controls.Add(this.label18);
            this.BoardIdentityTabPage.Controls.Add(this.ProductModificationNumber);
            this.BoardIdentityTabPage.Controls.Add(this.grpBoardAccess);
            this.BoardIdentityTabPage.Controls.Add(this.RebootAfterBoardIdentityFlashCheckBox);
            this.BoardIdentityTabPage.Controls.Add(this.FlashBoardIdentityButton);
            this.BoardIdentityTabPage.Controls.Add(this.groupBox8);
            this.BoardIdentityTabPage.Controls.Add(this.grpExpIdentity);
            this.BoardIdentityTabPage.Name = "BoardIdentityTabPage";
            this.BoardIdentityTabPage.TabIndex = 0;
            this.BoardIdentityTabPage.Text = "Board Identity";
            // 
            // MacAddressLabel
            // 
            this.MacAddressLabel.Location = new System.Drawing.Point(10, 15);
            this.MacAddressLabel.Name = "MacAddressLabel";
            this.MacAddressLabel.Size = new System.Drawing.Size(120, 20);
            this.MacAddressLabel.TabIndex = 0;
            this.MacAddressLabel.Text = "MAC Address";
            // 
            // MACAddress
            // 
            this.MACAddress.Location = new System.Drawing.Point(140, 10);
            this.MACAddress.Name = "MACAddress";
            this.MACAddress.Size = new System.Drawing.Size(240, 27);
            this.MACAddress.TabIndex = 1;
            this.MACAddress.MACAddressChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(10, 50);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(120, 20);
            this.label29.TabIndex = 2;
            this.label29.Text = "MAC Address 2";
            // 
            // MACAddress2
            // 
            this.MACAddress2.Location = new System.Drawing.Point(140, 45);
            this.MACAddress2.Name = "MACAddress2";
            this.MACAddress2.Size = new System.Drawing.Size(240, 27);
            this.MACAddress2.TabIndex = 3;
            this.MACAddress2.MACAddressChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // SerialNumberLabel
            // 
            this.SerialNumberLabel.Location = new System.Drawing.Point(10, 85);
            this.SerialNumberLabel.Name = "SerialNumberLabel";
            this.SerialNumberLabel.Size = new System.Drawing.Size(120, 20);
            this.SerialNumberLabel.TabIndex = 4;
            this.SerialNumberLabel.Text = "Serial Number";
            // 
            // SerialNumber
            // 
            this.SerialNumber.Location = new System.Drawing.Point(140, 82);
            this.SerialNumber.Name = "SerialNumber";
            this.SerialNumber.Size = new System.Drawing.Size(120, 20);
            this.SerialNumber.TabIndex = 5;
            this.SerialNumber.Text = "";
            this.SerialNumber.TextChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // ProductionDateLabel
            // 
            this.ProductionDateLabel.Location = new System.Drawing.Point(10, 115);
            this.ProductionDateLabel.Name = "ProductionDateLabel";
            this.ProductionDateLabel.Size = new System.Drawing.Size(120, 20);
            this.ProductionDateLabel.TabIndex = 6;
            this.ProductionDateLabel.Text = "Production Date";
            // 
            // ProductionDate
            // 
            this.ProductionDate.Location = new System.Drawing.Point(140, 112);
            this.ProductionDate.Name = "ProductionDate";
            this.ProductionDate.Size = new System.Drawing.Size(200, 20);
            this.ProductionDate.TabIndex = 7;
            this.ProductionDate.ValueChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(10, 145);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(130, 20);
            this.label27.TabIndex = 8;
            this.label27.Text = "Engineering Change Order";
            // 
            // EngineeringChangeOrder
            // 
            this.EngineeringChangeOrder.Location = new System.Drawing.Point(140, 142);
            this.EngineeringChangeOrder.Name = "EngineeringChangeOrder";
            this.EngineeringChangeOrder.Size = new System.Drawing.Size(120, 20);
            this.EngineeringChangeOrder.TabIndex = 9;
            this.EngineeringChangeOrder.Text = "";
            this.EngineeringChangeOrder.TextChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(10, 175);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(130, 20);
            this.label18.TabIndex = 10;
            this.label18.Text = "Product Modification";
            // 
            // ProductModificationNumber
            // 
            this.ProductModificationNumber.Location = new System.Drawing.Point(140, 172);
            this.ProductModificationNumber.Name = "ProductModificationNumber";
            this.ProductModificationNumber.Size = new System.Drawing.Size(120, 20);
            this.ProductModificationNumber.TabIndex = 11;
            this.ProductModificationNumber.Text = "";
            this.ProductModificationNumber.TextChanged += new System.EventHandler(this.BoardInformation_Changed);
            // 
            // grpBoardAccess
            // 
            this.grpBoardAccess.Controls.Add(this.AllAccessRadioButton);
            this.grpBoardAccess.Controls.Add(this.SlaveOnlyAccessRadioButton);
            this.grpBoardAccess.Location = new System.Drawing.Point(10, 205);
            this.grpBoardAccess.Name = "grpBoardAccess";
            this.grpBoardAccess.Size = new System.Drawing.Size(250, 50);
            this.grpBoardAccess.TabIndex = 12;
            this.grpBoardAccess.TabStop = false;
            this.grpBoardAccess.Text = "Board Access";
            // 
            // AllAccessRadioButton
            // 
            this.AllAccessRadioButton.Checked = true;
            this.AllAccessRadioButton.Location = new System.Drawing.Point(10, 20);
            this.AllAccessRadioButton.Name = "AllAccessRadioButton";
            this.AllAccessRadioButton.Size = new System.Drawing.Size(100, 20);
            this.AllAccessRadioButton.TabIndex = 0;
            this.AllAccessRadioButton.Text = "All Access";
            // 
            // SlaveOnlyAccessRadioButton
            // 
            this.SlaveOnlyAccessRadioButton.Location = new System.Drawing.Point(120, 20);
            this.SlaveOnlyAccessRadioButton.Name = "SlaveOnlyAccessRadioButton";
            this.SlaveOnlyAccessRadioButton.Size = new System.Drawing.Size(100, 20);
            this.SlaveOnlyAccessRadioButton.TabIndex = 1;
            this.SlaveOnlyAccessRadioButton.Text = "Slave Only";
            this.SlaveOnlyAccessRadioButton.CheckedChanged += new System.EventHandler(this.SlaveOnlyAccessRadioButton_CheckedChanged);
            // 
            // RebootAfterBoardIdentityFlashCheckBox
            // 
            this.RebootAfterBoardIdentityFlashCheckBox.Location = new System.Drawing.Point(10, 265);
            this.RebootAfterBoardIdentityFlashCheckBox.Name = "RebootAfterBoardIdentityFlashCheckBox";
            this.RebootAfterBoardIdentityFlashCheckBox.Size = new System.Drawing.Size(150, 20);
            this.RebootAfterBoardIdentityFlashCheckBox.TabIndex = 13;
            this.RebootAfterBoardIdentityFlashCheckBox.Text = "Reboot after flash";
            // 
            // FlashBoardIdentityButton
            // 
            this.FlashBoardIdentityButton.Location = new System.Drawing.Point(10, 290);
            this.FlashBoardIdentityButton.Name = "FlashBoardIdentityButton";
            this.FlashBoardIdentityButton.Size = new System.Drawing.Size(150, 28);
            this.FlashBoardIdentityButton.TabIndex = 14;
            this.FlashBoardIdentityButton.Text = "Flash Board Identity";
            this.FlashBoardIdentityButton.Click += new System.EventHandler(this.FlashBoardIdentityButton_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.btnViewMAC);
            this.groupBox8.Controls.Add(this.btnCreateBinary);
            this.groupBox8.Controls.Add(this.lblMacPassword);
            this.groupBox8.Controls.Add(this.txtMACPassword);
            this.groupBox8.Location = new System.Drawing.Point(420, 10);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(300, 120);
            this.groupBox8.TabIndex = 15;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Used MAC Addresses";
            // 
            // btnViewMAC
            // 
            this.btnViewMAC.Location = new System.Drawing.Point(10, 20);
            this.btnViewMAC.Name = "btnViewMAC";
            this.btnViewMAC.Size = new System.Drawing.Size(130, 28);
            this.btnViewMAC.TabIndex = 0;
            this.btnViewMAC.Text = "View MAC List";
            this.btnViewMAC.Click += new System.EventHandler(this.btnViewMAC_Click);
            // 
            // btnCreateBinary
            // 
            this.btnCreateBinary.Location = new System.Drawing.Point(150, 20);
            this.btnCreateBinary.Name = "btnCreateBinary";
            this.btnCreateBinary.Size = new System.Drawing.Size(130, 28);
            this.btnCreateBinary.TabIndex = 1;
            this.btnCreateBinary.Text = "Create MAC List";
            this.btnCreateBinary.Visible = false;
            this.btnCreateBinary.Click += new System.EventHandler(this.btnCreateBinary_Click);
            // 
            // lblMacPassword
            // 
            this.lblMacPassword.Location = new System.Drawing.Point(10, 60);
            this.lblMacPassword.Name = "lblMacPassword";
            this.lblMacPassword.Size = new System.Drawing.Size(130, 20);
            this.lblMacPassword.TabIndex = 2;
            this.lblMacPassword.Text = "Override password";
            this.lblMacPassword.Visible = false;
            // 
            // txtMACPassword
            // 
            this.txtMACPassword.Location = new System.Drawing.Point(150, 58);
            this.txtMACPassword.Name = "txtMACPassword";
            this.txtMACPassword.PasswordChar = '*';
            this.txtMACPassword.Size = new System.Drawing.Size(130, 20);
            this.txtMACPassword.TabIndex = 3;
            this.txtMACPassword.Visible = false;
            // 
            // grpExpIdentity
            // 
            this.grpExpIdentity.Controls.Add(this.label31);
            this.grpExpIdentity.Controls.Add(this.cboBoard);
            this.grpExpIdentity.Controls.Add(this.SetBoardInfo);
            this.grpExpIdentity.Enabled = false;
            this.grpExpIdentity.Location = new System.Drawing.Point(420, 140);
            this.grpExpIdentity.Name = "grpExpIdentity";
            this.grpExpIdentity.Size = new System.Drawing.Size(300, 60);
            this.grpExpIdentity.TabIndex = 16;
            this.grpExpIdentity.TabStop = false;
            this.grpExpIdentity.Text = "C3-VI Board Identity";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(10, 25);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(50, 20);
            this.label31.TabIndex = 0;
            this.label31.Text = "Board";
            // 
            // cboBoard
            // 
            this.cboBoard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoard.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cboBoard.Location = new System.Drawing.Point(60, 22);
            this.cboBoard.Name = "cboBoard";
            this.cboBoard.Size = new System.Drawing.Size(60, 20);
            this.cboBoard.TabIndex = 1;
            this.cboBoard.SelectedIndex = 0;
            // 
            // SetBoardInfo
            // 
            this.SetBoardInfo.Location = new System.Drawing.Point(150, 20);
            this.SetBoardInfo.Name = "SetBoardInfo";
            this.SetBoardInfo.Size = new System.Drawing.Size(130, 28);
            this.SetBoardInfo.TabIndex = 2;
            this.SetBoardInfo.Text = "Set Board Info";
            this.SetBoardInfo.Click += new System.EventHandler(this.SetBoardInfo_Click);
            // 
            // CalibrationTabPage
            // 
            this.CalibrationTabPage.Controls.Add(this.CalibrationTabControl);
            this.CalibrationTabPage.Name = "CalibrationTabPage";
            this.CalibrationTabPage.TabIndex = 1;
            this.CalibrationTabPage.Text = "Calibration";
            // 
            // CalibrationTabControl
            // 
            this.CalibrationTabControl.Controls.Add(this.AnalogCalTabPage);
            this.CalibrationTabControl.Controls.Add(this.DigitalCalTabPage);
            this.CalibrationTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CalibrationTabControl.Name = "CalibrationTabControl";
            this.CalibrationTabControl.TabIndex = 0;
            this.CalibrationTabControl.SelectedIndexChanged += new System.EventHandler(this.CalibrationTabControl_SelectedIndexChanged);
            // 
            // AnalogCalTabPage
            // 
            this.AnalogCalTabPage.Controls.Add(this.grpChannels);
            this.AnalogCalTabPage.Controls.Add(this.CalibrationRangeType);
            this.AnalogCalTabPage.Controls.Add(this.lblCalTarget);
            this.AnalogCalTabPage.Controls.Add(this.cboCalTarget);
            this.AnalogCalTabPage.Controls.Add(this.label2);
            this.AnalogCalTabPage.Controls.Add(this.LastCalibrationDate);
            this.AnalogCalTabPage.Controls.Add(this.label3);
            this.AnalogCalTabPage.Controls.Add(this.LastCalibratorInitials);
            this.AnalogCalTabPage.Controls.Add(this.VerifyComponentTolerance);
            this.AnalogCalTabPage.Controls.Add(this.VerifyOnlyCheckBox);
            this.AnalogCalTabPage.Controls.Add(this.CheckLinearization);
            this.AnalogCalTabPage.Controls.Add(this.RebootAfterCalCheckBox);
            this.AnalogCalTabPage.Controls.Add(this.StopOnVerificationErrorCheckBox);
            this.AnalogCalTabPage.Controls.Add(this.StopOnCalibrationWarningCheckBox);
            this.AnalogCalTabPage.Controls.Add(this.StartCalibrationButton);
            this.AnalogCalTabPage.Controls.Add(this.StopCalibrationButton);
            this.AnalogCalTabPage.Controls.Add(this.groupBox7);
            this.AnalogCalTabPage.Controls.Add(this.groupBox13);
            this.AnalogCalTabPage.Name = "AnalogCalTabPage";
            this.AnalogCalTabPage.TabIndex = 0;
            this.AnalogCalTabPage.Text = "Analog Calibration";
            // 
            // grpChannels
            // 
            this.grpChannels.Controls.Add(this.CalibrationChannels);
            this.grpChannels.Location = new System.Drawing.Point(10, 5);
            this.grpChannels.Name = "grpChannels";
            this.grpChannels.Size = new System.Drawing.Size(180, 185);
            this.grpChannels.TabIndex = 0;
            this.grpChannels.TabStop = false;
            this.grpChannels.Text = "Channels";
            // 
            // CalibrationChannels
            // 
            this.CalibrationChannels.Location = new System.Drawing.Point(7, 15);
            this.CalibrationChannels.Name = "CalibrationChannels";
            this.CalibrationChannels.Size = new System.Drawing.Size(166, 164);
            this.CalibrationChannels.TabIndex = 0;
            this.CalibrationChannels.AfterChecked += new System.EventHandler(this.CalibrationChannels_AfterChecked);
            // 
            // CalibrationRangeType
            // 
            this.CalibrationRangeType.Controls.Add(this.CalibrationRanges);
            this.CalibrationRangeType.Location = new System.Drawing.Point(200, 5);
            this.CalibrationRangeType.Name = "CalibrationRangeType";
            this.CalibrationRangeType.Size = new System.Drawing.Size(165, 95);
            this.CalibrationRangeType.TabIndex = 1;
            this.CalibrationRangeType.TabStop = false;
            this.CalibrationRangeType.Text = "Ranges";
            // 
            // CalibrationRanges
            // 
            this.CalibrationRanges.Location = new System.Drawing.Point(8, 15);
            this.CalibrationRanges.Name = "CalibrationRanges";
            this.CalibrationRanges.Size = new System.Drawing.Size(148, 73);
            this.CalibrationRanges.TabIndex = 0;
            // 
            // lblCalTarget
            // 
            this.lblCalTarget.Location = new System.Drawing.Point(200, 110);
            this.lblCalTarget.Name = "lblCalTarget";
            this.lblCalTarget.Size = new System.Drawing.Size(110, 20);
            this.lblCalTarget.TabIndex = 2;
            this.lblCalTarget.Text = "Calibration Target";
            this.lblCalTarget.Visible = false;
            // 
            // cboCalTarget
            // 
            this.cboCalTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCalTarget.Items.AddRange(new object[] {
            "C3-MP",
            "C3-VI 1",
            "C3-VI 2"});
            this.cboCalTarget.Location = new System.Drawing.Point(200, 130);
            this.cboCalTarget.Name = "cboCalTarget";
            this.cboCalTarget.Size = new System.Drawing.Size(120, 20);
            this.cboCalTarget.TabIndex = 3;
            this.cboCalTarget.Visible = false;
            this.cboCalTarget.SelectedIndex = 0;
            this.cboCalTarget.SelectedIndexChanged += new System.EventHandler(this.cboCalTarget_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(380, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "Last calibrated";
            // 
            // LastCalibrationDate
            // 
            this.LastCalibrationDate.Location = new System.Drawing.Point(480, 10);
            this.LastCalibrationDate.Name = "LastCalibrationDate";
            this.LastCalibrationDate.Size = new System.Drawing.Size(200, 20);
            this.LastCalibrationDate.TabIndex = 5;
            this.LastCalibrationDate.Text = "Unknown";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(380, 35);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "Calibrated by";
            // 
            // LastCalibratorInitials
            // 
            this.LastCalibratorInitials.Location = new System.Drawing.Point(480, 35);
            this.LastCalibratorInitials.Name = "LastCalibratorInitials";
            this.LastCalibratorInitials.Size = new System.Drawing.Size(100, 20);
            this.LastCalibratorInitials.TabIndex = 7;
            this.LastCalibratorInitials.Text = "???";
            // 
            // VerifyComponentTolerance
            // 
            this.VerifyComponentTolerance.Location = new System.Drawing.Point(380, 65);
            this.VerifyComponentTolerance.Name = "VerifyComponentTolerance";
            this.VerifyComponentTolerance.Size = new System.Drawing.Size(195, 20);
            this.VerifyComponentTolerance.TabIndex = 8;
            this.VerifyComponentTolerance.Text = "Verify component tolerance";
            // 
            // VerifyOnlyCheckBox
            // 
            this.VerifyOnlyCheckBox.Location = new System.Drawing.Point(380, 87);
            this.VerifyOnlyCheckBox.Name = "VerifyOnlyCheckBox";
            this.VerifyOnlyCheckBox.Size = new System.Drawing.Size(195, 20);
            this.VerifyOnlyCheckBox.TabIndex = 9;
            this.VerifyOnlyCheckBox.Text = "Verify only";
            // 
            // CheckLinearization
            // 
            this.CheckLinearization.Location = new System.Drawing.Point(380, 109);
            this.CheckLinearization.Name = "CheckLinearization";
            this.CheckLinearization.Size = new System.Drawing.Size(195, 20);
            this.CheckLinearization.TabIndex = 10;
            this.CheckLinearization.Text = "Check linearization";
            // 
            // RebootAfterCalCheckBox
            // 
            this.RebootAfterCalCheckBox.Location = new System.Drawing.Point(580, 65);
            this.RebootAfterCalCheckBox.Name = "RebootAfterCalCheckBox";
            this.RebootAfterCalCheckBox.Size = new System.Drawing.Size(195, 20);
            this.RebootAfterCalCheckBox.TabIndex = 11;
            this.RebootAfterCalCheckBox.Text = "Reboot after calibration";
            // 
            // StopOnVerificationErrorCheckBox
            // 
            this.StopOnVerificationErrorCheckBox.Location = new System.Drawing.Point(580, 87);
            this.StopOnVerificationErrorCheckBox.Name = "StopOnVerificationErrorCheckBox";
            this.StopOnVerificationErrorCheckBox.Size = new System.Drawing.Size(195, 20);
            this.StopOnVerificationErrorCheckBox.TabIndex = 12;
            this.StopOnVerificationErrorCheckBox.Text = "Stop on verification error";
            // 
            // StopOnCalibrationWarningCheckBox
            // 
            this.StopOnCalibrationWarningCheckBox.Location = new System.Drawing.Point(580, 109);
            this.StopOnCalibrationWarningCheckBox.Name = "StopOnCalibrationWarningCheckBox";
            this.StopOnCalibrationWarningCheckBox.Size = new System.Drawing.Size(195, 20);
            this.StopOnCalibrationWarningCheckBox.TabIndex = 13;
            this.StopOnCalibrationWarningCheckBox.Text = "Stop on calibration warning";
            // 
            // StartCalibrationButton
            // 
            this.StartCalibrationButton.Location = new System.Drawing.Point(380, 140);
            this.StartCalibrationButton.Name = "StartCalibrationButton";
            this.StartCalibrationButton.Size = new System.Drawing.Size(140, 28);
            this.StartCalibrationButton.TabIndex = 14;
            this.StartCalibrationButton.Text = "Start Calibration";
            this.StartCalibrationButton.Click += new System.EventHandler(this.StartCalibrationBtn_Click);
            // 
            // StopCalibrationButton
            // 
            this.StopCalibrationButton.Location = new System.Drawing.Point(380, 140);
            this.StopCalibrationButton.Name = "StopCalibrationButton";
            this.StopCalibrationButton.Size = new System.Drawing.Size(140, 28);
            this.StopCalibrationButton.TabIndex = 15;
            this.StopCalibrationButton.Text = "Stop Calibration";
            this.StopCalibrationButton.Visible = false;
            this.StopCalibrationButton.Click += new System.EventHandler(this.StopCalibrationButton_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.VoltageToleranceTrackBar);
            this.groupBox7.Controls.Add(this.PointOnePercentLabel);
            this.groupBox7.Controls.Add(this.PointTwoPercentLabel);
            this.groupBox7.Controls.Add(this.PointFivePercentLabel);
            this.groupBox7.Controls.Add(this.OnePercentLabel);
            this.groupBox7.Controls.Add(this.TwoPercentLabel);
            this.groupBox7.Controls.Add(this.ThreePercentLabel);
            this.groupBox7.Controls.Add(this.FourPercentLabel);
            this.groupBox7.Controls.Add(this.FivePercentLabel);
            this.groupBox7.Controls.Add(this.SixPercentLabel);
            this.groupBox7.Controls.Add(this.SevenPercentLabel);
            this.groupBox7.Controls.Add(this.EightPercentLabel);
            this.groupBox7.Controls.Add(this.NinePercentLabel);
            this.groupBox7.Controls.Add(this.TenPercentLabel);
            this.groupBox7.Location = new System.Drawing.Point(10, 195);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(640, 75);
            this.groupBox7.TabIndex = 16;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Output voltage verification tolerance (+/-)";
            // 
            // VoltageToleranceTrackBar
            // 
            this.VoltageToleranceTrackBar.AutoSize = false;
            this.VoltageToleranceTrackBar.Enabled = false;
            this.VoltageToleranceTrackBar.Location = new System.Drawing.Point(5, 15);
            this.VoltageToleranceTrackBar.Maximum = 12;
            this.VoltageToleranceTrackBar.Name = "VoltageToleranceTrackBar";
            this.VoltageToleranceTrackBar.Size = new System.Drawing.Size(630, 30);
            this.VoltageToleranceTrackBar.TabIndex = 0;
            this.VoltageToleranceTrackBar.Scroll += new System.EventHandler(this.VoltageToleranceTrackBar_Scroll);
            // 
            // PointOnePercentLabel
            // 
            this.PointOnePercentLabel.Location = new System.Drawing.Point(5, 50);
            this.PointOnePercentLabel.Name = "PointOnePercentLabel";
            this.PointOnePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.PointOnePercentLabel.TabIndex = 1;
            this.PointOnePercentLabel.Text = "0.1%";
            // 
            // PointTwoPercentLabel
            // 
            this.PointTwoPercentLabel.Location = new System.Drawing.Point(53, 50);
            this.PointTwoPercentLabel.Name = "PointTwoPercentLabel";
            this.PointTwoPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.PointTwoPercentLabel.TabIndex = 2;
            this.PointTwoPercentLabel.Text = "0.2%";
            // 
            // PointFivePercentLabel
            // 
            this.PointFivePercentLabel.Location = new System.Drawing.Point(101, 50);
            this.PointFivePercentLabel.Name = "PointFivePercentLabel";
            this.PointFivePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.PointFivePercentLabel.TabIndex = 3;
            this.PointFivePercentLabel.Text = "0.5%";
            // 
            // OnePercentLabel
            // 
            this.OnePercentLabel.Location = new System.Drawing.Point(149, 50);
            this.OnePercentLabel.Name = "OnePercentLabel";
            this.OnePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.OnePercentLabel.TabIndex = 4;
            this.OnePercentLabel.Text = "1%";
            // 
            // TwoPercentLabel
            // 
            this.TwoPercentLabel.Location = new System.Drawing.Point(197, 50);
            this.TwoPercentLabel.Name = "TwoPercentLabel";
            this.TwoPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.TwoPercentLabel.TabIndex = 5;
            this.TwoPercentLabel.Text = "2%";
            // 
            // ThreePercentLabel
            // 
            this.ThreePercentLabel.Location = new System.Drawing.Point(245, 50);
            this.ThreePercentLabel.Name = "ThreePercentLabel";
            this.ThreePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.ThreePercentLabel.TabIndex = 6;
            this.ThreePercentLabel.Text = "3%";
            // 
            // FourPercentLabel
            // 
            this.FourPercentLabel.Location = new System.Drawing.Point(293, 50);
            this.FourPercentLabel.Name = "FourPercentLabel";
            this.FourPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.FourPercentLabel.TabIndex = 7;
            this.FourPercentLabel.Text = "4%";
            // 
            // FivePercentLabel
            // 
            this.FivePercentLabel.Location = new System.Drawing.Point(341, 50);
            this.FivePercentLabel.Name = "FivePercentLabel";
            this.FivePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.FivePercentLabel.TabIndex = 8;
            this.FivePercentLabel.Text = "5%";
            // 
            // SixPercentLabel
            // 
            this.SixPercentLabel.Location = new System.Drawing.Point(389, 50);
            this.SixPercentLabel.Name = "SixPercentLabel";
            this.SixPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.SixPercentLabel.TabIndex = 9;
            this.SixPercentLabel.Text = "6%";
            // 
            // SevenPercentLabel
            // 
            this.SevenPercentLabel.Location = new System.Drawing.Point(437, 50);
            this.SevenPercentLabel.Name = "SevenPercentLabel";
            this.SevenPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.SevenPercentLabel.TabIndex = 10;
            this.SevenPercentLabel.Text = "7%";
            // 
            // EightPercentLabel
            // 
            this.EightPercentLabel.Location = new System.Drawing.Point(485, 50);
            this.EightPercentLabel.Name = "EightPercentLabel";
            this.EightPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.EightPercentLabel.TabIndex = 11;
            this.EightPercentLabel.Text = "8%";
            // 
            // NinePercentLabel
            // 
            this.NinePercentLabel.Location = new System.Drawing.Point(533, 50);
            this.NinePercentLabel.Name = "NinePercentLabel";
            this.NinePercentLabel.Size = new System.Drawing.Size(46, 18);
            this.NinePercentLabel.TabIndex = 12;
            this.NinePercentLabel.Text = "9%";
            // 
            // TenPercentLabel
            // 
            this.TenPercentLabel.Location = new System.Drawing.Point(581, 50);
            this.TenPercentLabel.Name = "TenPercentLabel";
            this.TenPercentLabel.Size = new System.Drawing.Size(46, 18);
            this.TenPercentLabel.TabIndex = 13;
            this.TenPercentLabel.Text = "10%";
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.SourceVoltageToleranceTrackBar);
            this.groupBox13.Controls.Add(this.label10p);
            this.groupBox13.Controls.Add(this.label15p);
            this.groupBox13.Controls.Add(this.label20p);
            this.groupBox13.Controls.Add(this.label25p);
            this.groupBox13.Controls.Add(this.label30p);
            this.groupBox13.Controls.Add(this.label35p);
            this.groupBox13.Controls.Add(this.label40p);
            this.groupBox13.Location = new System.Drawing.Point(660, 195);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(290, 75);
            this.groupBox13.TabIndex = 17;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Source voltage verification tolerance (+/-)";
            // 
            // SourceVoltageToleranceTrackBar
            // 
            this.SourceVoltageToleranceTrackBar.AutoSize = false;
            this.SourceVoltageToleranceTrackBar.Enabled = false;
            this.SourceVoltageToleranceTrackBar.Location = new System.Drawing.Point(5, 15);
            this.SourceVoltageToleranceTrackBar.Maximum = 6;
            this.SourceVoltageToleranceTrackBar.Name = "SourceVoltageToleranceTrackBar";
            this.SourceVoltageToleranceTrackBar.Size = new System.Drawing.Size(280, 30);
            this.SourceVoltageToleranceTrackBar.TabIndex = 0;
            this.SourceVoltageToleranceTrackBar.Scroll += new System.EventHandler(this.SourceVoltageToleranceTrackBar_Scroll);
            // 
            // label10p
            // 
            this.label10p.Location = new System.Drawing.Point(5, 50);
            this.label10p.Name = "label10p";
            this.label10p.Size = new System.Drawing.Size(40, 18);
            this.label10p.TabIndex = 1;
            this.label10p.Text = "5%";
            // 
            // label15p
            // 
            this.label15p.Location = new System.Drawing.Point(45, 50);
            this.label15p.Name = "label15p";
            this.label15p.Size = new System.Drawing.Size(40, 18);
            this.label15p.TabIndex = 2;
            this.label15p.Text = "7.5%";
            // 
            // label20p
            // 
            this.label20p.Location = new System.Drawing.Point(85, 50);
            this.label20p.Name = "label20p";
            this.label20p.Size = new System.Drawing.Size(40, 18);
            this.label20p.TabIndex = 3;
            this.label20p.Text = "10%";
            // 
            // label25p
            // 
            this.label25p.Location = new System.Drawing.Point(125, 50);
            this.label25p.Name = "label25p";
            this.label25p.Size = new System.Drawing.Size(40, 18);
            this.label25p.TabIndex = 4;
            this.label25p.Text = "12.5%";
            // 
            // label30p
            // 
            this.label30p.Location = new System.Drawing.Point(165, 50);
            this.label30p.Name = "label30p";
            this.label30p.Size = new System.Drawing.Size(40, 18);
            this.label30p.TabIndex = 5;
            this.label30p.Text = "15%";
            // 
            // label35p
            // 
            this.label35p.Location = new System.Drawing.Point(205, 50);
            this.label35p.Name = "label35p";
            this.label35p.Size = new System.Drawing.Size(40, 18);
            this.label35p.TabIndex = 6;
            this.label35p.Text = "17.5%";
            // 
            // label40p
            // 
            this.label40p.Location = new System.Drawing.Point(245, 50);
            this.label40p.Name = "label40p";
            this.label40p.Size = new System.Drawing.Size(40, 18);
            this.label40p.TabIndex = 7;
            this.label40p.Text = "20%";
            // 
            // DigitalCalTabPage
            // 
            this.DigitalCalTabPage.Controls.Add(this.label35);
            this.DigitalCalTabPage.Controls.Add(this.LastDigCalDate);
            this.DigitalCalTabPage.Controls.Add(this.label36);
            this.DigitalCalTabPage.Controls.Add(this.LastDigCalInitials);
            this.DigitalCalTabPage.Controls.Add(this.RebootAfterDigCalCheckBox);
            this.DigitalCalTabPage.Controls.Add(this.StartDigCalButton);
            this.DigitalCalTabPage.Controls.Add(this.StopDigCalButton);
            this.DigitalCalTabPage.Controls.Add(this.DigCompGroupBox);
            this.DigitalCalTabPage.Name = "DigitalCalTabPage";
            this.DigitalCalTabPage.TabIndex = 1;
            this.DigitalCalTabPage.Text = "Digital Calibration";
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(10, 10);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(100, 20);
            this.label35.TabIndex = 0;
            this.label35.Text = "Last calibrated";
            // 
            // LastDigCalDate
            // 
            this.LastDigCalDate.Location = new System.Drawing.Point(110, 10);
            this.LastDigCalDate.Name = "LastDigCalDate";
            this.LastDigCalDate.Size = new System.Drawing.Size(200, 20);
            this.LastDigCalDate.TabIndex = 1;
            this.LastDigCalDate.Text = "Unknown";
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(10, 35);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(100, 20);
            this.label36.TabIndex = 2;
            this.label36.Text = "Calibrated by";
            // 
            // LastDigCalInitials
            // 
            this.LastDigCalInitials.Location = new System.Drawing.Point(110, 35);
            this.LastDigCalInitials.Name = "LastDigCalInitials";
            this.LastDigCalInitials.Size = new System.Drawing.Size(100, 20);
            this.LastDigCalInitials.TabIndex = 3;
            this.LastDigCalInitials.Text = "???";
            // 
            // RebootAfterDigCalCheckBox
            // 
            this.RebootAfterDigCalCheckBox.Location = new System.Drawing.Point(10, 65);
            this.RebootAfterDigCalCheckBox.Name = "RebootAfterDigCalCheckBox";
            this.RebootAfterDigCalCheckBox.Size = new System.Drawing.Size(200, 20);
            this.RebootAfterDigCalCheckBox.TabIndex = 4;
            this.RebootAfterDigCalCheckBox.Text = "Reboot after calibration";
            // 
            // StartDigCalButton
            // 
            this.StartDigCalButton.Location = new System.Drawing.Point(10, 95);
            this.StartDigCalButton.Name = "StartDigCalButton";
            this.StartDigCalButton.Size = new System.Drawing.Size(170, 28);
            this.StartDigCalButton.TabIndex = 5;
            this.StartDigCalButton.Text = "Start Digital Calibration";
            this.StartDigCalButton.Click += new System.EventHandler(this.StartDigCalButton_Click);
            // 
            // StopDigCalButton
            // 
            this.StopDigCalButton.Location = new System.Drawing.Point(10, 95);
            this.StopDigCalButton.Name = "StopDigCalButton";
            this.StopDigCalButton.Size = new System.Drawing.Size(170, 28);
            this.StopDigCalButton.TabIndex = 6;
            this.StopDigCalButton.Text = "Stop Digital Calibration";
            this.StopDigCalButton.Visible = false;
            this.StopDigCalButton.Click += new System.EventHandler(this.StopDigCalButton_Click);
            // 
            // DigCompGroupBox
            // 
            this.DigCompGroupBox.Controls.Add(this.ReadDigCalButton);
            this.DigCompGroupBox.Controls.Add(this.ZeroDigCalButton);
            this.DigCompGroupBox.Location = new System.Drawing.Point(330, 10);
            this.DigCompGroupBox.Name = "DigCompGroupBox";
            this.DigCompGroupBox.Size = new System.Drawing.Size(200, 100);
            this.DigCompGroupBox.TabIndex = 7;
            this.DigCompGroupBox.TabStop = false;
            this.DigCompGroupBox.Text = "Comparator edge registers";
            // 
            // ReadDigCalButton
            // 
            this.ReadDigCalButton.Location = new System.Drawing.Point(10, 25);
            this.ReadDigCalButton.Name = "ReadDigCalButton";
            this.ReadDigCalButton.Size = new System.Drawing.Size(80, 28);
            this.ReadDigCalButton.TabIndex = 0;
            this.ReadDigCalButton.Text = "Read";
            this.ReadDigCalButton.Click += new System.EventHandler(this.ReadDigCalButton_Click);
            // 
            // ZeroDigCalButton
            // 
            this.ZeroDigCalButton.Location = new System.Drawing.Point(100, 25);
            this.ZeroDigCalButton.Name = "ZeroDigCalButton";
            this.ZeroDigCalButton.Size = new System.Drawing.Size(80, 28);
            this.ZeroDigCalButton.TabIndex = 1;
            this.ZeroDigCalButton.Text = "Zero";
            this.ZeroDigCalButton.Click += new System.EventHandler(this.ZeroDigCalButton_Click);
            // 
            // BoardTestsTabPage
            // 
            this.BoardTestsTabPage.Controls.Add(this.BoardTestsTabControl);
            this.BoardTestsTabPage.Name = "BoardTestsTabPage";
            this.BoardTestsTabPage.TabIndex = 2;
            this.BoardTestsTabPage.Text = "Board Tests";
            // 
            // BoardTestsTabControl
            // 
            this.BoardTestsTabControl.Controls.Add(this.FPGATestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.MainDspTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.DACADCTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.EthernetTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.TedsPodsTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.EncoderTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.PCIEBusTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.I2CTestTabPage);
            this.BoardTestsTabControl.Controls.Add(this.USBTestTabPage);
            this.BoardTestsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BoardTestsTabControl.Name = "BoardTestsTabControl";
            this.BoardTestsTabControl.TabIndex = 0;
            this.BoardTestsTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.BoardTestsTabControl_Selected);
            this.BoardTestsTabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.BoardTestsTabControl_Deselected);
            // 
            // FPGATestTabPage
            // 
            this.FPGATestTabPage.Controls.Add(this.FPGARegistersGroupBox);
            this.FPGATestTabPage.Controls.Add(this.groupBox1);
            this.FPGATestTabPage.Controls.Add(this.label5);
            this.FPGATestTabPage.Controls.Add(this.FPGARevision);
            this.FPGATestTabPage.Controls.Add(this.FlashFPGAButton);
            this.FPGATestTabPage.Controls.Add(this.RebootAfterFpgaFlashCheckBox);
            this.FPGATestTabPage.Controls.Add(this.groupBox2);
            this.FPGATestTabPage.Name = "FPGATestTabPage";
            this.FPGATestTabPage.TabIndex = 0;
            this.FPGATestTabPage.Text = "FPGA";
            // 
            // FPGARegistersGroupBox
            // 
            this.FPGARegistersGroupBox.Controls.Add(this.FPGARegistersListBox);
            this.FPGARegistersGroupBox.Controls.Add(this.ReadFPGARegisterButton);
            this.FPGARegistersGroupBox.Controls.Add(this.label8);
            this.FPGARegistersGroupBox.Controls.Add(this.FPGARegisterValue);
            this.FPGARegistersGroupBox.Location = new System.Drawing.Point(10, 5);
            this.FPGARegistersGroupBox.Name = "FPGARegistersGroupBox";
            this.FPGARegistersGroupBox.Size = new System.Drawing.Size(200, 200);
            this.FPGARegistersGroupBox.TabIndex = 0;
            this.FPGARegistersGroupBox.TabStop = false;
            this.FPGARegistersGroupBox.Text = "FPGA Registers";
            // 
            // FPGARegistersListBox
            // 
            this.FPGARegistersListBox.Location = new System.Drawing.Point(10, 20);
            this.FPGARegistersListBox.Name = "FPGARegistersListBox";
            this.FPGARegistersListBox.Size = new System.Drawing.Size(80, 170);
            this.FPGARegistersListBox.TabIndex = 0;
            // 
            // ReadFPGARegisterButton
            // 
            this.ReadFPGARegisterButton.Location = new System.Drawing.Point(100, 20);
            this.ReadFPGARegisterButton.Name = "ReadFPGARegisterButton";
            this.ReadFPGARegisterButton.Size = new System.Drawing.Size(90, 28);
            this.ReadFPGARegisterButton.TabIndex = 1;
            this.ReadFPGARegisterButton.Text = "Read";
            this.ReadFPGARegisterButton.Click += new System.EventHandler(this.ReadFPGARegisterButton_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(100, 60);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(90, 20);
            this.label8.TabIndex = 2;
            this.label8.Text = "Value";
            // 
            // FPGARegisterValue
            // 
            this.FPGARegisterValue.Location = new System.Drawing.Point(100, 80);
            this.FPGARegisterValue.Name = "FPGARegisterValue";
            this.FPGARegisterValue.Size = new System.Drawing.Size(95, 20);
            this.FPGARegisterValue.TabIndex = 3;
            this.FPGARegisterValue.Text = "0x0";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ReadBoardSPIChainButton);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.PCBRevision);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.AssemblyRevision);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.DIPSwitchS3);
            this.groupBox1.Location = new System.Drawing.Point(220, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 120);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Board SPI Chain";
            // 
            // ReadBoardSPIChainButton
            // 
            this.ReadBoardSPIChainButton.Location = new System.Drawing.Point(10, 20);
            this.ReadBoardSPIChainButton.Name = "ReadBoardSPIChainButton";
            this.ReadBoardSPIChainButton.Size = new System.Drawing.Size(80, 28);
            this.ReadBoardSPIChainButton.TabIndex = 0;
            this.ReadBoardSPIChainButton.Text = "Read";
            this.ReadBoardSPIChainButton.Click += new System.EventHandler(this.ReadBoardSPIChainButton_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(10, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(80, 18);
            this.label11.TabIndex = 1;
            this.label11.Text = "PCB Rev";
            // 
            // PCBRevision
            // 
            this.PCBRevision.Location = new System.Drawing.Point(100, 55);
            this.PCBRevision.Name = "PCBRevision";
            this.PCBRevision.Size = new System.Drawing.Size(80, 18);
            this.PCBRevision.TabIndex = 2;
            this.PCBRevision.Text = "0x0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 18);
            this.label1.TabIndex = 3;
            this.label1.Text = "Assembly Rev";
            // 
            // AssemblyRevision
            // 
            this.AssemblyRevision.Location = new System.Drawing.Point(100, 75);
            this.AssemblyRevision.Name = "AssemblyRevision";
            this.AssemblyRevision.Size = new System.Drawing.Size(80, 18);
            this.AssemblyRevision.TabIndex = 4;
            this.AssemblyRevision.Text = "0x0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 18);
            this.label4.TabIndex = 5;
            this.label4.Text = "DIP S3";
            // 
            // DIPSwitchS3
            // 
            this.DIPSwitchS3.Location = new System.Drawing.Point(100, 95);
            this.DIPSwitchS3.Name = "DIPSwitchS3";
            this.DIPSwitchS3.Size = new System.Drawing.Size(80, 18);
            this.DIPSwitchS3.TabIndex = 6;
            this.DIPSwitchS3.Text = "0x0";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(220, 135);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 18);
            this.label5.TabIndex = 2;
            this.label5.Text = "FPGA Revision";
            // 
            // FPGARevision
            // 
            this.FPGARevision.Location = new System.Drawing.Point(310, 135);
            this.FPGARevision.Name = "FPGARevision";
            this.FPGARevision.Size = new System.Drawing.Size(100, 18);
            this.FPGARevision.TabIndex = 3;
            this.FPGARevision.Text = "?.?.?.?";
            // 
            // FlashFPGAButton
            // 
            this.FlashFPGAButton.Location = new System.Drawing.Point(220, 158);
            this.FlashFPGAButton.Name = "FlashFPGAButton";
            this.FlashFPGAButton.Size = new System.Drawing.Size(100, 28);
            this.FlashFPGAButton.TabIndex = 4;
            this.FlashFPGAButton.Text = "Flash FPGA...";
            this.FlashFPGAButton.Click += new System.EventHandler(this.FlashFPGAButton_Click);
            // 
            // RebootAfterFpgaFlashCheckBox
            // 
            this.RebootAfterFpgaFlashCheckBox.Location = new System.Drawing.Point(220, 190);
            this.RebootAfterFpgaFlashCheckBox.Name = "RebootAfterFpgaFlashCheckBox";
            this.RebootAfterFpgaFlashCheckBox.Size = new System.Drawing.Size(150, 20);
            this.RebootAfterFpgaFlashCheckBox.TabIndex = 5;
            this.RebootAfterFpgaFlashCheckBox.Text = "Reboot after flash";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.FrontPanelSpiChainChannels);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.groupBox6);
            this.groupBox2.Controls.Add(this.groupBox5);
            this.groupBox2.Controls.Add(this.WriteFrontPanelSpiChainButton);
            this.groupBox2.Location = new System.Drawing.Point(430, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(560, 200);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Front Panel SPI Chain";
            // 
            // FrontPanelSpiChainChannels
            // 
            this.FrontPanelSpiChainChannels.Location = new System.Drawing.Point(5, 15);
            this.FrontPanelSpiChainChannels.Name = "FrontPanelSpiChainChannels";
            this.FrontPanelSpiChainChannels.Size = new System.Drawing.Size(166, 164);
            this.FrontPanelSpiChainChannels.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.GreenLedButton);
            this.groupBox3.Controls.Add(this.RedLedButton);
            this.groupBox3.Controls.Add(this.FiftyVoltButton);
            this.groupBox3.Location = new System.Drawing.Point(200, 15);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(110, 90);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "LED";
            // 
            // GreenLedButton
            // 
            this.GreenLedButton.Checked = true;
            this.GreenLedButton.Location = new System.Drawing.Point(10, 18);
            this.GreenLedButton.Name = "GreenLedButton";
            this.GreenLedButton.Size = new System.Drawing.Size(90, 20);
            this.GreenLedButton.TabIndex = 0;
            this.GreenLedButton.Text = "Green";
            // 
            // RedLedButton
            // 
            this.RedLedButton.Location = new System.Drawing.Point(10, 40);
            this.RedLedButton.Name = "RedLedButton";
            this.RedLedButton.Size = new System.Drawing.Size(90, 20);
            this.RedLedButton.TabIndex = 1;
            this.RedLedButton.Text = "Red";
            // 
            // FiftyVoltButton
            // 
            this.FiftyVoltButton.Location = new System.Drawing.Point(10, 62);
            this.FiftyVoltButton.Name = "FiftyVoltButton";
            this.FiftyVoltButton.Size = new System.Drawing.Size(90, 20);
            this.FiftyVoltButton.TabIndex = 2;
            this.FiftyVoltButton.Text = "Fifty Volt";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.DualCh1_2CheckBox);
            this.groupBox4.Controls.Add(this.DualCh3_4CheckBox);
            this.groupBox4.Controls.Add(this.DualCh5_6CheckBox);
            this.groupBox4.Controls.Add(this.DualCh7_8CheckBox);
            this.groupBox4.Controls.Add(this.DualCh9_10CheckBox);
            this.groupBox4.Controls.Add(this.DualCh11_12CheckBox);
            this.groupBox4.Location = new System.Drawing.Point(320, 15);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(110, 150);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Dual Channel";
            // 
            // DualCh1_2CheckBox
            // 
            this.DualCh1_2CheckBox.Location = new System.Drawing.Point(10, 18);
            this.DualCh1_2CheckBox.Name = "DualCh1_2CheckBox";
            this.DualCh1_2CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh1_2CheckBox.TabIndex = 0;
            this.DualCh1_2CheckBox.Text = "Ch 1-2";
            // 
            // DualCh3_4CheckBox
            // 
            this.DualCh3_4CheckBox.Location = new System.Drawing.Point(10, 39);
            this.DualCh3_4CheckBox.Name = "DualCh3_4CheckBox";
            this.DualCh3_4CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh3_4CheckBox.TabIndex = 1;
            this.DualCh3_4CheckBox.Text = "Ch 3-4";
            // 
            // DualCh5_6CheckBox
            // 
            this.DualCh5_6CheckBox.Location = new System.Drawing.Point(10, 60);
            this.DualCh5_6CheckBox.Name = "DualCh5_6CheckBox";
            this.DualCh5_6CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh5_6CheckBox.TabIndex = 2;
            this.DualCh5_6CheckBox.Text = "Ch 5-6";
            // 
            // DualCh7_8CheckBox
            // 
            this.DualCh7_8CheckBox.Location = new System.Drawing.Point(10, 81);
            this.DualCh7_8CheckBox.Name = "DualCh7_8CheckBox";
            this.DualCh7_8CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh7_8CheckBox.TabIndex = 3;
            this.DualCh7_8CheckBox.Text = "Ch 7-8";
            // 
            // DualCh9_10CheckBox
            // 
            this.DualCh9_10CheckBox.Location = new System.Drawing.Point(10, 102);
            this.DualCh9_10CheckBox.Name = "DualCh9_10CheckBox";
            this.DualCh9_10CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh9_10CheckBox.TabIndex = 4;
            this.DualCh9_10CheckBox.Text = "Ch 9-10";
            // 
            // DualCh11_12CheckBox
            // 
            this.DualCh11_12CheckBox.Location = new System.Drawing.Point(10, 123);
            this.DualCh11_12CheckBox.Name = "DualCh11_12CheckBox";
            this.DualCh11_12CheckBox.Size = new System.Drawing.Size(90, 20);
            this.DualCh11_12CheckBox.TabIndex = 5;
            this.DualCh11_12CheckBox.Text = "Ch 11-12";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.Pod1CheckBox);
            this.groupBox6.Controls.Add(this.Pod2CheckBox);
            this.groupBox6.Controls.Add(this.Pod3CheckBox);
            this.groupBox6.Location = new System.Drawing.Point(440, 15);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(110, 90);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Pod Power";
            // 
            // Pod1CheckBox
            // 
            this.Pod1CheckBox.Location = new System.Drawing.Point(10, 18);
            this.Pod1CheckBox.Name = "Pod1CheckBox";
            this.Pod1CheckBox.Size = new System.Drawing.Size(90, 20);
            this.Pod1CheckBox.TabIndex = 0;
            this.Pod1CheckBox.Text = "Pod 1";
            // 
            // Pod2CheckBox
            // 
            this.Pod2CheckBox.Location = new System.Drawing.Point(10, 40);
            this.Pod2CheckBox.Name = "Pod2CheckBox";
            this.Pod2CheckBox.Size = new System.Drawing.Size(90, 20);
            this.Pod2CheckBox.TabIndex = 1;
            this.Pod2CheckBox.Text = "Pod 2";
            // 
            // Pod3CheckBox
            // 
            this.Pod3CheckBox.Location = new System.Drawing.Point(10, 62);
            this.Pod3CheckBox.Name = "Pod3CheckBox";
            this.Pod3CheckBox.Size = new System.Drawing.Size(90, 20);
            this.Pod3CheckBox.TabIndex = 2;
            this.Pod3CheckBox.Text = "Pod 3";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.FiveVoltCheckBox);
            this.groupBox5.Controls.Add(this.ThreeVoltCheckBox);
            this.groupBox5.Location = new System.Drawing.Point(200, 110);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(110, 65);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Power";
            // 
            // FiveVoltCheckBox
            // 
            this.FiveVoltCheckBox.Location = new System.Drawing.Point(10, 18);
            this.FiveVoltCheckBox.Name = "FiveVoltCheckBox";
            this.FiveVoltCheckBox.Size = new System.Drawing.Size(90, 20);
            this.FiveVoltCheckBox.TabIndex = 0;
            this.FiveVoltCheckBox.Text = "5 V";
            // 
            // ThreeVoltCheckBox
            // 
            this.ThreeVoltCheckBox.Location = new System.Drawing.Point(10, 40);
            this.ThreeVoltCheckBox.Name = "ThreeVoltCheckBox";
            this.ThreeVoltCheckBox.Size = new System.Drawing.Size(90, 20);
            this.ThreeVoltCheckBox.TabIndex = 1;
            this.ThreeVoltCheckBox.Text = "3.3 V";
            // 
            // WriteFrontPanelSpiChainButton
            // 
            this.WriteFrontPanelSpiChainButton.Location = new System.Drawing.Point(440, 120);
            this.WriteFrontPanelSpiChainButton.Name = "WriteFrontPanelSpiChainButton";
            this.WriteFrontPanelSpiChainButton.Size = new System.Drawing.Size(100, 28);
            this.WriteFrontPanelSpiChainButton.TabIndex = 5;
            this.WriteFrontPanelSpiChainButton.Text = "Write";
            this.WriteFrontPanelSpiChainButton.Click += new System.EventHandler(this.WriteFrontPanelSpiChainButton_Click);
            // 
            // MainDspTestTabPage
            // 
            this.MainDspTestTabPage.Controls.Add(this.label6);
            this.MainDspTestTabPage.Controls.Add(this.MainDSPRevision);
            this.MainDspTestTabPage.Controls.Add(this.FlashMainDSPButton);
            this.MainDspTestTabPage.Controls.Add(this.RebootAfterMainDspFlashCheckBox);
            this.MainDspTestTabPage.Controls.Add(this.DDR2MemoryTestsGroupBox);
            this.MainDspTestTabPage.Name = "MainDspTestTabPage";
            this.MainDspTestTabPage.TabIndex = 1;
            this.MainDspTestTabPage.Text = "Main DSP";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 12);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 18);
            this.label6.TabIndex = 0;
            this.label6.Text = "Main DSP Revision";
            // 
            // MainDSPRevision
            // 
            this.MainDSPRevision.Location = new System.Drawing.Point(120, 12);
            this.MainDSPRevision.Name = "MainDSPRevision";
            this.MainDSPRevision.Size = new System.Drawing.Size(100, 18);
            this.MainDSPRevision.TabIndex = 1;
            this.MainDSPRevision.Text = "?.?.?.?";
            // 
            // FlashMainDSPButton
            // 
            this.FlashMainDSPButton.Location = new System.Drawing.Point(10, 35);
            this.FlashMainDSPButton.Name = "FlashMainDSPButton";
            this.FlashMainDSPButton.Size = new System.Drawing.Size(130, 28);
            this.FlashMainDSPButton.TabIndex = 2;
            this.FlashMainDSPButton.Text = "Flash Main DSP...";
            this.FlashMainDSPButton.Click += new System.EventHandler(this.FlashMainDSPButton_Click);
            // 
            // RebootAfterMainDspFlashCheckBox
            // 
            this.RebootAfterMainDspFlashCheckBox.Location = new System.Drawing.Point(150, 40);
            this.RebootAfterMainDspFlashCheckBox.Name = "RebootAfterMainDspFlashCheckBox";
            this.RebootAfterMainDspFlashCheckBox.Size = new System.Drawing.Size(150, 20);
            this.RebootAfterMainDspFlashCheckBox.TabIndex = 3;
            this.RebootAfterMainDspFlashCheckBox.Text = "Reboot after flash";
            // 
            // DDR2MemoryTestsGroupBox
            // 
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.MemoryFillTestButton);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.MemoryAddressTestButton);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.MemoryWalkingTestButton);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.MemoryByteStrobeTestButton);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.StartAddressLabel);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.DDR2MemoryStartAddress);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.LengthLabel);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.DDR2MemoryAddressLength);
            this.DDR2MemoryTestsGroupBox.Controls.Add(this.StartDDR2MemoryTestButton);
            this.DDR2MemoryTestsGroupBox.Location = new System.Drawing.Point(10, 75);
            this.DDR2MemoryTestsGroupBox.Name = "DDR2MemoryTestsGroupBox";
            this.DDR2MemoryTestsGroupBox.Size = new System.Drawing.Size(420, 150);
            this.DDR2MemoryTestsGroupBox.TabIndex = 4;
            this.DDR2MemoryTestsGroupBox.TabStop = false;
            this.DDR2MemoryTestsGroupBox.Text = "DDR2 Memory Tests";
            // 
            // MemoryFillTestButton
            // 
            this.MemoryFillTestButton.Location = new System.Drawing.Point(10, 20);
            this.MemoryFillTestButton.Name = "MemoryFillTestButton";
            this.MemoryFillTestButton.Size = new System.Drawing.Size(120, 20);
            this.MemoryFillTestButton.TabIndex = 0;
            this.MemoryFillTestButton.Text = "Fill";
            // 
            // MemoryAddressTestButton
            // 
            this.MemoryAddressTestButton.Location = new System.Drawing.Point(10, 42);
            this.MemoryAddressTestButton.Name = "MemoryAddressTestButton";
            this.MemoryAddressTestButton.Size = new System.Drawing.Size(120, 20);
            this.MemoryAddressTestButton.TabIndex = 1;
            this.MemoryAddressTestButton.Text = "Address";
            // 
            // MemoryWalkingTestButton
            // 
            this.MemoryWalkingTestButton.Location = new System.Drawing.Point(10, 64);
            this.MemoryWalkingTestButton.Name = "MemoryWalkingTestButton";
            this.MemoryWalkingTestButton.Size = new System.Drawing.Size(120, 20);
            this.MemoryWalkingTestButton.TabIndex = 2;
            this.MemoryWalkingTestButton.Text = "Walking ones";
            // 
            // MemoryByteStrobeTestButton
            // 
            this.MemoryByteStrobeTestButton.Location = new System.Drawing.Point(10, 86);
            this.MemoryByteStrobeTestButton.Name = "MemoryByteStrobeTestButton";
            this.MemoryByteStrobeTestButton.Size = new System.Drawing.Size(120, 20);
            this.MemoryByteStrobeTestButton.TabIndex = 3;
            this.MemoryByteStrobeTestButton.Text = "Byte strobe";
            // 
            // StartAddressLabel
            // 
            this.StartAddressLabel.Location = new System.Drawing.Point(150, 22);
            this.StartAddressLabel.Name = "StartAddressLabel";
            this.StartAddressLabel.Size = new System.Drawing.Size(120, 18);
            this.StartAddressLabel.TabIndex = 4;
            this.StartAddressLabel.Text = "Start address (hex)";
            // 
            // DDR2MemoryStartAddress
            // 
            this.DDR2MemoryStartAddress.ContextMenuStrip = this.DDR2MemoryContextMenuStrip;
            this.DDR2MemoryStartAddress.Location = new System.Drawing.Point(280, 20);
            this.DDR2MemoryStartAddress.Name = "DDR2MemoryStartAddress";
            this.DDR2MemoryStartAddress.NumericBase = ProductionTestControlsLib.NumericBases.HEXADECIMAL_BASE;
            this.DDR2MemoryStartAddress.Size = new System.Drawing.Size(120, 20);
            this.DDR2MemoryStartAddress.TabIndex = 5;
            this.DDR2MemoryStartAddress.Text = "";
            this.DDR2MemoryStartAddress.Validating += new System.ComponentModel.CancelEventHandler(this.DDR2MemoryStartAddress_Validating);
            // 
            // LengthLabel
            // 
            this.LengthLabel.Location = new System.Drawing.Point(150, 52);
            this.LengthLabel.Name = "LengthLabel";
            this.LengthLabel.Size = new System.Drawing.Size(120, 18);
            this.LengthLabel.TabIndex = 6;
            this.LengthLabel.Text = "Length (hex)";
            // 
            // DDR2MemoryAddressLength
            // 
            this.DDR2MemoryAddressLength.ContextMenuStrip = this.DDR2MemoryContextMenuStrip;
            this.DDR2MemoryAddressLength.Location = new System.Drawing.Point(280, 50);
            this.DDR2MemoryAddressLength.Name = "DDR2MemoryAddressLength";
            this.DDR2MemoryAddressLength.NumericBase = ProductionTestControlsLib.NumericBases.HEXADECIMAL_BASE;
            this.DDR2MemoryAddressLength.Size = new System.Drawing.Size(120, 20);
            this.DDR2MemoryAddressLength.TabIndex = 7;
            this.DDR2MemoryAddressLength.Text = "";
            this.DDR2MemoryAddressLength.Validating += new System.ComponentModel.CancelEventHandler(this.DDR2MemoryAddressLength_Validating);
            // 
            // StartDDR2MemoryTestButton
            // 
            this.StartDDR2MemoryTestButton.Location = new System.Drawing.Point(280, 85);
            this.StartDDR2MemoryTestButton.Name = "StartDDR2MemoryTestButton";
            this.StartDDR2MemoryTestButton.Size = new System.Drawing.Size(120, 28);
            this.StartDDR2MemoryTestButton.TabIndex = 8;
            this.StartDDR2MemoryTestButton.Text = "Start Test";
            this.StartDDR2MemoryTestButton.Click += new System.EventHandler(this.StartDDR2MemoryTestButton_Click);
            // 
            // DACADCTestTabPage
            // 
            this.DACADCTestTabPage.Controls.Add(this.label10);
            this.DACADCTestTabPage.Controls.Add(this.DACADCChannelComboBox);
            this.DACADCTestTabPage.Controls.Add(this.DACCalibrationGroupBox);
            this.DACADCTestTabPage.Controls.Add(this.ADCCalibrationGroupBox);
            this.DACADCTestTabPage.Controls.Add(this.groupBox9);
            this.DACADCTestTabPage.Controls.Add(this.groupBox11);
            this.DACADCTestTabPage.Name = "DACADCTestTabPage";
            this.DACADCTestTabPage.TabIndex = 2;
            this.DACADCTestTabPage.Text = "DAC/ADC";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(10, 12);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(60, 18);
            this.label10.TabIndex = 0;
            this.label10.Text = "Channel";
            // 
            // DACADCChannelComboBox
            // 
            this.DACADCChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DACADCChannelComboBox.Items.AddRange(new object[] {
            "Channel 1",
            "Channel 2",
            "Channel 3",
            "Channel 4",
            "Channel 5",
            "Channel 6",
            "Channel 7",
            "Channel 8",
            "Channel 9",
            "Channel 10",
            "Channel 11",
            "Channel 12"});
            this.DACADCChannelComboBox.Location = new System.Drawing.Point(70, 10);
            this.DACADCChannelComboBox.Name = "DACADCChannelComboBox";
            this.DACADCChannelComboBox.Size = new System.Drawing.Size(100, 20);
            this.DACADCChannelComboBox.TabIndex = 1;
            // 
            // DACCalibrationGroupBox
            // 
            this.DACCalibrationGroupBox.Controls.Add(this.label9);
            this.DACCalibrationGroupBox.Controls.Add(this.DACGainValue);
            this.DACCalibrationGroupBox.Controls.Add(this.label7);
            this.DACCalibrationGroupBox.Controls.Add(this.DACOffsetValue);
            this.DACCalibrationGroupBox.Controls.Add(this.ReadDACButton);
            this.DACCalibrationGroupBox.Controls.Add(this.WriteDACButton);
            this.DACCalibrationGroupBox.Location = new System.Drawing.Point(10, 40);
            this.DACCalibrationGroupBox.Name = "DACCalibrationGroupBox";
            this.DACCalibrationGroupBox.Size = new System.Drawing.Size(200, 110);
            this.DACCalibrationGroupBox.TabIndex = 2;
            this.DACCalibrationGroupBox.TabStop = false;
            this.DACCalibrationGroupBox.Text = "DAC (hex)";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(10, 22);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(50, 18);
            this.label9.TabIndex = 0;
            this.label9.Text = "Gain";
            // 
            // DACGainValue
            // 
            this.DACGainValue.Location = new System.Drawing.Point(60, 20);
            this.DACGainValue.Name = "DACGainValue";
            this.DACGainValue.NumericBase = ProductionTestControlsLib.NumericBases.HEXADECIMAL_BASE;
            this.DACGainValue.Size = new System.Drawing.Size(120, 20);
            this.DACGainValue.TabIndex = 1;
            this.DACGainValue.Text = "";
            this.DACGainValue.Validating += new System.ComponentModel.CancelEventHandler(this.DacValues_Validating);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(50, 18);
            this.label7.TabIndex = 2;
            this.label7.Text = "Offset";
            // 
            // DACOffsetValue
            // 
            this.DACOffsetValue.Location = new System.Drawing.Point(60, 45);
            this.DACOffsetValue.Name = "DACOffsetValue";
            this.DACOffsetValue.NumericBase = ProductionTestControlsLib.NumericBases.HEXADECIMAL_BASE;
            this.DACOffsetValue.Size = new System.Drawing.Size(120, 20);
            this.DACOffsetValue.TabIndex = 3;
            this.DACOffsetValue.Text = "";
            this.DACOffsetValue.Validating += new System.ComponentModel.CancelEventHandler(this.DacValues_Validating);
            // 
            // ReadDACButton
            // 
            this.ReadDACButton.Location = new System.Drawing.Point(10, 72);
            this.ReadDACButton.Name = "ReadDACButton";
            this.ReadDACButton.Size = new System.Drawing.Size(80, 28);
            this.ReadDACButton.TabIndex = 4;
            this.ReadDACButton.Text = "Read";
            this.ReadDACButton.Click += new System.EventHandler(this.ReadDACButton_Click);
            // 
            // WriteDACButton
            // 
            this.WriteDACButton.Location = new System.Drawing.Point(100, 72);
            this.WriteDACButton.Name = "WriteDACButton";
            this.WriteDACButton.Size = new System.Drawing.Size(80, 28);
            this.WriteDACButton.TabIndex = 5;
            this.WriteDACButton.Text = "Write";
            this.WriteDACButton.Click += new System.EventHandler(this.WriteDACButton_Click);
            // 
            // ADCCalibrationGroupBox
            // 
            this.ADCCalibrationGroupBox.Controls.Add(this.DACADCRanges);
            this.ADCCalibrationGroupBox.Controls.Add(this.label14);
            this.ADCCalibrationGroupBox.Controls.Add(this.ADCGainCoeff);
            this.ADCCalibrationGroupBox.Controls.Add(this.label13);
            this.ADCCalibrationGroupBox.Controls.Add(this.ADCOffsetCoeff);
            this.ADCCalibrationGroupBox.Controls.Add(this.ReadADCCoeffButton);
            this.ADCCalibrationGroupBox.Controls.Add(this.WriteADCCoeffButton);
            this.ADCCalibrationGroupBox.Location = new System.Drawing.Point(220, 10);
            this.ADCCalibrationGroupBox.Name = "ADCCalibrationGroupBox";
            this.ADCCalibrationGroupBox.Size = new System.Drawing.Size(380, 140);
            this.ADCCalibrationGroupBox.TabIndex = 3;
            this.ADCCalibrationGroupBox.TabStop = false;
            this.ADCCalibrationGroupBox.Text = "ADC Coefficients";
            // 
            // DACADCRanges
            // 
            this.DACADCRanges.Location = new System.Drawing.Point(10, 18);
            this.DACADCRanges.Name = "DACADCRanges";
            this.DACADCRanges.ShowAllRangeButton = false;
            this.DACADCRanges.Size = new System.Drawing.Size(148, 73);
            this.DACADCRanges.TabIndex = 0;
            this.DACADCRanges.AfterChecked += new System.EventHandler(this.DACADCRanges_AfterChecked);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(200, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(50, 18);
            this.label14.TabIndex = 1;
            this.label14.Text = "Gain";
            // 
            // ADCGainCoeff
            // 
            this.ADCGainCoeff.AllowSignedNumber = true;
            this.ADCGainCoeff.Location = new System.Drawing.Point(250, 20);
            this.ADCGainCoeff.Name = "ADCGainCoeff";
            this.ADCGainCoeff.Size = new System.Drawing.Size(120, 20);
            this.ADCGainCoeff.TabIndex = 2;
            this.ADCGainCoeff.Text = "";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(200, 47);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(50, 18);
            this.label13.TabIndex = 3;
            this.label13.Text = "Offset";
            // 
            // ADCOffsetCoeff
            // 
            this.ADCOffsetCoeff.AllowSignedNumber = true;
            this.ADCOffsetCoeff.Location = new System.Drawing.Point(250, 45);
            this.ADCOffsetCoeff.Name = "ADCOffsetCoeff";
            this.ADCOffsetCoeff.Size = new System.Drawing.Size(120, 20);
            this.ADCOffsetCoeff.TabIndex = 4;
            this.ADCOffsetCoeff.Text = "";
            // 
            // ReadADCCoeffButton
            // 
            this.ReadADCCoeffButton.Location = new System.Drawing.Point(200, 100);
            this.ReadADCCoeffButton.Name = "ReadADCCoeffButton";
            this.ReadADCCoeffButton.Size = new System.Drawing.Size(80, 28);
            this.ReadADCCoeffButton.TabIndex = 5;
            this.ReadADCCoeffButton.Text = "Read";
            this.ReadADCCoeffButton.Click += new System.EventHandler(this.ReadADCCoeffButton_Click);
            // 
            // WriteADCCoeffButton
            // 
            this.WriteADCCoeffButton.Location = new System.Drawing.Point(290, 100);
            this.WriteADCCoeffButton.Name = "WriteADCCoeffButton";
            this.WriteADCCoeffButton.Size = new System.Drawing.Size(80, 28);
            this.WriteADCCoeffButton.TabIndex = 6;
            this.WriteADCCoeffButton.Text = "Write";
            this.WriteADCCoeffButton.Click += new System.EventHandler(this.WriteADCCoeffButton_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.FrontEndRadioButton);
            this.groupBox9.Controls.Add(this.VrefConnectedRadioButton);
            this.groupBox9.Controls.Add(this.VrefSelectionComboBox);
            this.groupBox9.Controls.Add(this.groupBox10);
            this.groupBox9.Controls.Add(this.ADCUpdate);
            this.groupBox9.Controls.Add(this.ADCConfigStatusTextBox);
            this.groupBox9.Location = new System.Drawing.Point(610, 10);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(380, 190);
            this.groupBox9.TabIndex = 4;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "ADC Configuration";
            // 
            // FrontEndRadioButton
            // 
            this.FrontEndRadioButton.Location = new System.Drawing.Point(10, 20);
            this.FrontEndRadioButton.Name = "FrontEndRadioButton";
            this.FrontEndRadioButton.Size = new System.Drawing.Size(130, 20);
            this.FrontEndRadioButton.TabIndex = 0;
            this.FrontEndRadioButton.Text = "Front end input";
            // 
            // VrefConnectedRadioButton
            // 
            this.VrefConnectedRadioButton.Location = new System.Drawing.Point(10, 42);
            this.VrefConnectedRadioButton.Name = "VrefConnectedRadioButton";
            this.VrefConnectedRadioButton.Size = new System.Drawing.Size(90, 20);
            this.VrefConnectedRadioButton.TabIndex = 1;
            this.VrefConnectedRadioButton.Text = "Vref input";
            this.VrefConnectedRadioButton.CheckedChanged += new System.EventHandler(this.VrefConnectionRadioButton_CheckedChanged);
            // 
            // VrefSelectionComboBox
            // 
            this.VrefSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VrefSelectionComboBox.Enabled = false;
            this.VrefSelectionComboBox.Items.AddRange(new object[] {
            "+5 V",
            "-5 V",
            "+10 V"});
            this.VrefSelectionComboBox.Location = new System.Drawing.Point(100, 40);
            this.VrefSelectionComboBox.Name = "VrefSelectionComboBox";
            this.VrefSelectionComboBox.Size = new System.Drawing.Size(90, 20);
            this.VrefSelectionComboBox.TabIndex = 2;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.EncoderBasedConversionsRadioButton);
            this.groupBox10.Controls.Add(this.TimerBasedConversionsRadioButton);
            this.groupBox10.Controls.Add(this.ConversionRateHz);
            this.groupBox10.Location = new System.Drawing.Point(195, 8);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(180, 85);
            this.groupBox10.TabIndex = 3;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Conversions";
            // 
            // EncoderBasedConversionsRadioButton
            // 
            this.EncoderBasedConversionsRadioButton.Checked = true;
            this.EncoderBasedConversionsRadioButton.Location = new System.Drawing.Point(5, 14);
            this.EncoderBasedConversionsRadioButton.Name = "EncoderBasedConversionsRadioButton";
            this.EncoderBasedConversionsRadioButton.Size = new System.Drawing.Size(170, 20);
            this.EncoderBasedConversionsRadioButton.TabIndex = 0;
            this.EncoderBasedConversionsRadioButton.Text = "Encoder based";
            // 
            // TimerBasedConversionsRadioButton
            // 
            this.TimerBasedConversionsRadioButton.Location = new System.Drawing.Point(5, 36);
            this.TimerBasedConversionsRadioButton.Name = "TimerBasedConversionsRadioButton";
            this.TimerBasedConversionsRadioButton.Size = new System.Drawing.Size(170, 20);
            this.TimerBasedConversionsRadioButton.TabIndex = 1;
            this.TimerBasedConversionsRadioButton.Text = "Timer based (Hz)";
            this.TimerBasedConversionsRadioButton.CheckedChanged += new System.EventHandler(this.TimerBasedConversionsRadioButton_CheckedChanged);
            // 
            // ConversionRateHz
            // 
            this.ConversionRateHz.Enabled = false;
            this.ConversionRateHz.Location = new System.Drawing.Point(25, 58);
            this.ConversionRateHz.Name = "ConversionRateHz";
            this.ConversionRateHz.Size = new System.Drawing.Size(100, 20);
            this.ConversionRateHz.TabIndex = 2;
            this.ConversionRateHz.Text = "";
            this.ConversionRateHz.Validating += new System.ComponentModel.CancelEventHandler(this.ConversionRateHz_Validating);
            // 
            // ADCUpdate
            // 
            this.ADCUpdate.Location = new System.Drawing.Point(10, 70);
            this.ADCUpdate.Name = "ADCUpdate";
            this.ADCUpdate.Size = new System.Drawing.Size(80, 28);
            this.ADCUpdate.TabIndex = 4;
            this.ADCUpdate.Text = "Update";
            this.ADCUpdate.Click += new System.EventHandler(this.ADCUpdate_Click);
            // 
            // ADCConfigStatusTextBox
            // 
            this.ADCConfigStatusTextBox.Location = new System.Drawing.Point(10, 105);
            this.ADCConfigStatusTextBox.Multiline = true;
            this.ADCConfigStatusTextBox.Name = "ADCConfigStatusTextBox";
            this.ADCConfigStatusTextBox.ReadOnly = true;
            this.ADCConfigStatusTextBox.Size = new System.Drawing.Size(360, 75);
            this.ADCConfigStatusTextBox.TabIndex = 5;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.OneShotReadAdcSampleButton);
            this.groupBox11.Controls.Add(this.ContinuousReadAdcSampleButton);
            this.groupBox11.Controls.Add(this.ContinuousAdcSampleUpdateRateComboBox);
            this.groupBox11.Controls.Add(this.label12);
            this.groupBox11.Controls.Add(this.ADCSample);
            this.groupBox11.Location = new System.Drawing.Point(10, 155);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(590, 75);
            this.groupBox11.TabIndex = 5;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "ADC Samples";
            // 
            // OneShotReadAdcSampleButton
            // 
            this.OneShotReadAdcSampleButton.Location = new System.Drawing.Point(10, 20);
            this.OneShotReadAdcSampleButton.Name = "OneShotReadAdcSampleButton";
            this.OneShotReadAdcSampleButton.Size = new System.Drawing.Size(100, 28);
            this.OneShotReadAdcSampleButton.TabIndex = 0;
            this.OneShotReadAdcSampleButton.Text = "Read Sample";
            this.OneShotReadAdcSampleButton.Click += new System.EventHandler(this.OneShotReadAdcSampleButton_Click);
            // 
            // ContinuousReadAdcSampleButton
            // 
            this.ContinuousReadAdcSampleButton.Location = new System.Drawing.Point(120, 20);
            this.ContinuousReadAdcSampleButton.Name = "ContinuousReadAdcSampleButton";
            this.ContinuousReadAdcSampleButton.Size = new System.Drawing.Size(120, 28);
            this.ContinuousReadAdcSampleButton.TabIndex = 1;
            this.ContinuousReadAdcSampleButton.Text = "Start Continuous";
            this.ContinuousReadAdcSampleButton.Click += new System.EventHandler(this.ContinuousReadAdcSampleButton_Click);
            // 
            // ContinuousAdcSampleUpdateRateComboBox
            // 
            this.ContinuousAdcSampleUpdateRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ContinuousAdcSampleUpdateRateComboBox.Items.AddRange(new object[] {
            "1 Hz",
            "2 Hz",
            "3 Hz",
            "4 Hz",
            "5 Hz"});
            this.ContinuousAdcSampleUpdateRateComboBox.Location = new System.Drawing.Point(250, 24);
            this.ContinuousAdcSampleUpdateRateComboBox.Name = "ContinuousAdcSampleUpdateRateComboBox";
            this.ContinuousAdcSampleUpdateRateComboBox.Size = new System.Drawing.Size(70, 20);
            this.ContinuousAdcSampleUpdateRateComboBox.TabIndex = 2;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(340, 27);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(40, 18);
            this.label12.TabIndex = 3;
            this.label12.Text = "Volts";
            // 
            // ADCSample
            // 
            this.ADCSample.Location = new System.Drawing.Point(380, 27);
            this.ADCSample.Name = "ADCSample";
            this.ADCSample.Size = new System.Drawing.Size(170, 18);
            this.ADCSample.TabIndex = 4;
            this.ADCSample.Text = "0";
            // 
            // EthernetTestTabPage
            // 
            this.EthernetTestTabPage.Controls.Add(this.PingPhoenixButton);
            this.EthernetTestTabPage.Controls.Add(this.FlushArpCacheButton);
            this.EthernetTestTabPage.Name = "EthernetTestTabPage";
            this.EthernetTestTabPage.TabIndex = 3;
            this.EthernetTestTabPage.Text = "Ethernet";
            // 
            // PingPhoenixButton
            // 
            this.PingPhoenixButton.Location = new System.Drawing.Point(10, 10);
            this.PingPhoenixButton.Name = "PingPhoenixButton";
            this.PingPhoenixButton.Size = new System.Drawing.Size(120, 28);
            this.PingPhoenixButton.TabIndex = 0;
            this.PingPhoenixButton.Text = "Ping Phoenix";
            this.PingPhoenixButton.Click += new System.EventHandler(this.PingPhoenixButton_Click);
            // 
            // FlushArpCacheButton
            // 
            this.FlushArpCacheButton.Location = new System.Drawing.Point(140, 10);
            this.FlushArpCacheButton.Name = "FlushArpCacheButton";
            this.FlushArpCacheButton.Size = new System.Drawing.Size(120, 28);
            this.FlushArpCacheButton.TabIndex = 1;
            this.FlushArpCacheButton.Text = "Flush ARP Cache";
            this.FlushArpCacheButton.Click += new System.EventHandler(this.FlushArpCacheButton_Click);
            // 
            // TedsPodsTestTabPage
            // 
            this.TedsPodsTestTabPage.Name = "TedsPodsTestTabPage";
            this.TedsPodsTestTabPage.TabIndex = 4;
            this.TedsPodsTestTabPage.Text = "TEDS Pods";
            // 
            // EncoderTestTabPage
            // 
            this.EncoderTestTabPage.Controls.Add(this.label15);
            this.EncoderTestTabPage.Controls.Add(this.EncoderDSPRevision);
            this.EncoderTestTabPage.Controls.Add(this.FlashEncoderDSPButton);
            this.EncoderTestTabPage.Controls.Add(this.RebootAfterEncoderDspFlashCheckBox);
            this.EncoderTestTabPage.Name = "EncoderTestTabPage";
            this.EncoderTestTabPage.TabIndex = 5;
            this.EncoderTestTabPage.Text = "Encoder DSP";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(10, 12);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(130, 18);
            this.label15.TabIndex = 0;
            this.label15.Text = "Encoder DSP Revision";
            // 
            // EncoderDSPRevision
            // 
            this.EncoderDSPRevision.Location = new System.Drawing.Point(140, 12);
            this.EncoderDSPRevision.Name = "EncoderDSPRevision";
            this.EncoderDSPRevision.Size = new System.Drawing.Size(100, 18);
            this.EncoderDSPRevision.TabIndex = 1;
            this.EncoderDSPRevision.Text = "?.?.?.?";
            // 
            // FlashEncoderDSPButton
            // 
            this.FlashEncoderDSPButton.Location = new System.Drawing.Point(10, 35);
            this.FlashEncoderDSPButton.Name = "FlashEncoderDSPButton";
            this.FlashEncoderDSPButton.Size = new System.Drawing.Size(140, 28);
            this.FlashEncoderDSPButton.TabIndex = 2;
            this.FlashEncoderDSPButton.Text = "Flash Encoder DSP...";
            this.FlashEncoderDSPButton.Click += new System.EventHandler(this.FlashEncoderDSPButton_Click);
            // 
            // RebootAfterEncoderDspFlashCheckBox
            // 
            this.RebootAfterEncoderDspFlashCheckBox.Location = new System.Drawing.Point(160, 40);
            this.RebootAfterEncoderDspFlashCheckBox.Name = "RebootAfterEncoderDspFlashCheckBox";
            this.RebootAfterEncoderDspFlashCheckBox.Size = new System.Drawing.Size(150, 20);
            this.RebootAfterEncoderDspFlashCheckBox.TabIndex = 3;
            this.RebootAfterEncoderDspFlashCheckBox.Text = "Reboot after flash";
            // 
            // PCIEBusTestTabPage
            // 
            this.PCIEBusTestTabPage.Name = "PCIEBusTestTabPage";
            this.PCIEBusTestTabPage.TabIndex = 6;
            this.PCIEBusTestTabPage.Text = "PCIE Bus";
            // 
            // I2CTestTabPage
            // 
            this.I2CTestTabPage.Name = "I2CTestTabPage";
            this.I2CTestTabPage.TabIndex = 7;
            this.I2CTestTabPage.Text = "I2C";
            // 
            // USBTestTabPage
            // 
            this.USBTestTabPage.Name = "USBTestTabPage";
            this.USBTestTabPage.TabIndex = 8;
            this.USBTestTabPage.Text = "USB";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.OutputListBoxControl);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.panel2.TabIndex = 0;
            // 
            // OutputListBoxControl
            // 
            this.OutputListBoxControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OutputListBoxControl.Name = "OutputListBoxControl";
            this.OutputListBoxControl.TabIndex = 0;
            // 
            // CalibrationBackgroundWorker
            // 
            this.CalibrationBackgroundWorker.WorkerReportsProgress = true;
            this.CalibrationBackgroundWorker.WorkerSupportsCancellation = true;
            this.CalibrationBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.CalibrationBackgroundWorker_DoWork);
            this.CalibrationBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.CalibrationBackgroundWorker_ProgressChanged);
            this.CalibrationBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CalibrationBackgroundWorker_RunWorkerCompleted);
            // 
            // BoardTestBackgroundWorker
            // 
            this.BoardTestBackgroundWorker.WorkerReportsProgress = true;
            this.BoardTestBackgroundWorker.WorkerSupportsCancellation = true;
            this.BoardTestBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BoardTestBackgroundWorker_DoWork);
            this.BoardTestBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BoardTestBackgroundWorker_ProgressChanged);
            this.BoardTestBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BoardTestBackgroundWorker_RunWorkerCompleted);
            // 
            // DigCalBackgroundWorker
            // 
            this.DigCalBackgroundWorker.WorkerReportsProgress = true;
            this.DigCalBackgroundWorker.WorkerSupportsCancellation = true;
            this.DigCalBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DigCalBackgroundWorker_DoWork);
            this.DigCalBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DigCalBackgroundWorker_RunWorkerCompleted);
            // 
            // ProductionTestForm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ProductionTestToolStrip);
            this.Controls.Add(this.ProductionTestStatusStrip);
            this.Menu = this.ProductionTestMainMenu;
            this.Name = "ProductionTestForm";
            this.Text = "QuadaLio Production Test";
            this.Load += new System.EventHandler(this.ProductionTestForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductionTestForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProductionTestForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VoltageToleranceTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourceVoltageToleranceTrackBar)).EndInit();
            this.ProductionTestToolStrip.ResumeLayout(false);
            this.ProductionTestToolStrip.PerformLayout();
            this.ProductionTestStatusStrip.ResumeLayout(false);
            this.ProductionTestStatusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ProductionTestTabControl.ResumeLayout(false);
            this.BoardIdentityTabPage.ResumeLayout(false);
            this.BoardIdentityTabPage.PerformLayout();
            this.grpBoardAccess.ResumeLayout(false);
            this.grpBoardAccess.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.grpExpIdentity.ResumeLayout(false);
            this.grpExpIdentity.PerformLayout();
            this.CalibrationTabPage.ResumeLayout(false);
            this.CalibrationTabPage.PerformLayout();
            this.CalibrationTabControl.ResumeLayout(false);
            this.AnalogCalTabPage.ResumeLayout(false);
            this.AnalogCalTabPage.PerformLayout();
            this.grpChannels.ResumeLayout(false);
            this.grpChannels.PerformLayout();
            this.CalibrationRangeType.ResumeLayout(false);
            this.CalibrationRangeType.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.DigitalCalTabPage.ResumeLayout(false);
            this.DigitalCalTabPage.PerformLayout();
            this.DigCompGroupBox.ResumeLayout(false);
            this.DigCompGroupBox.PerformLayout();
            this.BoardTestsTabPage.ResumeLayout(false);
            this.BoardTestsTabPage.PerformLayout();
            this.BoardTestsTabControl.ResumeLayout(false);
            this.FPGATestTabPage.ResumeLayout(false);
            this.FPGATestTabPage.PerformLayout();
            this.FPGARegistersGroupBox.ResumeLayout(false);
            this.FPGARegistersGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.MainDspTestTabPage.ResumeLayout(false);
            this.MainDspTestTabPage.PerformLayout();
            this.DDR2MemoryTestsGroupBox.ResumeLayout(false);
            this.DDR2MemoryTestsGroupBox.PerformLayout();
            this.DACADCTestTabPage.ResumeLayout(false);
            this.DACADCTestTabPage.PerformLayout();
            this.DACCalibrationGroupBox.ResumeLayout(false);
            this.DACCalibrationGroupBox.PerformLayout();
            this.ADCCalibrationGroupBox.ResumeLayout(false);
            this.ADCCalibrationGroupBox.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.EthernetTestTabPage.ResumeLayout(false);
            this.EthernetTestTabPage.PerformLayout();
            this.EncoderTestTabPage.ResumeLayout(false);
            this.EncoderTestTabPage.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
