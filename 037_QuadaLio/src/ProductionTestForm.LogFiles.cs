/*
 * Runs the single-instance startup loop and handles form load and close, which read the MAC
 * address list and open and close the progress log. It also manages several run logs: progress,
 * verification, linearization, calibration and diagnostic. Each log is held in a form field; the
 * open methods build a timestamped name inside a test subfolder of the configured log directory
 * and set the field to null if the file cannot be created. Connecting goes through FindDevice,
 * which tries a Phoenix+ connection, then a Falcon one, and records the outcome in
 * m_eConnectionType. That value later decides tab layout, the digital-cal revision check and which
 * coefficient grid is shown. Background board-test events route progress into the output list and
 * progress log, and after a successful flash they can disconnect the board for a reboot.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

namespace QuadaLio
{
	public partial class ProductionTestForm : Form
	{      
      /// <summary>
      /// Application main entry point
      /// </summary>
      [STAThread]
      private static void Main()
      {
         // Set by the Mutex constructor to true only when this process created the named mutex.
         bool bNew = false;
         // The mutex is kept in a static field so it stays reachable for the whole time
         // Application.Run blocks; a second process opening the same name gets bNew false.
         m_OnceInstanceMutex = new Mutex(false, @"ProductionTest-deadbeef", out bNew);

         // A second instance only shows the error and returns from Main without creating a form.
         if (bNew == false)
         {
            MessageBox.Show("Another instance of this appplication is already running!", "Epic Fail", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         else
         {
            // done starts true just to enter the loop; each pass sets it false first, so a normal
            // return from Application.Run ends the loop.
            bool done = true;
            while (done)
            {
               try
               {
                  done = false;
                  // Blocks on the message loop until the main form closes.
                  Application.Run(new ProductionTestForm());
               }
               catch (Exception e)
               {
                  // An exception escaping the message loop sets done again, so after the message
                  // box a brand new ProductionTestForm is created and run; this repeats for as
                  // long as Application.Run keeps throwing.
                  done = true;
                  MessageBox.Show("Unhandled Exception " + e.Message);
               }
            }
         }
      }

      /// <summary>
      /// ProductionTestForm_Load
      /// Load the form
      /// </summary>
		private void ProductionTestForm_Load(object sender, EventArgs e)
		{
         // The list starts empty on every load, before any output is added.
         OutputListBoxLineBrush = new ArrayList();
         // The path is the configured directory plus a backslash plus the configured file name;
         // AppendLogFile chooses between appending to an existing log and truncating it.
         OpenProgressLogFile(string.Format("{0}\\{1}", TheConfigurationSettings.LogFileDirectory, TheConfigurationSettings.LogFileName), TheConfigurationSettings.AppendLogFile);

         try
         {
            // A relative path, so macaddr.dat is resolved against the process's current working
            // directory; FileMode.Open throws if the file is missing, and the outer catch handles
            // that.
            FileStream bfFileStream = new FileStream("macaddr.dat", FileMode.Open);
            try
            {
               BinaryFormatter bFormatter = new BinaryFormatter();
               // The stream must hold a serialized List<MACAddressSave>; any other type throws
               // InvalidCastException, which also reaches the outer catch and leaves m_MACList
               // unchanged.
               m_MACList = (List<MACAddressSave>)bFormatter.Deserialize(bfFileStream);
            }
            catch (SerializationException se)
            {
               System.Console.WriteLine("Failed to deserialize. Error: " + se.Message);
               // Rethrown after the console message so the outer handler still shows the error box
               // and reveals the button.
               throw;
            }
            finally
            {
               // Runs on both success and failure, so the file handle is not left open after a bad
               // read.
               bfFileStream.Close();
            }

         }
         catch (Exception)
         {
            // Every failure path (missing file, serialization error, wrong type) ends here and
            // makes btnCreateBinary visible.
            MessageBox.Show("Error Openning macaddr.dat");
            btnCreateBinary.Visible = true;
         }
      }

      /// <summary>
      /// Runs after FormClosing has already disconnected; the progress log is closed before the
      /// settings are saved.
      /// </summary>
      private void ProductionTestForm_FormClosed(object sender, FormClosedEventArgs e)
      {
         CloseProgressLogFile();
         TheConfigurationSettings.SaveCurrentSettings();
      }

      /// <summary>
      /// Runs before FormClosed; the Disconnect button being visible is the only connected-state
      /// test used here. A field that fails its validation does not keep the program from closing.
      /// </summary>
      private void ProductionTestForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Closing is never cancelled by this handler.
         e.Cancel = false;
         // Disconnect from device
         if (ProductionTestToolStrip.Items["DisconnectButton"].Visible == true)
         {
            // bReboot defaults to false here, so the ADC channels are released before the device
            // is disconnected.
            DisconnectPhoenix();
         }
      }

      //---------------------------------------------------------------------------
      // private functions
      //---------------------------------------------------------------------------
      #region private functions

      public void OpenProgressLogFile(string LogFileName, bool bAppend)
      {
         // Any exception from creating the writer is swallowed and ProgressLogFile keeps its
         // previous value; on the first open that is null, so WriteToProgressLogFile then writes
         // nothing.
         try
         {
            // bAppend true adds to the end of an existing file; false replaces its content.
            ProgressLogFile = new StreamWriter(LogFileName, bAppend);
            ProgressLogFile.WriteLine("--------------------------------------------------------------------------------------------------------------");
            // The session header uses the local long date and long time formats, so its exact text
            // depends on the machine's culture.
            ProgressLogFile.WriteLine(string.Format("Log session started on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()));
            ProgressLogFile.WriteLine("--------------------------------------------------------------------------------------------------------------");
         }
         catch(Exception)
         {
            // file failed to open - don't log to file
         }
      }

      /// <summary>
      /// The null check covers the case where OpenProgressLogFile failed to create the writer.
      /// </summary>
      public void CloseProgressLogFile()
      {
         if (ProgressLogFile != null)
         {
            ProgressLogFile.Close();
         }
      }

      /// <summary>
      /// Each entry is flushed straight away, so the file keeps everything written so far even if
      /// the process ends abruptly.
      /// </summary>
      private void WriteToProgressLogFile(string strEntry) 
      {
         if (ProgressLogFile != null)
         {
            ProgressLogFile.WriteLine(strEntry);
            ProgressLogFile.Flush();           // flush buffer
         }
      }

      /// <summary>
      /// Builds a timestamp for use in file names, with hyphens in place of colons because colons
      /// are not allowed in Windows file names; for example, month 3, day 4 at 9:05:03 gives
      /// "...-03-04 09-05-03" after the four-digit year.
      /// </summary>
      private string GetDateForFile(System.DateTime dt)
      {
         return string.Format("{0:d4}-{1:d2}-{2:d2} {3:d2}-{4:d2}-{5:d2}", 
                              dt.Year, 
                              dt.Month, 
                              dt.Day, 
                              dt.TimeOfDay.Hours,
                              dt.TimeOfDay.Minutes,
                              dt.TimeOfDay.Seconds);
      }

      public void OpenVerificationFile(string LogFileDirectory, System.DateTime dt, CALIBRATE_RUN_ARG arg)
      {
         // Files go in LogFileDirectory\strTestFileFolder, which is created on first use; this
         // step is outside the try, so a directory failure propagates to the caller.
         DirectoryInfo TestFileDirectory = new DirectoryInfo(string.Format("{0}\\{1}", LogFileDirectory, strTestFileFolder));
         if (TestFileDirectory.Exists == false)
         {
            TestFileDirectory.Create();
         }

         try
         {
            // The full path is kept in m_strVerificationFile so CloseVerificationFile can offer to
            // open that same file.
            m_strVerificationFile = string.Format("{0}\\verify@{1}.csv", TestFileDirectory.FullName, GetDateForFile(dt));
            VerificationFile = new StreamWriter(m_strVerificationFile);
         }
         catch (Exception)
         {
            // On failure the field is set to null and no header is written.
            VerificationFile = null;
            return;
         }

         VerificationFile.WriteLine(string.Format("Verification Summary File {0}", DateTime.Now));
         // The serial number is zero-padded to ten digits; for example, 1234 prints as 0000001234.
         VerificationFile.WriteLine(string.Format("Serial Number {0:0000000000}", uiTestSerialNumber));
         VerificationFile.WriteLine(string.Format("MAC Address {0}", MACAddress.MACAddressFormated));
         // P2 prints the tolerance fraction as a percentage with two decimals; for example, 0.001
         // prints as 0.10 with a percent sign placed according to the current culture.
         VerificationFile.WriteLine(string.Format("FSE Tolerance = +-{0:P2}", arg.OutputVoltageVerificationTolerance));

         // The executing assembly's version is recorded so each file shows which build of the tool
         // produced it.
         string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
         VerificationFile.WriteLine(string.Format("Phoenix Production Test Version {0}", strVersion));
         VerificationFile.WriteLine("");

         // This header row names the eight CSV columns for the rows written later through
         // AddVerificationString.
         VerificationFile.WriteLine(string.Format("Channel,Range,Status,MaxFSE,Target,Actual,Slope,Offset"));
      }

      /// <summary>
      /// Expects VerificationFile to be open: like WriteToVerificationFile, it uses the field
      /// without a null check. It appends a notes footer, plus an error line when bFail is true.
      /// </summary>
      public void CloseVerificationFile(bool bFail)
      {
         VerificationFile.WriteLine("Notes:");
         VerificationFile.WriteLine("FSE = Full scale error");
         VerificationFile.WriteLine("MaxFSE = Full scale error of measured point with highest percentage for the range");
         if (bFail == true)
         {
            VerificationFile.WriteLine("ERROR DETECTED DURING CALIBRATION!");
         }

         // The file is closed before the view prompt, so whatever opens it sees the complete
         // content.
         VerificationFile.Close();

         if (MessageBox.Show("Verification file saved, would you like to view the file?", "View Verification File", 
             MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
         {
            ViewFile(m_strVerificationFile);
         }
      }

      /// <summary>
      /// Opens the file with whatever program the shell associates with its extension; off
      /// Windows, Mono reaches that program only through xdg-open, given the path with this
      /// system's separators.
      /// </summary>
      private void ViewFile(string strFile)
      {
         if (Environment.OSVersion.Platform == PlatformID.Unix)
            Process.Start("xdg-open", "\"" + strFile.Replace('\\', Path.DirectorySeparatorChar) + "\"");
         else
            Process.Start(strFile);
      }

      /// <summary>
      /// Writes one row and flushes it, so rows already written survive a crash partway through a
      /// run.
      /// </summary>
      private void WriteToVerificationFile(string strEntry)
      {
         VerificationFile.WriteLine(strEntry);
         VerificationFile.Flush();           // flush buffer
      }

      /// <summary>
      /// Uses the same folder rules as the verification file; the name is linearization@ plus the
      /// timestamp with a .log extension, and the path is not kept afterwards.
      /// </summary>
      public void OpenLinearizationLogFile(string LogFileDirectory, System.DateTime dt)
      {
         DirectoryInfo TestFileDirectory = new DirectoryInfo(string.Format("{0}\\{1}", LogFileDirectory, strTestFileFolder));
         if (TestFileDirectory.Exists == false)
         {
            TestFileDirectory.Create();
         }

         try
         {
            string FileName = string.Format("{0}\\linearization@{1}.log", TestFileDirectory.FullName, GetDateForFile(dt));
            LinearizationLogFile = new StreamWriter(FileName);
         }
         catch (Exception)
         {
            LinearizationLogFile = null;
            return;
         }

         WriteToLinearizationLogFile("**************************************************************************************************************");
         // The header identifies the board by formatted MAC address, ten-digit serial number and
         // the ProductionDate control's value.
         WriteToLinearizationLogFile(string.Format("Board MAC Address {0} Serial Number {1:0000000000} Production Date {2}", MACAddress.MACAddressFormated, uiTestSerialNumber, ProductionDate.Value.ToString())); 
         string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
         WriteToLinearizationLogFile(string.Format("Phoenix Production Test Version {0}", strVersion));
         WriteToLinearizationLogFile("**************************************************************************************************************");
      }

      /// <summary>
      /// Same folder and timestamp scheme as the other logs, named calibration@ plus the timestamp;
      /// the header lines pass INFORMATIONAL, so each is written with a "[*] " prefix.
      /// </summary>
      public void OpenCalibrationLogFile(string LogFileDirectory, System.DateTime dt)
      {
         DirectoryInfo TestFileDirectory = new DirectoryInfo(string.Format("{0}\\{1}", LogFileDirectory, strTestFileFolder));
         if (TestFileDirectory.Exists == false)
         {
            TestFileDirectory.Create();
         }

         try
         {
            string FileName = string.Format("{0}\\calibration@{1}.log", TestFileDirectory.FullName, GetDateForFile(dt));
            CalibrationLogFile = new StreamWriter(FileName);
         }
         catch (Exception)
         {
            CalibrationLogFile = null;
            return;
         }

         WriteToCalibrationLogFile("**************************************************************************************************************", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
         WriteToCalibrationLogFile(string.Format("Board MAC Address {0} Serial Number {1:0000000000} Production Date {2}", MACAddress.MACAddressFormated, uiTestSerialNumber, ProductionDate.Value.ToString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
         string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
         WriteToCalibrationLogFile(string.Format("Phoenix Production Test Version {0}", strVersion), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
         WriteToCalibrationLogFile("**************************************************************************************************************", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
      }

      /// <summary>
      /// Only the writer is closed; CalibrationLogFile is not set back to null.
      /// </summary>
      public void CloseCalibrationLogFile()
      {
         if (CalibrationLogFile != null)
         {
            CalibrationLogFile.Close();
         }
      }

      /// <summary>
      /// Prefixes each entry by level: ERROR gives "[-] ", WARNING gives "[~] ", and any other
      /// level gives "[*] "; for example, "Gain low" at WARNING is written as "[~] Gain low". If
      /// the file is not open, nothing is written.
      /// </summary>
      public void WriteToCalibrationLogFile(string strEntry, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level) 
      {
         if (CalibrationLogFile != null)
         {
            string newEntry = null;
            if (Level == ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR) newEntry =  string.Format("[-] {0}", strEntry);
            else if (Level == ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING)newEntry =  string.Format("[~] {0}", strEntry);
            else  newEntry =  string.Format("[*] {0}", strEntry);

            CalibrationLogFile.WriteLine(newEntry);
            CalibrationLogFile.Flush();           // flush buffer
         }
      }

      /// <summary>
      /// Unlike the linearization and calibration logs, the diagnostic header is only the version
      /// line, with no board identity.
      /// </summary>
      public void OpenDiagnosticLogFile(string LogFileDirectory, System.DateTime dt)
      {
         DirectoryInfo TestFileDirectory = new DirectoryInfo(string.Format("{0}\\{1}", LogFileDirectory, strTestFileFolder));
         if (TestFileDirectory.Exists == false)
         {
            TestFileDirectory.Create();
         }

         try
         {
            string FileName = string.Format("{0}\\diagnostic@{1}.log", TestFileDirectory.FullName, GetDateForFile(dt));
            DiagnosticLogFile = new StreamWriter(FileName);
         }
         catch (Exception)
         {
            DiagnosticLogFile = null;
            return;
         }

         string strVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
         WriteToDiagnosticLogFile(string.Format("Phoenix Production Test Version {0}", strVersion));
      }

      /// <summary>
      /// Null-checked because a failed open leaves DiagnosticLogFile null.
      /// </summary>
      public void CloseDiagnosticLogFile()
      {
         if (DiagnosticLogFile != null)
         {
            DiagnosticLogFile.Close();
         }
      }

      public void CloseLinearizationFile()
      {
         if (LinearizationLogFile != null)
         {
            LinearizationLogFile.Close();
         }
      }

      /// <summary>
      /// A silent no-op when the diagnostic file is not open; otherwise each line is flushed right
      /// away.
      /// </summary>
      public void WriteToDiagnosticLogFile(string strEntry)
      {
         if (DiagnosticLogFile != null)
         {
            DiagnosticLogFile.WriteLine(strEntry);
            DiagnosticLogFile.Flush();           // flush buffer
         }
      }

      /// <summary>
      /// Writes nothing when the linearization file failed to open, so callers need no check of
      /// their own.
      /// </summary>
      public void WriteToLinearizationLogFile(string strEntry)
      {
         if (LinearizationLogFile != null)
         {
            LinearizationLogFile.WriteLine(strEntry);
            LinearizationLogFile.Flush();           // flush buffer
         }
      }

      /// <summary>
      /// An enabled ConfigurationButton means disconnected, because Connect disables it and
      /// DisconnectPhoenix enables it again. In that state the viewer gets null as its folder;
      /// while connected, it gets the full path of the test-file folder.
      /// </summary>
      private void ViewLogFilesButton_Click(object sender, EventArgs e)
      {
         ViewLogFileForm TheViewLogFileForm;
         if (ConfigurationButton.Enabled == true)
         {
            TheViewLogFileForm = new ViewLogFileForm(ref TheConfigurationSettings, null);
         }
         else
         {
            DirectoryInfo TestFileDirectory = new DirectoryInfo(string.Format("{0}\\{1}", TheConfigurationSettings.LogFileDirectory, strTestFileFolder));
            TheViewLogFileForm = new ViewLogFileForm(ref TheConfigurationSettings, TestFileDirectory.FullName);
         }
         TheViewLogFileForm.Show();
      }

	   public void ShowExtendedError(string s)
	   {
		   // Reads errors.txt, section "ERROR#" plus the code, key extended_error_txt; a missing
		   // entry returns the empty default.
		   Ini TheIni = new Ini();

		   // we have to add this due to a bug with INI text parsing for msft .NET
		   // they don't like numbers as comments without a prepended string
		   string strInput = "ERROR#" + s;

		   // get error info from error text file
		   string extended_error_txt = TheIni.GetIniFileString("errors.txt", strInput, "extended_error_txt", "");
		   // Only text that was found is shown, at error level, and the same text goes to the
		   // progress log.
		   if (extended_error_txt.Length > 0)
		   {
            AddProgressString(extended_error_txt, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
		   }
	   }

      /// <summary>
      /// Every progress message goes both to the on-screen list and to the progress log; the level
      /// defaults to INFORMATIONAL.
      /// </summary>
      public void AddProgressString(string strProgress, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level = ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL)
      {
         OutputListBoxControl.AddItem(strProgress, Level);
         WriteToProgressLogFile(strProgress);   
      }

      /// <summary>
      /// Calibration messages go on screen and into the calibration log with a level prefix, but
      /// not into the progress log.
      /// </summary>
      public void AddCalibrationString(string strEntry, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
      {
         OutputListBoxControl.AddItem(strEntry, Level);
         WriteToCalibrationLogFile(strEntry, Level);   
      }

      /// <summary>
      /// Verification rows are written only to the CSV file and are never shown in the output list.
      /// </summary>
      public void AddVerificationString(string strEntry)
      {
         WriteToVerificationFile(strEntry);
      }

      public void UpdateStatusLabel(string strStatus)
      {
         ProductionTestStatusLabel.Text = strStatus;
      }

      /// <summary>
      /// -1 is the sentinel that hides both the bar and its label; any other value is assigned to
      /// ProgressBar.Value, which throws ArgumentOutOfRangeException if it falls outside the bar's
      /// Minimum..Maximum. For example, 42 shows "42% done".
      /// </summary>
      public void UpdateProgressBar(int ProgressPercentage)
      {
         if (ProgressPercentage == -1)
         {
            // hide it
            ProductionTestProgressBar.Visible = false;
            ProductionTestProgressStatusLabel.Visible = false;
            return;
         }

         ProductionTestProgressBar.Visible = true;
         ProductionTestProgressStatusLabel.Visible = true;
         ProductionTestProgressBar.Value = ProgressPercentage;
         ProductionTestProgressStatusLabel.Text = string.Format("{0}% done", ProgressPercentage);
      }

      //---------------------------------------------------------------------------
      #endregion

      private void ConfigurationButton_Click(object sender, EventArgs e)
      {
         // load configuration form
         ConfigurationForm TheConfigurationForm = new ConfigurationForm(this, ref TheProductionTest, ref TheConfigurationSettings);
         // Shown non-modal and owned by this form; settings and the test object are passed by
         // reference.
         TheConfigurationForm.Show(this);
      }

      private void AccessKeyButton_Click(object sender, EventArgs e)
      {
         // Make sure only one BoardAccessKeyGeneratorForm window created at a time
         foreach (Form Frm in Application.OpenForms)
         {
            if (Frm is BoardAccessKeyGeneratorForm)
            {
               Frm.BringToFront();
               return;
            }
         }

         // load board access key generator form
         BoardAccessKeyGeneratorForm TheBoardAccessKeyGeneratorForm = new BoardAccessKeyGeneratorForm(this, ref TheConfigurationSettings);
         TheBoardAccessKeyGeneratorForm.Show(this);         
      }

      private void RebootButton_Click(object sender, EventArgs e)
      {
         // A reboot is sent only from the last branch, when neither background worker is busy and
         // the user answers Yes.
         if (CalibrationBackgroundWorker.IsBusy)
         {
            // Active calibration dialog            
            MessageBox.Show("A calibration is currently active. Are you sure you want to reboot?", "Are you sure you want to reboot?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
         }            
         else if (BoardTestBackgroundWorker.IsBusy)
         {
            MessageBox.Show("A board test is currently active. Are you sure you want to reboot?", "Are you sure you want to reboot?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
         }
         else if (MessageBox.Show(this, "Confirm you wish to reboot Phoenix", "Reboot Phoenix", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes)
         {
            // True from RebootPhoenix takes the success path; false only reports a failure and
            // keeps the connection.
            if (BoardTestInterface.RebootPhoenix() == true)
            {
               ReportProgressItem(string.Format("Phoenix rebooted successfully on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), 
                  "Ready",
                  string.Empty,
                  string.Empty,
                  string.Empty,
                  -1,
                  ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
               // After this warning the form disconnects with bReboot true, which skips releasing
               // the ADC channels on a board that is restarting, and then flushes the ARP cache.
               ReportProgressItem(string.Format("Please wait for Phoenix to reboot before proceeding..."), 
                  "Ready",
                  string.Empty, 
                  string.Empty, 
                  string.Empty,
                  -1, 
                  ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);

               // Disconnect from Phoenix
	            DisconnectPhoenix(true);

               // Flush the arp cache after every remote "soft" reboot
               TheProductionTest.FlushARPCache(true);                    // Don't restore cached gateway entry
            }
            else
            {
               ReportProgressItem(string.Format("Phoenix reboot failed on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), 
                  "Failed", 
                  string.Empty,
                  string.Empty,
                  string.Empty,
                  -1, 
                  ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }
         }
      }

      /// <summary>
      /// Sets the connection type, adjusts which controls are enabled and visible, and returns
      /// whether a usable device was found.
      /// </summary>
      private bool FindDevice()
      {
	      bool bRC = false;

	      // Reset before probing, so any failure leaves the connection type at CONNECTED_NONE.
	      m_eConnectionType = eConnectionType.CONNECTED_NONE;

	      // find device
	      bRC = TheProductionTest.ConnectToPhoenixDevice(
		      TheConfigurationSettings.EthernetIPAddress, 
		      TheConfigurationSettings.EthernetPort, 
		      TheConfigurationSettings.SocketSendTimeOutMs, 
		      TheConfigurationSettings.SocketRecieveTimeOutMs,
              false
	      );
         
         // Set Quiet mode so we get error messages back on loss of connection during tests
         TheProductionTest.PhoenixDeviceQuiet = true;
	      // After the first connect succeeds, the UI is first set up for Phoenix AM; the branches
	      // below change it once the device type is known.
	      if (bRC == true)              
	      {
		      grpExpIdentity.Enabled = false;
		      grpBoardAccess.Enabled = false;                
              MACAddress2.Enabled = false;
	          lblCalTarget.Visible = false;
              cboCalTarget.Visible = false;
              CalibrationChannels.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_AM;
              CalibrationRanges.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_AM;

		      // see if this device is Phoenix+
		      bRC = TheProductionTest.IsConnected(); 
            
		      // no just phoenix (not Phoenix+) see if it's Falcon
		      if (bRC == false)
		      {
                  // IsConnected returning false after the Phoenix connect moves on to a Falcon
                  // connect attempt with the same address, port and timeouts.
                  bRC = TheProductionTest.ConnectToFalconDevice(
					      TheConfigurationSettings.EthernetIPAddress, 
					      TheConfigurationSettings.EthernetPort, 
					      TheConfigurationSettings.SocketSendTimeOutMs, 
					      TheConfigurationSettings.SocketRecieveTimeOutMs );

				      if (bRC == true) 
				      {
					      bRC = TheProductionTest.IsConnected();
					      if (bRC == true) 
					      {
						      grpExpIdentity.Enabled = true;
                                MACAddress2.Enabled = true;
			                    lblCalTarget.Visible = true;
                                cboCalTarget.Visible = true;

                                // Calibration-target index 0 selects 2 channels and the C3 main
                                // target; any other index selects 4 channels and the C3 LEIA
                                // target. The same index is then passed to SetFalconOptions.
                                if (cboCalTarget.SelectedIndex == 0)
                                {
                                    ProductionTest.number_of_channels = 2;
                                    CalibrationChannels.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_MAIN;
                                    CalibrationRanges.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_MAIN;
                                }
                                else
                                {
                                    ProductionTest.number_of_channels = 4;
                                    CalibrationChannels.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_LEIA;
                                    CalibrationRanges.CalTarget = ProductionTestControlsLib.eCalTarget.PHOENIX_C3_LEIA;
                                }

                                TheProductionTest.SetFalconOptions(cboCalTarget.SelectedIndex);

						      // Set only when both the Falcon connect and its IsConnected check
						      // succeed.
						      m_eConnectionType = eConnectionType.CONNECTED_FALCON;
					      }
				      }
		      }
		      // this is phoenix + 
		      else 
		      {
			      // Phoenix+ path: board access is enabled and quiet mode, set just above, is
			      // switched back off.
			      grpBoardAccess.Enabled = true;
			      TheProductionTest.PhoenixDeviceQuiet = false;
			      m_eConnectionType = eConnectionType.CONNECTED_PHOENIX_AM;
		      }
	      }

	      // True for Phoenix+ or Falcon. If the first connect succeeds but both IsConnected checks
	      // fail, this returns false with the identity and access groups disabled and the type
	      // left at NONE.
	      return bRC;
      }

      private bool Connect()
      {
         bool bRC = false;
         // The three NIC-specific MAC bytes are reset before every connect attempt.
         byte[] macNIC = new byte[3] { 0x00, 0x00, 0x00 };

         // always clear out NIC specific bytes
         MACAddress.NICSpecificBytes = macNIC;

		   // find device
		   bRC = FindDevice();
		   if (bRC == true)
		   {               
            // A found device still counts as a failure if its ADC channels cannot be released from
            // the front end; the tab control then stays disabled and the toolbar is not switched.
            bRC = CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();  
		      if ( bRC == true)
		      {
			      // enable the test tab
			      ProductionTestTabControl.Enabled = true;
			      // The first tab is selected and initialized explicitly, and its initialization
			      // result becomes Connect's return value even though the GUI below is still
			      // switched to the connected state.
			      ProductionTestTabControl.SelectedIndex = 0;

                  // Initialize first selected tab
                  bRC = InitailizeTabPage(ProductionTestTabControl.TabPages[0]);

			      // update the gui to reflect the connected state
			      ConfigurationButton.Enabled = false;
			      // Connected state: configuration is locked, and the Reboot, Snapshot and
			      // Disconnect buttons become available.
			      RebootButton.Enabled = true;
                  CoefficentSnapshotButton.Enabled = true;
			      ProductionTestToolStrip.Items["ConnectButton"].Visible = false;
			      ProductionTestToolStrip.Items["DisconnectButton"].Visible = true;

			      // Set analog cal tab as the active tab
			      CalibrationTabControl.SelectedTab = AnalogCalTabPage;

			      // Falcon has no board test tab, so it is removed. A page count of two is taken
			      // to mean an earlier Falcon session removed it, and for other device types it is
			      // added back at the end of the collection.
			      if (m_eConnectionType == eConnectionType.CONNECTED_FALCON)
			      {
				      // Falcon does not have a board test tab - remove it from the tab collection
				      ProductionTestTabControl.TabPages.Remove(BoardTestsTabPage);
			      }
                  else if (ProductionTestTabControl.TabPages.Count == 2)
                  {
                      // Add back in board tests
                      ProductionTestTabControl.TabPages.Add(BoardTestsTabPage);
                  }
		      }
	      }

         return bRC;
      }

      /// <summary>
      /// Toolbar buttons are flipped first so they update before any dialog raised by the later
      /// calls; bReboot true skips releasing the ADC channels.
      /// </summary>
      private void DisconnectPhoenix(bool bReboot = false)
      {
         // Flush button add / remove prior to any subsequent popup dialogs 
         ProductionTestToolStrip.Items["DisconnectButton"].Visible = false;
         ProductionTestToolStrip.Items["ConnectButton"].Visible = true;

         byte[] macNIC = new byte[3] { 0x00, 0x00, 0x00 };

         // At the end, always clear out NIC specific bytes
         MACAddress.NICSpecificBytes = macNIC;

         // disconnect all ADCs
         // Don't update the user - it is annoying when doing a reboot
         if(!bReboot)
         {
             CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();
         }

         // The device is disconnected after the ADC release, and the tabs are then disabled and
         // configuration unlocked.
         TheProductionTest.DisconnectDevice();

         // update the gui to reflect the disconnected state
         ProductionTestTabControl.Enabled = false;
         ConfigurationButton.Enabled = true;
         RebootButton.Enabled = false;
         CoefficentSnapshotButton.Enabled = false;
      }

      /// <summary>
      /// The calibration voltage source is connected only after Connect reports success.
      /// </summary>
      private void ConnectButton_Click(object sender, EventArgs e)
      {
         // Try to connect
         if(Connect())
         {
            TheProductionTest.ConnectCalibrationVoltageSource();                    
         }
      }

      /// <summary>
      /// Asks for confirmation only when a background worker is busy, checking calibration before
      /// board test; a No answer leaves everything connected.
      /// </summary>
      private void DisconnectButton_Click(object sender, EventArgs e)
      {
         // Disconnect from Phoenix
         if (CalibrationBackgroundWorker.IsBusy)
         {
            // Active calibration dialog            
            if (MessageBox.Show("A calibration is currently active. Are you sure you want to disconnect?", "Are you sure you want to disconnect?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
               return;
            }
         }     
         else if (BoardTestBackgroundWorker.IsBusy)
         {
            if (MessageBox.Show("A board test is currently active. Are you sure you want to disconnect?", "Are you sure you want to disconnect?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
               return;
            }
         }

         DisconnectPhoenix();
         // The voltage source is disconnected after the device, the reverse of the connect order.
         TheProductionTest.DisconnectCalibrationVoltageSource();
      }

      private void CoefficentSnapshotButton_Click(object sender, EventArgs e)
      {
          CoefficientForm TheCoefficientForm = null;

          // The unsigned target is passed only to the Falcon grids; the Phoenix grids receive 0.
          UInt32 target = (UInt32)cboCalTarget.SelectedIndex; //0 = 2 ch, 1 = 4 ch

          // The grid type depends on device type, then on whether the digital cal tab is selected,
          // then, for Falcon analog, on whether the target index is 0 (MAIN) or another value
          // (LEIA).
          if (m_eConnectionType == eConnectionType.CONNECTED_FALCON)
          {
              if (CalibrationTabControl.SelectedTab == DigitalCalTabPage)
              {
                  TheCoefficientForm = new CoefficientForm(DigitalCalInterface, TheConfigurationSettings, ProductionTestControlsLib.eGridType.FALCON_DICAL, target);
              }
              else
              {
                  if (cboCalTarget.SelectedIndex == 0)
                  {
                      TheCoefficientForm = new CoefficientForm(CalibrationInterface, TheConfigurationSettings, ProductionTestControlsLib.eGridType.FALCON_MAIN, target);
                  }
                  else
                  {
                      TheCoefficientForm = new CoefficientForm(CalibrationInterface, TheConfigurationSettings, ProductionTestControlsLib.eGridType.FALCON_LEIA, target);
                  }
              }
          }
          else
          {
              if (CalibrationTabControl.SelectedTab == DigitalCalTabPage)
              {
                  TheCoefficientForm = new CoefficientForm(DigitalCalInterface, TheConfigurationSettings, ProductionTestControlsLib.eGridType.PHOENIX_DICAL, 0);
              }
              else
              {
                  TheCoefficientForm = new CoefficientForm(CalibrationInterface, TheConfigurationSettings, ProductionTestControlsLib.eGridType.PHOENIX_AM, 0);
              }
          }

          // Shown non-modal, so several coefficient windows can be open at the same time.
          TheCoefficientForm.Show();
      }
      #region Menu Item Controls
      private void MenuItemClose_Click(object sender, System.EventArgs e)
      {
	      // Close raises FormClosing (disconnect) and then FormClosed (log close and settings
	      // save).
	      Close();
      }

      private void MenuItemAbout_Click(object sender, System.EventArgs e)
      {
         AboutBox TheAboutBox = new AboutBox();
         // Modal and owned by the main form.
         TheAboutBox.ShowDialog(this);
      }

      private void MenuItemUnitTest_Click(object sender, EventArgs e)
      {
         RunUnitTest();
      }


      #endregion
      #region Form Event Handlers

      /// <summary>
      /// Dispatches to the per-page initializer; only the board identity page's result is returned,
      /// and the other pages or an unknown page give true.
      /// </summary>
      private bool InitailizeTabPage(TabPage Tp)
      {
         bool bRC = true;
         if (Tp == CalibrationTabPage)
         {
            InitializeCalibrationTabPage();            
         }
         else if (Tp == BoardTestsTabPage)
         {
            InitializeBoardTestTabPage();
         }
         else if (Tp == BoardIdentityTabPage)
         {
            bRC = InitializeBoardIdentityTabPage();
         }

         return bRC;
      }

      /// <summary>
      /// Leaving the board tests page releases all ADC channels from the front end.
      /// </summary>
      private void DeselectBoardTestsTabPage()
      {
            CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();
      }

      private void CalibrationTabControl_SelectedIndexChanged(object sender, EventArgs e)
      {         
         // The revision check runs only for Phoenix AM connections, so Falcon never reverts here.
         // Switching back to the analog page raises this event again, which does nothing for that
         // page. UpdateDigCalInfo still runs after a revert.
         if (CalibrationTabControl.SelectedTab == DigitalCalTabPage)
         {
            // user has selected digilant digital cal button
            // check to see if we can enable this tab (the revision check is a Phoenix's, as for the analog cal)
            if ((m_eConnectionType == eConnectionType.CONNECTED_PHOENIX_AM) && (DigitalCalInterface.CheckBoardRevisionCompatibility(this) == false))
            {
               // revert the selected tab to the analog tab
               CalibrationTabControl.SelectedTab = AnalogCalTabPage;
            }

            UpdateDigCalInfo();
         }
      }

      private void ProductionTestTabControl_Selected(object sender, TabControlEventArgs e)
      {
         // The initialization result is ignored when the user changes tabs.
         InitailizeTabPage(e.TabPage);
      }
      
      private void ProductionTestTabControl_Deselected(object sender, TabControlEventArgs e)
      {
         if (e.TabPage == BoardTestsTabPage)
         {
            DeselectBoardTestsTabPage();
         }
      }

      /// <summary>
      /// Runs on the worker thread: a new BoardTests object is created for each run, and the test
      /// identifier and its error flag are packaged for RunWorkerCompleted.
      /// </summary>
      private void BoardTestBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
      {
         BoardTests CurrentBoardTest = new BoardTests(this);
         BACK_GROUND_BOARD_TEST_RESULTS_ARG DoWorkResults = new BACK_GROUND_BOARD_TEST_RESULTS_ARG();

         // test we are running
         DoWorkResults.TheTest = ((BACK_GROUND_BOARD_TESTS_RUN_ARG)e.Argument).RunThisTest;
         // set our result 
         DoWorkResults.bError = CurrentBoardTest.Run(sender as BackgroundWorker, (BACK_GROUND_BOARD_TESTS_RUN_ARG)e.Argument).bError;

         // Result is read back in BoardTestBackgroundWorker_RunWorkerCompleted only when there was
         // no error and no cancellation.
         e.Result = DoWorkResults;
      }

      

      /// <summary>
      /// Runs on the UI thread; an empty progress or status string means no change to that item,
      /// and -1 as the percentage hides the bar.
      /// </summary>
      private void BoardTestBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
      {
         PRODUCTION_TEST_PROG_STAT prog_stat = (PRODUCTION_TEST_PROG_STAT)e.UserState;

         if (prog_stat.strProgress != string.Empty)
         {
            AddProgressString(prog_stat.strProgress, prog_stat.Level);
         }

         if (prog_stat.strStatus != string.Empty)
         {
            UpdateStatusLabel(prog_stat.strStatus);
         }

         UpdateProgressBar(e.ProgressPercentage);

         // For READ_ADC_SAMPLES the optional argument carries a sample value, which is cast to
         // double and shown in ADCSample.
         if(prog_stat.OptArgs != null && ((BACK_GROUND_BOARD_TEST_PROGRESS_OPT_ARGS)prog_stat.OptArgs).TheTest == eBACK_GROUND_BOARD_TESTS.READ_ADC_SAMPLES)
         {
            // Update the UI with adc voltage values collected
            ADCSample.Text = string.Format("{0}", (double)((BACK_GROUND_BOARD_TEST_PROGRESS_OPT_ARGS)prog_stat.OptArgs).Arg);
         }
      }

      /// <summary>
      /// A reboot follows only a flash that finished without error and whose matching checkbox is
      /// ticked. An exception, a cancellation or a null result skips all of this, but the tabs are
      /// still re-enabled at the end.
      /// </summary>
      private void BoardTestBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
      {
         bool RebootStateMachine = false;  

         // Did we have a valid result
         if(e.Error == null && !e.Cancelled && e.Result != null)
         {
             // The result struct unwrapped
             BACK_GROUND_BOARD_TEST_RESULTS_ARG WorkerResult = (BACK_GROUND_BOARD_TEST_RESULTS_ARG)e.Result;
                        
             // Did we flash a board component?
             if(WorkerResult.TheTest == eBACK_GROUND_BOARD_TESTS.FLASH_MAIN_CODE)
             {
                 if (WorkerResult.bError == false && RebootAfterMainDspFlashCheckBox.Checked == true)
                     RebootStateMachine = true;
             }
             else if (WorkerResult.TheTest == eBACK_GROUND_BOARD_TESTS.FLASH_ENCODER_CODE)
             {
                 if (WorkerResult.bError == false && RebootAfterEncoderDspFlashCheckBox.Checked == true)
                     RebootStateMachine = true;
             }
             else if (WorkerResult.TheTest == eBACK_GROUND_BOARD_TESTS.FLASH_FPGA_CODE)
             {
                 if (WorkerResult.bError == false && RebootAfterFpgaFlashCheckBox.Checked == true)
                     RebootStateMachine = true;
             }
             else if (WorkerResult.TheTest == eBACK_GROUND_BOARD_TESTS.READ_ADC_SAMPLES)
             {
                 // Disconnect software test mode
                 AdjustDACADCTestTabPage(false);
             }
         }

         // if rebooting then only a rebooting dialog is allowed to appear
         // after we know this we can then do the rest of the state machine
         if (RebootStateMachine == true)
         {
            ReportProgressItem(string.Format("Phoenix rebooted successfully on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), 
               "Ready",
               string.Empty,
               string.Empty,
               string.Empty,
               -1,
               ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            ReportProgressItem(string.Format("Please wait for Phoenix to reboot before proceeding..."), 
               "Ready",
               string.Empty, 
               string.Empty, 
               string.Empty,
               -1, 
               ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);

            // Disconnect from Phoenix
	        DisconnectPhoenix(true);

            // Flush the arp cache after every remote "soft" reboot
            TheProductionTest.FlushARPCache(true);                    // Don't restore cached gateway entry
         }

         // The calibration, board test and identity tabs are re-enabled on every completion,
         // whatever the outcome.
         AdjustCalibrationTabPage(true, true, true, false);
         AdjustBoardTestTabPage(true, true);
         AdjustBoardIdentityTabPage(true);
      }



      private void PopulateLastCalibrationInfo()
      {
         // read calibration info
         CALIBRATION_INFO_DATA CalInfo;
         // A failed read and an invalid stored date both show "Unknown" and "???".
         if (CalibrationInterface.ReadCalibrationInfo(out CalInfo) == true)
         {
            // set last cal date
            if (ValidateDate(CalInfo.CalibrationDate.Day, CalInfo.CalibrationDate.Month, CalInfo.CalibrationDate.Year) == true)
            {
               // The stored year, month and day are cast to int, and the initials are built from
               // the first three entries.
               DateTime CalDate = new DateTime((int)CalInfo.CalibrationDate.Year, (int)CalInfo.CalibrationDate.Month, (int)CalInfo.CalibrationDate.Day);
               LastCalibrationDate.Text = CalDate.ToLongDateString();
               LastCalibratorInitials.Text = string.Format("{0}{1}{2}", CalInfo.CalibratorInitials[0], CalInfo.CalibratorInitials[1], CalInfo.CalibratorInitials[2]);
            }
            else
            {
               LastCalibrationDate.Text = "Unknown";
               LastCalibratorInitials.Text = "???";
            }
         }
         else
         {
            LastCalibrationDate.Text = "Unknown";
            LastCalibratorInitials.Text = "???";
         }
      }
      #endregion
      #region Voltage Tolerance UI Control Highlighting
      private void UpdateOutputVoltageToleranceTrackBarLabels(int BarValue, int MinToleranceBarValue)
      {
          // Labels are restyled by index: the one equal to MinToleranceBarValue is bold, otherwise
          // the one equal to BarValue is italic, and all others are regular. Bold wins when the
          // two are equal; for example, bar 3 with minimum 1 makes label 1 bold and label 3
          // italic.
          for (int i = 0; i < OutputVoltageToleranceTrackBarLabels.Length; i++)
          {
              if (i == MinToleranceBarValue)
              {
                  OutputVoltageToleranceTrackBarLabels[i].Font = new Font(OutputVoltageToleranceTrackBarLabels[i].Font, FontStyle.Bold); 
              }
              else if (i == BarValue)
              {
                 OutputVoltageToleranceTrackBarLabels[i].Font = new Font(OutputVoltageToleranceTrackBarLabels[i].Font, FontStyle.Italic);
              }
              else
              {
                  OutputVoltageToleranceTrackBarLabels[i].Font = new Font(OutputVoltageToleranceTrackBarLabels[i].Font, FontStyle.Regular);
              }
          }
      }

      private void UpdateSourceVoltageToleranceTrackBarLabels(int BarValue, int MinToleranceBarValue)
      {
          // Same styling rules as the output-voltage labels, applied to the source-voltage label
          // array.
          for (int i = 0; i < SourceVoltageToleranceTrackBarLabels.Length; i++)
          {
              if (i == MinToleranceBarValue)
              {
                  SourceVoltageToleranceTrackBarLabels[i].Font = new Font(SourceVoltageToleranceTrackBarLabels[i].Font, FontStyle.Bold);
              }
              else if (i == BarValue)
              {
                  SourceVoltageToleranceTrackBarLabels[i].Font = new Font(SourceVoltageToleranceTrackBarLabels[i].Font, FontStyle.Italic);
              }
              else
              {
                  SourceVoltageToleranceTrackBarLabels[i].Font = new Font(SourceVoltageToleranceTrackBarLabels[i].Font, FontStyle.Regular);
              }
          }
      }
      #endregion
   }
}
