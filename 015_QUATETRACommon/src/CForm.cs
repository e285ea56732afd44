using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUATETRA.Common
{
	/// <summary>
	/// The base dialog of the QUATETRA forms: a commands group on the right with a Close button,
	/// and a status bar along the bottom. Derived forms add their own buttons to grpCommands.
	/// </summary>
	public class CForm : Form
	{
		#region Protected Members *****************************************************
		/// <summary>
		/// The group that holds the form's command buttons.
		/// </summary>
		protected System.Windows.Forms.GroupBox grpCommands;
		/// <summary>
		/// Closes the form with DialogResult.Cancel.
		/// </summary>
		protected System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// The status bar along the bottom of the form.
		/// </summary>
		protected System.Windows.Forms.StatusBar statusBar;
		#endregion

		#region Private Members *******************************************************
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor.
		/// </summary>
		public CForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructs the form with the icon of the calling window.
		/// </summary>
		/// <param name="icon">The icon to use for the form. Null keeps the default icon.</param>
		public CForm(Icon icon) : this()
		{
			if (icon != null)
				this.Icon = icon;
		}
		#endregion

		#region Dispose ***************************************************************
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(200, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 248);
			this.grpCommands.TabIndex = 100;
			this.grpCommands.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 99;
			this.btnCancel.Text = "&Close";
			// 
			// statusBar
			// 
			this.statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusBar.Location = new System.Drawing.Point(0, 251);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(292, 22);
			this.statusBar.TabIndex = 101;
			this.statusBar.Text = "Ready";
			// 
			// CForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.statusBar);
			this.MinimizeBox = false;
			this.Name = "CForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
