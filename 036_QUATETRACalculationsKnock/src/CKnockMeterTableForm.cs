/*
 * Lets the user edit an 18-class knock meter table in a FarPoint Spread grid, where each row holds
 * a class number, a weighting factor, a minimum pressure and a maximum pressure. Weighting factors
 * and maximum pressures arrive as string arrays, with pressures in system units. The grid shows
 * pressures converted to the unit picked in cmbUnits, and each minimum is copied from the maximum
 * of the row above. Leaving an edited cell parses it back into the arrays and rebuilds the grid.
 * btnOK_Click re-reads every row and checks that the maximum pressures rise strictly before it
 * closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FarPoint.Win.Spread;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Knock
{
	/// <summary>
	/// Summary description for KnockMeterTableForm.
	/// </summary>
	public class CKnockMeterTableForm : CForm
	{
        /// <summary>
        /// Column indices into the sheet. The designer builds exactly these four columns and locks
        /// MIN_PRESSURE_COLUMN, whose text is only ever written from the row above.
        /// </summary>
        private const int		CLASS_COLUMN			=	0;
        private const int		WEIGHTING_FACTOR_COLUMN	=	1;
        private const int		MIN_PRESSURE_COLUMN		=	2;
        private const int		MAX_PRESSURE_COLUMN		=	3;
        
        /// <summary>
        /// The arrays are held by reference, so GetWeightingFactor and GetMaxPressure write
        /// straight into the caller's arrays as cells are left, before OK is pressed. Maximum
        /// pressures are kept as text in system units.
        /// </summary>
        private string[]		m_astrWeightingFactors;
        private string[]		m_astrMaxPressures;
        
        private CUnits			m_units;
        /// <summary>
        /// Name of the pressure unit used for display and for converting typed values back to
        /// system units. PopulateUnits may replace it with the first listed unit if the given name
        /// is not offered.
        /// </summary>
        private string			m_strUnit;
        private FarPoint.Win.Spread.FpSpread fpKnockMeterTable;
        private FarPoint.Win.Spread.SheetView fpKnockMeterTable_Sheet1;
        private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblDisplyPressureValuesAs;
		private System.Windows.Forms.ComboBox cmbUnits;
		
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// The order matters here. The arrays, units and unit name must be set before PopulateTable
		/// reads them. PopulateUnits comes after it, because selecting a combo item raises
		/// cmbUnits_SelectedIndexChanged, which rewrites the pressure columns in the selected unit.
		/// Any exception is shown in a message box, and the form is still created.
		/// </summary>
		public CKnockMeterTableForm(Icon icon, string[] weightingFactors, string[] maxPressures, string strUnits, CUnits units) : base(icon)
		{
            try
            {
			    //
			    // Required for Windows Form Designer support
			    //
			    InitializeComponent();
			    
                WeightingFactors	=	weightingFactors;
                MaxPressures		=	maxPressures;
                Units				=	units;
                Unit				=	strUnits;
                
                PopulateTable();
                PopulateUnits();
                
                // Stays Cancel unless btnOK_Click validates every row and sets OK.
                DialogResult		=	DialogResult.Cancel;
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            FarPoint.Win.Spread.TipAppearance tipAppearance1 = new FarPoint.Win.Spread.TipAppearance();
            this.fpKnockMeterTable = new FarPoint.Win.Spread.FpSpread();
            this.fpKnockMeterTable_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblDisplyPressureValuesAs = new System.Windows.Forms.Label();
            this.cmbUnits = new System.Windows.Forms.ComboBox();
            this.grpCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpKnockMeterTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpKnockMeterTable_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCommands
            // 
            this.grpCommands.Controls.Add(this.btnOK);
            this.grpCommands.Location = new System.Drawing.Point(376, 4);
            this.grpCommands.Size = new System.Drawing.Size(92, 412);
            this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
            this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(8, 380);
            this.btnCancel.Text = "&Cancel";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 419);
            this.statusBar.Size = new System.Drawing.Size(468, 22);
            // 
            // fpKnockMeterTable
            // 
            this.fpKnockMeterTable.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpKnockMeterTable.Location = new System.Drawing.Point(4, 40);
            this.fpKnockMeterTable.Name = "fpKnockMeterTable";
            this.fpKnockMeterTable.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
                                                                                           this.fpKnockMeterTable_Sheet1});
            this.fpKnockMeterTable.Size = new System.Drawing.Size(368, 376);
            this.fpKnockMeterTable.TabIndex = 2;
            tipAppearance1.BackColor = System.Drawing.SystemColors.Info;
            tipAppearance1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tipAppearance1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.fpKnockMeterTable.TextTipAppearance = tipAppearance1;
            this.fpKnockMeterTable.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.fpKnockMeterTable_LeaveCell);
            // 
            // fpKnockMeterTable_Sheet1
            // 
            this.fpKnockMeterTable_Sheet1.Reset();
            this.fpKnockMeterTable_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpKnockMeterTable_Sheet1.ColumnCount = 4;
            this.fpKnockMeterTable_Sheet1.RowCount = 18;
            this.fpKnockMeterTable_Sheet1.Columns.Get(0).Label = "Class";
            this.fpKnockMeterTable_Sheet1.Columns.Get(0).Width = 60F;
            this.fpKnockMeterTable_Sheet1.Columns.Get(1).Label = "Weighting Factor";
            this.fpKnockMeterTable_Sheet1.Columns.Get(1).Width = 100F;
            this.fpKnockMeterTable_Sheet1.Columns.Get(2).Label = "Min Pressure";
            this.fpKnockMeterTable_Sheet1.Columns.Get(2).Locked = true;
            this.fpKnockMeterTable_Sheet1.Columns.Get(2).Width = 80F;
            this.fpKnockMeterTable_Sheet1.Columns.Get(3).Label = "Max Pressure";
            this.fpKnockMeterTable_Sheet1.Columns.Get(3).Width = 80F;
            this.fpKnockMeterTable_Sheet1.Rows.Default.Resizable = false;
            this.fpKnockMeterTable_Sheet1.RowHeader.Visible = false;
            this.fpKnockMeterTable_Sheet1.SheetName = "Sheet1";
            this.fpKnockMeterTable_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnOK.Location = new System.Drawing.Point(8, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblDisplyPressureValuesAs
            // 
            this.lblDisplyPressureValuesAs.Location = new System.Drawing.Point(8, 12);
            this.lblDisplyPressureValuesAs.Name = "lblDisplyPressureValuesAs";
            this.lblDisplyPressureValuesAs.Size = new System.Drawing.Size(148, 21);
            this.lblDisplyPressureValuesAs.TabIndex = 3;
            this.lblDisplyPressureValuesAs.Text = "Display Pressure Values As";
            this.lblDisplyPressureValuesAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbUnits
            // 
            this.cmbUnits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnits.Location = new System.Drawing.Point(156, 12);
            this.cmbUnits.Name = "cmbUnits";
            this.cmbUnits.Size = new System.Drawing.Size(216, 21);
            this.cmbUnits.Sorted = true;
            this.cmbUnits.TabIndex = 4;
            this.cmbUnits.SelectedIndexChanged += new System.EventHandler(this.cmbUnits_SelectedIndexChanged);
            // 
            // CKnockMeterTableForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(468, 441);
            this.Controls.Add(this.cmbUnits);
            this.Controls.Add(this.lblDisplyPressureValuesAs);
            this.Controls.Add(this.fpKnockMeterTable);
            this.Name = "CKnockMeterTableForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Knock Meter Table";
            this.Controls.SetChildIndex(this.fpKnockMeterTable, 0);
            this.Controls.SetChildIndex(this.lblDisplyPressureValuesAs, 0);
            this.Controls.SetChildIndex(this.cmbUnits, 0);
            this.Controls.SetChildIndex(this.grpCommands, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.grpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpKnockMeterTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpKnockMeterTable_Sheet1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
		
		#region Properties
        /// <summary>
        /// Needs at least 18 entries, one per class, because PopulateTable indexes rows 0 through
        /// 17 without checking Length.
        /// </summary>
        public string[] WeightingFactors
        {
	        get
	        {
		        return m_astrWeightingFactors;
	        }
	        set
	        {
		        m_astrWeightingFactors	=	value;
	        }
        }

        public string[] MaxPressures
        {
	        get
	        {
		        return m_astrMaxPressures;
	        }
	        set
	        {
		        m_astrMaxPressures	=	value;
	        }
        }

        public CUnits Units
        {
	        get
	        {
		        return m_units;
	        }
	        set
	        {
		        m_units	=	value;
	        }
        }

        /// <summary>
        /// The caller reads this after OK to learn the unit the user last chose.
        /// </summary>
        public string Unit
        {
	        get
	        {
		        return m_strUnit;
	        }
	        set
	        {
		        m_strUnit	=	value;
	        }
        }

		#endregion

		#region Event Methods
        /// <summary>
        /// Fills cmbUnits with every PRESSURE unit from Units. It then selects Unit if that name is
        /// listed, otherwise the first item, which is the alphabetically first name because the
        /// list is sorted. The selection change runs cmbUnits_SelectedIndexChanged, which
        /// overwrites Unit and redraws the pressures.
        /// </summary>
        private void PopulateUnits()
        {
            try
            {
                CUnitConversionCollection units = Units.GetUnitType("PRESSURE");

	            // Populate the combo box
                cmbUnits.Items.Clear();

	            for (int iUnit = 0; iUnit < units.Count; iUnit++)
	            {
                    cmbUnits.Items.Add(units[iUnit].Name);
	            }

                // Set Default Value
                if (cmbUnits.Items.Contains(Unit))
                    cmbUnits.SelectedItem = Unit;

                else if (cmbUnits.Items.Count > 0)
                    cmbUnits.SelectedIndex = 0;
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rebuilds all 18 rows from the arrays: the class number, the stored weighting factor
        /// text, and the pressures converted from system units into Unit. A null or unparsable
        /// MaxPressures entry makes double.Parse throw, which stops the loop at that row and shows
        /// the exception.
        /// </summary>
        private void PopulateTable()
        {
            try
            {
	            // Start off with 0 returns.
                fpKnockMeterTable.ActiveSheet.Rows.Count	=	0;
                fpKnockMeterTable.ActiveSheet.Rows.Count	=	18;
                
	            // Turn Row Headers Off
                fpKnockMeterTable.ActiveSheet.RowHeaderVisible = false;

	            // Build Spread
	            for (int iRow = 0; iRow < 18; iRow++)
	            {
		            fpKnockMeterTable.ActiveSheet.Cells[iRow, CLASS_COLUMN].Text				=	iRow.ToString();
		            fpKnockMeterTable.ActiveSheet.Cells[iRow, WEIGHTING_FACTOR_COLUMN].Text		=	WeightingFactors[iRow];
		            
		            double	dMaxPressure	=	Units.ConvertSystemToUser(double.Parse(MaxPressures[iRow]), Unit);
		            
		            if (iRow == 0)
		            {
			            fpKnockMeterTable.ActiveSheet.Cells[iRow, MIN_PRESSURE_COLUMN].Text	=	"0";
		            }
		            else
		            {
			            // Each minimum is the text just written into the maximum of the row above,
			            // so rows must be filled top to bottom. With displayed maxima of 10 and
			            // 25, row 1 shows 10 to 25.
			            fpKnockMeterTable.ActiveSheet.Cells[iRow, MIN_PRESSURE_COLUMN].Text	=	fpKnockMeterTable.ActiveSheet.Cells[iRow - 1, MAX_PRESSURE_COLUMN].Text;
		            }
		            
                    fpKnockMeterTable.ActiveSheet.Cells[iRow, MAX_PRESSURE_COLUMN].Text		=	dMaxPressure.ToString();
	            }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
		
		/// <summary>
		/// Redraws only the two pressure columns in the newly chosen unit. The arrays stay in
		/// system units, so switching units never changes stored data.
		/// </summary>
		private void cmbUnits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            try
            {
                Unit = cmbUnits.Text;

                for (int iRow = 0; iRow < MaxPressures.Length; iRow++)
                {
                    double dMaxPressure = Units.ConvertSystemToUser(double.Parse(MaxPressures[iRow]), Unit);

                    if (iRow == 0)
                    {
                        fpKnockMeterTable.ActiveSheet.Cells[iRow, MIN_PRESSURE_COLUMN].Text = "0";
                    }
                    else
                    {
                        fpKnockMeterTable.ActiveSheet.Cells[iRow, MIN_PRESSURE_COLUMN].Text = fpKnockMeterTable.ActiveSheet.Cells[iRow - 1, MAX_PRESSURE_COLUMN].Text;
                    }

                    fpKnockMeterTable.ActiveSheet.Cells[iRow, MAX_PRESSURE_COLUMN].Text = dMaxPressure.ToString();
                }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// Only the weighting factor and maximum pressure columns are written back; leaving any
		/// other column does nothing. A successful write rebuilds the whole grid, so the next row's
		/// minimum picks up a new maximum. The edited cell is also redisplayed in the stored
		/// number's format, so 5.50 becomes 5.5.
		/// </summary>
		private void fpKnockMeterTable_LeaveCell(object sender, FarPoint.Win.Spread.LeaveCellEventArgs e)
		{
            try
            {
                if (e.Column == WEIGHTING_FACTOR_COLUMN)
                {
                    if (GetWeightingFactor(e.Row))
                    {
                        PopulateTable();
                    }
                }
                else if (e.Column == MAX_PRESSURE_COLUMN)
                {
                    if (GetMaxPressure(e.Row))
                    {
                        PopulateTable();
                    }
                }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        /// <summary>
        /// Parses the cell and stores the number, re-formatted by ToString, in WeightingFactors.
        /// Empty or non-numeric text puts the cursor back on the cell, shows a message and returns
        /// false, leaving the stored value unchanged.
        /// </summary>
        private bool GetWeightingFactor(int iRow)
        {
	        bool	bSuccess	=	true;
            
            try
            {
	            try
	            {
		            double	dWeightingFactor	=	double.Parse(fpKnockMeterTable.ActiveSheet.Cells[iRow, WEIGHTING_FACTOR_COLUMN].Text);

		            WeightingFactors[iRow]	=	dWeightingFactor.ToString();
	            }
	            catch
	            {
		            fpKnockMeterTable.ActiveSheet.SetActiveCell(iRow, WEIGHTING_FACTOR_COLUMN);
		            
		            MessageBox.Show(this, "Please enter a number between 0 and " + float.MaxValue, "Invalid Weighting Factor", MessageBoxButtons.OK, MessageBoxIcon.Information);
		            bSuccess	=	false;
	            }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
	        return bSuccess;
        }

        /// <summary>
        /// Parses the cell as a value in Unit and converts it with Units.ConvertUserToSystem. It
        /// then stores the system-unit text in MaxPressures. A parse or conversion failure returns
        /// the cursor to the cell, shows a message and returns false.
        /// </summary>
        private bool GetMaxPressure(int iRow)
        {
	        bool	bSuccess	=	true;
            
            try
            {
	            try
	            {
		            double	dMaxPressure	=	double.Parse(fpKnockMeterTable.ActiveSheet.Cells[iRow, MAX_PRESSURE_COLUMN].Text);
		            
		            dMaxPressure	=	Units.ConvertUserToSystem(dMaxPressure, Unit);
		            
		            MaxPressures[iRow]	=	dMaxPressure.ToString();
	            }
	            catch
	            {
		            fpKnockMeterTable.ActiveSheet.SetActiveCell(iRow, MAX_PRESSURE_COLUMN);
		            
		            MessageBox.Show(this, "Please enter a number between 0 and " + float.MaxValue, "Invalid Max Pressure", MessageBoxButtons.OK, MessageBoxIcon.Information);
		            bSuccess	=	false;
	            }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
	        return bSuccess;
        }
        
		/// <summary>
		/// Both columns of every row are checked even after a failure, so one click can raise
		/// several messages. The ordering pass runs only if every row parsed, and it compares the
		/// system-unit maxima in row order.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            try
            {
	            bool	bSuccess	=	true;
	            
	            for (int iRow = 0; iRow < fpKnockMeterTable.ActiveSheet.Rows.Count; iRow++)
	            {
		            if (!GetWeightingFactor(iRow))
		            {
			            bSuccess	=	false;
		            }
            		
		            if (!GetMaxPressure(iRow))
		            {
			            bSuccess	=	false;
		            }
	            }
	            
	            // Verify that the Max Pressures are increasing
	            if (bSuccess)
	            {
		            // Starting from zero means class 0 must have a maximum above zero.
		            double	dLastMaxPressure	=	0;
		            
		            for (int iRow = 0; iRow < MaxPressures.Length; iRow++)
		            {
			            double	dMaxPressure	=	double.Parse(MaxPressures[iRow]);
			            
			            // Neighbours that are equal fail too. With maxima 5, 10 and 10, class 2 is
			            // rejected with a message saying it must exceed 10, converted into Unit.
			            if (dMaxPressure <= dLastMaxPressure)
			            {
				            fpKnockMeterTable.ActiveSheet.SetActiveCell(iRow, MAX_PRESSURE_COLUMN);
				            
				            MessageBox.Show(	this, 
								            string.Format("Max Pressure for class {0} must be greater than {1} {2}.",
                                                        iRow, 
                                                        Units.ConvertSystemToUser(dLastMaxPressure, Unit), 
                                                        Unit), 
								            "Invalid Max Pressure", 
								            MessageBoxButtons.OK, MessageBoxIcon.Error);
				            
				            bSuccess	=	false;
			            }
			            
			            // This is updated even after a failure, so each row is compared only with
			            // the row directly above it, and each offending row gets its own message.
			            dLastMaxPressure	=	dMaxPressure;
		            }
	            }

	            // We close when everything is Ok  
	            if (bSuccess)
	            {			
		            // Setting OK before Close makes the caller's ShowDialog return OK.
		            DialogResult	=	DialogResult.OK;
		            Close();
	            }
            }
            catch(Exception excep)
            {
	            MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments.\n\n" + excep.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		#endregion
	}
}
