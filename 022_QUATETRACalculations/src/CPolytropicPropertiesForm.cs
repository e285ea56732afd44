/*
 * Runs a modal grid dialog listing sixteen cylinders, each with a source chosen from the
 * PolytropicSources names plus a compression and an expansion value. The three string arrays given
 * to the constructor are kept by reference and edited in place: cell edits, Apply to All and OK
 * all write into them, and the Sources, PolyCs and PolyEs properties hand back those same arrays.
 * PopulateProperties fills the grid from the arrays and is rerun after Apply to All. OK closes
 * with DialogResult.OK only when every row passes validation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations
{
	public class CPolytropicPropertiesForm : System.Windows.Forms.Form
	{
		#region Constants
		
		private const int CYLINDER_COLUMN = 0;
		private const int SOURCE_COLUMN = 1;
		private const int POLYC_COLUMN = 2;
		private const int POLYE_COLUMN = 3;
		
		#endregion
		
		#region Members

		/// <summary>
		/// Per-cylinder source names, PolyC texts and PolyE texts, indexed by row (cylinder number
		/// minus one); each must hold at least sixteen entries.
		/// </summary>
		private string[]	m_astrTypes;
		private string[]	m_astrPolyCs;
		private string[]	m_astrPolyEs;
		
		#endregion
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnApplyToAll;
        private FarPoint.Win.Spread.FpSpread fpPolytropicProperties;
        private FarPoint.Win.Spread.SheetView fpPolytropicProperties_Sheet1;
		private System.ComponentModel.Container components = null;
		
		#region Construction
		
		public CPolytropicPropertiesForm(Icon icon, 
										string[] astrTypes, 
										string[] astrPolyCs,
										string[] astrPolyEs)
			{
			InitializeComponent();

			if (icon != null)
				this.Icon = icon;

			m_astrTypes = astrTypes;
			m_astrPolyCs = astrPolyCs;
			m_astrPolyEs = astrPolyEs;
			
			// Runs after InitializeComponent so the sheet exists, and after the arrays are stored
			// because filling the grid reads them.
			PopulateProperties();
			}
		#endregion
		
		#region Destruction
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
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.grpCommands = new System.Windows.Forms.GroupBox();
            this.btnApplyToAll = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.fpPolytropicProperties = new FarPoint.Win.Spread.FpSpread();
            this.fpPolytropicProperties_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.grpCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpPolytropicProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpPolytropicProperties_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCommands
            // 
            this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCommands.Controls.Add(this.btnApplyToAll);
            this.grpCommands.Controls.Add(this.btnOK);
            this.grpCommands.Controls.Add(this.btnCancel);
            this.grpCommands.Location = new System.Drawing.Point(272, 0);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(96, 348);
            this.grpCommands.TabIndex = 0;
            this.grpCommands.TabStop = false;
            // 
            // btnApplyToAll
            // 
            this.btnApplyToAll.Location = new System.Drawing.Point(8, 16);
            this.btnApplyToAll.Name = "btnApplyToAll";
            this.btnApplyToAll.Size = new System.Drawing.Size(76, 24);
            this.btnApplyToAll.TabIndex = 2;
            this.btnApplyToAll.Text = "&Apply to All";
            this.btnApplyToAll.Click += new System.EventHandler(this.btnApplyToAll_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.CausesValidation = false;
            this.btnOK.Location = new System.Drawing.Point(8, 284);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new System.Drawing.Point(8, 316);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // fpPolytropicProperties
            // 
            this.fpPolytropicProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpPolytropicProperties.EditModePermanent = true;
            this.fpPolytropicProperties.EditModeReplace = true;
            this.fpPolytropicProperties.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpPolytropicProperties.Location = new System.Drawing.Point(4, 4);
            this.fpPolytropicProperties.Name = "fpPolytropicProperties";
            this.fpPolytropicProperties.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpPolytropicProperties_Sheet1});
            this.fpPolytropicProperties.Size = new System.Drawing.Size(264, 344);
            this.fpPolytropicProperties.TabIndex = 1;
            this.fpPolytropicProperties.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpPolytropicProperties.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpPolytropicProperties_Change);
            // 
            // fpPolytropicProperties_Sheet1
            // 
            this.fpPolytropicProperties_Sheet1.Reset();
            this.fpPolytropicProperties_Sheet1.ColumnCount = 4;
            this.fpPolytropicProperties_Sheet1.RowCount = 0;
            this.fpPolytropicProperties_Sheet1.AlternatingRows.Get(0).BackColor = System.Drawing.Color.AliceBlue;
            this.fpPolytropicProperties_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Cylinder";
            this.fpPolytropicProperties_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Source";
            this.fpPolytropicProperties_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "PolyC";
            this.fpPolytropicProperties_Sheet1.ColumnHeader.Cells.Get(0, 3).Text = "PolyE";
            this.fpPolytropicProperties_Sheet1.ColumnHeader.DefaultStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fpPolytropicProperties_Sheet1.ColumnHeader.DefaultStyle.Parent = "HeaderDefault";
            this.fpPolytropicProperties_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
            this.fpPolytropicProperties_Sheet1.Columns.Get(0).Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.fpPolytropicProperties_Sheet1.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
            this.fpPolytropicProperties_Sheet1.Columns.Get(0).Label = "Cylinder";
            this.fpPolytropicProperties_Sheet1.Columns.Get(0).Width = 50F;
            this.fpPolytropicProperties_Sheet1.Columns.Get(1).Label = "Source";
            this.fpPolytropicProperties_Sheet1.Columns.Get(1).Width = 90F;
            this.fpPolytropicProperties_Sheet1.RowHeader.Visible = false;
            this.fpPolytropicProperties_Sheet1.SheetName = "Sheet1";
            // 
            // CPolytropicPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(372, 349);
            this.Controls.Add(this.fpPolytropicProperties);
            this.Controls.Add(this.grpCommands);
            this.Name = "CPolytropicPropertiesForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Polytropic Properties";
            this.grpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpPolytropicProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpPolytropicProperties_Sheet1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		
		#region Private Methods
		
		private void PopulateProperties()
			{
			try
				{
				// Row count is fixed at sixteen; a shorter array makes the indexing below throw,
				// which the catch reports in a message box, leaving the rest of the grid unfilled.
				fpPolytropicProperties.ActiveSheet.Rows.Count = 16;
				ComboBoxCellType cbctSource = new ComboBoxCellType();
				cbctSource.Items = Enum.GetNames( typeof( PolytropicSources ) );
				cbctSource.Editable = false;

				for (int iIndex = 0; iIndex < 16; iIndex++)
					{
					this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,CYLINDER_COLUMN].Text = (iIndex + 1).ToString();
					this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,SOURCE_COLUMN].CellType = cbctSource;
					
					// A stored name that is not a PolytropicSources member is shown as the first
					// name in the list instead; the array keeps the old text until OK or a source
					// edit copies the cell back.
					if( Enum.IsDefined( typeof( PolytropicSources ), m_astrTypes[iIndex] ) )
						this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,SOURCE_COLUMN].Text = m_astrTypes[iIndex];
					else if ( cbctSource.Items.Length > 0 )
						this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,SOURCE_COLUMN].Text = cbctSource.Items[0];
					
					this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,POLYC_COLUMN].Text = m_astrPolyCs[iIndex];
					this.fpPolytropicProperties.ActiveSheet.Cells[iIndex,POLYE_COLUMN].Text = m_astrPolyEs[iIndex];
					}
				}
			catch(Exception ex)
				{
				MessageBox.Show(this, 
								"Please copy this information and report this incident to Example Engine Labs, Inc.\n\n" +
								 ex.ToString(),
								"Exception Caught!",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				}
			}
		
		private bool ValidatePolyC(int iRow)
			{
			bool bSuccessful = true;
			try
				{
				// Empty or non-numeric text makes float.Parse throw; both that and a value outside
				// 0.5 to 2.0 inclusive show the error, so 1.33 passes and 2.1 fails.
				float fValue = float.Parse(this.fpPolytropicProperties.ActiveSheet.Cells[iRow,POLYC_COLUMN].Text);
				if (fValue < 0.5F || fValue > 2.0F)
					throw new ArgumentOutOfRangeException();
				}
			catch
				{
				MessageBox.Show(this, 
								String.Format("Please enter a number between {0} and {1}.", 0.5F, 2),
								String.Format("Invalid Cylinder{0} PolyC Value", iRow + 1),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				bSuccessful = false;
				}
			return bSuccessful;
			}
		
		private bool ValidatePolyE(int iRow)
			{
			bool bSuccessful = true;
			try
				{
				float fValue = float.Parse(this.fpPolytropicProperties.ActiveSheet.Cells[iRow,POLYE_COLUMN].Text);
				if (fValue < 0.5F || fValue > 2.0F)
					throw new ArgumentOutOfRangeException();
				}
			catch
				{
				MessageBox.Show(this, 
								String.Format("Please enter a number between {0} and {1}.", 0.5F, 2),
								String.Format("Invalid Cylinder{0} PolyE Value", iRow + 1),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				bSuccessful = false;
				}
			return bSuccessful;
			}

		#endregion
		
		#region Event Handlers
		
		private void btnOK_Click(object sender, System.EventArgs e)
			{
			bool bSuccessful = true;
			// Stops at the first invalid row and leaves the dialog open; rows already passed, and
			// the source of the failing row, are written into the arrays before the stop.
			for (int iRow = 0; iRow < this.fpPolytropicProperties.ActiveSheet.Rows.Count; iRow++)
				{
				m_astrTypes[iRow] = this.fpPolytropicProperties.ActiveSheet.Cells[iRow,SOURCE_COLUMN].Text;

				if (!ValidatePolyC(iRow))
					{
					bSuccessful = false;
					break;
					}
				m_astrPolyCs[iRow] = this.fpPolytropicProperties.ActiveSheet.Cells[iRow,POLYC_COLUMN].Text;

				if (!ValidatePolyE(iRow))
					{
					bSuccessful = false;
					break;
					}
				m_astrPolyEs[iRow] = this.fpPolytropicProperties.ActiveSheet.Cells[iRow,POLYE_COLUMN].Text;
				}

			if (bSuccessful)
				{
				DialogResult = DialogResult.OK;
				Close();
				}
			}

		private void btnCancel_Click(object sender, System.EventArgs e)
			{
			DialogResult = DialogResult.Cancel;
			Close();
			}

		private void fpPolytropicProperties_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
			{
			// Copies each committed edit into its array; a PolyC or PolyE value that fails
			// validation is left out of the array, though the cell keeps the text until OK checks
			// it again.
			string strValue = this.fpPolytropicProperties.ActiveSheet.Cells[e.Row,e.Column].Text;

			switch (e.Column)
				{
				case SOURCE_COLUMN:
					m_astrTypes[e.Row] = strValue;
					break;
				
				case POLYC_COLUMN:
					if(ValidatePolyC(e.Row))
						m_astrPolyCs[e.Row] = strValue;
					break;

				case POLYE_COLUMN:
					if(ValidatePolyE(e.Row))
						m_astrPolyEs[e.Row] = strValue;
					break;
				}
			}

		private void btnApplyToAll_Click(object sender, System.EventArgs e)
			{
			Cell cell = this.fpPolytropicProperties.ActiveSheet.ActiveCell;

			// Copies the active cell's text into every entry of the matching array without
			// validating it, then redraws the grid from the arrays; with the cylinder column
			// active nothing changes.
			if(cell.Column.Index == SOURCE_COLUMN)
				{
				for(int iIndex = 0; iIndex < m_astrTypes.Length; iIndex++)
					m_astrTypes[iIndex] = cell.Text;
				}
			else if(cell.Column.Index == POLYC_COLUMN)
				{
				for(int iIndex = 0; iIndex < m_astrTypes.Length; iIndex++)
					m_astrPolyCs[iIndex] = cell.Text;
				}
			else if(cell.Column.Index == POLYE_COLUMN)
				{
				for(int iIndex = 0; iIndex < m_astrTypes.Length; iIndex++)
					m_astrPolyEs[iIndex] = cell.Text;
				}
			else
				return;

			PopulateProperties();
			}

		#endregion
		
		#region Public Properties
		
		/// <summary>
		/// These return the arrays given to the constructor, so the caller also sees edits made
		/// before Cancel.
		/// </summary>
		public string[] Sources
			{
			get { return m_astrTypes; }
			}
		public string[] PolyCs
			{
			get { return m_astrPolyCs; }
			}
		public string[] PolyEs
			{
			get { return m_astrPolyEs; }
			}
		#endregion
	}
}
