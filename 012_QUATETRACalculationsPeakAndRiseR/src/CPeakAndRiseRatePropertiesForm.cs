/*
 * Dialog that lets the user pick a range for each signal of four groups (Cylinder,
 * ExhaustManifold, Generic and IntakeManifold) from one shared list of choices. The constructor
 * keeps the caller's arrays by reference, fills the group filter and shows all groups. Choosing a
 * filter rebuilds the grid with one row per array entry, named as the group plus a 1-based number.
 * Every edit goes through GetRange, whether it comes from a combo closing, a committed change or
 * Apply To All. GetRange parses the row name back into a group and an index and writes the range
 * into that group's array, which the public properties return after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using QUATETRA.Common;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
    public class CPeakAndRiseRatePropertiesForm : CForm
    {
        /// <summary>
        /// Current selection per signal, indexed by signal number minus one. These are the caller's
        /// arrays, so writes here also change the arrays the caller passed in.
        /// </summary>
        private string[]    m_astrCylinderRanges;
        private string[]	m_astrIntakeManifoldRanges;
        private string[]	m_astrExhaustManifoldRanges;
        private string[]	m_astrGenericRanges;
        /// <summary>
        /// Choices offered in every range combo; its first entry is what the grid shows for a
        /// stored value that is not in this list.
        /// </summary>
        private string[]	m_astrRanges;

        private Label               lblSignalType;
        private FpSpread	        fpProperties;
        private SheetView	        fpProperties_Sheet1;
        private ComboBox			cmbSignalTypes;

        /// <summary>
        /// Column 0 holds the locked signal name that GetRange parses; column 1 holds the editable
        /// range combo.
        /// </summary>
        private const int SIGNAL_NAME_COLUMN	= 0;
        private const int RANGE_COLUMN			= 1;

        private Button btnOK;
        private Button btnApplyToAll;
        private System.ComponentModel.Container components = null;

        public CPeakAndRiseRatePropertiesForm(Icon icon, string[] astrRanges, string[] astrCylinderRanges, string[] astrExhaustManifoldRanges, string[] astrGenericRanges, string[] astrIntakeManifoldRanges)
            :base(icon)
        {
            InitializeComponent();

            // The fields are set before PopulateSignalTypes because selecting the first filter
            // item fills the grid from them at once.
            m_astrRanges                = astrRanges;
            m_astrCylinderRanges        = astrCylinderRanges;
            m_astrIntakeManifoldRanges  = astrIntakeManifoldRanges;
            m_astrExhaustManifoldRanges = astrExhaustManifoldRanges;
            m_astrGenericRanges         = astrGenericRanges;

            PopulateSignalTypes();
            UpdateControls();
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblSignalType = new System.Windows.Forms.Label();
            this.cmbSignalTypes = new System.Windows.Forms.ComboBox();
            this.fpProperties = new FarPoint.Win.Spread.FpSpread();
            this.fpProperties_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnApplyToAll = new System.Windows.Forms.Button();
            this.grpCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCommands
            // 
            this.grpCommands.Controls.Add(this.btnApplyToAll);
            this.grpCommands.Controls.Add(this.btnOK);
            this.grpCommands.Location = new System.Drawing.Point(260, 0);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(92, 372);
            this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
            this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
            this.grpCommands.Controls.SetChildIndex(this.btnApplyToAll, 0);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(8, 340);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "&Cancel";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 375);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(352, 22);
            // 
            // lblSignalType
            // 
            this.lblSignalType.Location = new System.Drawing.Point(4, 8);
            this.lblSignalType.Name = "lblSignalType";
            this.lblSignalType.Size = new System.Drawing.Size(68, 23);
            this.lblSignalType.TabIndex = 2;
            this.lblSignalType.Text = "Signal Type:";
            this.lblSignalType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSignalTypes
            // 
            this.cmbSignalTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSignalTypes.Location = new System.Drawing.Point(72, 8);
            this.cmbSignalTypes.Name = "cmbSignalTypes";
            this.cmbSignalTypes.Size = new System.Drawing.Size(184, 21);
            this.cmbSignalTypes.TabIndex = 3;
            this.cmbSignalTypes.SelectedIndexChanged += new System.EventHandler(this.cmbSignalTypes_SelectedIndexChanged);
            // 
            // fpProperties
            // 
            this.fpProperties.EditModePermanent = true;
            this.fpProperties.EditModeReplace = true;
            this.fpProperties.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpProperties.Location = new System.Drawing.Point(4, 36);
            this.fpProperties.Name = "fpProperties";
            this.fpProperties.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpProperties_Sheet1});
            this.fpProperties.Size = new System.Drawing.Size(252, 332);
            this.fpProperties.TabIndex = 4;
            this.fpProperties.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpProperties.ComboCloseUp += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpProperties_ComboCloseUp);
            this.fpProperties.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpProperties_Change);
            this.fpProperties.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(fpProperties_CellClick);
            // 
            // fpProperties_Sheet1
            // 
            this.fpProperties_Sheet1.Reset();
            this.fpProperties_Sheet1.ColumnCount = 2;
            this.fpProperties_Sheet1.RowCount = 0;
            this.fpProperties_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
            this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
            this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Range";
            this.fpProperties_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
            this.fpProperties_Sheet1.Columns.Get(0).Label = "Signal";
            this.fpProperties_Sheet1.Columns.Get(0).Locked = true;
            this.fpProperties_Sheet1.Columns.Get(0).Width = 95F;
            this.fpProperties_Sheet1.Columns.Get(1).Label = "Range";
            this.fpProperties_Sheet1.Columns.Get(1).Width = 135F;
            this.fpProperties_Sheet1.RowHeader.Visible = false;
            this.fpProperties_Sheet1.SheetName = "Sheet1";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(8, 312);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnApplyToAll
            // 
            this.btnApplyToAll.Location = new System.Drawing.Point(8, 16);
            this.btnApplyToAll.Name = "btnApplyToAll";
            this.btnApplyToAll.Size = new System.Drawing.Size(80, 24);
            this.btnApplyToAll.TabIndex = 2;
            this.btnApplyToAll.Text = "&Apply To All";
            this.btnApplyToAll.Click += new System.EventHandler(this.btnApplyToAll_Click);
            // 
            // CPeakAndRiseRatePropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(352, 397);
            this.Controls.Add(this.fpProperties);
            this.Controls.Add(this.cmbSignalTypes);
            this.Controls.Add(this.lblSignalType);
            this.Name = "CPeakAndRiseRatePropertiesForm";
            this.Text = "Peak And Rise Rate Properties";
            this.Controls.SetChildIndex(this.lblSignalType, 0);
            this.Controls.SetChildIndex(this.cmbSignalTypes, 0);
            this.Controls.SetChildIndex(this.fpProperties, 0);
            this.Controls.SetChildIndex(this.grpCommands, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.grpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, so the grid opens showing All.
        /// The item texts must match the strings compared in that handler.
        /// </summary>
        private void PopulateSignalTypes()
        {
            try
            {
                cmbSignalTypes.Items.Add("All");
                cmbSignalTypes.Items.Add("Cylinder");
                cmbSignalTypes.Items.Add("ExhaustManifold");
                cmbSignalTypes.Items.Add("Generic");
                cmbSignalTypes.Items.Add("IntakeManifold");

                cmbSignalTypes.SelectedIndex = 0;
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clears every row and rebuilds from the arrays, so the grid shows the arrays' current
        /// values, including edits made under another filter. An unrecognised text leaves the grid
        /// empty.
        /// </summary>
        private void cmbSignalTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                fpProperties.ActiveSheet.Rows.Count = 0;

                if(cmbSignalTypes.Text == "Cylinder")
                {                    
                    AddToSpread("Cylinder", m_astrCylinderRanges);
                }
                else if(cmbSignalTypes.Text == "ExhaustManifold")
                {                    
                    AddToSpread("ExhaustManifold", m_astrExhaustManifoldRanges);
                }
                else if(cmbSignalTypes.Text == "Generic")
                {                    
                    AddToSpread("Generic", m_astrGenericRanges);
                }
                else if(cmbSignalTypes.Text == "IntakeManifold")
                {
                    AddToSpread("IntakeManifold", m_astrIntakeManifoldRanges);
                }
                else if(cmbSignalTypes.Text == "All")
                {
                    AddToSpread("Cylinder", m_astrCylinderRanges);
                    AddToSpread("ExhaustManifold", m_astrExhaustManifoldRanges);
                    AddToSpread("Generic", m_astrGenericRanges);
                    AddToSpread("IntakeManifold", m_astrIntakeManifoldRanges);
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends one row per entry without clearing, so several calls stack groups in call order.
        /// Example: two cylinder entries with strSignalName "Cylinder" give rows Cylinder1 and
        /// Cylinder2.
        /// </summary>
        private void AddToSpread(string strSignalName, string[] astrRanges)
        {
            for(int i=0; i < astrRanges.Length; ++i)
            {
                int iRow = fpProperties.ActiveSheet.Rows.Count;

                ++fpProperties.ActiveSheet.Rows.Count;

                // Name cells are read-only because GetRange parses these names back into array
                // slots.
                TextCellType typeTemp	= new TextCellType();
                typeTemp.ReadOnly		= true;

                fpProperties.ActiveSheet.Cells[iRow, SIGNAL_NAME_COLUMN].CellType	= typeTemp;
                fpProperties.ActiveSheet.Cells[iRow, SIGNAL_NAME_COLUMN].Text		= string.Format("{0}{1}",strSignalName, i + 1);

                ComboBoxCellType ranges			= new ComboBoxCellType();
                ranges.Items					= m_astrRanges;

                ranges.Editable					= false;

                fpProperties.ActiveSheet.Cells[iRow, RANGE_COLUMN].CellType	= ranges;
                // A stored value that is not in the master list is shown as the first master
                // entry, but the array entry keeps its old value until an edit on that row runs
                // GetRange. This branch needs the master list to have at least one entry.
                if(Array.IndexOf(m_astrRanges, astrRanges[i]) > -1)
                {
                    fpProperties.ActiveSheet.Cells[iRow, RANGE_COLUMN].Text = astrRanges[i];
                }
                else
                {
                    fpProperties.ActiveSheet.Cells[iRow, RANGE_COLUMN].Text = m_astrRanges[0];
                }
            }
        }

        /// <summary>
        /// Maps a grid row back to its array slot. Example: a row named Cylinder3 whose range text
        /// is X writes X into m_astrCylinderRanges[2]. A name with no known prefix changes nothing,
        /// and a failed parse or out-of-range index shows the exception box.
        /// </summary>
        private void GetRange(int iRow)
        {
            try
            {
                string strSignalName = fpProperties.ActiveSheet.Cells[iRow, SIGNAL_NAME_COLUMN].Text;
                string strRange		 = fpProperties.ActiveSheet.Cells[iRow,RANGE_COLUMN].Text;

                // None of the four prefixes starts another, so the order of these tests does not
                // change which branch matches.
                if(strSignalName.StartsWith("Cylinder"))
                {
                    int iCylNum = int.Parse(strSignalName.Replace("Cylinder",""));
                    m_astrCylinderRanges[iCylNum - 1] = strRange;
                }
                else if(strSignalName.StartsWith("ExhaustManifold"))
                {
                    int iExManNum = int.Parse(strSignalName.Replace("ExhaustManifold",""));
                    m_astrExhaustManifoldRanges[iExManNum - 1] = strRange;
                }
                else if(strSignalName.StartsWith("Generic"))
                {
                    int iGenNum = int.Parse(strSignalName.Replace("Generic",""));
                    m_astrGenericRanges[iGenNum - 1] = strRange;
                }
                else if(strSignalName.StartsWith("IntakeManifold"))
                {
                    int iInManNum = int.Parse(strSignalName.Replace("IntakeManifold",""));
                    m_astrIntakeManifoldRanges[iInManNum - 1] = strRange;
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        #region Event Functions

        private void fpProperties_ComboCloseUp(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            try
            {
                // The array is updated when a combo closes, and also when a cell change is
                // committed by any other means.
                GetRange(e.Row);
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        private void fpProperties_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
        {
            try
            {
                // Only range-column edits are copied into the arrays; the name column is locked.
                if(e.Column == RANGE_COLUMN)
                {
                    GetRange(e.Row);
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// btnOK also has DialogResult OK, so the dialog closes after this handler returns.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Commit any edit still open so its value reaches the array.
                fpProperties.StopCellEditing();
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the active row's range into every row currently shown, so under All it sets all
        /// four groups. GetRange is called for each row so the arrays match the grid.
        /// </summary>
        private void btnApplyToAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                string strValue = fpProperties.ActiveSheet.Cells[fpProperties.ActiveSheet.ActiveRow.Index, RANGE_COLUMN].Text;
                for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; ++i)
                {
                    fpProperties.ActiveSheet.Cells[i, RANGE_COLUMN].Text = strValue;
                    GetRange(i);
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        
        #endregion

        #region Helper Functions
        /// <summary>
        /// The Apply To All button is enabled only when reading the active row's index succeeds;
        /// any exception from that read disables the button instead of reaching the outer handler.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                try
                {
                    _ = fpProperties.ActiveSheet.ActiveRow.Index;
                    btnApplyToAll.Enabled = true;
                }
                catch
                {
                    btnApplyToAll.Enabled = false;
                }
            }
		    catch(Exception exc)
		    {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
		    }
        }

        /// <summary>
        /// Checks the Apply To All button again after each click, since a click can give the sheet
        /// an active row.
        /// </summary>
        private void fpProperties_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {        
            try
            {
                UpdateControls();
            }
		    catch(Exception exc)
		    {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments, Inc.\n\n"+exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
		    }
        }
  
        #endregion

        #region Public Properties
        /// <summary>
        /// These return the arrays passed to the constructor, holding any edits, without copying
        /// them.
        /// </summary>
        public string[] CylinderRanges
        {
            get{return m_astrCylinderRanges;}
        }
        public string[] ExhaustManifoldRanges
        {
            get{return m_astrExhaustManifoldRanges;}
        }
        public string[] GenericRanges
        {
            get{return m_astrGenericRanges;}
        }
        public string[] IntakeManifoldRanges
        {
            get{return m_astrIntakeManifoldRanges;}
        }
        #endregion
    }
}
