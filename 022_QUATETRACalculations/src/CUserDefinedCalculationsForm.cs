/*
 * Edits one user-defined calculation as a two-column grid of label and value rows on an ActiveX
 * spread control, on top of a base definition form that supplies the command group, description
 * box, details panel, the Modified flag and the new, load and save hooks. UpdateCalculation writes
 * the current Calculation into the grid through AddRow, and GetSettings reads it back by matching
 * the label text in column 1, so the labels in both methods must stay identical. Setting
 * CalculationsComponent also swaps the definition collection and refreshes the base list. The
 * Formula button opens a formula editor on the same calculation and redraws the grid when the
 * editor returns OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AxFPSpread;
using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Calculations;


namespace QUATETRA.Calculations {
	public class CUserDefinedCalculationsForm : CDefinitionForm {
		/// <summary>
		/// Its UserDefined collection becomes the base DefinitionCollection, and it supplies the
		/// Type and Group lists and is passed on to the formula editor.
		/// </summary>
		private CCalculations			m_calculationsComponent;
		private AxFPSpread.AxvaSpread axvaCalculation;
		private System.Windows.Forms.Button btnFormula;
		/// <summary>
		/// Supplies the Unit Type choices and is passed on to the formula editor.
		/// </summary>
		private QUATETRA.Units.CUnits				m_units;
    private System.ComponentModel.Container components = null;

		public CUserDefinedCalculationsForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// The component must be set before any grid is built, because UpdateCalculation reads
			// its type and group lists; its setter also loads the definition collection.
			this.CalculationsComponent	= new CCalculations();
			this.Units					= new QUATETRA.Units.CUnits();
			this.Calculation			= new CUserDefinedCalculation();	
		}

		//	Clean up any resources being used.
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The spread fills the details panel and the Formula button joins the command group; the
		/// spread's initial state is loaded from the form's resources.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CUserDefinedCalculationsForm));
			this.axvaCalculation = new AxFPSpread.AxvaSpread();
			this.btnFormula = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.pnlDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axvaCalculation)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.AddRange(new System.Windows.Forms.Control[] {
																																							this.btnFormula});
			this.grpCommands.Visible = true;
			// 
			// txtDescription
			// 
			this.txtDescription.Visible = true;
			// 
			// pnlDetails
			// 
			this.pnlDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
																																							this.axvaCalculation});
			this.pnlDetails.Visible = true;
			// 
			// axvaCalculation
			// 
			this.axvaCalculation.ContainingControl = this;
			this.axvaCalculation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axvaCalculation.Name = "axvaCalculation";
			this.axvaCalculation.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaCalculation.OcxState")));
			this.axvaCalculation.Size = new System.Drawing.Size(616, 392);
			this.axvaCalculation.TabIndex = 0;
			// 
			// btnFormula
			// 
			this.btnFormula.Location = new System.Drawing.Point(8, 156);
			this.btnFormula.Name = "btnFormula";
			this.btnFormula.TabIndex = 6;
			this.btnFormula.Text = "Formula";
			this.btnFormula.Click += new System.EventHandler(this.btnFormula_Click);
			// 
			// CUserDefinedCalculationsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(717, 498);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.pnlDetails,
																																 this.grpCommands});
			this.Name = "CUserDefinedCalculationsForm";
			this.Text = "User Defined Calculations";
			this.grpCommands.ResumeLayout(false);
			this.pnlDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axvaCalculation)).EndInit();
			this.ResumeLayout(false);
		}
			#endregion
		

		#region Properties

		public CCalculations CalculationsComponent {
			get {
				return m_calculationsComponent;
			}
			// A null value throws at value.UserDefined; otherwise the base collection is replaced
			// and the definition list refreshed.
			set {
				m_calculationsComponent = value;
				this.Calculations	= value.UserDefined;
			}
		}

		public QUATETRA.Units.CUnits Units {
			get {
				return m_units;
			}
			set {
				m_units	=	value;
			}
		}

		public CUserDefinedCalculationCollection Calculations {
			get {
				return(CUserDefinedCalculationCollection)DefinitionCollection;
			}
			set {
				base.DefinitionCollection	= value;
				base.UpdateDefinitions();
			}
		}

		public CUserDefinedCalculation Calculation {
			get {
				return(CUserDefinedCalculation)base.Definition;
			}
			set {
				base.Definition	= value;
			}
		}

		#endregion
	
		#region Methods
		
		/// <summary>
		/// Modified is cleared after the grid is filled, so a fresh, untouched definition does not
		/// count as a pending change.
		/// </summary>
		protected override void NewDefinition() {
			this.Calculation	= new CUserDefinedCalculation();
			this.UpdateCalculation();
			base.Modified	= false;
		}

		/// <summary>
		/// GetSettings must run before Add so that the stored object carries the grid's current
		/// values, not the ones from the last load.
		/// </summary>
		protected override void SaveDefinition(string strName) {
			this.Calculation.Name			= strName;
			this.Calculation.Description	= this.txtDescription.Text;
			this.GetSettings();
			this.Calculations.Add(this.Calculation);
			base.Modified					= false;
		}

		/// <summary>
		/// Walks every row, taking column 1 as the label and column 2 as the value; rows with
		/// unknown labels are ignored. Type text other than Envelope or Trace, empty included,
		/// becomes Parameter, and a check box is true for any text except "0", so an empty cell
		/// reads as enabled.
		/// </summary>
		private void GetSettings() {
			// Spread rows and columns are 1-based, so the loop runs from row 1 up to MaxRows.
			for (int i=1; i<=this.axvaCalculation.MaxRows; i++) {
				this.axvaCalculation.Row	= i;
	 			this.axvaCalculation.Col	= 1;
				string	strName		= (string)this.axvaCalculation.Text;
				this.axvaCalculation.Col	= 2;
				string	strValue	= (string)this.axvaCalculation.Text;

				if (strName == "Type") {
					if (strValue == CalculationTypes.Envelope.ToString()) {
						this.Calculation.Settings.Type	= CalculationTypes.Envelope;
					} else if (strValue == CalculationTypes.Trace.ToString()) {
						this.Calculation.Settings.Type	= CalculationTypes.Trace;
					} else {
						this.Calculation.Settings.Type	= CalculationTypes.Parameter;
					}
				} else if (strName == "Group") {
					this.Calculation.Settings.Group			= strValue;
				} else if (strName == "Unit Type") {
					this.Calculation.Settings.UnitType		= strValue;
				} else if (strName == "Enable Crankshaft") {
					this.Calculation.Settings.EnableCrankshaft	= strValue != "0";
				} else if (strName == "Enable Cylinder") {
					this.Calculation.Settings.EnableCylinder	= strValue != "0";
				} else if (strName == "Enable Encoder") {
					this.Calculation.Settings.EnableEncoder		= strValue != "0";
				} else if (strName == "Enable Engine") {
					this.Calculation.Settings.EnableEngine		= strValue != "0";
				} else if (strName == "Enable Firing Indicator") {
					this.Calculation.Settings.EnableFiringIndicator	= strValue != "0";
				} else if (strName == "Enable Intake Manifold") {
					this.Calculation.Settings.EnableIntakeManifold	= strValue != "0";
				} else if (strName == "Enable Exhaust Manifold") {
					this.Calculation.Settings.EnableExhaustManifold	= strValue != "0";
				} else if (strName == "Enable Generic Test Object") {
					this.Calculation.Settings.EnableGenericTestObject	= strValue != "0";
				} else if (strName == "Enable Ignition") {
					this.Calculation.Settings.EnableIgnition		= strValue != "0";
				} else if (strName == "Enable Injection") {
					this.Calculation.Settings.EnableInjection		= strValue != "0";
				} else if (strName == "Enable Needle Lift") {
					this.Calculation.Settings.EnableNeedleLift		= strValue != "0";
				} else if (strName == "Enable Slow Analog") {
					this.Calculation.Settings.EnableSlowAnalog		= strValue != "0";
				} else if (strName == "Formula") {
					this.Calculation.Formula						= strValue;
				}
			}
		}

		/// <summary>
		/// Find gives null for an unknown name, and the code then falls back to an empty
		/// calculation.
		/// </summary>
		protected override void LoadDefinition(string strName) {
			this.Calculation		= this.Calculations.Find(strName);

      if ((this.Calculation == null)) {
				// NewDefinition already fills the grid and clears Modified, so the next two steps
				// repeat that work.
				this.NewDefinition();
			}

			this.UpdateCalculation();
			base.Modified			= false;
		}

		/// <summary>
		/// Setting MaxRows to 0 drops the old rows. Each AddRow leaves the active cell on column 2
		/// of the new row, so the Text assignment that follows sets that row's value.
		/// </summary>
		private void UpdateCalculation() {
			this.axvaCalculation.MaxRows = 0;

			this.AddRow("Type", FPSpread.CellTypeConstants.CellTypeComboBox);
			ArrayList	Types	= this.CalculationsComponent.GetCalculationTypes();
			for (int i=Types.Count-1; i>=0; i--) {
				// The All entry is left out of the Type choices.
				if (Types[i].ToString() != "All") {
					this.axvaCalculation.TypeComboBoxString	= Types[i].ToString();
				}
			}
			this.axvaCalculation.Text	= this.Calculation.Settings.Type.ToString();

			this.AddRow("Group", FPSpread.CellTypeConstants.CellTypeComboBox);
			// An editable combo lets the user type a group that is not in the list.
			this.axvaCalculation.TypeComboBoxEditable	= true;
			ArrayList	Groups	= this.CalculationsComponent.GetCalculationGroups();
			for (int i=Groups.Count-1; i>=0; i--) {
				if (Groups[i].ToString() != "All") {
					this.axvaCalculation.TypeComboBoxString	= Groups[i].ToString();
				}
			}
			this.axvaCalculation.Text	= this.Calculation.Settings.Group;

			this.AddRow("Unit Type", FPSpread.CellTypeConstants.CellTypeComboBox);
			// Unit types are added with no All filter.
			ArrayList	UnitTypes	= this.Units.GetUnitTypes();
			for (int i=UnitTypes.Count-1; i>=0; i--) {
				this.axvaCalculation.TypeComboBoxString	= UnitTypes[i].ToString();
			}
			this.axvaCalculation.Text	= this.Calculation.Settings.UnitType;

			this.AddRow("Enable Crankshaft", FPSpread.CellTypeConstants.CellTypeCheckBox);
			// Booleans are written as "1" or "0", which GetSettings turns back with its not-"0"
			// test.
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableCrankshaft ? "1" : "0";

			this.AddRow("Enable Cylinder", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableCylinder ? "1" : "0";

			this.AddRow("Enable Firing Indicator", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableFiringIndicator ? "1" : "0";

			this.AddRow("Enable Encoder", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableEncoder ? "1" : "0";

			this.AddRow("Enable Engine", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableEngine ? "1" : "0";

			this.AddRow("Enable Intake Manifold", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableIntakeManifold ? "1" : "0";

			this.AddRow("Enable Exhaust Manifold", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableExhaustManifold ? "1" : "0";

			this.AddRow("Enable Generic Test Object", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableGenericTestObject ? "1" : "0";

			this.AddRow("Enable Ignition", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableIgnition ? "1" : "0";

			this.AddRow("Enable Injection", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableInjection ? "1" : "0";

			this.AddRow("Enable Needle Lift", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableNeedleLift ? "1" : "0";

			this.AddRow("Enable Slow Analog", FPSpread.CellTypeConstants.CellTypeCheckBox);
			this.axvaCalculation.Text	= this.Calculation.Settings.EnableSlowAnalog ? "1" : "0";

			this.AddRow("Formula", FPSpread.CellTypeConstants.CellTypeEdit);
			this.axvaCalculation.Text	= this.Calculation.Formula;
		}

		/// <summary>
		/// Appends one row and leaves the active cell on its column 2. For example, the fourth call
		/// makes MaxRows 4, which is even, so the row is shaded; the third call gives 3 and no
		/// shading.
		/// </summary>
		private void AddRow(string strRowName, FPSpread.CellTypeConstants cellType) {
			this.axvaCalculation.MaxRows++;
			this.axvaCalculation.Row	= this.axvaCalculation.MaxRows;

			// Row to Row2 and column 1 to MaxCols mark the whole new row as a block, so BackColor
			// colours every cell of it while BlockMode is on.
			this.axvaCalculation.Row2	= this.axvaCalculation.MaxRows;
			this.axvaCalculation.Col	= 1;
			this.axvaCalculation.Col2	= this.axvaCalculation.MaxCols;
			if (this.axvaCalculation.MaxRows % 2 == 0) {
				this.axvaCalculation.BlockMode	= true;
				this.axvaCalculation.BackColor	= Color.AliceBlue;
				this.axvaCalculation.BlockMode	= false;
			}

			// The label cell is static text so it cannot be edited, which keeps the names that
			// GetSettings matches intact.
			this.axvaCalculation.CellType		= FPSpread.CellTypeConstants.CellTypeStaticText;
			this.axvaCalculation.Text			= strRowName;

			this.axvaCalculation.Col			= 2;
			this.axvaCalculation.CellType		= cellType;
			this.axvaCalculation.TypeCheckCenter = true;
		}

		/// <summary>
		/// The editor gets the same units, component and calculation. Only OK adopts its
		/// calculation, rebuilds the grid and marks the form modified; on cancel the grid and the
		/// Modified flag stay as they were.
		/// </summary>
		private void btnFormula_Click(object sender, System.EventArgs e) {
			this.Cursor	= Cursors.WaitCursor;

			CFormulaEditorForm	frm		= new CFormulaEditorForm();
			frm.Icon						= this.Icon;
			frm.Units						= this.Units;
			frm.CalculationsComponent		= this.CalculationsComponent;
			frm.UserDefinedCalculation		= this.Calculation;

			if (frm.ShowDialog(this) == DialogResult.OK) {
				this.Calculation	= frm.UserDefinedCalculation;
				this.UpdateCalculation();
				this.Modified		= true;
			}
			this.Cursor	= Cursors.Default;
		}

		#endregion

	}
}
