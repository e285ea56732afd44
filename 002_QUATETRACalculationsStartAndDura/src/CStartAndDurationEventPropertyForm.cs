using System;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Dialog of the event calculations (EDC, EDT, EEC, ESC): picks which event of the cycle, counted
	/// from 1, the calculation reports. The caller stores EventNumber in its "Event Number" property
	/// when the dialog returns OK.
	/// </summary>
	public class CStartAndDurationEventPropertyForm : CForm
	{
		#region Member Data

		private System.Windows.Forms.Label lblEventNumber;
		private System.Windows.Forms.NumericUpDown nudEventNumber;
		private System.Windows.Forms.Button btnOK;

		#endregion

		#region Construction

		/// <summary>
		/// Opens with the event number currently set.
		/// </summary>
		/// <param name="iEventNumber">The event number, 1 or more.</param>
		public CStartAndDurationEventPropertyForm(int iEventNumber)
		{
			InitializeComponent();
			nudEventNumber.Value = iEventNumber;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The event number entered, as the property stores it.
		/// </summary>
		public string EventNumber
		{
			get { return ((int)nudEventNumber.Value).ToString(); }
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lblEventNumber = new System.Windows.Forms.Label();
			this.nudEventNumber = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudEventNumber)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(176, 0);
			this.grpCommands.Size = new System.Drawing.Size(92, 80);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 48);
			this.btnCancel.Text = "&Cancel";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(8, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "&OK";
			// 
			// lblEventNumber
			// 
			this.lblEventNumber.Location = new System.Drawing.Point(8, 16);
			this.lblEventNumber.Name = "lblEventNumber";
			this.lblEventNumber.Size = new System.Drawing.Size(80, 20);
			this.lblEventNumber.TabIndex = 0;
			this.lblEventNumber.Text = "Event Number:";
			// 
			// nudEventNumber
			// 
			this.nudEventNumber.Location = new System.Drawing.Point(96, 14);
			this.nudEventNumber.Minimum = 1;
			this.nudEventNumber.Maximum = Int32.MaxValue;
			this.nudEventNumber.Name = "nudEventNumber";
			this.nudEventNumber.Size = new System.Drawing.Size(64, 20);
			this.nudEventNumber.TabIndex = 1;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 83);
			this.statusBar.Size = new System.Drawing.Size(268, 22);
			// 
			// CStartAndDurationEventPropertyForm
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(268, 105);
			this.Controls.Add(this.lblEventNumber);
			this.Controls.Add(this.nudEventNumber);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CStartAndDurationEventPropertyForm";
			this.Text = "Event Properties";
			this.grpCommands.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudEventNumber)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
