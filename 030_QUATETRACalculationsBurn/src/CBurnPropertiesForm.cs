/*
 * Shows the Burn Start and End percentages for editing and returns them unparsed through Start and
 * End. The text boxes start at the defaults of new CBurnStartProperty and CBurnEndProperty
 * objects. When the dialog closes with OK, OnClosing runs those same properties' validators and
 * cancels the close if either rejects its text. Closing any other way skips the check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
	/// <summary>
	/// Asks for the Start and End burn percentages of Burn. The values are checked by the
	/// calculation's own Start and End properties before the dialog closes with OK.
	/// </summary>
	public class CBurnPropertiesForm : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.GroupBox grpBurn;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.TextBox txtStart;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.TextBox txtEnd;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion Controls

		#region Constructor
		/// <summary>
		/// Constructor: the text boxes start at the properties' default values.
		/// </summary>
		public CBurnPropertiesForm()
		{
			InitializeComponent();
			// The property instances exist only to supply their default Value; nothing else keeps
			// them.
			txtStart.Text = new CBurnStartProperty().Value;
			txtEnd.Text = new CBurnEndProperty().Value;
		}
		#endregion Constructor

		#region Properties
		/// <summary>
		/// Start percentage as entered.
		/// </summary>
		public string Start
		{
			// Unchecked text; it has been validated only if ShowDialog returned OK.
			get { return txtStart.Text; }
		}

		/// <summary>
		/// End percentage as entered.
		/// </summary>
		public string End
		{
			get { return txtEnd.Text; }
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Closing with OK is refused while either value is not a number from 0 to 100; the
		/// property that rejects it shows its warning.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				// The short-circuit || validates End only when Start passed, so at most one
				// warning appears per attempt.
				if (this.DialogResult == DialogResult.OK)
					e.Cancel = !new CBurnStartProperty().Validate(Start) || !new CBurnEndProperty().Validate(End);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident.\n\n" + ex.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// An unexpected exception also keeps the dialog open, so the user can retry or
				// press Cancel.
				e.Cancel = true;
			}

			// Runs after the decision so that Closing handlers see the final e.Cancel.
			base.OnClosing(e);
		}
		#endregion Methods

		#region Generated Code
		private void InitializeComponent()
		{
			this.grpBurn = new System.Windows.Forms.GroupBox();
			this.lblStart = new System.Windows.Forms.Label();
			this.txtStart = new System.Windows.Forms.TextBox();
			this.lblEnd = new System.Windows.Forms.Label();
			this.txtEnd = new System.Windows.Forms.TextBox();
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpBurn.SuspendLayout();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBurn
			// 
			this.grpBurn.Controls.Add(this.lblStart);
			this.grpBurn.Controls.Add(this.txtStart);
			this.grpBurn.Controls.Add(this.lblEnd);
			this.grpBurn.Controls.Add(this.txtEnd);
			this.grpBurn.Location = new System.Drawing.Point(8, 8);
			this.grpBurn.Name = "grpBurn";
			this.grpBurn.Size = new System.Drawing.Size(200, 80);
			this.grpBurn.TabIndex = 0;
			this.grpBurn.TabStop = false;
			this.grpBurn.Text = "Burn (%)";
			// 
			// lblStart
			// 
			this.lblStart.Location = new System.Drawing.Point(12, 22);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(80, 20);
			this.lblStart.Text = "Start:";
			// 
			// txtStart
			// 
			this.txtStart.Location = new System.Drawing.Point(96, 20);
			this.txtStart.Name = "txtStart";
			this.txtStart.Size = new System.Drawing.Size(88, 20);
			this.txtStart.TabIndex = 0;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(12, 50);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(80, 20);
			this.lblEnd.Text = "End:";
			// 
			// txtEnd
			// 
			this.txtEnd.Location = new System.Drawing.Point(96, 48);
			this.txtEnd.Name = "txtEnd";
			this.txtEnd.Size = new System.Drawing.Size(88, 20);
			this.txtEnd.TabIndex = 1;
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(216, 8);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(96, 80);
			this.grpCommands.TabIndex = 1;
			this.grpCommands.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(10, 18);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(10, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// CBurnPropertiesForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 96);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.grpBurn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CBurnPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Burn Properties";
			this.grpBurn.ResumeLayout(false);
			this.grpBurn.PerformLayout();
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion Generated Code
	}
}
