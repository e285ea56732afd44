/*
 * Shows a dialog for editing the start and end angles of five ranges (Pilot1, Pilot2, Main, Post1,
 * Post2), plus an active level and two unipolar thresholds for each numbered signal. The
 * constructor stores the caller's strings and arrays in fields, then copies them into the text
 * boxes and two spread grids. Each angle text box checks its own value as focus leaves it.
 * Pressing OK runs the range, active-level and threshold checks in that order, writing accepted
 * values back into the fields, and closes with DialogResult.OK only when all three pass. The
 * caller then reads the results through the public properties, whose arrays are the caller's own,
 * updated in place.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Derives from CForm, which supplies grpCommands, btnCancel and statusBar; InitializeComponent
	/// positions those inherited controls alongside its own.
	/// </summary>
	public class CIgnitionRangePropertiesForm : QUATETRA.Common.CForm
	{
# region Constants
        /// <summary>
        /// Column indexes in the Settings grid: column 0 holds the generated signal name and column
        /// 1 holds the active-level combo box.
        /// </summary>
        private const int OVERVIEW_SIGNAL_COLUMN                = 0;
        private const int OVERVIEW_ACTIVE_LEVEL_COLUMN          = 1;

        /// <summary>
        /// Column indexes in the Unipolar thresholds grid, matching the three columns and headers
        /// InitializeComponent creates.
        /// </summary>
        private const int UNIPOLAR_SIGNAL_COLUMN                = 0;
		private const int UNIPOLAR_LOW_TO_HIGH_COLUMN           = 1;
		private const int UNIPOLAR_HIGH_TO_LOW_COLUMN           = 2;
# endregion

# region Member Vars
		private System.Windows.Forms.Panel pnlAll;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlTopLeft;
		private System.Windows.Forms.Panel pnlTopRight;
		private System.Windows.Forms.GroupBox grpRanges;
		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.Label lblPost1;
		private System.Windows.Forms.Label lblPost2;
		private System.Windows.Forms.GroupBox grpSettings;
		/// <summary>
		/// Settings grid with one row per supported test object; UpdateOverview fills it and
		/// ValidateOverview reads it back.
		/// </summary>
		private FarPoint.Win.Spread.FpSpread fpSettings;
        private FarPoint.Win.Spread.SheetView fpSettings_Sheet1;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPost2Start;
		private System.Windows.Forms.TextBox txtPost1Start;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtMainEnd;
		private System.Windows.Forms.TextBox txtPost2End;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TextBox txtPost1End;
		private System.Windows.Forms.TextBox txtMainStart;
		private System.Windows.Forms.Label lblPilot2;
		private System.Windows.Forms.Label lblPilot1;
		private System.Windows.Forms.TextBox txtPilot2End;
		private System.Windows.Forms.TextBox txtPilot1End;
		private System.Windows.Forms.TextBox txtPilot2Start;
		private System.Windows.Forms.TextBox txtPilot1Start;
		private System.Windows.Forms.Panel pnlThresholds;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpUnipolar;
		private System.Windows.Forms.GroupBox grpThresholds;
        private FarPoint.Win.Spread.SheetView fpUnipolarThresholds_Sheet1;
        /// <summary>
        /// Threshold grid on the Unipolar tab; ValidateUnipolar selects this tab and a cell in it
        /// when a value fails to parse.
        /// </summary>
        private FarPoint.Win.Spread.FpSpread fpUnipolarThresholds;

		/// <summary>
		/// Row count for both grids, and also the minimum length the three per-row string arrays
		/// must have.
		/// </summary>
		private int m_iTestObjectsSupported;
		/// <summary>
		/// Prefix for the signal names: row i shows this text followed by i+1, so the prefix "Sig"
		/// gives Sig1, Sig2 and so on.
		/// </summary>
		private string m_strTestObjectName = "";
		/// <summary>
		/// Range bounds held as text. They start as the constructor values and are overwritten by
		/// ValidateRanges only after their start/end pair passes.
		/// </summary>
		private string m_strPilot1Start;
		private string m_strPilot1End;
		private string m_strPilot2Start;
		private string m_strPilot2End;
		private string m_strMainStart;
		private string m_strMainEnd;
		private string m_strPost1Start;
		private string m_strPost1End;
		private string m_strPost2Start;
		private string m_strPost2End;
		/// <summary>
		/// Item list shared by every active-level combo box cell.
		/// </summary>
		private string [] m_astrActiveLevelChoices;
        /// <summary>
        /// These array fields hold the caller's own arrays, not copies, so the per-row validation
        /// writes land directly in them.
        /// </summary>
        private string [] m_astrActiveLevels;
        private string [] m_astrLowToHighThresholds;
        private string [] m_astrHighToLowThresholds;
       
        new private System.ComponentModel.Container components;
# endregion

# region Constructor/Destructor
		/// <summary>
		/// InitializeComponent must run first because the Update methods write into the controls it
		/// creates. The fields must be set before those calls because the Update methods read them.
		/// Any exception is shown in a message box instead of being thrown, so the form still
		/// opens, possibly with partly filled controls.
		/// </summary>
		public CIgnitionRangePropertiesForm( Icon icon, string strText, string strTestObjectName, int iTestObjectsSupported, 
			string strPilot1Start, string strPilot1End, string strPilot2Start, string strPilot2End, string strMainStart, string strMainEnd, string strPost1Start, 
			string strPost1End, string strPost2Start, string strPost2End, string [] astrActiveLevels, string [] astrActiveLevelChoices,
            string [] astrLowToHighThresholds, string [] astrHighToLowThresholds ) : base ( icon )
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// Set member vars

				this.Text						= strText;
				m_strTestObjectName				= strTestObjectName;
				m_iTestObjectsSupported			= iTestObjectsSupported;
				m_astrActiveLevelChoices		= astrActiveLevelChoices;
				m_strPilot1Start				= strPilot1Start;
				m_strPilot1End					= strPilot1End;
				m_strPilot2Start				= strPilot2Start;
				m_strPilot2End					= strPilot2End;
				m_strMainStart					= strMainStart;
				m_strMainEnd					= strMainEnd;
				m_strPost1Start					= strPost1Start;
				m_strPost1End					= strPost1End;
				m_strPost2Start					= strPost2Start;
				m_strPost2End					= strPost2End;
				m_astrActiveLevels				= astrActiveLevels;
                m_astrLowToHighThresholds       = astrLowToHighThresholds;
                m_astrHighToLowThresholds       = astrHighToLowThresholds;

				UpdateRanges();
				UpdateOverview();
				UpdateUnipolarThresholds();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only when disposing is true. The base class
			// receives the call in both cases so it can release its own resources.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
# endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlAll = new System.Windows.Forms.Panel();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.grpThresholds = new System.Windows.Forms.GroupBox();
			this.pnlThresholds = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpUnipolar = new System.Windows.Forms.TabPage();
			this.fpUnipolarThresholds = new FarPoint.Win.Spread.FpSpread();
			this.fpUnipolarThresholds_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.pnlTopRight = new System.Windows.Forms.Panel();
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.fpSettings = new FarPoint.Win.Spread.FpSpread();
			this.fpSettings_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.pnlTopLeft = new System.Windows.Forms.Panel();
			this.grpRanges = new System.Windows.Forms.GroupBox();
			this.txtPilot2End = new System.Windows.Forms.TextBox();
			this.txtMainEnd = new System.Windows.Forms.TextBox();
			this.txtPost1End = new System.Windows.Forms.TextBox();
			this.txtPost2End = new System.Windows.Forms.TextBox();
			this.txtPilot1End = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPilot2Start = new System.Windows.Forms.TextBox();
			this.txtMainStart = new System.Windows.Forms.TextBox();
			this.txtPost1Start = new System.Windows.Forms.TextBox();
			this.txtPost2Start = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtPilot1Start = new System.Windows.Forms.TextBox();
			this.lblPost2 = new System.Windows.Forms.Label();
			this.lblPost1 = new System.Windows.Forms.Label();
			this.lblMain = new System.Windows.Forms.Label();
			this.lblPilot2 = new System.Windows.Forms.Label();
			this.lblPilot1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.pnlAll.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.grpThresholds.SuspendLayout();
			this.pnlThresholds.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpUnipolar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds_Sheet1)).BeginInit();
			this.pnlTop.SuspendLayout();
			this.pnlTopRight.SuspendLayout();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpSettings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpSettings_Sheet1)).BeginInit();
			this.pnlTopLeft.SuspendLayout();
			this.grpRanges.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(428, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 464);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Location = new System.Drawing.Point(8, 432);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 467);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(520, 22);
			// 
			// pnlAll
			// 
			this.pnlAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlAll.Controls.Add(this.pnlBottom);
			this.pnlAll.Controls.Add(this.splitter1);
			this.pnlAll.Controls.Add(this.pnlTop);
			this.pnlAll.Location = new System.Drawing.Point(4, 4);
			this.pnlAll.Name = "pnlAll";
			this.pnlAll.Size = new System.Drawing.Size(420, 456);
			this.pnlAll.TabIndex = 2;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.grpThresholds);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBottom.DockPadding.All = 4;
			this.pnlBottom.Location = new System.Drawing.Point(0, 208);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(420, 248);
			this.pnlBottom.TabIndex = 2;
			// 
			// grpThresholds
			// 
			this.grpThresholds.Controls.Add(this.pnlThresholds);
			this.grpThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpThresholds.Location = new System.Drawing.Point(4, 4);
			this.grpThresholds.Name = "grpThresholds";
			this.grpThresholds.Size = new System.Drawing.Size(412, 240);
			this.grpThresholds.TabIndex = 0;
			this.grpThresholds.TabStop = false;
			this.grpThresholds.Text = "Thresholds";
			// 
			// pnlThresholds
			// 
			this.pnlThresholds.Controls.Add(this.tabControl1);
			this.pnlThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlThresholds.DockPadding.Top = 32;
			this.pnlThresholds.Location = new System.Drawing.Point(3, 16);
			this.pnlThresholds.Name = "pnlThresholds";
			this.pnlThresholds.Size = new System.Drawing.Size(406, 221);
			this.pnlThresholds.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpUnipolar);
			this.tabControl1.ItemSize = new System.Drawing.Size(51, 18);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(408, 216);
			this.tabControl1.TabIndex = 5;
			// 
			// tpUnipolar
			// 
			this.tpUnipolar.Controls.Add(this.fpUnipolarThresholds);
			this.tpUnipolar.Location = new System.Drawing.Point(4, 22);
			this.tpUnipolar.Name = "tpUnipolar";
			this.tpUnipolar.Size = new System.Drawing.Size(400, 190);
			this.tpUnipolar.TabIndex = 0;
			this.tpUnipolar.Text = "Unipolar";
			// 
			// fpUnipolarThresholds
			// 
			this.fpUnipolarThresholds.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fpUnipolarThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpUnipolarThresholds.EditModePermanent = true;
			this.fpUnipolarThresholds.EditModeReplace = true;
			this.fpUnipolarThresholds.Location = new System.Drawing.Point(0, 0);
			this.fpUnipolarThresholds.Name = "fpUnipolarThresholds";
			this.fpUnipolarThresholds.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																							  this.fpUnipolarThresholds_Sheet1});
			this.fpUnipolarThresholds.Size = new System.Drawing.Size(400, 190);
			this.fpUnipolarThresholds.TabIndex = 0;
			// 
			// fpUnipolarThresholds_Sheet1
			// 
			this.fpUnipolarThresholds_Sheet1.Reset();
			// Formulas and custom names must be loaded with R1C1 reference style
			this.fpUnipolarThresholds_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.fpUnipolarThresholds_Sheet1.ColumnCount = 3;
			this.fpUnipolarThresholds_Sheet1.RowCount = 0;
			this.fpUnipolarThresholds_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Low To High";
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "High To Low";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(1).Label = "Low To High";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(1).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(2).Label = "High To Low";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(2).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.RowHeader.Visible = false;
			this.fpUnipolarThresholds_Sheet1.SheetName = "Sheet1";
			this.fpUnipolarThresholds_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 200);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(420, 8);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.pnlTopRight);
			this.pnlTop.Controls.Add(this.pnlTopLeft);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(420, 200);
			this.pnlTop.TabIndex = 0;
			// 
			// pnlTopRight
			// 
			this.pnlTopRight.Controls.Add(this.grpSettings);
			this.pnlTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTopRight.DockPadding.All = 4;
			this.pnlTopRight.Location = new System.Drawing.Point(200, 0);
			this.pnlTopRight.Name = "pnlTopRight";
			this.pnlTopRight.Size = new System.Drawing.Size(220, 200);
			this.pnlTopRight.TabIndex = 2;
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.fpSettings);
			this.grpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpSettings.Location = new System.Drawing.Point(4, 4);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.Size = new System.Drawing.Size(212, 192);
			this.grpSettings.TabIndex = 2;
			this.grpSettings.TabStop = false;
			this.grpSettings.Text = "Settings";
			// 
			// fpSettings
			// 
			this.fpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpSettings.EditModePermanent = true;
			this.fpSettings.EditModeReplace = true;
			this.fpSettings.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpSettings.Location = new System.Drawing.Point(3, 16);
			this.fpSettings.Name = "fpSettings";
			this.fpSettings.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																					this.fpSettings_Sheet1});
			this.fpSettings.Size = new System.Drawing.Size(206, 173);
			this.fpSettings.TabIndex = 1;
			this.fpSettings.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			// 
			// fpSettings_Sheet1
			// 
			this.fpSettings_Sheet1.Reset();
			// Formulas and custom names must be loaded with R1C1 reference style
			this.fpSettings_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.fpSettings_Sheet1.ColumnCount = 2;
			this.fpSettings_Sheet1.RowCount = 0;
			this.fpSettings_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpSettings_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpSettings_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Active Level";
			this.fpSettings_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpSettings_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpSettings_Sheet1.Columns.Get(0).Locked = true;
			this.fpSettings_Sheet1.Columns.Get(0).Width = 78F;
			this.fpSettings_Sheet1.Columns.Get(1).Label = "Active Level";
			this.fpSettings_Sheet1.Columns.Get(1).Width = 78F;
			this.fpSettings_Sheet1.RowHeader.Visible = false;
			this.fpSettings_Sheet1.SheetName = "Sheet1";
			this.fpSettings_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// pnlTopLeft
			// 
			this.pnlTopLeft.Controls.Add(this.grpRanges);
			this.pnlTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlTopLeft.DockPadding.All = 4;
			this.pnlTopLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlTopLeft.Name = "pnlTopLeft";
			this.pnlTopLeft.Size = new System.Drawing.Size(200, 200);
			this.pnlTopLeft.TabIndex = 0;
			// 
			// grpRanges
			// 
			this.grpRanges.Controls.Add(this.txtPilot2End);
			this.grpRanges.Controls.Add(this.txtMainEnd);
			this.grpRanges.Controls.Add(this.txtPost1End);
			this.grpRanges.Controls.Add(this.txtPost2End);
			this.grpRanges.Controls.Add(this.txtPilot1End);
			this.grpRanges.Controls.Add(this.label2);
			this.grpRanges.Controls.Add(this.txtPilot2Start);
			this.grpRanges.Controls.Add(this.txtMainStart);
			this.grpRanges.Controls.Add(this.txtPost1Start);
			this.grpRanges.Controls.Add(this.txtPost2Start);
			this.grpRanges.Controls.Add(this.label1);
			this.grpRanges.Controls.Add(this.txtPilot1Start);
			this.grpRanges.Controls.Add(this.lblPost2);
			this.grpRanges.Controls.Add(this.lblPost1);
			this.grpRanges.Controls.Add(this.lblMain);
			this.grpRanges.Controls.Add(this.lblPilot2);
			this.grpRanges.Controls.Add(this.lblPilot1);
			this.grpRanges.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpRanges.Location = new System.Drawing.Point(4, 4);
			this.grpRanges.Name = "grpRanges";
			this.grpRanges.Size = new System.Drawing.Size(192, 192);
			this.grpRanges.TabIndex = 0;
			this.grpRanges.TabStop = false;
			this.grpRanges.Text = "Ranges";
			// 
			// txtPilot2End
			// 
			this.txtPilot2End.Location = new System.Drawing.Point(120, 72);
			this.txtPilot2End.Name = "txtPilot2End";
			this.txtPilot2End.Size = new System.Drawing.Size(52, 20);
			this.txtPilot2End.TabIndex = 17;
			this.txtPilot2End.Text = "";
			this.txtPilot2End.Validating += new System.ComponentModel.CancelEventHandler(this.txtPreEnd_Validating);
			// 
			// txtMainEnd
			// 
			this.txtMainEnd.Location = new System.Drawing.Point(120, 100);
			this.txtMainEnd.Name = "txtMainEnd";
			this.txtMainEnd.Size = new System.Drawing.Size(52, 20);
			this.txtMainEnd.TabIndex = 16;
			this.txtMainEnd.Text = "";
			this.txtMainEnd.Validating += new System.ComponentModel.CancelEventHandler(this.txtMainEnd_Validating);
			// 
			// txtPost1End
			// 
			this.txtPost1End.Location = new System.Drawing.Point(120, 128);
			this.txtPost1End.Name = "txtPost1End";
			this.txtPost1End.Size = new System.Drawing.Size(52, 20);
			this.txtPost1End.TabIndex = 15;
			this.txtPost1End.Text = "";
			this.txtPost1End.Validating += new System.ComponentModel.CancelEventHandler(this.txtPost1End_Validating);
			// 
			// txtPost2End
			// 
			this.txtPost2End.Location = new System.Drawing.Point(120, 156);
			this.txtPost2End.Name = "txtPost2End";
			this.txtPost2End.Size = new System.Drawing.Size(52, 20);
			this.txtPost2End.TabIndex = 14;
			this.txtPost2End.Text = "";
			this.txtPost2End.Validating += new System.ComponentModel.CancelEventHandler(this.txtPost2End_Validating);
			// 
			// txtPilot1End
			// 
			this.txtPilot1End.Location = new System.Drawing.Point(120, 44);
			this.txtPilot1End.Name = "txtPilot1End";
			this.txtPilot1End.Size = new System.Drawing.Size(52, 20);
			this.txtPilot1End.TabIndex = 13;
			this.txtPilot1End.Text = "";
			this.txtPilot1End.Validating += new System.ComponentModel.CancelEventHandler(this.txtPilotEnd_Validating);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(124, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 20);
			this.label2.TabIndex = 12;
			this.label2.Text = "End";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPilot2Start
			// 
			this.txtPilot2Start.Location = new System.Drawing.Point(56, 72);
			this.txtPilot2Start.Name = "txtPilot2Start";
			this.txtPilot2Start.Size = new System.Drawing.Size(52, 20);
			this.txtPilot2Start.TabIndex = 11;
			this.txtPilot2Start.Text = "";
			this.txtPilot2Start.Validating += new System.ComponentModel.CancelEventHandler(this.txtPreStart_Validating);
			// 
			// txtMainStart
			// 
			this.txtMainStart.Location = new System.Drawing.Point(56, 100);
			this.txtMainStart.Name = "txtMainStart";
			this.txtMainStart.Size = new System.Drawing.Size(52, 20);
			this.txtMainStart.TabIndex = 10;
			this.txtMainStart.Text = "";
			this.txtMainStart.Validating += new System.ComponentModel.CancelEventHandler(this.txtMainStart_Validating);
			// 
			// txtPost1Start
			// 
			this.txtPost1Start.Location = new System.Drawing.Point(56, 128);
			this.txtPost1Start.Name = "txtPost1Start";
			this.txtPost1Start.Size = new System.Drawing.Size(52, 20);
			this.txtPost1Start.TabIndex = 9;
			this.txtPost1Start.Text = "";
			this.txtPost1Start.Validating += new System.ComponentModel.CancelEventHandler(this.txtPost1Start_Validating);
			// 
			// txtPost2Start
			// 
			this.txtPost2Start.Location = new System.Drawing.Point(56, 156);
			this.txtPost2Start.Name = "txtPost2Start";
			this.txtPost2Start.Size = new System.Drawing.Size(52, 20);
			this.txtPost2Start.TabIndex = 8;
			this.txtPost2Start.Text = "";
			this.txtPost2Start.Validating += new System.ComponentModel.CancelEventHandler(this.txtPost2Start_Validating);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(60, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = "Start";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtPilot1Start
			// 
			this.txtPilot1Start.Location = new System.Drawing.Point(56, 44);
			this.txtPilot1Start.Name = "txtPilot1Start";
			this.txtPilot1Start.Size = new System.Drawing.Size(52, 20);
			this.txtPilot1Start.TabIndex = 6;
			this.txtPilot1Start.Text = "";
			this.txtPilot1Start.Validating += new System.ComponentModel.CancelEventHandler(this.txtPilotStart_Validating);
			// 
			// lblPost2
			// 
			this.lblPost2.Location = new System.Drawing.Point(8, 156);
			this.lblPost2.Name = "lblPost2";
			this.lblPost2.Size = new System.Drawing.Size(44, 20);
			this.lblPost2.TabIndex = 5;
			this.lblPost2.Text = "Post2:";
			this.lblPost2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPost1
			// 
			this.lblPost1.Location = new System.Drawing.Point(8, 128);
			this.lblPost1.Name = "lblPost1";
			this.lblPost1.Size = new System.Drawing.Size(44, 20);
			this.lblPost1.TabIndex = 4;
			this.lblPost1.Text = "Post1:";
			this.lblPost1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMain
			// 
			this.lblMain.Location = new System.Drawing.Point(8, 100);
			this.lblMain.Name = "lblMain";
			this.lblMain.Size = new System.Drawing.Size(44, 20);
			this.lblMain.TabIndex = 3;
			this.lblMain.Text = "Main:";
			this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPilot2
			// 
			this.lblPilot2.Location = new System.Drawing.Point(8, 72);
			this.lblPilot2.Name = "lblPilot2";
			this.lblPilot2.Size = new System.Drawing.Size(44, 20);
			this.lblPilot2.TabIndex = 2;
			this.lblPilot2.Text = "Pilot2:";
			this.lblPilot2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPilot1
			// 
			this.lblPilot1.Location = new System.Drawing.Point(8, 44);
			this.lblPilot1.Name = "lblPilot1";
			this.lblPilot1.Size = new System.Drawing.Size(44, 20);
			this.lblPilot1.TabIndex = 1;
			this.lblPilot1.Text = "Pilot1:";
			this.lblPilot1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(8, 404);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CIgnitionRangePropertiesForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(520, 489);
			this.Controls.Add(this.pnlAll);
			this.Name = "CIgnitionRangePropertiesForm";
			this.Text = "Ignition Event Properties";
			this.Controls.SetChildIndex(this.pnlAll, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			this.pnlAll.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.grpThresholds.ResumeLayout(false);
			this.pnlThresholds.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpUnipolar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds_Sheet1)).EndInit();
			this.pnlTop.ResumeLayout(false);
			this.pnlTopRight.ResumeLayout(false);
			this.grpSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpSettings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpSettings_Sheet1)).EndInit();
			this.pnlTopLeft.ResumeLayout(false);
			this.grpRanges.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

#region Accessors
	    /// <summary>
	    /// Returns the stored array reference. After a successful OK it holds the high-to-low text
	    /// that ValidateUnipolar stored for each row.
	    /// </summary>
	    public string [] HighToLowThresholds
	    {
	        get { return m_astrHighToLowThresholds; }
	    }

        /// <summary>
        /// Returns the stored array reference, holding the low-to-high text that ValidateUnipolar
        /// stored.
        /// </summary>
        public string [] LowToHighThresholds
	    {
	        get { return m_astrLowToHighThresholds; }
	    }

	    /// <summary>
	    /// Returns the stored array reference, holding the combo text that ValidateOverview read
	    /// from each Settings row.
	    /// </summary>
	    public string [] ActiveLevels
	    {
	        get { return m_astrActiveLevels; }
	    }
#endregion

#region Event Handlers

		/// <summary>
		/// Copies the ten stored angle strings into their text boxes and is called once from the
		/// constructor. Setting Text does not raise Validating, so initial values are only
		/// range-checked once the user leaves a box.
		/// </summary>
		private void UpdateRanges()
		{
			try
			{
				txtPilot1Start.Text			= m_strPilot1Start;
				txtPilot1End.Text			= m_strPilot1End;
				txtPilot2Start.Text			= m_strPilot2Start;
				txtPilot2End.Text			= m_strPilot2End;
				txtMainStart.Text			= m_strMainStart;
				txtMainEnd.Text				= m_strMainEnd;
				txtPost1Start.Text			= m_strPost1Start;
				txtPost1End.Text			= m_strPost1End;
				txtPost2Start.Text			= m_strPost2Start;
				txtPost2End.Text			= m_strPost2End;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}			

		/// <summary>
		/// Builds one Settings row per test object. Column 0 gets a generated name, and column 1
		/// becomes a combo box showing the stored level. All rows share one ComboBoxCellType whose
		/// items are m_astrActiveLevelChoices. If m_astrActiveLevels is shorter than
		/// m_iTestObjectsSupported, indexing throws inside the loop, the catch reports it, and the
		/// remaining rows stay empty.
		/// </summary>
		private void UpdateOverview()
		{
			try
			{
				// The sheet starts with zero rows from InitializeComponent, so this count creates
				// the rows the loop fills.
				fpSettings.ActiveSheet.Rows.Count	= m_iTestObjectsSupported;
                TextCellType ctText	            = new TextCellType();
				ctText.CharacterSet		        = CharacterSet.Numeric;

                FarPoint.Win.Spread.CellType.ComboBoxCellType cbActiveLevel     = new ComboBoxCellType();
				cbActiveLevel.Items		        = m_astrActiveLevelChoices;
                
                SheetView sv                    = fpSettings.ActiveSheet;
                
                for( int i=0; i<m_iTestObjectsSupported; i++ )
                {
                    // Names are 1-based while rows are 0-based: with prefix "Sig", row 0 shows
                    // "Sig1".
                    sv.Cells[i, 0].Text = string.Format( "{0}{1}", m_strTestObjectName, i+1 );

					Cell c                  = sv.Cells[i, OVERVIEW_ACTIVE_LEVEL_COLUMN];
                    c.CellType              = cbActiveLevel;
                    c.Text                  = m_astrActiveLevels[i];
                }

				// Keeps the generated names read-only so that only the active level can be edited.
				sv.Columns[0].Locked = true;
			}
            catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
        /// <summary>
        /// Builds one threshold row per test object, with a locked name in column 0. The two
        /// threshold columns share one TextCellType whose Numeric character set restricts typed
        /// input; ValidateUnipolar still parses each cell as a float. Both threshold arrays need at
        /// least m_iTestObjectsSupported entries, or the loop throws and the catch reports it.
        /// </summary>
        private void UpdateUnipolarThresholds()
		{
			try
			{
                TextCellType ctText = new TextCellType();
                ctText.CharacterSet	= CharacterSet.Numeric;

                SheetView sv        = fpUnipolarThresholds.ActiveSheet;
                // The sheet starts with zero rows, so this sets how many rows the loop fills.
                sv.Rows.Count       = m_iTestObjectsSupported;
                
                for( int i=0; i<m_iTestObjectsSupported; i++ )
                {
                    sv.Cells[i, UNIPOLAR_SIGNAL_COLUMN].Text = string.Format( "{0}{1}", m_strTestObjectName, i+1 );

					Cell c                          = sv.Cells[i, UNIPOLAR_LOW_TO_HIGH_COLUMN];
                    c.CellType                      = ctText;
                    c.Text                          = m_astrLowToHighThresholds[i];

					// Reuses the same cell variable for the second threshold column of the same
					// row.
					c                               = sv.Cells[i, UNIPOLAR_HIGH_TO_LOW_COLUMN];
                    c.CellType                      = ctText;
                    c.Text                          = m_astrHighToLowThresholds[i];
                }

   				sv.Columns[0].Locked        = true;
			}
            catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	
		/// <summary>
		/// The &amp;&amp; chain stops at the first check that returns false, so later sections are
		/// neither checked nor stored. In that case the dialog stays open with the user's edits.
		/// Only when all three checks pass does it set DialogResult.OK and close.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( ValidateRanges() && ValidateOverview() && ValidateUnipolar())
				{
					DialogResult	= DialogResult.OK;
					this.Close();
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		
		/// <summary>
		/// Checks the pairs in the order Pilot1, Pilot2, Main, Post1, Post2, requiring each end to
		/// be strictly greater than its start. Each pair's text is stored only after that pair
		/// passes, so a failure at Main leaves Pilot1 and Pilot2 already stored. Example: start 10
		/// with end 10 fails because 10 &lt;= 10, while start 10 with end 10.5 passes. Text that
		/// float.Parse rejects lands in the catch, which reports it and returns false.
		/// </summary>
		private bool ValidateRanges()
		{
			try
			{
				float	fStart	= float.Parse( txtPilot1Start.Text );
				if( float.Parse(txtPilot1End.Text) <= fStart )
				{
					MessageBox.Show("Pilot end angle must be greater than start angle","Invalid Pilot Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
				// Stores the text exactly as typed, not the parsed float, so "10.50" stays
				// "10.50".
				m_strPilot1Start		= txtPilot1Start.Text;
				m_strPilot1End			= txtPilot1End.Text;

				fStart					= float.Parse(txtPilot2Start.Text);
				if( float.Parse(txtPilot2End.Text) <= fStart )
				{
					MessageBox.Show("Pre end angle must be greater than start angle","Invalid Pre Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
				m_strPilot2Start		= txtPilot2Start.Text;
				m_strPilot2End			= txtPilot2End.Text;

				fStart					= float.Parse(txtMainStart.Text);
				if( float.Parse(txtMainEnd.Text) <= fStart )
				{
					MessageBox.Show("Main end angle must be greater than start angle","Invalid Main Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
				m_strMainStart			= txtMainStart.Text;
				m_strMainEnd			= txtMainEnd.Text;

				fStart					= float.Parse(txtPost1Start.Text);
				if( float.Parse(txtPost1End.Text) <= fStart )
				{
					MessageBox.Show("Post1 end angle must be greater than start angle","Invalid Post1 Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
				m_strPost1Start			= txtPost1Start.Text;
				m_strPost1End			= txtPost1End.Text;

				fStart					= float.Parse(txtPost2Start.Text);
				if( float.Parse(txtPost2End.Text) <= fStart )
				{
					MessageBox.Show("Post2 end angle must be greater than start angle","Invalid Post2 Range",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return false;
				}
				m_strPost2Start			= txtPost2Start.Text;
				m_strPost2End			= txtPost2End.Text;
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			return true;
		}

        /// <summary>
        /// Walks the sheet's current row count, which UpdateOverview set to
        /// m_iTestObjectsSupported. It stops early if any row check returns false.
        /// </summary>
        private bool ValidateOverview()
        {
			try
			{
                for( int i=0; i<fpSettings.ActiveSheet.Rows.Count; i++ )
                {
                    if( !ValidateOverview(i) )
                        return false;
                }
			}
            catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return true;
        }

        /// <summary>
        /// Copies the active-level text of the given row into m_astrActiveLevels at the same index,
        /// which writes into the caller's array.
        /// </summary>
        private bool ValidateOverview( int iRow )
        {
            try
            {
                m_astrActiveLevels[iRow] = fpSettings.ActiveSheet.Cells[iRow, OVERVIEW_ACTIVE_LEVEL_COLUMN].Text;
            }
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return true;
        }
        
        /// <summary>
        /// Checks rows from top to bottom and stops at the first row whose check fails. That row's
        /// cell is left active for the user to correct.
        /// </summary>
        private bool ValidateUnipolar()
        {
			try
			{
                for( int i=0; i<fpUnipolarThresholds.ActiveSheet.Rows.Count; i++ )
                {
                    if( !ValidateUnipolar(i) )
                        return false;
                }
			}
            catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
            return true;
        }

        /// <summary>
        /// Each threshold must parse as a float. The parsed value only serves as the test, and the
        /// original cell text is what gets stored. Example: "2.5" is stored as "2.5", while an
        /// empty cell or "abc" makes float.Parse throw and takes the inner catch. float.Parse
        /// follows the current culture, so the accepted decimal separator depends on it.
        /// </summary>
        private bool ValidateUnipolar( int iRow)
        {
            try
            {
                string 	strText  = fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN].Text;
                try
                {
                    float	fLowHigh    = float.Parse( strText );
                }
                catch
                {
                    // Activate the proper tab page
                    tabControl1.SelectedTab = tpUnipolar;
                    
                    // Select the cell in error
				    fpUnipolarThresholds.Focus();
				    // Focus moves to the grid first, so the cell made active here is where the
				    // user continues typing after the message.
				    fpUnipolarThresholds.ActiveSheet.SetActiveCell( iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN );
				    
				    // Notify the user
				    MessageBox.Show( this, "Please enter a number.", "Invalid Low To High Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information );
				    return false;
                }
                // Stored before the high-to-low column is checked, so a failure there still keeps
                // this row's low-to-high value.
                m_astrLowToHighThresholds[iRow] = strText;

                strText  = fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN].Text;
                try
                {
                    float	fHighLow    = float.Parse( strText );
                }
                catch
                {
                    // Activate the proper tab page
                    tabControl1.SelectedTab = tpUnipolar;
                    
                    // Select the cell in error
				    fpUnipolarThresholds.Focus();
				    fpUnipolarThresholds.ActiveSheet.SetActiveCell( iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN );
				    
				    // Notify the user
				    MessageBox.Show( this, "Please enter a number.", "Invalid High To Low Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information );
				    return false;
                }
                m_astrHighToLowThresholds[iRow] = strText;
            }
            catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return true;
        }

        #region Validation Event Handlers
        /// <summary>
        /// Runs when focus leaves the Post2 end box. The range test throws into the same catch as a
        /// parse failure, so one message covers both cases. Example: "600" parses but exceeds 540
        /// and is rejected, "abc" fails to parse, and "-360" and "540" pass because both bounds are
        /// inclusive. Setting e.Cancel keeps focus in the box until it holds a valid value.
        /// btnCancel has CausesValidation false, so clicking it does not trigger this check.
        /// </summary>
        private void txtPost2End_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fEnd    = float.Parse( txtPost2End.Text );
					if( fEnd < -360 || fEnd > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Post2 Range End Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Same parse and -360 to 540 check as the Post2 end handler, applied to the Post2 start
		/// box.
		/// </summary>
		private void txtPost2Start_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fStart  = float.Parse( txtPost2Start.Text );
					if( fStart < -360 || fStart > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Post2 Range Start Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Same check applied to the Post1 end box. Rejected text keeps focus there through
		/// e.Cancel.
		/// </summary>
		private void txtPost1End_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fEnd    = float.Parse( txtPost1End.Text );
					if( fEnd < -360 || fEnd > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Post1 Range End Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Same check applied to the Post1 start box. Whether start is below end is only checked
		/// later by ValidateRanges.
		/// </summary>
		private void txtPost1Start_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fStart  = float.Parse( txtPost1Start.Text );
					if( fStart < -360 || fStart > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Post1 Range Start Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Same check applied to the Main end box.
		/// </summary>
		private void txtMainEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fEnd    = float.Parse( txtMainEnd.Text );
					if( fEnd < -360 || fEnd > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Main Range End Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Same check applied to the Main start box.
		/// </summary>
		private void txtMainStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fStart  = float.Parse( txtMainStart.Text );
					if( fStart < -360 || fStart > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Main Range Start Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Handles the Pilot2 end box, whose messages use the title "Pre". The -360 to 540 rule is
		/// the same as in the other handlers.
		/// </summary>
		private void txtPreEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fEnd    = float.Parse( txtPilot2End.Text );
					if( fEnd < -360 || fEnd > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Pre Range End Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Handles the Pilot2 start box with the same inclusive -360 to 540 rule.
		/// </summary>
		private void txtPreStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fStart  = float.Parse( txtPilot2Start.Text );
					if( fStart < -360 || fStart > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Pre Range Start Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Handles the Pilot1 end box with the same rule.
		/// </summary>
		private void txtPilotEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fEnd    = float.Parse( txtPilot1End.Text );
					if( fEnd < -360 || fEnd > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Pilot Range End Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Handles the Pilot1 start box. An empty box fails float.Parse and is rejected like any
		/// other non-number.
		/// </summary>
		private void txtPilotStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					float	fStart  = float.Parse(txtPilot1Start.Text);
					if( fStart < -360 || fStart > 540)
						throw( new ArgumentOutOfRangeException() );
				}
				catch
				{
					MessageBox.Show("Please enter a number between -360 and 540.","Invalid Pilot Range Start Angle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel	= true;
				}
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		#endregion
#endregion
		/// <summary>
		/// The range properties return the stored text. They hold the constructor values until
		/// ValidateRanges overwrites their pair after it passes, which can happen even on an OK
		/// attempt that later fails.
		/// </summary>
		public string MainStart
		{
			get{ return m_strMainStart; }
		}

		public string MainEnd
		{
			get{ return m_strMainEnd; }
		}

		public string Pilot1Start
		{
			get { return m_strPilot1Start; }
		}

		public string Pilot1End
		{
			get { return m_strPilot1End; }
		}

		public string Pilot2Start
		{
			get{ return m_strPilot2Start; }
		}

		public string Pilot2End
		{
			get{ return m_strPilot2End; }
		}

		public string Post1Start
		{
			get{ return m_strPost1Start; }
		}

		public string Post1End
		{
			get{ return m_strPost1End; }
		}

		public string Post2Start
		{
			get{ return m_strPost2Start; }
		}

		public string Post2End
		{
			get{ return m_strPost2End; }
		}
    }
}
