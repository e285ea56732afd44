/*
 * Shows the stored action sets in a list-style form built on CAvailableDefinitionsForm and keeps
 * the shared collections only to hand them to the editor. ShowDefinitions opens
 * CActionSetDefinitionForm on the current selection, writes the whole collection to an XML file
 * after the dialog closes, and then selects the name of the set that was edited. LoadDefinition
 * fills lsvItems with the action names of the chosen set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.FileIO;

namespace QUATETRA.ActionSets
{
	/// <summary>
	/// Summary description for CAvailableActionSetsForm.
	/// </summary>
	public class CAvailableActionSetsForm : CAvailableDefinitionsForm
	{
        /// <summary>
        /// Held only so they can be passed to CActionSetDefinitionForm.
        /// </summary>
        private CActionReferenceCollection m_actionReferences;
        private CFilterCollection m_filters;
        private CCalculations m_calculations;
        private CUnits m_units;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The icon goes to the base constructor and is also set here. Each null collection shows a
		/// system error and calls Close, and the remaining checks still run.
		/// </summary>
		public CAvailableActionSetsForm(System.Drawing.Icon icon, CActionSetCollection actionSets, CActionReferenceCollection actionReferences, CFilterCollection filters, CCalculations calculations, CUnits units) : base(icon)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            //Icon
            if ( icon != null )
                this.Icon = icon;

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
                MessageBox.Show(this, "CActionReferenceCollecition: Null reference passed", "System Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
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
            this.SuspendLayout();
            // 
            // lsvItems
            // 
            this.lsvItems.Visible = true;
            // 
            // lsvchItem
            // 
            this.lsvchItem.Text = "Action";
            // 
            // CAvailableActionsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 473);
            this.Name = "CAvailableActionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Available ActionSets";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Typed view over the base class's Definitions; the cast fails if the base holds another
        /// collection type.
        /// </summary>
        public CActionSetCollection ActionSets
        {
            get { return (CActionSetCollection)Definitions ;}
            set { Definitions = (CDefinitionCollection)value; }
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

        protected override void ShowDefinitions()
        {
            // The editor is built before the lookup; when the selection names no stored set, it
            // keeps the set it chose in its own constructor.
            CActionSetDefinitionForm actionSetDefinitionForm = new CActionSetDefinitionForm(this.Icon, this.ActionSets, this.ActionReferences, this.Filters, this.Calculations, this.Units);
            CActionSet actionSet = this.ActionSets.Find(SelectedDefinition);
            if ( actionSet != null )
                actionSetDefinitionForm.ActionSet = actionSet;

            // The save runs after the dialog closes, whatever its result. The file name is
            // appended directly to CPPPSystem32Path's Path, so that path must already end with a
            // separator.
            actionSetDefinitionForm.ShowDialog(this);

            this.ActionSets.Save(new CPPPSystem32Path().Path + "QUATETRA.ActionSets.xml");
            // Selects the edited set's name, which is only in the collection if the editor's
            // SaveDefinition ran.
            SelectedDefinition = actionSetDefinitionForm.ActionSet.Name;            
        }

        /// <summary>
        /// An unknown name returns before the list is cleared, so the previous contents stay on
        /// screen.
        /// </summary>
        protected override void LoadDefinition(string strDefinition)
		{
			CActionSet actionSet = this.ActionSets.Find(strDefinition);
			if (actionSet == null) return;

			// Update the list view with the actions
			lsvItems.Items.Clear();
			for (int i = 0; i < actionSet.Actions.Count; i++)
				lsvItems.Items.Add(actionSet.Actions[i].Name);
		}
    }
}
