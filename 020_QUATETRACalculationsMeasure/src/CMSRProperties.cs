/*
 * The text box is seeded in the constructor from a fresh CMSRRelativeAngleProperty's Value. The
 * caller reads Angle after ShowDialog, and OnClosing has another fresh property instance check
 * that same text before an OK close is let through.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Measure
{
	/// <summary>
	/// Dialog CMSR.GetProperties opens to ask for the relative angle of a new MSR calculation.
	/// OK closes it only when the angle passes the Relative Angle property's own check.
	/// </summary>
	public class CMSRProperties : Form
	{
		#region Controls

		private GroupBox grpAngle;
		private Label lblAngle;
		private TextBox txtAngle;
		private GroupBox grpCommands;
		private Button btnOK;
		private Button btnCancel;

		#endregion

		#region Constructors

		public CMSRProperties()
		{
			InitializeComponent();
			// Angle writes to txtAngle, so this must follow InitializeComponent, which creates the
			// text box.
			Angle = new CMSRRelativeAngleProperty().Value;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The relative angle in degrees, as entered.
		/// </summary>
		public string Angle
		{
			get { return txtAngle.Text; }
			set { txtAngle.Text = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// An angle the Relative Angle property rejects (it shows why) keeps the dialog open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				// DialogResult is OK here when btnOK or Enter (AcceptButton) closed the form;
				// Escape, Cancel and the title bar close give Cancel and skip the check.
				if (DialogResult == DialogResult.OK && !new CMSRRelativeAngleProperty().Validate(Angle))
					e.Cancel = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			base.OnClosing(e);
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.grpAngle = new GroupBox();
			this.lblAngle = new Label();
			this.txtAngle = new TextBox();
			this.grpCommands = new GroupBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.grpAngle.SuspendLayout();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpAngle
			// 
			this.grpAngle.Controls.Add(this.lblAngle);
			this.grpAngle.Controls.Add(this.txtAngle);
			this.grpAngle.Location = new System.Drawing.Point(8, 8);
			this.grpAngle.Name = "grpAngle";
			this.grpAngle.Size = new System.Drawing.Size(200, 72);
			this.grpAngle.TabIndex = 0;
			this.grpAngle.TabStop = false;
			this.grpAngle.Text = "Measure";
			// 
			// lblAngle
			// 
			this.lblAngle.Location = new System.Drawing.Point(12, 30);
			this.lblAngle.Name = "lblAngle";
			this.lblAngle.Size = new System.Drawing.Size(84, 20);
			this.lblAngle.TabIndex = 0;
			this.lblAngle.Text = "Relative Angle:";
			// 
			// txtAngle
			// 
			this.txtAngle.Location = new System.Drawing.Point(100, 28);
			this.txtAngle.Name = "txtAngle";
			this.txtAngle.Size = new System.Drawing.Size(84, 20);
			this.txtAngle.TabIndex = 1;
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(216, 8);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(96, 72);
			this.grpCommands.TabIndex = 1;
			this.grpCommands.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(10, 14);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(10, 42);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			// 
			// CMSRProperties
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 88);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.grpAngle);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CMSRProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "MSR Properties";
			this.grpAngle.ResumeLayout(false);
			this.grpAngle.PerformLayout();
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
