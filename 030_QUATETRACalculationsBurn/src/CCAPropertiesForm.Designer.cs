namespace QUATETRA.Calculations.Burn
{
    partial class CCAPropertiesForm
    {
        #region Controls
        private System.Windows.Forms.GroupBox grpLocation;
        private System.Windows.Forms.RadioButton radio10;
        private System.Windows.Forms.RadioButton radio50;
        private System.Windows.Forms.RadioButton radio90;
        private System.Windows.Forms.RadioButton radioCustom;
        private System.Windows.Forms.TextBox txtCustom;
        private System.Windows.Forms.GroupBox grpCommands;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.grpLocation = new System.Windows.Forms.GroupBox();
            this.radio10 = new System.Windows.Forms.RadioButton();
            this.radio50 = new System.Windows.Forms.RadioButton();
            this.radio90 = new System.Windows.Forms.RadioButton();
            this.radioCustom = new System.Windows.Forms.RadioButton();
            this.txtCustom = new System.Windows.Forms.TextBox();
            this.grpCommands = new System.Windows.Forms.GroupBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpLocation.SuspendLayout();
            this.grpCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLocation
            // 
            this.grpLocation.Controls.Add(this.radio10);
            this.grpLocation.Controls.Add(this.radio50);
            this.grpLocation.Controls.Add(this.radio90);
            this.grpLocation.Controls.Add(this.radioCustom);
            this.grpLocation.Controls.Add(this.txtCustom);
            this.grpLocation.Location = new System.Drawing.Point(8, 8);
            this.grpLocation.Name = "grpLocation";
            this.grpLocation.Size = new System.Drawing.Size(200, 128);
            this.grpLocation.TabIndex = 0;
            this.grpLocation.TabStop = false;
            this.grpLocation.Text = "Burn Location (%)";
            // 
            // radio10
            // 
            this.radio10.Location = new System.Drawing.Point(12, 20);
            this.radio10.Name = "radio10";
            this.radio10.Size = new System.Drawing.Size(80, 24);
            this.radio10.TabIndex = 0;
            this.radio10.Text = "10%";
            // 
            // radio50
            // 
            this.radio50.Location = new System.Drawing.Point(12, 44);
            this.radio50.Name = "radio50";
            this.radio50.Size = new System.Drawing.Size(80, 24);
            this.radio50.TabIndex = 1;
            this.radio50.Text = "50%";
            // 
            // radio90
            // 
            this.radio90.Location = new System.Drawing.Point(12, 68);
            this.radio90.Name = "radio90";
            this.radio90.Size = new System.Drawing.Size(80, 24);
            this.radio90.TabIndex = 2;
            this.radio90.Text = "90%";
            // 
            // radioCustom
            // 
            this.radioCustom.Location = new System.Drawing.Point(12, 92);
            this.radioCustom.Name = "radioCustom";
            this.radioCustom.Size = new System.Drawing.Size(80, 24);
            this.radioCustom.TabIndex = 3;
            this.radioCustom.Text = "Custom:";
            // 
            // txtCustom
            // 
            this.txtCustom.Location = new System.Drawing.Point(96, 94);
            this.txtCustom.Name = "txtCustom";
            this.txtCustom.Size = new System.Drawing.Size(88, 20);
            this.txtCustom.TabIndex = 4;
            // 
            // grpCommands
            // 
            this.grpCommands.Controls.Add(this.btnOK);
            this.grpCommands.Controls.Add(this.btnCancel);
            this.grpCommands.Location = new System.Drawing.Point(216, 8);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(96, 128);
            this.grpCommands.TabIndex = 1;
            this.grpCommands.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(10, 66);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(10, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            // 
            // CCAPropertiesForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 144);
            this.Controls.Add(this.grpCommands);
            this.Controls.Add(this.grpLocation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CCAPropertiesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CA Properties";
            this.grpLocation.ResumeLayout(false);
            this.grpLocation.PerformLayout();
            this.grpCommands.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
