/*
 * Runs a dialog that edits one action set, with the actions that can still be added on the left
 * and the actions already in the set on the right. The constructor stores the shared collections,
 * and the ActionSet property wraps whatever it is given in a new CActionSet built with the action
 * references. Edits go to that object until SaveDefinition adds it to ActionSets. The add and
 * remove handlers keep ActionSet.Actions and lstActionsInSet aligned index for index. After a
 * change, the available list is rebuilt so that it hides names already in the set unless that
 * action allows multiples. The Properties button hands the action list to CActionPropertiesForm
 * and takes back its result on OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Calculations;
using QUATETRA.Filters;
using QUATETRA.Units;

namespace QUATETRA.ActionSets
{
	/// <summary>
	/// Summary description for CActionSetDefinitionForm.
	/// </summary>
	public class CActionSetDefinitionForm : CDefinitionForm
	{
        /// <summary>
        /// Collections passed to the constructor; filters, calculations and units are only passed
        /// on to the properties dialog.
        /// </summary>
        private CActionReferenceCollection m_actionReferences;
        private CFilterCollection m_filters;
        private CCalculations m_calculations;
        private CUnits m_units;

        private System.Windows.Forms.Button btnProperties;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel pnlCenter;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.ListBox lstAvailableActions;
        private System.Windows.Forms.ListBox lstActionsInSet;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.Label lblAvailableActions;
        private System.Windows.Forms.Label lblSelectedActions;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CActionSetDefinitionForm(System.Drawing.Icon icon, CActionSetCollection actionSets, CActionReferenceCollection actionReferences, CFilterCollection filters, CCalculations calculations, CUnits units)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            //Icon
            if ( icon != null )
                this.Icon = icon;

            // Each null argument shows a system error and calls Close, and construction then
            // carries on to the next check.
            if (actionSets != null)
                this.ActionSets = actionSets;
            else
            {
                MessageBox.Show(this, "CActionSetCollection: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
            }

            if (actionReferences != null)
                this.ActionReferences = actionReferences;
            else
            {
                MessageBox.Show(this, "CActionReferenceCollection: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
            }

            if (filters != null)
                this.Filters = filters;
            else
            {
                MessageBox.Show(this, "CFilterCollection: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
            }

            if (calculations != null)
                this.Calculations = calculations;

            else
            {
                MessageBox.Show(this, "CCalcualtions: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
            }

            if (units != null)
                this.Units = units;
            else
            {
                MessageBox.Show(this, "CUnits: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                this.Close();
            }

            // The set is read from the base Definition; when there is none, editing starts from an
            // empty set. ActionReferences must already be assigned here because the ActionSet
            // setter uses it.
            if ( ActionSet == null )
                ActionSet = new CActionSet();

            UpdateDefinitions();

            // Cleared last so the form opens as unmodified whatever the setup steps above did.
            this.Modified = false;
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
            this.btnProperties = new System.Windows.Forms.Button();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.lblAvailableActions = new System.Windows.Forms.Label();
            this.lstAvailableActions = new System.Windows.Forms.ListBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnlCenter = new System.Windows.Forms.Panel();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lblSelectedActions = new System.Windows.Forms.Label();
            this.lstActionsInSet = new System.Windows.Forms.ListBox();
            this.grpCommands.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlCenter.SuspendLayout();
            this.pnlRight.SuspendLayout();
            // 
            // grpCommands
            // 
            this.grpCommands.Controls.Add(this.btnProperties);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Controls.SetChildIndex(this.btnProperties, 0);
            // 
            // txtDescription
            // 
            this.txtDescription.Name = "txtDescription";
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.pnlRight);
            this.pnlDetails.Controls.Add(this.pnlCenter);
            this.pnlDetails.Controls.Add(this.splitter1);
            this.pnlDetails.Controls.Add(this.pnlLeft);
            this.pnlDetails.Name = "pnlDetails";
            // 
            // statusBar
            // 
            this.statusBar.Name = "statusBar";
            // 
            // btnProperties
            // 
            this.btnProperties.Location = new System.Drawing.Point(8, 156);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.TabIndex = 6;
            this.btnProperties.Text = "Properties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.lblAvailableActions);
            this.pnlLeft.Controls.Add(this.lstAvailableActions);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.DockPadding.Top = 24;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(200, 392);
            this.pnlLeft.TabIndex = 0;
            // 
            // lblAvailableActions
            // 
            this.lblAvailableActions.Location = new System.Drawing.Point(-1, 4);
            this.lblAvailableActions.Name = "lblAvailableActions";
            this.lblAvailableActions.Size = new System.Drawing.Size(92, 16);
            this.lblAvailableActions.TabIndex = 1;
            this.lblAvailableActions.Text = "Available Actions";
            // 
            // lstAvailableActions
            // 
            this.lstAvailableActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstAvailableActions.IntegralHeight = false;
            this.lstAvailableActions.Location = new System.Drawing.Point(0, 24);
            this.lstAvailableActions.Name = "lstAvailableActions";
            this.lstAvailableActions.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstAvailableActions.Size = new System.Drawing.Size(200, 368);
            this.lstAvailableActions.TabIndex = 0;
            this.lstAvailableActions.DoubleClick += new System.EventHandler(this.btnAdd_Click);
            this.lstAvailableActions.SelectedIndexChanged += new System.EventHandler(this.lstAvailableActions_SelectedIndexChanged);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 392);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // pnlCenter
            // 
            this.pnlCenter.Controls.Add(this.btnRemoveAll);
            this.pnlCenter.Controls.Add(this.btnRemove);
            this.pnlCenter.Controls.Add(this.btnAddAll);
            this.pnlCenter.Controls.Add(this.btnAdd);
            this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlCenter.Location = new System.Drawing.Point(208, 0);
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Size = new System.Drawing.Size(108, 392);
            this.pnlCenter.TabIndex = 2;
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Location = new System.Drawing.Point(4, 112);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(96, 23);
            this.btnRemoveAll.TabIndex = 3;
            this.btnRemoveAll.Text = "<<-- Remove All";
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(4, 84);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(96, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "<-- Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAddAll
            // 
            this.btnAddAll.Location = new System.Drawing.Point(4, 52);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new System.Drawing.Size(96, 23);
            this.btnAddAll.TabIndex = 1;
            this.btnAddAll.Text = "Add All -->>";
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(4, 24);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(96, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add -->";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.lblSelectedActions);
            this.pnlRight.Controls.Add(this.lstActionsInSet);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRight.DockPadding.Top = 24;
            this.pnlRight.Location = new System.Drawing.Point(316, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(300, 392);
            this.pnlRight.TabIndex = 4;
            // 
            // lblSelectedActions
            // 
            this.lblSelectedActions.Location = new System.Drawing.Point(-3, 4);
            this.lblSelectedActions.Name = "lblSelectedActions";
            this.lblSelectedActions.Size = new System.Drawing.Size(92, 16);
            this.lblSelectedActions.TabIndex = 2;
            this.lblSelectedActions.Text = "Selected Actions";
            // 
            // lstActionsInSet
            // 
            this.lstActionsInSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstActionsInSet.IntegralHeight = false;
            this.lstActionsInSet.Location = new System.Drawing.Point(0, 24);
            this.lstActionsInSet.Name = "lstActionsInSet";
            this.lstActionsInSet.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstActionsInSet.Size = new System.Drawing.Size(300, 368);
            this.lstActionsInSet.TabIndex = 0;
            this.lstActionsInSet.DoubleClick += new System.EventHandler(this.btnRemove_Click);
            this.lstActionsInSet.SelectedIndexChanged += new System.EventHandler(this.lstActionsInSet_SelectedIndexChanged);
            // 
            // CActionSetDefinitionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(717, 498);
            this.Name = "CActionSetDefinitionForm";
            this.Text = "ActionSet Definitions";
            this.Load += new System.EventHandler(this.CActionSetDefinitionForm_Load);
            this.grpCommands.ResumeLayout(false);
            this.pnlDetails.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlCenter.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Typed view over the base class's DefinitionCollection; the cast fails if the base holds
        /// another collection type.
        /// </summary>
        public CActionSetCollection ActionSets
        {
            get { return (CActionSetCollection)DefinitionCollection;}
            set { DefinitionCollection = (CDefinitionCollection)value;}
        }

        /// <summary>
        /// The getter casts the base Definition, while the setter wraps the value in a new
        /// CActionSet with the action references before storing it.
        /// </summary>
        public CActionSet ActionSet
        {
            get { return (CActionSet)Definition;}
            set { Definition = new CActionSet(value, this.ActionReferences);}
        }

        private CActionReferenceCollection ActionReferences
        {
            get{ return m_actionReferences; }
            set{ m_actionReferences = value; }
        }

        private CFilterCollection Filters
        {
            get { return m_filters; }
            set { m_filters = value;}
        }

        private CCalculations Calculations 
        {
            get { return m_calculations; }
            set { m_calculations = value;}
        }

        private CUnits Units
        {
            get { return m_units; }
            set { m_units = value; }
        }

        /// <summary>
        /// Refreshes the references and rebuilds the available list from scratch. If the set
        /// already holds "X" with AllowMultiple false, X is left out; if AllowMultiple is true, X
        /// stays listed.
        /// </summary>
        private void UpdateAvailableActions()
        {
            this.ActionReferences.Refresh();
            
            lstAvailableActions.Items.Clear();
            for ( int i = 0; i < ActionReferences.Count; i ++ )
            {   
                bool bValid = true; //Assume we can use it, only reset to false if action is already is the list and multiples not allowed
                // AllowMultiple is taken from the instance found in the set, not from the
                // reference.
                if ( ActionSet.Actions.Exists(ActionReferences[i].Name) )
                    bValid = ((CAction)(ActionSet.Actions.Find(ActionReferences[i].Name))).AllowMultiple;

                if ( bValid )
                    lstAvailableActions.Items.Add(ActionReferences[i].Name); }

            // Runs after the rebuild because the list counts decide which buttons are enabled.
            UpdateControls(); 
        }

        /// <summary>
        /// Copies the description text and the chosen name onto the set, then adds it to the
        /// collection; what happens to an existing set of the same name is left to Add.
        /// </summary>
        protected override void SaveDefinition(string strName)
        {
            ActionSet.Description = txtDescription.Text;
            ActionSet.Name = strName;

            this.ActionSets.Add(ActionSet); 
        }

        protected override void NewDefinition()
        {
            ActionSet = new CActionSet();
            UpdateActionSet();
            UpdateAvailableActions();
        }

        /// <summary>
        /// A name that is not found falls back to a new empty set instead of keeping the previous
        /// one.
        /// </summary>
        protected override void LoadDefinition(string strName)
        {
            CActionSet actionSet = this.ActionSets.Find(strName);
            if ( actionSet == null ) { NewDefinition(); return; }

            this.ActionSet = new CActionSet(actionSet, this.ActionReferences); 

            UpdateActionSet();
            UpdateAvailableActions();
        }

        /// <summary>
        /// Fills the right list in the same order as ActionSet.Actions, so a list index is also an
        /// action index, which btnRemove_Click relies on.
        /// </summary>
        private void UpdateActionSet()
        {
            txtDescription.Text = ActionSet.Description;
           
            lstActionsInSet.Items.Clear();
            for ( int i = 0; i < ActionSet.Actions.Count; i ++ )
                lstActionsInSet.Items.Add(ActionSet.Actions[i].Name);
        }

        private void CActionSetDefinitionForm_Load(object sender, System.EventArgs e)
        {
            UpdateAvailableActions();
        }

        /// <summary>
        /// Also handles double-clicks on the available list. Each selected name is added first, and
        /// pruning runs afterwards, so the selection is not disturbed while it is being read.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            for ( int i  = 0; i < lstAvailableActions.SelectedItems.Count; i++ )
                AddAction(lstAvailableActions.SelectedItems[i].ToString());

            //Remove duplicates in Available
            for ( int i = 0; i < ActionSet.Actions.Count; i++ )
            {
                // Removes a name from the available list once its added instance disallows
                // multiples; names whose actions allow multiples stay available.
                if ( lstAvailableActions.Items.Contains(ActionSet.Actions[i].Name) &&
                     !ActionSet.Actions[i].AllowMultiple )
                     lstAvailableActions.Items.Remove(ActionSet.Actions[i].Name);
            }

            Modified = true; 
        }

        /// <summary>
        /// CreateAction returns null for an unavailable reference, which gets a warning and is
        /// skipped. Otherwise the name and the action are both appended at the end, keeping the two
        /// lists aligned.
        /// </summary>
        private void AddAction(string strName)
        {            
            CAction action = ActionReferences.CreateAction(strName);
            if ( action == null )
            {
                MessageBox.Show(this, "Action: " + strName + " is currently unavailable", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            lstActionsInSet.Items.Add(action.Name);
            ActionSet.Actions.Add(action);
        }

        /// <summary>
        /// Buttons need a set to be loaded. Add and Remove need a selection, the "All" buttons need
        /// a non-empty list, and Properties needs at least one action in the set.
        /// </summary>
        protected override void UpdateControls()
        {
            base.UpdateControls ();

            lstAvailableActions.Enabled = ActionSet != null;
            lstActionsInSet.Enabled     = ActionSet != null;

            btnAdd.Enabled       = lstAvailableActions.SelectedItems.Count > 0 && ActionSet != null;
            btnAddAll.Enabled    = lstAvailableActions.Items.Count > 0         && ActionSet != null;
            btnRemove.Enabled    = lstActionsInSet.SelectedItems.Count > 0     && ActionSet != null;
            btnRemoveAll.Enabled = lstActionsInSet.Items.Count > 0             && ActionSet != null;
            
            btnProperties.Enabled = ( ActionSet != null ) && ( ActionSet.Actions.Count > 0 );
        }

        /// <summary>
        /// Items are only pruned after the loop, so the index stays valid while every listed name
        /// is added.
        /// </summary>
        private void btnAddAll_Click(object sender, System.EventArgs e)
        {
            //Add everything
            for ( int i = 0; i < lstAvailableActions.Items.Count; i++ )
                AddAction(lstAvailableActions.Items[i].ToString());

            //Remove duplicates in Available
            for ( int i = 0; i < ActionSet.Actions.Count; i++ )
            {
                if ( lstAvailableActions.Items.Contains(ActionSet.Actions[i].Name) && 
                     !ActionSet.Actions[i].AllowMultiple )
                     lstAvailableActions.Items.Remove(ActionSet.Actions[i].Name);
            }

            Modified = true;
        }

        /// <summary>
        /// Also handles double-clicks on the set list. Selected indices are walked from highest to
        /// lowest: with 1 and 3 selected, 3 is removed first, so index 1 still points at the same
        /// item.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            for ( int i = lstActionsInSet.SelectedItems.Count - 1; i >= 0; i-- )
            {
                // The action and its list entry are removed at the same index so both lists stay
                // aligned.
                ActionSet.Actions.Delete(lstActionsInSet.SelectedIndices[i]);
                lstActionsInSet.Items.RemoveAt(lstActionsInSet.SelectedIndices[i]);
                UpdateAvailableActions();
            }
            
            Modified = true;
        }

        private void lstAvailableActions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Clears both lists together, then rebuilds the available list so names hidden as
        /// no-multiple entries reappear.
        /// </summary>
        private void btnRemoveAll_Click(object sender, System.EventArgs e)
        {
            lstActionsInSet.Items.Clear();
            ActionSet.Actions.Clear();
            UpdateAvailableActions();
            
            Modified = true; 
        }

        private void lstActionsInSet_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateControls(); 
        }

        /// <summary>
        /// Opens the properties dialog on the selected action, or on the first one when nothing is
        /// selected. On OK the set's action list is replaced by the dialog's list; the cursor is
        /// restored whatever the result.
        /// </summary>
        private void btnProperties_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            CActionPropertiesForm actionPropertiesForm = new CActionPropertiesForm(this.Icon, ActionSet.Actions, this.ActionReferences, lstActionsInSet.SelectedIndex >= 0 ? lstActionsInSet.SelectedIndex : 0, this.Filters, this.Calculations, this.Units);
            if ( DialogResult.OK == actionPropertiesForm.ShowDialog(this) )
            {
                ActionSet.Actions = actionPropertiesForm.Actions;
                this.Modified = true;
            }
            this.Cursor = Cursors.Default;
        }
    }
}
