/*
 * Shows per-signal generic event settings in three grids and two unit combo boxes, lets the user
 * edit them, and on OK writes the edited values back into the arrays the caller passed in. The
 * constructor stores the caller's arrays and the units object, then fills the overview grid, the
 * unit combos, the unipolar grid and the bipolar grid in that order. Choosing a unit type refills
 * the unit list from the units object, and the chosen unit is tracked in a field. The OK handler
 * checks the overview, unipolar and bipolar grids in turn, copies each accepted cell back into the
 * shared arrays, and closes with an OK result only when all three pass. The caller then reads the
 * arrays and the selected units through the properties.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.Units;
using FarPoint.Win.Spread.CellType;

namespace QUATETRA.Calculations.StartAndDuration
{
    /// <summary>
    /// This class represents a form with detailed information about generic events.
    /// </summary>
    public class CGenericEventPropertiesForm : CForm
    {
        /// <summary>
        /// Column positions in the overview grid. They must match the three columns built in
        /// InitializeComponent, where column 0 holds the locked signal name.
        /// </summary>
        private const int OVERVIEW_SIGNAL_COLUMN = 0;
        private const int OVERVIEW_ACTIVE_LEVEL_COLUMN = 1;
        private const int OVERVIEW_POLARITY_COLUMN = 2;

        /// <summary>
        /// Column positions in the unipolar threshold grid, matching the three columns built in
        /// InitializeComponent.
        /// </summary>
        private const int UNIPOLAR_SIGNAL_COLUMN = 0;
        private const int UNIPOLAR_LOW_TO_HIGH_COLUMN = 1;
        private const int UNIPOLAR_HIGH_TO_LOW_COLUMN = 2;

        /// <summary>
        /// Column positions in the bipolar threshold grid. Column 0 is the locked signal name, and
        /// ValidateBipolar parses columns 1 to 4 in this left-to-right order.
        /// </summary>
        private const int BIPOLAR_SIGNAL_COLUMN = 0;
        private const int BIPOLAR_ACTIVE_START_COLUMN = 1;
        private const int BIPOLAR_ACTIVE_DETECTION_COLUMN = 2;
        private const int BIPOLAR_INACTIVE_DETECTION_COLUMN = 3;
        private const int BIPOLAR_INACTIVE_THRESHOLD_COLUMN = 4;

        /// <summary>
        /// Prefix for each row's signal label. Row i is labelled with this text followed by i + 1.
        /// </summary>
        private string m_strTestObjectName = "";
        /// <summary>
        /// Number of rows each grid gets. Every per-signal array must hold at least this many
        /// entries, because the fill loops index them from 0 to this count minus 1.
        /// </summary>
        private int m_iTestObjectsSupported = 0;

        /// <summary>
        /// Item lists for the combo cells in the overview's active level and polarity columns.
        /// Every row of a column shares one list.
        /// </summary>
        private string[] m_astrActiveLevelChoices = null;
        private string[] m_astrPolarityChoices = null;

        /// <summary>
        /// These arrays, and those below, are the caller's own array objects held by reference. The
        /// validation methods write accepted cell text straight into them, so the caller sees the
        /// edits whether it reads its own references or the properties.
        /// </summary>
        private string[] m_astrActiveLevels = null;
        private string[] m_astrPolarity = null;

        /// <summary>
        /// The unit type and unit requested by the caller. UpdateThresholdUnits and the unit type
        /// handler use them to preselect combo entries, and the combo handlers overwrite them as
        /// selections change.
        /// </summary>
        private string m_strThresholdUnitType;
        private string m_strThresholdUnit;
        private string[] m_astrLowToHighThresholds = null;
        private string[] m_astrHighToLowThresholds = null;

        private string[] m_astrActiveStart = null;
        private string[] m_astrActiveDetection = null;
        private string[] m_astrInactiveDetection = null;
        private string[] m_astrInactiveThreshold = null;

        /// <summary>
        /// Supplies the unit type names and, for each type, its units. The constructor checks it
        /// for null before the unit combos are filled.
        /// </summary>
        private CUnits m_units = null;

        private System.Windows.Forms.Panel pnlAll;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlGenericEvents;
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
        private Panel pnlThresholds;
        private Label lblThresholdUnits;
        private ComboBox cmbThresholdUnits;
        private ComboBox cmbThresholdUnitTypes;
        private Label lblThresholdUnit;
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The constructor needs to be provided with an icon, a text string, data, and units.
        /// </summary>
        /// <param name="icon">The icon displayed in the upper left hand corner and in the task bar.</param>
        /// <param name="strText">The text displayed in the title bar.</param>
        /// <param name="strTestObjectName">The test object's generic name, ex. "TO".</param>
        /// <param name="iTestObjectsSupported">The number of test object's supported.</param>
        /// <param name="astrActiveLevels">A reference to an array of active levels indexed by the test object's zero relative number.</param>
        /// <param name="astrActiveLevelChoices">A reference to an array of active level choices.</param>
        /// <param name="astrPolarity">A reference to an array of polarity settings indexed by the test objects' zero relative number.</param>
        /// <param name="astrPolarityChoices">A reference to an array of polarity choices.</param>
        /// <param name="strThresholdUnitType">A reference to a string containing the threshold unit type.</param>
        /// <param name="strThresholdUnit">A reference to a string containing the threshold unit.</param>
        /// <param name="astrLowToHighThresholds">A reference to an array of low-->high threshold indexed by the test object's zero relative number.</param>
        /// <param name="astrHighToLowThresholds">A reference to an array of high-->low threshold indexed by the test object's zero relative number.</param>
        /// <param name="astrActiveStart">A reference to an array of active state start values, indexed by the test object's zero relative number.</param>
        /// <param name="astrActiveDetection">A reference to an array of active state detection values, indexed by the test object's zero relative number.</param>
        /// <param name="astrInactiveDetection">A reference to an array of inactive state detection values, index by the test object's zero relative number.</param>
        /// <param name="astrInactiveThreshold">A reference to an array of inactive state threshold values, index by the test object's zero relative number.</param>
        /// <param name="units">The units object.</param>
        public CGenericEventPropertiesForm(Icon icon, string strText, string strTestObjectName, int iTestObjectsSupported,
                                           string[] astrActiveLevels, string[] astrActiveLevelChoices, string[] astrPolarity, string[] astrPolarityChoices,
                                           string strThresholdUnitType, string strThresholdUnit, string[] astrLowToHighThresholds, string[] astrHighToLowThresholds,
                                           string[] astrActiveStart, string[] astrActiveDetection, string[] astrInactiveDetection, string[] astrInactiveThreshold,
                                           CUnits units)
            : base(icon)
        {
            // An exception while building the form is shown in a dialog instead of being thrown,
            // so the form object is still created, possibly with partly filled grids.
            try
            {
                // Must run first, because the Update methods below write into grids and combo
                // boxes that exist only after this call.
                InitializeComponent();

                // Save the data.
                this.Text = strText;
                // Every field is stored before the Update calls, since those calls read these
                // fields.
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

                // If no units object is given, this reports it in a dialog and asks the form to
                // close.
                if (m_units == null)
                {
                    MessageBox.Show(this,
                        "Null Reference Passed: CUnits",
                        "CStartAndDurationEventPropertesForm",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    this.Close();
                }

                // Order matters here. UpdateThresholdUnits selects a unit type, which raises the
                // unit type handler, and that handler needs m_strThresholdUnit already stored so
                // it can preselect the caller's unit.
                UpdateOverview();
                UpdateThresholdUnits();
                UpdateUnipolarThresholds();
                UpdateBipolarThresholds();
            }
            catch (Exception e)
            {
                MessageBox.Show(this,
                    "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, which happens when the
            // call comes from Dispose() rather than from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlAll = new System.Windows.Forms.Panel();
            this.grpThresholds = new System.Windows.Forms.GroupBox();
            this.pnlGenericEvents = new System.Windows.Forms.Panel();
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
            this.pnlGenericEvents.SuspendLayout();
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
            this.pnlAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.grpThresholds.Controls.Add(this.pnlGenericEvents);
            this.grpThresholds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpThresholds.Location = new System.Drawing.Point(0, 232);
            this.grpThresholds.Name = "grpThresholds";
            this.grpThresholds.Size = new System.Drawing.Size(536, 248);
            this.grpThresholds.TabIndex = 2;
            this.grpThresholds.TabStop = false;
            this.grpThresholds.Text = "Thresholds";
            // 
            // pnlGenericEvents
            // 
            this.pnlGenericEvents.Controls.Add(this.pnlThresholds);
            this.pnlGenericEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGenericEvents.Location = new System.Drawing.Point(3, 16);
            this.pnlGenericEvents.Name = "pnlGenericEvents";
            this.pnlGenericEvents.Size = new System.Drawing.Size(530, 229);
            this.pnlGenericEvents.TabIndex = 1;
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
            this.fpUnipolarThresholds_Sheet1.SheetName = "Sheet1";
            // 
            // fpUnipolarThresholds_Sheet1.Sheets
            // 
            this.fpUnipolarThresholds_Sheet1.ColumnCount = 3;
            this.fpUnipolarThresholds_Sheet1.RowCount = 0;
            this.fpUnipolarThresholds_Sheet1.RowHeader.Visible = false;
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
            this.fpBipolarThresholds_Sheet1.SheetName = "Sheet1";
            // 
            // fpBipolarThresholds_Sheet1.Sheets
            // 
            this.fpBipolarThresholds_Sheet1.ColumnCount = 5;
            this.fpBipolarThresholds_Sheet1.RowCount = 0;
            this.fpBipolarThresholds_Sheet1.RowHeader.Visible = false;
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
            this.fpOverview_Sheet1.SheetName = "Sheet1";
            // 
            // fpOverview_Sheet1.Sheets
            // 
            this.fpOverview_Sheet1.ColumnCount = 3;
            this.fpOverview_Sheet1.RowCount = 0;
            this.fpOverview_Sheet1.RowHeader.Visible = false;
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
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnOK.Location = new System.Drawing.Point(8, 420);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // CGenericEventPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(636, 505);
            this.Controls.Add(this.pnlAll);
            this.Name = "CGenericEventPropertiesForm";
            this.Text = "Generic Event Properties";
            this.Controls.SetChildIndex(this.pnlAll, 0);
            this.Controls.SetChildIndex(this.grpCommands, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.grpCommands.ResumeLayout(false);
            this.pnlAll.ResumeLayout(false);
            this.grpThresholds.ResumeLayout(false);
            this.pnlGenericEvents.ResumeLayout(false);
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

        /// <summary>
        /// Returns a reference to an array of active detection values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] ActiveDetection
        {
            // Returns the same array passed to the constructor. After a successful OK it holds the
            // validated text of the bipolar grid's Active Detection column.
            get { return m_astrActiveDetection; }
        }

        /// <summary>
        /// Returns a reference to an array of active levels, indexed by the test object's zero relative number.
        /// </summary>
        public string[] ActiveLevels
        {
            // After OK, holds each row's text from the overview's active level combo cells. These
            // values are copied without any check.
            get { return m_astrActiveLevels; }
        }

        /// <summary>
        /// Returns a reference to an array of active start values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] ActiveStart
        {
            // After a successful OK, holds the parsed-and-accepted Active Start text for each row.
            get { return m_astrActiveStart; }
        }

        /// <summary>
        /// Returns a reference to an array of high-->low threshold values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] HighToLowThresholds
        {
            // After a successful OK, holds each row's accepted High To Low text from the unipolar
            // grid.
            get { return m_astrHighToLowThresholds; }
        }

        /// <summary>
        /// Returns a reference to an array of inactive detection values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] InactiveDetection
        {
            // Same array the caller supplied, updated from the bipolar Inactive Detection column
            // on OK.
            get { return m_astrInactiveDetection; }
        }

        /// <summary>
        /// Returns a reference to an array of inactive threshold values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] InactiveThreshold
        {
            // Same array the caller supplied, updated from the bipolar Inactive Threshold column
            // on OK.
            get { return m_astrInactiveThreshold; }
        }

        /// <summary>
        /// Returns a reference to an array of low-->high threshold values, indexed by the test object's zero relative number.
        /// </summary>
        public string[] LowToHighThresholds
        {
            // After a successful OK, holds each row's accepted Low To High text from the unipolar
            // grid.
            get { return m_astrLowToHighThresholds; }
        }

        /// <summary>
        /// Returns a reference to an array of polarity settings, indexed by the test object's zero relative number.
        /// </summary>
        public string[] Polarity
        {
            // After OK, holds each row's polarity combo text, copied without any check.
            get { return m_astrPolarity; }
        }

        /// <summary>
        /// Returns a string containing the threshold units.
        /// </summary>
        public string ThresholdUnits
        {
            // Read from the combo box itself rather than from m_strThresholdUnit, so it gives
            // whatever unit is currently selected, or an empty string when nothing is selected.
            get { return cmbThresholdUnits.Text; }
        }

        /// <summary>
        /// Returns a string containing the threshold unit type.
        /// </summary>
        public string ThresholdUnitType
        {
            // Read directly from the unit type combo, not from m_strThresholdUnitType, so it
            // reflects the current selection.
            get { return cmbThresholdUnitTypes.Text; }
        }

        /// <summary>
        /// Fills the overview grid with the active level and polarity of each signal.
        /// </summary>
        private void UpdateOverview()
        {
            try
            {
                // The row count is set first so the loop can address rows 0 to
                // m_iTestObjectsSupported - 1. A count of zero leaves the grid empty and skips the
                // loop.
                fpOverview.ActiveSheet.Rows.Count = m_iTestObjectsSupported;

                // One combo cell type per column is shared by every row, so all rows offer the
                // same choices.
                ComboBoxCellType comboBoxCellType = new ComboBoxCellType();
                comboBoxCellType.Items = m_astrActiveLevelChoices;

                ComboBoxCellType comboBoxCellType2 = new ComboBoxCellType();
                comboBoxCellType2.Items = m_astrPolarityChoices;

                for (int i = 0; i < m_iTestObjectsSupported; i++)
                {
                    // Example of the label: with the name "TO" and i = 0, the cell reads "TO1".
                    // Rows are numbered from 1 while the arrays are indexed from 0.
                    fpOverview.ActiveSheet.Cells[i, OVERVIEW_SIGNAL_COLUMN].Text = m_strTestObjectName + (i + 1).ToString();
                    fpOverview.ActiveSheet.Cells[i, OVERVIEW_ACTIVE_LEVEL_COLUMN].CellType = comboBoxCellType;
                    // The cell shows the caller's stored string. If an array is shorter than the
                    // row count, the index throws, the loop stops, and the catch below reports it,
                    // leaving the remaining rows unfilled.
                    fpOverview.ActiveSheet.Cells[i, OVERVIEW_ACTIVE_LEVEL_COLUMN].Text = m_astrActiveLevels[i];
                    fpOverview.ActiveSheet.Cells[i, OVERVIEW_POLARITY_COLUMN].CellType = comboBoxCellType2;
                    fpOverview.ActiveSheet.Cells[i, OVERVIEW_POLARITY_COLUMN].Text = m_astrPolarity[i];
                }

                // Locks the label column in code as well as in InitializeComponent, so signal
                // names cannot be edited.
                fpOverview.ActiveSheet.Columns[OVERVIEW_SIGNAL_COLUMN].Locked = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Update the threshold units in the combo boxes to be displayed.
        /// </summary>
        private void UpdateThresholdUnits()
        {
            try
            {
                // Each unit type is added by its ToString text. Because the combo is sorted, the
                // list appears in alphabetical order rather than in the order GetUnitTypes
                // returns.
                ArrayList unitTypes = m_units.GetUnitTypes();

                for (int i = 0; i < unitTypes.Count; i++)
                    cmbThresholdUnitTypes.Items.Add(unitTypes[i].ToString());


                // Selecting an item raises cmbThresholdUnitTypes_SelectedIndexChanged, which fills
                // the unit combo. If the caller's unit type is not listed, the first entry in
                // sorted order is used. If there are no unit types at all, setting index 0 throws
                // and the catch shows the exception.
                if (cmbThresholdUnitTypes.Items.Contains(m_strThresholdUnitType))
                    cmbThresholdUnitTypes.SelectedItem = m_strThresholdUnitType;
                else
                    cmbThresholdUnitTypes.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the unipolar thresholds grid with the threshold values of each signal.
        /// </summary>
        private void UpdateUnipolarThresholds()
        {
            try
            {
                // One text cell type with the Numeric character set serves every value cell in
                // this grid. The text is still parsed with Single.Parse when OK is pressed.
                TextCellType numeric = new TextCellType();
                numeric.CharacterSet = CharacterSet.Numeric;

                // The grid gets one row per test object. Zero rows leaves it empty, and
                // ValidateUnipolar then has nothing to check.
                fpUnipolarThresholds.ActiveSheet.Rows.Count = m_iTestObjectsSupported;

                for (int i = 0; i < m_iTestObjectsSupported; i++)
                {
                    // Labelled like the overview rows, so row i of every grid refers to the same
                    // signal and the same array index.
                    fpUnipolarThresholds.ActiveSheet.Cells[i, UNIPOLAR_SIGNAL_COLUMN].Text = m_strTestObjectName + (i + 1).ToString();
                    fpUnipolarThresholds.ActiveSheet.Cells[i, UNIPOLAR_LOW_TO_HIGH_COLUMN].CellType = numeric;
                    // The values are loaded as the caller's strings. Nothing is parsed here, so
                    // bad text is only caught when OK is pressed.
                    fpUnipolarThresholds.ActiveSheet.Cells[i, UNIPOLAR_LOW_TO_HIGH_COLUMN].Text = m_astrLowToHighThresholds[i];
                    fpUnipolarThresholds.ActiveSheet.Cells[i, UNIPOLAR_HIGH_TO_LOW_COLUMN].CellType = numeric;
                    fpUnipolarThresholds.ActiveSheet.Cells[i, UNIPOLAR_HIGH_TO_LOW_COLUMN].Text = m_astrHighToLowThresholds[i];
                }

                // Keeps the signal name column read-only.
                fpUnipolarThresholds.ActiveSheet.Columns[UNIPOLAR_SIGNAL_COLUMN].Locked = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the bipolar thresholds grid with the threshold values of each signal.
        /// </summary>
        private void UpdateBipolarThresholds()
        {
            try
            {
                // Shared numeric text cell type for all four value columns of the bipolar grid.
                TextCellType numeric = new TextCellType();
                numeric.CharacterSet = CharacterSet.Numeric;

                // One row per test object, matching the overview and unipolar grids row for row.
                fpBipolarThresholds.ActiveSheet.Rows.Count = m_iTestObjectsSupported;

                for (int i = 0; i < m_iTestObjectsSupported; i++)
                {
                    // Example label: with the name "TO", the third row (i = 2) reads "TO3".
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_SIGNAL_COLUMN].Text = m_strTestObjectName + (i + 1).ToString();
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_ACTIVE_START_COLUMN].CellType = numeric;
                    // Each of the four value arrays is indexed by i, so each must hold at least
                    // m_iTestObjectsSupported entries; otherwise the catch below reports the
                    // out-of-range index.
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_ACTIVE_START_COLUMN].Text = m_astrActiveStart[i];
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_ACTIVE_DETECTION_COLUMN].CellType = numeric;
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_ACTIVE_DETECTION_COLUMN].Text = m_astrActiveDetection[i];
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_INACTIVE_DETECTION_COLUMN].CellType = numeric;
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_INACTIVE_DETECTION_COLUMN].Text = m_astrInactiveDetection[i];
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_INACTIVE_THRESHOLD_COLUMN].CellType = numeric;
                    fpBipolarThresholds.ActiveSheet.Cells[i, BIPOLAR_INACTIVE_THRESHOLD_COLUMN].Text = m_astrInactiveThreshold[i];
                }

                // Keeps the signal name column read-only.
                fpBipolarThresholds.ActiveSheet.Columns[BIPOLAR_SIGNAL_COLUMN].Locked = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the OK button click.
        /// </summary>
        /// <param name="sender">Normal.</param>
        /// <param name="e">Normal.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The grids are checked in a fixed order: overview, unipolar, bipolar. The first
                // grid that returns false stops the chain and the form stays open. Grids checked
                // earlier have already written their values into the arrays.
                if (ValidateOverview() == true)
                {
                    if (ValidateUnipolar() == true)
                    {
                        if (ValidateBipolar() == true)
                        {
                            // DialogResult is set before Close so a caller using ShowDialog
                            // receives OK.
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + ex.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates the overview grid.
        /// </summary>
        /// <returns>Returns true if valid, or false otherwise.</returns>
        private bool ValidateOverview()
        {
            try
            {
                // Walks every row and stops at the first row that reports false. An empty grid
                // passes.
                for (int i = 0; i < fpOverview.ActiveSheet.Rows.Count; i++)
                    if (ValidateOverview(i) == false)
                        return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Validates the overview grid.
        /// </summary>
        /// <param name="iRow">The row index</param>
        /// <returns>True</returns>
        private bool ValidateOverview(int iRow)
        {
            try
            {
                // Copies the combo cell text straight into the caller's arrays without any check.
                // This overload returns true on every path, so the overview never blocks OK.
                m_astrActiveLevels[iRow] = fpOverview.ActiveSheet.Cells[iRow, OVERVIEW_ACTIVE_LEVEL_COLUMN].Text;
                m_astrPolarity[iRow] = fpOverview.ActiveSheet.Cells[iRow, OVERVIEW_POLARITY_COLUMN].Text;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Validates the unipolar thresholds grid.
        /// </summary>
        /// <returns>Returns true if valid, or false otherwise.</returns>
        private bool ValidateUnipolar()
        {
            try
            {
                // Same row loop as ValidateOverview. It stops at the first invalid row, so only
                // one error is reported per OK click.
                for (int i = 0; i < fpUnipolarThresholds.ActiveSheet.Rows.Count; i++)
                    if (ValidateUnipolar(i) == false)
                        return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            return true;
        }

        /// <summary>
        /// Validates the unipolar thresholds grid.
        /// </summary>
        /// <param name="iRow">The row index.</param>
        /// <returns>True</returns>
        private bool ValidateUnipolar(int iRow)
        {
            try
            {
                // Each cell is parsed as a Single only to test it. The parsed number is discarded
                // and the original text is what gets stored.
                string str = fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN].Text;

                // Validate the low to high threshold.
                try
                {
                    // Single.Parse uses the current culture, so "1.5" is accepted where the period
                    // is the decimal separator. Empty text throws, and the catch treats it as
                    // invalid.
                    Single.Parse(str);
                }
                catch
                {
                    // On failure, the unipolar tab is shown, the grid is focused and the bad cell
                    // is made active before the message, so the user lands on the cell to fix.
                    tabControl1.SelectedTab = tpUnipolar;
                    fpUnipolarThresholds.Focus();
                    fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, UNIPOLAR_LOW_TO_HIGH_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid Low To High Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // The Low To High value is saved before the High To Low cell is checked. If the
                // second cell fails, the first is already written back.
                m_astrLowToHighThresholds[iRow] = str;
                str = fpUnipolarThresholds.ActiveSheet.Cells[iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN].Text;

                // Validate the high to low threshold.
                try
                {
                    // Any exception from the parse, not only a format error, sends the row down
                    // the invalid path.
                    Single.Parse(str);
                }
                catch
                {
                    // Same positioning as above, but pointing at the High To Low column.
                    tabControl1.SelectedTab = tpUnipolar;
                    fpUnipolarThresholds.Focus();
                    fpUnipolarThresholds.ActiveSheet.SetActiveCell(iRow, UNIPOLAR_HIGH_TO_LOW_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid High To Low Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // Reached only when both cells of this row parsed.
                m_astrHighToLowThresholds[iRow] = str;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Validates the bipolar thresholds grid.
        /// </summary>
        /// <returns>Returns true if valid, or false otherwise.</returns>
        private bool ValidateBipolar()
        {
            try
            {
                // Same first-failure loop as the other grids, run only after the overview and
                // unipolar grids have passed.
                for (int i = 0; i < fpBipolarThresholds.ActiveSheet.Rows.Count; i++)
                    if (ValidateBipolar(i) == false)
                        return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }

        /// <summary>
        /// Keeps m_strThresholdUnit in step with the unit combo. It runs on user picks and whenever
        /// the unit type handler refills the list and reselects an entry.
        /// </summary>
        private void cmbThresholdUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the selected unit's display text.
                m_strThresholdUnit = cmbThresholdUnits.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + ex.ToString(),
                                "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refills the unit list whenever a unit type is selected, including the first selection
        /// made by UpdateThresholdUnits during construction.
        /// </summary>
        private void cmbThresholdUnitTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // GetUnitType returns the collection for the chosen type name. Each entry is cast
                // to CObject and listed by its Name.
                CUnitConversionCollection uccCurrUnitCol = m_units.GetUnitType(cmbThresholdUnitTypes.Text);

                // Clearing first removes the units of the previously selected type before the new
                // ones are added.
                cmbThresholdUnits.Items.Clear();

                for (int i = 0; i < uccCurrUnitCol.Count; i++)
                    cmbThresholdUnits.Items.Add(((CObject)uccCurrUnitCol[i]).Name);


                // Keeps the stored unit if the new type offers it. Otherwise it falls back to the
                // first unit in sorted order, and that selection updates m_strThresholdUnit
                // through the unit handler.
                if (cmbThresholdUnits.Items.Contains(m_strThresholdUnit))
                    cmbThresholdUnits.SelectedItem = m_strThresholdUnit;
                else
                    cmbThresholdUnits.SelectedIndex = 0;

                m_strThresholdUnitType = cmbThresholdUnits.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + ex.ToString(),
                                "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates the bipolar thresholds grid.
        /// </summary>
        /// <param name="iRow">The row index.</param>
        /// <returns>True</returns>
        private bool ValidateBipolar(int iRow)
        {
            try
            {
                // Checks the four value columns from left to right. The first unparsable cell
                // stops the check, and every cell to its left in this row has already been saved.
                string str = fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_ACTIVE_START_COLUMN].Text;

                // Validate the active start.
                try
                {
                    // Parsed only as a test. An empty or non-numeric entry throws and is handled
                    // below.
                    Single.Parse(str);
                }
                catch
                {
                    // On failure, the bipolar tab is brought forward and the Active Start cell is
                    // made active, so the message points at it.
                    tabControl1.SelectedTab = tpBipolar;
                    fpBipolarThresholds.Focus();
                    fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_ACTIVE_START_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid Active Start Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // Saved before the next column is read, so a later failure in this row keeps this
                // value.
                m_astrActiveStart[iRow] = str;
                str = fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_ACTIVE_DETECTION_COLUMN].Text;

                // Validate the active detection.
                try
                {
                    // Same parse test, applied to the Active Detection cell.
                    Single.Parse(str);
                }
                catch
                {
                    // On failure, focuses the bipolar grid and activates the Active Detection cell
                    // of this row.
                    tabControl1.SelectedTab = tpBipolar;
                    fpBipolarThresholds.Focus();
                    fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_ACTIVE_DETECTION_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid Active Detection Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // Written back to the caller's array before the Inactive Detection column is read.
                m_astrActiveDetection[iRow] = str;
                str = fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_INACTIVE_DETECTION_COLUMN].Text;

                // Validate the inactive detection.
                try
                {
                    // Same parse test, applied to the Inactive Detection cell.
                    Single.Parse(str);
                }
                catch
                {
                    // On failure, brings forward the bipolar tab and activates the Inactive
                    // Detection cell of this row.
                    tabControl1.SelectedTab = tpBipolar;
                    fpBipolarThresholds.Focus();
                    fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_INACTIVE_DETECTION_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Detection Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // Written back before the last column is tested.
                m_astrInactiveDetection[iRow] = str;
                str = fpBipolarThresholds.ActiveSheet.Cells[iRow, BIPOLAR_INACTIVE_THRESHOLD_COLUMN].Text;

                // Validate the inactive threshold.
                try
                {
                    // Same parse test, applied to the Inactive Threshold cell.
                    Single.Parse(str);
                }
                catch
                {
                    // On failure, brings forward the bipolar tab and activates the Inactive
                    // Threshold cell of this row.
                    tabControl1.SelectedTab = tpBipolar;
                    fpBipolarThresholds.Focus();
                    fpBipolarThresholds.ActiveSheet.SetActiveCell(iRow, BIPOLAR_INACTIVE_THRESHOLD_COLUMN);
                    MessageBox.Show(this, "Please enter a number.", "Invalid Inactive Threshold",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return false;
                }

                // Reached only when all four cells of this row parsed.
                m_astrInactiveThreshold[iRow] = str;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Test Systems, Inc.\n\n" + e.ToString(),
                    "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return true;
        }
    }
}
