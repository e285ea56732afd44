using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUATETRA.Application
{
	/// <summary>
	/// The Help/About dialog: the application's icon, name, version and copyright.
	/// </summary>
	public class CAboutForm : Form
	{
		#region Private Members *******************************************************
		private CApplicationSettings m_applicationSettings;

		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor.
		/// </summary>
		public CAboutForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Dispose ***************************************************************
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components field stays null unless something assigns it, so the check keeps
			// Dispose from failing.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(12, 12);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.TabIndex = 0;
			this.picIcon.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(56, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(280, 20);
			this.lblTitle.TabIndex = 1;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Location = new System.Drawing.Point(56, 40);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(280, 32);
			this.lblCopyright.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(256, 80);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			// 
			// CAboutForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(348, 114);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CAboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties ************************************************************
		/// <summary>
		/// The settings whose icon, name, version and copyright the dialog shows.
		/// </summary>
		public CApplicationSettings ApplicationSettings
		{
			get { return m_applicationSettings; }
			set
			{
				m_applicationSettings	= value;
				// The setter reads value's members, so a null value throws here, after the field
				// has already been stored.
				this.Text				= "About " + value.Name;
				// With the CVersion shown, version 2.1.0 with an empty build tag gives a title of
				// the name followed by "2.1.0".
				this.lblTitle.Text		= value.Name + " " + value.Version.ToString();
				this.lblCopyright.Text	= value.CopyrightInformation;
				// The icon is optional; without one the form keeps its default icon and the
				// picture box stays empty.
				if (value.Icon != null)
				{
					this.Icon			= value.Icon;
					// The picture box takes an Image, so the icon is converted to a bitmap.
					this.picIcon.Image	= value.Icon.ToBitmap();
				}
			}
		}
		#endregion
	}
}
