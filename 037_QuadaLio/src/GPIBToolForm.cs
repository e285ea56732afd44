/*
 * Lets an operator pick one of three voltage-source models, open it at a GPIB board ID and
 * address, send commands from a fixed list for that model, and see the reply. Opening builds a
 * device object behind IVoltageSource, keeps it in InfVoltageSource and fills the command list.
 * The combo box's item count then tells OpenDevice_Click whether to switch the controls to the
 * open layout through UpdateButtons. Closing puts the source in standby, closes it and clears the
 * field, and Exit and Dispose both close any source still held.
 */
using System;
using System.Windows.Forms;

namespace QuadaLio
{
    public class GPIBToolForm : Form
    {
        private Label txtBoardID;
        private Label txtPrimaryAddress;
        private TextBox BoardID;
        private TextBox PrimaryAddress;
        private Button OpenDeviceButton;
        private Button CloseDeviceButton;
        private Label txtCommand;
        private Button SendCommandButton;
        private Label label3;
        private ComboBox CommandComboBox;
        private TextBox ResponseTextBox;
        private Button ExitButton;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private RadioButton HP3245AVoltageSourceButton;
        private RadioButton Fluke5440BAFVoltageSourceButton;
        private Label label1;

        /// <summary>
        /// Handed to each device object so it can report progress to the owning form.
        /// </summary>
        private ProductionTestForm MyParent;

        /// <summary>
        /// Null while no source is open; set by OpenVoltageSource and cleared by close and exit.
        /// </summary>
        private IVoltageSource InfVoltageSource;

        /// <summary>
        /// One command list per model; OpenVoltageSource picks the list that goes with the device
        /// class it creates, so a new model needs both a list and a branch there.
        /// </summary>
        private string[] HP3245ACommands = new string[] {"ID?", "RST", "SCRATCH", "APPLY DCV 3.5", "OUTPUT?"};
        private string[] Fluke5440BAFCommands = new string[] { "GVRS", "RESET", "STBY", "OPER", "GVLM", "GOUT", "SOUT +3.5" };
        private string[] ADR6161Commands = new string[] { "OP,E", "SB,H", "D5.0V", "D-5.0V", "D0.0V", "*IDN?" };

        private RadioButton ADR6161VoltageSourceButton;

        public GPIBToolForm(ProductionTestForm Parent, ConfigurationSettings configSettings)
        {
            InitializeComponent();
            MyParent = Parent;

            // Both text boxes are seeded from the settings, overriding the defaults set in
            // InitializeComponent.
            BoardID.Text = configSettings.BoardId.ToString();
            PrimaryAddress.Text = configSettings.VoltageSourceAddress.ToString();
            InfVoltageSource = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Closes a source left open when the form is disposed without Exit or Close
                // Device.
                if (InfVoltageSource != null)
                {
                    InfVoltageSource.Close();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtBoardID = new System.Windows.Forms.Label();
            this.txtPrimaryAddress = new System.Windows.Forms.Label();
            this.BoardID = new System.Windows.Forms.TextBox();
            this.PrimaryAddress = new System.Windows.Forms.TextBox();
            this.OpenDeviceButton = new System.Windows.Forms.Button();
            this.CloseDeviceButton = new System.Windows.Forms.Button();
            this.txtCommand = new System.Windows.Forms.Label();
            this.CommandComboBox = new System.Windows.Forms.ComboBox();
            this.SendCommandButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.ResponseTextBox = new System.Windows.Forms.TextBox();
            this.ExitButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.HP3245AVoltageSourceButton = new System.Windows.Forms.RadioButton();
            this.Fluke5440BAFVoltageSourceButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.ADR6161VoltageSourceButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // txtBoardID
            // 
            this.txtBoardID.Location = new System.Drawing.Point(21, 8);
            this.txtBoardID.Name = "txtBoardID";
            this.txtBoardID.Size = new System.Drawing.Size(100, 15);
            this.txtBoardID.TabIndex = 0;
            this.txtBoardID.Text = "GPIB Board ID:";
            // 
            // txtPrimaryAddress
            // 
            this.txtPrimaryAddress.Location = new System.Drawing.Point(127, 7);
            this.txtPrimaryAddress.Name = "txtPrimaryAddress";
            this.txtPrimaryAddress.Size = new System.Drawing.Size(112, 16);
            this.txtPrimaryAddress.TabIndex = 1;
            this.txtPrimaryAddress.Text = "GPIB Address (0-30):";
            // 
            // BoardID
            // 
            this.BoardID.Location = new System.Drawing.Point(24, 26);
            this.BoardID.Name = "BoardID";
            this.BoardID.Size = new System.Drawing.Size(56, 19);
            this.BoardID.TabIndex = 4;
            this.BoardID.Text = "0";
            this.toolTip1.SetToolTip(this.BoardID, "This is the assigned GPIB board ID.");
            // 
            // PrimaryAddress
            // 
            this.PrimaryAddress.Location = new System.Drawing.Point(130, 26);
            this.PrimaryAddress.Name = "PrimaryAddress";
            this.PrimaryAddress.Size = new System.Drawing.Size(56, 19);
            this.PrimaryAddress.TabIndex = 5;
            this.PrimaryAddress.Text = "9";
            this.toolTip1.SetToolTip(this.PrimaryAddress, "This is the GPIB address of the device.");
            // 
            // OpenDeviceButton
            // 
            this.OpenDeviceButton.Location = new System.Drawing.Point(218, 24);
            this.OpenDeviceButton.Name = "OpenDeviceButton";
            this.OpenDeviceButton.Size = new System.Drawing.Size(75, 22);
            this.OpenDeviceButton.TabIndex = 6;
            this.OpenDeviceButton.Text = "Open Device";
            this.toolTip1.SetToolTip(this.OpenDeviceButton, "This opens the seleced voltage source device.");
            this.OpenDeviceButton.Click += new System.EventHandler(this.OpenDevice_Click);
            // 
            // CloseDeviceButton
            // 
            this.CloseDeviceButton.Enabled = false;
            this.CloseDeviceButton.Location = new System.Drawing.Point(305, 26);
            this.CloseDeviceButton.Name = "CloseDeviceButton";
            this.CloseDeviceButton.Size = new System.Drawing.Size(75, 21);
            this.CloseDeviceButton.TabIndex = 7;
            this.CloseDeviceButton.Text = "Close Device";
            this.toolTip1.SetToolTip(this.CloseDeviceButton, "This closes the selected voltage source device.");
            this.CloseDeviceButton.Click += new System.EventHandler(this.CloseDevice_Click);
            // 
            // txtCommand
            // 
            this.txtCommand.Location = new System.Drawing.Point(21, 106);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new System.Drawing.Size(100, 15);
            this.txtCommand.TabIndex = 8;
            this.txtCommand.Text = "Command:";
            // 
            // CommandComboBox
            // 
            this.CommandComboBox.Enabled = false;
            this.CommandComboBox.Location = new System.Drawing.Point(20, 124);
            this.CommandComboBox.Name = "CommandComboBox";
            this.CommandComboBox.Size = new System.Drawing.Size(219, 20);
            this.CommandComboBox.TabIndex = 9;
            this.toolTip1.SetToolTip(this.CommandComboBox, "These are a list of discovery command to send to the device.");
            // 
            // SendCommandButton
            // 
            this.SendCommandButton.Enabled = false;
            this.SendCommandButton.Location = new System.Drawing.Point(305, 123);
            this.SendCommandButton.Name = "SendCommandButton";
            this.SendCommandButton.Size = new System.Drawing.Size(75, 21);
            this.SendCommandButton.TabIndex = 10;
            this.SendCommandButton.Text = "Send";
            this.toolTip1.SetToolTip(this.SendCommandButton, "This sends the command to the selected voltage source device.");
            this.SendCommandButton.Click += new System.EventHandler(this.SendCommandButton_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(21, 158);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 15);
            this.label3.TabIndex = 11;
            this.label3.Text = "Response (if query):";
            // 
            // ResponseTextBox
            // 
            this.ResponseTextBox.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.ResponseTextBox.Location = new System.Drawing.Point(20, 175);
            this.ResponseTextBox.Name = "ResponseTextBox";
            this.ResponseTextBox.ReadOnly = true;
            this.ResponseTextBox.Size = new System.Drawing.Size(360, 19);
            this.ResponseTextBox.TabIndex = 12;
            this.toolTip1.SetToolTip(this.ResponseTextBox, "This is the response to the send command if a query command was sent.");
            // 
            // ExitButton
            // 
            this.ExitButton.Location = new System.Drawing.Point(164, 213);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(75, 21);
            this.ExitButton.TabIndex = 14;
            this.ExitButton.Text = "Exit";
            this.toolTip1.SetToolTip(this.ExitButton, "This exits the dialog.");
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // HP3245AVoltageSourceButton
            // 
            this.HP3245AVoltageSourceButton.AutoSize = true;
            this.HP3245AVoltageSourceButton.Checked = true;
            this.HP3245AVoltageSourceButton.Location = new System.Drawing.Point(24, 76);
            this.HP3245AVoltageSourceButton.Name = "HP3245AVoltageSourceButton";
            this.HP3245AVoltageSourceButton.Size = new System.Drawing.Size(74, 16);
            this.HP3245AVoltageSourceButton.TabIndex = 15;
            this.HP3245AVoltageSourceButton.TabStop = true;
            this.HP3245AVoltageSourceButton.Text = "HP 3245A";
            this.toolTip1.SetToolTip(this.HP3245AVoltageSourceButton, "This is the voltage source selection.");
            this.HP3245AVoltageSourceButton.UseVisualStyleBackColor = true;
            // 
            // Fluke5440BAFVoltageSourceButton
            // 
            this.Fluke5440BAFVoltageSourceButton.AutoSize = true;
            this.Fluke5440BAFVoltageSourceButton.Location = new System.Drawing.Point(104, 76);
            this.Fluke5440BAFVoltageSourceButton.Name = "Fluke5440BAFVoltageSourceButton";
            this.Fluke5440BAFVoltageSourceButton.Size = new System.Drawing.Size(108, 16);
            this.Fluke5440BAFVoltageSourceButton.TabIndex = 16;
            this.Fluke5440BAFVoltageSourceButton.Text = "Fluke 5440B/AF";
            this.toolTip1.SetToolTip(this.Fluke5440BAFVoltageSourceButton, "This is the voltage source selection.");
            this.Fluke5440BAFVoltageSourceButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(21, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 17;
            this.label1.Text = "Voltage Source:";
            // 
            // ADR6161VoltageSourceButton
            // 
            this.ADR6161VoltageSourceButton.AutoSize = true;
            this.ADR6161VoltageSourceButton.Location = new System.Drawing.Point(218, 76);
            this.ADR6161VoltageSourceButton.Name = "ADR6161VoltageSourceButton";
            this.ADR6161VoltageSourceButton.Size = new System.Drawing.Size(75, 16);
            this.ADR6161VoltageSourceButton.TabIndex = 18;
            this.ADR6161VoltageSourceButton.Text = "AD R6161";
            this.toolTip1.SetToolTip(this.ADR6161VoltageSourceButton, "This is the voltage source selection.");
            this.ADR6161VoltageSourceButton.UseVisualStyleBackColor = true;
            // 
            // GPIBToolForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(406, 266);
            this.Controls.Add(this.ADR6161VoltageSourceButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Fluke5440BAFVoltageSourceButton);
            this.Controls.Add(this.HP3245AVoltageSourceButton);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ResponseTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.SendCommandButton);
            this.Controls.Add(this.CommandComboBox);
            this.Controls.Add(this.txtCommand);
            this.Controls.Add(this.CloseDeviceButton);
            this.Controls.Add(this.OpenDeviceButton);
            this.Controls.Add(this.PrimaryAddress);
            this.Controls.Add(this.BoardID);
            this.Controls.Add(this.txtPrimaryAddress);
            this.Controls.Add(this.txtBoardID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "GPIBToolForm";
            this.Text = "GPIB Discovery";
            this.Load += new System.EventHandler(this.GPIBToolForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void GPIBToolForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
        }

        /// <summary>
        /// Flips every control between the closed and open layouts, using OpenDeviceButton.Enabled
        /// as the current state. Each open or close must call it exactly once, or the buttons fall
        /// out of step with InfVoltageSource.
        /// </summary>
        private void UpdateButtons()
        {
            if (OpenDeviceButton.Enabled == true)
            {
                CloseDeviceButton.Enabled = true;
                SendCommandButton.Enabled = true;
                CommandComboBox.Enabled = true;
                OpenDeviceButton.Enabled = false;

                BoardID.Enabled = false;
                PrimaryAddress.Enabled = false;
                HP3245AVoltageSourceButton.Enabled = false;
                Fluke5440BAFVoltageSourceButton.Enabled = false;
                ADR6161VoltageSourceButton.Enabled = false;
            }
            else
            {
                CloseDeviceButton.Enabled = false;
                SendCommandButton.Enabled = false;
                CommandComboBox.Enabled = false;
                OpenDeviceButton.Enabled = true;

                BoardID.Enabled = true;
                PrimaryAddress.Enabled = true;
                HP3245AVoltageSourceButton.Enabled = true;
                Fluke5440BAFVoltageSourceButton.Enabled = true;
                ADR6161VoltageSourceButton.Enabled = true;
            }
        }

        /// <summary>
        /// Maps the checked radio button to a model; the third model is the fallback when neither
        /// of the first two is checked.
        /// </summary>
        private void OpenDevice_Click(object sender, EventArgs e)
        {
            eVOLTAGE_SOURCE_MODEL VoltageSource;

            if (HP3245AVoltageSourceButton.Checked == true)
            {
                VoltageSource = eVOLTAGE_SOURCE_MODEL.HP3245A;
            }
            else if (Fluke5440BAFVoltageSourceButton.Checked == true)
            {
                VoltageSource = eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF;
            }
            else
            {
                VoltageSource = eVOLTAGE_SOURCE_MODEL.ADR6161;
            }

            OpenVoltageSource(VoltageSource);
            // Commands are listed only after a successful open, so the dialog switches to its open
            // layout only then.
            if (CommandComboBox.Items.Count > 0)
            {
                UpdateButtons();
            }
        }

        /// <summary>
        /// On any exception, including non-numeric or out-of-range board and address text, the
        /// message is shown and the combo box stays empty, because it was cleared first.
        /// </summary>
        private void OpenVoltageSource(eVOLTAGE_SOURCE_MODEL VoltageSource)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                CommandComboBox.Items.Clear();

                // Reopening releases the previous device before replacing the field.
                if (InfVoltageSource != null)
                {
                    InfVoltageSource.Close();
                }

                string[] CommandList;

                if (VoltageSource == eVOLTAGE_SOURCE_MODEL.HP3245A)
                {
                    InfVoltageSource = new HP3245ADevice(MyParent);
                    CommandList = HP3245ACommands;
                }
                else if (VoltageSource == eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF)
                {
                    InfVoltageSource = new Fluke5440BAFDevice(MyParent);
                    CommandList = Fluke5440BAFCommands;
                }
                else
                {
                    InfVoltageSource = new ADR6161Device(MyParent);
                    CommandList = ADR6161Commands;
                }

                // Convert.ToByte rejects address text outside 0 to 255; the board ID must parse as
                // an int.
                InfVoltageSource.Open(Convert.ToInt32(BoardID.Text), Convert.ToByte(PrimaryAddress.Text));
                // Runs before the list is filled, so a failure here leaves the dialog in its
                // closed layout.
                InfVoltageSource.SetCalibratorOperational();

                foreach (string Command in CommandList)
	            {
                    CommandComboBox.Items.Add(Command);
	            }

                // Selects the first command so Send always has text to send.
                CommandComboBox.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Close is in finally, so the device is released and the field cleared even if standby
        /// fails.
        /// </summary>
        private void CloseDevice_Click(object sender, EventArgs e)
        {
            if (InfVoltageSource != null)
            {
                try
                {
                    InfVoltageSource.SetCalibratorStandby();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text);
                }
                finally
                {
                    InfVoltageSource.Close();
                    InfVoltageSource = null;
                }
            }

            // Called whether or not a source was held, flipping the controls back to the closed
            // layout.
            UpdateButtons();
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            // Clearing the field keeps Dispose from closing the same source again.
            if (InfVoltageSource != null)
            {
                InfVoltageSource.Close();
                InfVoltageSource = null;
            }

            Close();
        }

        /// <summary>
        /// The reply comes back through the out parameter and replaces the text box contents;
        /// errors are shown in a message box and leave the old reply in place.
        /// </summary>
        private void SendCommandButton_Click(object sender, EventArgs e)
        {
            string Response;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (InfVoltageSource != null)
                {
                    InfVoltageSource.WriteCommand(CommandComboBox.Text, out Response);
                    ResponseTextBox.Text = Response;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
