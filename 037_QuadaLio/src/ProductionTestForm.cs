/*
 * Declares the controls and state of the main production test window and builds the test engine
 * behind it. The constructor runs designer initialization, gathers the tolerance labels into two
 * arrays, then creates a configuration settings object and hands it, with the form itself, to a
 * new ProductionTest. The interface properties (calibration, digital calibration, board identity,
 * board test and flash file) all return that one ProductionTest, so every caller shares the same
 * object and its state. The voltage source interface is taken from that object rather than being
 * the object itself. Dispose closes the ProductionTest before it releases the designer components.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public partial class ProductionTestForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem MenuItemFile;
		private System.Windows.Forms.MenuItem MenuItemHelp;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl ProductionTestTabControl;
		private System.Windows.Forms.TabPage BoardTestsTabPage;
		private System.Windows.Forms.TabPage CalibrationTabPage;
		
		private System.Collections.ArrayList				OutputListBoxLineBrush;
		private System.Windows.Forms.MainMenu				ProductionTestMainMenu;
		private System.Windows.Forms.MenuItem				MenuItemClose;
        private System.ComponentModel.BackgroundWorker      CalibrationBackgroundWorker;
        private System.Windows.Forms.StatusStrip ProductionTestStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel ProductionTestStatusLabel;
        private Panel panel2;
        private Panel panel1;
        private TabPage BoardIdentityTabPage;
        private TabControl BoardTestsTabControl;
        private TabPage MainDspTestTabPage;
        private TabPage EthernetTestTabPage;
        private NumericTextBox DDR2MemoryAddressLength;
        private NumericTextBox DDR2MemoryStartAddress;
        private Label LengthLabel;
        private Label StartAddressLabel;
        private RadioButton MemoryFillTestButton;
        private Button StartDDR2MemoryTestButton;
        private RadioButton MemoryByteStrobeTestButton;
        private RadioButton MemoryWalkingTestButton;
        private RadioButton MemoryAddressTestButton;
        private GroupBox DDR2MemoryTestsGroupBox;
        private ErrorProvider MainErrorProvider;
        private System.ComponentModel.BackgroundWorker      BoardTestBackgroundWorker;
        private ToolStripProgressBar ProductionTestProgressBar;
        private MenuItem MenuItemAbout;
        /// <summary>
        /// The single test engine behind the form. It is assigned as the constructor's last step,
        /// and every interface property below returns or reads it.
        /// </summary>
        private ProductionTest                              TheProductionTest;
        private TabPage FPGATestTabPage;
        private TabPage DACADCTestTabPage;
        private ListBox FPGARegistersListBox;
        private Button ReadFPGARegisterButton;
        private Label FPGARegisterValue;
        private GroupBox FPGARegistersGroupBox;
        private Label label8;
        private Label AssemblyRevision;
        private Label PCBRevision;
        private Label label11;
        private GroupBox groupBox1;
        private Button ReadBoardSPIChainButton;
        private Label label1;
        private Label DIPSwitchS3;
        private Button FlashFPGAButton;
        private Label FPGARevision;
        private Label label4;
        private Button FlashMainDSPButton;
        private Label MainDSPRevision;
        private Label label5;
        private TabPage TedsPodsTestTabPage;
        private TabPage EncoderTestTabPage;
        private TabPage PCIEBusTestTabPage;
        private TabPage I2CTestTabPage;
        private TabPage USBTestTabPage;
        private Button FlashEncoderDSPButton;
        private Label EncoderDSPRevision;
        private Label label6;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private RadioButton GreenLedButton;
        private RadioButton RedLedButton;
        private RadioButton FiftyVoltButton;
        private GroupBox groupBox5;
        private GroupBox groupBox4;
        private CheckBox DualCh11_12CheckBox;
        private CheckBox DualCh9_10CheckBox;
        private CheckBox DualCh7_8CheckBox;
        private CheckBox DualCh5_6CheckBox;
        private CheckBox DualCh3_4CheckBox;
        private CheckBox DualCh1_2CheckBox;
        private Button WriteFrontPanelSpiChainButton;
        private CheckBox ThreeVoltCheckBox;
        private CheckBox FiveVoltCheckBox;
        private PhoenixModuleChannelSelectionControl FrontPanelSpiChainChannels;
        private GroupBox groupBox6;
        private CheckBox Pod3CheckBox;
        private CheckBox Pod2CheckBox;
        private CheckBox Pod1CheckBox;
        private GroupBox DACCalibrationGroupBox;
        private NumericTextBox DACGainValue;
        private Label label9;
        private NumericTextBox DACOffsetValue;
        private Label label7;
        private Button ReadDACButton;
        private Button WriteDACButton;
        private Label label10;
        private ComboBox DACADCChannelComboBox;
        private GroupBox ADCCalibrationGroupBox;
        private PhoenixModuleRangeSelectionControl DACADCRanges;
        private Label label12;
        private Label label14;
        private NumericTextBox ADCOffsetCoeff;
        private Label label13;
        private NumericTextBox ADCGainCoeff;
        private Button ReadADCCoeffButton;
        private Button WriteADCCoeffButton;
        private ComboBox VrefSelectionComboBox;
        private Button ADCUpdate;
        private Button OneShotReadAdcSampleButton;
        private Label label17;
        private NumericTextBox ConversionRateHz;
        private RadioButton EncoderBasedConversionsRadioButton;
        private RadioButton TimerBasedConversionsRadioButton;
        private Label ADCSample;
        private CheckBox RebootAfterMainDspFlashCheckBox;
        /// <summary>
        /// Created in the constructor before the ProductionTest, because the ProductionTest
        /// constructor takes it as an argument.
        /// </summary>
        private ConfigurationSettings TheConfigurationSettings;
        private CheckBox RebootAfterFpgaFlashCheckBox;
        private CheckBox RebootAfterEncoderDspFlashCheckBox;
        private StreamWriter        ProgressLogFile;
        private StreamWriter        VerificationFile;
        private ToolStripStatusLabel ProductionTestProgressStatusLabel;
        private ContextMenuStrip DDR2MemoryContextMenuStrip;
        private GroupBox groupBox9;
        private GroupBox groupBox10;
        private GroupBox groupBox11;
        private Label label19;
        private Label label20;
        private Label label21;
        private Label label22;
        private Button PingPhoenixButton;
        private Button FlushArpCacheButton;
        private ImageList MyImageList;
        private ToolStrip ProductionTestToolStrip;
        private ToolStripButton ConfigurationButton;
        private ToolStripButton AccessKeyButton;
        private ToolStripButton RebootButton;
        private ToolStripButton ConnectButton;
        private ToolStripButton DisconnectButton;
        private MenuItem MenuItemUnitTest;
        private OutputListBoxControl OutputListBoxControl;
        private ToolStripButton ViewLogFilesButton;
        private StreamWriter        CalibrationLogFile;
        private Button ContinuousReadAdcSampleButton;
        private ComboBox ContinuousAdcSampleUpdateRateComboBox;
        private StreamWriter        DiagnosticLogFile;
        private StreamWriter        LinearizationLogFile;
        private Label label16;
        /// <summary>
        /// Filled in the constructor in the order of its array initializer, so an index into this
        /// array picks the label at that position in that list.
        /// </summary>
        private Label[] OutputVoltageToleranceTrackBarLabels;
        private ToolStripButton CoefficentSnapshotButton;
        private ToolTip TheToolTip;
        private RadioButton VrefConnectedRadioButton;
        private RadioButton FrontEndRadioButton;
        private TextBox ADCConfigStatusTextBox;
        private Label label26;
        private Label label25;
        private Label label24;
        private Label label23;
        private Label label15;
        private GroupBox groupBox13;
        private GroupBox groupBox7;
        private Label label28;
        private TabControl CalibrationTabControl;
        private TabPage AnalogCalTabPage;
        private CheckBox VerifyComponentTolerance;
        private CheckBox VerifyOnlyCheckBox;
        private Button StopCalibrationButton;
        private Label label32;
        private Label label10p;
        private Label label15p;
        private Label label20p;
        private Label label25p;
        private Label label30p;
        private Label label35p;
        private Label label40p;
        /// <summary>
        /// Public rather than private like most controls here, so code outside the form can read or
        /// move this trackbar directly.
        /// </summary>
        public TrackBar SourceVoltageToleranceTrackBar;
        private Label TenPercentLabel;
        private Label NinePercentLabel;
        private Label EightPercentLabel;
        private Label SevenPercentLabel;
        private Label SixPercentLabel;
        private Label FivePercentLabel;
        private Label FourPercentLabel;
        private Label ThreePercentLabel;
        private Label TwoPercentLabel;
        private Label OnePercentLabel;
        private Label PointFivePercentLabel;
        private Label PointOnePercentLabel;
        private CheckBox StopOnCalibrationWarningCheckBox;
        private CheckBox StopOnVerificationErrorCheckBox;
        private Label label30;
        private Label PointTwoPercentLabel;
        /// <summary>
        /// Public for the same reason as the source trackbar above: other classes can reach it
        /// without going through the form's methods.
        /// </summary>
        public TrackBar VoltageToleranceTrackBar;
        private CheckBox RebootAfterCalCheckBox;
        private Label LastCalibratorInitials;
        private GroupBox grpChannels;
        private PhoenixModuleChannelSelectionControl CalibrationChannels;
        private Label LastCalibrationDate;
        private GroupBox CalibrationRangeType;
        private PhoenixModuleRangeSelectionControl CalibrationRanges;
        private Label label3;
        private Label label2;
        private Button StartCalibrationButton;
        private TabPage DigitalCalTabPage;
        private Label LastDigCalInitials;
        private Label LastDigCalDate;
        private Label label35;
        private Label label36;
        private Button StopDigCalButton;
        private Button StartDigCalButton;
        private System.ComponentModel.BackgroundWorker DigCalBackgroundWorker;
        private CheckBox RebootAfterDigCalCheckBox;
        private GroupBox DigCompGroupBox;
        private Button ZeroDigCalButton;
        private Button ReadDigCalButton;
        private Label lblCalTarget;
        private ComboBox cboCalTarget;
        private GroupBox groupBox8;
        private Label label29;
        private MACAddressControlLib.MACAddressControl MACAddress2;
        private Button btnViewMAC;
        private TextBox txtMACPassword;
        private Label lblMacPassword;
        private Button btnCreateBinary;
        private Label label27;
        private Label label18;
        private NumericTextBox ProductModificationNumber;
        private NumericTextBox EngineeringChangeOrder;
        private GroupBox grpBoardAccess;
        private RadioButton SlaveOnlyAccessRadioButton;
        private RadioButton AllAccessRadioButton;
        private CheckBox RebootAfterBoardIdentityFlashCheckBox;

        private MACAddressControlLib.MACAddressControl MACAddress;
        private Label SerialNumberLabel;
        private Button FlashBoardIdentityButton;
        private Label ProductionDateLabel;
        private DateTimePicker ProductionDate;
        private Label MacAddressLabel;
        private NumericTextBox SerialNumber;
        private GroupBox grpExpIdentity;
        private Label label31;
        private ComboBox cboBoard;
        private Button SetBoardInfo;
        private CheckBox CheckLinearization;
        /// <summary>
        /// Holds seven labels in the order given in the constructor's initializer, the counterpart
        /// of the output tolerance label array.
        /// </summary>
        private Label[] SourceVoltageToleranceTrackBarLabels;


        // test results file
        private string strTestFileFolder;
        /// <summary>
        /// Starts at zero, so any code that reads it before a value is assigned sees zero rather
        /// than a real serial number.
        /// </summary>
        private UInt32 uiTestSerialNumber = 0;

        // mutex to allow only one instance to run
        private static Mutex m_OnceInstanceMutex = null;

        /// <summary>
        /// Public and starts as CONNECTED_NONE, so the form begins in the state where no connection
        /// type has been set.
        /// </summary>
        public eConnectionType m_eConnectionType = eConnectionType.CONNECTED_NONE;

        private string m_strVerificationFile;
        /// <summary>
        /// Starts false, so a read taken before any identity flash has reported a result gives
        /// false.
        /// </summary>
        private Boolean m_bFlashIdentifyRet = false;

        /// <summary>
        /// This compiles only because ProductionTest implements ICalibration, and the property
        /// returns the field as it stands. Until the constructor's final line runs, including while
        /// InitializeComponent is executing, it returns null.
        /// </summary>
        public ICalibration CalibrationInterface
        {
            get { return (TheProductionTest); }
        }

        /// <summary>
        /// Returns the same ProductionTest as CalibrationInterface, viewed through its digital
        /// calibration interface, so calibration state is shared between the two views.
        /// </summary>
        public IDigitalCalibration DigitalCalInterface
        {
            get { return (TheProductionTest); }
        }

        /// <summary>
        /// Unlike the other properties, this one dereferences TheProductionTest. Reading it before
        /// the constructor assigns that field therefore throws a NullReferenceException instead of
        /// returning null.
        /// </summary>
        public IVoltageSource VoltageSourceInterface
        {
            get { return ( TheProductionTest.VoltageSourceInterface ); }
        }

        /// <summary>
        /// Returns the shared ProductionTest as its board identity interface and adds no logic of
        /// its own, so the result is null until construction ends.
        /// </summary>
        public IBoardIdentity BoardIdentityInterface
        {
            get { return (TheProductionTest); }
        }

        /// <summary>
        /// Returns the same shared ProductionTest as its board test interface, with the same
        /// null-before-construction behaviour as the properties above.
        /// </summary>
        public IBoardTest BoardTestInterface
        {
            get { return (TheProductionTest); }
        }

        /// <summary>
        /// Returns the same shared ProductionTest as its flash file interface. Flash operations
        /// therefore act on the same object as the tests and calibration.
        /// </summary>
        public IFlashFile FlashFileInterface
        {
            get { return (TheProductionTest); }
        }

        /// <summary>
        /// Public and created empty when the form is built, so other code can add to it or read it
        /// without a null check.
        /// </summary>
        public List<MACAddressSave> m_MACList = new List<MACAddressSave>();

        public ProductionTestForm()
        {
            // WinForms applies visual styles only to controls created after this call, so it has
            // to come before InitializeComponent creates the controls.
            Application.EnableVisualStyles();

            // Creates and wires every designer control. The label arrays below refer to these
            // controls, so they can only be built after this call returns.
            InitializeComponent();

            // The element order defines the index-to-label mapping. Reordering this initializer
            // changes which label any index selects without causing a compile error.
            OutputVoltageToleranceTrackBarLabels = new Label[]
            {
                PointOnePercentLabel, PointTwoPercentLabel, PointFivePercentLabel,
                OnePercentLabel, TwoPercentLabel, ThreePercentLabel, FourPercentLabel,
                FivePercentLabel, SixPercentLabel, SevenPercentLabel, EightPercentLabel,
                NinePercentLabel, TenPercentLabel
            };

            // Seven entries in a fixed order, so valid indexes run from 0 to 6 and any lookup into
            // this array must stay in that range.
            SourceVoltageToleranceTrackBarLabels = new Label[]
            {
                label10p, label15p, label20p,label25p, label30p, label35p, label40p
            };
            

            // Must exist before the next line runs, because the ProductionTest receives this
            // instance and would otherwise be given null.
            TheConfigurationSettings = new ConfigurationSettings();

            // Passing the form gives the ProductionTest a reference back to this window. Because
            // this is the last step, the interface properties return null during everything above
            // it.
            TheProductionTest = new ProductionTest( this, TheConfigurationSettings );
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // disposing is true only for an explicit Dispose call. On the finalizer path managed
            // objects may already be collected, so they are not touched.
            if (disposing)
            {
                // Runs before the designer components are disposed, so the ProductionTest shuts
                // down while the form's controls still exist.
                TheProductionTest.Close();
                // components stays null when the designer added nothing that needs a container, so
                // the check guards against a NullReferenceException.
                if (components != null)
                {
                    components.Dispose();
                }
            }

			// Runs on both the explicit and the finalizer path, so the base Form always releases
			// its own resources.
			base.Dispose( disposing );
		}
	}
}
