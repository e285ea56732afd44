/*
 * Edits a calculation set's properties in a dialog: global properties on the General tab, and
 * per-calculation specific and global properties on the Specific tab, each shown in a spreadsheet
 * grid. The Calculations setter keeps the passed collection as the committed state and builds a
 * working copy from it, and the grid edits, validation and Form-button actions change that copy.
 * Apply, which OK also calls, builds a new collection from the copy and assigns it back through
 * Calculations, which rebuilds the copy, the aliases and the list. The Modified flag drives the
 * Apply button, and m_bValidating stops Change events raised during the validation pass from being
 * handled a second time.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Engine;
using QUATETRA.Units;
using QUATETRA.Common;
using QUATETRA.Calculations;

namespace QUATETRA.Filters
{
    /// <summary>
    /// Modal dialog; after OK the caller reads the edited set from Calculations, which holds a new
    /// instance and not the collection passed to the constructor.
    /// </summary>
    public class CFilterPropertiesForm : System.Windows.Forms.Form
    {
        #region Private Member Variables
        /// <summary>
        /// True once an accepted edit has changed the working copy; reset by Apply and at the end
        /// of construction.
        /// </summary>
        private bool m_bModified;
        /// <summary>
        /// Committed state returned by Calculations; it is replaced, not mutated, on each Apply.
        /// </summary>
        private CCalculationCollection m_originalCalculations;
        /// <summary>
        /// Working copy that all edits go to; rebuilt from the committed state each time
        /// Calculations is set.
        /// </summary>
        private CCalculationCollection m_calculationsCopy;
        private CCalculations m_calculations;
        private CUnits m_units;
        /// <summary>
        /// Alias of the calculation to reselect after the list is refilled; empty means none, so
        /// the first entry is selected.
        /// </summary>
        private string m_strSelectedCalculation;

        #region "IDE generated controls"
        private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpSpecific;
		private System.Windows.Forms.ListBox lstAvailableCalculations;
		private System.Windows.Forms.Splitter splVertical;
		private System.Windows.Forms.Panel pnlProperties;
		private System.Windows.Forms.Panel pnlGlobalProperties;
		private System.Windows.Forms.Splitter splHorizontal;
		private System.Windows.Forms.Panel pnlSpecificProperties;
		private AxFPSpread.AxvaSpread axvaSpecificProperties;
		private System.Windows.Forms.Button btnFormula;
		private System.Windows.Forms.Button btnTable;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private AxFPSpread.AxvaSpread axvaSpecificGlobalProperties;
		private System.Windows.Forms.TabPage tpGlobal;
		private System.Windows.Forms.Panel pnlGlobal;
		private AxFPSpread.AxvaSpread axvaGlobalProperties;
		private System.ComponentModel.Container components = null;
        #endregion
        /// <summary>
        /// Set while Properties_Validating writes cells, so Properties_Change ignores the Change
        /// events those writes raise.
        /// </summary>
        private bool m_bValidating;
        #endregion  //Private Member Variables

        #region Constructors
        public CFilterPropertiesForm(Icon icon, CCalculationCollection calculations, CCalculations calculationsComponent, CUnits units)
        {
            try
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                // Must be set before Calculations is assigned, because that setter refills the
                // list and UpdateCalculations compares against this value.
                this.m_strSelectedCalculation = "";

                if (icon != null)
                {
                    this.Icon = icon;
                }

                if (calculationsComponent != null)
                {
                    // CalculationsComponent has to be set before Calculations: the copy
                    // constructor receives it and RefreshAlias looks aliases up through it.
                    this.CalculationsComponent = calculationsComponent;
                }
                else
                {
                    MessageBox.Show(this, "CCalcualtions: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }

                if (units != null)
                {
                    this.Units = units;
                }
                else
                {
                    MessageBox.Show(this, "CUnits: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }

                if (calculations != null)
                {
                    this.Calculations = calculations;
                }
                else
                {
                    MessageBox.Show(this, "CCalculationCollection: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                }

                // Cancel is the default result, so closing the window by any route other than OK
                // reports Cancel.
                this.DialogResult = DialogResult.Cancel;
                // Fills the General grid from the copy's global properties; the Calculations
                // setter already filled it once, before the setter refreshed the copy's global
                // properties.
                UpdateProperties(this.axvaGlobalProperties, this.CalculationsCopy.GlobalProperties);
                // Clearing the flag also runs UpdateControls, which disables Apply until the first
                // accepted edit.
                this.Modified = false;
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }
        #endregion  //Constructors

        #region Member Properties
        public CCalculations CalculationsComponent
        {
            get
            {
                return this.m_calculations;
            }

            set
            {
                this.m_calculations = value;
            }
        }

        public CCalculationCollection Calculations
        {
            get
            {
                return this.m_originalCalculations;
            }

            // Assigning rebuilds everything that depends on the set: the copy, its aliases, its
            // global properties, the General grid and the calculation list.
            set
            {
                this.m_originalCalculations = value;
                this.CalculationsCopy = new CCalculationCollection(value, CalculationsComponent);

                // Aliases are applied to the copy only, so the list and FindAlias work on display
                // names while the committed collection is left unchanged.
                RefreshAlias();

                this.CalculationsCopy.RefreshGlobalProperties();
                // Runs a second time (the CalculationsCopy setter already ran it) so that the list
                // shows the aliases just set and the grid shows the refreshed global properties.
                this.UpdateCalculations();
            }
        }
        
        /// <summary>
        /// Gives each calculation in the copy its alias from the component's alias table, falling
        /// back to its own name, so every list entry has a display name.
        /// </summary>
        private void RefreshAlias()
        {
            for(int i=0; i<this.CalculationsCopy.Count; i++)
            {
                CCalculationAlias a = this.CalculationsComponent.Alias.Find(this.CalculationsCopy[i].Name);
                if(a != null)
                {
                    this.CalculationsCopy[i].Alias = a.Alias;
                }
                else
                {
                    this.CalculationsCopy[i].Alias = this.CalculationsCopy[i].Name;
                }
            }
        }

        private CCalculationCollection CalculationsCopy
        {
            get
            {
                return this.m_calculationsCopy;
            }

            // Assigning the copy immediately refills the General grid and the list from it.
            set
            {
                this.m_calculationsCopy = value;
                this.UpdateCalculations();
            }
        }

        public bool Modified
        {
            get
            {
                return this.m_bModified;
            }

            // Setting the flag also refreshes the button states through UpdateControls.
            set
            {
                this.m_bModified = value;
                UpdateControls();
            }
        }

        public CUnits Units
        {
            get
            {
                return this.m_units;
            }

            set
            {
                this.m_units = value;
            }
        }
        #endregion //Member Properties

        #region Member Methods
        /// <summary>
        /// Redraws the General grid and the list from the copy, then restores the selection.
        /// Selecting an item fires SelectedIndexChanged, which fills the two Specific grids. The
        /// list is sorted, so its order is alphabetical by alias and not the order of the
        /// collection.
        /// </summary>
        private void UpdateCalculations()
        {
            this.UpdateProperties(this.axvaGlobalProperties, this.CalculationsCopy.GlobalProperties);

            // BeginUpdate/EndUpdate suspend repainting while the list is cleared and refilled.
            this.lstAvailableCalculations.BeginUpdate();
            this.lstAvailableCalculations.Items.Clear();
            for(int i=0; i<this.CalculationsCopy.Count; i++)
            {
                this.lstAvailableCalculations.Items.Add(this.CalculationsCopy[i].Alias);
            }
            this.lstAvailableCalculations.EndUpdate();

            // Reselects the remembered alias when it is still listed; for example, after a merge
            // keeps alias "A", "A" stays selected instead of jumping to the first entry.
            if(this.m_strSelectedCalculation != "")
            {
                if(this.lstAvailableCalculations.Items.Contains(this.m_strSelectedCalculation) == true)
                {
                    this.lstAvailableCalculations.SelectedItem = this.m_strSelectedCalculation;
                    return;
                }
            }

            // With an empty copy nothing is selected and the Specific grids keep their previous
            // content.
            if(this.lstAvailableCalculations.Items.Count > 0)
            {
                this.lstAvailableCalculations.SelectedIndex = 0;
            }
        }
        #endregion  //Member Methods

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            if( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion  //Dispose

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CFilterPropertiesForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnTable = new System.Windows.Forms.Button();
			this.btnFormula = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpGlobal = new System.Windows.Forms.TabPage();
			this.pnlGlobal = new System.Windows.Forms.Panel();
			this.axvaGlobalProperties = new AxFPSpread.AxvaSpread();
			this.tpSpecific = new System.Windows.Forms.TabPage();
			this.pnlProperties = new System.Windows.Forms.Panel();
			this.pnlSpecificProperties = new System.Windows.Forms.Panel();
			this.axvaSpecificProperties = new AxFPSpread.AxvaSpread();
			this.splHorizontal = new System.Windows.Forms.Splitter();
			this.pnlGlobalProperties = new System.Windows.Forms.Panel();
			this.axvaSpecificGlobalProperties = new AxFPSpread.AxvaSpread();
			this.splVertical = new System.Windows.Forms.Splitter();
			this.lstAvailableCalculations = new System.Windows.Forms.ListBox();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpGlobal.SuspendLayout();
			this.pnlGlobal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axvaGlobalProperties)).BeginInit();
			this.tpSpecific.SuspendLayout();
			this.pnlProperties.SuspendLayout();
			this.pnlSpecificProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificProperties)).BeginInit();
			this.pnlGlobalProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificGlobalProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnApply,
																					this.btnCancel,
																					this.btnOK,
																					this.btnTable,
																					this.btnFormula});
			this.groupBox1.Location = new System.Drawing.Point(598, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(92, 372);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// btnApply
			// 
			this.btnApply.Location = new System.Drawing.Point(8, 16);
			this.btnApply.Name = "btnApply";
			this.btnApply.TabIndex = 5;
			this.btnApply.Text = "Apply";
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 344);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(8, 316);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnTable
			// 
			this.btnTable.Location = new System.Drawing.Point(8, 72);
			this.btnTable.Name = "btnTable";
			this.btnTable.TabIndex = 2;
			this.btnTable.Text = "Table";
			this.btnTable.Visible = false;
			// 
			// btnFormula
			// 
			this.btnFormula.Location = new System.Drawing.Point(8, 44);
			this.btnFormula.Name = "btnFormula";
			this.btnFormula.TabIndex = 1;
			this.btnFormula.Text = "Formula";
			this.btnFormula.Visible = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tpGlobal,
																					  this.tpSpecific});
			this.tabControl1.Location = new System.Drawing.Point(4, 4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(590, 368);
			this.tabControl1.TabIndex = 1;
			// 
			// tpGlobal
			// 
			this.tpGlobal.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.pnlGlobal});
			this.tpGlobal.Location = new System.Drawing.Point(4, 22);
			this.tpGlobal.Name = "tpGlobal";
			this.tpGlobal.Size = new System.Drawing.Size(582, 342);
			this.tpGlobal.TabIndex = 0;
			this.tpGlobal.Tag = "Global";
			this.tpGlobal.Text = "General";
			// 
			// pnlGlobal
			// 
			this.pnlGlobal.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.axvaGlobalProperties});
			this.pnlGlobal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGlobal.Location = new System.Drawing.Point(0, 0);
			this.pnlGlobal.Name = "pnlGlobal";
			this.pnlGlobal.Size = new System.Drawing.Size(582, 342);
			this.pnlGlobal.TabIndex = 0;
			// 
			// axvaGlobalProperties
			// 
			this.axvaGlobalProperties.ContainingControl = this;
			this.axvaGlobalProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axvaGlobalProperties.Location = new System.Drawing.Point(0, 0);
			this.axvaGlobalProperties.Name = "axvaGlobalProperties";
			this.axvaGlobalProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaGlobalProperties.OcxState")));
			this.axvaGlobalProperties.Size = new System.Drawing.Size(582, 342);
			this.axvaGlobalProperties.TabIndex = 1;
			this.axvaGlobalProperties.ClickEvent += new AxFPSpread._DSpreadEvents_ClickEventHandler(this.Properties_ClickEvent);
			this.axvaGlobalProperties.Change += new AxFPSpread._DSpreadEvents_ChangeEventHandler(this.Properties_Change);
			this.axvaGlobalProperties.ButtonClicked += new AxFPSpread._DSpreadEvents_ButtonClickedEventHandler(this.Properties_ButtonClicked);
			// 
			// tpSpecific
			// 
			this.tpSpecific.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.pnlProperties,
																					 this.splVertical,
																					 this.lstAvailableCalculations});
			this.tpSpecific.Location = new System.Drawing.Point(4, 22);
			this.tpSpecific.Name = "tpSpecific";
			this.tpSpecific.Size = new System.Drawing.Size(582, 342);
			this.tpSpecific.TabIndex = 1;
			this.tpSpecific.Tag = "Specific";
			this.tpSpecific.Text = "Specific";
			// 
			// pnlProperties
			// 
			this.pnlProperties.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.pnlSpecificProperties,
																						this.splHorizontal,
																						this.pnlGlobalProperties});
			this.pnlProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlProperties.Location = new System.Drawing.Point(144, 0);
			this.pnlProperties.Name = "pnlProperties";
			this.pnlProperties.Size = new System.Drawing.Size(438, 342);
			this.pnlProperties.TabIndex = 2;
			// 
			// pnlSpecificProperties
			// 
			this.pnlSpecificProperties.Controls.AddRange(new System.Windows.Forms.Control[] {
																								this.axvaSpecificProperties});
			this.pnlSpecificProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSpecificProperties.Location = new System.Drawing.Point(0, 0);
			this.pnlSpecificProperties.Name = "pnlSpecificProperties";
			this.pnlSpecificProperties.Size = new System.Drawing.Size(438, 202);
			this.pnlSpecificProperties.TabIndex = 2;
			// 
			// axvaSpecificProperties
			// 
			this.axvaSpecificProperties.ContainingControl = this;
			this.axvaSpecificProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axvaSpecificProperties.Location = new System.Drawing.Point(0, 0);
			this.axvaSpecificProperties.Name = "axvaSpecificProperties";
			this.axvaSpecificProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaSpecificProperties.OcxState")));
			this.axvaSpecificProperties.Size = new System.Drawing.Size(438, 202);
			this.axvaSpecificProperties.TabIndex = 0;
			this.axvaSpecificProperties.ClickEvent += new AxFPSpread._DSpreadEvents_ClickEventHandler(this.Properties_ClickEvent);
			this.axvaSpecificProperties.Validating += new System.ComponentModel.CancelEventHandler(this.Properties_Validating);
			this.axvaSpecificProperties.Change += new AxFPSpread._DSpreadEvents_ChangeEventHandler(this.Properties_Change);
			this.axvaSpecificProperties.ButtonClicked += new AxFPSpread._DSpreadEvents_ButtonClickedEventHandler(this.Properties_ButtonClicked);
			// 
			// splHorizontal
			// 
			this.splHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splHorizontal.Location = new System.Drawing.Point(0, 202);
			this.splHorizontal.Name = "splHorizontal";
			this.splHorizontal.Size = new System.Drawing.Size(438, 8);
			this.splHorizontal.TabIndex = 1;
			this.splHorizontal.TabStop = false;
			// 
			// pnlGlobalProperties
			// 
			this.pnlGlobalProperties.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.axvaSpecificGlobalProperties});
			this.pnlGlobalProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlGlobalProperties.Location = new System.Drawing.Point(0, 210);
			this.pnlGlobalProperties.Name = "pnlGlobalProperties";
			this.pnlGlobalProperties.Size = new System.Drawing.Size(438, 132);
			this.pnlGlobalProperties.TabIndex = 0;
			// 
			// axvaSpecificGlobalProperties
			// 
			this.axvaSpecificGlobalProperties.ContainingControl = this;
			this.axvaSpecificGlobalProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axvaSpecificGlobalProperties.Location = new System.Drawing.Point(0, 0);
			this.axvaSpecificGlobalProperties.Name = "axvaSpecificGlobalProperties";
			this.axvaSpecificGlobalProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axvaSpecificGlobalProperties.OcxState")));
			this.axvaSpecificGlobalProperties.Size = new System.Drawing.Size(438, 132);
			this.axvaSpecificGlobalProperties.TabIndex = 1;
			this.axvaSpecificGlobalProperties.ClickEvent += new AxFPSpread._DSpreadEvents_ClickEventHandler(this.Properties_ClickEvent);
			this.axvaSpecificGlobalProperties.Change += new AxFPSpread._DSpreadEvents_ChangeEventHandler(this.Properties_Change);
			// 
			// splVertical
			// 
			this.splVertical.Location = new System.Drawing.Point(136, 0);
			this.splVertical.Name = "splVertical";
			this.splVertical.Size = new System.Drawing.Size(8, 342);
			this.splVertical.TabIndex = 1;
			this.splVertical.TabStop = false;
			// 
			// lstAvailableCalculations
			// 
			this.lstAvailableCalculations.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstAvailableCalculations.IntegralHeight = false;
			this.lstAvailableCalculations.Location = new System.Drawing.Point(0, 0);
			this.lstAvailableCalculations.Name = "lstAvailableCalculations";
			this.lstAvailableCalculations.Size = new System.Drawing.Size(136, 342);
			this.lstAvailableCalculations.Sorted = true;
			this.lstAvailableCalculations.TabIndex = 0;
			this.lstAvailableCalculations.SelectedIndexChanged += new System.EventHandler(this.lstAvailableCalculations_SelectedIndexChanged);
			// 
			// CFilterPropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(692, 373);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1,
																		  this.groupBox1});
			this.Name = "CFilterPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "CalcSet Properties";
			this.groupBox1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpGlobal.ResumeLayout(false);
			this.pnlGlobal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axvaGlobalProperties)).EndInit();
			this.tpSpecific.ResumeLayout(false);
			this.pnlProperties.ResumeLayout(false);
			this.pnlSpecificProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificProperties)).EndInit();
			this.pnlGlobalProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axvaSpecificGlobalProperties)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion  //Component Designer generated code

        #region Event Handlers
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Commits the working copy before closing; sender and args are passed as null and are
            // not read by btnApply_Click.
            this.btnApply_Click(null, null);
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Leaves Calculations as last applied, so changes from an earlier Apply are kept even
            // though the dialog reports Cancel.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void lstAvailableCalculations_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Clearing the list fires this event with no selection, which is ignored here.
                if(this.lstAvailableCalculations.SelectedItem == null) return;

                CCalculation c = this.CalculationsCopy.FindAlias(this.lstAvailableCalculations.SelectedItem.ToString());
                if(c == null)
                {
                    // An alias with no matching calculation empties both Specific grids and leaves
                    // the remembered selection unchanged.
                    UpdateProperties(this.axvaSpecificProperties, null);
                    UpdateProperties(this.axvaSpecificGlobalProperties, null);
                    return;
                }

                this.m_strSelectedCalculation = this.lstAvailableCalculations.SelectedItem.ToString();

                UpdateProperties(this.axvaSpecificProperties, c.SpecificProperties);
                UpdateProperties(this.axvaSpecificGlobalProperties, c.GlobalProperties);

                // The selected calculation's global properties are shown locked in the lower grid;
                // the global values are edited on the General tab.
                LockSpreadsheet(this.axvaSpecificGlobalProperties);
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Selects the block from row 1, column 1 to the last row and column and sets Lock on the
        /// whole block; BlockMode is switched off afterwards so later Row/Col settings address
        /// single cells again.
        /// </summary>
        private void LockSpreadsheet(AxFPSpread.AxvaSpread sprSheet)
        {
            sprSheet.Row = 1;
            sprSheet.Row2 = sprSheet.MaxRows;
            sprSheet.Col = 1;
            sprSheet.Col2 = sprSheet.MaxCols;
            sprSheet.BlockMode = true;
            sprSheet.Lock = true;
            sprSheet.BlockMode = false;
        }

        /// <summary>
        /// Rebuilds a grid from a property collection, one row per property whose Display flag is
        /// set, with the name in column 1, the value in column 2, the unit in column 3 and the
        /// source in column 4. Because hidden properties get no row, a row number does not match a
        /// property index, so the handlers find properties by the name in column 1. A null
        /// collection leaves an empty grid.
        /// </summary>
        private void UpdateProperties(AxFPSpread.AxvaSpread sprSheet, CCalculationPropertyCollection properties)
        {
            sprSheet.MaxRows = 0;
            if(properties == null) return;
            
            for(int i=0; i<properties.Count; i++)
            {
                if(properties[i].Display == true)
                {
                    // Grows the grid one row at a time and points Row and Row2 at the new last
                    // row, so the block below colours just that row.
                    sprSheet.MaxRows++;
                    sprSheet.Row = sprSheet.MaxRows;
                    sprSheet.Row2 = sprSheet.MaxRows;
                    sprSheet.Col  = 1;
                    sprSheet.Col2 = sprSheet.MaxCols;
                    sprSheet.BlockMode = true;
                    sprSheet.BackColor = properties[i].DisplayColor;
                    sprSheet.BlockMode = false;

                    sprSheet.Col  = 1;
                    sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeStaticText;
                    sprSheet.Text = properties[i].Name;

                    sprSheet.Col = 3;
                    string strUnit = "";
                    // Without a unit type the stored display unit is shown as fixed text; with
                    // one, the unit cell becomes a combo box of the user's units for that type.
                    if(properties[i].UnitType == "")
                    {
                        strUnit = properties[i].DisplayUnit;
                        sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeStaticText;
                    }
                    else
                    {
                        sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeComboBox;
                    
                        ArrayList arrUnits = this.Units.GetUserUnits(properties[i].UnitType);
                        for(int j=arrUnits.Count-1; j>=0; j--)
                        {
                            sprSheet.TypeComboBoxString = arrUnits[j].ToString();
                        }

                        // Keeps the stored unit if the user list offers it, otherwise uses the
                        // default display unit for the type; if neither exists the unit stays
                        // empty and the cell shows "N/A".
                        if(arrUnits.Contains(properties[i].DisplayUnit) == true)
                        {
                            strUnit = properties[i].DisplayUnit;
                        }
                        else
                        {
                            CDisplayUnit du = this.Units.DisplayUnits.Find(properties[i].UnitType);
                            if(du != null)
                            {
                                strUnit = du.DisplayUnit;
                            }
                        }
                    }
                    if(strUnit == "")
                    {
                        sprSheet.Text = "N/A";
                    }
                    else
                    {
                        sprSheet.Text = strUnit;
                    }
                    // Writes the resolved unit back into the property, so a later conversion of
                    // this row uses the unit shown; an unresolved unit is stored as an empty
                    // string, not "N/A".
                    properties[i].DisplayUnit = strUnit;

                    sprSheet.Col = 2;
                    switch(properties[i].Type)
                    {
                        case CalculationPropertyTypes.Boolean:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeCheckBox;
                            sprSheet.TypeCheckCenter = true;
                            sprSheet.Text = properties[i].Value;
                            break;

                        case CalculationPropertyTypes.Choice:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeComboBox;
                            for(int j=properties[i].ValueList.Count-1; j>=0; j--)
                            {
                                sprSheet.TypeComboBoxString = properties[i].ValueList[j].ToString();
                            }
                            sprSheet.Text = properties[i].Value;
                            break;

                        case CalculationPropertyTypes.Float:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeEdit;

                            // Float values are stored in system units and converted to the row's
                            // unit for display; the change handlers convert them back with
                            // ConvertUserToSystem before validating.
                            sprSheet.Text = this.Units.ConvertSystemToUser(Double.Parse(properties[i].Value), strUnit).ToString();
                            break;

                        case CalculationPropertyTypes.Integer:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeEdit;
                            sprSheet.TypeHAlign = FPSpread.TypeHAlignConstants.TypeHAlignLeft;

                            sprSheet.Text = properties[i].Value;
                            break;

                        case CalculationPropertyTypes.String:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeEdit;
                            sprSheet.TypeHAlign = FPSpread.TypeHAlignConstants.TypeHAlignLeft;

                            sprSheet.Text = properties[i].Value;
                            break;

                        // Form properties are shown as a button labelled with the value; clicking
                        // it reaches Properties_ButtonClicked, which opens the property's own
                        // form.
                        case CalculationPropertyTypes.Form:
                            sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeButton;
                            sprSheet.TypeHAlign = FPSpread.TypeHAlignConstants.TypeHAlignCenter;

                            sprSheet.TypeButtonText = properties[i].Value;
                            break;
                    }

                    sprSheet.Col  = 4;
                    sprSheet.CellType = FPSpread.CellTypeConstants.CellTypeComboBox;
                    ArrayList arList = properties[i].GetSources();
                    for(int j=arList.Count-1; j>=0; j--)
                    {
                        sprSheet.TypeComboBoxString = arList[j].ToString();
                    }
                    // Column 4 offers the property's possible sources in a combo box and shows the
                    // current one.
                    sprSheet.Text = properties[i].Source.ToString();
                }
            }
        }

        private void Properties_ClickEvent(object sender, AxFPSpread._DSpreadEvents_ClickEvent e)
        {
            this.UpdateControls();
        }

        /// <summary>
        /// Enables Apply from the Modified flag, and enables Formula and Table only when the active
        /// row of the specific grid names a property of the selected calculation that allows them.
        /// </summary>
        private void UpdateControls()
        {
            this.btnApply.Enabled = this.Modified;

            this.btnFormula.Enabled = false;
            this.btnTable.Enabled = false;

            // Looks the calculation up by the list's selected index in the copy.
            CCalculation c = this.CalculationsCopy[this.lstAvailableCalculations.SelectedIndex];
            if(c == null) return;

            this.axvaSpecificProperties.Row = this.axvaSpecificProperties.ActiveRow;
            this.axvaSpecificProperties.Col = 1;

            // The property name is read from column 1 of the active row, since row numbers do not
            // match property indexes.
            CCalculationProperty p = c.SpecificProperties.Find(this.axvaSpecificProperties.Text);
            if(p == null) return;

            this.btnFormula.Enabled = p.AllowFormula;
            this.btnTable.Enabled = p.AllowTable;
        }

        /// <summary>
        /// Validates and stores an edited row. The row's name, value and unit are read back from
        /// the grid; the property is found by name in the selected calculation for the specific
        /// grid, or in the copy's global properties for the other grids. A value the property
        /// rejects is overwritten in the grid with the stored value.
        /// </summary>
        private void Properties_Change(object sender, AxFPSpread._DSpreadEvents_ChangeEvent e)
        {
            if(this.m_bValidating == true) return;

            AxFPSpread.AxvaSpread sprSheet = (AxFPSpread.AxvaSpread)sender;

            sprSheet.Row = e.row;
            sprSheet.Col = 1;
            string strProperty = sprSheet.Text;
            sprSheet.Col = 2;
            string strValue;
            // For a button cell the value is its caption; other cell types give their value as
            // Text.
            if(sprSheet.CellType == FPSpread.CellTypeConstants.CellTypeButton)
            {
                strValue = sprSheet.TypeButtonText;
            }
            else
            {
                strValue = sprSheet.Text;
            }
                    
            sprSheet.Col = 3;
            string strUnit = sprSheet.Text;

            CCalculationProperty p;
            CCalculation c = null;
            if(sender == this.axvaSpecificProperties)
            {
                c = this.CalculationsCopy.FindAlias(this.lstAvailableCalculations.SelectedItem.ToString());
                if(c == null) return;
                p = c.SpecificProperties.Find(strProperty);
            }
            else
            {
                p = this.CalculationsCopy.GlobalProperties.Find(strProperty);
            }
            if(p == null) return;

            // Numeric text is converted from the row's unit to system units before validation; for
            // text that Double.Parse rejects, such as a choice like "High", the exception is
            // swallowed and the raw text is validated and stored.
            string strTestValue = strValue;
            try
            {
                strTestValue = this.Units.ConvertUserToSystem(Double.Parse(strValue), strUnit).ToString();
            }
            catch{}

            if(p.Validate(strTestValue) == true)
            {
                p.Value = strTestValue;
                p.DisplayUnit = strUnit;
                this.Modified = true;
            }
            else
            {
                sprSheet.Col = 2;
                sprSheet.Text = p.Value;
            }

            // After a specific edit, looks for two entries in the copy with the selected alias:
            // the first is kept, and the second gets its input signals merged into the first and
            // is then deleted. With entries [X, A, A] and alias A, iParent is 1 and iChild is 2,
            // so entry 2's signals missing from entry 1 are added and entry 2 is removed.
            if((c != null) && (sender == this.axvaSpecificProperties))
            {
                int iParent = -1;
                for(int i=0; i<this.CalculationsCopy.Count; i++)
                {
                    if(this.CalculationsCopy[i].Alias == c.Alias)
                    {
                        iParent = i;
                        break;
                    }
                }

                int iChild = -1;
                // The search starts after iParent; if no first match was found it starts at 0,
                // finds nothing, and the merge below is skipped.
                for(int i=iParent+1; i<this.CalculationsCopy.Count; i++)
                {
                    if(this.CalculationsCopy[i].Alias == c.Alias)
                    {
                        iChild = i;
                        break;
                    }
                }

                if((iParent >= 0) && (iChild > iParent))
                {
                    for(int i=0; i<this.CalculationsCopy[iChild].InputSignals.Count; i++)
                    {
                        string strInputSignal = this.CalculationsCopy[iChild].InputSignals[i].ToString();
                        // Adds only the signals the first entry lacks, so a signal held by both
                        // entries appears once.
                        if(this.CalculationsCopy[iParent].InputSignals.Exists(strInputSignal) == false)
                        {
                            CTestObject o = new CTestObject();
                            o.Name = strInputSignal;

                            this.CalculationsCopy[iParent].InputSignals.Add(o);
                        }
                    }

                    this.CalculationsCopy.Delete(iChild);
                }

                // Remembers the alias so that the refreshed list reselects the same calculation.
                this.m_strSelectedCalculation = c.Alias;
                this.UpdateCalculations();
            }
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            // Commits a fresh collection built from the copy; the Calculations setter then builds
            // a new copy from it, so later edits do not reach the committed set before the next
            // Apply.
            this.Calculations = new CCalculationCollection(this.CalculationsCopy, this.CalculationsComponent);
            this.Modified = false;
        }

        /// <summary>
        /// Handles a click on a Form property's button by opening that property's form. For the
        /// General grid the owning calculation is the first in the copy whose global properties
        /// contain that name; for the specific grid it is the selected calculation. The property is
        /// given its calculation and the unit component before its form is shown.
        /// </summary>
        private void Properties_ButtonClicked(object sender, AxFPSpread._DSpreadEvents_ButtonClickedEvent e)
        {
            // Shows a wait cursor while the property form is opened; it is reset after the try
            // block.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                CCalculationProperty p;
                CCalculation c = null;

                if(sender == this.axvaGlobalProperties)
                {
                    this.axvaGlobalProperties.Row = e.row;
                    this.axvaGlobalProperties.Col = 1;
                    p = this.CalculationsCopy.GlobalProperties.Find(this.axvaGlobalProperties.Text);

                    for(int i=0; i<this.CalculationsCopy.Count; i++)
                    {
                        if(this.CalculationsCopy[i].GlobalProperties.Exists(p.Name) == true)
                        {
                            c = this.CalculationsCopy[i];
                            break;
                        }
                    }
                }
                else
                {
                    c = this.CalculationsCopy.FindAlias(this.lstAvailableCalculations.SelectedItem.ToString());
                    if(c == null) return;

                    this.axvaSpecificProperties.Row = e.row;
                    this.axvaSpecificProperties.Col = 1;
                    p = c.SpecificProperties.Find(this.axvaSpecificProperties.Text);
                }
                if(p == null) return;

                p.Calculation   = c;
                p.Units = this.Units;

                p.ShowForm(this, this.Icon);
            }
            catch (Exception err)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs when focus leaves the specific grid and re-validates every row from the top, in the
        /// same way as Properties_Change. At the first value the property rejects, that cell gets
        /// back the stored value and e.Cancel keeps focus in the grid.
        /// </summary>
        private void Properties_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Suppresses Properties_Change while this pass writes cells.
                this.m_bValidating = true;
                AxFPSpread.AxvaSpread sprSheet = (AxFPSpread.AxvaSpread)sender;
                for(int i=1; i<=sprSheet.MaxRows; i++)
                {
                    sprSheet.Row = i;
                    sprSheet.Col = 1;
                    string strProperty = sprSheet.Text;
                    sprSheet.Col = 2;
                    string strValue;
                    if(sprSheet.CellType == FPSpread.CellTypeConstants.CellTypeButton)
                    {
                        strValue = sprSheet.TypeButtonText;
                    }
                    else
                    {
                        strValue = sprSheet.Text;
                    }
                    
                    sprSheet.Col = 3;
                    string strUnit = sprSheet.Text;

                    CCalculationProperty p;
                    // Without a selected calculation the rows are looked up among the copy's
                    // global properties instead.
                    if((sender == this.axvaSpecificProperties) && (this.lstAvailableCalculations.SelectedItem != null))
                    {
                        CCalculation c = this.CalculationsCopy.FindAlias(this.lstAvailableCalculations.SelectedItem.ToString());
                        if(c == null)
                        {
                            this.m_bValidating = false;
                            return;
                        }
                        p = c.SpecificProperties.Find(strProperty);
                    }
                    else
                    {
                        p = this.CalculationsCopy.GlobalProperties.Find(strProperty);
                    }
                    // A row whose name matches no property ends the pass without checking the rows
                    // after it.
                    if(p == null)
                    {
                        this.m_bValidating = false;
                        return;
                    }

                    string strTestValue = strValue;
                    try
                    {
                        strTestValue = this.Units.ConvertUserToSystem(Double.Parse(strValue), strUnit).ToString();
                    }
                    catch{}

                    if(p.Validate(strTestValue) == true)
                    {
                        p.Value = strTestValue;
                        p.DisplayUnit = strUnit;
                        // Any accepted row marks the set modified, even when its value did not
                        // change.
                        this.Modified = true;
                    }
                    else
                    {
                        sprSheet.Col = 2;
                        sprSheet.Text = p.Value;
                        e.Cancel = true;
                        break;
                    }
                }
                this.m_bValidating = false;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Example Instruments, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion  //Event Handlers
    }
}
