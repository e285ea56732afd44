using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Reports
{
	/// <summary>
	/// Shows the text of one report, which the user can print, save to a file and, where the
	/// caller allows it, clear.
	/// </summary>
	public class CReportForm : CForm
	{
		#region Private Members *******************************************************
		private string m_strReport;		// The report as the caller gave it, or "" once cleared.

		private System.Windows.Forms.TextBox txtReport;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.SaveFileDialog sfdReport;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// Constructs the form showing a report.
		/// </summary>
		/// <param name="icon">The icon to use for the form. Null keeps the default icon.</param>
		/// <param name="strTitle">The title of the form and the document name when printed.</param>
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
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.sfdReport = new System.Windows.Forms.SaveFileDialog();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnPrint);
			this.grpCommands.Controls.Add(this.btnSave);
			this.grpCommands.Controls.Add(this.btnClear);
			this.grpCommands.Location = new System.Drawing.Point(596, 0);
			this.grpCommands.Size = new System.Drawing.Size(92, 444);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 412);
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
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(8, 16);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(80, 24);
			this.btnPrint.TabIndex = 1;
			this.btnPrint.Text = "&Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 44);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 24);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "&Save...";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClear
			// 
			this.btnClear.Location = new System.Drawing.Point(8, 72);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(80, 24);
			this.btnClear.TabIndex = 3;
			this.btnClear.Text = "C&lear";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// sfdReport
			// 
			this.sfdReport.DefaultExt = "txt";
			this.sfdReport.Filter = "Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
			this.sfdReport.Title = "Save Report";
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
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			new CReports().PrintReport(this.Text, this.Report);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.sfdReport.ShowDialog(this) != DialogResult.OK)
					return;

				File.WriteAllText(this.sfdReport.FileName, this.txtReport.Text);
				this.statusBar.Text = "Saved " + this.sfdReport.FileName;
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			this.Report = "";
		}
		#endregion
	}
}
