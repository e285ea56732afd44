using System;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Reports
{
	/// <summary>
	/// Shows several reports, one tab each, as the caller adds them.
	/// </summary>
	public class CDynamicReportsForm : CForm
	{
		#region Private Members *******************************************************
		private System.Windows.Forms.TabControl tabReports;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor; the caller sets the title through Text.
		/// </summary>
		public CDynamicReportsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructs the form with the icon of the calling window and a title.
		/// </summary>
		/// <param name="icon">The icon to use for the form. Null keeps the default icon.</param>
		/// <param name="strTitle">The title of the form.</param>
		public CDynamicReportsForm(Icon icon, string strTitle) : base(icon)
		{
			InitializeComponent();

			this.Text = strTitle;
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
			this.tabReports = new System.Windows.Forms.TabControl();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Location = new System.Drawing.Point(596, 0);
			this.grpCommands.Size = new System.Drawing.Size(92, 444);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 412);
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 451);
			this.statusBar.Size = new System.Drawing.Size(692, 22);
			// 
			// tabReports
			// 
			this.tabReports.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabReports.Location = new System.Drawing.Point(4, 4);
			this.tabReports.Name = "tabReports";
			this.tabReports.Size = new System.Drawing.Size(588, 440);
			this.tabReports.TabIndex = 0;
			// 
			// CDynamicReportsForm
			// 
			this.ClientSize = new System.Drawing.Size(692, 473);
			this.Controls.Add(this.tabReports);
			this.Name = "CDynamicReportsForm";
			this.Text = "Reports";
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public Methods ********************************************************
		/// <summary>
		/// Adds a report on a tab of its own, after the reports already added.
		/// </summary>
		/// <param name="strTitle">The title of the tab.</param>
		/// <param name="strReport">The text of the report.</param>
		public void AddReport(string strTitle, string strReport)
		{
			TextBox txtReport		= new TextBox();
			txtReport.Dock			= DockStyle.Fill;
			txtReport.BackColor		= SystemColors.Window;
			txtReport.Font			= new Font("Courier New", 9F);
			txtReport.Multiline		= true;
			txtReport.ReadOnly		= true;
			txtReport.ScrollBars	= ScrollBars.Both;
			txtReport.WordWrap		= false;
			// The reports end their lines with "\n"; the text box breaks lines on "\r\n".
			txtReport.Text			= strReport.Replace("\r\n", "\n").Replace("\n", "\r\n");
			txtReport.Select(0, 0);

			TabPage page			= new TabPage(strTitle);
			page.Controls.Add(txtReport);
			this.tabReports.TabPages.Add(page);
		}
		#endregion

		#region Event Handlers ********************************************************
		/// <summary>
		/// Close (and Escape) closes the form, which the node's reports show modeless.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
