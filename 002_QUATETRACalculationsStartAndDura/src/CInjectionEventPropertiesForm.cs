/*
 * A dialog that edits per-signal settings for a number of test objects in three FarPoint Spread
 * grids: an active level and polarity for each signal, two unipolar thresholds, four bipolar
 * thresholds, and one unit type and unit pair for all thresholds. The constructor keeps the
 * caller's arrays in fields and fills each grid row by row, so that row i shows element i of every
 * array. Pressing OK walks the grids in order (overview, unipolar, bipolar) and copies cell text
 * back into those same arrays. Each threshold cell must parse as a float. The first bad cell
 * selects its tab, focuses it and keeps the dialog open. Choosing a unit type refills the unit
 * list from the CUnits source, keeping the previously chosen unit when the new list holds it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// The grpCommands, btnCancel and statusBar controls positioned in InitializeComponent are not
	/// declared here, so they come from the CForm base; btnOK is added to grpCommands alongside
	/// btnCancel.
	/// </summary>
	public class CInjectionEventPropertiesForm : QUATETRA.Common.CForm
	{
		#region Column Index Constants
		private const int OVERVIEW_SIGNAL_COLUMN = 0;
		private const int OVERVIEW_ACTIVE_LEVEL_COLUMN = 1;
		private const int OVERVIEW_POLARITY_COLUMN = 2;

		private const int UNIPOLAR_SIGNAL_COLUMN = 0;
		private const int UNIPOLAR_LOW_TO_HIGH_COLUMN = 1;
		private const int UNIPOLAR_HIGH_TO_LOW_COLUMN = 2;

		private const int BIPOLAR_SIGNAL_COLUMN = 0;
		private const int BIPOLAR_ACTIVE_START_COLUMN = 1;
		private const int BIPOLAR_ACTIVE_DETECTION_COLUMN = 2;
		private const int BIPOLAR_INACTIVE_DETECTION_COLUMN = 3;
		private const int BIPOLAR_INACTIVE_THRESHOLD_COLUMN = 4;
		#endregion
		/// <summary>
		/// Row count used by every grid. Each value array must hold at least this many elements, or
		/// indexing fails inside the Update methods and is reported by their catch blocks.
		/// </summary>
		private int m_iTestObjectsSupported = 0;
		private string m_strTestObjectName = "";

		/// <summary>
		/// Item lists for the combo box cells in the overview grid. The initial values in
		/// m_astrActiveLevels and m_astrPolarity are written as plain cell text, so they are not
		/// checked against these lists.
		/// </summary>
		private string[] m_astrActiveLevelChoices;
		private string[] m_astrPolarityChoices;

		/// <summary>
		/// These arrays are the caller's own instances, not copies, so the element writes made on
		/// OK change the caller's arrays too.
		/// </summary>
		private string[] m_astrActiveLevels;
		private string[] m_astrPolarity;

		/// <summary>
		/// Preferred selections for the two unit combo boxes. Each is used only if the filled list
		/// contains it; otherwise the first item is chosen.
		/// </summary>
		private string m_strThresholdUnitType;
		private string m_strThresholdUnit;
		/// <summary>
		/// Thresholds are kept as the text the user typed. Validation parses them only to reject
		/// non-numbers; the parsed float is discarded.
		/// </summary>
		private string[] m_astrLowToHighThresholds;
		private string[] m_astrHighToLowThresholds;
		private string[] m_astrActiveStart;
		private string[] m_astrActiveDetection;
		private string[] m_astrInactiveDetection;
		private string[] m_astrInactiveThreshold;

		private QUATETRA.Units.CUnits m_units;

		private System.Windows.Forms.Panel pnlAll;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlInjectionEvents;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grpOverview;
		private FarPoint.Win.Spread.FpSpread fpOverview;
		private System.Windows.Forms.GroupBox grpThresholds;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpUnipolar;
		private System.Windows.Forms.TabPage tpBipolar;
		private FarPoint.Win.Spread.FpSpread fpUnipolarThresholds;
		private FarPoint.Win.Spread.FpSpread fpBipolarThresholds;
		private FarPoint.Win.Spread.SheetView fpUnipolarThresholds_Sheet1;
		private FarPoint.Win.Spread.SheetView fpOverview_Sheet1;
		private FarPoint.Win.Spread.SheetView fpBipolarThresholds_Sheet1;
		private System.Windows.Forms.Panel pnlThresholds;
		private System.Windows.Forms.Label lblThresholdUnits;
		private System.Windows.Forms.ComboBox cmbThresholdUnits;
		private System.Windows.Forms.ComboBox cmbThresholdUnitTypes;
		private System.Windows.Forms.Label lblThresholdUnit;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every field must be assigned before the Update calls. Selecting a unit type inside
		/// UpdateThresholdUnits fires cmbThresholdUnitTypes_SelectedIndexChanged, which already
		/// reads m_units and m_strThresholdUnit.
		/// </summary>
		public CInjectionEventPropertiesForm(Icon icon, string strText, string strTestObjectName, int iTestObjectsSupported, string[] astrActiveLevels, string[] astrActiveLevelChoices, string[] astrPolarity, string[] astrPolarityChoices, string strThresholdUnitType, string strThresholdUnit, string[] astrLowToHighThresholds, string[] astrHighToLowThresholds, string[] astrActiveStart, string[] astrActiveDetection, string[] astrInactiveDetection, string[] astrInactiveThreshold, QUATETRA.Units.CUnits units) : base(icon)
		{
			try
			{
				InitializeComponent();
				this.Text = strText;
				m_strTestObjectName = strTestObjectName;
				m_iTestObjectsSupported = iTestObjectsSupported;
				m_astrActiveLevelChoices = astrActiveLevelChoices;
				m_astrPolarityChoices = astrPolarityChoices;
				m_astrActiveLevels = astrActiveLevels;
				m_astrPolarity = astrPolarity;
				m_strThresholdUnitType = strThresholdUnitType;
				m_strThresholdUnit = strThresholdUnit;
				m_astrLowToHighThresholds = astrLowToHighThresholds;
				m_astrHighToLowThresholds = astrHighToLowThresholds;
				m_astrActiveStart = astrActiveStart;
				m_astrActiveDetection = astrActiveDetection;
				m_astrInactiveDetection = astrInactiveDetection;
				m_astrInactiveThreshold = astrInactiveThreshold;
				m_units = units;
				if (m_units == null)
				{
					System.Windows.Forms.MessageBox.Show(this, "Null Reference Passed: CUnits", "CStartAndDurationEventPropertesForm", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.Close();
				}
				// InitializeComponent must run first, because these calls write into the grids and
				// combo boxes it creates and the sheets start with zero rows.
				UpdateOverview();
				UpdateThresholdUnits();
				UpdateUnipolarThresholds();
				UpdateBipolarThresholds();
			}
			catch (System.Exception e)
			{
				// Any failure during setup is shown with the full exception text, and the form is
				// still constructed.
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Layout: the overview grid sits in a top panel above a splitter. The lower group holds
		/// the two unit combo boxes above a tab control with the Unipolar and Bipolar grids. Both
		/// combo boxes are Sorted, so index 0 is the alphabetically first entry.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlAll = new System.Windows.Forms.Panel();
			this.grpThresholds = new System.Windows.Forms.GroupBox();
			this.pnlInjectionEvents = new System.Windows.Forms.Panel();
			this.pnlThresholds = new System.Windows.Forms.Panel();
			this.lblThresholdUnit = new System.Windows.Forms.Label();
			this.cmbThresholdUnitTypes = new System.Windows.Forms.ComboBox();
			this.cmbThresholdUnits = new System.Windows.Forms.ComboBox();
			this.lblThresholdUnits = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpUnipolar = new System.Windows.Forms.TabPage();
			this.fpUnipolarThresholds = new FarPoint.Win.Spread.FpSpread();
			this.fpUnipolarThresholds_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.tpBipolar = new System.Windows.Forms.TabPage();
			this.fpBipolarThresholds = new FarPoint.Win.Spread.FpSpread();
			this.fpBipolarThresholds_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.grpOverview = new System.Windows.Forms.GroupBox();
			this.fpOverview = new FarPoint.Win.Spread.FpSpread();
			this.fpOverview_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.pnlAll.SuspendLayout();
			this.grpThresholds.SuspendLayout();
			this.pnlInjectionEvents.SuspendLayout();
			this.pnlThresholds.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpUnipolar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds_Sheet1)).BeginInit();
			this.tpBipolar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds_Sheet1)).BeginInit();
			this.pnlTop.SuspendLayout();
			this.grpOverview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpOverview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpOverview_Sheet1)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(544, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 480);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 448);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 483);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(636, 22);
			// 
			// pnlAll
			// 
			this.pnlAll.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlAll.Controls.Add(this.grpThresholds);
			this.pnlAll.Controls.Add(this.splitter1);
			this.pnlAll.Controls.Add(this.pnlTop);
			this.pnlAll.Location = new System.Drawing.Point(4, 0);
			this.pnlAll.Name = "pnlAll";
			this.pnlAll.Size = new System.Drawing.Size(536, 480);
			this.pnlAll.TabIndex = 2;
			// 
			// grpThresholds
			// 
			this.grpThresholds.Controls.Add(this.pnlInjectionEvents);
			this.grpThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpThresholds.Location = new System.Drawing.Point(0, 232);
			this.grpThresholds.Name = "grpThresholds";
			this.grpThresholds.Size = new System.Drawing.Size(536, 248);
			this.grpThresholds.TabIndex = 2;
			this.grpThresholds.TabStop = false;
			this.grpThresholds.Text = "Thresholds";
			// 
			// pnlInjectionEvents
			// 
			this.pnlInjectionEvents.Controls.Add(this.pnlThresholds);
			this.pnlInjectionEvents.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlInjectionEvents.Location = new System.Drawing.Point(3, 16);
			this.pnlInjectionEvents.Name = "pnlInjectionEvents";
			this.pnlInjectionEvents.Size = new System.Drawing.Size(530, 229);
			this.pnlInjectionEvents.TabIndex = 1;
			// 
			// pnlThresholds
			// 
			this.pnlThresholds.Controls.Add(this.lblThresholdUnit);
			this.pnlThresholds.Controls.Add(this.cmbThresholdUnitTypes);
			this.pnlThresholds.Controls.Add(this.cmbThresholdUnits);
			this.pnlThresholds.Controls.Add(this.lblThresholdUnits);
			this.pnlThresholds.Controls.Add(this.tabControl1);
			this.pnlThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlThresholds.DockPadding.Top = 32;
			this.pnlThresholds.Location = new System.Drawing.Point(0, 0);
			this.pnlThresholds.Name = "pnlThresholds";
			this.pnlThresholds.Size = new System.Drawing.Size(530, 229);
			this.pnlThresholds.TabIndex = 1;
			// 
			// lblThresholdUnit
			// 
			this.lblThresholdUnit.Location = new System.Drawing.Point(196, 4);
			this.lblThresholdUnit.Name = "lblThresholdUnit";
			this.lblThresholdUnit.Size = new System.Drawing.Size(56, 21);
			this.lblThresholdUnit.TabIndex = 4;
			this.lblThresholdUnit.Text = "Unit:";
			this.lblThresholdUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbThresholdUnitTypes
			// 
			this.cmbThresholdUnitTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbThresholdUnitTypes.Location = new System.Drawing.Point(60, 4);
			this.cmbThresholdUnitTypes.Name = "cmbThresholdUnitTypes";
			this.cmbThresholdUnitTypes.Size = new System.Drawing.Size(121, 21);
			this.cmbThresholdUnitTypes.Sorted = true;
			this.cmbThresholdUnitTypes.TabIndex = 3;
			this.cmbThresholdUnitTypes.SelectedIndexChanged += new System.EventHandler(this.cmbThresholdUnitTypes_SelectedIndexChanged);
			// 
			// cmbThresholdUnits
			// 
			this.cmbThresholdUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbThresholdUnits.Location = new System.Drawing.Point(252, 4);
			this.cmbThresholdUnits.Name = "cmbThresholdUnits";
			this.cmbThresholdUnits.Size = new System.Drawing.Size(121, 21);
			this.cmbThresholdUnits.Sorted = true;
			this.cmbThresholdUnits.TabIndex = 2;
			this.cmbThresholdUnits.SelectedIndexChanged += new System.EventHandler(this.cmbThresholdUnits_SelectedIndexChanged);
			// 
			// lblThresholdUnits
			// 
			this.lblThresholdUnits.Location = new System.Drawing.Point(4, 4);
			this.lblThresholdUnits.Name = "lblThresholdUnits";
			this.lblThresholdUnits.Size = new System.Drawing.Size(56, 21);
			this.lblThresholdUnits.TabIndex = 1;
			this.lblThresholdUnits.Text = "Unit Type:";
			this.lblThresholdUnits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tpUnipolar);
			this.tabControl1.Controls.Add(this.tpBipolar);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 32);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(530, 197);
			this.tabControl1.TabIndex = 0;
			// 
			// tpUnipolar
			// 
			this.tpUnipolar.Controls.Add(this.fpUnipolarThresholds);
			this.tpUnipolar.Location = new System.Drawing.Point(4, 22);
			this.tpUnipolar.Name = "tpUnipolar";
			this.tpUnipolar.Size = new System.Drawing.Size(522, 171);
			this.tpUnipolar.TabIndex = 0;
			this.tpUnipolar.Text = "Unipolar";
			// 
			// fpUnipolarThresholds
			// 
			this.fpUnipolarThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpUnipolarThresholds.EditModePermanent = true;
			this.fpUnipolarThresholds.EditModeReplace = true;
			this.fpUnipolarThresholds.Location = new System.Drawing.Point(0, 0);
			this.fpUnipolarThresholds.Name = "fpUnipolarThresholds";
			this.fpUnipolarThresholds.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																							  this.fpUnipolarThresholds_Sheet1});
			this.fpUnipolarThresholds.Size = new System.Drawing.Size(522, 171);
			this.fpUnipolarThresholds.TabIndex = 0;
			// 
			// fpUnipolarThresholds_Sheet1
			// 
			this.fpUnipolarThresholds_Sheet1.Reset();
			this.fpUnipolarThresholds_Sheet1.ColumnCount = 3;
			this.fpUnipolarThresholds_Sheet1.RowCount = 0;
			this.fpUnipolarThresholds_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Low To High";
			this.fpUnipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "High To Low";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).Locked = true;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(0).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(1).Label = "Low To High";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(1).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.Columns.Get(2).Label = "High To Low";
			this.fpUnipolarThresholds_Sheet1.Columns.Get(2).Width = 99F;
			this.fpUnipolarThresholds_Sheet1.RowHeader.Visible = false;
			this.fpUnipolarThresholds_Sheet1.SheetName = "Sheet1";
			// 
			// tpBipolar
			// 
			this.tpBipolar.Controls.Add(this.fpBipolarThresholds);
			this.tpBipolar.Location = new System.Drawing.Point(4, 22);
			this.tpBipolar.Name = "tpBipolar";
			this.tpBipolar.Size = new System.Drawing.Size(522, 171);
			this.tpBipolar.TabIndex = 1;
			this.tpBipolar.Text = "Bipolar";
			// 
			// fpBipolarThresholds
			// 
			this.fpBipolarThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpBipolarThresholds.EditModePermanent = true;
			this.fpBipolarThresholds.EditModeReplace = true;
			this.fpBipolarThresholds.Location = new System.Drawing.Point(0, 0);
			this.fpBipolarThresholds.Name = "fpBipolarThresholds";
			this.fpBipolarThresholds.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																							 this.fpBipolarThresholds_Sheet1});
			this.fpBipolarThresholds.Size = new System.Drawing.Size(522, 171);
			this.fpBipolarThresholds.TabIndex = 0;
			// 
			// fpBipolarThresholds_Sheet1
			// 
			this.fpBipolarThresholds_Sheet1.Reset();
			this.fpBipolarThresholds_Sheet1.ColumnCount = 5;
			this.fpBipolarThresholds_Sheet1.RowCount = 0;
			this.fpBipolarThresholds_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpBipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpBipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Active Start";
			this.fpBipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "Active Detection";
			this.fpBipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 3).Text = "Inactive Detection";
			this.fpBipolarThresholds_Sheet1.ColumnHeader.Cells.Get(0, 4).Text = "Inactive Threshold";
			this.fpBipolarThresholds_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpBipolarThresholds_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpBipolarThresholds_Sheet1.Columns.Get(0).Locked = true;
			this.fpBipolarThresholds_Sheet1.Columns.Get(0).Width = 99F;
			this.fpBipolarThresholds_Sheet1.Columns.Get(1).Label = "Active Start";
			this.fpBipolarThresholds_Sheet1.Columns.Get(1).Width = 99F;
			this.fpBipolarThresholds_Sheet1.Columns.Get(2).Label = "Active Detection";
			this.fpBipolarThresholds_Sheet1.Columns.Get(2).Width = 99F;
			this.fpBipolarThresholds_Sheet1.Columns.Get(3).Label = "Inactive Detection";
			this.fpBipolarThresholds_Sheet1.Columns.Get(3).Width = 99F;
			this.fpBipolarThresholds_Sheet1.Columns.Get(4).Label = "Inactive Threshold";
			this.fpBipolarThresholds_Sheet1.Columns.Get(4).Width = 99F;
			this.fpBipolarThresholds_Sheet1.RowHeader.Visible = false;
			this.fpBipolarThresholds_Sheet1.SheetName = "Sheet1";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 224);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(536, 8);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.grpOverview);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(536, 224);
			this.pnlTop.TabIndex = 0;
			// 
			// grpOverview
			// 
			this.grpOverview.Controls.Add(this.fpOverview);
			this.grpOverview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpOverview.Location = new System.Drawing.Point(0, 0);
			this.grpOverview.Name = "grpOverview";
			this.grpOverview.Size = new System.Drawing.Size(536, 224);
			this.grpOverview.TabIndex = 0;
			this.grpOverview.TabStop = false;
			this.grpOverview.Text = "Overview";
			// 
			// fpOverview
			// 
			this.fpOverview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpOverview.EditModePermanent = true;
			this.fpOverview.EditModeReplace = true;
			this.fpOverview.Location = new System.Drawing.Point(3, 16);
			this.fpOverview.Name = "fpOverview";
			this.fpOverview.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																					this.fpOverview_Sheet1});
			this.fpOverview.Size = new System.Drawing.Size(530, 205);
			this.fpOverview.TabIndex = 0;
			// 
			// fpOverview_Sheet1
			// 
			this.fpOverview_Sheet1.Reset();
			this.fpOverview_Sheet1.ColumnCount = 3;
			this.fpOverview_Sheet1.RowCount = 0;
			this.fpOverview_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpOverview_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpOverview_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Active Level";
			this.fpOverview_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "Polarity";
			this.fpOverview_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpOverview_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpOverview_Sheet1.Columns.Get(0).Locked = true;
			this.fpOverview_Sheet1.Columns.Get(0).Width = 99F;
			this.fpOverview_Sheet1.Columns.Get(1).Label = "Active Level";
			this.fpOverview_Sheet1.Columns.Get(1).Width = 99F;
			this.fpOverview_Sheet1.Columns.Get(2).Label = "Polarity";
			this.fpOverview_Sheet1.Columns.Get(2).Width = 99F;
			this.fpOverview_Sheet1.RowHeader.Visible = false;
			this.fpOverview_Sheet1.SheetName = "Sheet1";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(8, 420);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CInjectionEventPropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(636, 505);
			this.Controls.Add(this.pnlAll);
			this.Name = "CInjectionEventPropertiesForm";
			this.Text = "Injection Event Properties";
			this.Controls.SetChildIndex(this.pnlAll, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			this.pnlAll.ResumeLayout(false);
			this.grpThresholds.ResumeLayout(false);
			this.pnlInjectionEvents.ResumeLayout(false);
			this.pnlThresholds.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpUnipolar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpUnipolarThresholds_Sheet1)).EndInit();
			this.tpBipolar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds_Sheet1)).EndInit();
			this.pnlTop.ResumeLayout(false);
			this.grpOverview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpOverview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpOverview_Sheet1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		/// <summary>
		/// This and the other array properties return the same array instances given to the
		/// constructor, which hold the edited values once OK has succeeded.
		/// </summary>
		public string[] ActiveDetection
		{
			get
			{
				return m_astrActiveDetection;
			}
		}
		public string[] ActiveLevels
		{
			get
			{
				return m_astrActiveLevels;
			}
		}
		public string[] ActiveStart
		{
			get
			{
				return m_astrActiveStart;
			}
		}
		public string[] HighToLowThresholds
		{
			get
			{
				return m_astrHighToLowThresholds;
			}
		}
		public string[] InactiveDetection
		{
			get
			{
				return m_astrInactiveDetection;
			}
		}
		public string[] InactiveThreshold
		{
			get
			{
				return m_astrInactiveThreshold;
			}
		}
		public string[] LowToHighThresholds
		{
			get
			{
				return m_astrLowToHighThresholds;
			}
		}
		public string[] Polarity
		{
			get
			{
				return m_astrPolarity;
			}
		}
		/// <summary>
		/// Read live from the combo box text, not from a stored field.
		/// </summary>
		public string ThresholdUnits
		{
			get
			{
				return cmbThresholdUnits.Text;
			}
		}
		public string ThresholdUnitType
		{
			get
			{
				return cmbThresholdUnitTypes.Text;
			}
		}
		#endregion
		#region Methods
		private void UpdateOverview()
		{
			try
			{
				// Rows are sized before the loop, because cell indexing needs the rows to exist.
				fpOverview.ActiveSheet.Rows.Count = m_iTestObjectsSupported;
				// A single combo cell type instance is shared by every row of the column.
				FarPoint.Win.Spread.CellType.ComboBoxCellType cbctActiveLevel = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				cbctActiveLevel.Items = m_astrActiveLevelChoices;
				FarPoint.Win.Spread.CellType.ComboBoxCellType cbctPolarity = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				cbctPolarity.Items = m_astrPolarityChoices;
				for (int i = 0; i < m_iTestObjectsSupported; i++)
				{
					// Each signal label is the test object name followed by a 1-based index. For
					// example, name "Input" with i = 0 and i = 1 gives "Input1" and "Input2".
					fpOverview.ActiveSheet.Cells[i, 0].Text = String.Format("{0}{1}", m_strTestObjectName, (i + 1));
					fpOverview.ActiveSheet.Cells[i, 1].CellType = cbctActiveLevel;
					fpOverview.ActiveSheet.Cells[i, 1].Text = m_astrActiveLevels[i];
					fpOverview.ActiveSheet.Cells[i, 2].CellType = cbctPolarity;
					fpOverview.ActiveSheet.Cells[i, 2].Text = m_astrPolarity[i];
				}
				// Locks the label column so only the value columns can be edited. The designer
				// settings lock it as well.
				fpOverview.ActiveSheet.Columns[0].Locked = true;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

		}
		/// <summary>
		/// Fills the unit type list and chooses one. Setting SelectedItem or SelectedIndex fires
		/// cmbThresholdUnitTypes_SelectedIndexChanged, which fills the unit list. A result that is
		/// not an ArrayList, or an empty list (SelectedIndex 0 then has no item), throws and is
		/// reported by the catch.
		/// </summary>
		private void UpdateThresholdUnits()
		{
			try
			{
				ArrayList aUnitTypes = (ArrayList)m_units.GetUnitTypes();
				for (int i = 0; i < aUnitTypes.Count; i++)
				{
					cmbThresholdUnitTypes.Items.Add(aUnitTypes[i].ToString());
				}
				// Because the combo box is Sorted, the index-0 fallback is the alphabetically
				// first unit type, not the first one returned by GetUnitTypes.
				if (cmbThresholdUnitTypes.Items.Contains(m_strThresholdUnitType))
				{
					cmbThresholdUnitTypes.SelectedItem = m_strThresholdUnitType;
				}
				else
				{
					cmbThresholdUnitTypes.SelectedIndex = 0;
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		private void UpdateUnipolarThresholds()
		{
			try
			{
				// The Numeric character set limits which characters can be typed, but it does not
				// guarantee a parseable number, so the cells are still parsed on OK.
				FarPoint.Win.Spread.CellType.TextCellType ttExponential = new FarPoint.Win.Spread.CellType.TextCellType();
				ttExponential.CharacterSet = FarPoint.Win.Spread.CellType.CharacterSet.Numeric;
				fpUnipolarThresholds.ActiveSheet.Rows.Count = m_iTestObjectsSupported;
				for (int i = 0; i < m_iTestObjectsSupported; i++)
				{
					fpUnipolarThresholds.ActiveSheet.Cells[i, 0].Text = String.Format("{0}{1}", m_strTestObjectName, (i + 1));
					fpUnipolarThresholds.ActiveSheet.Cells[i, 1].CellType = ttExponential;
					fpUnipolarThresholds.ActiveSheet.Cells[i, 1].Text = m_astrLowToHighThresholds[i];
					fpUnipolarThresholds.ActiveSheet.Cells[i, 2].CellType = ttExponential;
					fpUnipolarThresholds.ActiveSheet.Cells[i, 2].Text = m_astrHighToLowThresholds[i];
				}
				fpUnipolarThresholds.ActiveSheet.Columns[0].Locked = true;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		private void UpdateBipolarThresholds()
		{
			try
			{
				FarPoint.Win.Spread.CellType.TextCellType ttExponential = new FarPoint.Win.Spread.CellType.TextCellType();
				ttExponential.CharacterSet = FarPoint.Win.Spread.CellType.CharacterSet.Numeric;
				fpBipolarThresholds.ActiveSheet.Rows.Count = m_iTestObjectsSupported;
				for (int i = 0; i < m_iTestObjectsSupported; i++)
				{
					fpBipolarThresholds.ActiveSheet.Cells[i, 0].Text = String.Format("{0}{1}", m_strTestObjectName, (i + 1));
					fpBipolarThresholds.ActiveSheet.Cells[i, 1].CellType = ttExponential;
					fpBipolarThresholds.ActiveSheet.Cells[i, 1].Text = m_astrActiveStart[i];
					fpBipolarThresholds.ActiveSheet.Cells[i, 2].CellType = ttExponential;
					fpBipolarThresholds.ActiveSheet.Cells[i, 2].Text = m_astrActiveDetection[i];
					fpBipolarThresholds.ActiveSheet.Cells[i, 3].CellType = ttExponential;
					fpBipolarThresholds.ActiveSheet.Cells[i, 3].Text = m_astrInactiveDetection[i];
					fpBipolarThresholds.ActiveSheet.Cells[i, 4].CellType = ttExponential;
					fpBipolarThresholds.ActiveSheet.Cells[i, 4].Text = m_astrInactiveThreshold[i];
				}
				fpBipolarThresholds.ActiveSheet.Columns[0].Locked = true;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// The &amp;&amp; chain runs left to right and stops at the first false. If the overview
		/// passes but a unipolar cell fails, the bipolar grid is not read back at all. DialogResult
		/// is set to OK only when all three pass; otherwise the dialog stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (ValidateOverview() && ValidateUnipolar() && ValidateBipolar())
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Stops at the first row that reports false; rows after it are not read back.
		/// </summary>
		private bool ValidateOverview()
		{
			try
			{
				for(int i = 0; i < fpOverview.ActiveSheet.Rows.Count; i++)
				{
					if (!ValidateOverview(i))
					{
						return false;
					}
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}
		/// <summary>
		/// Copies the two combo cells of the row into the arrays without any check, and returns
		/// true on every path.
		/// </summary>
		private bool ValidateOverview(int iRow)
		{
			try
			{
				m_astrActiveLevels[iRow] = fpOverview.ActiveSheet.Cells[iRow, 1].Text;
				m_astrPolarity[iRow] = fpOverview.ActiveSheet.Cells[iRow, 2].Text;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}
		private bool ValidateUnipolar()
		{
			try
			{
				for (int i = 0; i < fpUnipolarThresholds.ActiveSheet.Rows.Count; i++)
				{
					if (!ValidateUnipolar(i))
					{
						return false;
					}
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return true;
		}
		/// <summary>
		/// Checks the two unipolar cells of one row in column order. A cell's text is stored only
		/// after it parses, so the low-to-high value can already be saved when the high-to-low
		/// value is rejected.
		/// </summary>
		private bool ValidateUnipolar(int iRow)
		{
			try
			{
				string strText = fpUnipolarThresholds.ActiveSheet.Cells[iRow, 1].Text;
				try
				{
					// float.Parse uses the current culture. For example, "1.5" or "1e-3" passes,
					// while "abc" or an empty cell throws and takes the rejection path.
					float.Parse(strText);
				}
				catch
				{
					// The tab is selected before Focus because a control on a hidden tab page
					// cannot take focus. SetActiveCell then puts the caret on the rejected cell.
					this.tabControl1.SelectedTab = this.tpUnipolar;
					this.fpUnipolarThresholds.Focus();
					this.fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, 1);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid Low To High Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrLowToHighThresholds[iRow] = strText;
				strText = fpUnipolarThresholds.ActiveSheet.Cells[iRow, 2].Text;
				try
				{
					float.Parse(strText);
				}
				catch
				{
					this.tabControl1.SelectedTab = this.tpUnipolar;
					this.fpUnipolarThresholds.Focus();
					this.fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, 2);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid High To Low Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrHighToLowThresholds[iRow] = strText;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}
		/// <summary>
		/// Same row walk as ValidateUnipolar, applied to the bipolar grid.
		/// </summary>
		private bool ValidateBipolar()
		{
			try
			{
				for (int i = 0; i < fpBipolarThresholds.ActiveSheet.Rows.Count; i++)
				{
					if (!ValidateBipolar(i))
					{
						return false;
					}
				}
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}
		/// <summary>
		/// Records the chosen unit, so that when the unit type changes, the refilled list can
		/// reselect it if the new type offers the same name.
		/// </summary>
		private void cmbThresholdUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				m_strThresholdUnit = cmbThresholdUnits.Text;
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Rebuilds the unit list for the newly chosen type. Selecting the kept or first unit fires
		/// cmbThresholdUnits_SelectedIndexChanged, which updates m_strThresholdUnit. For example,
		/// if the old unit is absent from the new type, m_strThresholdUnit becomes that type's
		/// alphabetically first unit.
		/// </summary>
		private void cmbThresholdUnitTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				QUATETRA.Units.CUnitConversionCollection colUnits = m_units.GetUnitType(cmbThresholdUnitTypes.Text);
				cmbThresholdUnits.Items.Clear();
				for (int i = 0; i < colUnits.Count; i++)
				{
					cmbThresholdUnits.Items.Add(colUnits[i].Name);
				}
				if (cmbThresholdUnits.Items.Contains(m_strThresholdUnit))
				{
					cmbThresholdUnits.SelectedItem = m_strThresholdUnit;
				}
				else
				{
					// An empty unit collection leaves no item at index 0, so this throws and is
					// reported by the catch below.
					cmbThresholdUnits.SelectedIndex = 0;
				}
				m_strThresholdUnitType = cmbThresholdUnits.Text;
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		/// <summary>
		/// Checks the four bipolar cells of one row in order: active start, active detection,
		/// inactive detection, inactive threshold. Each parsed value is stored before the next cell
		/// is checked, so a failure in column 3 leaves columns 1 and 2 of that row already saved.
		/// </summary>
		private bool ValidateBipolar(int iRow)
		{
			try
			{
				string strText = fpBipolarThresholds.ActiveSheet.Cells[iRow, 1].Text;
				try
				{
					float.Parse(strText);
				}
				catch
				{
					this.tabControl1.SelectedTab = this.tpBipolar;
					this.fpBipolarThresholds.Focus();
					this.fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, 1);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid Active Start Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrActiveStart[iRow] = strText;
				strText = fpBipolarThresholds.ActiveSheet.Cells[iRow, 2].Text;
				try
				{
					float.Parse(strText);
				}
				catch
				{
					this.tabControl1.SelectedTab = this.tpBipolar;
					this.fpBipolarThresholds.Focus();
					this.fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, 2);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid Active Detection Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrActiveDetection[iRow] = strText;
				strText = fpBipolarThresholds.ActiveSheet.Cells[iRow, 3].Text;
				try
				{
					float.Parse(strText);
				}
				catch
				{
					this.tabControl1.SelectedTab = this.tpBipolar;
					this.fpBipolarThresholds.Focus();
					this.fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, 3);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Detection Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrInactiveDetection[iRow] = strText;
				strText = fpBipolarThresholds.ActiveSheet.Cells[iRow, 4].Text;
				try
				{
					float.Parse(strText);
				}
				catch
				{
					// As in the other checks, the tab is selected first so the grid is visible
					// before it takes focus and the rejected cell is made active.
					this.tabControl1.SelectedTab = this.tpBipolar;
					this.fpBipolarThresholds.Focus();
					this.fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, 4);
					System.Windows.Forms.MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				m_astrInactiveThreshold[iRow] = strText;
			}
			catch (System.Exception e)
			{
				System.Windows.Forms.MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!" , MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}
		#endregion
	}
}
