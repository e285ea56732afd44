/*
 * The location text box is seeded from a fresh DZHR_CALocationProperty's Value. The caller reads
 * BurnLocation after ShowDialog. On an OK close, OnClosing asks another fresh instance to validate
 * the text and cancels the close if it fails.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Calculations.DualZoneHR
{
	/// <summary>
	/// Asks for the burn location percentage of DZCA. The value is checked by the calculation's
	/// own Location property before the dialog closes with OK.
	/// </summary>
	public class DZHRCAPropertiesForm : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.GroupBox grpLocation;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.TextBox txtLocation;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion Controls

		#region Constructor
		/// <summary>
		/// Constructor: the text box starts at the Location property's default value.
		/// </summary>
		public DZHRCAPropertiesForm()
		{
			InitializeComponent();
			// This runs after InitializeComponent so that txtLocation exists.
			txtLocation.Text = new DZHR_CALocationProperty().Value;
		}
		#endregion Constructor

		#region Properties
		/// <summary>
		/// Burn location percentage as entered.
		/// </summary>
		public string BurnLocation
		{
			get { return txtLocation.Text; }
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Closing with OK is refused while the value is not a number from 0 to 100; the
		/// Location property shows its warning.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				// Only an OK close is checked; Cancel, Escape and the title bar close leave the
				// text unvalidated.
				if (this.DialogResult == DialogResult.OK)
					e.Cancel = !new DZHR_CALocationProperty().Validate(BurnLocation);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Cancelling on an exception means OK is returned only after a successful check.
				e.Cancel = true;
			}

			// e.Cancel is decided before the base call raises Closing to subscribers.
			base.OnClosing(e);
		}
		#endregion Methods

		#region Generated Code
		private void InitializeComponent()
		{
			this.grpLocation = new System.Windows.Forms.GroupBox();
			this.lblLocation = new System.Windows.Forms.Label();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpLocation.SuspendLayout();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpLocation
			// 
			this.grpLocation.Controls.Add(this.lblLocation);
			this.grpLocation.Controls.Add(this.txtLocation);
			this.grpLocation.Location = new System.Drawing.Point(8, 8);
			this.grpLocation.Name = "grpLocation";
			this.grpLocation.Size = new System.Drawing.Size(200, 80);
			this.grpLocation.TabIndex = 0;
			this.grpLocation.TabStop = false;
			this.grpLocation.Text = "Burn Location (%)";
			// 
			// lblLocation
			// 
			this.lblLocation.Location = new System.Drawing.Point(12, 22);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(80, 20);
			this.lblLocation.Text = "Location:";
			// 
			// txtLocation
			// 
			this.txtLocation.Location = new System.Drawing.Point(96, 20);
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Size = new System.Drawing.Size(88, 20);
			this.txtLocation.TabIndex = 0;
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
			// DZHRCAPropertiesForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 96);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.grpLocation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DZHRCAPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DZCA Properties";
			this.grpLocation.ResumeLayout(false);
			this.grpLocation.PerformLayout();
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion Generated Code
	}
}
