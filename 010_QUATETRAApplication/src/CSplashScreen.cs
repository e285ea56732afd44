using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUATETRA.Application
{
	/// <summary>
	/// The window shown while an application loads: its bitmap, name, version and copyright, and
	/// a status line the application sets at each loading step.
	/// </summary>
	public class CSplashScreen : Form
	{
		#region Private Members *******************************************************
		private CApplicationSettings m_applicationSettings;

		private System.Windows.Forms.PictureBox picBitmap;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblStatus;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor.
		/// </summary>
		public CSplashScreen()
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
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.picBitmap = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// picBitmap
			// 
			this.picBitmap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picBitmap.Name = "picBitmap";
			this.picBitmap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picBitmap.TabIndex = 0;
			this.picBitmap.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(400, 28);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(400, 18);
			this.lblCopyright.TabIndex = 2;
			this.lblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblStatus
			// 
			this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(400, 20);
			this.lblStatus.TabIndex = 3;
			this.lblStatus.Text = "Loading...";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CSplashScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(400, 260);
			this.Controls.Add(this.picBitmap);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblCopyright);
			this.Controls.Add(this.lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CSplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties ************************************************************
		/// <summary>
		/// The settings whose bitmap, name, version and copyright the splash shows.
		/// </summary>
		public CApplicationSettings ApplicationSettings
		{
			get { return m_applicationSettings; }
			set
			{
				m_applicationSettings	= value;
				this.picBitmap.Image	= value.Bitmap;
				this.lblTitle.Text		= value.Name + " " + value.Version.ToString();
				this.lblCopyright.Text	= value.CopyrightInformation;
				this.Text				= value.Name;
			}
		}

		/// <summary>
		/// The loading step shown on the status line. It is painted at once, since the
		/// application is busy loading and does not pump messages meanwhile.
		/// </summary>
		public string Status
		{
			get { return this.lblStatus.Text; }
			set
			{
				this.lblStatus.Text = value;
				System.Windows.Forms.Application.DoEvents();
			}
		}
		#endregion
	}
}
