using System;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Reports
{
	/// <summary>
	/// Shows the text of one report, which the user can clear where the caller allows it.
	/// </summary>
	public class CReportForm : CForm
	{
		#region Private Members *******************************************************
		private string m_strReport;		// The report as the caller gave it, or "" once cleared.

		private System.Windows.Forms.TextBox txtReport;
		private System.Windows.Forms.Button btnClear;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// Constructs the form showing a report.
		/// </summary>
		/// <param name="icon">The icon to use for the form. Null keeps the default icon.</param>
		/// <param name="strTitle">The title of the form.</param>
		/// <param name="strReport">The text of the report.</param>
		/// <param name="bShowClear">True to offer the Clear command.</param>
		public CReportForm(Icon icon, string strTitle, string strReport, bool bShowClear) : base(icon)
		{
			InitializeComponent();

			this.Text				= strTitle;
			this.btnClear.Visible	= bShowClear;
			this.Report				= strReport;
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
			this.txtReport = new System.Windows.Forms.TextBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnClear);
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
			// txtReport
			// 
			this.txtReport.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.txtReport.BackColor = System.Drawing.SystemColors.Window;
			this.txtReport.Font = new System.Drawing.Font("Courier New", 9F);
			this.txtReport.Location = new System.Drawing.Point(4, 4);
			this.txtReport.Multiline = true;
			this.txtReport.Name = "txtReport";
			this.txtReport.ReadOnly = true;
			this.txtReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtReport.Size = new System.Drawing.Size(588, 440);
			this.txtReport.TabIndex = 0;
			this.txtReport.WordWrap = false;
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(8, 16);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(80, 24);
			this.btnClear.TabIndex = 1;
			this.btnClear.Text = "C&lear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// CReportForm
			// 
			this.ClientSize = new System.Drawing.Size(692, 473);
			this.Controls.Add(this.txtReport);
			this.Name = "CReportForm";
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties ************************************************************
		/// <summary>
		/// The text of the report: as given, or "" once the user has cleared it.
		/// </summary>
		public string Report
		{
			get { return m_strReport; }
			private set
			{
				m_strReport				= value;
				// The reports end their lines with "\n"; the text box breaks lines on "\r\n".
				this.txtReport.Text		= value.Replace("\r\n", "\n").Replace("\n", "\r\n");
				this.txtReport.Select(0, 0);
			}
		}
		#endregion

		#region Event Handlers ********************************************************
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			this.Report = "";
		}

		/// <summary>
		/// Close (and Escape) closes the form, which callers also show modeless.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
	}
}
