/*
 * Shows a dialog for editing one set of injection settings, seeded from values the caller passes
 * in. The settings are five start/end angle ranges (Pilot1, Pilot2, Main, Post1, Post2), an active
 * level and polarity per numbered signal, and unipolar and bipolar threshold values with a unit
 * type and unit. The constructor stores the inputs in fields, then fills the text boxes, the three
 * grids and the unit combos from them. Each range box checks its own number on Validating, and OK
 * runs four whole-form validators in a fixed order. Each validator writes accepted text back into
 * the fields and arrays, and the read-only properties expose them after the dialog closes with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Units;
using QUATETRA.Common;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Summary description for CInjectionRangePropertiesForm.
	/// </summary>
	public class CInjectionRangePropertiesForm : CForm
	{
		//	overview column indexes
		const int	OVERVIEW_SIGNAL_COLUMN									= 0;
		/// <summary>
		/// Column of the settings grid holding the active-level combo cell, read back by the
		/// per-row ValidateOverview.
		/// </summary>
		const int	OVERVIEW_ACTIVE_LEVEL_COLUMN							= 1;
		/// <summary>
		/// Column of the settings grid holding the polarity combo cell.
		/// </summary>
		const int	OVERVIEW_POLARITY_COLUMN								= 2;

		//	unipolar column indexes
		const int	UNIPOLAR_SIGNAL_COLUMN									= 0;
		/// <summary>
		/// Unipolar grid column whose text becomes m_astrLowToHighThresholds[row] once it parses as
		/// a float.
		/// </summary>
		const int	UNIPOLAR_LOW_TO_HIGH_COLUMN								= 1;
		/// <summary>
		/// Unipolar grid column whose text becomes m_astrHighToLowThresholds[row] once it parses as
		/// a float.
		/// </summary>
		const int	UNIPOLAR_HIGH_TO_LOW_COLUMN								= 2;

		//	bipolar column indexes
		const int	BIPOLAR_SIGNAL_COLUMN									= 0;
		/// <summary>
		/// Bipolar grid columns 1 to 4 map in order to m_astrActiveStart, m_astrActiveDetection,
		/// m_astrInactiveDetection and m_astrInactiveThreshold, and ValidateBipolar checks them in
		/// that order.
		/// </summary>
		const int	BIPOLAR_ACTIVE_START_COLUMN								= 1;
		const int	BIPOLAR_ACTIVE_DETECTION_COLUMN							= 2;
		const int	BIPOLAR_INACTIVE_DETECTION_COLUMN						= 3;
		const int	BIPOLAR_INACTIVE_THRESHOLD_COLUMN						= 4;

		/// <summary>
		/// Row count given to all three grids, and the number of entries each per-signal array is
		/// indexed over, from 0 to this count minus one.
		/// </summary>
		int							m_iTestObjectsSupported					= 0;
		/// <summary>
		/// Range values are kept as the text the user typed; ValidateRanges replaces a start/end
		/// pair only after that pair passes the ordering check.
		/// </summary>
		string						m_strPilot1Start						= "";
		string						m_strPilot1End							= "";
		string						m_strPilot2Start						= "";
		string						m_strPilot2End							= "";
		string						m_strMainStart							= "";
		string						m_strMainEnd							= "";
		string						m_strPost1Start							= "";
		string						m_strPost1End							= "";
		string						m_strPost2Start							= "";
		string						m_strPost2End							= "";

		/// <summary>
		/// Item lists for the combo cells in the settings grid; one list is shared by every row's
		/// active-level cell.
		/// </summary>
		string[]					m_astrActiveLevelChoices				= null;
		string[]					m_astrPolarityChoices					= null;
		
		/// <summary>
		/// Per-signal current values, indexed by grid row. These are stored by reference, so
		/// ValidateOverview writes straight into the arrays the caller passed.
		/// </summary>
		string[]					m_astrActiveLevels						= null;
		string[]					m_astrPolarity							= null;

		/// <summary>
		/// Unit type to preselect; if the unit-type list does not contain it, the first entry is
		/// chosen instead.
		/// </summary>
		string						m_strThresholdUnitType					= "";
		string						m_strThresholdUnit						= "";

		/// <summary>
		/// Prefix for the signal names in column 0 of every grid; row ii shows the prefix followed
		/// by ii + 1, so a prefix X gives X1, X2 and so on.
		/// </summary>
		string						m_strTestObjectName						= "";

		/// <summary>
		/// Unipolar threshold texts per signal, overwritten row by row by ValidateUnipolar.
		/// </summary>
		string[]					m_astrLowToHighThresholds				= null;
		string[]					m_astrHighToLowThresholds				= null;

		/// <summary>
		/// Bipolar threshold texts per signal, overwritten row by row by ValidateBipolar.
		/// </summary>
		string[]					m_astrActiveStart						= null;
		string[]					m_astrActiveDetection					= null;
		string[]					m_astrInactiveDetection					= null;
		string[]					m_astrInactiveThreshold					= null;

		/// <summary>
		/// Source of the unit types and of each type's unit list, used to fill both threshold unit
		/// combos.
		/// </summary>
		CUnits						m_units									= null;
		private System.Windows.Forms.Panel pnlAll;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlTopLeft;
		private System.Windows.Forms.Panel pnlTopRight;
		private System.Windows.Forms.GroupBox grpRanges;
		private System.Windows.Forms.GroupBox grpThresholds;
		private System.Windows.Forms.Panel pnlThresholds;
		private System.Windows.Forms.Label lblThresholdUnit;
		private System.Windows.Forms.ComboBox cmbThresholdUnitTypes;
		private System.Windows.Forms.ComboBox cmbThresholdUnits;
		private System.Windows.Forms.Label lblThresholdUnits;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpUnipolar;
		/// <summary>
		/// Grid for the unipolar thresholds; it lives on the first tab, and the validators switch
		/// to that tab before pointing at a bad cell.
		/// </summary>
		private FarPoint.Win.Spread.FpSpread fpUnipolarThresholds;
		private System.Windows.Forms.TabPage tpBipolar;
		private FarPoint.Win.Spread.FpSpread fpBipolarThresholds;
		private FarPoint.Win.Spread.SheetView fpUnipolarThresholds_Sheet1;
		private FarPoint.Win.Spread.SheetView fpBipolarThresholds_Sheet1;
		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.Label lblPost1;
		private System.Windows.Forms.Label lblPost2;
		private System.Windows.Forms.GroupBox grpSettings;
		/// <summary>
		/// Grid for active level and polarity per signal, one row per test object.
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
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Every per-signal array argument must hold at least iTestObjectsSupported entries,
		/// because the fill methods index them by row.
		/// </summary>
		public CInjectionRangePropertiesForm(Icon icon, string strText, string strTestObjectName, int iTestObjectsSupported, string strPilot1Start, string strPilot1End, string strPilot2Start, string strPilot2End, string strMainStart, string strMainEnd, string strPost1Start, string strPost1End, string strPost2Start, string strPost2End, string[] astrActiveLevels, string[] astrActiveLevelChoices, string[] astrPolarity, string[] astrPolarityChoices, string strThresholdUnitType, string strThresholdUnit, string[] astrLowToHighThresholds, string[] astrHighToLowThresholds, string[] astrActiveStart, string[] astrActiveDetection, string[] astrInactiveDetection, string[] astrInactiveThreshold, CUnits units) : base(icon)
		{
			//
			// Required for Windows Form Designer support
			//
			try
			{
				// Runs first so that every control exists before the Update methods below write
				// into them.
				InitializeComponent();
				
				//	initialize variables
				this.Text											= strText;
				m_strTestObjectName									= strTestObjectName;
				m_iTestObjectsSupported								= iTestObjectsSupported;
				m_astrActiveLevelChoices							= astrActiveLevelChoices;
				m_astrPolarityChoices								= astrPolarityChoices;
				m_strPilot1Start									= strPilot1Start;
				m_strPilot1End										= strPilot1End;
				m_strPilot2Start									= strPilot2Start;
				m_strPilot2End										= strPilot2End;
				m_strMainStart										= strMainStart;
				m_strMainEnd										= strMainEnd;
				m_strPost1Start										= strPost1Start;
				m_strPost1End										= strPost1End;
				m_strPost2Start										= strPost2Start;
				m_strPost2End										= strPost2End;
				m_astrActiveLevels									= astrActiveLevels;
				m_astrPolarity										= astrPolarity;
				m_strThresholdUnitType								= strThresholdUnitType;
				// Set before UpdateThresholdUnits runs, because selecting a unit type there fires
				// the handler that looks for this unit in the new unit list.
				m_strThresholdUnit									= strThresholdUnit;
				m_astrLowToHighThresholds							= astrLowToHighThresholds;
				m_astrHighToLowThresholds							= astrHighToLowThresholds;
				m_astrActiveStart									= astrActiveStart;
				m_astrActiveDetection								= astrActiveDetection;
				m_astrInactiveDetection								= astrInactiveDetection;
				m_astrInactiveThreshold								= astrInactiveThreshold;
				m_units												= units;

				// A missing units object is reported, and Close is requested on the form.
				if (m_units == null)
				{
					MessageBox.Show(this, "Null Reference Passed: CUnits", "CStartAndDurationEventPropertesForm", MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.Close();
				}

				//	update ranges
				UpdateRanges();

				//	update overview
				UpdateOverview();

				//	update threshold units
				UpdateThresholdUnits();

				//	update unipolar thresholds
				UpdateUnipolarThresholds();

				//	update bipolar thresholds
				UpdateBipolarThresholds();
			}
			catch (Exception ex)
			{
				// Any exception from the stored assignments or fill steps is shown with its full
				// text, and construction still completes.
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer-created components only on an explicit dispose; the base class
			// disposes the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer Generated Code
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
			this.cmbThresholdUnits = new System.Windows.Forms.ComboBox();
			this.lblThresholdUnits = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpUnipolar = new System.Windows.Forms.TabPage();
			this.fpUnipolarThresholds = new FarPoint.Win.Spread.FpSpread();
			this.fpUnipolarThresholds_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.tpBipolar = new System.Windows.Forms.TabPage();
			this.fpBipolarThresholds = new FarPoint.Win.Spread.FpSpread();
			this.fpBipolarThresholds_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.lblThresholdUnit = new System.Windows.Forms.Label();
			this.cmbThresholdUnitTypes = new System.Windows.Forms.ComboBox();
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
			this.tpBipolar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds_Sheet1)).BeginInit();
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
			this.grpCommands.Location = new System.Drawing.Point(548, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 460);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Location = new System.Drawing.Point(8, 428);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 463);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(640, 22);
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
			this.pnlAll.Size = new System.Drawing.Size(540, 452);
			this.pnlAll.TabIndex = 2;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.grpThresholds);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBottom.DockPadding.All = 4;
			this.pnlBottom.Location = new System.Drawing.Point(0, 208);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(540, 244);
			this.pnlBottom.TabIndex = 2;
			// 
			// grpThresholds
			// 
			this.grpThresholds.Controls.Add(this.pnlThresholds);
			this.grpThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpThresholds.Location = new System.Drawing.Point(4, 4);
			this.grpThresholds.Name = "grpThresholds";
			this.grpThresholds.Size = new System.Drawing.Size(532, 236);
			this.grpThresholds.TabIndex = 0;
			this.grpThresholds.TabStop = false;
			this.grpThresholds.Text = "Thresholds";
			// 
			// pnlThresholds
			// 
			this.pnlThresholds.Controls.Add(this.cmbThresholdUnits);
			this.pnlThresholds.Controls.Add(this.lblThresholdUnits);
			this.pnlThresholds.Controls.Add(this.tabControl1);
			this.pnlThresholds.Controls.Add(this.lblThresholdUnit);
			this.pnlThresholds.Controls.Add(this.cmbThresholdUnitTypes);
			this.pnlThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlThresholds.DockPadding.Top = 32;
			this.pnlThresholds.Location = new System.Drawing.Point(3, 16);
			this.pnlThresholds.Name = "pnlThresholds";
			this.pnlThresholds.Size = new System.Drawing.Size(526, 217);
			this.pnlThresholds.TabIndex = 0;
			// 
			// cmbThresholdUnits
			// 
			this.cmbThresholdUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbThresholdUnits.Location = new System.Drawing.Point(252, 4);
			this.cmbThresholdUnits.Name = "cmbThresholdUnits";
			this.cmbThresholdUnits.Size = new System.Drawing.Size(121, 21);
			this.cmbThresholdUnits.Sorted = true;
			this.cmbThresholdUnits.TabIndex = 7;
			this.cmbThresholdUnits.SelectedIndexChanged += new System.EventHandler(this.cmbThresholdUnits_SelectedIndexChanged);
			// 
			// lblThresholdUnits
			// 
			this.lblThresholdUnits.Location = new System.Drawing.Point(4, 4);
			this.lblThresholdUnits.Name = "lblThresholdUnits";
			this.lblThresholdUnits.Size = new System.Drawing.Size(56, 21);
			this.lblThresholdUnits.TabIndex = 6;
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
			this.tabControl1.Size = new System.Drawing.Size(526, 185);
			this.tabControl1.TabIndex = 5;
			// 
			// tpUnipolar
			// 
			this.tpUnipolar.Controls.Add(this.fpUnipolarThresholds);
			this.tpUnipolar.Location = new System.Drawing.Point(4, 22);
			this.tpUnipolar.Name = "tpUnipolar";
			this.tpUnipolar.Size = new System.Drawing.Size(518, 159);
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
			this.fpUnipolarThresholds.Size = new System.Drawing.Size(518, 159);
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
			this.tpBipolar.Size = new System.Drawing.Size(518, 159);
			this.tpBipolar.TabIndex = 1;
			this.tpBipolar.Text = "Bipolar";
			this.tpBipolar.Visible = false;
			// 
			// fpBipolarThresholds
			// 
			this.fpBipolarThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpBipolarThresholds.EditModePermanent = true;
			this.fpBipolarThresholds.EditModeReplace = true;
			this.fpBipolarThresholds.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
			this.fpBipolarThresholds.Location = new System.Drawing.Point(0, 0);
			this.fpBipolarThresholds.Name = "fpBipolarThresholds";
			this.fpBipolarThresholds.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																							 this.fpBipolarThresholds_Sheet1});
			this.fpBipolarThresholds.Size = new System.Drawing.Size(518, 159);
			this.fpBipolarThresholds.TabIndex = 0;
			this.fpBipolarThresholds.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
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
			// lblThresholdUnit
			// 
			this.lblThresholdUnit.Location = new System.Drawing.Point(196, 4);
			this.lblThresholdUnit.Name = "lblThresholdUnit";
			this.lblThresholdUnit.Size = new System.Drawing.Size(56, 21);
			this.lblThresholdUnit.TabIndex = 9;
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
			this.cmbThresholdUnitTypes.TabIndex = 8;
			this.cmbThresholdUnitTypes.SelectedIndexChanged += new System.EventHandler(this.cmbThresholdUnitTypes_SelectedIndexChanged);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 200);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(540, 8);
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
			this.pnlTop.Size = new System.Drawing.Size(540, 200);
			this.pnlTop.TabIndex = 0;
			// 
			// pnlTopRight
			// 
			this.pnlTopRight.Controls.Add(this.grpSettings);
			this.pnlTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTopRight.DockPadding.All = 4;
			this.pnlTopRight.Location = new System.Drawing.Point(200, 0);
			this.pnlTopRight.Name = "pnlTopRight";
			this.pnlTopRight.Size = new System.Drawing.Size(340, 200);
			this.pnlTopRight.TabIndex = 2;
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.fpSettings);
			this.grpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpSettings.Location = new System.Drawing.Point(4, 4);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.Size = new System.Drawing.Size(332, 192);
			this.grpSettings.TabIndex = 2;
			this.grpSettings.TabStop = false;
			this.grpSettings.Text = "Settings";
			// 
			// fpSettings
			// 
			this.fpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpSettings.EditModePermanent = true;
			this.fpSettings.EditModeReplace = true;
			this.fpSettings.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
			this.fpSettings.Location = new System.Drawing.Point(3, 16);
			this.fpSettings.Name = "fpSettings";
			this.fpSettings.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																					this.fpSettings_Sheet1});
			this.fpSettings.Size = new System.Drawing.Size(326, 173);
			this.fpSettings.TabIndex = 1;
			this.fpSettings.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
			// 
			// fpSettings_Sheet1
			// 
			this.fpSettings_Sheet1.Reset();
			this.fpSettings_Sheet1.ColumnCount = 3;
			this.fpSettings_Sheet1.RowCount = 0;
			this.fpSettings_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpSettings_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpSettings_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Active Level";
			this.fpSettings_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "Polarity";
			this.fpSettings_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
			this.fpSettings_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpSettings_Sheet1.Columns.Get(0).Locked = true;
			this.fpSettings_Sheet1.Columns.Get(0).Width = 78F;
			this.fpSettings_Sheet1.Columns.Get(1).Label = "Active Level";
			this.fpSettings_Sheet1.Columns.Get(1).Width = 78F;
			this.fpSettings_Sheet1.Columns.Get(2).Label = "Polarity";
			this.fpSettings_Sheet1.Columns.Get(2).Width = 78F;
			this.fpSettings_Sheet1.RowHeader.Visible = false;
			this.fpSettings_Sheet1.SheetName = "Sheet1";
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
			this.btnOK.Location = new System.Drawing.Point(8, 396);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CInjectionRangePropertiesForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(640, 485);
			this.Controls.Add(this.pnlAll);
			this.Name = "CInjectionRangePropertiesForm";
			this.Text = "Injection Event Properties";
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
			this.tpBipolar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpBipolarThresholds_Sheet1)).EndInit();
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

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the bipolar Active Detection
		/// cell text of each row.
		/// </summary>
		public string[] ActiveDetection
		{
			get
			{
				return m_astrActiveDetection;
			}

		}

		/// <summary>
		/// Returns the array passed in; ValidateOverview fills it with each row's active-level cell
		/// text.
		/// </summary>
		public string[] ActiveLevels
		{
			get
			{
				return m_astrActiveLevels;
			}

		}

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the bipolar Active Start
		/// cell text of each row.
		/// </summary>
		public string[] ActiveStart
		{
			get
			{
				return m_astrActiveStart;
			}

		}

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the unipolar High To Low
		/// cell text of each row.
		/// </summary>
		public string[] HighToLowThresholds
		{
			get
			{
				return m_astrHighToLowThresholds;
			}

		}

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the bipolar Inactive
		/// Detection cell text of each row.
		/// </summary>
		public string[] InactiveDetection
		{
			get
			{
				return m_astrInactiveDetection;
			}

		}

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the bipolar Inactive
		/// Threshold cell text of each row.
		/// </summary>
		public string[] InactiveThreshold
		{
			get
			{
				return m_astrInactiveThreshold;
			}

		}

		/// <summary>
		/// Returns the array passed in; after a successful OK it holds the unipolar Low To High
		/// cell text of each row.
		/// </summary>
		public string[] LowToHighThresholds
		{
			get
			{
				return m_astrLowToHighThresholds;
			}

		}

		/// <summary>
		/// Returns the array passed in; ValidateOverview fills it with each row's polarity cell
		/// text.
		/// </summary>
		public string[] Polarity
		{
			get
			{
				return m_astrPolarity;
			}

		}

		/// <summary>
		/// Reads the combo's current text rather than a stored field, so it reflects the selection
		/// at the moment of the call.
		/// </summary>
		public string ThresholdUnits
		{
			get
			{
				return cmbThresholdUnits.Text;
			}

		}

		/// <summary>
		/// Reads the unit-type combo's current text directly.
		/// </summary>
		public string ThresholdUnitType
		{
			get
			{
				return cmbThresholdUnitTypes.Text;
			}

		}

		/// <summary>
		/// Copies the ten stored range strings into their text boxes. No check runs here; the
		/// boxes' Validating handlers check them only when focus leaves a box.
		/// </summary>
		private void UpdateRanges()
		{
			try
			{
				//	update pilot1
				txtPilot1Start.Text						= m_strPilot1Start;
				txtPilot1End.Text						= m_strPilot1End;
				
				//	update pilot2
				txtPilot2Start.Text						= m_strPilot2Start;
				txtPilot2End.Text						= m_strPilot2End;

				//	update main
				txtMainStart.Text						= m_strMainStart;
				txtMainEnd.Text							= m_strMainEnd;

				//	update post1
				txtPost1Start.Text						= m_strPost1Start;
				txtPost1End.Text						= m_strPost1End;

				//	update post2
				txtPost2Start.Text						= m_strPost2Start;
				txtPost2End.Text						= m_strPost2End;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds one settings row per test object. The name goes in column 0, and the active level
		/// and polarity go in combo cells preset to the caller's values. Column 0 is then locked so
		/// that only the two combo columns can be edited.
		/// </summary>
		private void UpdateOverview()
		{
			try
			{
				//	set the size of the overview spreadsheet based on the number 
				//	of supported test objects
				fpSettings.ActiveSheet.Rows.Count							=  m_iTestObjectsSupported;

				//	create cell types
				FarPoint.Win.Spread.CellType.TextCellType		ctText		= new FarPoint.Win.Spread.CellType.TextCellType();
				ctText.CharacterSet											= FarPoint.Win.Spread.CellType.CharacterSet.Unicode;
				FarPoint.Win.Spread.CellType.ComboBoxCellType	ctCombo		= null;

				// A single combo cell type is created and assigned to every row, so all rows offer
				// the same active-level choices.
				ctCombo														= new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				ctCombo.Items												= m_astrActiveLevelChoices;

				FarPoint.Win.Spread.CellType.ComboBoxCellType	ctCombo2	= null;
				ctCombo2													= new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				ctCombo2.Items												= m_astrPolarityChoices;

				//	fill in the appropriate values
				for (int ii = 0; ii < m_iTestObjectsSupported; ii++)
				{
					//	add the signal Names
					fpSettings.ActiveSheet.Cells[ii, 0].Text			= string.Format("{0}{1}", m_strTestObjectName, ii + 1);

					//	add the active levels
					fpSettings.ActiveSheet.Cells[ii, 1].CellType		= ctCombo;
					// The cell text is set to the stored value as is; it does not have to appear
					// in the choice list.
					fpSettings.ActiveSheet.Cells[ii, 1].Text			= m_astrActiveLevels[ii];

					//	add the polarity
					fpSettings.ActiveSheet.Cells[ii, 2].CellType		= ctCombo2;
					fpSettings.ActiveSheet.Cells[ii, 2].Text			= m_astrPolarity[ii];
				}

				//	lock the first column
				fpSettings.ActiveSheet.Columns[0].Locked					= true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Fills the unit-type combo from CUnits and picks the stored type or the first one.
		/// Because the combo is sorted, index 0 is the first type alphabetically, not the first one
		/// returned.
		/// </summary>
		private void UpdateThresholdUnits()
		{
			try
			{
				ArrayList						aTypes							= m_units.GetUnitTypes();

				//	add unit types
				for (int ii = 0; ii < aTypes.Count; ii++)
				{
					cmbThresholdUnitTypes.Items.Add(aTypes[ii].ToString());
				}

				// An exact string match is needed; on any difference the first sorted type is
				// used.
				if (cmbThresholdUnitTypes.Items.Contains(m_strThresholdUnitType))
				{
					// Changing the selection raises cmbThresholdUnitTypes_SelectedIndexChanged,
					// which fills the unit combo; this is how the unit list gets its items.
					cmbThresholdUnitTypes.SelectedItem				= m_strThresholdUnitType;
				}
				else
				{
					//	select the first unit type
					cmbThresholdUnitTypes.SelectedIndex				= 0;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds one unipolar row per test object, with both threshold columns as text cells
		/// seeded from the stored arrays.
		/// </summary>
		private void UpdateUnipolarThresholds()
		{
			try
			{
				//	create cell types
				FarPoint.Win.Spread.CellType.TextCellType		ctText		= new FarPoint.Win.Spread.CellType.TextCellType();
				ctText.CharacterSet											= FarPoint.Win.Spread.CellType.CharacterSet.Unicode;

				
				//	populate the test object rows
				fpUnipolarThresholds.ActiveSheet.Rows.Count					= m_iTestObjectsSupported;
				// Each row needs an entry in both unipolar arrays; a short array throws here, and
				// the catch below leaves the remaining rows blank.
				for (int ii = 0; ii < m_iTestObjectsSupported; ii++)
				{
					//	populate the signal names
					fpUnipolarThresholds.ActiveSheet.Cells[ii, 0].Text		= string.Format("{0}{1}", m_strTestObjectName, ii + 1);

					//	populate low to high thresholds
					fpUnipolarThresholds.ActiveSheet.Cells[ii, 1].CellType	= ctText;
					fpUnipolarThresholds.ActiveSheet.Cells[ii, 1].Text		= m_astrLowToHighThresholds[ii];

					//	populate high to low thresholds
					fpUnipolarThresholds.ActiveSheet.Cells[ii, 2].CellType	= ctText;
					fpUnipolarThresholds.ActiveSheet.Cells[ii, 2].Text		= m_astrHighToLowThresholds[ii];
				}

				//	lock the first column 
				fpUnipolarThresholds.ActiveSheet.Columns[0].Locked			= true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds one bipolar row per test object, with four text-cell threshold columns seeded
		/// from the four stored arrays.
		/// </summary>
		private void UpdateBipolarThresholds()
		{
			try
			{
				//	create cell types
				FarPoint.Win.Spread.CellType.TextCellType		ctText		= new FarPoint.Win.Spread.CellType.TextCellType();
				ctText.CharacterSet											= FarPoint.Win.Spread.CellType.CharacterSet.Unicode;

				
				//	populate the test object rows
				fpBipolarThresholds.ActiveSheet.Rows.Count					= m_iTestObjectsSupported;
				// Each row reads index ii from all four bipolar arrays, so each must hold at least
				// m_iTestObjectsSupported entries.
				for (int ii = 0; ii < m_iTestObjectsSupported; ii++)
				{
					//	populate the signal names
					fpBipolarThresholds.ActiveSheet.Cells[ii, 0].Text		= string.Format("{0}{1}", m_strTestObjectName, ii + 1);

					//	populate active thresholds
					fpBipolarThresholds.ActiveSheet.Cells[ii, 1].CellType	= ctText;
					fpBipolarThresholds.ActiveSheet.Cells[ii, 1].Text		= m_astrActiveStart[ii];

					fpBipolarThresholds.ActiveSheet.Cells[ii, 2].CellType	= ctText;
					fpBipolarThresholds.ActiveSheet.Cells[ii, 2].Text		= m_astrActiveDetection[ii];

					//	populate inactive thresholds
					fpBipolarThresholds.ActiveSheet.Cells[ii, 3].CellType	= ctText;
					fpBipolarThresholds.ActiveSheet.Cells[ii, 3].Text		= m_astrInactiveDetection[ii];

					fpBipolarThresholds.ActiveSheet.Cells[ii, 4].CellType	= ctText;
					fpBipolarThresholds.ActiveSheet.Cells[ii, 4].Text		= m_astrInactiveThreshold[ii];
				}

				//	lock the first column 
				fpBipolarThresholds.ActiveSheet.Columns[0].Locked			= true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs the four validators in sequence and stops at the first one returning false. Earlier
		/// validators have already written their accepted values into the fields, so a later
		/// failure leaves a partly updated state while the dialog stays open.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				//	validate ranges
				if (ValidateRanges())
				{
					//	validate overview
					if (ValidateOverview())
					{
						//	validate unipolar
						if (ValidateUnipolar())
						{
							//	validate bipolar
							if (ValidateBipolar())
							{
								//	set dialog result and close form
								this.DialogResult								= DialogResult.OK;
								// DialogResult is set before Close so the caller sees OK; any
								// exception leaves the dialog open with the result unchanged.
								this.Close();
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Checks the five ranges in display order, requiring each end to be strictly greater than
		/// its start. For example, start 10 with end 10 is rejected, and start -20 with end 15 is
		/// accepted. The -360 to 540 bounds are not checked again here. Text that float.Parse
		/// cannot read throws into the catch below.
		/// </summary>
		private bool ValidateRanges()
		{
			try
			{
				//	validate pilot1 range
				float							fStartAngle						= float.Parse(txtPilot1Start.Text);
				float							fEndAngle						= float.Parse(txtPilot1End.Text);

				// An equal end and start counts as invalid, as does an end before the start.
				if (fEndAngle <= fStartAngle)
				{
					MessageBox.Show("Pilot end angle must be greater than start angle", "Invalid Pilot Range", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Stored only after this pair passes, so a later failing range leaves the earlier
				// pairs already updated.
				m_strPilot1Start								= txtPilot1Start.Text;
				m_strPilot1End									= txtPilot1End.Text;

				//	validate pilot2 range
				fStartAngle										= float.Parse(txtPilot2Start.Text);
				fEndAngle										= float.Parse(txtPilot2End.Text);

				if (fEndAngle <= fStartAngle)
				{
					MessageBox.Show("Pre end angle must be greater than start angle", "Invalid Pre Range", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				m_strPilot2Start								= txtPilot2Start.Text;
				m_strPilot2End									= txtPilot2End.Text;

				//	validate main range
				fStartAngle										= float.Parse(txtMainStart.Text);
				fEndAngle										= float.Parse(txtMainEnd.Text);

				if (fEndAngle <= fStartAngle)
				{
					MessageBox.Show("Main end angle must be greater than start angle", "Invalid Main Range", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Main's text is stored only after its end is confirmed greater than its start.
				m_strMainStart									= txtMainStart.Text;
				m_strMainEnd									= txtMainEnd.Text;

				//	validate post1 range
				fStartAngle										= float.Parse(txtPost1Start.Text);
				fEndAngle										= float.Parse(txtPost1End.Text);

				if (fEndAngle <= fStartAngle)
				{
					MessageBox.Show("Post1 end angle must be greater than start angle", "Invalid Post1 Range", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Post1's pair is kept only after passing the same strict ordering test.
				m_strPost1Start									= txtPost1Start.Text;
				m_strPost1End									= txtPost1End.Text;

				//	validate post2 range
				fStartAngle										= float.Parse(txtPost2Start.Text);
				fEndAngle										= float.Parse(txtPost2End.Text);

				if (fEndAngle <= fStartAngle)
				{
					MessageBox.Show("Post2 end angle must be greater than start angle", "Invalid Post2 Range", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Post2 is the last pair; reaching here means all five ranges passed and the
				// method returns true.
				m_strPost2Start									= txtPost2Start.Text;
				m_strPost2End									= txtPost2End.Text;

			}
			catch (Exception ex)
			{
				// A parse failure lands here, and after the message the method returns false so
				// the dialog stays open.
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A parse failure lands in the catch, which shows the message; returning false
				// here keeps the dialog open.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Walks every settings row and copies its combo cell texts into the arrays.
		/// </summary>
		private bool ValidateOverview()
		{
			try
			{
				//	validate each row of the overview
				for (int ii = 0; ii < fpSettings.ActiveSheet.Rows.Count; ii++)
				{
					// The per-row overload returns true on every path, so this loop completes for
					// all rows.
					if (!ValidateOverview(ii))
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Also reached after an exception, which is reported but not turned into a failure.
			return true;
		}

		/// <summary>
		/// Copies the row's active-level and polarity cell text into the stored arrays at the same
		/// index, without comparing it to the choice lists.
		/// </summary>
		private bool ValidateOverview(int iRow)
		{
			try
			{
				m_astrActiveLevels[iRow]									= fpSettings.ActiveSheet.Cells[iRow, OVERVIEW_ACTIVE_LEVEL_COLUMN].Text;
				m_astrPolarity[iRow]										= fpSettings.ActiveSheet.Cells[iRow, OVERVIEW_POLARITY_COLUMN].Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		
			return true;
		}

		/// <summary>
		/// Validates the unipolar rows from top to bottom and stops at the first row that returns
		/// false.
		/// </summary>
		private bool ValidateUnipolar()
		{
			try
			{
				//	validate each row of the unipolar thresholds
				for (int ii = 0; ii < fpUnipolarThresholds.ActiveSheet.Rows.Count; ii++)
				{
					if (!ValidateUnipolar(ii))
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions from the row loop are shown, and the method still returns true.
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			return true;
		}

		/// <summary>
		/// Accepts a cell when float.Parse, which uses the current culture, can read it. For
		/// example, "2.5" passes, while an empty cell or "abc" fails. No range is enforced, and the
		/// parsed value is discarded.
		/// </summary>
		private bool ValidateUnipolar(int iRow)
		{
			try
			{
				string					strLowToHigh								= fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff										= float.Parse(strLowToHigh);
				}
				catch
				{
					// Before the message appears, the unipolar tab is shown and the bad cell is
					// made active, so the user sees which cell to correct.
					tabControl1.SelectedTab							= tpUnipolar;
					fpUnipolarThresholds.Focus();	
					fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid Low To High Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Low To High is stored before High To Low is checked, so a row failing on its
				// second column still keeps its first.
				m_astrLowToHighThresholds[iRow]						= strLowToHigh;

				string					strHighToLow								= fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff										= float.Parse(strHighToLow);
				}
				catch
				{
					tabControl1.SelectedTab							= tpUnipolar;
					fpUnipolarThresholds.Focus();	
					fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid High To Low Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				m_astrHighToLowThresholds[iRow]						= strHighToLow;		
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return true;
		}

		/// <summary>
		/// Validates the bipolar rows from top to bottom and stops at the first failing row.
		/// </summary>
		private bool ValidateBipolar()
		{
			try
			{
				//	validate each row of the bipolar thresholds
				for (int ii = 0; ii < fpBipolarThresholds.ActiveSheet.Rows.Count; ii++)
				{
					if (!ValidateBipolar(ii))
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return true;
		}

		/// <summary>
		/// Accepts Post2's end only if it parses and lies within -360 to 540 inclusive; for
		/// example, 540 passes and 540.5 fails. An out-of-range value is thrown so that it shares
		/// the parse-failure catch. Setting e.Cancel keeps focus in the box.
		/// </summary>
		private void txtPost2End_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate post2 end
					float							fValue							= float.Parse(txtPost2End.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						// Thrown only to jump to the catch below, where it is handled the same way
						// as unparsable text.
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Post2 Range End Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same -360 to 540 inclusive check for Post2's start. The Cancel button has
		/// CausesValidation turned off, so leaving through Cancel does not run this handler.
		/// </summary>
		private void txtPost2Start_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate post2 start
					float							fValue							= float.Parse(txtPost2Start.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Post2 Range Start Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same inclusive -360 to 540 check, applied to Post1's end box.
		/// </summary>
		private void txtPost1End_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate post1 end
					float							fValue							= float.Parse(txtPost1End.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Post1 Range End Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}		
		}

		/// <summary>
		/// Same inclusive -360 to 540 check, applied to Post1's start box.
		/// </summary>
		private void txtPost1Start_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate post1 start
					float							fValue							= float.Parse(txtPost1Start.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Post1 Range Start Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same inclusive -360 to 540 check, applied to Main's end box.
		/// </summary>
		private void txtMainEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate main end
					float							fValue							= float.Parse(txtMainEnd.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Main Range End Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same inclusive -360 to 540 check, applied to Main's start box.
		/// </summary>
		private void txtMainStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate main start
					float							fValue							= float.Parse(txtMainStart.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Main Range Start Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}			
		}

		/// <summary>
		/// Wired to txtPilot2End in InitializeComponent; it applies the inclusive -360 to 540 check
		/// to that box.
		/// </summary>
		private void txtPreEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate pre end
					float							fValue							= float.Parse(txtPilot2End.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Pre Range End Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wired to txtPilot2Start; it applies the same inclusive -360 to 540 check.
		/// </summary>
		private void txtPreStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate pre start
					float							fValue							= float.Parse(txtPilot2Start.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Pre Range Start Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
 
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wired to txtPilot1End; it applies the inclusive -360 to 540 check.
		/// </summary>
		private void txtPilotEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate pilot end
					float							fValue							= float.Parse(txtPilot1End.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Pilot Range End Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}

		/// <summary>
		/// Wired to txtPilot1Start; it applies the inclusive -360 to 540 check. Each of these
		/// handlers checks only its own box, so start/end ordering is left to ValidateRanges.
		/// </summary>
		private void txtPilotStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				try
				{
					//	validate pilot start
					float							fValue							= float.Parse(txtPilot1Start.Text);

					//	validate range
					if ((fValue < -360F) || (fValue > 540F))
					{
						throw new ArgumentOutOfRangeException ();
					}
				}
				catch 
				{
					MessageBox.Show("Please enter a number between -360 and 540.", "Invalid Pilot Range Start Angle", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.Cancel								= true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Remembers the chosen unit so that, when the unit type changes, the same unit is picked
		/// again if the new type's list contains it.
		/// </summary>
		private void cmbThresholdUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				//	update threshold unit
				m_strThresholdUnit									= cmbThresholdUnits.Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Rebuilds the unit combo for the selected unit type and selects the remembered unit, or
		/// the first sorted unit if it is absent. Selecting an item raises
		/// cmbThresholdUnits_SelectedIndexChanged, which updates m_strThresholdUnit. An empty
		/// collection makes SelectedIndex 0 throw, and the error is shown below.
		/// </summary>
		private void cmbThresholdUnitTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				//	lookup the appropriate unit collection
				CUnitConversionCollection		collection					= m_units.GetUnitType(cmbThresholdUnitTypes.Text);

				//	clear threshold unit list
				cmbThresholdUnits.Items.Clear();

				//	populate threshold unit list with units from appropriate unit
				//	collection
				for (int ii = 0; ii < collection.Count; ii++)
				{
					// Adds each unit's Name; the combo is sorted, so display order follows the
					// names rather than the collection order.
					cmbThresholdUnits.Items.Add(collection[ii].Name);
				}
					
				// An exact text match keeps the previous unit when it exists in the new type's
				// list.
				if (cmbThresholdUnits.Items.Contains(m_strThresholdUnit))
				{
					cmbThresholdUnits.SelectedItem				= m_strThresholdUnit;
				}
				else
				{
					//	select the first unit in the collection
					cmbThresholdUnits.SelectedIndex				= 0;
				}

				//	update threshold unit type
				m_strThresholdUnitType							= cmbThresholdUnits.Text;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}		
		}
		
		/// <summary>
		/// Checks the four bipolar columns of one row in column order. Each cell must parse as a
		/// float and is stored as soon as it passes. The first bad cell switches to the bipolar
		/// tab, activates that cell, shows a message and returns false, leaving the earlier columns
		/// of the row already stored.
		/// </summary>
		private bool ValidateBipolar(int iRow)
		{
			try
			{
				//	active start
				string					strActiveStart										= fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_ACTIVE_START_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff															= float.Parse(strActiveStart);
				}
				catch
				{
					// The tab is switched first so that the focus and active-cell calls act on a
					// visible grid.
					tabControl1.SelectedTab												= tpBipolar;
					fpBipolarThresholds.Focus();	
					fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_ACTIVE_START_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid Active Start Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// Stored right away, before the next column is checked.
				m_astrActiveStart[iRow]												= strActiveStart;

				//	active detection
				string					strActiveDetection									= fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_ACTIVE_DETECTION_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff															= float.Parse(strActiveDetection);
				}
				catch
				{
					tabControl1.SelectedTab												= tpBipolar;
					fpBipolarThresholds.Focus();	
					fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_ACTIVE_DETECTION_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid Active Detection Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// At this point the row's first two bipolar values are committed, even if a later
				// column of the row fails.
				m_astrActiveDetection[iRow]											= strActiveDetection;
									
				//	inactive detection
				string					strInactiveDetection								= fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_INACTIVE_DETECTION_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff															= float.Parse(strInactiveDetection);
				}
				catch
				{
					tabControl1.SelectedTab												= tpBipolar;
					fpBipolarThresholds.Focus();	
					fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_INACTIVE_DETECTION_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Detection Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// The third bipolar value is committed before the inactive threshold column is
				// checked.
				m_astrInactiveDetection[iRow]										= strInactiveDetection;
				
				//	inactive threshold
				string					strInactiveThreshold								= fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_INACTIVE_THRESHOLD_COLUMN].Text;

				try
				{
					//	parse the float to verify it's a number
					float ff															= float.Parse(strInactiveThreshold);
				}
				catch
				{
					tabControl1.SelectedTab												= tpBipolar;
					fpBipolarThresholds.Focus();	
					fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_INACTIVE_THRESHOLD_COLUMN);
					MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Threshold", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return false;
				}

				// All four columns of the row have passed and been stored.
				m_astrInactiveThreshold[iRow]										= strInactiveThreshold;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to WelreNor, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Also returned after an exception, which is reported and not counted as a failure.
			return true;
		}

		/// <summary>
		/// Holds the constructor value until ValidateRanges stores the Main start text after a
		/// passing check.
		/// </summary>
		public string MainStart
		{
			get
			{
				return m_strMainStart;
			}
		}

		/// <summary>
		/// The Main end text as last accepted by ValidateRanges, or the constructor value.
		/// </summary>
		public string MainEnd
		{
			get
			{
				return m_strMainEnd;
			}
		}

		/// <summary>
		/// The Pilot1 start text, updated only when the Pilot1 pair passes ValidateRanges.
		/// </summary>
		public string Pilot1Start
		{
			get
			{
				return m_strPilot1Start;
			}
		}

		/// <summary>
		/// The Pilot1 end text, updated only when the Pilot1 pair passes ValidateRanges.
		/// </summary>
		public string Pilot1End
		{
			get
			{
				return m_strPilot1End;
			}
		}

		/// <summary>
		/// The Pilot2 start text, updated only when the Pilot2 pair passes ValidateRanges.
		/// </summary>
		public string Pilot2Start
		{
			get
			{
				return m_strPilot2Start;
			}
		}

		/// <summary>
		/// The Pilot2 end text, updated only when the Pilot2 pair passes ValidateRanges.
		/// </summary>
		public string Pilot2End
		{
			get
			{
				return m_strPilot2End;
			}
		}

		/// <summary>
		/// The Post1 start text, updated only when the Post1 pair passes ValidateRanges.
		/// </summary>
		public string Post1Start
		{
			get
			{
				return m_strPost1Start;
			}
		}

		/// <summary>
		/// The Post1 end text, updated only when the Post1 pair passes ValidateRanges.
		/// </summary>
		public string Post1End
		{
			get
			{
				return m_strPost1End;
			}
		}

		/// <summary>
		/// The Post2 start text, updated only when the Post2 pair passes ValidateRanges.
		/// </summary>
		public string Post2Start
		{
			get
			{
				return m_strPost2Start;
			}
		}

		/// <summary>
		/// The Post2 end text, updated only when the Post2 pair passes ValidateRanges.
		/// </summary>
		public string Post2End
		{
			get
			{
				return m_strPost2End;
			}
		}
	}
}
