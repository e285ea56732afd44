/*
 * Lets the user pick a Matlab calculation number from 1 to 20 in a spin box and returns it as
 * text. The control's Minimum and Maximum keep the value in range, so the form does no check on
 * closing.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Asks which output of the Matlab function a Matlab calculation reports (its calculation
	/// number, 1 to 20, as CMatlabCalculationNumberProperty accepts).
	/// </summary>
	public class CMatlabPropertiesForm1 : System.Windows.Forms.Form
	{
		#region Windows Controls

		private System.Windows.Forms.Label lblCalculationNumber;
		private System.Windows.Forms.NumericUpDown numCalculationNumber;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		#endregion

		/// <summary>
		/// Creates the form with calculation number 1.
		/// </summary>
		public CMatlabPropertiesForm1()
		{
			InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// The calculation number entered.
		/// </summary>
		public string CalculationNumber
		{
			// The decimal Value is cast to int so the text has no decimal part; for example, 7
			// gives "7".
			get { return ((int)numCalculationNumber.Value).ToString(); }
		}

		#endregion

		#region Windows Designer generated code

		private void InitializeComponent()
		{
			this.lblCalculationNumber = new System.Windows.Forms.Label();
			this.numCalculationNumber = new System.Windows.Forms.NumericUpDown();
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numCalculationNumber)).BeginInit();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCalculationNumber
			// 
			this.lblCalculationNumber.Location = new System.Drawing.Point(8, 16);
			this.lblCalculationNumber.Name = "lblCalculationNumber";
			this.lblCalculationNumber.Size = new System.Drawing.Size(128, 20);
			this.lblCalculationNumber.Text = "Calculation Number:";
			this.lblCalculationNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numCalculationNumber
			// 
			this.numCalculationNumber.Location = new System.Drawing.Point(140, 16);
			this.numCalculationNumber.Minimum = new decimal(1);
			this.numCalculationNumber.Maximum = new decimal(20);
			this.numCalculationNumber.Name = "numCalculationNumber";
			this.numCalculationNumber.Size = new System.Drawing.Size(64, 20);
			this.numCalculationNumber.Value = new decimal(1);
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(216, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 80);
			this.grpCommands.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(8, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "&Cancel";
			// 
			// CMatlabPropertiesForm1
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(310, 82);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.numCalculationNumber);
			this.Controls.Add(this.lblCalculationNumber);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CMatlabPropertiesForm1";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Matlab Calculation";
			((System.ComponentModel.ISupportInitialize)(this.numCalculationNumber)).EndInit();
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
