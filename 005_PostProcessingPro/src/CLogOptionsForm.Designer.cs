using System;
using System.Drawing;
using System.Windows.Forms;

namespace PostProcessingPro
{
	public partial class CLogOptionsForm : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cmbDataDirectoryAction = new System.Windows.Forms.ComboBox();
			this.lblDataDirectoryAction = new System.Windows.Forms.Label();
			this.btnMakeDefault = new System.Windows.Forms.Button();
			this.lblSetAsDefault = new System.Windows.Forms.Label();
			this.chkProcessAsStartUpData = new System.Windows.Forms.CheckBox();
			this.checkShowRemoteDrives = new System.Windows.Forms.CheckBox();
			this.checkBoxLogOnlineWithRealtime = new System.Windows.Forms.CheckBox();
			this.lblRunAdmin = new System.Windows.Forms.Label();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(379, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(125, 182);
			this.grpCommands.TabIndex = 0;
			this.grpCommands.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(8, 124);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			// 
			// cmbDataDirectoryAction
			// 
			this.cmbDataDirectoryAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataDirectoryAction.Location = new System.Drawing.Point(244, 8);
			this.cmbDataDirectoryAction.Name = "cmbDataDirectoryAction";
			this.cmbDataDirectoryAction.Size = new System.Drawing.Size(129, 21);
			this.cmbDataDirectoryAction.TabIndex = 2;
			// 
			// lblDataDirectoryAction
			// 
			this.lblDataDirectoryAction.Location = new System.Drawing.Point(4, 8);
			this.lblDataDirectoryAction.Name = "lblDataDirectoryAction";
			this.lblDataDirectoryAction.Size = new System.Drawing.Size(236, 32);
			this.lblDataDirectoryAction.TabIndex = 1;
			this.lblDataDirectoryAction.Text = "Perform this action if destination directory is not empty";
			// 
			// btnMakeDefault
			// 
			this.btnMakeDefault.Location = new System.Drawing.Point(244, 44);
			this.btnMakeDefault.Name = "btnMakeDefault";
			this.btnMakeDefault.Size = new System.Drawing.Size(129, 23);
			this.btnMakeDefault.TabIndex = 4;
			this.btnMakeDefault.Text = "&Run as Admin";
			this.btnMakeDefault.Click += new System.EventHandler(this.btnMakeDefault_Click);
			// 
			// lblSetAsDefault
			// 
			this.lblSetAsDefault.Location = new System.Drawing.Point(4, 44);
			this.lblSetAsDefault.Name = "lblSetAsDefault";
			this.lblSetAsDefault.Size = new System.Drawing.Size(236, 44);
			this.lblSetAsDefault.TabIndex = 3;
			this.lblSetAsDefault.Text = "Click the \"Set As Default\" button to set [ApplicationName] as your default post processing application.";
			this.lblSetAsDefault.Visible = false;
			// 
			// chkProcessAsStartUpData
			// 
			this.chkProcessAsStartUpData.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkProcessAsStartUpData.Location = new System.Drawing.Point(4, 208);
			this.chkProcessAsStartUpData.Name = "chkProcessAsStartUpData";
			this.chkProcessAsStartUpData.Size = new System.Drawing.Size(252, 60);
			this.chkProcessAsStartUpData.TabIndex = 5;
			this.chkProcessAsStartUpData.Text = "Merge realtime parameters with post processed parameters when the number of parameters logged is greater than the number of traces logged.";
			// 
			// checkShowRemoteDrives
			// 
			this.checkShowRemoteDrives.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkShowRemoteDrives.Location = new System.Drawing.Point(4, 92);
			this.checkShowRemoteDrives.Name = "checkShowRemoteDrives";
			this.checkShowRemoteDrives.Size = new System.Drawing.Size(252, 48);
			this.checkShowRemoteDrives.TabIndex = 6;
			this.checkShowRemoteDrives.Text = "Display remote drives in the \"Available Directories\" tree in the main window (this option takes effect when PPP is restarted).";
			// 
			// checkBoxLogOnlineWithRealtime
			// 
			this.checkBoxLogOnlineWithRealtime.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxLogOnlineWithRealtime.Location = new System.Drawing.Point(4, 144);
			this.checkBoxLogOnlineWithRealtime.Name = "checkBoxLogOnlineWithRealtime";
			this.checkBoxLogOnlineWithRealtime.Size = new System.Drawing.Size(252, 32);
			this.checkBoxLogOnlineWithRealtime.TabIndex = 7;
			this.checkBoxLogOnlineWithRealtime.Text = "Log Online parameters with Realtime parameters when Post Processing";
			// 
			// lblRunAdmin
			// 
			this.lblRunAdmin.Location = new System.Drawing.Point(2, 46);
			this.lblRunAdmin.Name = "lblRunAdmin";
			this.lblRunAdmin.Size = new System.Drawing.Size(236, 44);
			this.lblRunAdmin.TabIndex = 8;
			this.lblRunAdmin.Text = "Relaunch with administrator privledges to set this as the default post processing application";
			// 
			// CLogOptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(467, 183);
			this.Controls.Add(this.lblRunAdmin);
			this.Controls.Add(this.checkBoxLogOnlineWithRealtime);
			this.Controls.Add(this.checkShowRemoteDrives);
			this.Controls.Add(this.chkProcessAsStartUpData);
			this.Controls.Add(this.lblSetAsDefault);
			this.Controls.Add(this.btnMakeDefault);
			this.Controls.Add(this.lblDataDirectoryAction);
			this.Controls.Add(this.cmbDataDirectoryAction);
			this.Controls.Add(this.grpCommands);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CLogOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.CLogOptionsForm_Load);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cmbDataDirectoryAction;
		private System.Windows.Forms.Label lblDataDirectoryAction;
		private System.Windows.Forms.Button btnMakeDefault;
		private System.Windows.Forms.Label lblSetAsDefault;
		private System.Windows.Forms.CheckBox chkProcessAsStartUpData;
		private System.Windows.Forms.CheckBox checkShowRemoteDrives;
		private System.Windows.Forms.CheckBox checkBoxLogOnlineWithRealtime;
		private System.Windows.Forms.Label lblRunAdmin;
		private System.ComponentModel.Container components = null;
	}
}
