/*
 * Dialog that turns a typed serial number into a key with
 * BoardAccessKeyGenerator.GenerateAllAccessKey. Editing the serial enables generation and the save
 * checkbox, and validation holds focus until the value is in range. Each generated key is logged
 * to the parent form. When saving is checked, the key is also written to the path in the file-name
 * box, and success or the exception is logged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public partial class BoardAccessKeyGeneratorForm : Form
    {
        /// <summary>
        /// Receives a log line through AddProgressString on generation, on save and on save
        /// failure.
        /// </summary>
        private ProductionTestForm MyParent;
        /// <summary>
        /// Source of the default key directory and file name, read in the constructor and again
        /// each time the picker opens.
        /// </summary>
        private ConfigurationSettings TheConfigSettings;

        public BoardAccessKeyGeneratorForm(ProductionTestForm Parent, ref ConfigurationSettings ConfigSettings)
        {
            MyParent = Parent;
            TheConfigSettings = ConfigSettings;
            InitializeComponent();

            // The save step writes to this box, so it starts as directory and name joined by a
            // backslash and may then be edited or picked.
            AccessKeyFileName.Text = string.Format("{0}\\{1}", TheConfigSettings.AllAccessKeyFileDirectory, TheConfigSettings.AllAccessKeyFileName);
          
        }

        private void BoardAccessKeyGeneratorForm_Load(object sender, EventArgs e)
        {
            this.CenterToParent();
        }

        /// <summary>
        /// Any edit makes a new key possible, and clearing the old key stops it being taken for the
        /// new serial's key.
        /// </summary>
        private void SerialNumber_TextChanged(object sender, EventArgs e)
        {
             BoardAccessKeyGeneratorButton.Enabled = true;
            SaveKeyToCheckBox.Enabled = true;
            AccessKeyResult.Text = "";
        }

        /// <summary>
        /// Accepts 1 to UInt32.MaxValue − 1 and rejects zero and UInt32.MaxValue. Setting e.Cancel
        /// keeps focus in the box, and an empty error string clears an earlier icon.
        /// </summary>
        private void SerialNumber_Validating(object sender, CancelEventArgs e)
        {
            UInt32 MaxVal = UInt32.MaxValue;

            if (SerialNumber.Value > 0 && SerialNumber.Value < UInt32.MaxValue)
            {
                MainErrorProvider.SetError(((Control)sender), "");
            }
            else
            {
                MainErrorProvider.SetIconAlignment(((Control)sender), ErrorIconAlignment.MiddleRight);
                MainErrorProvider.SetError(((Control)sender), string.Format("Serial number be greater than {0} and less that {1}", 0, MaxVal));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// UInt32.MaxValue is the scale, so the key spans nearly the full 32-bit range. The key is
        /// logged before any save, so it is recorded even if the write fails.
        /// </summary>
        private void BoardAccessKeyGeneratorButton_Click(object sender, EventArgs e)
        {
            AccessKeyResult.Text = BoardAccessKeyGenerator.GenerateAllAccessKey(SerialNumber.Value, UInt32.MaxValue).ToString();
            MyParent.AddProgressString(string.Format("Generated all access key {0} for serial number {1} on {2} at {3}"
                                                      , AccessKeyResult.Text.ToString()
                                                      , SerialNumber.Value.ToString()
                                                      , DateTime.Now.ToLongDateString()
                                                      , DateTime.Now.ToLongTimeString())
                                                      , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            if (SaveKeyToCheckBox.Checked)
            {
                try
                {
                    // false overwrites, so the file holds only this key. The value is parsed back
                    // from the editable result box, so non-numeric text throws here and reaches
                    // the catch.
                    StreamWriter sw = new StreamWriter(AccessKeyFileName.Text, false);
                    sw.Write(Convert.ToUInt32(AccessKeyResult.Text));
                    sw.Close();

                    MessageBox.Show(string.Format("Successfully saved access key to file \"{0}\"", AccessKeyFileName.Text.ToString()), "File Save", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    MyParent.AddProgressString(string.Format("Saved access key {0} for serial number {1} to file {2} on {3} at {4}"
                                                              , AccessKeyResult.Text.ToString()
                                                              , SerialNumber.Value.ToString()
                                                              , AccessKeyFileName.Text.ToString()
                                                              , DateTime.Now.ToLongDateString()
                                                              , DateTime.Now.ToLongTimeString())
                                                              , e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                catch (Exception ex)
                {
                    // Failure goes to a message box and to the parent log at ERROR level, with the
                    // exception source and message.
                    MessageBox.Show(string.Format("Exception {0} trying to save access key to file \"{1}\"", ex.Message.ToString(), AccessKeyFileName.Text.ToString()), "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MyParent.AddProgressString(string.Format("Exception {0} : {1} thrown trying to save access key {2} for serial number {3} to file {4} on {5} at {6}"
                                                              , ex.Source.ToString()
                                                              , ex.Message.ToString()
                                                              , AccessKeyResult.Text.ToString()
                                                              , SerialNumber.Value.ToString()
                                                              , AccessKeyFileName.Text.ToString()
                                                              , DateTime.Now.ToLongDateString()
                                                              , DateTime.Now.ToLongTimeString())
                                                              , e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    }
            }
        }

        /// <summary>
        /// The path box and picker are usable only while saving is selected.
        /// </summary>
        private void SaveKeyToCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            AccessKeyFileName.Enabled = SaveKeyToCheckBox.Checked;
            SelectAccessKeyFileButton.Enabled = SaveKeyToCheckBox.Checked;
        }

        /// <summary>
        /// Works as a save-target picker: a new file name is allowed, but its folder must exist. It
        /// starts from the configured name, not the typed path, and cancelling leaves the box
        /// unchanged.
        /// </summary>
        private void SelectAccessKeyFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fs = new OpenFileDialog();

            fs.FileName = TheConfigSettings.AllAccessKeyFileName;
            fs.DefaultExt = "txt";
            fs.Filter = "Key files (*.txt)|*.txt";
            fs.InitialDirectory = TheConfigSettings.AllAccessKeyFileDirectory;
            fs.CheckFileExists = false;
            fs.CheckPathExists = true;

            if (fs.ShowDialog() == DialogResult.OK)
            {
                AccessKeyFileName.Text = fs.FileName;
            }
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
    }
}
