/*
 * Shows a dialog where the user edits the properties of a list of actions: the list on the left
 * shows action names, and the grid on the right shows the selected action's properties as
 * name/value rows, with a cell type chosen per property type. The constructor builds ActionsCopy
 * from Actions and ActionReferences, and the grid handlers read and write only that second
 * collection. Edits set Modified, which is the Apply button's enabled state. Apply validates,
 * makes the edited collection the new Actions and builds a fresh one. OK validates, applies and
 * closes with DialogResult.OK, after which the caller reads Actions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Units;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.FileIO;

namespace QUATETRA.ActionSets
{
	public class CActionPropertiesForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Column 0 holds each property's name, which the handlers pass to Properties.Find to get
		/// the property back for a row; column 1 holds the value the user edits.
		/// </summary>
		private const int NAME_COLUMN = 0;
		private const int VALUE_COLUMN = 1;

		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Panel pnlAll;
		private System.Windows.Forms.ListBox lstActions;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private CActionCollection m_actions;
		private CActionReferenceCollection m_actionReferences;
		/// <summary>
		/// ActionsCopy is the collection the grid edits; Actions keeps the last applied state until
		/// Apply swaps them, and ValidateActions compares the two to find changed values.
		/// </summary>
		private CActionCollection m_actionsCopy;
		private QUATETRA.Filters.CFilterCollection m_filters;
		private QUATETRA.Calculations.CCalculations m_calculations;
		private QUATETRA.Units.CUnits m_units;
		/// <summary>
		/// Set to false by OK after it has validated, so the Apply call it makes commits without
		/// validating a second time.
		/// </summary>
		private bool m_bDoValidate;
		private FarPoint.Win.Spread.FpSpread fpProperties;
		private FarPoint.Win.Spread.SheetView fpProperties_Sheet1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first because the null checks below show message boxes
		/// owned by this form and UpdateActions fills lstActions.
		/// </summary>
		public CActionPropertiesForm(Icon icon, CActionCollection actions, CActionReferenceCollection actionReferences, int iSelectedIndex, QUATETRA.Filters.CFilterCollection filters, QUATETRA.Calculations.CCalculations calculations, CUnits units)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if (icon != null)
			{
				this.Icon = icon;
			}

			if (actions == null)
			{
				MessageBox.Show(this, "CActionColection : Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
			Actions = actions;

			if (actionReferences == null)
			{
				MessageBox.Show(this, "CActionReferenceColection : Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
			ActionReferences = actionReferences;

			if (filters == null)
			{
				MessageBox.Show(this, "CFilterColection : Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
			this.Filters = filters;

			if (null == calculations)
			{
				MessageBox.Show(this, "CCalculations: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
			Calculations = calculations;

			if (null != units)
			{
				this.Units = units;
			}
			else
			{
				MessageBox.Show(this, "CUnits: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Close();
			}
                      
			// Built after all arguments are stored because it needs Actions and ActionReferences;
			// it must exist before UpdateActions selects an item, since the selection handler
			// reads from it.
			ActionsCopy = new CActionCollection(Actions, ActionReferences);
			// Cancel is the default result, so closing the form any way other than OK reports
			// Cancel.
			this.DialogResult = DialogResult.Cancel;
			UpdateActions();
			// Setting the index raises SelectedIndexChanged when it differs from the current one,
			// which loads that action's properties into the grid.
			lstActions.SelectedIndex = iSelectedIndex;
			// Apply starts disabled until the user edits something.
			Modified = false;
			m_bDoValidate = true;
		}

		/// <summary>
		/// Every assignment calls Refresh on the new collection, so a null value throws here.
		/// </summary>
		private CActionReferenceCollection ActionReferences
		{
			get
			{
				return m_actionReferences;
			}
			set
			{
				m_actionReferences = value;
				value.Refresh();
			}
		}

		/// <summary>
		/// Has no field of its own: the Apply button's Enabled state is the flag, so marking
		/// changes and enabling Apply are one step.
		/// </summary>
		private bool Modified
		{
			set
			{
				btnApply.Enabled = value;
			}
			get
			{
				return btnApply.Enabled;
			}
		}
		
		public CActionCollection Actions
		{
			get
			{
				return m_actions;
			}
			set
			{
				m_actions = value;
			}
		}

		private QUATETRA.Filters.CFilterCollection Filters
		{
			get
			{
				return m_filters;
			}
			set
			{
				m_filters = value;
			}
		}

		private QUATETRA.ActionSets.CActionCollection ActionsCopy
		{
			set
			{
				m_actionsCopy = value;
			}
			get
			{
				return m_actionsCopy;
			}
		}

		private QUATETRA.Calculations.CCalculations Calculations
		{
			get
			{
				return m_calculations;
			}
			set
			{
				m_calculations = value;
			}
		}

		private QUATETRA.Units.CUnits Units
		{
			get
			{
				return m_units;
			}
			set
			{
				m_units = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlAll = new System.Windows.Forms.Panel();
			this.fpProperties = new FarPoint.Win.Spread.FpSpread();
			this.fpProperties_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.lstActions = new System.Windows.Forms.ListBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.grpCommands.SuspendLayout();
			this.pnlAll.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Right);
			this.grpCommands.Controls.Add(this.btnApply);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(548, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 372);
			this.grpCommands.TabIndex = 0;
			this.grpCommands.TabStop = false;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(8, 12);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.Location = new System.Drawing.Point(8, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(8, 316);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// pnlAll
			// 
			this.pnlAll.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.pnlAll.Controls.Add(this.fpProperties);
			this.pnlAll.Controls.Add(this.splitter1);
			this.pnlAll.Controls.Add(this.lstActions);
			this.pnlAll.Location = new System.Drawing.Point(4, 4);
			this.pnlAll.Name = "pnlAll";
			this.pnlAll.Size = new System.Drawing.Size(538, 368);
			this.pnlAll.TabIndex = 1;
			// 
			// fpProperties
			// 
			this.fpProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpProperties.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpProperties.Location = new System.Drawing.Point(176, 0);
			this.fpProperties.Name = "fpProperties";
			this.fpProperties.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																					  this.fpProperties_Sheet1});
			this.fpProperties.Size = new System.Drawing.Size(362, 368);
			this.fpProperties.TabIndex = 2;
			this.fpProperties.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpProperties.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpProperties_ButtonClicked);
			this.fpProperties.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpProperties_Change);
			this.fpProperties.Validating += new System.ComponentModel.CancelEventHandler(this.fpProperties_Validating);
			// 
			// fpProperties_Sheet1
			// 
			this.fpProperties_Sheet1.Reset();
			this.fpProperties_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.fpProperties_Sheet1.ColumnCount = 2;
			this.fpProperties_Sheet1.RowCount = 0;
			this.fpProperties_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("QUATETRADefault", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "Name";
			this.fpProperties_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "Value";
			this.fpProperties_Sheet1.Columns.Get(0).Label = "Name";
			this.fpProperties_Sheet1.Columns.Get(0).Locked = true;
			this.fpProperties_Sheet1.Columns.Get(0).Width = 147F;
			this.fpProperties_Sheet1.Columns.Get(1).Label = "Value";
			this.fpProperties_Sheet1.Columns.Get(1).Width = 207F;
			this.fpProperties_Sheet1.RowHeader.Visible = false;
			this.fpProperties_Sheet1.SheetName = "Sheet1";
			this.fpProperties_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(168, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 368);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// lstActions
			// 
			this.lstActions.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstActions.Location = new System.Drawing.Point(0, 0);
			this.lstActions.Name = "lstActions";
			this.lstActions.Size = new System.Drawing.Size(168, 368);
			this.lstActions.TabIndex = 0;
			this.lstActions.SelectedIndexChanged += new System.EventHandler(this.lstActions_SelectedIndexChanged);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "Executable Files (*.exe)|*.exe|Batch Files (*.bat)|*.bat|All Files (*.*)|*.*";
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Browse...";
			// 
			// CActionPropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(642, 373);
			this.Controls.Add(this.pnlAll);
			this.Controls.Add(this.grpCommands);
			this.Name = "CActionPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Action Properties";
			this.grpCommands.ResumeLayout(false);
			this.pnlAll.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpProperties_Sheet1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Validates once, then clears m_bDoValidate so btnApply_Click commits without repeating
		/// the check; on failure the form stays open with the failing cell active.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ValidateActions())
			{
				m_bDoValidate = false;
				btnApply_Click(sender, e);
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Rebuilds the list from Actions, not ActionsCopy, and restores the previous selection by
		/// its text; with duplicate names the first match is chosen. When the old text is gone the
		/// first item is selected, and an empty Actions leaves nothing selected.
		/// </summary>
		private void UpdateActions()
		{
			string strSelectedText = "";
			if (lstActions.SelectedItem != null)
			{
				strSelectedText = lstActions.SelectedItem.ToString();
			}
			lstActions.Items.Clear();
			for (int i = 0; i < Actions.Count; i++)
			{
				lstActions.Items.Add(Actions[i].Name);
			}
			if (lstActions.Items.Contains(strSelectedText))
			{
				lstActions.SelectedItem = strSelectedText;
			}
			else if (lstActions.Items.Count > 0)
			{
				lstActions.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Rebuilds the grid for the selected action of ActionsCopy with one row per property in
		/// property order, which ValidateActions relies on to map a property index to a row.
		/// </summary>
		private void lstActions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			CAction CurrentAction = ActionsCopy[lstActions.SelectedIndex];

			// Dropping to zero rows clears the previous action's rows and cell types before the
			// new ones are added.
			fpProperties.ActiveSheet.Rows.Count = 0;
			for (int i = 0; i < CurrentAction.Properties.Count; i++)
			{
				fpProperties.ActiveSheet.Rows.Count += 1;
				fpProperties.ActiveSheet.Cells[i, NAME_COLUMN].Text = CurrentAction.Properties[i].Name;
				fpProperties.ActiveSheet.Cells[i, NAME_COLUMN].Locked = true;
				switch (CurrentAction.Properties[i].Type)
				{
					case ActionPropertyType.Bool:
						CheckBoxCellType cbtBool = new CheckBoxCellType();
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType = cbtBool;
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].HorizontalAlignment = CellHorizontalAlignment.Center;
						// Checked for "true" in any case or "1"; for example "TRUE" and "1" give a
						// checked box, while "yes" or "" give an unchecked one.
						bool bVal = (CurrentAction.Properties[i].Value.ToLower() == "true" || CurrentAction.Properties[i].Value == "1");
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Value = bVal;
						break;
					case ActionPropertyType.Choice:
						ComboBoxCellType ct = new ComboBoxCellType();
						// Sorts the property's own list in place, so the stored order of its
						// choices changes, not just the combo order.
						CurrentAction.Properties[i].ValidationValues.Sort();
						string[] sComboItems = new string[CurrentAction.Properties[i].ValidationValues.Count];
						for (int j = 0; j < CurrentAction.Properties[i].ValidationValues.Count; j++)
						{
							sComboItems[j] = CurrentAction.Properties[i].ValidationValues[j].ToString();
						}
						ct.Items = sComboItems;
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType = ct;
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Text = CurrentAction.Properties[i].Value;
						break;
					case ActionPropertyType.File:
						ButtonCellType btFile = new ButtonCellType();
						// The path goes into both the button label and the cell text; the change
						// and validation handlers read the label.
						btFile.Text = CurrentAction.Properties[i].Value;
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType = btFile;
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Text = CurrentAction.Properties[i].Value;
						break;
					case ActionPropertyType.Form:
						ButtonCellType btForm = new ButtonCellType();
						// Form values are shown only on the button label, with "Select..." when
						// empty; the cell gets no text, so validation reads the property's stored
						// value instead.
						btForm.Text = (CurrentAction.Properties[i].Value == "" ? "Select..." : CurrentAction.Properties[i].Value);
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType = btForm;
						break;
					default:
						fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Text = CurrentAction.Properties[i].Value;
						break;
				} //switch (CurrentAction.Properties[i].Type)
			} //for (int i = 0; i < CurrentAction.Properties.Count; i++)
		}

		/// <summary>
		/// Commits edits: the edited collection becomes Actions and a new collection is built from
		/// it, so later edits do not touch what was just applied.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (m_bDoValidate)
			{
				if (!ValidateActions())
				{
					return;
				}
			}
			Actions = ActionsCopy;
			ActionsCopy = new CActionCollection(Actions, ActionReferences);
			Modified = false;
		}

		/// <summary>
		/// Finds the property by the name in the clicked row; a Bool click stores the checkbox
		/// text, a File click updates value and label only when the file dialog returns OK, and a
		/// Form click hands the property to ShowForm, whose true result marks the form modified.
		/// </summary>
		private void fpProperties_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
		{
			try
			{
				if (lstActions.SelectedItem == null)
				{
					return;
				}

				CAction Action = ActionsCopy[lstActions.SelectedIndex];
				if (Action == null)
				{
					return;
				}
				
				CActionProperty Property = Action.Properties.Find(fpProperties.ActiveSheet.Cells[e.Row, NAME_COLUMN].Text);
				if (Property == null)
				{
					return;
				}

				switch (Property.Type)
				{
					case ActionPropertyType.Bool:
						Property.Value = fpProperties.ActiveSheet.Cells[e.Row, e.Column].Text;
						Modified = true;
						break;
					case ActionPropertyType.File:
						if (openFileDialog.ShowDialog(this) == DialogResult.OK)
						{
							Property.Value = openFileDialog.FileName;
							ButtonCellType btFile = new ButtonCellType();
							btFile.Text = openFileDialog.FileName;
							fpProperties.ActiveSheet.Cells[e.Row, e.Column].CellType = btFile;
							fpProperties.ActiveSheet.Cells[e.Row, e.Column].Text = openFileDialog.FileName;
							Modified = true;
						}
						break;
					case ActionPropertyType.Form:
						if (Property.ShowForm(this.Icon, this.Filters, this.Calculations, this.Units))
						{
							ButtonCellType btForm = new ButtonCellType();
							btForm.Text = Property.Value;
							Modified = true;
						}
						break;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Copies the edited cell into the property without validating it; checking happens in
		/// fpProperties_Validating and ValidateActions.
		/// </summary>
		private void fpProperties_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
		{
			try
			{
				if (lstActions.SelectedItem == null)
				{
					return;
				}

				CAction Action = ActionsCopy[lstActions.SelectedIndex];
				if (Action == null)
				{
					return;
				}
				
				CActionProperty Property = Action.Properties.Find(fpProperties.ActiveSheet.Cells[e.Row, NAME_COLUMN].Text);
				if (Property == null)
				{
					return;
				}

				string sValue;		
				if (ActionPropertyType.File == Property.Type)
				{
					// File values live in the button label, so the label text is read rather than
					// the cell text.
					sValue = ((ButtonCellType)fpProperties.ActiveSheet.Cells[e.Row, VALUE_COLUMN].CellType).Text;
				}
				else
				{
					sValue = fpProperties.ActiveSheet.Cells[e.Row, VALUE_COLUMN].Text;
				}
				Property.Value = sValue;
				fpProperties.ActiveSheet.SetActiveCell(e.Row, e.Column);
				Modified = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Runs when the grid is about to lose focus; each row's value is validated and stored, and
		/// a failing row becomes the active cell and cancels the focus change, keeping the user in
		/// the grid.
		/// </summary>
		private void fpProperties_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (lstActions.SelectedItem == null)
				{
					return;
				}

				CAction Action = ActionsCopy[lstActions.SelectedIndex];
				if (Action == null)
				{
					return;
				}
				for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					CActionProperty Property = Action.Properties.Find(fpProperties.ActiveSheet.Cells[i, NAME_COLUMN].Text);
					if (Property == null)
					{
						continue;
					}

					string sValue;
					if (ActionPropertyType.File == Property.Type)
					{
						sValue = ((ButtonCellType)fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType).Text;
					}
					else
					{
						sValue = fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Text;
					}
					if (ActionPropertyType.Form == Property.Type)
					{
						// Form properties have no cell text, so their stored value is checked
						// instead.
						sValue = Property.Value;
					}
					// Validate also assigns Value on success and shows its own warning box on
					// failure.
					if (Property.Validate(sValue))
					{
						Property.Value = sValue;
					}
					else
					{
						fpProperties.ActiveSheet.SetActiveCell(i, VALUE_COLUMN);
						e.Cancel = true;
					}
				}
				Modified = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Validates the action shown in the grid, then each value of the other actions that differs
		/// from Actions, and shows the first of those that fails. Returns true when nothing is
		/// selected or an exception was caught.
		/// </summary>
		private bool ValidateActions()
		{
			bool bValid = true;
			try
			{
				if (lstActions.SelectedItem == null)
				{
					return bValid;
				}

				CAction Action = ActionsCopy[lstActions.SelectedIndex];
				if (Action == null)
				{
					return bValid;
				}
				// Unlike fpProperties_Validating this loop does not hold focus; each failing row
				// shows its warning and the last failing row is left active.
				for (int i = 0; i < fpProperties.ActiveSheet.Rows.Count; i++)
				{
					CActionProperty Property = Action.Properties.Find(fpProperties.ActiveSheet.Cells[i, NAME_COLUMN].Text);
					if (Property == null)
					{
						continue;
					}

					string sValue;
					if (ActionPropertyType.File == Property.Type)
					{
						sValue = ((ButtonCellType)fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].CellType).Text;
					}
					else
					{
						sValue = fpProperties.ActiveSheet.Cells[i, VALUE_COLUMN].Text;
					}
					if (ActionPropertyType.Form == Property.Type)
					{
						sValue = Property.Value;
					}
					if (Property.Validate(sValue))
					{
						Property.Value = sValue;
					}
					else
					{
						fpProperties.ActiveSheet.SetActiveCell(i, VALUE_COLUMN);
						bValid = false;
					}
				}		
				// Edits to the other actions reach the copy through the change handler unchecked.
				for (int j = 0; bValid && j < ActionsCopy.Count; j++)
				{
					// The selected action was already checked row by row from the grid above.
					if (j == lstActions.SelectedIndex)
					{
						continue;
					}
					for (int i = 0; i < ActionsCopy[j].Properties.Count; i++)
					{
						CActionProperty Property = ActionsCopy[j].Properties[i];
						CActionProperty Original = Actions[j].Properties.Find(Property.Name);
						// Only values that differ from the applied collection, or have no match by
						// name there, are checked; for example a property still equal to its value
						// in Actions is skipped even if it would now fail.
						if ((Original == null || Original.Value != Property.Value) && !Property.Validate(Property.Value))
						{
							// The grid rows follow the property order, so row i shows this value.
							lstActions.SelectedIndex = j;
							// Changing the selection just above reloads the grid for action j
							// before the failing row is made active.
							fpProperties.ActiveSheet.SetActiveCell(i, VALUE_COLUMN);
							bValid = false;
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			// False only when some property failed; after a caught exception the value reached so
			// far is returned.
			return bValid;
		}
		

	} //class CActionPropertiesForm : System.Windows.Forms.Form

} //namespace QUATETRA.ActionSets
