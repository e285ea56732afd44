/*
 * Handles the production test form's DAC/ADC, encoder DSP and network tabs, turning button clicks
 * into calls on BoardTestInterface, CalibrationInterface and TheProductionTest. Most handlers read
 * the zero-based channel from DACADCChannelComboBox and the full-scale volts from
 * RangeSelectionToFullScaleVoltage. They then call an interface method that returns a bool and log
 * the outcome through ReportProgressItem; on failure they also log the interface's last parse
 * error code and message. Continuous sampling and encoder flashing share
 * BoardTestBackgroundWorker, started with a BACK_GROUND_BOARD_TESTS_RUN_ARG naming the test. The
 * continuous button's label doubles as its on/off state. A small serializable class holds a MAC
 * address as bytes.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using QuadaLio;
using ProductionTestControlsLib;



namespace QuadaLio
{
	#region Code responsible for GUI updates

	public partial class ProductionTestForm : System.Windows.Forms.Form
	{
		#region member access functions
		#region BoardADCTest Tab Control functions - AdjustTabPage and DeselectTabPage

		/// <summary>
		/// This routine is called when the user selects this Tab page.  It will hide the
		/// buttons that should not be accessable while other background tests are running
		/// </summary>
		/// <param name="bContinousSamplingSelected">Stop and Start buttons are visible if true, else they
		///  are hidden, False implies that this test is requested from the board test tab for example</param>
		private void AdjustDACADCTestTabPage(bool bContinousSamplingSelected)
		{
			// The label is also the toggle state: ContinuousReadAdcSampleButton_Click compares it
			// with the exact text "Start Continuous", so both strings must change together.
			if (bContinousSamplingSelected)
			{
				ContinuousReadAdcSampleButton.Text = "Stop Continuous";
			}
			else
			{
				ContinuousReadAdcSampleButton.Text = "Start Continuous";
			}

			// Every control that would send its own request to the module is disabled while
			// sampling runs, and passing false re-enables all of them. The continuous button
			// itself stays enabled so it can stop the run.
			DACADCChannelComboBox.Enabled = !bContinousSamplingSelected;
			OneShotReadAdcSampleButton.Enabled = !bContinousSamplingSelected;
			DACADCRanges.Enabled = !bContinousSamplingSelected;
			WriteDACButton.Enabled = !bContinousSamplingSelected;
			ReadDACButton.Enabled = !bContinousSamplingSelected;
			WriteADCCoeffButton.Enabled = !bContinousSamplingSelected;
			ReadADCCoeffButton.Enabled = !bContinousSamplingSelected;
			ADCUpdate.Enabled = !bContinousSamplingSelected;
		}

		/// <summary>
		/// This routine is called when the tab reporting communcataion results is activated.
		/// If there is a background test still running against the Phoenix module, then cancelation is requested.
		/// </summary>
		private void DeselectDACADCTestTabPage()
		{
			// CancelAsync only sets a request that the worker has to notice; this method does not
			// wait, so the disconnect below can run while the worker is still finishing.
			if (BoardTestBackgroundWorker.IsBusy)
			{
				BoardTestBackgroundWorker.CancelAsync();
			}

			// Runs whether or not a background test was active, so leaving the tab always detaches
			// the ADC channels.
			CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();
		}

		#endregion

		#region Read and Write Dac Calibration Values
		/// <summary>
		/// Read DAC calibration values for the select channel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadDACButton_Click(object sender, EventArgs e)
		{
			ushort Gain, Offset;
			// SelectedIndex is zero-based, and the log messages add 1 to it, so index 0 is
			// reported as "Channel 1".
			int ChannelSelected = DACADCChannelComboBox.SelectedIndex;
			// On success the two ushort values go into the text boxes and are logged in hex; for
			// example, a gain of 4660 is logged as 0x1234.
			if (BoardTestInterface.ReadDACValues(ChannelSelected, out Gain, out Offset))
			{
				DACGainValue.Value = Gain;
				DACOffsetValue.Value = Offset;

				ReportProgressItem(string.Format("Channel {0} read of DAC value Gain = 0x{1:X} Offset = 0x{2:X} succeeded on {3} at {4}",
					ChannelSelected + 1, Gain, Offset, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			else
			{
				// The failure entry carries the interface's last parse error code and message,
				// with a "Failed" status and ERROR highlighting. The other handlers in this file
				// follow the same pattern.
				ReportProgressItem(string.Format("Channel {0} read of DAC value failed on {1} at {2} error code: {3} error data: {4}",
					ChannelSelected + 1, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
					BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage),
					"Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}

		/// <summary>
		///  Write the DAC Gain and Offset calibration values to the module
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WriteDACButton_Click(object sender, EventArgs e)
		{
			int ChannelSelected = DACADCChannelComboBox.SelectedIndex;
			// The casts to ushort rely on DacValues_Validating, which keeps each box within 0 to
			// 65535 while it holds focus.
			if (BoardTestInterface.WriteDACValues(ChannelSelected, (ushort)DACGainValue.Value, (ushort)DACOffsetValue.Value))
			{
				// Logs the text box values as they stand, not the cast copies that were sent.
				ReportProgressItem(string.Format("Channel {0} write of DAC value Gain = 0x{1:X} Offset = 0x{2:X} succeeded on {3} at {4}",
					ChannelSelected + 1, DACGainValue.Value, DACOffsetValue.Value, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			else
			{
				ReportProgressItem(string.Format("Channel {0} write of DAC value failed on {1} at {2} error code: {3} error data: {4}",
					ChannelSelected + 1, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
					BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage),
					"Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}

		/// <summary>
		/// Check that the numeric text field has a uint16 value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DacValues_Validating(object sender, CancelEventArgs e)
		{
			NumericTextBox ntb = (NumericTextBox)sender;
			// Both bounds are inclusive, so 0 and 65535 pass and 65536 is rejected. Setting
			// e.Cancel keeps focus in the box until the value is corrected.
			if ((ntb.Value < System.UInt16.MinValue) || (ntb.Value > System.UInt16.MaxValue))
			{
				MainErrorProvider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleRight);
				MainErrorProvider.SetError((Control)sender,
					string.Format("DAC values must be greater than {0:X} and less that {1:X}", System.UInt16.MinValue, System.UInt16.MaxValue));
				e.Cancel = true;
			}
			else
			{
				// An empty string removes the error icon from the control.
				MainErrorProvider.SetError((Control)sender, "");
			}
		}
		#endregion

		#region Read and Write ADC Calibration Coefficients
		/// <summary>
		/// Tests the range control's checks in the order 1, 2, 5, then 10 volts, and returns the
		/// first that is set. Anything else, including the fifty-volt choice or no choice at all,
		/// yields 50. The result is the range key for calibration coefficients and is also sent in
		/// the ADC configuration.
		/// </summary>
		private int RangeSelectionToFullScaleVoltage(ref PhoenixModuleRangeSelectionControl RangeSelectionControl)
		{
			int NewFullScaleVoltage;
			if (RangeSelectionControl.OneVoltRangeChecked)
			{
				NewFullScaleVoltage = 1;
			}
			else if (RangeSelectionControl.TwoVoltRangeChecked)
			{
				NewFullScaleVoltage = 2;
			}
			else if (RangeSelectionControl.FiveVoltRangeChecked)
			{
				NewFullScaleVoltage = 5;
			}
			else if (RangeSelectionControl.TenVoltRangeChecked)
			{
				NewFullScaleVoltage = 10;
			}
			else
			{
				NewFullScaleVoltage = 50;
			}

			return NewFullScaleVoltage;
		}

		/// <summary>
		/// Read the ADC coefficients for the selected channel and range
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReadADCCoeffButton_Click(object sender, EventArgs e)
		{
			// Coefficients are kept per channel and per range, so the same channel can return
			// different values for the 5 V and 10 V ranges.
			int FullScaleVoltage = RangeSelectionToFullScaleVoltage(ref DACADCRanges);
			int ChannelSelected = DACADCChannelComboBox.SelectedIndex;
			float Gain, Offset;

			if (CalibrationInterface.ReadCalibrationCoefficients(ChannelSelected, FullScaleVoltage, out Gain, out Offset))
			{
				// The float coefficients are widened to double for the numeric boxes.
				ADCGainCoeff.ValueDouble = Gain;
				ADCOffsetCoeff.ValueDouble = Offset;

				ReportProgressItem(string.Format("Channel {0} Range {1} read of ADC coefficients Gain = {2} Offset = {3} succeeded on {4} at {5}",
					ChannelSelected + 1, FullScaleVoltage, Gain, Offset, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			else
			{
				ReportProgressItem(string.Format("Channel {0} Range {1} read of ADC coefficients failed on {2} at {3} error code: {4} error data: {5}",
					ChannelSelected + 1, FullScaleVoltage, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
					CalibrationInterface.LastParseErrorCode, CalibrationInterface.LastParseErrorMessage),
					"Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}

		/// <summary>
		/// Write the ADC coefficients for the selected channel and range
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WriteADCCoeffButton_Click(object sender, EventArgs e)
		{
			int FullScaleVoltage = RangeSelectionToFullScaleVoltage(ref DACADCRanges);
			int ChannelSelected;

			// Narrowing from double to float can drop precision, so the logged Gain and Offset are
			// the float values actually written, not the text box contents.
			float Gain = (float)ADCGainCoeff.ValueDouble;
			float Offset = (float)ADCOffsetCoeff.ValueDouble;
			ChannelSelected = DACADCChannelComboBox.SelectedIndex;

			if (CalibrationInterface.WriteCalibrationCoefficients(ChannelSelected, FullScaleVoltage, Gain, Offset))
			{
				ReportProgressItem(string.Format("Channel {0} Range {1} write of ADC coefficients Gain = {2} Offset = {3} succeeded on {4} at {5}",
					ChannelSelected + 1, FullScaleVoltage, Gain, Offset, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			else
			{
				ReportProgressItem(string.Format("Channel {0} Range {1} write of ADC coefficients failed on {2} at {3} error code: {4} error data: {5}",
					ChannelSelected + 1, FullScaleVoltage, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
					CalibrationInterface.LastParseErrorCode, CalibrationInterface.LastParseErrorMessage), "Failed",
					e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}
		#endregion

		#region Read One Shot Sample
		private void OneShotReadAdcSampleButton_Click(object sender, EventArgs e)
		{
			int ChannelSelected;
			
			// The read fills one value per channel into an array sized for twelve. Only the entry
			// at the selected channel's index is shown.
			double[] Values = new double[12];
			ChannelSelected = DACADCChannelComboBox.SelectedIndex;
			if (BoardTestInterface.ReadBoardADCSamples(ref Values))
			{
				ADCSample.Text = string.Format("{0}", Values[ChannelSelected]);
				// Re-reads SelectedIndex instead of using ChannelSelected. This gives the same
				// value because the handler runs synchronously on the UI thread.
				ReportProgressItem(string.Format("Read of Channel {0} ADC value [{1}] succeeded on {2} at {3}", 
					ChannelSelected + 1,
					Values[DACADCChannelComboBox.SelectedIndex], DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			else
			{
				ReportProgressItem(string.Format("Read of Channel {0} ADC value failed on {1} at {2} error code: {3} error data: {4}",
					ChannelSelected + 1, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
					BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage), "Failed",
					e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}
		}
		#endregion

		#region Read Continuous Samples
		/// <summary>
		/// Start and Stop Continuous ADC Conversion
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContinuousReadAdcSampleButton_Click(object sender, EventArgs e)
		{
			// "Start Continuous" means idle. Any other label is treated as a request to stop a
			// running sample loop.
			if (ContinuousReadAdcSampleButton.Text == "Start Continuous")
			{
				// If the worker is already busy, for example with a flash, the click does nothing
				// and the label stays unchanged.
				if (!BoardTestBackgroundWorker.IsBusy)
				{
					BACK_GROUND_BOARD_TESTS_RUN_ARG Args = new BACK_GROUND_BOARD_TESTS_RUN_ARG();
					READ_ADC_SAMPLES_ARGS OptionalArgs = new READ_ADC_SAMPLES_ARGS();

					OptionalArgs.Channel = DACADCChannelComboBox.SelectedIndex;
					// The rate list is zero-based, so the first entry (index 0) gives an update
					// rate of 1, the second gives 2, and so on.
					OptionalArgs.UpdataRateHz = ContinuousAdcSampleUpdateRateComboBox.SelectedIndex + 1;

					Args.RunThisTest = eBACK_GROUND_BOARD_TESTS.READ_ADC_SAMPLES;
					Args.OptionalTestArgs = OptionalArgs;

					// These flags must be set before RunWorkerAsync; CancelAsync throws unless
					// WorkerSupportsCancellation is true.
					BoardTestBackgroundWorker.WorkerReportsProgress = true;
					BoardTestBackgroundWorker.WorkerSupportsCancellation = true;
					BoardTestBackgroundWorker.RunWorkerAsync(Args);

					// Switches the label to "Stop Continuous" and locks the other module controls
					// for the duration of the run.
					AdjustDACADCTestTabPage(true);
				}
			}
			else if (BoardTestBackgroundWorker.IsBusy)
			{
				// Only requests cancellation; this branch does not reset the label.
				BoardTestBackgroundWorker.CancelAsync();
			}
		}
		#endregion

		#region Write ADC Config Values

		private void VrefConnectionRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// The reference selection only matters when the reference is connected, so the combo
			// box follows that radio button.
			VrefSelectionComboBox.Enabled = VrefConnectedRadioButton.Checked;
			// The same rule lives in DACADCRanges_AfterChecked, so the fifty-volt-plus-reference
			// combination is corrected to 10 V whichever of the two controls changes last.
			if (VrefConnectedRadioButton.Checked && DACADCRanges.FiftyVoltRangeChecked)
			{
				// Invalid configuration.... 50 volt range and 5 volt Reference
				DACADCRanges.TenVoltRangeChecked = true;
			}
		}

		private void TimerBasedConversionsRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// A rate is only meaningful for timer-triggered conversions, so the rate box is
			// disabled when conversions come from the encoder.
			ConversionRateHz.Enabled = TimerBasedConversionsRadioButton.Checked;
		}

		private void ConversionRateHz_Validating(object sender, CancelEventArgs e)
		{
			// Accepts 0 through 3,000,000 Hz inclusive; 3,000,001 is rejected and focus stays in
			// the box.
			if ((ConversionRateHz.ValueDouble < 0d) ||
				(ConversionRateHz.ValueDouble > 3e+06))
			{
				MainErrorProvider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleRight);
				MainErrorProvider.SetError((Control)sender,
					string.Format("ADC conversion rate must be greater than {0} Hz and less that {1} Hz",
						0, 3e+06));
				e.Cancel = true;
			}
			else
			{
				MainErrorProvider.SetError((Control)sender, "");
			}
		}

		/// <summary>
		/// Configure the analog to digital convertors and be ready to make some measurements
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ADCUpdate_Click(object sender, EventArgs e)
		{
			string OutputMessage;
			// Gathers the tab's settings into one argument. The full-scale value comes from the
			// same helper the calibration handlers use, so configuration and coefficients agree on
			// the range.
			ADC_CONFIG_ARG Args = new ADC_CONFIG_ARG();
			Args.IsVRefConnected = VrefConnectedRadioButton.Checked;
			Args.VRefSelectionId = VrefSelectionComboBox.SelectedIndex;
			Args.ConversionTriggeredFromTimer = TimerBasedConversionsRadioButton.Checked;
			Args.ConversionRateHz = (float)ConversionRateHz.ValueDouble;
			Args.FullScaleVoltage = RangeSelectionToFullScaleVoltage(ref DACADCRanges);
			// On success the summary has four forms, chosen by reference versus front-end input
			// and by timer versus encoder triggering. Only the timer forms include the conversion
			// rate.
			if (BoardTestInterface.WriteADCConfigValues(Args))
			{
				if (VrefConnectedRadioButton.Checked)
				{
					if (TimerBasedConversionsRadioButton.Checked)
					{
						OutputMessage =
							string.Format("ADC input VRef [{0}] : using {1} Hz clock : Range {2} v",
							VrefSelectionComboBox.Items[VrefSelectionComboBox.SelectedIndex].ToString(),
							ConversionRateHz.ValueDouble, Args.FullScaleVoltage);

						ReportProgressItem(
							string.Format("Update ADC configuration values: {0} on {1} {2}", OutputMessage,
							DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
					}
					else
					{
						OutputMessage = string.Format("ADC input VRef [{0}] : using encoder : Range {1} v",
							VrefSelectionComboBox.Items[VrefSelectionComboBox.SelectedIndex].ToString(),
							Args.FullScaleVoltage);

						ReportProgressItem(
							string.Format("Update ADC configuration values: {0} on {1} {2}", OutputMessage,
							DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
					}
				}
				else
				{
					if (TimerBasedConversionsRadioButton.Checked)
					{
						OutputMessage = string.Format("ADC input front end : using {0} Hz clock : Range {1} v",
							ConversionRateHz.ValueDouble, Args.FullScaleVoltage);

						ReportProgressItem(
							string.Format("Update ADC configuration values: {0} on {1} {2}", OutputMessage,
							DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
					}
					else
					{
						OutputMessage = string.Format("ADC input front end : using encoder : Range {0} v",
							Args.FullScaleVoltage);
						ReportProgressItem(
							string.Format("Update ADC configuration values: {0} on {1} {2}", OutputMessage,
							DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
					}
				}

				// A successful configuration write enables the sample-reading controls; a failed
				// write leaves them as they were.
				OneShotReadAdcSampleButton.Enabled = true;
				ContinuousReadAdcSampleButton.Enabled = true;
				ContinuousAdcSampleUpdateRateComboBox.Enabled = true;
			}
			else
			{
				// OutputMessage is assigned on both paths, so the status box below always shows
				// either the configuration summary or the failure text.
				OutputMessage = string.Format("Write ADC configuration values failed on {0} at {1} error code: {2} error data: {3}",
					DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(), BoardTestInterface.LastParseErrorCode,
					BoardTestInterface.LastParseErrorMessage);
				ReportProgressItem(OutputMessage, "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
			}

			// The status box receives the summary without the date suffix that the progress log
			// entry adds.
			ADCConfigStatusTextBox.Text = OutputMessage;
		}
		#endregion

		private void DACADCRanges_AfterChecked(object sender, EventArgs e)
		{
			// Mirrors the check in VrefConnectionRadioButton_CheckedChanged for the case where the
			// range is changed after the reference is connected.
			if (DACADCRanges.FiftyVoltRangeChecked && VrefConnectedRadioButton.Checked)
			{
				// Invalid configuration.... 50 volt range and 5 volt Reference
				DACADCRanges.TenVoltRangeChecked = true;
			}			
		}
		#endregion

		#region Encoder DSP Test Tab Functions

		/// <summary>
		/// One shot initialization of Encode DSP revision - last flashed into device
		/// </summary>
		private void InitializeEncoderDspTestTabPage()
		{
			PHOENIX_REVISION Rev = new PHOENIX_REVISION();
			// The out parameter replaces Rev, so the version string is built only from what the
			// module returned.
			if (BoardTestInterface.ReadEncoderDspRevision(out Rev))
			{
				EncoderDSPRevision.Text = string.Format("{0}.{1}.{2}.{3}",
					Rev.Major, Rev.Minor, Rev.Build, Rev.Development);
			}
			else
			{
				// A failed read shows "?.?.?.?" so that a stale revision from an earlier read is
				// not left on screen.
				EncoderDSPRevision.Text = string.Format("{0}.{1}.{2}.{3}",
					"?", "?", "?", "?");
			}

		}

		/// <summary>
		/// This event handler is raised when the user elects to flash the Encoder Dsp and the hex file can be identified
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FlashEncoderDSPButton_Click(object sender, EventArgs e)
		{
			BACK_GROUND_BOARD_TESTS_RUN_ARG Args = new BACK_GROUND_BOARD_TESTS_RUN_ARG();
			FLASH_MEMORY_ARGS FlashArgs = new FLASH_MEMORY_ARGS();
			OpenFileDialog FileDlg = new OpenFileDialog();
			FileDlg.DefaultExt = "hex";
			FileDlg.Filter = "Hex files (*.hex)|*.hex";

			// Nothing starts unless the user confirms a file. A busy worker or a name that fails
			// VerifyHexFileName against "encoder." then aborts silently.
			if (FileDlg.ShowDialog() == DialogResult.OK)
			{
				if (BoardTestBackgroundWorker.IsBusy || !VerifyHexFileName(FileDlg.FileName, "encoder.", "Encoder DSP"))
				{
					return;
				}

				FlashArgs.FileName = FileDlg.FileName;
				// Whether the module reboots after flashing is passed through to the background
				// test.
				FlashArgs.bReboot = RebootAfterEncoderDspFlashCheckBox.Checked;

				Args.RunThisTest = eBACK_GROUND_BOARD_TESTS.FLASH_ENCODER_CODE;
				Args.OptionalTestArgs = FlashArgs;

				BoardTestBackgroundWorker.WorkerReportsProgress = true;
				// The flash runs on the same worker as continuous sampling, which is why the busy
				// check above is needed.
				BoardTestBackgroundWorker.RunWorkerAsync(Args);

				// Locks the calibration and identity tabs and puts the board test tab into its
				// running state while the flash proceeds.
				AdjustCalibrationTabPage(false, false, false, false);
				AdjustBoardTestTabPage(false, true); // so that we get the notificaton on close
				AdjustBoardIdentityTabPage(false);
			}
		}
		#endregion
			
		#region Common routines for selected tabs and misc. calls

		private void InitializeEthernetTestTabPage()
		{
		}

		#region Code for MAC address
		private void PingPhoenixButton_Click(object sender, EventArgs e)
		{
			// The ping runs synchronously on the UI thread, so the wait cursor stays up for the
			// length of the call.
			Cursor = Cursors.WaitCursor;
			// Only a false return is logged here, as a failure to submit the ping.
			if (TheProductionTest.PingPhoenixDevice(TheConfigurationSettings.EthernetIPAddress) == false)
			{
				AddProgressString(string.Format("Error submitting PingPhoenixDevice on {0} at {1}",
					DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			Cursor = Cursors.Default;
		}

		private void FlushArpCacheButton_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			// Uses the same wait-cursor and logging pattern as the ping, with true passed through
			// to FlushARPCache.
			if (TheProductionTest.FlushARPCache(true) == false) // will call cache management routines
			{
				AddProgressString(string.Format("Error submitting FlushARPCache on {0} at {1}",
					DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
			}
			Cursor = Cursors.Default;
		}
		#endregion
		
		private static void RunUnitTest()
		{
			// Delegates directly to the calibration class's own self-test.
			Calibration.UnitTest();
		}
		#endregion

		#region Calibration Save/Restore Data
		/// <summary>
		/// Serialized MAC Addresses to disk
		/// </summary>
		[Serializable]
		public class MACAddressSave
		{
			/// <summary>
			/// an Le Byte Array 
			/// </summary>
			/// <param name="ba"></param>
			public MACAddressSave(byte[] ba)
			{
				// Stores the caller's array reference, not a copy, so later changes the caller
				// makes to that array show up in Text and in serialization.
				mac = ba; 
			}
			
			/// <summary>
			/// Text
			/// </summary>
			public string Text
			{
				get 
				{ 
					// Formats the first six bytes as two-digit uppercase hex joined by dashes;
					// bytes 0, 26, 43, 60, 77 and 94 give "00-1A-2B-3C-4D-5E". An array shorter
					// than six bytes throws IndexOutOfRangeException, and any bytes past six are
					// ignored.
					return string.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}",
						mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]); 
				}
			}
			
			
			/// <summary>
			/// A public field, so it is written out when the object is serialized.
			/// </summary>
			public byte[] mac;
		}
		#endregion
	}
	#endregion
}
