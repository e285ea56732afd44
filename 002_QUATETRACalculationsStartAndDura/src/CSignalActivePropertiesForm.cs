/*
 * Shows a grid for editing a numeric threshold, an active level and an active range for each
 * signal in three groups, with each setting held in its own array. The constructor stores the nine
 * arrays and fills the signal-type combo, and changing the combo rebuilds the grid through
 * AddToSpread. Each row is named by its group prefix plus a 1-based number, and that name is later
 * parsed back to an array index. Edits return to the arrays through SetValue, which runs when a
 * cell is left, when the grid loses focus, and on every cell when OK is pressed. SetValue routes
 * by column to SetThreshold, SetLevel or SetRange, and the public properties give the same arrays
 * back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations.StartAndDuration
{
	/// <summary>
	/// Modal dialog that edits the arrays it was given in place; the caller reads the results
	/// through the properties after the dialog closes with DialogResult.OK.
	/// </summary>
	public class CSignalActivePropertiesForm : CForm
	{
		//
		// Constants
		//
		private const int NAME_COLUMN = 0;
		/// <summary>
		/// Column indices into the grid sheet. They must match the four column headers set in
		/// InitializeComponent, because they are used both to fill rows and to decide, in SetValue,
		/// which setting an edited cell holds.
		/// </summary>
		private const int THRESHOLD_COLUMN = 1;
		private const int LEVEL_COLUMN = 2;
		private const int RANGE_COLUMN = 3;

		//
		// Members
		//
		private float[] m_afExhaustThresholds;
		/// <summary>
		/// Each group (exhaust, generic, intake) has three parallel arrays indexed by signal number
		/// minus one. AddToSpread reads element i for row i, so each array needs at least as many
		/// elements as rows shown for its group (8, 32 and 8).
		/// </summary>
		private string[] m_astrExhaustLevels;
		private string[] m_astrExhaustRanges;
		private float[] m_afGenericThresholds;
		private string[] m_astrGenericLevels;
		private string[] m_astrGenericRanges;
		private float[] m_afIntakeThresholds;
		private string[] m_astrIntakeLevels;
		private string[] m_astrIntakeRanges;
		// NOTE: The following declarations are required by the Windows Form Designer.
		private System.Windows.Forms.Panel pnlAll;
		private System.Windows.Forms.Label lblSignalType;
		private System.Windows.Forms.ComboBox cmbSignalType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnApplyToAll;
		private FarPoint.Win.Spread.SheetView fpSpread1_Sheet1;
		private FarPoint.Win.Spread.FpSpread fpProperties;
		private FarPoint.Win.Spread.SheetView fpProperties_Sheet1;


		/// <summary>
		/// InitializeComponent never creates this container, so it stays null; Dispose checks for
		/// that before disposing it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//-------------------------------------------------------------------------
		// CSignalActivePropertiesForm
		//-------------------------------------------------------------------------
		public CSignalActivePropertiesForm(
			System.Drawing.Icon icon,
			float[] afExhaustThresholds,
			string[] astrExhaustLevels,
			string[] astrExhaustRanges,
			float[] afGenericThresholds,
			string[] astrGenericLevels,
			string[] astrGenericRanges,
			float[] afIntakeThresholds,
			string[] astrIntakeLevels,
			string[] astrIntakeRanges)
			: base(icon)
		{
			// InitializeComponent has to run first because PopulateSignalTypes and UpdateControls
			// use the controls it creates. Any exception skips the remaining steps and is shown in
			// a message box, leaving the form only partly set up.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				//
				// Save the list of properties
				//
				m_afExhaustThresholds = afExhaustThresholds;
				// The arrays are kept by reference, not copied. Every edit saved by SetThreshold,
				// SetLevel or SetRange therefore changes the caller's arrays directly, even if the
				// dialog is then cancelled.
				m_astrExhaustLevels = astrExhaustLevels;
				m_astrExhaustRanges = astrExhaustRanges;
				m_afGenericThresholds = afGenericThresholds;
				m_astrGenericLevels = astrGenericLevels;
				m_astrGenericRanges = astrGenericRanges;
				m_afIntakeThresholds = afIntakeThresholds;
				m_astrIntakeLevels = astrIntakeLevels;
				m_astrIntakeRanges = astrIntakeRanges;

				//
				// Show the signal types
				//
				PopulateSignalTypes();

				//
				// Update the controls
				//
				UpdateControls();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.pnlAll = new System.Windows.Forms.Panel();
			this.fpProperties = new FarPoint.Win.Spread.FpSpread();
			this.fpProperties_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.cmbSignalType = new System.Windows.Forms.ComboBox();
			this.lblSignalType = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnApplyToAll = new System.Windows.Forms.Button();
			this.fpSpread1_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.grpCommands.SuspendLayout();
			this.pnlAll.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).BeginInit();
			this.SuspendLayout();
			//
			// grpCommands
			//
			this.grpCommands.Controls.Add(this.btnApplyToAll);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(444, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 364);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnApplyToAll, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(8, 332);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "&Cancel";
			//
			// statusBar
			//
			this.statusBar.Location = new System.Drawing.Point(0, 367);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(536, 22);
			//
			// pnlAll
			//
			this.pnlAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlAll.Controls.Add(this.fpProperties);
			this.pnlAll.Controls.Add(this.cmbSignalType);
			this.pnlAll.Controls.Add(this.lblSignalType);
			this.pnlAll.DockPadding.Top = 32;
			this.pnlAll.Location = new System.Drawing.Point(4, 4);
			this.pnlAll.Name = "pnlAll";
			this.pnlAll.Size = new System.Drawing.Size(436, 356);
			this.pnlAll.TabIndex = 2;
			//
			// fpProperties
			//
			this.fpProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpProperties.EditModePermanent = true;
			this.fpProperties.EditModeReplace = true;
			this.fpProperties.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpProperties.Location = new System.Drawing.Point(0, 32);
			this.fpProperties.Name = "fpProperties";
			this.fpProperties.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																					  this.fpProperties_Sheet1});
			this.fpProperties.Size = new System.Drawing.Size(436, 324);
			this.fpProperties.TabIndex = 3;
			this.fpProperties.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpProperties.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpProperties_EnterCell);
			this.fpProperties.Leave += new System.EventHandler(this.fpProperties_Leave);
			this.fpProperties.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.fpProperties_LeaveCell);
			//
			// fpProperties_Sheet1
			//
			this.fpProperties_Sheet1.Reset();
			this.fpProperties_Sheet1.ColumnCount = 4;
			this.fpProperties_Sheet1.RowCount = 0;
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Signal";
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Threshold";
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "Active Level";
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 3).Text = "Active Range";
			this.fpProperties_Sheet1.Columns.Get(0).Label = "Signal";
			this.fpProperties_Sheet1.Columns.Get(0).Width = 90F;
			this.fpProperties_Sheet1.Columns.Get(1).Label = "Threshold";
			this.fpProperties_Sheet1.Columns.Get(1).Width = 75F;
			this.fpProperties_Sheet1.Columns.Get(2).Label = "Active Level";
			this.fpProperties_Sheet1.Columns.Get(2).Width = 125F;
			this.fpProperties_Sheet1.Columns.Get(3).Label = "Active Range";
			this.fpProperties_Sheet1.Columns.Get(3).Width = 125F;
			this.fpProperties_Sheet1.RowHeader.Visible = false;
			this.fpProperties_Sheet1.SheetName = "Sheet1";
			//
			// cmbSignalType
			//
			this.cmbSignalType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSignalType.Location = new System.Drawing.Point(72, 4);
			this.cmbSignalType.Name = "cmbSignalType";
			this.cmbSignalType.Size = new System.Drawing.Size(364, 21);
			this.cmbSignalType.TabIndex = 2;
			this.cmbSignalType.SelectedIndexChanged += new System.EventHandler(this.cmbSignalType_SelectedIndexChanged);
			//
			// lblSignalType
			//
			this.lblSignalType.Location = new System.Drawing.Point(0, 4);
			this.lblSignalType.Name = "lblSignalType";
			this.lblSignalType.Size = new System.Drawing.Size(72, 21);
			this.lblSignalType.TabIndex = 1;
			this.lblSignalType.Text = "Signal Type:";
			this.lblSignalType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(8, 300);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnApplyToAll
			//
			this.btnApplyToAll.Location = new System.Drawing.Point(8, 12);
			this.btnApplyToAll.Name = "btnApplyToAll";
			this.btnApplyToAll.TabIndex = 2;
			this.btnApplyToAll.Text = "&Apply To All";
			this.btnApplyToAll.Click += new System.EventHandler(this.btnApplyToAll_Click);
			//
			// fpSpread1_Sheet1
			//
			this.fpSpread1_Sheet1.Reset();
			this.fpSpread1_Sheet1.SheetName = "";
			//
			// CSignalActivePropertiesForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 389);
			this.Controls.Add(this.pnlAll);
			this.Name = "CSignalActivePropertiesForm";
			this.Text = "Signal Active Properties";
			this.Controls.SetChildIndex(this.pnlAll, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			this.pnlAll.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpSpread1_Sheet1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//-------------------------------------------------------------------------
		// PopulateSignalTypes
		//-------------------------------------------------------------------------
		private void PopulateSignalTypes()
		{
			// The item texts must match the strings compared in
			// cmbSignalType_SelectedIndexChanged; the first entry matches none of them and falls
			// through to the branch that shows all groups. Setting SelectedIndex from -1 to 0
			// raises SelectedIndexChanged, so the grid is first filled here with all 48 rows.
			try
			{
				//
				// Remove all the current entries
				//
				cmbSignalType.Items.Clear();

				//
				// Add the defaults
				//
				cmbSignalType.Items.Add("All Signal Types");
				cmbSignalType.Items.Add("ExhaustManifold");
				cmbSignalType.Items.Add("Generic");
				cmbSignalType.Items.Add("IntakeManifold");

				//
				// Select the first one by default
				//
				cmbSignalType.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// cmbSignalType_SelectedIndexChanged
		//-------------------------------------------------------------------------
		private void cmbSignalType_SelectedIndexChanged(
			object sender,
			EventArgs e)
		{
			// The rows must be cleared first because AddToSpread appends after the current last
			// row; without this, rows from the previous selection would remain above the new ones.
			try
			{
				//
				// Remove the previous entries
				//
				fpProperties.ActiveSheet.Rows.Count = 0;

				//
				// Add the corresponding controls
				//
				if (cmbSignalType.Text == "ExhaustManifold")
				{
					// The counts passed here (8 exhaust, 32 generic, 8 intake) set how many rows
					// are added and how many array elements are read. They must agree with the
					// array sizes that ShowForm builds.
					AddToSpread(
						8,
						"ExhaustManifold",
						m_afExhaustThresholds,
						m_astrExhaustLevels,
						m_astrExhaustRanges);
				}
				else if (cmbSignalType.Text == "Generic")
				{
					AddToSpread(
						32,
						"Generic",
						m_afGenericThresholds,
						m_astrGenericLevels,
						m_astrGenericRanges);
				}
				else if (cmbSignalType.Text == "IntakeManifold")
				{
					AddToSpread(
						8,
						"IntakeManifold",
						m_afIntakeThresholds,
						m_astrIntakeLevels,
						m_astrIntakeRanges);
				}
				else
				{
					// The All Signal Types entry lands here. It adds the groups in the order
					// exhaust, intake, generic, giving 8 + 8 + 32 = 48 rows, so zero-based row 16
					// is Generic1.
					AddToSpread(
						8,
						"ExhaustManifold",
						m_afExhaustThresholds,
						m_astrExhaustLevels,
						m_astrExhaustRanges);
					AddToSpread(
						8,
						"IntakeManifold",
						m_afIntakeThresholds,
						m_astrIntakeLevels,
						m_astrIntakeRanges);
					AddToSpread(
						32,
						"Generic",
						m_afGenericThresholds,
						m_astrGenericLevels,
						m_astrGenericRanges);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// AddToSpread
		//-------------------------------------------------------------------------
		private void AddToSpread(
			int iRows,
			string strName,
			float[] afThresholds,
			string[] astrLevels,
			string[] astrRanges)
		{
			// Appends iRows rows after whatever the sheet already holds and names each one strName
			// plus i + 1, so the Set methods can later recover index i from the name. If an array
			// is shorter than iRows, the index exception is caught and shown, and any rows already
			// added stay in the grid.
			try
			{
				//
				// Create cell types
				//
				FarPoint.Win.Spread.CellType.ComboBoxCellType cmbLimit = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				// Level and range cells use non-editable combo cells, so the user can only pick
				// one of these listed texts. The same two cell-type objects are shared by every
				// row added in this call.
				cmbLimit.Items = new string[] {"High", "Low"};
				cmbLimit.Editable = false;

				FarPoint.Win.Spread.CellType.ComboBoxCellType cmbStep = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
				cmbStep.Items = new string[] {"Current Cycle", "CAIGN to CAIGN"};
				cmbStep.Editable = false;

				//
				// For each one, add an entry to the list
				//
				for (int i = 0; i < iRows; i++)
				{
					//
					// Add the row
					//
					int iRow = fpProperties.ActiveSheet.Rows.Count;
					// The row count is read before the increment, so iRow indexes the newly added
					// last row.
					fpProperties.ActiveSheet.Rows.Count++;

					//
					// Set the name
					//
					fpProperties.ActiveSheet.Cells[iRow, NAME_COLUMN].Text = string.Format("{0}{1}", strName, i + 1);

					//
					// Set the threshold
					//
					fpProperties.ActiveSheet.Cells[iRow, THRESHOLD_COLUMN].Text = afThresholds[i].ToString();

					//
					// Set the levels
					//
					fpProperties.ActiveSheet.Cells[iRow, LEVEL_COLUMN].CellType = cmbLimit;
					// The stored level text is written into the cell exactly as the array holds
					// it.
					fpProperties.ActiveSheet.Cells[iRow, LEVEL_COLUMN].Text = astrLevels[i];

					//
					// Set the ranges
					//
					fpProperties.ActiveSheet.Cells[iRow, RANGE_COLUMN].CellType = cmbStep;
					fpProperties.ActiveSheet.Cells[iRow, RANGE_COLUMN].Text = astrRanges[i];
				}

				//
				// Make the name column not editable
				//
				fpProperties.ActiveSheet.Columns[NAME_COLUMN].Locked = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// btnOK_Click
		//-------------------------------------------------------------------------
		private void btnOK_Click(
			object sender,
			EventArgs e)
		{
			// Runs SetValue on every cell, so a value typed without leaving its cell, or filled in
			// by Apply To All, reaches the arrays before the dialog closes. A failing cell is made
			// active and given focus, and bOK then stays false, keeping the dialog open. Break
			// leaves only the column loop, so the following rows are still checked.
			try
			{
				//
				// Save the condition values
				//
				bool bOK = true;
				for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					for (int j = 0; j < fpProperties.ActiveSheet.Columns.Count; j++)
					{
						if (!SetValue(i, j))
						{
							//
							// Edit the first invalid cell
							//
							fpProperties.ActiveSheet.SetActiveCell(i, j);
							fpProperties.Focus();
							bOK = false;
							break;
						}
					}
				}

				//
				// Done
				//
				if (bOK)
				{
					// ShowForm checks for this DialogResult before it copies the arrays back to
					// the global properties.
					DialogResult = DialogResult.OK;
					this.Close();   
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
				
		//-------------------------------------------------------------------------
		// fpProperties_LeaveCell
		//-------------------------------------------------------------------------
		private void fpProperties_LeaveCell(
			object sender,
			FarPoint.Win.Spread.LeaveCellEventArgs e)
		{
			// Cancelling the leave keeps the cursor in a threshold cell whose text failed to parse
			// or lies outside 0 to 100, so an invalid entry cannot be left behind by moving to
			// another cell.
			try
			{
				bool bOK = SetValue(e.Row, e.Column);
				e.Cancel = !bOK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// SetValue
		//-------------------------------------------------------------------------
		private bool SetValue(
			int iRow,
			int iColumn)
		{
			// Returns false only when the threshold cell holds text that is not a float or lies
			// outside 0 to 100 inclusive. Name cells match no branch and return true. Level and
			// range texts are saved as they stand, and the row's name cell decides which array and
			// index receive them.
			bool bOK = true;

			try
			{
				//
				// Determine the value
				//
				string strValue = fpProperties.ActiveSheet.Cells[iRow, iColumn].Text;
				string strSignal = fpProperties.ActiveSheet.Cells[iRow, NAME_COLUMN].Text;

				//
				// Determine the column
				//
				if (iColumn == THRESHOLD_COLUMN)
				{
					// float.Parse throws on empty or non-numeric text, and the range check throws
					// for values such as -1 or 100.5; both go to the catch below, so one message
					// covers either case. The values 0 and 100 themselves are accepted.
					try
					{
						//
						// Verify the value
						//
						float fThreshold = float.Parse(fpProperties.ActiveSheet.Cells[iRow, iColumn].Text);
						if ((fThreshold < 0.0F) || (fThreshold > 100.0F)) throw new ArgumentOutOfRangeException();
						
						//
						// Save the value
						//
						SetThreshold(strSignal, fThreshold);
					}
					catch
					{
						MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						bOK = false;
					}
				}
				else if (iColumn == LEVEL_COLUMN)
				{
					//
					// Save the value
					//
					SetLevel(strSignal, strValue);
				}
				else if (iColumn == RANGE_COLUMN)
				{
					//
					// Save the value
					//
					SetRange(strSignal, strValue);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return bOK;
		}
		
		//-------------------------------------------------------------------------
		// SetThreshold
		//-------------------------------------------------------------------------
		private void SetThreshold(
			string strSignal,
			float fValue)
		{
			// Picks the group by prefix and finds the index by stripping that prefix from the
			// name: ExhaustManifold3 leaves "3", so element 2 is written. A name with no known
			// prefix leaves the array null and saves nothing. A remainder that does not parse, or
			// an index outside the array, throws, and the catch shows the error.
			try
			{
				//
				// Get the corresponding index
				//
				float[] afThreshold = null;
				int iIndex = 0;
				if (strSignal.StartsWith("ExhaustManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("ExhaustManifold", ""));
					afThreshold = ExhaustThresholds;
				}
				else if (strSignal.StartsWith("Generic"))
				{
					iIndex = int.Parse(strSignal.Replace("Generic", ""));
					afThreshold = GenericThresholds;
				}
				else if (strSignal.StartsWith("IntakeManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("IntakeManifold", ""));
					afThreshold = IntakeThresholds;
				}

				//
				// Save the value
				//
				if (afThreshold != null)
				{
					afThreshold[iIndex - 1] = fValue;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// SetLevel
		//-------------------------------------------------------------------------
		private void SetLevel(
			string strSignal,
			string strValue)
		{
			// Uses the same name-to-index routing as SetThreshold but writes the level text; for
			// example, Generic12 writes GenericLevels[11].
			try
			{
				//
				// Get the corresponding index
				//
				string[] astrLevel = null;
				int iIndex = 0;
				if (strSignal.StartsWith("ExhaustManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("ExhaustManifold", ""));
					astrLevel = ExhaustLevels;
				}
				else if (strSignal.StartsWith("Generic"))
				{
					iIndex = int.Parse(strSignal.Replace("Generic", ""));
					astrLevel = GenericLevels;
				}
				else if (strSignal.StartsWith("IntakeManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("IntakeManifold", ""));
					astrLevel = IntakeLevels;
				}

				//
				// Save the value
				//
				if (astrLevel != null)
				{
					astrLevel[iIndex - 1] = strValue;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-------------------------------------------------------------------------
		// SetRange
		//-------------------------------------------------------------------------
		private void SetRange(
			string strSignal,
			string strValue)
		{
			// Uses the same routing again for the range text; for example, IntakeManifold8 writes
			// IntakeRanges[7], the last of its eight elements.
			try
			{
				//
				// Get the corresponding index
				//
				string[] astrRange = null;
				int iIndex = 0;
				if (strSignal.StartsWith("ExhaustManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("ExhaustManifold", ""));
					astrRange = ExhaustRanges;
				}
				else if (strSignal.StartsWith("Generic"))
				{
					iIndex = int.Parse(strSignal.Replace("Generic", ""));
					astrRange = GenericRanges;
				}
				else if (strSignal.StartsWith("IntakeManifold"))
				{
					iIndex = int.Parse(strSignal.Replace("IntakeManifold", ""));
					astrRange = IntakeRanges;
				}

				//
				// Save the value
				//
				if (astrRange != null)
				{
					astrRange[iIndex - 1] = strValue;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		//-------------------------------------------------------------------------
		// fpProperties_Leave
		//-------------------------------------------------------------------------
		private void fpProperties_Leave(
			object sender,
			EventArgs e)
		{
			// Saves every cell when focus leaves the grid, for example to click a button, so text
			// in the current cell is not lost. A cell that fails validation becomes the active
			// cell and the grid takes focus back.
			try
			{
				for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					for (int j = 0; j < fpProperties.ActiveSheet.Columns.Count; j++)
					{
						if (!SetValue(i, j))
						{
							//
							// Edit the first invalid cell
							//
							fpProperties.ActiveSheet.SetActiveCell(i, j);
							fpProperties.Focus();
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		//-----------------------------------------------------------------------------
		// GenericThresholds (property)
		//-----------------------------------------------------------------------------
		public float[] GenericThresholds
		{
			// These getters return the stored arrays themselves, not copies, so the caller sees
			// every edit saved while the dialog was open.
			get
			{
				return m_afGenericThresholds;
			}
		}

		//-----------------------------------------------------------------------------
		// ExhaustThresholds (property)
		//-----------------------------------------------------------------------------
		public float[] ExhaustThresholds
		{
			get
			{
				return m_afExhaustThresholds;
			}
		}

		//-----------------------------------------------------------------------------
		// IntakeThresholds (property)
		//-----------------------------------------------------------------------------
		public float[] IntakeThresholds
		{
			get
			{
				return m_afIntakeThresholds;
			}
		}

		//-----------------------------------------------------------------------------
		// GenericLevels (property)
		//-----------------------------------------------------------------------------
		public string[] GenericLevels
		{
			get
			{
				return m_astrGenericLevels;
			}
		}

		//-----------------------------------------------------------------------------
		// ExhaustLevels (property)
		//-----------------------------------------------------------------------------
		public string[] ExhaustLevels
		{
			get
			{
				return m_astrExhaustLevels;
			}
		}

		//-----------------------------------------------------------------------------
		// IntakeLevels (property)
		//-----------------------------------------------------------------------------
		public string[] IntakeLevels
		{
			get
			{
				return m_astrIntakeLevels;
			}
		}

		//-----------------------------------------------------------------------------
		// GenericRanges (property)
		//-----------------------------------------------------------------------------
		public string[] GenericRanges
		{
			get
			{
				return m_astrGenericRanges;
			}
		}

		//-----------------------------------------------------------------------------
		// ExhaustRanges (property)
		//-----------------------------------------------------------------------------
		public string[] ExhaustRanges
		{
			get
			{
				return m_astrExhaustRanges;
			}
		}

		//-----------------------------------------------------------------------------
		// IntakeRanges (property)
		//-----------------------------------------------------------------------------
		public string[] IntakeRanges
		{
			get
			{
				return m_astrIntakeRanges;
			}
		}

		//-----------------------------------------------------------------------------
		// UpdateControls
		//-----------------------------------------------------------------------------
		private void UpdateControls()
		{
			// Apply To All is disabled while the name column is active, because names are locked
			// and identify the rows. If reading the active column throws, the button is disabled
			// as well.
			try
			{
				//
				// "Apply To All" button
				//
				bool bEnable = true;
				try
				{
					if (fpProperties.ActiveSheet.ActiveColumn.Index == NAME_COLUMN) bEnable = false;
				}
				catch
				{
					bEnable = false;
				}
				btnApplyToAll.Enabled = bEnable;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-----------------------------------------------------------------------------
		// btnApplyToAll_Click
		//-----------------------------------------------------------------------------
		private void btnApplyToAll_Click(
			object sender,
			EventArgs e)
		{
			// Copies the active cell's text into the same column of every row now in the grid,
			// which is all 48 rows when All Signal Types is selected. The text is not validated
			// here; SetValue saves these cells later, when the grid is left or OK is pressed.
			try
			{
				//
				// Determine the text to apply
				//
				string strText = fpProperties.ActiveSheet.ActiveCell.Text;
				
				//
				// Copy to all the rows
				//
				for (int i = 0; i  < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					fpProperties.ActiveSheet.Cells[i, fpProperties.ActiveSheet.ActiveColumn.Index].Text = strText;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		//-----------------------------------------------------------------------------
		// fpProperties_EnterCell
		//-----------------------------------------------------------------------------
		private void fpProperties_EnterCell(
			object sender,
			FarPoint.Win.Spread.EnterCellEventArgs e)
		{
			try
			{
				// Entering a cell re-evaluates whether Apply To All can be used for the new
				// column.
				UpdateControls();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
	}
}
