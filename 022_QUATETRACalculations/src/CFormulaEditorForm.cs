/*
 * A modal Windows Forms editor for building the formula text of a user-defined calculation. The
 * user inserts operators, operations and operands at the caret of a rich text box. Assigning
 * UserDefinedCalculation builds a working copy with the current CalculationsComponent and loads
 * its formula into the text box. OK stores the text on that copy and assigns the copy back to
 * UserDefinedCalculation; Cancel does no assignment. Setting CalculationsComponent refills the
 * filter combo boxes, and their selection changes refill the operation and operand lists.
 * Selecting the name of a calculation in the formula shows its specific and global properties in
 * two grids, and edits there are unit-converted and written back to that calculation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Units;

namespace QUATETRA.Calculations
{
	/// <summary>
	/// Editor for the formula of a user defined calculation.
	/// </summary>
	public class CFormulaEditorForm : Form
	{
		/// <summary>
		/// Supplies calculation types, groups, signal types, filtered lists and new calculation
		/// instances. Setting it through its property refills the filter combo boxes.
		/// </summary>
		private CCalculations	m_calculationsComponent;
		/// <summary>
		/// The calculation passed in by the caller and handed back after OK. It is replaced only in
		/// btnOK_Click.
		/// </summary>
		private CUserDefinedCalculation	m_userDefinedCalculation;
		/// <summary>
		/// Working instance built from m_userDefinedCalculation. Operations inserted from the list
		/// are added to its Calculations, and grid edits go to calculations found there.
		/// </summary>
		private CUserDefinedCalculation	m_userDefinedCalculationCopy;
		/// <summary>
		/// Converts values between system and user units and supplies the unit lists for the grids'
		/// unit column.
		/// </summary>
		private CUnits	m_units;

		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnUndo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RichTextBox rtbFormula;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDivide;
		private System.Windows.Forms.Button btnMultiply;
		private System.Windows.Forms.Button btnSubtract;
		private System.Windows.Forms.Button btnMOD;
		private System.Windows.Forms.Button btnDIV;
		private System.Windows.Forms.Button btnLeftParenthesis;
		private System.Windows.Forms.Button btnRightParenthesis;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpOperations;
		private System.Windows.Forms.TabPage tpOperands;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbOperationType;
		private System.Windows.Forms.ComboBox cmbOperationSignal;
		private System.Windows.Forms.ComboBox cmbOperationGroup;
		private System.Windows.Forms.ListBox lstOperations;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbOperandSignal;
		private System.Windows.Forms.ListBox lstOperands;
		private System.Windows.Forms.Panel pnlProperties;
		private System.Windows.Forms.Splitter splProperties;
		private AxFPSpread.AxvaSpread axvaSpecificProperties;
		private AxFPSpread.AxvaSpread axvaGlobalProperties;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CFormulaEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DialogResult = DialogResult.OK;

			// The order matters. UserDefinedCalculation's setter passes CalculationsComponent to
			// the copy constructor, and the copy's setter writes into rtbFormula, which
			// InitializeComponent has already created.
			CalculationsComponent = new CCalculations();
			UserDefinedCalculation = new CUserDefinedCalculation();
			Units = new CUnits();

			// Both grids stay empty until the selection in the formula matches a calculation.
			axvaSpecificProperties.MaxRows = 0;
			axvaGlobalProperties.MaxRows = 0;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFormulaEditorForm));
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnUndo = new System.Windows.Forms.Button();
			this.rtbFormula = new System.Windows.Forms.RichTextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDivide = new System.Windows.Forms.Button();
			this.btnMultiply = new System.Windows.Forms.Button();
			this.btnSubtract = new System.Windows.Forms.Button();
			this.btnMOD = new System.Windows.Forms.Button();
			this.btnDIV = new System.Windows.Forms.Button();
			this.btnLeftParenthesis = new System.Windows.Forms.Button();
			this.btnRightParenthesis = new System.Windows.Forms.Button();
			this.btnInsert = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpOperations = new System.Windows.Forms.TabPage();
			this.lstOperations = new System.Windows.Forms.ListBox();
			this.cmbOperationGroup = new System.Windows.Forms.ComboBox();
			this.cmbOperationSignal = new System.Windows.Forms.ComboBox();
			this.cmbOperationType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tpOperands = new System.Windows.Forms.TabPage();
			this.lstOperands = new System.Windows.Forms.ListBox();
			this.cmbOperandSignal = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlProperties = new System.Windows.Forms.Panel();
			this.axvaGlobalProperties = new AxFPSpread.AxvaSpread();
			this.splProperties = new System.Windows.Forms.Splitter();
			this.axvaSpecificProperties = new AxFPSpread.AxvaSpread();
			this.grpCommands.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tpOperations.SuspendLayout();
			this.tpOperands.SuspendLayout();
			this.pnlProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axvaGlobalProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnUndo);
			this.grpCommands.Location = new System.Drawing.Point(600, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(88, 424);
			this.grpCommands.TabIndex = 0;
			this.grpCommands.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 396);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 368);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.Location = new System.Drawing.Point(8, 16);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.TabIndex = 0;
			this.btnUndo.Text = "Undo";
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// rtbFormula
			// 
			this.rtbFormula.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.rtbFormula.HideSelection = false;
			this.rtbFormula.Location = new System.Drawing.Point(4, 4);
			this.rtbFormula.Name = "rtbFormula";
			this.rtbFormula.Size = new System.Drawing.Size(592, 100);
			this.rtbFormula.TabIndex = 1;
			this.rtbFormula.Text = "";
			this.rtbFormula.TextChanged += new System.EventHandler(this.rtbFormula_TextChanged);
			this.rtbFormula.SelectionChanged += new System.EventHandler(this.rtbFormula_SelectionChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnAdd.Location = new System.Drawing.Point(4, 108);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(24, 24);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "+";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDivide
			// 
			this.btnDivide.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnDivide.Location = new System.Drawing.Point(76, 108);
			this.btnDivide.Name = "btnDivide";
			this.btnDivide.Size = new System.Drawing.Size(24, 24);
			this.btnDivide.TabIndex = 8;
			this.btnDivide.Text = "/";
			this.btnDivide.Click += new System.EventHandler(this.btnDivide_Click);
			// 
			// btnMultiply
			// 
			this.btnMultiply.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnMultiply.Location = new System.Drawing.Point(52, 108);
			this.btnMultiply.Name = "btnMultiply";
			this.btnMultiply.Size = new System.Drawing.Size(24, 24);
			this.btnMultiply.TabIndex = 9;
			this.btnMultiply.Text = "*";
			this.btnMultiply.Click += new System.EventHandler(this.btnMultiply_Click);
			// 
			// btnSubtract
			// 
			this.btnSubtract.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSubtract.Location = new System.Drawing.Point(28, 108);
			this.btnSubtract.Name = "btnSubtract";
			this.btnSubtract.Size = new System.Drawing.Size(24, 24);
			this.btnSubtract.TabIndex = 10;
			this.btnSubtract.Text = "-";
			this.btnSubtract.Click += new System.EventHandler(this.btnSubtract_Click);
			// 
			// btnMOD
			// 
			this.btnMOD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnMOD.Location = new System.Drawing.Point(100, 108);
			this.btnMOD.Name = "btnMOD";
			this.btnMOD.Size = new System.Drawing.Size(48, 24);
			this.btnMOD.TabIndex = 11;
			this.btnMOD.Text = "MOD";
			this.btnMOD.Click += new System.EventHandler(this.btnMOD_Click);
			// 
			// btnDIV
			// 
			this.btnDIV.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnDIV.Location = new System.Drawing.Point(148, 108);
			this.btnDIV.Name = "btnDIV";
			this.btnDIV.Size = new System.Drawing.Size(48, 24);
			this.btnDIV.TabIndex = 12;
			this.btnDIV.Text = "DIV";
			this.btnDIV.Click += new System.EventHandler(this.btnDIV_Click);
			// 
			// btnLeftParenthesis
			// 
			this.btnLeftParenthesis.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnLeftParenthesis.Location = new System.Drawing.Point(196, 108);
			this.btnLeftParenthesis.Name = "btnLeftParenthesis";
			this.btnLeftParenthesis.Size = new System.Drawing.Size(24, 24);
			this.btnLeftParenthesis.TabIndex = 13;
			this.btnLeftParenthesis.Text = "(";
			this.btnLeftParenthesis.Click += new System.EventHandler(this.btnLeftParenthesis_Click);
			// 
			// btnRightParenthesis
			// 
			this.btnRightParenthesis.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnRightParenthesis.Location = new System.Drawing.Point(220, 108);
			this.btnRightParenthesis.Name = "btnRightParenthesis";
			this.btnRightParenthesis.Size = new System.Drawing.Size(24, 24);
			this.btnRightParenthesis.TabIndex = 14;
			this.btnRightParenthesis.Text = ")";
			this.btnRightParenthesis.Click += new System.EventHandler(this.btnRightParenthesis_Click);
			// 
			// btnInsert
			// 
			this.btnInsert.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnInsert.Location = new System.Drawing.Point(244, 108);
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.Size = new System.Drawing.Size(48, 24);
			this.btnInsert.TabIndex = 15;
			this.btnInsert.Text = "Insert";
			this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tpOperations);
			this.tabControl.Controls.Add(this.tpOperands);
			this.tabControl.Location = new System.Drawing.Point(4, 136);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(200, 288);
			this.tabControl.TabIndex = 16;
			// 
			// tpOperations
			// 
			this.tpOperations.Controls.Add(this.lstOperations);
			this.tpOperations.Controls.Add(this.cmbOperationGroup);
			this.tpOperations.Controls.Add(this.cmbOperationSignal);
			this.tpOperations.Controls.Add(this.cmbOperationType);
			this.tpOperations.Controls.Add(this.label1);
			this.tpOperations.Location = new System.Drawing.Point(4, 22);
			this.tpOperations.Name = "tpOperations";
			this.tpOperations.Size = new System.Drawing.Size(192, 262);
			this.tpOperations.TabIndex = 0;
			this.tpOperations.Tag = "Operations";
			this.tpOperations.Text = "Operations";
			// 
			// lstOperations
			// 
			this.lstOperations.IntegralHeight = false;
			this.lstOperations.Location = new System.Drawing.Point(4, 96);
			this.lstOperations.Name = "lstOperations";
			this.lstOperations.Size = new System.Drawing.Size(184, 164);
			this.lstOperations.TabIndex = 4;
			this.lstOperations.DoubleClick += new System.EventHandler(this.lstOperations_DoubleClick);
			// 
			// cmbOperationGroup
			// 
			this.cmbOperationGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperationGroup.Location = new System.Drawing.Point(4, 48);
			this.cmbOperationGroup.Name = "cmbOperationGroup";
			this.cmbOperationGroup.Size = new System.Drawing.Size(184, 21);
			this.cmbOperationGroup.TabIndex = 3;
			this.cmbOperationGroup.SelectedIndexChanged += new System.EventHandler(this.UpdateOperations);
			// 
			// cmbOperationSignal
			// 
			this.cmbOperationSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperationSignal.Location = new System.Drawing.Point(4, 72);
			this.cmbOperationSignal.Name = "cmbOperationSignal";
			this.cmbOperationSignal.Size = new System.Drawing.Size(184, 21);
			this.cmbOperationSignal.TabIndex = 2;
			this.cmbOperationSignal.SelectedIndexChanged += new System.EventHandler(this.UpdateOperations);
			// 
			// cmbOperationType
			// 
			this.cmbOperationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperationType.Location = new System.Drawing.Point(4, 24);
			this.cmbOperationType.Name = "cmbOperationType";
			this.cmbOperationType.Size = new System.Drawing.Size(184, 21);
			this.cmbOperationType.TabIndex = 1;
			this.cmbOperationType.SelectedIndexChanged += new System.EventHandler(this.UpdateOperations);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(180, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Restrict Operations To";
			// 
			// tpOperands
			// 
			this.tpOperands.Controls.Add(this.lstOperands);
			this.tpOperands.Controls.Add(this.cmbOperandSignal);
			this.tpOperands.Controls.Add(this.label2);
			this.tpOperands.Location = new System.Drawing.Point(4, 22);
			this.tpOperands.Name = "tpOperands";
			this.tpOperands.Size = new System.Drawing.Size(192, 262);
			this.tpOperands.TabIndex = 1;
			this.tpOperands.Tag = "Operands";
			this.tpOperands.Text = "Operands";
			// 
			// lstOperands
			// 
			this.lstOperands.IntegralHeight = false;
			this.lstOperands.Location = new System.Drawing.Point(4, 48);
			this.lstOperands.Name = "lstOperands";
			this.lstOperands.Size = new System.Drawing.Size(184, 212);
			this.lstOperands.TabIndex = 4;
			this.lstOperands.DoubleClick += new System.EventHandler(this.lstOperands_DoubleClick);
			// 
			// cmbOperandSignal
			// 
			this.cmbOperandSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOperandSignal.Location = new System.Drawing.Point(4, 24);
			this.cmbOperandSignal.Name = "cmbOperandSignal";
			this.cmbOperandSignal.Size = new System.Drawing.Size(184, 21);
			this.cmbOperandSignal.TabIndex = 3;
			this.cmbOperandSignal.SelectedIndexChanged += new System.EventHandler(this.UpdateOperands);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(180, 20);
			this.label2.TabIndex = 1;
			this.label2.Text = "Restrict Operands To";
			// 
			// pnlProperties
			// 
			this.pnlProperties.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlProperties.Controls.Add(this.axvaGlobalProperties);
			this.pnlProperties.Controls.Add(this.splProperties);
			this.pnlProperties.Controls.Add(this.axvaSpecificProperties);
			this.pnlProperties.Location = new System.Drawing.Point(208, 136);
			this.pnlProperties.Name = "pnlProperties";
			this.pnlProperties.Size = new System.Drawing.Size(388, 288);
			this.pnlProperties.TabIndex = 17;
			// 
			// axvaGlobalProperties
			// 
			this.axvaGlobalProperties.ContainingControl = this;
			this.axvaGlobalProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axvaGlobalProperties.Location = new System.Drawing.Point(0, 140);
			this.axvaGlobalProperties.Name = "axvaGlobalProperties";
			this.axvaGlobalProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaGlobalProperties.OcxState")));
			this.axvaGlobalProperties.Size = new System.Drawing.Size(388, 148);
			this.axvaGlobalProperties.TabIndex = 5;
			this.axvaGlobalProperties.Change += new AxFPSpread._DSpreadEvents_ChangeEventHandler(this.Properties_Change);
			// 
			// splProperties
			// 
			this.splProperties.Dock = System.Windows.Forms.DockStyle.Top;
			this.splProperties.Name = "splProperties";
			this.splProperties.Size = new System.Drawing.Size(388, 8);
			this.splProperties.TabIndex = 4;
			this.splProperties.TabStop = false;
			// 
			// axvaSpecificProperties
			// 
			this.axvaSpecificProperties.ContainingControl = this;
			this.axvaSpecificProperties.Dock = System.Windows.Forms.DockStyle.Top;
			this.axvaSpecificProperties.Name = "axvaSpecificProperties";
			this.axvaSpecificProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaSpecificProperties.OcxState")));
			this.axvaSpecificProperties.Size = new System.Drawing.Size(388, 132);
			this.axvaSpecificProperties.TabIndex = 3;
			this.axvaSpecificProperties.Change += new AxFPSpread._DSpreadEvents_ChangeEventHandler(this.Properties_Change);
			// 
			// CFormulaEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 425);
			this.Controls.Add(this.pnlProperties);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.btnInsert);
			this.Controls.Add(this.btnRightParenthesis);
			this.Controls.Add(this.btnLeftParenthesis);
			this.Controls.Add(this.btnDIV);
			this.Controls.Add(this.btnMOD);
			this.Controls.Add(this.btnSubtract);
			this.Controls.Add(this.btnMultiply);
			this.Controls.Add(this.btnDivide);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.rtbFormula);
			this.Controls.Add(this.grpCommands);
			this.Name = "CFormulaEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Formula Editor";
			this.grpCommands.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tpOperations.ResumeLayout(false);
			this.tpOperands.ResumeLayout(false);
			this.pnlProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axvaGlobalProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificProperties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Event Handlers
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Reports Cancel to the caller; UserDefinedCalculation still refers to whatever was
			// last assigned.
			DialogResult = DialogResult.Cancel;
			Close();
		}
		private bool ValidCalculation()
		{
			return true;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (!ValidCalculation())
			{
				return;
			}
			UserDefinedCalculationCopy.Formula = rtbFormula.Text;
			// Goes through the public setter, which builds a new working copy from the accepted
			// calculation and reloads rtbFormula from it.
			UserDefinedCalculation = UserDefinedCalculationCopy;
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		#region Properties
		public CCalculations CalculationsComponent
		{
			get { return m_calculationsComponent; }
			set 
			{ 
				m_calculationsComponent = value;
				// Refilling the combos changes their selection. That fires SelectedIndexChanged,
				// which refreshes the operation and operand lists.
				UpdateAvailableCalculations();
			}
		}

		public CUserDefinedCalculation UserDefinedCalculation
		{	
			get { return m_userDefinedCalculation; }
			set 
			{ 
				m_userDefinedCalculation		= value;
				// Each assignment replaces the working copy and loads value.Formula into the
				// editor, so CalculationsComponent should be set beforehand.
				UserDefinedCalculationCopy		= new CUserDefinedCalculation(value, CalculationsComponent);;
			}
		}

		public CUnits Units
		{
			get { return m_units; }
			set { m_units = value; }
		}

		private CUserDefinedCalculation UserDefinedCalculationCopy
		{
			get { return m_userDefinedCalculationCopy; }
			set 
			{ 
				m_userDefinedCalculationCopy = value;
				// Keeps the editor text in step with the copy; value is dereferenced, so it must
				// not be null.
				rtbFormula.Text = value.Formula;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// For each combo, the previous text is kept if the new item list still contains it.
		/// Otherwise the first item is selected, or nothing is selected when the list is empty.
		/// </summary>
		private void UpdateAvailableCalculations()
		{
			// ----- Operation Type -----
			string strOperationsType = cmbOperationType.Text;
			cmbOperationType.Items.Clear();
			ArrayList oAvailableOperationTypes = CalculationsComponent.GetCalculationTypes();
			for (int nType = 0; nType < oAvailableOperationTypes.Count; nType++)
			{
				// Items are stored as ToString() text, so later lookups and filters compare by
				// that text.
				cmbOperationType.Items.Add(oAvailableOperationTypes[nType].ToString());
			}
			if (cmbOperationType.Items.Contains(strOperationsType))
			{
				cmbOperationType.SelectedItem = strOperationsType;
			}
			else if(cmbOperationType.Items.Count > 0)
			{
				cmbOperationType.SelectedIndex = 0;
			}

			// ----- Operation Group -----
			string strOperationsGroup = cmbOperationGroup.Text;
			cmbOperationGroup.Items.Clear();
			ArrayList oAvailableOperationGroups = CalculationsComponent.GetCalculationGroups();
			for (int nGroup = 0; nGroup < oAvailableOperationGroups.Count; nGroup++)
			{
				cmbOperationGroup.Items.Add(oAvailableOperationGroups[nGroup].ToString());
			}
			if (cmbOperationGroup.Items.Contains(strOperationsGroup))
			{
				cmbOperationGroup.SelectedItem = strOperationsGroup;
			}
			else if(cmbOperationGroup.Items.Count > 0)
			{
				cmbOperationGroup.SelectedIndex = 0;
			}
	
			// ----- Operation Signal -----
			string strOperationsSignal = cmbOperationSignal.Text;
			cmbOperationSignal.Items.Clear();
			// During refilling, UpdateOperations can already have run with the new type but the
			// old group and signal texts, because each combo's selection change fires it.
			ArrayList oAvailableOperationSignals = CalculationsComponent.GetSignalTypes(); 
			for (int nSignal = 0; nSignal < oAvailableOperationSignals.Count; nSignal++)
			{
				cmbOperationSignal.Items.Add(oAvailableOperationSignals[nSignal].ToString());
			}
			if (cmbOperationSignal.Items.Contains(strOperationsSignal))
			{
				cmbOperationSignal.SelectedItem = strOperationsSignal;
			}
			else if(cmbOperationSignal.Items.Count > 0)
			{
				cmbOperationSignal.SelectedIndex = 0;
			}
	
			// ----- Operand Signal -----
			string strOperandSignal = cmbOperandSignal.Text;
			cmbOperandSignal.Items.Clear();
			// The operand filter reuses the signal-type list fetched for operations above.
			for(int nSignal = 0; nSignal < oAvailableOperationSignals.Count; nSignal++)
			{
				cmbOperandSignal.Items.Add(oAvailableOperationSignals[nSignal].ToString());
			}
			if (cmbOperandSignal.Items.Contains(strOperandSignal))
			{
				cmbOperandSignal.SelectedItem = strOperandSignal;
			}
			else if(cmbOperandSignal.Items.Count > 0)
			{
				cmbOperandSignal.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// Shared handler for the type, group and signal combos. Passes their three current texts
		/// and true to GetCalculations, then rebuilds the list.
		/// </summary>
		private void UpdateOperations(object sender, System.EventArgs e)
		{
			// get the filtered list of operations from the CalculationsComponent
			ArrayList oFilteredCalculations = CalculationsComponent.GetCalculations(cmbOperationType.Text, cmbOperationGroup.Text, cmbOperationSignal.Text, true);
			string strSelectedOperation = lstOperations.Text;
			lstOperations.Items.Clear();
			for (int nCalc = 0; nCalc < oFilteredCalculations.Count; nCalc++)
			{
				lstOperations.Items.Add(oFilteredCalculations[nCalc].ToString());
			}
			// Restores the previous selection by text when it is still offered; otherwise the
			// first operation is selected.
			if (lstOperations.Items.Contains(strSelectedOperation))
			{
				lstOperations.SelectedItem = strSelectedOperation;
			}
			else if(lstOperations.Items.Count > 0)
			{
				lstOperations.SelectedIndex = 0;
			}
		}

		private void UpdateOperands(object sender, System.EventArgs e)
		{
			// The text kept for reselection is the signal combo's text. A list item is therefore
			// reselected only if it equals that signal name; otherwise the first operand is
			// selected.
			string strSelectedOperand = cmbOperandSignal.Text;
			ArrayList oFilteredCalculations = CalculationsComponent.GetSignal(cmbOperandSignal.Text);
			lstOperands.Items.Clear();
			for (int nCalc = 0; nCalc < oFilteredCalculations.Count; nCalc++)
			{
				lstOperands.Items.Add(oFilteredCalculations[nCalc].ToString());
			}
			if (lstOperands.Items.Contains(strSelectedOperand))
			{
				lstOperands.SelectedItem = strSelectedOperand;
			}
			else if(lstOperands.Items.Count > 0)
			{
				lstOperands.SelectedIndex = 0;
			}			
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddToFormula(" + ");
		}

		private void btnSubtract_Click(object sender, System.EventArgs e)
		{
			AddToFormula(" - ");
		}

		private void btnMultiply_Click(object sender, System.EventArgs e)
		{
			AddToFormula(" * ");
		}

		private void btnDivide_Click(object sender, System.EventArgs e)
		{
			AddToFormula(" / ");
		}

		private void btnMOD_Click(object sender, System.EventArgs e)
		{
			// MOD and DIV insert a placeholder that AddToFormula then selects, so the next typed
			// or inserted text replaces it.
			AddToFormula("MOD( <operand> )");
		}

		private void btnDIV_Click(object sender, System.EventArgs e)
		{
			AddToFormula("DIV( <operand> )");
		}

		private void btnLeftParenthesis_Click(object sender, System.EventArgs e)
		{
			// The space sits only on the inner side, so the result reads like "( a + b )".
			AddToFormula("( ");
		}

		private void btnRightParenthesis_Click(object sender, System.EventArgs e)
		{
			AddToFormula(" )");
		}

		private void btnInsert_Click(object sender, System.EventArgs e)
		{
			// The tab's Tag, set to "Operations" or "Operands" in InitializeComponent, picks which
			// list's double-click handler is reused. Those handlers ignore their arguments, so
			// nulls are passed. Any other tag inserts nothing.
			string strOperations = tabControl.SelectedTab.Tag.ToString();
			switch (strOperations)
			{
				case "Operations":
					lstOperations_DoubleClick(null, null);
					break;
				case "Operands":
					lstOperands_DoubleClick(null, null);
					break;
			}
		}

		/// <summary>
		/// Replaces the current selection with strExpression, or inserts it at the caret when
		/// nothing is selected. Example: with text "ab", caret at 1 and no selection, inserting " +
		/// " gives before "a" and after "b", so the result is "a + b".
		/// </summary>
		private void AddToFormula(string strExpression)
		{	
			// Get the text before and after the cursor
			string strFormulaBefore = rtbFormula.Text.Substring(0, rtbFormula.SelectionStart);
			string strFormulaAfter = rtbFormula.Text.Substring(rtbFormula.SelectionStart + rtbFormula.SelectionLength);

			// Add the new text with the text before and after the cursor
			rtbFormula.Text = strFormulaBefore + strExpression + strFormulaAfter;
			
			// highlight the parameter if possible
			if (rtbFormula.Text.IndexOf("<operand>") > 0)
			{
				// select the text
				rtbFormula.SelectionStart = rtbFormula.Text.IndexOf("<operand>");
				rtbFormula.SelectionLength = "<operand>".Length;
			}
			else
			{
				// put the cursor at the end of the string
				rtbFormula.SelectionStart = rtbFormula.Text.Length;
			}
		}
		#endregion

		private void lstOperands_DoubleClick(object sender, System.EventArgs e)
		{	
			// add the signal to the formula
			AddToFormula(lstOperands.Text);
		}

		private void lstOperations_DoubleClick(object sender, System.EventArgs e)
		{			
			// get the calculation from the UserDefinedCalculation object (if it already exists)
			CCalculation oCalculation = UserDefinedCalculationCopy.Calculations.Find(lstOperations.Text);
			if (oCalculation == null)
			{
				// add a new calculation
				oCalculation = CalculationsComponent.Create(lstOperations.Text);
				
				// Create can return null, for example for a name the component does not know. The
				// user is told, and nothing is inserted.
				if (oCalculation == null)
				{
					MessageBox.Show("Unable to create calculation", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}

				// add to the calculations of the copy
				UserDefinedCalculationCopy.Calculations.Add(oCalculation);
			}

			// insert the operation into the rich text box
			AddToFormula(lstOperations.Text + "( <operand> )");
		}

		private void rtbFormula_TextChanged(object sender, System.EventArgs e)
		{
			// Undo is enabled only while the rich text box reports an undo step.
			btnUndo.Enabled = rtbFormula.CanUndo;
		}

		private void btnUndo_Click(object sender, System.EventArgs e)
		{
			rtbFormula.Undo();
		}

		private void rtbFormula_SelectionChanged(object sender, System.EventArgs e)
		{
			// The selected text is used as a calculation name, so selecting exactly an operation's
			// name shows its properties. Without a match, the grids keep what they last showed.
			string strSelection = rtbFormula.SelectedText;
			//find the calculation in the Formula Copy
			CCalculation oCalculation = UserDefinedCalculationCopy.Calculations.Find(strSelection);
			if (oCalculation == null)
			{
				return;
			}

			// specific properties
			AddProperties(axvaSpecificProperties, oCalculation.SpecificProperties);
			
			// global properties
			AddProperties(axvaGlobalProperties, oCalculation.GlobalProperties);
		}

		/// <summary>
		/// Rebuilds a grid from zero rows, one row per property in collection order. Column 1 holds
		/// the name, column 2 the value with a cell type chosen by the property type, and column 3
		/// the unit.
		/// </summary>
		private void AddProperties(AxFPSpread.AxvaSpread sprSheet, CCalculationPropertyCollection collection)
		{

			sprSheet.MaxRows = 0;
			for (int nProperty = 0; nProperty < collection.Count; nProperty++)
			{
				CCalculationProperty oProperty = collection[nProperty];
				//Add New Row to Grid.
				sprSheet.MaxRows++;
				sprSheet.Row = sprSheet.MaxRows;
				sprSheet.Row2 = sprSheet.MaxRows;
				sprSheet.Col = 1;
				sprSheet.Col2 = sprSheet.MaxCols;
				// With BlockMode on, BackColor colors the whole row across columns 1 to MaxCols
				// instead of a single cell.
				sprSheet.BlockMode = true;
				sprSheet.BackColor = oProperty.DisplayColor;
				sprSheet.BlockMode = false;

				// Format the Name Column
				sprSheet.Col = 1;
				sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeStaticText;
				sprSheet.Text = oProperty.Name;
				
				// Format the Value
				sprSheet.Col = 2;
				switch (oProperty.Type)
				{
					case CalculationPropertyTypes.Boolean:
						sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeCheckBox;
						sprSheet.TypeCheckCenter = true;
						// Check-box cells use "1" and "0". The stored value is compared
						// case-insensitively with "true", so any other text shows unchecked.
						sprSheet.Text = (oProperty.Value.ToLower() == "true") ? "1" : "0";
						break;
					case CalculationPropertyTypes.Choice:
						sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeComboBox;
						for (int nChoice = oProperty.ValueList.Count - 1; nChoice >= 0; nChoice--)
						{
                            sprSheet.TypeComboBoxString = oProperty.ValueList[nChoice].ToString();
						}
						sprSheet.Text = oProperty.Value;
                        sprSheet.TypeComboBoxEditable = false;
						break;
					case CalculationPropertyTypes.Float:
						sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeEdit;
						// The raw value is written first so it stays shown if parsing or
						// conversion throws. On success, it is replaced by the value in the
						// property's display unit.
						sprSheet.Text = oProperty.Value;
						try
						{
							sprSheet.Text = Units.ConvertSystemToUser(Double.Parse(oProperty.Value), oProperty.DisplayUnit).ToString();
						}
						catch
						{}
						break;
					case CalculationPropertyTypes.Integer:
						sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeInteger;
						sprSheet.Text = oProperty.Value;
						try
						{
							sprSheet.Text = Units.ConvertSystemToUser(Double.Parse(oProperty.Value), oProperty.DisplayUnit).ToString();
						}
						catch
						{}
						break;
					case CalculationPropertyTypes.String:
                        sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeEdit;
						sprSheet.Text = oProperty.Value;
						break;
				}
								
				sprSheet.Col = 3;
				// Without user units for the type, the unit is shown as fixed text. Otherwise a
				// combo is offered, preselecting the property's display unit or, when that is
				// empty, the unit type's default display unit if one is found.
				ArrayList oUnitList = Units.GetUserUnits(oProperty.UnitType);
				if (oUnitList.Count <= 0)
				{
					sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeStaticText;
					sprSheet.Text = oProperty.DisplayUnit;
				}
				else
				{
					sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeComboBox;
					for (int nUnit = oUnitList.Count-1; nUnit >= 0; nUnit--) 
					{
                        sprSheet.TypeComboBoxString = oUnitList[nUnit].ToString();
					}
					if (oProperty.DisplayUnit != "") 
					{
						sprSheet.Text = oProperty.DisplayUnit;
					}
					else 
					{
						CDisplayUnit oDisplayUnit = Units.DisplayUnits.Find(oProperty.UnitType);
						if(oDisplayUnit != null)
						{
							sprSheet.Text = oDisplayUnit.DisplayUnit;
						}
					}
				}
			}
		} // end AddProperties()

		/// <summary>
		/// Handles edits in either grid. Grid row r maps to index r-1 of the matching collection of
		/// the calculation whose name is selected in the formula, which relies on AddProperties
		/// filling rows in collection order. Example: editing row 3 of the global grid updates
		/// GlobalProperties[2].
		/// </summary>
		private void Properties_Change(object sender, AxFPSpread._DSpreadEvents_ChangeEvent e)
		{
			AxFPSpread.AxvaSpread sprSheet = (AxFPSpread.AxvaSpread)sender;

			//----- Get Stuff out of grid. -----
			sprSheet.Row = e.row;
			sprSheet.Col = e.col;
			string strValue = sprSheet.Text;

			// ------ Find the current calculation in the UserDefinedCalculationCopy -----
			CCalculation oCurrentCalculation = UserDefinedCalculationCopy.Calculations.Find(rtbFormula.SelectedText);
			if (oCurrentCalculation == null)
			{
				return;
			}
			CCalculationProperty oCalculationProperty = new CCalculationProperty();
			if (sprSheet == axvaSpecificProperties)
			{
				oCalculationProperty = oCurrentCalculation.SpecificProperties[e.row-1];
			}
			else if (sprSheet == axvaGlobalProperties)
			{
				oCalculationProperty = oCurrentCalculation.GlobalProperties[e.row-1];
			}

			if (oCalculationProperty == null)
			{
				return;
			}
			
			// ------ Validate the data -----
			switch (e.col)
			{
				// Value column: a number is converted from the unit shown in column 3 to system
				// units before validation. A check box's "1" or "0" becomes "True" or "False".
				// Text that does not parse is validated as entered.
				case 2:
					// update the processing data
					sprSheet.Col = 3;
					string strUnits = sprSheet.Text;
					if (oCalculationProperty.Type == CalculationPropertyTypes.Boolean)
					{
						strValue = (strValue == "1") ? "True" : "False";
					}
					else
					{
						try
						{
							strValue = Units.ConvertUserToSystem(Double.Parse(strValue), strUnits).ToString();
						}
						catch
						{}
					}

					if(!oCalculationProperty.Validate(strValue))
					{
						// On rejection, the cell is restored from the stored value in the display
						// unit and becomes the active cell again. The property is left unchanged.
						sprSheet.Col = 2;
						try
						{
							strValue = Units.ConvertSystemToUser(Double.Parse(oCalculationProperty.Value), oCalculationProperty.DisplayUnit).ToString();
						}
						catch
						{}
						sprSheet.Text = strValue;
                        sprSheet.SetActiveCell(e.col, e.row);
						return;
					}
					oCalculationProperty.Value = strValue;
					break;
				// Unit column: only Float and Integer properties react. The stored system value is
				// redisplayed in the newly chosen unit, and that unit becomes DisplayUnit; the
				// stored value itself is not changed.
				case 3:
					// convert the different units
					if (oCalculationProperty.Type == CalculationPropertyTypes.Float ||
						oCalculationProperty.Type == CalculationPropertyTypes.Integer)
					{
						sprSheet.Col = 2;
						try
						{
							sprSheet.Text = Units.ConvertSystemToUser(Double.Parse(oCalculationProperty.Value), strValue).ToString();
						}
						catch
						{}
						oCalculationProperty.DisplayUnit = strValue;
					}
					break;
			}
		}	
	}
}
