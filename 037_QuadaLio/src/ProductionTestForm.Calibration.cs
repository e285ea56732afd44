/*
 * Drives the calibration, digital calibration and board identity parts of the production test
 * form. Each start handler copies the current UI settings into a run argument object, locks the
 * other tabs and hands the work to a BackgroundWorker. Its DoWork handler opens log files and runs
 * Calibration or DigitalCalibration for the connected board type. ReportProgressItem sends
 * messages through a busy worker's ReportProgress, so ProgressChanged writes them to the screen
 * and log files on the UI thread; when no worker is busy it writes them directly. The completed
 * handlers can disconnect the board for a reboot, close the logs and unlock the tabs. Also holds
 * board identity helpers and thread entry points that flash an identity or ping a rebooted board.
 */
namespace QuadaLio
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Media;
	using System.Net.NetworkInformation;
	using System.Threading;
	using System.Windows.Forms;
	using ProductionTestControlsLib;

	public partial class ProductionTestForm : System.Windows.Forms.Form
	{

		#region Calibration

		/// <summary>
		/// Initialize the Calibration tab for Phoenix AM and Falcon (both versions)
		/// </summary>
		private void InitializeCalibrationTabPage()
		{
			//
			// Calibration
			//

			// Make the run button visible
			StartCalibrationButton.Enabled = true;
			// The stop button stays hidden and disabled until a run starts;
			// AdjustCalibrationTabPage swaps the two buttons while a worker is active.
			StartCalibrationButton.Visible = true;
			StopCalibrationButton.Enabled = false;
			StopCalibrationButton.Visible = false;

			// Set the tree view controls, select all channels by default
			this.CalibrationChannels.AllChecked = true;

			//Set the Range Checkboxes
			CalibrationRanges.ShowFiftyVoltRangeButton = false;
			// The 50 V range button is offered only when the configured voltage source is a
			// FLUKE5440BAF or ADR6161; StartCalibrationBtn_Click applies the same test to allow
			// fifty volt calibration.
			if(this.TheConfigurationSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF ||
				this.TheConfigurationSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.ADR6161)
			{
				CalibrationRanges.ShowFiftyVoltRangeButton =  true;
			}

			//
			// Control settings
			//
			this.RebootAfterCalCheckBox.Checked = false;
			// These options are cleared every time the tab is initialised, which includes after
			// each completed run and each change of calibration target.
			this.StopOnVerificationErrorCheckBox.Checked = false;
			this.StopOnCalibrationWarningCheckBox.Checked = false;

			//
			// Get the last calibration information
			//
			PopulateLastCalibrationInfo();
			UpdateStatusLabel("Ready");

			//
			// Tolerances
			//
			this.grpChannels.Text = "C3 " + this.cboCalTarget.Text + " Channels";


			// Track bar positions are the configured pass/fail tolerance minus one, so a
			// configured tolerance of 5 puts the bar at position 4. Phoenix AM uses the generic
			// settings; otherwise target index 0 uses the C3_MP settings and any other index the
			// C3_VI settings. VoltageToleranceTrackBar_Scroll uses the same values as its upper
			// limit.
			if(m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM)
			{
				grpChannels.Text = "AM Channels";
				this.VoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailTolerance -1);
				this.SourceVoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationSourceVoltagePassFailTolerance-1);
			}
			else
			{
				grpChannels.Text = this.cboCalTarget.Text + " Channels";
                if(this.cboCalTarget.SelectedIndex == 0)
                {
                    this.VoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailToleranceC3_MP - 1);
                    this.SourceVoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationSourceVoltagePassFailToleranceC3_MP - 1);
                }
                else
                {
                    this.VoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailToleranceC3_VI - 1);
                    this.SourceVoltageToleranceTrackBar.Value = (ushort)(this.TheConfigurationSettings.CalibrationSourceVoltagePassFailToleranceC3_VI - 1);
                }
			}
			// The current position is passed for both arguments here, whereas
			// SourceVoltageToleranceTrackBar_Scroll passes the configured limit as the second one.
			UpdateOutputVoltageToleranceTrackBarLabels(this.VoltageToleranceTrackBar.Value,
													   this.VoltageToleranceTrackBar.Value);
			UpdateSourceVoltageToleranceTrackBarLabels(this.SourceVoltageToleranceTrackBar.Value,
													   this.SourceVoltageToleranceTrackBar.Value);

		}

		/// <summary>
		/// Adjust the Calibration tab when the calibration is running
		/// </summary>
		private void AdjustCalibrationTabPage(	bool bEnableStartButton, 
												bool bEnableTreeAndRadioButtons, 
												bool bModifyCursor, 
												bool bCalibrationIsRunning)
		{
			// Set the run button
			StartCalibrationButton.Enabled		= bEnableStartButton;
			// Start is shown only when no run is active and stop only while one is, so exactly one
			// of the two is visible.
			StartCalibrationButton.Visible		= !bCalibrationIsRunning;
			StopCalibrationButton.Enabled		= bCalibrationIsRunning;
			StopCalibrationButton.Visible		= bCalibrationIsRunning;

			// Set the tree view controls
			this.CalibrationChannels.Enabled		= bEnableTreeAndRadioButtons;
			// The second flag locks every option the run depends on, including the reboot check
			// box that the completed handler reads again, so none of them change mid-run.
			this.CalibrationRanges.Enabled			= bEnableTreeAndRadioButtons;

			this.RebootAfterCalCheckBox.Enabled		= bEnableTreeAndRadioButtons;
			this.StopOnVerificationErrorCheckBox.Enabled = bEnableTreeAndRadioButtons;
			this.StopOnCalibrationWarningCheckBox.Enabled = bEnableTreeAndRadioButtons;

			this.VerifyOnlyCheckBox.Enabled			= bEnableTreeAndRadioButtons;
            this.VerifyComponentTolerance.Enabled = bEnableTreeAndRadioButtons;

		    this.CheckLinearization.Enabled			= bEnableTreeAndRadioButtons;

			// Enable/Disable the reboot button
			this.RebootButton.Enabled				= bEnableTreeAndRadioButtons;

			//
			// Falcon Main/Expansion Option
			//
			lblCalTarget.Enabled = bEnableTreeAndRadioButtons;
			cboCalTarget.Enabled = bEnableTreeAndRadioButtons;
		}

		private void cboCalTarget_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the main board with two channels; any other index is an expansion target
			// with four channels. The channel and range controls switch to the matching target
			// before the tab is re-initialised, which reloads the tolerance positions for that
			// target.
			if(cboCalTarget.SelectedIndex == 0)
			{
				ProductionTest.number_of_channels = 2;
				this.CalibrationChannels.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_MAIN;
				this.CalibrationRanges.CalTarget =  ProductionTestControlsLib.eCalTarget.PHOENIX_C3_MAIN;
			}
			else
			{
				ProductionTest.number_of_channels = 4;
				this.CalibrationChannels.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_LEIA;
				this.CalibrationRanges.CalTarget =  ProductionTestControlsLib.eCalTarget.PHOENIX_C3_LEIA;
			}

			// The raw combo index is passed on; StartCalibrationBtn_Click uses index minus one as
			// the expansion number.
			TheProductionTest.SetFalconOptions(cboCalTarget.SelectedIndex);
			InitializeCalibrationTabPage();
		}

		private void CalibrationChannels_AfterChecked(object sender, System.EventArgs e)
		{
			// Start is enabled only if at least one channel is ticked, e.g. [false, true] enables
			// it and [false, false] disables it.
			bool bHaveChannelsChecked = false;

			foreach(bool IsChecked in CalibrationChannels.ChannelsChecked)
			{
				if(IsChecked)
				{
					bHaveChannelsChecked = true;
				}
			}

			//
			// Enabled state must be based on checked channels rather
			// than bEnableTreeAndRadioButtons (2nd argument)
			//
			AdjustCalibrationTabPage(bHaveChannelsChecked, 
									 true,      // Allow channels to be selected
									 false,		// No new mouse cursor
									 false);	// Calibration is NOT running
								
		}

		private bool CheckBoardRevisionCompatibilityForCalibration()
		{
			bool bIsCompatible = false;
			PHOENIX_REVISION PhoenixDspVersion = new PHOENIX_REVISION();

			// If the revision cannot be read, a message is shown and false is returned, so
			// calibration does not start on a Phoenix AM board whose revision is unknown.
			if(this.BoardTestInterface.ReadMainDspRevision(out PhoenixDspVersion))
			{
				long CompatibleRevision = Calibration.MinimumCompatiblePhoenixRevison.Major*16777216L +
										 Calibration.MinimumCompatiblePhoenixRevison.Minor*65536L +
										 Calibration.MinimumCompatiblePhoenixRevison.Build *256L +
										 Calibration.MinimumCompatiblePhoenixRevison.Development;
				long BoardVersion = PhoenixDspVersion.Major*16777216L +
								   PhoenixDspVersion.Minor*65536L +
								   PhoenixDspVersion.Build *256L +
								   PhoenixDspVersion.Development;
	
				// Is it compatible?
				if(BoardVersion >= CompatibleRevision)
				{
					bIsCompatible = true;
				}
				else
				{
					MessageBox.Show(string.Format("The Phoenix board revision {0}.{1}.{2}.{3} is not compatible for the minimum required revision {4}.{5}.{6}.{7}. Goodbye.",
						PhoenixDspVersion.Major, PhoenixDspVersion.Minor, PhoenixDspVersion.Build, PhoenixDspVersion.Development,
						Calibration.MinimumCompatiblePhoenixRevison.Major, Calibration.MinimumCompatiblePhoenixRevison.Minor, Calibration.MinimumCompatiblePhoenixRevison.Build, Calibration.MinimumCompatiblePhoenixRevison.Development), 
					"Revision Compatibility", MessageBoxButtons.OK);
				}
			}
			else
			{
				MessageBox.Show("Unable to verify Phoenix board revision compatibility. Goodbye",
					"Revision Compatibility", MessageBoxButtons.OK);
			}

			return bIsCompatible;
		}

		private void StartCalibrationBtn_Click(object sender, System.EventArgs e)
		{
			double dValue;
			CALIBRATE_RUN_ARG RunArgs = new CALIBRATE_RUN_ARG();

			// The revision check applies only to Phoenix AM connections; Falcon skips it.
			if((m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM) && (false == CheckBoardRevisionCompatibilityForCalibration()))
			{
				return;
			}

			//
			// Get the latest board identity information. This will be used to set the cal
			// data path.
			//
			if(false == RefreshBoardIdentity())
			{
				return;
			}

			// The serial number is parsed from the identity tab's text box on the UI thread; text
			// that is not an unsigned number makes Convert.ToUInt32 throw here.
			uiTestSerialNumber = Convert.ToUInt32(SerialNumber.Text);

			/****************************             Set up folder path    ***********************/
			if(m_eConnectionType == eConnectionType.CONNECTED_FALCON)
			{
				// For Falcon the test folder combines the target prefix with a ten-digit
				// zero-padded serial, e.g. serial 1234 on the main board gives C3-MP0000001234.
				int CalTargetIndex = this.cboCalTarget.SelectedIndex;

				//If main Falcon is selected
				if(CalTargetIndex <= 0)
				{
					strTestFileFolder = string.Format("C3-MP" + uiTestSerialNumber.ToString("D10"));
				}
				else
				{
					//If the expansion is selected
					BOARD_IDENTITY_EXPANSION_DATA ExpData = new BOARD_IDENTITY_EXPANSION_DATA();

					// Expansion targets start at combo index 1, so index 1 reads expansion 0. On
					// success the expansion's own serial replaces the main board serial in both
					// uiTestSerialNumber and the folder name; on failure both keep their earlier
					// values.
					if(TheProductionTest.GetBoardExpansionIdentity(20, (uint)(CalTargetIndex-1), out ExpData))
					{
						uiTestSerialNumber = ExpData.SerialNumber;
						strTestFileFolder = string.Format("C3-VI" + uiTestSerialNumber.ToString("D10"));
					}
				}
			}

			// Setup the arguments
			RunArgs.bAllowCommitOfCoefficients = true;

			// Copy the ticked channels from the control
			RunArgs.CalibrateThisChannelList = new System.Collections.ArrayList();
			// One bool is copied for each channel in the control's order, whether ticked or not,
			// so the worker sees the position of each channel.
			foreach(bool bChannelTicked in CalibrationChannels.ChannelsChecked)
			{
				RunArgs.CalibrateThisChannelList.Add(bChannelTicked);
			}

			// The range check boxes are tested in this order and the first ticked one wins; if
			// none of All, 1, 2, 5 or 10 V is ticked, the 50 V range is used.
			if(CalibrationRanges.AllRangesChecked)
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.ALL;
			}
			else if(CalibrationRanges.OneVoltRangeChecked)
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.ONE;
			}
			else if(CalibrationRanges.TwoVoltRangeChecked)
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.TWO;
			}
			else if(CalibrationRanges.FiveVoltRangeChecked)
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.FIVE;
			}
			else if(CalibrationRanges.TenVoltRangeChecked)
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.TEN;
			}
			else
			{
				RunArgs.CalibrateThisRange = eCAL_RANGE.FIFTY;
			}

			// Positions 0, 1 and 2 map to 0.1, 0.2 and 0.5 percent, and any higher position n maps
			// to n - 2 percent; the figure is then halved and turned into a fraction. Example:
			// position 4 gives 2, then 0.01; position 0 gives 0.0005.
			switch(this.VoltageToleranceTrackBar.Value)
			{
				case 0:
					dValue = 0.1;
					break;
				case 1:
					dValue= 0.2;
					break;
				case 2:
					dValue = 0.5;
					break;
				default:
					dValue = (double)this.VoltageToleranceTrackBar.Value - 2.0;
					break;
			}

			RunArgs.OutputVoltageVerificationTolerance = ((dValue/2.0)/100.0);

			RunArgs.bReboot = this.RebootAfterCalCheckBox.Checked;
			RunArgs.bStopOnError = this.StopOnVerificationErrorCheckBox.Checked;
			RunArgs.bStopOnWarning = this.StopOnCalibrationWarningCheckBox.Checked;

			if(this.TheConfigurationSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF ||
				this.TheConfigurationSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.ADR6161)
			{
				RunArgs.bAllowFiftyVoltRangeCalibration = true;
			}
			else
			{
				RunArgs.bAllowFiftyVoltRangeCalibration = false;
			}

			// The source tolerance rises in steps of 5 from 10: position 2 gives 10 + 10 = 20,
			// which is halved and divided by 100 to give 0.1.
			dValue = (double)10 + ((double)this.SourceVoltageToleranceTrackBar.Value * 5);
			RunArgs.SourceVoltageVerificationTolerance = ((dValue/2.0)/100.0);

			// bFalconMain follows combo index 0 for every connection type, Phoenix AM included.
			if(cboCalTarget.SelectedIndex==0)
			{
				RunArgs.bFalconMain = true;
			}
			else
			{
				RunArgs.bFalconMain = false;
			}

			// ReportProgress throws unless WorkerReportsProgress is true, and CancelAsync throws
			// unless WorkerSupportsCancellation is true, so both flags are set before the worker
			// starts.
			CalibrationBackgroundWorker.WorkerSupportsCancellation = true;
			CalibrationBackgroundWorker.WorkerReportsProgress = true;

			RunArgs.bVerifyComponentTolerance = this.VerifyComponentTolerance.Checked;
			RunArgs.bVerifyOnly = this.VerifyOnlyCheckBox.Checked;
			RunArgs.bCheckLinearization = this.CheckLinearization.Checked;

			// RunArgs travels as e.Argument and is cast back in
			// CalibrationBackgroundWorker_DoWork. Once the worker is busy, ReportProgressItem
			// routes messages through it.
			CalibrationBackgroundWorker.RunWorkerAsync(RunArgs);
			// Disables start, locks the options and shows stop;
			// CalibrationBackgroundWorker_RunWorkerCompleted reverses this.
			AdjustCalibrationTabPage(	false,
										false,
										true,
										true);

			//
			// Adjust other tab pages so that the user does not go any further
			//
			AdjustBoardTestTabPage(false, false);
			AdjustBoardIdentityTabPage(false);
		}

		private void StopCalibrationButton_Click(object sender, System.EventArgs e)
		{
			// CancelAsync only sets CancellationPending; the run ends only where the code on the
			// worker checks that flag, and RunWorkerCompleted still runs afterwards.
			CalibrationBackgroundWorker.CancelAsync();
		}

		private void VoltageToleranceTrackBar_Scroll(object sender, System.EventArgs e)
		{
			TrackBar theTrackBar = (TrackBar)sender;
			
			ushort usControlValue = 0;

			// Picks the same limit InitializeCalibrationTabPage used for the current connection
			// and target.
			if(m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM )
			{
				usControlValue = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailTolerance - 1);
			}
			// If MP
			else if(cboCalTarget.SelectedIndex== 0 )
			{
				usControlValue = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailToleranceC3_MP - 1);
			}
			// If VI
			else
			{
				usControlValue = (ushort)(this.TheConfigurationSettings.CalibrationOutputVoltagePassFailToleranceC3_VI - 1);
			}

			// Positions above the limit are pulled back. Lower positions mean smaller tolerances,
			// so the bar can only be moved to settings tighter than the configured one, which is
			// where initialisation places it.
			if(theTrackBar.Value > usControlValue)
			{
				theTrackBar.Value = usControlValue;
			}
		}

		private void SourceVoltageToleranceTrackBar_Scroll(object sender, System.EventArgs e)
		{
			TrackBar theTrackBar = (TrackBar)sender;

			// Unlike the output bar, this one is not clamped. The labels are refreshed against the
			// configured limit, and any position above CalibrationSourceVoltagePassFailTolerance
			// minus one gets an error icon; the empty message clears it.
			UpdateSourceVoltageToleranceTrackBarLabels(theTrackBar.Value, (ushort)(this.TheConfigurationSettings.CalibrationSourceVoltagePassFailTolerance-1));

			if(theTrackBar.Value > this.TheConfigurationSettings.CalibrationSourceVoltagePassFailTolerance-1)
			{
				MainErrorProvider.SetIconAlignment(sender as Control, ErrorIconAlignment.MiddleRight);
				MainErrorProvider.SetError(sender as Control, "The tolerance is set greater than the required minimum");
			}
			else
				MainErrorProvider.SetError(sender as Control, "");
		}
		#endregion


		#region Digital Calibration

		private void StartDigCalButton_Click(object sender, System.EventArgs e)
		{
			DIGCAL_RUN_ARG RunArgs = new DIGCAL_RUN_ARG();

			//
			// If board identity is bogus, important paths cannot be created. Return.
			//
			if(false == RefreshBoardIdentity())
			{
				return;
			}

			// Both flags must be set before RunWorkerAsync so that StopDigCalButton_Click's
			// CancelAsync and any ReportProgress call do not throw.
			DigCalBackgroundWorker.WorkerSupportsCancellation = true;
			DigCalBackgroundWorker.WorkerReportsProgress = true;
			RunArgs.bReboot = this.RebootAfterDigCalCheckBox.Checked;

			DigCalBackgroundWorker.RunWorkerAsync(RunArgs);

			// Setup run button
			DigCompGroupBox.Enabled = false;
			StartDigCalButton.Visible = false;
			StopDigCalButton.Visible  = true;

			//
			// Adjust other tab pages so that the user does not go any further
			//
			AdjustBoardTestTabPage(false, false);
			AdjustBoardIdentityTabPage(false);
		}

		private void StopDigCalButton_Click(object sender, System.EventArgs e)
		{
			DigCalBackgroundWorker.CancelAsync();
		}
		private void UpdateDigCalInfo()
		{
			DateTime DateDigCalibrated;
			CALIBRATION_INFO_DATA CalibrationInfo = new CALIBRATION_INFO_DATA();

			// Shows "Unknown" and "???" both when the read fails and when a stored date field is
			// out of range. Otherwise it shows the long date and the first three initials
			// characters joined together.
			if(this.DigitalCalInterface.ReadDigCalibrationInfo(out CalibrationInfo))
			{
				if(ValidateDate(CalibrationInfo.CalibrationDate.Day,
								CalibrationInfo.CalibrationDate.Month,
							    CalibrationInfo.CalibrationDate.Year))
				{
					DateDigCalibrated = new DateTime(CalibrationInfo.CalibrationDate.Year,
													 CalibrationInfo.CalibrationDate.Month,
													 CalibrationInfo.CalibrationDate.Day);
					LastDigCalDate.Text = DateDigCalibrated.ToLongDateString();
					LastDigCalInitials.Text =	string.Format("{0}{1}{2}",
												CalibrationInfo.CalibratorInitials[0],
												CalibrationInfo.CalibratorInitials[1],
												CalibrationInfo.CalibratorInitials[2]);
				}
				else
				{
					LastDigCalDate.Text		= "Unknown";
					LastDigCalInitials.Text = "???";
				}
			}
			else
			{
				LastDigCalDate.Text		= "Unknown";
				LastDigCalInitials.Text = "???";
			}
		}

		/// <summary>
		/// Phoenix AM only
		/// </summary>
		private void ReadDigCalButton_Click(object sender, System.EventArgs e)
		{
			// Reads two eight-entry registers in turn, treating a return above zero as success.
			// The line is reported only when both reads succeed; a failed second read reports
			// nothing.
			eREAD_REGISTER_COMMAND ThisCommand = eREAD_REGISTER_COMMAND.READ_DIRECR;
			uint uiResponseCount = 0;
			int[] pintDICRResponse   = new int[8];

			if(DigitalCalInterface.DigCalRegister(ThisCommand,0.0f, ref uiResponseCount, ref pintDICRResponse) > 0)
			{
				int[] pintDIFECRResponse = new int[8];

				ThisCommand = eREAD_REGISTER_COMMAND.READ_DIFECR;
				if(DigitalCalInterface.DigCalRegister(ThisCommand,0.0f, ref uiResponseCount, ref pintDIFECRResponse) > 0)
				{
					string strWork = string.Format("DIREG: DIRECR[");
					// Each entry is printed as at least two upper-case hex digits, right-aligned
					// in four characters, e.g. 10 becomes "  0A". A negative value cast to uint
					// prints eight digits, e.g. -1 as FFFFFFFF.
					foreach(int i in pintDICRResponse)
					{
						uint u = (uint)i;
						strWork += string.Format("{0,4:X2}",u);
					}
					strWork += " ] DIFECR[";
					foreach(int i in pintDIFECRResponse)
					{
						uint u = (uint)i;
						strWork += string.Format("{0,4:X2}",u);
					}
					strWork += " ]";

					ReportProgressItem(strWork, "Reading", e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
				}
			}
			else
			{
				// The error text is taken from TheProductionTest's last parse error.
				ReportProgressItem(this.TheProductionTest.LastParseErrorMessage, "Error", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}

		/// <summary>
		/// Phoenix AM only
		/// </summary>
		private void ZeroDigCalButton_Click(object sender, System.EventArgs e)
		{
			eREAD_REGISTER_COMMAND ThisCommand = eREAD_REGISTER_COMMAND.ZERO_DICR;
			uint uiResponseCount = 0;
			int[] pintDICRResponse   = new int[8];

			// Sends the zero command with the same call shape as the register reads and reports
			// only success or the last parse error.
			if(DigitalCalInterface.DigCalRegister(ThisCommand,0.0f, ref uiResponseCount, ref pintDICRResponse) > 0)
			{
				ReportProgressItem("DICR: Zero", "Zero", e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
			}
			else
			{
				ReportProgressItem(this.TheProductionTest.LastParseErrorMessage, "Error", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}

		#endregion

		#region BACKGROUND WORKER FUNCTIONS
		
		/// <summary>
		/// This is run in a background thread so it cannot access the normal. The
		/// only support that can be accessed directly is the TheProductionTest object.
		/// Status information is passed back through the worker so that the GUI can update
		/// itself.
		/// </summary>
		private void CalibrationBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Create a copy of the calibration class
			Calibration TheCalibration = new Calibration(this);
			// Copy the arguments
			CALIBRATE_RUN_ARG RunArgs = (CALIBRATE_RUN_ARG)e.Argument;

			// All log files for this run share one timestamp. The linearisation log is opened only
			// when linearisation is checked, and the completed handler closes the files.
			DateTime ThisDT = DateTime.Now;
			OpenCalibrationLogFile(TheConfigurationSettings.LogFileDirectory, ThisDT);
			OpenDiagnosticLogFile(TheConfigurationSettings.LogFileDirectory, ThisDT);
			OpenVerificationFile(TheConfigurationSettings.LogFileDirectory, ThisDT, RunArgs);
			if(RunArgs.bCheckLinearization)
			{
				OpenLinearizationLogFile(TheConfigurationSettings.LogFileDirectory, ThisDT);
			}


			// The bool returned by RunPhoenix or RunFalcon becomes e.Result. RunWorkerCompleted
			// casts it back to decide on a reboot and on how to close the verification file.
			if(m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM)
			{
				e.Result = TheCalibration.RunPhoenix(sender as BackgroundWorker, RunArgs);
			}
			else
			{
				e.Result =TheCalibration.RunFalcon(sender as BackgroundWorker, RunArgs);
			}
		}
		
		/// <summary>
		/// Call for status at regular intervals. The CalibrationBackgroundWorker can only
		/// update itself so the status having to be passed through here. Any function can
		/// access this but 'TheCalibration' uses it and is running in the background.
		/// </summary>
		private void CalibrationBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Runs on the UI thread. Each non-empty field of the record built by
			// ReportProgressItem goes to its own destination, so one record can update the list,
			// the status label and several log files at once.
			PRODUCTION_TEST_PROG_STAT pRPS = (PRODUCTION_TEST_PROG_STAT)e.UserState;
			if(!string.IsNullOrEmpty(pRPS.strProgress))
			{
				// Calibration output goes to AddCalibrationString here, whereas the direct path in
				// ReportProgressItem uses AddProgressString.
				AddCalibrationString(pRPS.strProgress, pRPS.Level);
			}

			if(!string.IsNullOrEmpty(pRPS.strStatus))
			{
				this.UpdateStatusLabel(pRPS.strStatus);
			}

			if(!string.IsNullOrEmpty(pRPS.strDiagnostic))
			{
				WriteToDiagnosticLogFile(pRPS.strDiagnostic);
			}

			if(!string.IsNullOrEmpty(pRPS.strVerification))
			{
				WriteToVerificationFile(pRPS.strVerification);
			}

			if(!string.IsNullOrEmpty(pRPS.strLinearization))
			{
				WriteToLinearizationLogFile(pRPS.strLinearization);
			}
		}
		
		/// <summary>
		/// Run by exiting the RunWorkerAsync function
		/// </summary>
		private void CalibrationBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{

			// If the calibration was successful, this will be true and check for a reboot
			if((bool)e.Result == true)
			{
				// A reboot is handled only after a successful run with the check box ticked:
				// messages are posted, the Phoenix connection is dropped and the ARP cache
				// flushed. By this point the calibration worker's IsBusy is already false, so
				// these ReportProgressItem calls take the direct path unless the board test worker
				// is busy.
				if(RebootAfterCalCheckBox.Checked == true)
				{
					ReportProgressItem(String.Format("Phoenix rebooted on {0} at {1}",
						DateTime.Now.ToLongDateString(),
						DateTime.Now.ToLongTimeString()),
						"Ready", string.Empty, string.Empty, string.Empty, -1,
						e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL, null);
					ReportProgressItem(String.Format("Please wait for Phoenix to reboot before proceeding..."),
						"Ready", string.Empty, string.Empty, string.Empty, -1,
						e_OUTPUT_HIGHLIGHT_LEVEL.WARNING, null);
			
					DisconnectPhoenix(true);
					this.TheProductionTest.FlushARPCache(true);
				}
			}

			CloseCalibrationLogFile();
			CloseDiagnosticLogFile();
			// The verification file is told whether the run failed, which is true when e.Result is
			// false.
			CloseVerificationFile((bool)e.Result == false);
			CloseLinearizationFile();

			// Restores the tab for a new run. InitializeCalibrationTabPage then clears the option
			// check boxes and reloads the tolerances and the last calibration details.
			AdjustCalibrationTabPage(	true,
										true,
										true,
										false);

			//
			// Adjust other tab pages so that the user does not go any further
			//
			AdjustBoardTestTabPage(true, false);
			AdjustBoardIdentityTabPage(true);
			InitializeCalibrationTabPage();
		}

		public void ReportProgressItem(string strProgress,
										string strStatus = "",
										e_OUTPUT_HIGHLIGHT_LEVEL Level = e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL)
		{
			// Short form for on-screen messages: no log text and a percentage of -1.
			ReportProgressItem(	strProgress, strStatus, string.Empty, string.Empty, string.Empty, -1, Level, null);
		}

		/// <summary>
		/// This function can be called at any time form any thread. It will decide how to log
		/// the message depending on who called it.
		/// </summary>
		public void ReportProgressItem(string			strProgress,
								   string			strStatus,
								   string			strDiagnostic,
								   string			strVerify,
								   string			strLinearization,
								   int				PercentProgress,
								   e_OUTPUT_HIGHLIGHT_LEVEL Level,
								   object			OptArgs = null)
		{
			//
			// Is the caller the background process? If so, send a message to routine... otherwise, 
			// take the initiative and send stuff to the screen.
			//
			if(CalibrationBackgroundWorker.IsBusy == true || BoardTestBackgroundWorker.IsBusy == true)
			{
				// While either worker is busy, the message is packed and sent with ReportProgress,
				// so that worker's ProgressChanged handler shows it on the UI thread. This holds
				// even when the caller is already the UI thread, and the calibration worker takes
				// precedence when both are busy.
				PRODUCTION_TEST_PROG_STAT pRPS;
				pRPS.strProgress	= strProgress;
				pRPS.strStatus		= strStatus;
				pRPS.strDiagnostic	= strDiagnostic;
				pRPS.strVerification = strVerify;
				pRPS.strLinearization = strLinearization;
				pRPS.Level			= Level;
				pRPS.OptArgs		= OptArgs;

				if(CalibrationBackgroundWorker.IsBusy == true)
				{
					//
					// Send an update to the user interface
					//
					CalibrationBackgroundWorker.ReportProgress(PercentProgress, pRPS);
				}
				else if(BoardTestBackgroundWorker.IsBusy == true)
				{
					//
					// Send an update to the user interface
					//
					BoardTestBackgroundWorker.ReportProgress(PercentProgress, pRPS);
				}
			}
			else
			{
				// Status string
				if(strProgress != string.Empty)
				{
					// With no worker busy the text is written directly, and fields equal to
					// string.Empty are skipped.
					AddProgressString(strProgress, Level);
				}
			
				// Status indicator (top right)
				if(strStatus != string.Empty)
				{
					UpdateStatusLabel(strStatus);
				}

				// Diagnostic log file
				if(strDiagnostic != string.Empty)
				{
					WriteToDiagnosticLogFile(strDiagnostic);
				}

				// Verification file
				if(strVerify != string.Empty)
				{
					WriteToVerificationFile(strVerify);
				}
				if(strLinearization != string.Empty)
				{
					WriteToLinearizationLogFile(strLinearization);
				}
			}
		}

		/// <summary>
		/// Falcon Digital Calibration
		/// </summary>
		private void DigCalBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Create a copy of the calibration class
			DigitalCalibration TheDigitalCalibration= new DigitalCalibration(this);
			// Copy the arguments
			DIGCAL_RUN_ARG RunArgs = (DIGCAL_RUN_ARG)e.Argument;

			// Digital calibration opens only the calibration and diagnostic logs, and the bool
			// from RunPhoenix or RunFalcon becomes e.Result.
			DateTime ThisDT = DateTime.Now;
			OpenCalibrationLogFile(TheConfigurationSettings.LogFileDirectory, ThisDT);
			OpenDiagnosticLogFile(TheConfigurationSettings.LogFileDirectory, ThisDT);

			if(m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM)
			{
				e.Result = TheDigitalCalibration.RunPhoenix(sender as BackgroundWorker, RunArgs);
			}
			else
			{
				e.Result = TheDigitalCalibration.RunFalcon(sender as BackgroundWorker, RunArgs);
			}
		}

		private void DigCalBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Revert back to verify
			StartDigCalButton.Visible = true;
			StopDigCalButton.Visible = false;
			DigCompGroupBox.Enabled = true;

			// A successful run either reboots the board the same way the calibration handler does
			// or, with no reboot, re-reads the stored digital calibration info for display.
			if((bool)e.Result == true)
			{
				if(this.RebootAfterDigCalCheckBox.Checked == true)
				{
					ReportProgressItem(String.Format("Phoenix rebooted successfully on {0} at {1}",
						DateTime.Now.ToLongDateString(),
						DateTime.Now.ToLongTimeString()),
						"Ready", string.Empty, string.Empty, string.Empty, -1,
						e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL, null);
					ReportProgressItem(String.Format("Please wait for Phoenix to reboot before proceeding..."),
						"Ready", string.Empty, string.Empty, string.Empty, -1,
						e_OUTPUT_HIGHLIGHT_LEVEL.WARNING, null);

					DisconnectPhoenix(true);
					this.TheProductionTest.FlushARPCache(true);
				}
				else
				{
					UpdateDigCalInfo();		// Read out the calibration info
				}

			}
			CloseDiagnosticLogFile();
			//
			// Adjust other tab pages so that the user does not go any further
			//
			AdjustBoardTestTabPage(true, true);
			AdjustBoardIdentityTabPage(true);
		}

		#endregion
		#region BOARD IDENTITY

		/// <summary>
		/// Locks or unlocks all identity inputs together; the start handlers pass false while a
		/// worker runs and the completed handlers pass true.
		/// </summary>
		private void AdjustBoardIdentityTabPage(bool bEnabled)
		{
			//
			// BoardIdentity
			//
			MACAddress.Enabled = bEnabled;
			ProductionDate.Enabled = bEnabled;
			SerialNumber.Enabled = bEnabled;
			FlashBoardIdentityButton.Enabled = bEnabled;
			RebootAfterBoardIdentityFlashCheckBox.Enabled = bEnabled;
			AllAccessRadioButton.Enabled = bEnabled;
			SlaveOnlyAccessRadioButton.Enabled = bEnabled;
			EngineeringChangeOrder.Enabled = bEnabled;
			ProductModificationNumber.Enabled = bEnabled;
		}
		/// <summary>
		/// Each field is checked on its own against DateTime.MinValue and MaxValue, which allows
		/// day 1 to 31, month 1 to 12 and year 1 to 9999.
		/// </summary>
		private bool ValidateDate(int Day, int Month, int Year)
		{
			bool bDateIsValid = true;
			if(		Day < DateTime.MinValue.Day		   || Day > DateTime.MaxValue.Day
				||	Month < DateTime.MinValue.Month	   || Month > DateTime.MaxValue.Month
				||	Year < DateTime.MinValue.Year	   || Year > DateTime.MaxValue.Year)
			{
				bDateIsValid = false;
			}

			return bDateIsValid;
		}

		private bool ValidateBoardIdentityData(ref BOARD_IDENTITY_DATA BoardIdentity)
		{
			// Only the production date decides the result.
			return ValidateDate(BoardIdentity.ProductionDate.Day,
								BoardIdentity.ProductionDate.Month,
							    BoardIdentity.ProductionDate.Year);
		}

		private bool InitializeBoardIdentityTabPage()
		{
			// RefreshBoardIdentity's result is returned unchanged; a failure is only logged.
			bool bBoardHasValidZIdentity = RefreshBoardIdentity();

			if(false == bBoardHasValidZIdentity)
			{
				AddProgressString(string.Format("Failed to get board identity data on {0} at {1}",
						          DateTime.Now.ToLongDateString(),
						          DateTime.Now.ToLongTimeString()), e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
			}
			//
			// Turn off buttons
			//
			FlashBoardIdentityButton.Enabled = false;
			// Flashing stays disabled until BoardInformation_Changed sees an edit, and the reboot
			// option is cleared every time.
			RebootAfterBoardIdentityFlashCheckBox.Checked = false;
			RebootAfterBoardIdentityFlashCheckBox.Enabled = false;

			return bBoardHasValidZIdentity;
		}

		private void BoardInformation_Changed(object sender, System.EventArgs e)
		{
			FlashBoardIdentityButton.Enabled = true;
			RebootAfterBoardIdentityFlashCheckBox.Enabled = true;
		}

		private bool IsMACUsed(byte[] mac)
		{
			// Returns true for the first saved address whose leading bytes equal every byte of
			// mac, so each saved address needs at least mac.Length bytes. An empty mac matches any
			// saved entry, giving true whenever the list is non-empty.
			foreach(MACAddressSave Save in this.m_MACList)
			{
				byte[] TestMac = Save.mac;
				int j = 0;
				bool found = true;
				foreach(byte b in mac)
				{
					if( b != TestMac[j++])
						found = false;
				}
				if(found == true)
					return true;
			}
			return false;
		}

		#endregion
		#region Threads

		/// <summary>
		/// Flashes main board Phoenix or Falcon identity by launching a thread.
		/// </summary>
		private void FlashMainBoardIdentify(object boardIdentity)
		{
			// Thread entry point: the identity arrives boxed as object, and the result is left in
			// m_bFlashIdentifyRet for the launching code to read once the thread has finished.
			BOARD_IDENTITY_DATA ThisBoardIdentity = (BOARD_IDENTITY_DATA)(boardIdentity);

			m_bFlashIdentifyRet = BoardIdentityInterface.SaveBoardIdentity(ThisBoardIdentity, RebootAfterBoardIdentityFlashCheckBox.Checked);
		}

		private void WaitForRebootThread(object ipaddr)
		{
			// Waits 8 seconds, then sends up to 30 pings, each allowed up to 1000 ms, and returns
			// on the first success. The caller gets no sign of whether the board answered.
			string ipaddress = (string)ipaddr;

			// Wait for the board to reboot and come back up
			Thread.Sleep(8000);
			// Now spin on the ping until the response come back
			Ping ping = new Ping();
			for(int retry = 0; retry < 30; retry++)
			{
				PingReply reply = ping.Send(ipaddress, 1000);
				if(reply.Status == IPStatus.Success)
				{
					return;
				}
			}
		}
		#endregion
	}
}
