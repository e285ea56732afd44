/*
 * Edits named filters, called CalcSets in the UI, each pairing calculations with the input signals
 * they should run on. It builds on CDefinitionForm, which calls the New/Save/Load overrides here,
 * and keeps the edited filter in the base Definition through the Filter property. The user narrows
 * the available calculations with three combos and the available signals with a signal type combo,
 * then checks signals. Add pairs each chosen calculation with each checked signal that the
 * calculation catalogue accepts. Each pair becomes a row in the list view and an entry in a
 * CCalculation's InputSignals inside Filter.Calculations. Check marks survive switching signal
 * type because ItemCheck records them in per-family bool arrays, which are read back when the
 * signal list is rebuilt.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Engine;
using QUATETRA.Calculations;
using QUATETRA.Units;

namespace QUATETRA.Filters
{
	public class CFilterDefinitionForm : CDefinitionForm
	{
		private System.Windows.Forms.GroupBox grpCalculations;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnAddAll;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnRemoveAll;
		/// <summary>
		/// Index of the column last sorted in lsvCalculationsInFilter. Together with m_sortOrder it
		/// lets a second click on the same column reverse the order.
		/// </summary>
		private int m_column = 0; 
		/// <summary>
		/// Remembered check state of the signal named "EA", kept apart from the numbered families
		/// because that name carries no number.
		/// </summary>
		private bool bEngine = false;
		/// <summary>
		/// Remembered check states per numbered signal family, indexed by the number after the
		/// family prefix minus one. For example "Cylinder3" maps to abCylinders[2]. Each array's
		/// length caps the numbers it can hold, so abCylinders covers Cylinder1 to Cylinder16.
		/// </summary>
		private bool [] abCrankshafts = new bool[1];
		private bool [] abCylinders = new bool[16];
		private bool [] abEncoders = new bool[1];
		private bool [] abExhaustManifolds = new bool[8];
		private bool [] abFiringIndicators = new bool[16];
		private bool [] abGenerics = new bool[32];
		private bool [] abIgnitionCoils = new bool[16];
		private bool [] abInjectors = new bool[16];
		private bool [] abIntakeManifolds = new bool[8];
		private bool [] abNeedles = new bool[16];
		private bool [] abSlowInputs = new bool[8];
		/// <summary>
		/// Held only to be passed on to CFilterPropertiesForm.
		/// </summary>
		private QUATETRA.Units.CUnits m_units = null;
		/// <summary>
		/// Catalogue that supplies the calculation and signal lists, alias mapping, validity checks
		/// and new CCalculation instances.
		/// </summary>
		private QUATETRA.Calculations.CCalculations m_calculations = null;
		/// <summary>
		/// Current direction for lsvCalculationsInFilter, flipped by repeated clicks on the same
		/// column header.
		/// </summary>
		private System.Windows.Forms.SortOrder m_sortOrder = System.Windows.Forms.SortOrder.Ascending;
		private System.Windows.Forms.ColumnHeader lsvchCalculation;
		private System.Windows.Forms.ColumnHeader lsvchSignal;
		private System.Windows.Forms.ComboBox cmbSignalType;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnClearAll;
		private System.Windows.Forms.ListBox lstAvailableCalculations;
		private System.Windows.Forms.CheckedListBox clbAvailableSignals;
		private System.Windows.Forms.ComboBox cmbCalculationSignal;
		private System.Windows.Forms.ComboBox cmbCalculationGroup;
		private System.Windows.Forms.ComboBox cmbCalculationType;
		private System.Windows.Forms.ListView lsvCalculationsInFilter;
		private System.Windows.Forms.Button btnProperties;
		private System.Windows.Forms.Label lblRestrictCalculations;
		private System.Windows.Forms.Label lblRestrictSignals;
		private System.Windows.Forms.Label lblAvailableCalculations;
		private System.Windows.Forms.Label lblAvailableSignals;
		private System.Windows.Forms.Label lblSelectedCalculations;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls only; no catalogue, filter or collection is set.
		/// </summary>
		public CFilterDefinitionForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets up the form in dependency order: the catalogue first, then units, then the edited
		/// filter, then the filter collection, and finally the control states. Any exception is
		/// reported in a message box, and the form object is still returned.
		/// </summary>
		public CFilterDefinitionForm(Icon icon, CFilterCollection filters, CCalculations calculations, CUnits units)
		{
			try
			{
				InitializeComponent();

				if(icon != null)
					this.Icon = icon;

				// Must come before the Filter assignment below, because the Filter setter copies
				// through m_calculations. Its setter also fills the combos, whose change handlers
				// read Calculations.
				if(calculations != null)
					this.Calculations = calculations;
				else
				{
					MessageBox.Show(this,
						"CCalculations: Null reference passed",
						"System Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);

					// Close is called here, but construction goes on to the later steps.
					this.Close();
				}

				if(units != null)
					this.Units = units;
				else
				{
					MessageBox.Show(this,
						"CUnits: Null reference passed",
						"System Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);

					this.Close();
				}

				// The base Definition starts out null. A fresh CFilter is passed through the
				// setter, which wraps it together with the catalogue.
				if(this.Filter == null)
					this.Filter = new CFilter();

				// The setter also asks the base form to refresh its list of saved definitions.
				if(filters != null)
					this.Filters = filters;
				else
				{
					MessageBox.Show(this,
						"CFilterCollection: Null reference passed",
						"System Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);

					this.Close();
				}

				// Sets the enabled state of every button once the combos and lists are filled.
				UpdateControls();
			}

			catch(Exception err)
			{
				// Reports the message and stack trace; the form stays open in whatever state it
				// reached.
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the designer component container; the base then
			// disposes the rest.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpCalculations = new System.Windows.Forms.GroupBox();
			this.lstAvailableCalculations = new System.Windows.Forms.ListBox();
			this.cmbCalculationSignal = new System.Windows.Forms.ComboBox();
			this.cmbCalculationGroup = new System.Windows.Forms.ComboBox();
			this.cmbCalculationType = new System.Windows.Forms.ComboBox();
			this.lblRestrictCalculations = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.clbAvailableSignals = new System.Windows.Forms.CheckedListBox();
			this.btnClearAll = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.lblRestrictSignals = new System.Windows.Forms.Label();
			this.cmbSignalType = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnAddAll = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.lsvCalculationsInFilter = new System.Windows.Forms.ListView();
			this.lsvchCalculation = new System.Windows.Forms.ColumnHeader();
			this.lsvchSignal = new System.Windows.Forms.ColumnHeader();
			this.btnProperties = new System.Windows.Forms.Button();
			this.lblAvailableCalculations = new System.Windows.Forms.Label();
			this.lblAvailableSignals = new System.Windows.Forms.Label();
			this.lblSelectedCalculations = new System.Windows.Forms.Label();
			this.grpCommands.SuspendLayout();
			this.pnlDetails.SuspendLayout();
			this.grpCalculations.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.btnProperties});
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Controls.SetChildIndex(this.btnProperties, 0);
			// 
			// txtDescription
			// 
			this.txtDescription.Name = "txtDescription";
			// 
			// pnlDetails
			// 
			this.pnlDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.lblSelectedCalculations,
																					  this.lblAvailableSignals,
																					  this.lsvCalculationsInFilter,
																					  this.btnRemoveAll,
																					  this.btnRemove,
																					  this.btnAddAll,
																					  this.btnAdd,
																					  this.groupBox1,
																					  this.grpCalculations,
																					  this.lblAvailableCalculations});
			this.pnlDetails.DockPadding.Top = 24;
			this.pnlDetails.Name = "pnlDetails";
			// 
			// statusBar
			// 
			this.statusBar.Name = "statusBar";
			// 
			// grpCalculations
			// 
			this.grpCalculations.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.grpCalculations.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.lstAvailableCalculations,
																						  this.cmbCalculationSignal,
																						  this.cmbCalculationGroup,
																						  this.cmbCalculationType,
																						  this.lblRestrictCalculations});
			this.grpCalculations.Location = new System.Drawing.Point(0, 20);
			this.grpCalculations.Name = "grpCalculations";
			this.grpCalculations.Size = new System.Drawing.Size(152, 372);
			this.grpCalculations.TabIndex = 0;
			this.grpCalculations.TabStop = false;
			// 
			// lstAvailableCalculations
			// 
			this.lstAvailableCalculations.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.lstAvailableCalculations.IntegralHeight = false;
			this.lstAvailableCalculations.Location = new System.Drawing.Point(4, 104);
			this.lstAvailableCalculations.Name = "lstAvailableCalculations";
			this.lstAvailableCalculations.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstAvailableCalculations.Size = new System.Drawing.Size(144, 264);
			this.lstAvailableCalculations.TabIndex = 4;
			this.lstAvailableCalculations.SelectedIndexChanged += new System.EventHandler(this.lstAvailableCalculations_SelectedIndexChanged);
			// 
			// cmbCalculationSignal
			// 
			this.cmbCalculationSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCalculationSignal.Location = new System.Drawing.Point(4, 80);
			this.cmbCalculationSignal.Name = "cmbCalculationSignal";
			this.cmbCalculationSignal.Size = new System.Drawing.Size(144, 21);
			this.cmbCalculationSignal.TabIndex = 3;
			this.cmbCalculationSignal.SelectedIndexChanged += new System.EventHandler(this.UpdateAvailableCalculations);
			// 
			// cmbCalculationGroup
			// 
			this.cmbCalculationGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCalculationGroup.Location = new System.Drawing.Point(4, 56);
			this.cmbCalculationGroup.Name = "cmbCalculationGroup";
			this.cmbCalculationGroup.Size = new System.Drawing.Size(144, 21);
			this.cmbCalculationGroup.TabIndex = 2;
			this.cmbCalculationGroup.SelectedIndexChanged += new System.EventHandler(this.UpdateAvailableCalculations);
			// 
			// cmbCalculationType
			// 
			this.cmbCalculationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCalculationType.Location = new System.Drawing.Point(4, 32);
			this.cmbCalculationType.Name = "cmbCalculationType";
			this.cmbCalculationType.Size = new System.Drawing.Size(144, 21);
			this.cmbCalculationType.TabIndex = 1;
			this.cmbCalculationType.SelectedIndexChanged += new System.EventHandler(this.UpdateAvailableCalculations);
			// 
			// lblRestrictCalculations
			// 
			this.lblRestrictCalculations.Location = new System.Drawing.Point(4, 16);
			this.lblRestrictCalculations.Name = "lblRestrictCalculations";
			this.lblRestrictCalculations.Size = new System.Drawing.Size(140, 16);
			this.lblRestrictCalculations.TabIndex = 0;
			this.lblRestrictCalculations.Text = "Restrict Calculations To";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.clbAvailableSignals,
																					this.btnClearAll,
																					this.btnSelectAll,
																					this.lblRestrictSignals,
																					this.cmbSignalType});
			this.groupBox1.Location = new System.Drawing.Point(156, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(152, 372);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// clbAvailableSignals
			// 
			this.clbAvailableSignals.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.clbAvailableSignals.CheckOnClick = true;
			this.clbAvailableSignals.IntegralHeight = false;
			this.clbAvailableSignals.Location = new System.Drawing.Point(4, 104);
			this.clbAvailableSignals.Name = "clbAvailableSignals";
			this.clbAvailableSignals.Size = new System.Drawing.Size(144, 264);
			this.clbAvailableSignals.TabIndex = 4;
			this.clbAvailableSignals.SelectedIndexChanged += new System.EventHandler(this.clbAvailableSignals_SelectedIndexChanged);
			this.clbAvailableSignals.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAvailableSignals_ItemCheck);
			// 
			// btnClearAll
			// 
			this.btnClearAll.Location = new System.Drawing.Point(4, 80);
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.Size = new System.Drawing.Size(144, 21);
			this.btnClearAll.TabIndex = 3;
			this.btnClearAll.Text = "Deselect All Signals";
			this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Location = new System.Drawing.Point(4, 56);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(144, 21);
			this.btnSelectAll.TabIndex = 2;
			this.btnSelectAll.Text = "Select All Signals";
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// lblRestrictSignals
			// 
			this.lblRestrictSignals.Location = new System.Drawing.Point(4, 16);
			this.lblRestrictSignals.Name = "lblRestrictSignals";
			this.lblRestrictSignals.Size = new System.Drawing.Size(144, 16);
			this.lblRestrictSignals.TabIndex = 1;
			this.lblRestrictSignals.Text = "Restrict Signals To";
			// 
			// cmbSignalType
			// 
			this.cmbSignalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSignalType.Location = new System.Drawing.Point(4, 32);
			this.cmbSignalType.Name = "cmbSignalType";
			this.cmbSignalType.Size = new System.Drawing.Size(144, 21);
			this.cmbSignalType.TabIndex = 0;
			this.cmbSignalType.SelectedIndexChanged += new System.EventHandler(this.cmbSignalType_SelectedIndexChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(312, 52);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 21);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add -->";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnAddAll
			// 
			this.btnAddAll.Location = new System.Drawing.Point(312, 76);
			this.btnAddAll.Name = "btnAddAll";
			this.btnAddAll.Size = new System.Drawing.Size(96, 21);
			this.btnAddAll.TabIndex = 3;
			this.btnAddAll.Text = "Add All -->>";
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(312, 100);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(96, 21);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.Text = "<-- Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Location = new System.Drawing.Point(312, 124);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(96, 21);
			this.btnRemoveAll.TabIndex = 5;
			this.btnRemoveAll.Text = "<<-- Remove All";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// lsvCalculationsInFilter
			// 
			this.lsvCalculationsInFilter.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.lsvCalculationsInFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									   this.lsvchCalculation,
																									   this.lsvchSignal});
			this.lsvCalculationsInFilter.FullRowSelect = true;
			this.lsvCalculationsInFilter.Location = new System.Drawing.Point(412, 24);
			this.lsvCalculationsInFilter.Name = "lsvCalculationsInFilter";
			this.lsvCalculationsInFilter.Size = new System.Drawing.Size(204, 368);
			this.lsvCalculationsInFilter.TabIndex = 6;
			this.lsvCalculationsInFilter.View = System.Windows.Forms.View.Details;
			this.lsvCalculationsInFilter.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvCalculationsInFilter_ColumnClick);
			this.lsvCalculationsInFilter.SelectedIndexChanged += new System.EventHandler(this.lsvCalculationsInFilter_SelectedIndexChanged);
			// 
			// lsvchCalculation
			// 
			this.lsvchCalculation.Text = "Calculation";
			this.lsvchCalculation.Width = 100;
			// 
			// lsvchSignal
			// 
			this.lsvchSignal.Text = "Signal";
			this.lsvchSignal.Width = 100;
			// 
			// btnProperties
			// 
			this.btnProperties.Location = new System.Drawing.Point(8, 156);
			this.btnProperties.Name = "btnProperties";
			this.btnProperties.TabIndex = 6;
			this.btnProperties.Text = "Properties";
			this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
			// 
			// lblAvailableCalculations
			// 
			this.lblAvailableCalculations.Location = new System.Drawing.Point(4, 8);
			this.lblAvailableCalculations.Name = "lblAvailableCalculations";
			this.lblAvailableCalculations.Size = new System.Drawing.Size(116, 12);
			this.lblAvailableCalculations.TabIndex = 5;
			this.lblAvailableCalculations.Text = "Available Calculations";
			// 
			// lblAvailableSignals
			// 
			this.lblAvailableSignals.Location = new System.Drawing.Point(156, 8);
			this.lblAvailableSignals.Name = "lblAvailableSignals";
			this.lblAvailableSignals.Size = new System.Drawing.Size(116, 12);
			this.lblAvailableSignals.TabIndex = 7;
			this.lblAvailableSignals.Text = "Available Signals";
			// 
			// lblSelectedCalculations
			// 
			this.lblSelectedCalculations.Location = new System.Drawing.Point(412, 8);
			this.lblSelectedCalculations.Name = "lblSelectedCalculations";
			this.lblSelectedCalculations.Size = new System.Drawing.Size(116, 12);
			this.lblSelectedCalculations.TabIndex = 8;
			this.lblSelectedCalculations.Text = "Selected Calculations";
			// 
			// CFilterDefinitionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(717, 498);
			this.Name = "CFilterDefinitionForm";
			this.Text = "CalcSet Definitions";
			this.grpCommands.ResumeLayout(false);
			this.pnlDetails.ResumeLayout(false);
			this.grpCalculations.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Private, because the catalogue is only supplied through the constructor.
		/// </summary>
		private CCalculations Calculations
		{
			get { return m_calculations; }
			set
			{
				try
				{
					// The fields are stored before the combos are refilled. Refilling selects
					// items, which fires handlers that read this field.
					m_calculations = value;
					
					// Calculation combos first, then the signal type combo. Each selection change
					// rebuilds the matching list.
					UpdateCalculationFilters();
					UpdateSignalFilters();
				}

				catch(Exception err)
				{
					System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
						"" +
						err.Message + "\n" +
						err.StackTrace,
						"Exception Caught.",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Typed view of the base DefinitionCollection; the getter casts it to CFilterCollection.
		/// </summary>
		public CFilterCollection Filters
		{
			get { return (CFilterCollection) DefinitionCollection; }
			set
			{
				try
				{
					DefinitionCollection = value;
					// Refreshes the base form's list of saved definitions so it matches the new
					// collection.
					base.UpdateDefinitions();
				}

				catch(Exception err)
				{
					System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
						"" +
						err.Message + "\n" +
						err.StackTrace,
						"Exception Caught.",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The setter stores a new CFilter built from the value and m_calculations, not the object
		/// passed in. Later edits on the form go to that new instance.
		/// </summary>
		public CFilter Filter
		{
			get { return (CFilter) Definition; }
			set	{ Definition = new CFilter(value, m_calculations); }
		}

		/// <summary>
		/// Stored only, to be handed to the properties dialog.
		/// </summary>
		private CUnits Units
		{
			get { return m_units; }
			set	{ m_units = value; }
		}

		/// <summary>
		/// Called by the base form to start an empty definition. Modified is reset because clearing
		/// the form is not a user edit.
		/// </summary>
		protected override void NewDefinition()
		{
			try
			{
				Filter = new CFilter();
				UpdateFilter();
				Modified = false;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Copies the name chosen in the base form and the description text into Filter, then adds
		/// Filter to the collection.
		/// </summary>
		protected override void SaveDefinition(string strName)
		{
			try
			{
				Filter.Name = strName;
				Filter.Description = txtDescription.Text;
				Filters.Add(Filter);
				Modified = false;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Looks up the definition by name. An unknown name falls back to a new empty definition
		/// instead of leaving the previous one on screen.
		/// </summary>
		protected override void LoadDefinition(string strName)
		{
			try
			{
				CFilter filter = this.Filters.Find(strName);

				if(filter == null)
				{
					NewDefinition();
					return;
				}

				// Builds a CFilter from the found one and the catalogue, and the Filter setter
				// wraps it again.
				Filter = new CFilter(filter, this.Calculations);
				UpdateFilter();
				Modified = false;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Rebuilds the list view from Filter.Calculations with one row per calculation and input
		/// signal. For example, a calculation with inputs Cylinder1 and Cylinder2 gives two rows
		/// with the same alias. A calculation with no inputs gives no row.
		/// </summary>
		private void UpdateFilter()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				
				txtDescription.Text = Filter.Description;

				// The list is cleared before BeginUpdate, then refilled with repainting suspended
				// until EndUpdate.
				lsvCalculationsInFilter.Items.Clear();
				lsvCalculationsInFilter.BeginUpdate();

				for(int i=0; i<Filter.Calculations.Count; i++)
				{
					CCalculation calculation = Filter.Calculations[i];

					for(int j=0; j<calculation.InputSignals.Count; j++)
					{
						// The displayed name comes from the catalogue's alias table, looked up by
						// the calculation's system Name, and is written back onto the calculation.
						calculation.Alias = Calculations.Alias.GetAlias(calculation.Name);

						ListViewItem lsvi = new ListViewItem(calculation.Alias);
						lsvi.SubItems.Add(calculation.InputSignals[j].Name);
						
						lsvCalculationsInFilter.Items.Add(lsvi);
					}
				}

				lsvCalculationsInFilter.EndUpdate();
				this.Cursor = Cursors.Default;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Tries every highlighted calculation against the checked signals. A warning appears only
		/// when none of them added anything.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// Suspends repainting while AddCalculation appends rows to the list view.
				lsvCalculationsInFilter.BeginUpdate();

				bool bAdded = false;

				for(int i=0; i<lstAvailableCalculations.SelectedItems.Count; i++)
				{
					if(AddCalculation(lstAvailableCalculations.SelectedItems[i].ToString()))
						bAdded = true;
				}

				lsvCalculationsInFilter.EndUpdate();

				if(!bAdded)
				{
					MessageBox.Show(this,
						"No calculations were added to the CalcSet.\n\n" +
						"Possible reasons for this are that the selected calculation combinations are not valid\n" +
						"or the selected calculations have already been added to the CalcSet.",
						"No Calculations Added!",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
				else
					Modified = true;

				this.Cursor = Cursors.Default;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same as Add, but tries every entry in the available list, whether selected or not.
		/// </summary>
		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				lsvCalculationsInFilter.BeginUpdate();

				bool bAdded = false;

				for(int i=0; i<lstAvailableCalculations.Items.Count; i++)
				{
					if(AddCalculation(lstAvailableCalculations.Items[i].ToString()))
						bAdded = true;
				}

				lsvCalculationsInFilter.EndUpdate();

				if(!bAdded)
				{
					MessageBox.Show(this,
						"No calculations were added to the CalcSet.\n\n" +
						"Possible reasons for this are that the selected calculation combinations are not valid\n" +
						"or the selected calculations have already been added to the CalcSet.",
						"No Calculations Added!",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
				else
					Modified = true;

				this.Cursor = Cursors.Default;
			}
			
			catch(Exception err)
			{
				// This handler reports the full exception text and owns the message box to the
				// form.
				System.Windows.Forms.MessageBox.Show(this,
					"Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Adds one calculation, given by its displayed alias, to the filter with all checked
		/// signals the catalogue accepts. Returns true if a new calculation or any new signal was
		/// added. Example: alias X with Cylinder1, Cylinder2 and Generic5 checked, where IsValid
		/// rejects Generic5 and the filter already has X on Cylinder1. Only Cylinder2 is added, one
		/// row is appended, and the result is true.
		/// </summary>
		private bool AddCalculation(string strName)
		{
			bool bAdded = false;

			try
			{
				// The list shows aliases, so the name is mapped back to the catalogue's system
				// name. An empty result means the name is unknown and nothing is added.
				string strSystemName = this.Calculations.Alias.GetSystemName(strName);

				if(strSystemName == "")
					return false;

				ArrayList alCalcSignals = new ArrayList();

				for(int i=0; i<clbAvailableSignals.CheckedItems.Count; i++)
					alCalcSignals.Add(clbAvailableSignals.CheckedItems[i].ToString());

				// Walks backward so RemoveAt does not shift entries that are still to be checked.
				for(int i=alCalcSignals.Count-1; i>=0; i--)
				{
					if(!Calculations.IsValid(strSystemName, alCalcSignals[i].ToString()))
						alCalcSignals.RemoveAt(i);
				}

				if(alCalcSignals.Count <= 0)
					return false;

				QUATETRA.Calculations.CCalculation calc = this.Calculations.Create(strSystemName);

				// When GetProperties returns false, the method leaves before anything reaches the
				// filter or the list.
				if(calc.GetProperties() == false)
					return false;

				// Matching is by alias. If the filter already has this calculation, the existing
				// object receives the signals and the newly created one is dropped.
				if(Filter.Calculations.AliasExists(calc.Alias))
					calc = Filter.Calculations.FindAlias(calc.Alias);

				else
				{
					Filter.Calculations.Add(calc);
					bAdded = true;
				}

				for(int i=0; i<alCalcSignals.Count; i++)
				{
					// Signals already on the calculation are skipped, which keeps duplicate rows
					// out of the list.
					if(!calc.InputSignals.Exists(alCalcSignals[i].ToString()))
					{
						QUATETRA.Engine.CTestObject signal = new QUATETRA.Engine.CTestObject();
						signal.Name = alCalcSignals[i].ToString();
						calc.InputSignals.Add(signal);

						ListViewItem item = new ListViewItem(calc.Alias);
						item.SubItems.Add(alCalcSignals[i].ToString());
						lsvCalculationsInFilter.Items.Add(item);

						bAdded = true;
					}
				}
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(this,
					"Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}

			return bAdded;
		}

		/// <summary>
		/// Removes each highlighted row together with the signal it stands for. A calculation whose
		/// last input signal is removed is deleted from the filter.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Iterates from the highest selected position down, so that removing a row does
				// not move the rows still to be removed.
				for(int i=lsvCalculationsInFilter.SelectedItems.Count-1; i>=0; i--)
				{
					string calculation = lsvCalculationsInFilter.SelectedItems[i].Text;
					string signal = lsvCalculationsInFilter.SelectedItems[i].SubItems[1].Text;

					CCalculation calc = Filter.Calculations.FindAlias(calculation);

					if(calc != null)
					{
						if(calc.InputSignals.Exists(signal))
							calc.InputSignals.Delete(signal);

						// A calculation left with no inputs would have no row, so it is dropped
						// from the filter by alias.
						if(calc.InputSignals.Count <= 0)
							Filter.Calculations.DeleteAlias(calculation);
					}

					// The row is removed even when no calculation matched its alias.
					lsvCalculationsInFilter.Items.RemoveAt(lsvCalculationsInFilter.SelectedIndices[i]);
				}

				Modified = true;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Refills the three calculation restriction combos. Each refill can fire
		/// UpdateAvailableCalculations through the combo's change event.
		/// </summary>
		private void UpdateCalculationFilters()
		{
			try
			{
				UpdateCalculationTypes();
				UpdateCalculationGroups();
				UpdateCalculationSignals();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Refills the type combo from the catalogue and keeps the previous choice when it still
		/// exists. Otherwise it falls back to the first entry. With an empty catalogue list,
		/// nothing is selected.
		/// </summary>
		private void UpdateCalculationTypes()
		{
			try
			{
				ArrayList calculationTypes = new ArrayList();
				string strCalculationTypes = "";
				// The current text is read before Items.Clear, which would otherwise lose it.
				strCalculationTypes = cmbCalculationType.Text;
				calculationTypes = Calculations.GetCalculationTypes();

				cmbCalculationType.Items.Clear();

				for(int i=0; i<calculationTypes.Count; i++)
					cmbCalculationType.Items.Add(calculationTypes[i].ToString());

				if(cmbCalculationType.Items.Contains(strCalculationTypes))
					cmbCalculationType.SelectedItem = strCalculationTypes;

				else if(cmbCalculationType.Items.Count > 0)
					cmbCalculationType.SelectedIndex = 0;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same preserve-or-first rule as the type combo, applied to calculation groups.
		/// </summary>
		private void UpdateCalculationGroups()
		{
			try
			{
				ArrayList calculationGroups = new ArrayList();
				string strCalculationGroup = "";
				strCalculationGroup = cmbCalculationGroup.Text;
				calculationGroups = Calculations.GetCalculationGroups();

				cmbCalculationGroup.Items.Clear();

				for(int i=0; i<calculationGroups.Count; i++)
					cmbCalculationGroup.Items.Add(calculationGroups[i].ToString());

				if(cmbCalculationGroup.Items.Contains(strCalculationGroup))
					cmbCalculationGroup.SelectedItem = strCalculationGroup;

				else if(cmbCalculationGroup.Items.Count > 0)
					cmbCalculationGroup.SelectedIndex = 0;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same preserve-or-first rule, filled from the catalogue's signal types.
		/// </summary>
		private void UpdateCalculationSignals()
		{
			try
			{
				ArrayList alSignals = new ArrayList();
				string strCalculationSignal = "";
				strCalculationSignal = cmbCalculationSignal.Text;
				alSignals = Calculations.GetSignalTypes();

				cmbCalculationSignal.Items.Clear();

				for(int i=0; i<alSignals.Count; i++)
					cmbCalculationSignal.Items.Add(alSignals[i].ToString());

				if(cmbCalculationSignal.Items.Contains(strCalculationSignal))
					cmbCalculationSignal.SelectedItem = strCalculationSignal;

				else if(cmbCalculationSignal.Items.Count > 0)
					cmbCalculationSignal.SelectedIndex = 0;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Fills the signal type combo from the same GetSignalTypes source as the calculation
		/// signal combo. Selecting an entry rebuilds the checked signal list.
		/// </summary>
		private void UpdateSignalFilters()
		{
			try
			{
				ArrayList alSignals = new ArrayList();
				string strSignalType = "";
				strSignalType = cmbSignalType.Text;
				alSignals = Calculations.GetSignalTypes();

				cmbSignalType.Items.Clear();

				for(int i=0; i<alSignals.Count; i++)
					cmbSignalType.Items.Add(alSignals[i].ToString());

				if(cmbSignalType.Items.Contains(strSignalType))
					cmbSignalType.SelectedItem = strSignalType;

				else if(cmbSignalType.Items.Count > 0)
					cmbSignalType.SelectedIndex = 0;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Rebuilds the checked signal list for the chosen type, restoring each item's check mark
		/// from the remembered arrays. For example "Injector12" gives n = 12 and reads
		/// abInjectors[11]. Names with no known prefix are added unchecked.
		/// </summary>
		private void cmbSignalType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList alSignals = Calculations.GetSignal(cmbSignalType.Text);

				clbAvailableSignals.Items.Clear();

				for(int i=0; i<alSignals.Count; i++)
				{
					string signal = alSignals[i].ToString();
					int n = 0;

					if(signal.StartsWith("Crankshaft"))
					{
						// The text left after removing the prefix must parse as an integer.
						// Otherwise int.Parse throws, the catch reports it, and the list stays
						// partly filled.
						n = int.Parse(signal.Replace("Crankshaft", ""));
						clbAvailableSignals.Items.Add(signal, abCrankshafts[n-1]);
					}
					else if(signal.StartsWith("Cylinder"))
					{
						n = int.Parse(signal.Replace("Cylinder", ""));
						clbAvailableSignals.Items.Add(signal, abCylinders[n-1]);
					}
					else if(signal.StartsWith("Encoder"))
					{
						n = int.Parse(signal.Replace("Encoder", ""));
						clbAvailableSignals.Items.Add(signal, abEncoders[n-1]);
					}
					else if(signal.StartsWith("EA"))
						clbAvailableSignals.Items.Add(signal, bEngine);

					else if(signal.StartsWith("ExhaustManifold"))
					{
						n = int.Parse(signal.Replace("ExhaustManifold", ""));
						clbAvailableSignals.Items.Add(signal, abExhaustManifolds[n-1]);
					}
					else if(signal.StartsWith("FiringIndicator"))
					{
						n = int.Parse(signal.Replace("FiringIndicator", ""));
						clbAvailableSignals.Items.Add(signal, abFiringIndicators[n-1]);
					}
					else if(signal.StartsWith("Generic"))
					{
						n = int.Parse(signal.Replace("Generic", ""));
						clbAvailableSignals.Items.Add(signal, abGenerics[n-1]);
					}
					else if(signal.StartsWith("IgnitionCoil"))
					{
						n = int.Parse(signal.Replace("IgnitionCoil", ""));
						clbAvailableSignals.Items.Add(signal, abIgnitionCoils[n-1]);
					}
					else if(signal.StartsWith("Injector"))
					{
						n = int.Parse(signal.Replace("Injector", ""));
						clbAvailableSignals.Items.Add(signal, abInjectors[n-1]);
					}
					else if(signal.StartsWith("IntakeManifold"))
					{
						n = int.Parse(signal.Replace("IntakeManifold", ""));
						clbAvailableSignals.Items.Add(signal, abIntakeManifolds[n-1]);
					}
					else if(signal.StartsWith("Needle"))
					{
						n = int.Parse(signal.Replace("Needle", ""));
						clbAvailableSignals.Items.Add(signal, abNeedles[n-1]);
					}
					else if(signal.StartsWith("SlowInput"))
					{
						n = int.Parse(signal.Replace("SlowInput", ""));
						clbAvailableSignals.Items.Add(signal, abSlowInputs[n-1]);
					}
					else
						clbAvailableSignals.Items.Add(signal);
				}

				// Recomputes the button states from the new checked count.
				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// SetItemChecked raises ItemCheck for each item, so the remembered arrays are updated as
		/// well as the display.
		/// </summary>
		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				for(int i=0; i<clbAvailableSignals.Items.Count; i++)
					clbAvailableSignals.SetItemChecked(i, true);

				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Unchecks every visible signal, which also clears their remembered states through
		/// ItemCheck.
		/// </summary>
		private void btnClearAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				for(int i=0; i<clbAvailableSignals.Items.Count; i++)
					clbAvailableSignals.SetItemChecked(i, false);

				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Refreshes the button states when a click changes the selected row. ItemCheck itself does
		/// not call UpdateControls.
		/// </summary>
		private void clbAvailableSignals_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Calls the base first, then enables each editing control only when a filter exists.
		/// Example: with 5 signals listed and all 5 checked, Select All is disabled and Clear All
		/// is enabled. Add needs a highlighted calculation and a checked signal, while Add All
		/// needs only a non-empty calculation list and a checked signal.
		/// </summary>
		protected override void UpdateControls()
		{
			try
			{
				base.UpdateControls();

				cmbCalculationType.Enabled = Filter != null;
				cmbCalculationGroup.Enabled = Filter != null;
				cmbCalculationSignal.Enabled = Filter != null;
				lstAvailableCalculations.Enabled = Filter != null;

				cmbSignalType.Enabled = Filter != null;
				btnSelectAll.Enabled = clbAvailableSignals.CheckedItems.Count < clbAvailableSignals.Items.Count && Filter != null;
				btnClearAll.Enabled = clbAvailableSignals.CheckedItems.Count > 0 && Filter != null;
				clbAvailableSignals.Enabled = Filter != null;
				
				btnAdd.Enabled = (lstAvailableCalculations.SelectedItems.Count > 0) && clbAvailableSignals.CheckedItems.Count > 0 && Filter != null;
				btnAddAll.Enabled = (lstAvailableCalculations.Items.Count > 0) && clbAvailableSignals.CheckedItems.Count > 0 && Filter != null;
				btnRemove.Enabled = (lsvCalculationsInFilter.SelectedItems.Count > 0) && Filter != null;
				btnRemoveAll.Enabled = (lsvCalculationsInFilter.Items.Count > 0) && Filter != null;
				// Short-circuit evaluation keeps Filter.Calculations from being read while Filter
				// is null.
				btnProperties.Enabled = Filter != null && Filter.Calculations.Count > 0;

				UpdateStatus();
			}

			catch(InvalidCastException) {}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Prompts the user until at least one signal is checked.
		/// </summary>
		private void UpdateStatus()
		{
			try
			{
				if(clbAvailableSignals.CheckedItems.Count <= 0)
					statusBar.Text = "Please check the signals to add to the calculation set.";
				else
					statusBar.Text = "Ready";
			}

			catch(InvalidCastException) {}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Shared handler for the type, group and signal combos. It asks the catalogue for
		/// calculations matching all three current texts and shows each one's alias, falling back
		/// to the system name when the alias table has no entry. AddCalculation later maps the
		/// shown name back to the system name.
		/// </summary>
		private void UpdateAvailableCalculations(object sender, System.EventArgs e)
		{
			try
			{
				ArrayList alCalculations = Calculations.GetCalculations(cmbCalculationType.Text, cmbCalculationGroup.Text, cmbCalculationSignal.Text, true);

				// Clearing the list also drops the current selection, which is why UpdateControls
				// runs afterwards.
				lstAvailableCalculations.Items.Clear();

				for(int i=0; i<alCalculations.Count; i++)
				{
					string strName = alCalculations[i].ToString();
					CCalculationAlias calculationAlias = Calculations.Alias.Find(strName);

					if(calculationAlias != null)
						strName = calculationAlias.Alias;

					lstAvailableCalculations.Items.Add(strName);
				}

				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Keeps Add enabled only while a calculation is highlighted.
		/// </summary>
		private void lstAvailableCalculations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Keeps Remove enabled only while a filter row is highlighted.
		/// </summary>
		private void lsvCalculationsInFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Empties both the list view and the filter's calculations and marks the definition
		/// modified, even when both were already empty.
		/// </summary>
		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				lsvCalculationsInFilter.Items.Clear();
				Filter.Calculations.Clear();
				Modified = true;
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		private void btnProperties_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
                                // Global properties are refreshed on the filter's calculations
                                // before they are handed to the dialog.
                                Filter.Calculations.RefreshGlobalProperties();
				CFilterPropertiesForm filterPropertiesForm = new CFilterPropertiesForm(Icon, Filter.Calculations, Calculations, Units);
				
                                // Only OK replaces Filter.Calculations with the dialog's
                                // collection and rebuilds the rows, so aliases shown reflect any
                                // changes. Cancel leaves the filter untouched.
                                if (filterPropertiesForm.ShowDialog(this) == DialogResult.OK)
				{
					Filter.Calculations = filterPropertiesForm.Calculations;
					UpdateFilter();
					Modified = true;
				}
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			// Placed after the catch so the wait cursor is cleared on every path.
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Sorts the rows by the clicked column. A repeat click on the same column flips the
		/// direction, and a different column starts ascending. Because m_column starts at 0 with
		/// Ascending, the first click on the Calculation column sorts descending. After that, a
		/// click on Signal sorts ascending.
		/// </summary>
		private void lsvCalculationsInFilter_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				// A new sorter is made on each click, carrying the column and direction chosen
				// below.
				CFilterCalculationsListViewSorter lvs = new CFilterCalculationsListViewSorter();

				if(e.Column == m_column)
				{
					if(m_sortOrder == SortOrder.Ascending)
						m_sortOrder = SortOrder.Descending;
					else
						m_sortOrder = SortOrder.Ascending;
				}
				else
					m_sortOrder = SortOrder.Ascending;

				// Save the number of the column selected.
				m_column = e.Column;

				// Set the sorting column and order, and then sort.
				lvs.CurrentColumn = e.Column;
				lvs.Order = m_sortOrder;
				lsvCalculationsInFilter.ListViewItemSorter = lvs;
				lsvCalculationsInFilter.Sort();
			}

			catch(Exception err)
			{
				System.Windows.Forms.MessageBox.Show(   "Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.Message + "\n" +
					err.StackTrace,
					"Exception Caught.",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Records the pending check state, e.NewValue, because ItemCheck fires before the change
		/// is applied. The state goes into the array for the signal's family, keyed by its number
		/// minus one, so a later rebuild of the list restores it. Names with no known prefix are
		/// not recorded.
		/// </summary>
		private void clbAvailableSignals_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				string signal = clbAvailableSignals.Items[e.Index].ToString();

				if(signal.StartsWith("Crankshaft"))
				{
					int n = int.Parse(signal.Replace("Crankshaft", ""));
					abCrankshafts[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("Cylinder"))
				{
					int n = int.Parse(signal.Replace("Cylinder", ""));
					abCylinders[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("Encoder"))
				{
					int n = int.Parse(signal.Replace("Encoder", ""));
					abEncoders[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal == "EA")
					bEngine = e.NewValue == CheckState.Checked;

				else if(signal.StartsWith("ExhaustManifold"))
				{
					int n = int.Parse(signal.Replace("ExhaustManifold", ""));
					abExhaustManifolds[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("FiringIndicator"))
				{
					int n = int.Parse(signal.Replace("FiringIndicator", ""));
					abFiringIndicators[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("Generic"))
				{
					int n = int.Parse(signal.Replace("Generic", ""));
					abGenerics[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("IgnitionCoil"))
				{
					int n = int.Parse(signal.Replace("IgnitionCoil", ""));
					abIgnitionCoils[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("Injector"))
				{
					int n = int.Parse(signal.Replace("Injector", ""));
					abInjectors[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("IntakeManifold"))
				{
					int n = int.Parse(signal.Replace("IntakeManifold", ""));
					abIntakeManifolds[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("Needle"))
				{
					int n = int.Parse(signal.Replace("Needle", ""));
					abNeedles[n-1] = e.NewValue == CheckState.Checked;
				}
				else if(signal.StartsWith("SlowInput"))
				{
					int n = int.Parse(signal.Replace("SlowInput", ""));
					abSlowInputs[n-1] = e.NewValue == CheckState.Checked;
				}
			}

			catch(Exception err)
			{
				// A failed parse or an index outside the family's array ends up here. The check
				// change itself still takes effect in the list.
				System.Windows.Forms.MessageBox.Show(this,
					"Please copy this information and report this incident to Contoso Instruments Ltd.\n\n" + 
					"" +
					err.ToString(),
					"Exception Caught!",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
	}
}
