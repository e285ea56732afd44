/*
 * Handles the board identity and board test tabs of the production test form. Flashing identity
 * data is the most involved path. Both MAC addresses are checked against a list of used addresses
 * held in m_MACList. The flash then runs on a separate thread while the UI thread pumps messages,
 * the list is saved to macaddr.dat, and the board may be rebooted and found again. Other handlers
 * read the identity back, rebuild or export the MAC list, and edit expansion board identity
 * through a dialog. The test tab handlers read FPGA, SPI and DSP values, write front panel LED
 * data, and start flashes and DDR2 tests on BoardTestBackgroundWorker. While the worker runs, the
 * calibration, test and identity tabs are disabled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Threading;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using NationalInstruments.NI4882;
using Socket_Class;
using ProductionTestControlsLib;

namespace QuadaLio
{
	public partial class ProductionTestForm : System.Windows.Forms.Form
	{
        /***************************************
         * Board Identity Tab Page control items
         ***************************************/
        #region Board Identity Tab Page event methods
        private void FlashBoardIdentityButton_Click(object sender, System.EventArgs e)
        {
            // The identity record is built from the tab's controls. Nothing is flashed until both
            // addresses pass the uniqueness checks below.
            BOARD_IDENTITY_DATA sCurrentBoardID = new BOARD_IDENTITY_DATA();
            // The fixed three-byte prefix is set on both MAC controls before their bytes are read.
            // That way the MACAddressBytes values copied below carry the prefix followed by the
            // device-specific bytes.
            byte[] bOUIBytes = { 0x00, 0x09, 0x1F };

            // Correction for MAC Address capablility
            MACAddress.OUIBytes = bOUIBytes;
            MACAddress2.OUIBytes = bOUIBytes;

            sCurrentBoardID.MacAddress = MACAddress.MACAddressBytes;
            sCurrentBoardID.MacAddress2 = MACAddress2.MACAddressBytes;

            // The second address counts as unused unless its control is enabled. A single-address
            // board is therefore judged on the first address alone.
            bool bAlreadySavedMac1 = IsMACUsed(sCurrentBoardID.MacAddress);
            bool bAlreadySavedMac2 = false;
            
            // We only check the 2nd address if it's in the box being used
            if (MACAddress2.Enabled)
            {
                // Two identical addresses are rejected before any flash. This return happens
                // before the progress bar is shown, so there is nothing to reset.
                if (sCurrentBoardID.MacAddress2.SequenceEqual<byte>(sCurrentBoardID.MacAddress))
                {
                    MessageBox.Show("MAC Addressess must be unique.  The two MAC addresses are the same",
                    "MAC Address Used!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                    // Leaves the handler with the board untouched and the MAC list unchanged.
                    return;
                }
                bAlreadySavedMac2 = IsMACUsed(sCurrentBoardID.MacAddress2);
            }
            
            // Flashing goes ahead when neither address is already recorded, or when the password
            // box holds the override text. That box is only revealed after a rejected attempt, and
            // it is hidden again as soon as the check passes.
            if ((!bAlreadySavedMac1 && !bAlreadySavedMac2) || (txtMACPassword.Text == "<MAC_OVERRIDE_PASSWORD>"))
            {
                lblMacPassword.Visible = false;
                txtMACPassword.Visible = false;
                                
                // The production date is copied field by field as ushort values, matching how
                // RefreshBoardIdentity rebuilds a DateTime from the same three fields.
                sCurrentBoardID.ProductionDate.Day = (ushort)ProductionDate.Value.Day;
                sCurrentBoardID.ProductionDate.Month = (ushort)ProductionDate.Value.Month;
                sCurrentBoardID.ProductionDate.Year = (ushort)ProductionDate.Value.Year;

                sCurrentBoardID.SerialNumber = SerialNumber.Value;
                // The radio button pair maps to two access levels. Anything other than slave-only
                // is written as all-access.
                if (SlaveOnlyAccessRadioButton.Checked)
                {
                    sCurrentBoardID.eBoardAccessLevel = eBOARD_ACCESS_LEVEL.BOARD_ACCESS_SLAVE_ONLY;
                }
                else
                {
                    sCurrentBoardID.eBoardAccessLevel = eBOARD_ACCESS_LEVEL.BOARD_ACCESS_ALL;
                }
                sCurrentBoardID.EngineeringChangeOrder = EngineeringChangeOrder.Value;
                sCurrentBoardID.ProductModificationNumber = ProductModificationNumber.Value;

                // A marquee progress bar is used because the flash thread reports no progress.
                // Both the bar and the status label are reset at the end of the handler on every
                // path that reaches it.
                UpdateStatusLabel("Updating Main Board");
                ProductionTestProgressBar.Visible = true;
                ProductionTestProgressBar.Style = ProgressBarStyle.Marquee;

                // thread object to write main board identity data
                Thread tMainBoardIdThread = new Thread(new ParameterizedThreadStart(FlashMainBoardIdentify));
                // The identity data is handed to FlashMainBoardIdentify on a new thread. The loop
                // keeps the form responsive with Application.DoEvents until that thread ends, and
                // the result is then read from m_bFlashIdentifyRet.
                tMainBoardIdThread.Start(sCurrentBoardID);
                while (tMainBoardIdThread.IsAlive)
                {
                    Application.DoEvents();
                }
                
                // Only a successful flash changes the saved MAC list. On failure the list and the
                // file stay as they were.
                if (m_bFlashIdentifyRet)
                {
                    // Addresses already on the list are not added again. Reusing an address
                    // through the override therefore leaves a single entry for it.
                    if (!bAlreadySavedMac1)
                    {
                        m_MACList.Add(new MACAddressSave(sCurrentBoardID.MacAddress));
                    }
                    // The second address is recorded only when its control is enabled, the same
                    // condition used for checking it.
                    if (MACAddress2.Enabled && !bAlreadySavedMac2)
                    {
                        m_MACList.Add(new MACAddressSave(sCurrentBoardID.MacAddress2));
                    }

                    // The whole list is rewritten to macaddr.dat after each successful flash, so
                    // the file always mirrors m_MACList.
                    SaveMACAddresses();
                    
                    // Updated to add waiting for reboot & arp flush to the test.
                    if (RebootAfterBoardIdentityFlashCheckBox.Checked)
                    {
                        // The reboot wait runs on its own thread with the configured Ethernet IP
                        // address, pumped the same way as the flash. Afterwards the board is
                        // disconnected before the ARP cache is flushed, so the new MAC address is
                        // learned when FindDevice looks for the board again.
                        UpdateStatusLabel("Waiting For Reboot");
                        // The same thread variable is reused for the reboot wait because the flash
                        // thread has already finished.
                        tMainBoardIdThread = new Thread(new ParameterizedThreadStart(WaitForRebootThread));
                        tMainBoardIdThread.Start(TheConfigurationSettings.EthernetIPAddress);
                        while (tMainBoardIdThread.IsAlive)
                        {
                            Application.DoEvents();
                        }

                        // reset means disconnect from the board
                        // just to make sure disconnect before flushing
                        DisconnectPhoenix(false);
                        TheProductionTest.FlushARPCache(false);
                        FindDevice();
                    }
                    else
                    {
                        // Without the reboot option the operator is told to reboot and flush ARP
                        // by hand, since the new data only takes effect after that.
                        MessageBox.Show("Phoenix board was flashed successfully.\nPhoenix will need to be re-booted and the ARP cache flushed for the\n" + 
                            "new data to be applied and communication to be re-established.",
                        "Board Identity Flashed",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    }
                    
                    // The tab is re-initialized before logging. The log line therefore reads the
                    // MAC, serial, date, ECO and PMN from the controls as they stand afterwards,
                    // while the access level comes from the record that was flashed.
                    InitializeBoardIdentityTabPage();

                    AddProgressString(string.Format("Successfully saved board identity data to flash on {0} at {1} : MACAddress {2} Serial Number {3} Production Date {4} Board Access Level {5} ECO {6} PMN {7}",
                        DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(), MACAddress.MACAddressFormated, SerialNumber.Value, ProductionDate.Value, sCurrentBoardID.eBoardAccessLevel.ToString(), EngineeringChangeOrder.Value, ProductModificationNumber.Value), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else
                {
                    // A failed flash is only logged, at informational level. The MAC list is not
                    // saved.
                    AddProgressString(string.Format("Failed to save board identity data to flash on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
            }
            else
            {
                // A reused address stops the flash and reveals the password box, so the operator
                // can enter the override text and click again.
                MessageBox.Show("MAC Address already used.  Make sure you have entered the MAC correctly and overide if replacing main board",
                    "MAC Address Used!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                lblMacPassword.Visible = true;
                txtMACPassword.Visible = true;
            }
            // This reset runs after both the flash path and the rejection path.
            ProductionTestProgressBar.Visible = false;
            ProductionTestProgressBar.Style = ProgressBarStyle.Continuous;
            UpdateStatusLabel("");
        }
        #endregion

        #region Board Identity Tab Page utility methods
        /// <summary>
        /// Reads the identity from the board, validates it and loads it into the tab's controls.
        /// Returns false when the read fails or the data fails validation, so callers can tell the
        /// controls were not filled from the board.
        /// </summary>
        private bool RefreshBoardIdentity()
        {
			BOARD_IDENTITY_DATA sBoardIdentity;
            bool bRetVal = true;

            // On a read failure the error details are taken from TheProductionTest's last parse
            // error and logged.
            if (BoardIdentityInterface.GetBoardIdentity(out sBoardIdentity))
			{
                // The record is passed by reference, so the values shown are whatever
                // ValidateBoardIdentityData leaves in it.
                if (ValidateBoardIdentityData(ref sBoardIdentity))
                {
                    // Both MAC controls take the stored bytes, prefix included. MACAddressFormated
                    // is then also used as the name of the log file folder in strTestFileFolder.
                    MACAddress.MACAddressBytes = sBoardIdentity.MacAddress;

                    MACAddress2.MACAddressBytes = sBoardIdentity.MacAddress2;                    

                    SerialNumber.Value = sBoardIdentity.SerialNumber;

                    // Use Phoenix NIC for Windows Service folder for log files
                    strTestFileFolder = MACAddress.MACAddressFormated;

                    // The production date is rebuilt from the stored year, month and day, the
                    // reverse of how the flash handler writes them.
                    DateTime dtDate = new DateTime((int)sBoardIdentity.ProductionDate.Year,
                                              (int)sBoardIdentity.ProductionDate.Month,
                                              (int)sBoardIdentity.ProductionDate.Day);

                    ProductionDate.Value = dtDate;

                    // Any stored level other than all-access is shown as slave-only. The
                    // all-access button is then set to the opposite so both buttons always agree.
                    if (sBoardIdentity.eBoardAccessLevel == eBOARD_ACCESS_LEVEL.BOARD_ACCESS_ALL)
                    {
                        SlaveOnlyAccessRadioButton.Checked = false;
                    }
                    else
                    {
                        SlaveOnlyAccessRadioButton.Checked = true;
                    }
                    AllAccessRadioButton.Checked = !SlaveOnlyAccessRadioButton.Checked;

                    EngineeringChangeOrder.Value = sBoardIdentity.EngineeringChangeOrder;

                    ProductModificationNumber.Value = sBoardIdentity.ProductModificationNumber;
                }
                else
                {
                    // For invalid data the first MAC control is reset to the fixed prefix with
                    // zero device bytes and the serial number to 0. The second MAC, the date, the
                    // access level, the ECO and the PMN keep their current values.
                    MACAddress.OUIBytes = new byte[] { 0x00, 0x09, 0x1F };
                    MACAddress.NICSpecificBytes = new byte[] { 0x00, 0x00, 0x00 };

                    SerialNumber.Value = 0;

                    AddProgressString(string.Format("Board identity data found to be invalid on {0} at {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                    // A false return here means the board answered but its stored data is not
                    // usable.
                    bRetVal = false;
                }
			}
			else
			{
				AddProgressString(string.Format("Error returned from GetBoardIdentity : Error code: {0} Error Data: {1}", TheProductionTest.LastParseErrorCode, TheProductionTest.LastParseErrorMessage), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                bRetVal = false;
			}
            return bRetVal;
        }

        /// <summary>
        /// Changing the access level choice enables the flash button and the reboot option, so the
        /// operator can write the new choice.
        /// </summary>
        private void SlaveOnlyAccessRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            FlashBoardIdentityButton.Enabled = true;
            RebootAfterBoardIdentityFlashCheckBox.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Writes the whole MAC list to macaddr.dat in the working directory with BinaryFormatter.
        /// FileMode.Create replaces any existing file.
        /// </summary>
        private void SaveMACAddresses()
        {
            FileStream macSave = new FileStream(@"macaddr.dat", FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();

            // Serialize the objects before writing them to stream StreamWriter
            try
            {
                // The list is serialized as a single object graph, so the file holds exactly the
                // current contents of m_MACList.
                formatter.Serialize(macSave, m_MACList);
            }
            catch (SerializationException e)
            {
                // A serialization failure is written to the console and then rethrown. The caller
                // therefore sees the exception and no success message follows.
                Console.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                // The stream is closed whether or not serialization succeeded.
                macSave.Close();
            }
        }

        /// <summary>
        /// Rebuilds the MAC list from the names of the log folders, which are named after each
        /// board's formatted MAC address. The list is cleared first, so afterwards it holds only
        /// addresses that have a folder, and the file is rewritten to match.
        /// </summary>
        private void btnCreateBinary_Click(object sender, EventArgs e)
        {
            string[] dirs = Directory.GetDirectories(TheConfigurationSettings.LogFileDirectory);
            m_MACList.Clear();

            int MACCount = 0;
            foreach (string dir in dirs)
            {
                // if folder name contains a MAC address add it to the list
                if (dir.Contains("00-09-1F"))
                {
                    // The folder's own name starts after the last backslash or platform separator.
                    // If neither is present LastIndexOfAny returns -1, and the +1 makes the index
                    // 0, so the whole string is used.
                    int index = dir.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar }) + 1;
                    string path = dir.Substring(index);
                    
                    // Each dash-separated pair is parsed as hex into the next byte. For example
                    // "00-09-1F-0A-0B-0C" gives the six bytes 0x00, 0x09, 0x1F, 0x0A, 0x0B, 0x0C.
                    string[] split = path.Split('-');
                    
                    byte[] macBytes = new byte[6];
                    int i = 0;
                    foreach (string s in split)
                    {
                        macBytes[i++] = Convert.ToByte(s, 16);
                    }
                    // The count shown to the operator is the number of matching folders, which
                    // here equals the number of entries added.
                    MACCount++;
                    m_MACList.Add(new MACAddressSave(macBytes));
                }
            }
            // The rebuilt list replaces macaddr.dat immediately.
            SaveMACAddresses();
            
            MessageBox.Show(string.Format("Added {0} MAC Entries", MACCount),
            "MAC Entries Added",
            MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk);

            // The button hides itself after one run.
            btnCreateBinary.Visible = false;

        }

        /// <summary>
        /// Writes the MAC list to macaddr.txt as numbered, tab-separated lines and opens it with
        /// ViewFile. The file is overwritten each time, and numbering starts at 1.
        /// </summary>
        private void btnViewMAC_Click(object sender, EventArgs e)
        {
            try
            {
                StreamWriter o = new StreamWriter(@"macaddr.txt", false);
                int icount = 0;
                foreach (MACAddressSave mac in m_MACList)
                {
                    icount++;
                    // Each line is the running count and the entry's Text, for example "1" then a
                    // tab then the formatted address.
                    o.WriteLine("{0}\t{1}", icount, mac.Text);
                }
                o.Close();
                
                ViewFile(@"macaddr.txt");
            }
            catch (Exception)
            {
                // Any failure while writing or opening the file ends in the same generic message,
                // with no detail of the cause.
                MessageBox.Show(string.Format("Error creating and viewing MAC Address text file"));
            }
            
        }

        /// <summary>
        /// Reads the identity of one expansion board and opens IdentityForm to edit it. The combo
        /// box holds a 1-based board number, while the read uses a 0-based index.
        /// </summary>
        private void SetBoardInfo_Click(object sender, EventArgs e)
        {
            // The board number is parsed from the combo box text. It is passed unchanged to
            // IdentityForm but reduced by one for the read, so "3" reads board index 2.
            uint uiBoardNumber = Convert.ToUInt32(cboBoard.Text);
            IdentityForm idForm = new IdentityForm(TheProductionTest, uiBoardNumber);
  
            BOARD_IDENTITY_EXPANSION_DATA sBoardIdentityData = new BOARD_IDENTITY_EXPANSION_DATA();
		    // The read is made with board type 20. The same value is written into the record when
		    // defaults are filled in below.
		    if (TheProductionTest.GetBoardExpansionIdentity(20u, 
                                                            uiBoardNumber-1, 
                                                            out sBoardIdentityData))
            {
                // A board type with all bits set is treated as holding no identity. The record is
                // filled with board type 20, zeroed numbers, and today's date for both the
                // production and modification dates, so the dialog opens with usable values.
                if (sBoardIdentityData.BoardType == 0xFFFFFFFF)
                {
                    sBoardIdentityData.BoardType = 20u;
                    sBoardIdentityData.SerialNumber = 0;
                    sBoardIdentityData.EngineeringChangeOrder = 0;
                    sBoardIdentityData.ProductModificationNumber = 0;
                    DateTime dtNow = DateTime.Now;

                    sBoardIdentityData.ProductionDate.Month = (ushort)dtNow.Month;
                    sBoardIdentityData.ProductionDate.Day = (ushort)dtNow.Day;
                    sBoardIdentityData.ProductionDate.Year = (ushort)dtNow.Year;

                    sBoardIdentityData.ProductionModDate.Month = (ushort)dtNow.Month;
                    sBoardIdentityData.ProductionModDate.Day = (ushort)dtNow.Day;
                    sBoardIdentityData.ProductionModDate.Year = (ushort)dtNow.Year;
                }

                // The dialog is handed the record read from the board, or the defaults, before it
                // is shown modally.
                idForm.IdentitySettings = sBoardIdentityData;

                UpdateStatusLabel("");
                idForm.ShowDialog();

                // Only Yes and Cancel update the status label. Any other result leaves it blank,
                // as cleared before the dialog opened.
                if (idForm.DialogResult == DialogResult.Yes)
                {
                    UpdateStatusLabel("Updated C3-VI Board Identity");
                    
                }
                else if (idForm.DialogResult == DialogResult.Cancel)
                {
                    UpdateStatusLabel("Failed to Set C3-VI Board Identity");
                }
            }
            else
            {
                // Failing to read the expansion identity means the dialog is never shown.
                UpdateStatusLabel("Error reading expansion board identity");
            }
        }

        #region Board Test Test Tab Page control items
        /// <summary>
        /// Runs the initializer of every implemented test tab in turn, reading each revision and
        /// resetting each tab's defaults, then sets the status to Ready.
        /// </summary>
        private void InitializeBoardTestTabPage()
        {
            //Initialize normal tab pages
            InitializeFPGATestTabPage();

            InitializeMainDspTestTabPage();

            InitializeDACADCTestTabPage();

            InitializeEthernetTestTabPage();

            InitializeEncoderDspTestTabPage();

            UpdateStatusLabel("Ready");
        }

        /// <summary>
        /// Allows the board test tab page to be enabled and disabled.
        /// </summary>
        /// <param name="bEnabled">true = enable tab page controls; false = disable</param>
        /// <param name="bModifyCursor">true = update the cursor during the enable/disable</param>
        private void AdjustBoardTestTabPage(bool bEnabled, bool bModifyCursor)
        {
            // Disabling the whole tab control blocks all test buttons at once. The cursor is
            // changed only when asked, so a caller can disable the controls without showing a wait
            // cursor.
            BoardTestsTabControl.Enabled = bEnabled;
            if (bModifyCursor)
            {
                if (bEnabled)
                {
                    Cursor = Cursors.Default;
                }
                else
                {
                    Cursor = Cursors.WaitCursor;
                }
            }
        }

        private void BoardTestsTabControl_Deselected(object sender, TabControlEventArgs e)
        {
            // The DAC/ADC tab is the only one with work to do when it is left.
            if (e.TabPage == DACADCTestTabPage)
            {
                DeselectDACADCTestTabPage();
            }
        }

        private void BoardTestsTabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Each implemented tab is re-initialized whenever it is selected, so revisions and
            // defaults are read fresh. The TEDS pods, PCIe, I2C and USB tabs do nothing on
            // selection.
            if (e.TabPage == FPGATestTabPage)
            {
                InitializeFPGATestTabPage();
            }
            else if (e.TabPage == MainDspTestTabPage)
            {
                InitializeMainDspTestTabPage();
            }
            else if (e.TabPage == DACADCTestTabPage)
            {
                InitializeDACADCTestTabPage();
            }
            else if (e.TabPage == EthernetTestTabPage)
            {
                InitializeEthernetTestTabPage();
            }
            else if (e.TabPage == TedsPodsTestTabPage)
            {
                // Not implementing at this time
            }
            else if (e.TabPage == EncoderTestTabPage)
            {
                InitializeEncoderDspTestTabPage();
            }
            else if (e.TabPage == PCIEBusTestTabPage)
            {
                // Not implementing at this time
            }
            else if (e.TabPage == I2CTestTabPage)
            {
                // Not implementing at this time
            }
            else if (e.TabPage == USBTestTabPage)
            {
                // Not implementing at this time
            }

        }

        /// <summary>
        /// Initializes the FPGATestsTabPage when the tab page is selected.
        /// </summary>
        private void InitializeFPGATestTabPage()
        {
            // The list box is refilled from ProductionTest.FPGARegisterList in the same order. The
            // read handler relies on this, because it uses the list box index both as the register
            // number and to look up the register's name in that list.
            FPGARegistersListBox.Items.Clear();

            //Get the list of FPGA registers from the ProductionTest DLL.
            foreach (string sRegister in ProductionTest.FPGARegisterList)
            {
                FPGARegistersListBox.Items.Add(sRegister);
            }
            // The first register is selected so the read button always has a valid index.
            FPGARegistersListBox.SelectedIndex = 0;
            FPGARegisterValue.Text = "0x0";

            PHOENIX_REVISION sPhoenixRevision;
            //Read the FPGA revision
            if (BoardTestInterface.ReadFPGARevision(out sPhoenixRevision))
            {
                // The revision is shown as Major.Minor.Build.Development. A failed read shows
                // "?.?.?.?" instead.
                FPGARevision.Text = string.Format("{0}.{1}.{2}.{3}",
                    sPhoenixRevision.Major, sPhoenixRevision.Minor, 
                    sPhoenixRevision.Build, sPhoenixRevision.Development);
            }
            else
            {
                FPGARevision.Text = string.Format("{0}.{1}.{2}.{3}",
                    "?", "?", "?", "?");
            }

            // The SPI chain fields are reset to 0x0 until the chain is read again.
            PCBRevision.Text = "0x0";
            AssemblyRevision.Text = "0x0";
            DIPSwitchS3.Text = "0x0";
        }

        /// <summary>
        /// This method is called to read the selected FPGA register.
        /// </summary>
        private void ReadFPGARegisterButton_Click(object sender, System.EventArgs e)
        {
            ulong ulValue;
            // The selected list box index is sent as the register number. The value comes back as
            // a ulong and is shown in hex, so 255 appears as "0xFF".
            if (BoardTestInterface.ReadFPGARegisterValue(FPGARegistersListBox.SelectedIndex, out ulValue))
            {
                FPGARegisterValue.Text = string.Format("0x{0:X}", ulValue);
                ReportProgressItem(string.Format("FPGA register read {0} : 0x{1:X} successfully on {2} at {3}",
                    ProductionTest.FPGARegisterList[FPGARegistersListBox.SelectedIndex], ulValue,
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Ready",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            }
            else
            {
                // The failure log names the register and includes the last parse error code and
                // message, and the status is set to Failed.
                ReportProgressItem(string.Format("FPGA register {0} read failed on {1} at {2} error code: {3} error data: {4}",
                    ProductionTest.FPGARegisterList[FPGARegistersListBox.SelectedIndex],
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
                    BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage), "Failed",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
            }
        }

        /// <summary>
        /// This method is called to read the board's SPI chain from the FPGA.
        /// </summary>
        private void ReadBoardSPIChainButton_Click(object sender, System.EventArgs e)
        {
            BOARD_SPI_CHAIN_DATA sBoardSpiChainData;
            // On success the PCB revision, assembly revision and switch S3 values are shown in
            // hex. The log line reuses these label texts.
            if (BoardTestInterface.ReadBoardSPIChain(out sBoardSpiChainData))
            {
                PCBRevision.Text = string.Format("0x{0:X}", sBoardSpiChainData.PCBRevison);
                AssemblyRevision.Text = string.Format("0x{0:X}", sBoardSpiChainData.AssemblyRevision);
                DIPSwitchS3.Text = string.Format("0x{0:X}", sBoardSpiChainData.DipSwitchS3);

                ReportProgressItem(string.Format("Board SPI chain read PCB Rev {0} : Assembly Rev {1} : DIPSwicth3 {2} successfully on {3} at {4}",
                    PCBRevision.Text, AssemblyRevision.Text, DIPSwitchS3.Text, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Ready",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            }
            else
            {
                // On failure the fields keep their previous text and only the log and status
                // change.
                ReportProgressItem(string.Format("Board SPI chain read failed on {0} at {1} error code: {2} error data: {3}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
                    BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage), "Failed",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
            }
        }

        /// <summary>
        /// This method is called to flash an LCA file into the Phoenix FPGA.
        /// </summary>
        private void FlashFPGAButton_Click(object sender, System.EventArgs e)
        {
            // Flashing runs on the background worker; the tabs are disabled below until it
            // finishes. A click while the worker is still busy, e.g. winding down continuous
            // sampling, is ignored.
            BACK_GROUND_BOARD_TESTS_RUN_ARG sBackGroundBoardTestRunArgs = new BACK_GROUND_BOARD_TESTS_RUN_ARG();
            FLASH_MEMORY_ARGS sFlashFPGAArg = new FLASH_MEMORY_ARGS();

            OpenFileDialog theOpenFileDialog = new OpenFileDialog();

            // Prepend default extension.
            theOpenFileDialog.DefaultExt = "lca";
            theOpenFileDialog.Filter = "LCA files (*.lca)|*.lca";

            // The busy check runs before the file name check. When the worker is busy the click
            // does nothing and no file name prompt appears.
            if (theOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Verify that the file name is a valid FPGA Hex Filename
                if (!BoardTestBackgroundWorker.IsBusy && VerifyHexFileName(theOpenFileDialog.FileName, "Phoenix.", "FPGA") == true)
                {
                    // The flash arguments carry the chosen file and whether to reboot afterwards.
                    // They travel to the worker inside the general run argument as
                    // OptionalTestArgs.
                    sFlashFPGAArg.FileName = theOpenFileDialog.FileName;
                    sFlashFPGAArg.bReboot = RebootAfterFpgaFlashCheckBox.Checked;
                    sBackGroundBoardTestRunArgs.RunThisTest = eBACK_GROUND_BOARD_TESTS.FLASH_FPGA_CODE;
                    sBackGroundBoardTestRunArgs.OptionalTestArgs = sFlashFPGAArg;

                    //Start the background worker to service this request.
                    BoardTestBackgroundWorker.WorkerReportsProgress = true;
                    BoardTestBackgroundWorker.RunWorkerAsync(sBackGroundBoardTestRunArgs);

                    //Disable the ComboBox/Button/TabPage until the FPGA reflash 
                    //is completed.
                    AdjustCalibrationTabPage(false, false, false, false);
                    // All three tabs are disabled right after the worker starts, so no other board
                    // operation can begin during the flash.
                    AdjustBoardTestTabPage(false, true);
                    AdjustBoardIdentityTabPage(false);
                }
            }
        }

        /// <summary>
        /// This method is called to write the front panel SPI data to the FPGA.
        /// </summary>
        private void WriteFrontPanelSpiChainButton_Click(object sender, System.EventArgs e)
        {
		    // After user has touched the front panel, the boards ADC channels are disconnected from front end.
            // Need to reconnect the ADC's to the front end before starting any calibration routines.
		    CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();

            // The front panel data is assembled entirely from the current checkbox and radio
            // button states, then written in a single call.
            FRONT_PANEL_SPI_CHAIN_DATA sFrontPanelData = new FRONT_PANEL_SPI_CHAIN_DATA();
            sFrontPanelData.ChannelLedDataList = new ArrayList();

            FRONT_PANEL_CHANNEL_LED_DATA sFrontPanelChannelData;

            //Get the front panel SPI data
            foreach (bool bChecked in FrontPanelSpiChainChannels.ChannelsChecked)
            {
                // One LED entry is added per channel, in the order ChannelsChecked returns them.
                // Every entry gets the same function, chosen by the radio buttons, with fifty volt
                // used when neither green nor red is checked.
                sFrontPanelChannelData = new FRONT_PANEL_CHANNEL_LED_DATA();
                sFrontPanelChannelData.LedOn = bChecked;
                if (GreenLedButton.Checked)
                {
                    sFrontPanelChannelData.Function = eLED_FUNCTION.GREEN;
                }
                else if (RedLedButton.Checked)
                {
                    sFrontPanelChannelData.Function = eLED_FUNCTION.RED;
                }
                else
                {
                    sFrontPanelChannelData.Function = eLED_FUNCTION.FIFTY_VOLT;
                }
                sFrontPanelData.ChannelLedDataList.Add(sFrontPanelChannelData);
            }

            // The dual channel slots are filled in the order 1-2, 5-6, 9-10, 3-4, 7-8, 11-12, not
            // in channel order. Changing this order changes which LED each checkbox drives.
            sFrontPanelData.DualChannelLedStates = new bool[6];
            sFrontPanelData.DualChannelLedStates[0] = DualCh1_2CheckBox.Checked;
            sFrontPanelData.DualChannelLedStates[1] = DualCh5_6CheckBox.Checked;
            sFrontPanelData.DualChannelLedStates[2] = DualCh9_10CheckBox.Checked;
            sFrontPanelData.DualChannelLedStates[3] = DualCh3_4CheckBox.Checked;
            sFrontPanelData.DualChannelLedStates[4] = DualCh7_8CheckBox.Checked;
            sFrontPanelData.DualChannelLedStates[5] = DualCh11_12CheckBox.Checked;

            // The pod LED array holds three entries, one per pod checkbox.
            sFrontPanelData.PodPowerLedStates = new bool[3];
            sFrontPanelData.PodPowerLedStates[0] = Pod1CheckBox.Checked;
            sFrontPanelData.PodPowerLedStates[1] = Pod2CheckBox.Checked;
            sFrontPanelData.PodPowerLedStates[2] = Pod3CheckBox.Checked;

            sFrontPanelData.FiveVoltPowerLedOn = FiveVoltCheckBox.Checked;
            sFrontPanelData.ThreeVoltPowerLedOn = ThreeVoltCheckBox.Checked;

            // The result is reported as Ready or Failed, and failures include the last parse error
            // from BoardTestInterface.
            if (BoardTestInterface.WriteFrontPanelSpiData(sFrontPanelData))
            {
                ReportProgressItem(string.Format("Front panel SPI chain write succeded on {0} at {1}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Ready",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            }
            else
            {
                ReportProgressItem(string.Format("Front panel SPI chain write failed on {0} at {1} error code: {2} error data: {3}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(),
                    BoardTestInterface.LastParseErrorCode, BoardTestInterface.LastParseErrorMessage), "Failed",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
            }
        }
        #endregion

        #region Board Test Main DSP Test Tab Page control methods
        /// <summary>
        /// Initializes the MainTestsTabPage when the tab page is selected.
        /// </summary>
        private void InitializeMainDspTestTabPage()
        {

            // Shows the main DSP revision, or "?.?.?.?" if the read fails. It then resets the DDR2
            // test defaults and clears all three reboot-after-flash options.
            PHOENIX_REVISION sPhoenixRevision = new PHOENIX_REVISION();

            //Read the MainDSP revision
            if (BoardTestInterface.ReadMainDspRevision(out sPhoenixRevision))
            {
                MainDSPRevision.Text = string.Format("{0}.{1}.{2}.{3}",
                    sPhoenixRevision.Major, sPhoenixRevision.Minor,
                    sPhoenixRevision.Build, sPhoenixRevision.Development);
            }
            else
            {
                MainDSPRevision.Text = string.Format("{0}.{1}.{2}.{3}",
                    "?", "?", "?", "?");
            }

            //Initialize memory fill w/0x55 test
            DDR2MemoryStartAddress.Value = 0xE0000000;
            // The defaults are the DDR2 base address with a length of zero, and the fill test
            // selected.
            DDR2MemoryAddressLength.Value = 0x00000000;
            MemoryFillTestButton.Checked = true;
            // Every tab initialization clears the reboot options for the main DSP, encoder DSP and
            // FPGA flashes, so rebooting has to be chosen again each time.
            RebootAfterMainDspFlashCheckBox.Checked = false;
            RebootAfterEncoderDspFlashCheckBox.Checked = false;
            RebootAfterFpgaFlashCheckBox.Checked = false;
        }

        /// <summary>
        /// This method is called to verify .hex file prefix
        /// </summary>
        private bool VerifyHexFileName(string FilePath, string Prefix, string Description)
        {
            //Check to see if it's the right file type
            if (!Path.GetFileName(FilePath).StartsWith(Prefix, StringComparison.InvariantCultureIgnoreCase))
            {
                // Only the file name is checked, not the folder, and case is ignored. For example
                // "PHOENIX.v2.lca" passes the "Phoenix." prefix without a prompt. A mismatch asks
                // the operator, and only Yes lets the flash continue.
                if (DialogResult.Yes != MessageBox.Show(string.Format("This file doesn't appear to be a {0} hex file because it doesn't start with \"{1}\"\n\nAre you sure you want to flash with it?",
                                                            Description, Prefix),
                                    this.Text,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question))
                {
                    return false;
                }
            }

            // True means the name matched or the operator confirmed the file anyway.
            return true;
        }

        /// <summary>
        /// This method is called to flash a main DSP hex into DSP onboard flash memory.
        /// </summary>
		private void FlashMainDSPButton_Click(object sender, System.EventArgs e)
		{
            // Follows the same steps as the FPGA flash, but with the "main." prefix, the main DSP
            // reboot option and the FLASH_MAIN_CODE request.
            BACK_GROUND_BOARD_TESTS_RUN_ARG sBackGroundBoardTestRunArgs = new BACK_GROUND_BOARD_TESTS_RUN_ARG();
            FLASH_MEMORY_ARGS sFlashMainDspArgs = new FLASH_MEMORY_ARGS();

            OpenFileDialog theOpenFileDialog = new OpenFileDialog();
            
            // Prepend default extension.
            theOpenFileDialog.DefaultExt = "hex";
            theOpenFileDialog.Filter = "Hex files (*.hex)|*.hex";

            // Cancelling the file dialog leaves everything unchanged.
            if (theOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Verify that the file name is a valid Main DSP Hex Filename
                if (!BoardTestBackgroundWorker.IsBusy && VerifyHexFileName(theOpenFileDialog.FileName, "main.", "Main DSP") == true)
                {
                    sFlashMainDspArgs.FileName = theOpenFileDialog.FileName;
                    sFlashMainDspArgs.bReboot = RebootAfterMainDspFlashCheckBox.Checked;
                    sBackGroundBoardTestRunArgs.RunThisTest = eBACK_GROUND_BOARD_TESTS.FLASH_MAIN_CODE;
                    sBackGroundBoardTestRunArgs.OptionalTestArgs = sFlashMainDspArgs;

                    //Start the background worker to service this request.
                    BoardTestBackgroundWorker.WorkerReportsProgress = true;
                    BoardTestBackgroundWorker.RunWorkerAsync(sBackGroundBoardTestRunArgs);

                    //Disable the ComboBox/Button/TabPage until the Main DSP reflash 
                    //is completed.
                    AdjustCalibrationTabPage(false, false, false, false);
                    AdjustBoardTestTabPage(false, true);
                    AdjustBoardIdentityTabPage(false);
                }
            }
        }

        #region Board Test Main DSP Test Tab Page DDR2 Memory groupbox specific data
        private void DDR2MemoryStartAddress_Validating(object sender, CancelEventArgs e)
        {
            // Accepts start addresses from 0xE0000000 to 0xEFFFFFFF inclusive. A value outside
            // that range shows an error icon and cancels validation, which keeps focus in the
            // control.
            if (DDR2MemoryStartAddress.Value > 0xEFFFFFFF ||
                DDR2MemoryStartAddress.Value < 0xE0000000)
            {
                MainErrorProvider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleRight);
                MainErrorProvider.SetError((Control)sender,
                    string.Format("DDR2 start address must be greater than {0:X} and less that {1:X}", 0xE0000000, 0xEFFFFFFF));
                e.Cancel = true;
            }
            else
            {
                // Clearing the error text removes the icon once the value is back in range.
                MainErrorProvider.SetError((Control)sender, "");
            }
        }

        private void DDR2MemoryAddressLength_Validating(object sender, CancelEventArgs e)
        {
            // Accepts lengths from 0 to 0x0FFFFFFF inclusive, with the same error icon and cancel
            // behaviour as the start address.
            if (DDR2MemoryAddressLength.Value > 0x0FFFFFFF ||
                DDR2MemoryAddressLength.Value < 0)
            {
                MainErrorProvider.SetIconAlignment((Control)sender, ErrorIconAlignment.MiddleRight);
                MainErrorProvider.SetError((Control)sender,
                    string.Format("DDR2 address length must be greater than {0:X} and less that {1:X}", 0, 0x0FFFFFFFu));
                e.Cancel = true;
            }
            else
            {
                MainErrorProvider.SetError((Control)sender, "");
            }
        }


        /// <summary>
        /// This method is called to start a DDR2 memory test.
        /// </summary>
        private void StartDDR2MemoryTestButton_Click(object sender, System.EventArgs e)
        {
            BACK_GROUND_BOARD_TESTS_RUN_ARG sBackGroundBoardTestRunArgs = new BACK_GROUND_BOARD_TESTS_RUN_ARG();
            DDR2_MEMORY_TEST_ARG sDDR2MemoryTestArg = new DDR2_MEMORY_TEST_ARG();

            // The start address and length are taken straight from the controls. Their Validating
            // handlers are what keep these values in range.
            sDDR2MemoryTestArg.StartAddress = DDR2MemoryStartAddress.Value;
            sDDR2MemoryTestArg.Length = DDR2MemoryAddressLength.Value;
            if (MemoryFillTestButton.Checked)
            {
                sDDR2MemoryTestArg.WhichTest = eDDR2_MEMORY_TEST.MEMORY_FILL_TEST;
            }
            else if (MemoryAddressTestButton.Checked)
            {
                sDDR2MemoryTestArg.WhichTest = eDDR2_MEMORY_TEST.MEMORY_ADDRESS_TEST;
            }
            else if (MemoryWalkingTestButton.Checked)
            {
                sDDR2MemoryTestArg.WhichTest = eDDR2_MEMORY_TEST.MEMORY_WALKING_TEST;
            }
            else
            {
                // When none of the first three radio buttons is checked, the byte strobe test is
                // run.
                sDDR2MemoryTestArg.WhichTest = eDDR2_MEMORY_TEST.MEMORY_BYTE_STROBE_TEST;
            }

            sBackGroundBoardTestRunArgs.RunThisTest = eBACK_GROUND_BOARD_TESTS.DDR2_MEMORY;
            sBackGroundBoardTestRunArgs.OptionalTestArgs = sDDR2MemoryTestArg;

            //Start the background worker to service this request.
            BoardTestBackgroundWorker.WorkerReportsProgress = true;
            // The test runs on the background worker, and the tabs are disabled straight after so
            // no other operation starts while it runs.
            BoardTestBackgroundWorker.RunWorkerAsync(sBackGroundBoardTestRunArgs);

            //Disable the ComboBox/Button/TabPage until the DDR2 test 
            //is completed.
            AdjustCalibrationTabPage(false, false, false, false);
            AdjustBoardTestTabPage(false, true);
            AdjustBoardIdentityTabPage(false);
        }

        private void DDR2MemoryContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu is rebuilt every time it opens, so it only offers the insert item that
            // suits the control it was opened on.
            DDR2MemoryContextMenuStrip.Items.Clear();

            if (DDR2MemoryContextMenuStrip.SourceControl == DDR2MemoryStartAddress)
            {
                DDR2MemoryContextMenuStrip.Items.Add("Insert DDR2 base address", MyImageList.Images["plus"]);
            }
            else if (DDR2MemoryContextMenuStrip.SourceControl == DDR2MemoryAddressLength)
            {
                DDR2MemoryContextMenuStrip.Items.Add("Insert remaining DDR2 length", MyImageList.Images["plus"]);
            }
            // An item with the text "-" is added as a separator.
            DDR2MemoryContextMenuStrip.Items.Add("-");
            DDR2MemoryContextMenuStrip.Items.Add("Cut", MyImageList.Images["cross"]);
            DDR2MemoryContextMenuStrip.Items.Add("Copy", MyImageList.Images["bullet"]);
            DDR2MemoryContextMenuStrip.Items.Add("Paste", MyImageList.Images["bullet2"]);

            DDR2MemoryContextMenuStrip.Items.Add("-");
            DDR2MemoryContextMenuStrip.Items.Add("Select All", MyImageList.Images["ok"]);

        }

        private void DDR2MemoryContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Handle the start address first
            if (DDR2MemoryContextMenuStrip.SourceControl == DDR2MemoryStartAddress)
            {
                // Items are matched by their exact text. The labels here must stay identical to
                // those added when the menu opens.
                if (e.ClickedItem.Text.Equals("Insert DDR2 base address"))
                {
                    // Inserts the DDR2 base address as hex text.
                    DDR2MemoryStartAddress.Text = string.Format("{0:X}", 0xE0000000);
                }
                else if (e.ClickedItem.Text.Equals("Cut"))
                {
                    DDR2MemoryStartAddress.Cut();
                }
                else if (e.ClickedItem.Text.Equals("Copy"))
                {
                    DDR2MemoryStartAddress.Copy();
                }
                else if (e.ClickedItem.Text.Equals("Paste"))
                {
                    DDR2MemoryStartAddress.Paste();
                }
                else if (e.ClickedItem.Text.Equals("Select All"))
                {
                    DDR2MemoryStartAddress.SelectAll();
                }
                            
            }// Else Handle the remaining address second
            else if (DDR2MemoryContextMenuStrip.SourceControl == DDR2MemoryAddressLength)
            {
                if (e.ClickedItem.Text.Equals("Insert remaining DDR2 length"))
                {
                    uint RemainingDDRLength;
                    // The remaining length runs to 0xEFFFFFFF. For example, a start of 0xE0001000
                    // gives 0x0FFFEFFF. A start outside the range, or equal to 0xEFFFFFFF, gives
                    // 0.
                    if ((DDR2MemoryStartAddress.Value >= 0xE0000000) && 
                        (DDR2MemoryStartAddress.Value < 0xEFFFFFFF))
                    {
                        RemainingDDRLength = (0xEFFFFFFF - DDR2MemoryStartAddress.Value);
                    }
                    else
                    {
                        RemainingDDRLength = 0;
                    }
                    // The length is written as hex text, matching how the base address is
                    // inserted.
                    DDR2MemoryAddressLength.Text = string.Format("{0:X}", RemainingDDRLength);
                }
                else if (e.ClickedItem.Text.Equals("Cut"))
                {
                    DDR2MemoryAddressLength.Cut();
                }
                else if (e.ClickedItem.Text.Equals("Copy"))
                {
                    DDR2MemoryAddressLength.Copy();
                }
                else if (e.ClickedItem.Text.Equals("Paste"))
                {
                    DDR2MemoryAddressLength.Paste();
                }
                else if (e.ClickedItem.Text.Equals("Select All"))
                {
                    DDR2MemoryAddressLength.SelectAll();
                }
            }
        }
        #endregion
        #endregion

        #region Board Test DAC/ADC Test Tab Page control methods
        private void InitializeDACADCTestTabPage()
        {
            // Every selection resets the tab: first channel, first Vref, first update rate, front
            // end and encoder-based conversions selected, and the config status cleared.
            DACADCChannelComboBox.SelectedIndex = 0;
            VrefSelectionComboBox.SelectedIndex = 0;
            ContinuousAdcSampleUpdateRateComboBox.SelectedIndex = 0;
            FrontEndRadioButton.Checked = true;
            VrefConnectedRadioButton.Checked = false; //Don't connect Vref by default. It might be shorted!
            EncoderBasedConversionsRadioButton.Checked = true;
            // The one-shot and continuous read buttons, and the update rate choice, start out
            // disabled each time the tab is initialized.
            OneShotReadAdcSampleButton.Enabled = false;
            ContinuousReadAdcSampleButton.Enabled = false;
            ContinuousAdcSampleUpdateRateComboBox.Enabled = false;
            ADCConfigStatusTextBox.Text = "";

        }



        #endregion


    }
}
