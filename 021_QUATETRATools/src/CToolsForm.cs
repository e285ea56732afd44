/*
 * Dialog in which the user edits a CToolCollection as a three-column grid of name, path and
 * parameters, and can start a tool from it. The constructor fills the grid rows through SetTools
 * and AddTool. While the dialog is open, only the rows change; the collection does not. On
 * Closing, GetTools clears the caller's collection and rebuilds it from the rows, checking each
 * row with GetTool and cancelling the close if any row is invalid. UpdateControls enables Remove
 * and Launch only while a valid row is active.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

using QUATETRA.Common;

namespace QUATETRA.Tools
{
	public class CToolsForm : CForm
	{
		#region Member Variables
		/// <summary>
		/// Grid column indexes. They must match the column order and the ColumnCount of 3 set in
		/// InitializeComponent.
		/// </summary>
		private const int				NAME_COLUMN									= 0;
		private const int				PATH_COLUMN									= 1;
		private const int				COMMAND_LINE_PARAMETERS_COLUMN				= 2;

		/// <summary>
		/// This is the caller's own collection, not a copy. GetTools clears and refills this same
		/// object, so whoever passed it in sees the edits.
		/// </summary>
		private CToolCollection			m_tools;

		private System.Windows.Forms.OpenFileDialog ofdTool;
		private FarPoint.Win.Spread.FpSpread fpTools;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnLaunch;
		private FarPoint.Win.Spread.SheetView fpTools_Sheet1;

		private System.ComponentModel.Container components = null;
		#endregion // Member Variables

		#region Constructors
		/// <summary>
		/// On a null collection the form reports the error and calls Close, skipping grid setup.
		/// Otherwise the rows are filled before UpdateControls runs, so the button states match the
		/// filled grid.
		/// </summary>
		public CToolsForm(System.Drawing.Icon icon, CToolCollection tools)
			: base(icon)
		{
			try
			{
				InitializeComponent();

				if (tools == null)
				{
					MessageBox.Show(this, "Null Reference Passed: CToolCollection", "CToolsForm", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Close();
				}
				else
				{
					Tools				= tools;

					SetTools();
					UpdateControls();
				}
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Constructors

		#region Properties
		private CToolCollection Tools
		{
			get
			{
				return m_tools;
			}
			set
			{
				m_tools						= value;
			}
		}
		#endregion // Properties

		#region Dispose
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
		#endregion // Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Besides laying out the controls, this hooks EnterCell and ButtonClicked on the grid,
		/// Click on the three buttons and Closing on the form; every handler below is reached
		/// through these hooks.
		/// </summary>
		private void InitializeComponent()
		{
			this.ofdTool = new System.Windows.Forms.OpenFileDialog();
			this.fpTools = new FarPoint.Win.Spread.FpSpread();
			this.fpTools_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnLaunch = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpTools)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpTools_Sheet1)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnLaunch);
			this.grpCommands.Controls.Add(this.btnRemove);
			this.grpCommands.Controls.Add(this.btnAdd);
			this.grpCommands.Location = new System.Drawing.Point(628, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 208);
			this.grpCommands.Controls.SetChildIndex(this.btnAdd, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnRemove, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnLaunch, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(8, 176);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 211);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(720, 22);
			// 
			// ofdTool
			// 
			this.ofdTool.DefaultExt = "*.exe";
			this.ofdTool.RestoreDirectory = true;
			this.ofdTool.Title = "Select Tool";
			// 
			// fpTools
			// 
			this.fpTools.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.fpTools.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpTools.Location = new System.Drawing.Point(4, 4);
			this.fpTools.Name = "fpTools";
			this.fpTools.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																				 this.fpTools_Sheet1});
			this.fpTools.Size = new System.Drawing.Size(620, 200);
			this.fpTools.TabIndex = 2;
			this.fpTools.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpTools.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpTools_EnterCell);
			this.fpTools.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpTools_ButtonClicked);
			// 
			// fpTools_Sheet1
			// 
			this.fpTools_Sheet1.Reset();
			this.fpTools_Sheet1.ColumnCount = 3;
			this.fpTools_Sheet1.RowCount = 0;
			this.fpTools_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("QUATETRADefault", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, System.Drawing.Color.Empty, false, false, false, true, false);
			this.fpTools_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Name";
			this.fpTools_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Path";
			this.fpTools_Sheet1.ColumnHeader.Cells.Get(0, 2).Text = "Command Line Parameters";
			this.fpTools_Sheet1.Columns.Get(0).Label = "Name";
			this.fpTools_Sheet1.Columns.Get(0).Width = 120F;
			this.fpTools_Sheet1.Columns.Get(1).Label = "Path";
			this.fpTools_Sheet1.Columns.Get(1).Width = 253F;
			this.fpTools_Sheet1.Columns.Get(2).Label = "Command Line Parameters";
			this.fpTools_Sheet1.Columns.Get(2).Width = 227F;
			this.fpTools_Sheet1.RowHeader.Visible = false;
			this.fpTools_Sheet1.SheetName = "Sheet1";
			// 
			// btnAdd
			// 
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAdd.Location = new System.Drawing.Point(8, 16);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemove.Location = new System.Drawing.Point(8, 44);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 24);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnLaunch
			// 
			this.btnLaunch.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnLaunch.Location = new System.Drawing.Point(8, 72);
			this.btnLaunch.Name = "btnLaunch";
			this.btnLaunch.Size = new System.Drawing.Size(80, 24);
			this.btnLaunch.TabIndex = 3;
			this.btnLaunch.Text = "&Launch";
			this.btnLaunch.Click += new System.EventHandler(this.btnLaunch_Click);
			// 
			// CToolsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 233);
			this.Controls.Add(this.fpTools);
			this.Name = "CToolsForm";
			this.Text = "Available Tools";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CToolsForm_Closing);
			this.Controls.SetChildIndex(this.fpTools, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpTools)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpTools_Sheet1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion // Windows Form Designer generated code

		#region Methods
		private void SetTools()
		{
			try
			{
				// The row count is reset to zero first so that a repeat call does not duplicate
				// rows.
				fpTools.ActiveSheet.Rows.Count		= 0;
				for (int i=0; i<Tools.Count; i++)
				{
					AddTool(Tools[i]);
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns false if any row fails GetTool, but continues so that the valid rows are still
		/// added. Tools is cleared first, so Exists only sees rows already taken in this pass. Two
		/// rows with the same name therefore raise the replace prompt: Yes keeps the later row and
		/// No keeps the earlier one.
		/// </summary>
		private bool GetTools()
		{
			bool bResult				= true;

			try
			{
				Tools.Clear();
				for (int i=0; i<fpTools.ActiveSheet.Rows.Count; i++)
				{
					CTool tool			= GetTool(i);
					if (tool == null)
					{
						bResult			= false;
					}
					else
					{
						bool bAdd		= true;

						if (Tools.Exists(tool.Name) == true)
						{
							if (MessageBox.Show(this, "A tool with the name " + tool.Name + " already exists.\n\nEould you like to replace it?",
								"Confirm Replace", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								Tools.Delete(tool.Name);
							}
							else
							{
								bAdd	= false;
							}
						}

						if (bAdd == true)
						{
							Tools.Add(tool);
						}
					}
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		
			return bResult;
		}

		/// <summary>
		/// Builds a new CTool from one row, or returns null after selecting the offending cell and
		/// showing a warning. The name must not be empty. The path must be neither empty nor the
		/// Browse... placeholder that btnAdd_Click puts in new rows. Parameters may be empty.
		/// </summary>
		private CTool GetTool(int iIndex)
		{
			CTool tool								= new CTool();

			try
			{
				if (iIndex < 0 || iIndex >= fpTools.ActiveSheet.Rows.Count)
				{
					MessageBox.Show(this, "Invalid row index passed to GetTool()", "Invalid Row Index", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}

				string strName						= fpTools.ActiveSheet.Cells[iIndex, NAME_COLUMN].Text;
				if (strName == "")
				{
					fpTools.ActiveSheet.SetActiveCell(iIndex, NAME_COLUMN);
					MessageBox.Show(this, "Please enter a name for this tool.", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
				else
				{
					tool.Name						= strName;
				}

				// The path is held in the Text of the cell's ButtonCellType, not in the cell's own
				// Text. This is why AddTool and fpTools_ButtonClicked store it through a new
				// ButtonCellType.
				string strPath						= ((ButtonCellType)fpTools.ActiveSheet.Cells[iIndex, PATH_COLUMN].CellType).Text;
				if (strPath == "" || strPath == "Browse...")
				{
					fpTools.ActiveSheet.SetActiveCell(iIndex, PATH_COLUMN);
					MessageBox.Show(this, "Please select a path for this tool.", "Inavlid Path", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
				else
				{
					tool.Path						= strPath;
				}

				tool.CommandLineParameters			= fpTools.ActiveSheet.Cells[iIndex, COMMAND_LINE_PARAMETERS_COLUMN].Text;
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		
			return tool;
		}

		private void AddTool(CTool tool)
		{
			try
			{
				// The old row count is the index of the appended row: with 2 rows, the new row
				// gets index 2 and Count becomes 3.
				int iIndex											= fpTools.ActiveSheet.Rows.Count;
				fpTools.ActiveSheet.Rows.Count++;
				fpTools.ActiveSheet.Cells[iIndex, NAME_COLUMN].Text = tool.Name;
				ButtonCellType buttonCellType						= new ButtonCellType();
				buttonCellType.Text									= tool.Path;
				fpTools.ActiveSheet.Cells[iIndex, PATH_COLUMN].CellType = buttonCellType;
				fpTools.ActiveSheet.Cells[iIndex, COMMAND_LINE_PARAMETERS_COLUMN].Text = tool.CommandLineParameters;
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Methods

		#region Control Handlers
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				CTool tool					= new CTool();
				// Browse... is both the caption the user clicks to pick a file and the value
				// GetTool rejects as having no path.
				tool.Path					= "Browse...";

				AddTool(tool);
				fpTools.ActiveSheet.SetActiveCell(fpTools.ActiveSheet.Rows.Count-1, 0);

				UpdateControls();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (MessageBox.Show(this, "Are you sure you wish to remove the selected tool?", "Confirm Remove", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// After the removal, the same index holds the following row, so that row
					// becomes active. If the last row was removed, the new last row is chosen
					// instead. For example, with 3 rows, removing index 2 leaves 2 rows and
					// selects index 1.
					int iIndex					= fpTools.ActiveSheet.ActiveRow.Index;
					fpTools.ActiveSheet.RemoveRows(iIndex, 1);
					if (iIndex < fpTools.ActiveSheet.Rows.Count)
					{
						fpTools.ActiveSheet.SetActiveCell(iIndex, 0);
					}
					else if (fpTools.ActiveSheet.Rows.Count > 0)
					{
						fpTools.ActiveSheet.SetActiveCell(fpTools.ActiveSheet.Rows.Count-1, 0);
					}

					UpdateControls();
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnLaunch_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The row is read directly from the grid, so edits not yet saved to the collection
				// are launched. An invalid row only shows its warning.
				CTool tool					= GetTool(fpTools.ActiveSheet.ActiveRow.Index);
				if (tool == null)
				{
					return;
				}

				tool.Launch();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void CToolsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// The close is cancelled whenever a row fails validation, which keeps the dialog
				// open on the cell that GetTool selected.
				e.Cancel					= GetTools() == false;
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void fpTools_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
		{
			try
			{
				// Only the path column holds button cells. Cancelling the file dialog leaves the
				// current path unchanged, including the placeholder.
				if (e.Column != PATH_COLUMN)
				{
					return;
				}

				if (ofdTool.ShowDialog(this) == DialogResult.OK)
				{
					ButtonCellType buttonCellType	= new ButtonCellType();
					buttonCellType.Text				= ofdTool.FileName;
					fpTools.ActiveSheet.Cells[e.Row, e.Column].CellType = buttonCellType;
				}
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Control Handlers

		#region Misc Functions
		private void UpdateControls()
		{
			try
			{
				bool bInvalidActiveCell				= false;

				// Any exception while reading the active row counts as no valid selection. Both
				// buttons are disabled in that case, and also for any index outside 0 to
				// Rows.Count - 1.
				int iActiveRow						= 0;
				int iRowCount							= fpTools.ActiveSheet.Rows.Count;
				try
				{
					iActiveRow						= fpTools.ActiveSheet.ActiveRow.Index;
				}
				catch
				{
					bInvalidActiveCell				= true;
				}

				btnRemove.Enabled						= (bInvalidActiveCell == false) && (iActiveRow >= 0 && iActiveRow < iRowCount);
				btnLaunch.Enabled						= (bInvalidActiveCell == false) && (iActiveRow >= 0 && iActiveRow < iRowCount);
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs on every cell change so the button states follow the active row.
		/// </summary>
		private void fpTools_EnterCell(object sender, FarPoint.Win.Spread.EnterCellEventArgs e)
		{
			try
			{
				UpdateControls();
			}
			catch (Exception x)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Misc Functions
	}
}
