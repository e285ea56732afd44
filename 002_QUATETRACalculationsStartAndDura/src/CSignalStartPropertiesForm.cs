/*
 * Lets the user edit the start thresholds for three signal groups (exhaust manifold, generic and
 * intake manifold) in a two-column grid. The caller passes in three string arrays, and the form
 * keeps those same array instances. It fills grid rows from them, naming each row by group prefix
 * plus a 1-based number, and writes each edited cell back into its array slot by parsing that
 * name. The signal-type combo chooses which group or groups are listed. Rows are checked for a
 * number from 0 to 100 when a cell is left, when the combo is clicked and when OK is pressed. OK
 * closes the form only when every listed row passes, after which the caller reads the arrays
 * through the three properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Engine;
using QUATETRA.Instruments;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Wiring;

using FarPoint.Win.Spread;

namespace QUATETRA.Calculations.StartAndDuration
{
	/*=======================================================================================================================
	' CLASS:
	'	CSignalStartPropertiesForm
	'
	'=======================================================================================================================*/
	public class CSignalStartPropertiesForm : CForm
	{
		// Class Constants:
		private static int NAME_COLUMN      = 0;
		/// <summary>
		/// Column indices shared by AddToSpread, GetThreshold and btnApplyToAll_Click. Column 0
		/// holds the row names and is locked in InitializeComponent; column 1 holds the editable
		/// threshold text.
		/// </summary>
		private static int THRESHOLD_COLUMN = 1;

		/*===========================================================================
		' Object Variables:
		'===========================================================================*/
		private string[] m_astrExhaustThresholds;
		/// <summary>
		/// These are the caller's arrays themselves, not copies. GetThreshold writes into them
		/// directly, so their contents change as cells are validated, whatever button ends the
		/// dialog.
		/// </summary>
		private string[] m_astrGenericThresholds;
		private string[] m_astrIntakeThresholds;

		private FarPoint.Win.Spread.FpSpread fpProperties;
		private System.Windows.Forms.Label lblSignalType;
		private System.Windows.Forms.ComboBox cmbSignalType;
		private System.Windows.Forms.Button btnOK;
		private FarPoint.Win.Spread.SheetView fpProperties_Sheet1;
		private System.Windows.Forms.Button btnApplyToAll;
		private System.ComponentModel.Container components = null;

		/*===========================================================================
		' METHOD:
		'	CSignalStartPropertiesForm() [constructor]
		'
		' DESCRIPTION:
		'===========================================================================*/
		public CSignalStartPropertiesForm(Icon icon, string[] astrExhaustThresholds, string[] astrGenericThresholds, string[] astrIntakeThresholds) : base(icon)
		{
			try
			{
				// The arrays must be stored before PopulateSignalTypes, because selecting its
				// first item raises SelectedIndexChanged, which reads them through the properties
				// to fill the grid. InitializeComponent must also come first, since it creates the
				// controls and attaches that handler.
				m_astrExhaustThresholds = astrExhaustThresholds;
				m_astrGenericThresholds = astrGenericThresholds;
				m_astrIntakeThresholds  = astrIntakeThresholds;

				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				//
				// After Initialized.
				//
				PopulateSignalTypes();
				// Sets the initial enabled state of the Apply To All button from the grid's active
				// column.
				UpdateControls();
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	Dispose()
		'
		' DESCRIPTION:
		'===========================================================================*/
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
            this.fpProperties = new FarPoint.Win.Spread.FpSpread();
            this.fpProperties_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.lblSignalType = new System.Windows.Forms.Label();
            this.cmbSignalType = new System.Windows.Forms.ComboBox();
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
            this.grpCommands.Location = new System.Drawing.Point(272, 0);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(92, 404);
            this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
            this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
            this.grpCommands.Controls.SetChildIndex(this.btnApplyToAll, 0);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(8, 372);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "&Cancel";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 407);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(364, 22);
            // 
            // fpProperties
            // 
            this.fpProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpProperties.EditModePermanent = true;
            this.fpProperties.EditModeReplace = true;
            this.fpProperties.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpProperties.Location = new System.Drawing.Point(0, 32);
            this.fpProperties.Name = "fpProperties";
            this.fpProperties.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpProperties_Sheet1});
            this.fpProperties.Size = new System.Drawing.Size(268, 368);
            this.fpProperties.TabIndex = 2;
            this.fpProperties.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpProperties.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpProperties_EnterCell);
            this.fpProperties.Leave += new System.EventHandler(this.fpProperties_Leave);
            this.fpProperties.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.fpProperties_LeaveCell);
            // 
            // fpProperties_Sheet1
            // 
            this.fpProperties_Sheet1.Reset();
            this.fpProperties_Sheet1.SheetName = "Sheet1";
            this.fpProperties_Sheet1.ColumnCount = 2;
            this.fpProperties_Sheet1.RowCount = 0;
            this.fpProperties_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("CustomSkin1", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
            this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
            this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Threshold";
            this.fpProperties_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.Silver;
            this.fpProperties_Sheet1.Columns.Get(0).Label = "Signal";
            this.fpProperties_Sheet1.Columns.Get(0).Locked = true;
            this.fpProperties_Sheet1.Columns.Get(0).Width = 124F;
            this.fpProperties_Sheet1.Columns.Get(1).Label = "Threshold";
            this.fpProperties_Sheet1.Columns.Get(1).Width = 124F;
            this.fpProperties_Sheet1.RowHeader.Visible = false;
            // 
            // lblSignalType
            // 
            this.lblSignalType.Location = new System.Drawing.Point(4, 4);
            this.lblSignalType.Name = "lblSignalType";
            this.lblSignalType.Size = new System.Drawing.Size(68, 21);
            this.lblSignalType.TabIndex = 3;
            this.lblSignalType.Text = "Signal Type:";
            this.lblSignalType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSignalType
            // 
            this.cmbSignalType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSignalType.Location = new System.Drawing.Point(72, 4);
            this.cmbSignalType.Name = "cmbSignalType";
            this.cmbSignalType.Size = new System.Drawing.Size(196, 21);
            this.cmbSignalType.Sorted = true;
            this.cmbSignalType.TabIndex = 4;
            this.cmbSignalType.Click += new System.EventHandler(this.cmbSignalType_Click);
            this.cmbSignalType.SelectedIndexChanged += new System.EventHandler(this.cmbSignalType_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(8, 344);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnApplyToAll
            // 
            this.btnApplyToAll.Location = new System.Drawing.Point(8, 16);
            this.btnApplyToAll.Name = "btnApplyToAll";
            this.btnApplyToAll.Size = new System.Drawing.Size(80, 23);
            this.btnApplyToAll.TabIndex = 2;
            this.btnApplyToAll.Text = "&Apply To All";
            this.btnApplyToAll.Click += new System.EventHandler(this.btnApplyToAll_Click);
            // 
            // CSignalStartPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(364, 429);
            this.Controls.Add(this.cmbSignalType);
            this.Controls.Add(this.lblSignalType);
            this.Controls.Add(this.fpProperties);
            this.Name = "CSignalStartPropertiesForm";
            this.Text = "Signal Start Properties Form";
            this.Controls.SetChildIndex(this.fpProperties, 0);
            this.Controls.SetChildIndex(this.lblSignalType, 0);
            this.Controls.SetChildIndex(this.cmbSignalType, 0);
            this.Controls.SetChildIndex(this.grpCommands, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.grpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/*===========================================================================
		' METHOD:
		'	PopulateSignalTypes()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void PopulateSignalTypes()
		{
			try
			{
				// Clearing first keeps repeated calls from duplicating items.
				cmbSignalType.Items.Clear();

				cmbSignalType.Items.Add("All Signal Types");

				cmbSignalType.Items.Add("ExhaustManifold");
				cmbSignalType.Items.Add("Generic");
				cmbSignalType.Items.Add("IntakeManifold");

				// The combo is sorted, and "All Signal Types" sorts before the other three, so
				// index 0 selects it. The change raises SelectedIndexChanged, which lists every
				// group.
				cmbSignalType.SelectedIndex = 0;
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	cmbSignalType_SelectedIndexChanged()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void cmbSignalType_SelectedIndexChanged(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			try
			{
				// clear the spread
				fpProperties.ActiveSheet.Rows.Count = 0;

				// The choice is matched on the combo's text, so these strings must equal the items
				// added in PopulateSignalTypes. Any other text, including "All Signal Types",
				// lists all three groups in order; with the arrays built by CSignalStartProperty,
				// that is 8 + 32 + 8 = 48 rows. The rows were cleared just before, so unlisted
				// groups vanish from the grid while their arrays keep the values already written
				// back.
				if (cmbSignalType.Text == "ExhaustManifold")
				{
					AddToSpread("ExhaustManifold", ExhaustThresholds);
				}
				else if (cmbSignalType.Text == "Generic")
				{
					AddToSpread("Generic", GenericThresholds);
				}
				else if (cmbSignalType.Text == "IntakeManifold")
				{
					AddToSpread("IntakeManifold", IntakeThresholds);
				}
				else
				{
					AddToSpread("ExhaustManifold", ExhaustThresholds);
					AddToSpread("Generic", GenericThresholds);
					AddToSpread("IntakeManifold", IntakeThresholds);
				}
			}
			catch (Exception evt)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + evt.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			// Restored after the catch too, so an error does not leave the wait cursor showing.
			Cursor = Cursors.Default;
		}

		/*===========================================================================
		' METHOD:
		'	AddToSpread()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void AddToSpread(string strSignalName, string[] astrThresholds)
		{
			try
			{
				// Rows are appended after those already present. For example, after eight exhaust
				// rows the generic group starts at row 8, with rows named Generic1 to Generic32.
				// The 1-based number in each name is what GetThreshold later turns back into an
				// array index.
				int iCurRow = fpProperties.ActiveSheet.Rows.Count;
				fpProperties.ActiveSheet.Rows.Count += astrThresholds.Length;
				for (int i = 0; i < astrThresholds.Length; i++)
				{
					fpProperties.ActiveSheet.Cells[iCurRow+i, NAME_COLUMN].Text      = string.Format("{0}{1}", strSignalName, i+1);
					fpProperties.ActiveSheet.Cells[iCurRow+i, THRESHOLD_COLUMN].Text = astrThresholds[i];
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	fpProperties_Leave()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void fpProperties_Leave(object sender, EventArgs e)
		{
		}

		/*===========================================================================
		' METHOD:
		'	btnOK_Click()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (GetThresholds())
				{
					// Reached only when every listed row passed GetThreshold; otherwise the form
					// stays open with focus in the grid.
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception evt)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + evt.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	ExhaustThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		public string[] ExhaustThresholds
		{
			// Returns the array passed to the constructor, including any values GetThreshold has
			// written into it.
			get	{return m_astrExhaustThresholds;}
		}

		/*===========================================================================
		' METHOD:
		'	IntakeThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		public string[] IntakeThresholds
		{
			get {return m_astrIntakeThresholds;}
		}

		/*===========================================================================
		' METHOD:
		'	GenericThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		public string[] GenericThresholds
		{
			get {return m_astrGenericThresholds;}
		}

		/*===========================================================================
		' METHOD:
		'	GetThresholds()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private bool GetThresholds()
		{
			bool bOK = true;
			
			try
			{
				// Checks the listed rows top to bottom and stops at the first one GetThreshold
				// rejects, so later rows are not written back in that pass. Rows of groups not
				// currently listed are not touched.
				for (int iRow = 0; iRow < fpProperties.ActiveSheet.Rows.Count; iRow++)
				{
					if (!GetThreshold(iRow))
					{
						bOK = false;
						break;
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return bOK;
		}

		/*===========================================================================
		' METHOD:
		'	GetThreshold()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private bool GetThreshold(int iRow)
		{

			
			try
			{
				string strThreshold = fpProperties.ActiveSheet.Cells[iRow, THRESHOLD_COLUMN].Text;

				try
				{
					// Only the threshold text is checked here. A number outside 0 to 100, text
					// float.Parse cannot read, or an invalid cast each show the same message,
					// return focus to the grid and return false before anything is written.
					float fValue = float.Parse(strThreshold);

					if (fValue < 0 || fValue > 100)
					{
						throw new ArgumentOutOfRangeException();
					}
				}
				catch (Exception e)
				{
					if (e is InvalidCastException || e is ArgumentOutOfRangeException || e is FormatException)
					{
						MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						fpProperties.Focus();
						return false;
					}
					else
					{
						// Other exceptions are passed on to the outer handler, which reports them.
						throw e;
					}
				}

				string strName  = fpProperties.ActiveSheet.Cells[iRow, NAME_COLUMN].Text;
				int    iNumber  = 0;
				string[] astrThresholds = null;

				if (strName.StartsWith("ExhaustManifold"))
				{
					// The group prefix is stripped to leave the row number; e.g. "Generic12" gives
					// 12, which is stored at index 11 below.
					iNumber           = int.Parse(strName.Replace("ExhaustManifold", ""));
					astrThresholds = ExhaustThresholds;
				}
				else if (strName.StartsWith("Generic"))
				{
					iNumber           = int.Parse(strName.Replace("Generic", ""));
					astrThresholds = GenericThresholds;
				}
				else if (strName.StartsWith("IntakeManifold"))
				{
					iNumber           = int.Parse(strName.Replace("IntakeManifold", ""));
					astrThresholds = IntakeThresholds;
				}
				// Stores the checked text, not the parsed float, so the array keeps exactly what
				// was typed.
				astrThresholds[iNumber-1] = strThreshold;

			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			
			return true;
			
		}

		/*===========================================================================
		' METHOD:
		'	fpProperties_LeaveCell()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void fpProperties_LeaveCell(object sender, LeaveCellEventArgs e)
		{
			// Validates and writes back the row being left. The returned flag is not used, so an
			// invalid entry shows the message but nothing here stops the move.
			GetThreshold(e.Row);
		}

		/*===========================================================================
		' METHOD:
		'	cmbSignalType_Click()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void cmbSignalType_Click(object sender, EventArgs e)
		{
			// Commits every listed row before the user picks another group, since changing the
			// selection clears the grid. If a row is rejected, focus goes back to the grid.
			if (!GetThresholds())
			{
				fpProperties.Focus();
			}
		}

		/*===========================================================================
		' METHOD:
		'	UpdateControls()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void UpdateControls()
		{
			try
			{
				bool bEnabled = true;

                try
                {
                    // Enabled only while the active column is the threshold column; any exception
                    // while reading the active column disables the button.
                    bEnabled = (fpProperties.ActiveSheet.ActiveColumn.Index != NAME_COLUMN); 
                }
                catch
                {
                    bEnabled = false;
                }

				btnApplyToAll.Enabled = bEnabled;
			}
			catch (Exception e)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	btnApplyToAll_Click()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void btnApplyToAll_Click(object sender, EventArgs e)
		{
			try
			{
				// Copies the active cell's text into the threshold column of every listed row
				// without checking it. The values reach the arrays only when GetThreshold accepts
				// them: on leaving a cell, clicking the combo or pressing OK.
				string strValue = fpProperties.ActiveSheet.ActiveCell.Text;

				for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					fpProperties.ActiveSheet.Cells[i, THRESHOLD_COLUMN].Text = strValue;
				}
			}
			catch (Exception evt)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + evt.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/*===========================================================================
		' METHOD:
		'	fpProperties_EnterCell()
		'
		' DESCRIPTION:
		'===========================================================================*/
		private void fpProperties_EnterCell(object sender, EnterCellEventArgs e)
		{
			try
			{
				// Keeps the Apply To All button state in step with the cell just entered.
				UpdateControls();
			}
			catch (Exception evt)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Ltd.\n\n" + evt.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	}
}
