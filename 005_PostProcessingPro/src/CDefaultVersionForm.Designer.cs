using System.Drawing;
using System.Windows.Forms;

namespace PostProcessingPro
{
	public partial class CDefaultVersionForm : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			this.chkDoNotAskAgain = new System.Windows.Forms.CheckBox();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkDoNotAskAgain
			// 
			this.chkDoNotAskAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDoNotAskAgain.Location = new System.Drawing.Point(8, 82);
			this.chkDoNotAskAgain.Name = "chkDoNotAskAgain";
			this.chkDoNotAskAgain.Size = new System.Drawing.Size(176, 24);
			this.chkDoNotAskAgain.TabIndex = 3;
			this.chkDoNotAskAgain.Text = "Do not ask this question again";
			// 
			// btnYes
			// 
			this.btnYes.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnYes.Location = new System.Drawing.Point(92, 48);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(75, 24);
			this.btnYes.TabIndex = 1;
			this.btnYes.Text = "&Yes";
			// 
			// btnNo
			// 
			this.btnNo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnNo.Location = new System.Drawing.Point(180, 48);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(75, 24);
			this.btnNo.TabIndex = 2;
			this.btnNo.Text = "&No";
			// 
			// lblPrompt
			// 
			this.lblPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblPrompt.Location = new System.Drawing.Point(7, 8);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new System.Drawing.Size(332, 40);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "Would you like to set [ApplicationName] as your default post processing applicati" +
					"on?";
			// 
			// CDefaultVersionForm
			// 
			this.AcceptButton = this.btnYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnNo;
			this.ClientSize = new System.Drawing.Size(346, 111);
			this.Controls.Add(this.lblPrompt);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.chkDoNotAskAgain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CDefaultVersionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set As Default?";
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnNo;
		private System.Windows.Forms.CheckBox chkDoNotAskAgain;
		private System.Windows.Forms.Label lblPrompt;
		private System.ComponentModel.Container components = null;
	}
}
