/*
 * A dialog that lists definitions by name and description on the left, leaves a protected item
 * list on the right for derived forms to fill, and reports the chosen name through
 * SelectedDefinition. Assigning Definitions rebuilds the list and reselects the remembered name,
 * or else the first row. Picking a row stores its text and passes it to LoadDefinition. The
 * Definitions button calls ShowDefinitions and then rebuilds the list. Both hooks do nothing here,
 * so derived forms override them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace QUATETRA.Common
{
	/// <summary>
	/// Summary description for AvailableDefinitionsForm.
	/// </summary>
	public class CAvailableDefinitionsForm : CForm
	{
		/// <summary>
		/// Set only through the Definitions property, so that every assignment also refreshes the
		/// list.
		/// </summary>
		private CDefinitionCollection m_definitions;		// A pointer to the definitions.
		/// <summary>
		/// Held by name, not by index, so it still finds its row after the list is rebuilt and
		/// re-sorted.
		/// </summary>
		private string m_strDefinition;						// The selected definition.

		private System.Windows.Forms.Panel pnlAll;
		protected System.Windows.Forms.ListView lsvItems;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.ListView lsvDefinitions;
		protected System.Windows.Forms.ColumnHeader lsvchItem;
		private System.Windows.Forms.ColumnHeader lsvvhName;
		private System.Windows.Forms.ColumnHeader lsvchDescription;
		private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnDefinitions;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="icon">The icon to use for the form.</param>
    public CAvailableDefinitionsForm(Icon icon) : base(icon)
		{
			//
			// Required for Windows Form Designer suppor
			//
			InitializeComponent();

      // Cancel is the default, so closing the form any way other than the OK button reports
      // Cancel.
      DialogResult = DialogResult.Cancel;
			SelectedDefinition = "";
			// SelectedDefinition is set first because this assignment calls UpdateDefinitions,
			// which compares row names against it; the list controls must already exist from
			// InitializeComponent.
			Definitions = new CDefinitionCollection();
		}//end of CAvailableDefinitionsForm(Icon icon)

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlAll = new System.Windows.Forms.Panel();
			this.lsvItems = new System.Windows.Forms.ListView();
			this.lsvchItem = new System.Windows.Forms.ColumnHeader();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.lsvDefinitions = new System.Windows.Forms.ListView();
			this.lsvvhName = new System.Windows.Forms.ColumnHeader();
			this.lsvchDescription = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnDefinitions = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.pnlAll.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnDefinitions);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(496, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 444);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnDefinitions, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 412);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 451);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(592, 22);
			// 
			// pnlAll
			// 
			this.pnlAll.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlAll.Controls.Add(this.lsvItems);
			this.pnlAll.Controls.Add(this.splitter1);
			this.pnlAll.Controls.Add(this.lsvDefinitions);
			this.pnlAll.Location = new System.Drawing.Point(4, 4);
			this.pnlAll.Name = "pnlAll";
			this.pnlAll.Size = new System.Drawing.Size(488, 440);
			this.pnlAll.TabIndex = 4;
			// 
			// lsvItems
			// 
			this.lsvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.lsvchItem});
			this.lsvItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lsvItems.FullRowSelect = true;
			this.lsvItems.Location = new System.Drawing.Point(284, 0);
			this.lsvItems.MultiSelect = false;
			this.lsvItems.Name = "lsvItems";
			this.lsvItems.Size = new System.Drawing.Size(204, 440);
			this.lsvItems.TabIndex = 2;
			this.lsvItems.View = System.Windows.Forms.View.Details;
			// 
			// lsvchItem
			// 
			this.lsvchItem.Text = "Items";
			this.lsvchItem.Width = 200;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(276, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 440);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// lsvDefinitions
			// 
			this.lsvDefinitions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.lsvvhName,
																							this.lsvchDescription});
			this.lsvDefinitions.Dock = System.Windows.Forms.DockStyle.Left;
			this.lsvDefinitions.FullRowSelect = true;
			this.lsvDefinitions.HideSelection = false;
			this.lsvDefinitions.Location = new System.Drawing.Point(0, 0);
			this.lsvDefinitions.MultiSelect = false;
			this.lsvDefinitions.Name = "lsvDefinitions";
			this.lsvDefinitions.Size = new System.Drawing.Size(276, 440);
			this.lsvDefinitions.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lsvDefinitions.TabIndex = 0;
			this.lsvDefinitions.View = System.Windows.Forms.View.Details;
			this.lsvDefinitions.SelectedIndexChanged += new System.EventHandler(this.lsvDefinitions_SelectedIndexChanged);
			// 
			// lsvvhName
			// 
			this.lsvvhName.Text = "Name";
			this.lsvvhName.Width = 100;
			// 
			// lsvchDescription
			// 
			this.lsvchDescription.Text = "Description";
			this.lsvchDescription.Width = 170;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 384);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnDefinitions
			// 
			this.btnDefinitions.Location = new System.Drawing.Point(6, 16);
			this.btnDefinitions.Name = "btnDefinitions";
			this.btnDefinitions.Size = new System.Drawing.Size(80, 24);
			this.btnDefinitions.TabIndex = 2;
			this.btnDefinitions.Text = "&Definitions...";
			this.btnDefinitions.Click += new System.EventHandler(this.btnDefinitions_Click);
			// 
			// CAvailableDefinitionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 473);
			this.Controls.Add(this.pnlAll);
			this.Name = "CAvailableDefinitionsForm";
			this.Text = "Available Definitions";
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.Controls.SetChildIndex(this.pnlAll, 0);
			this.grpCommands.ResumeLayout(false);
			this.pnlAll.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

    /// <summary>
    /// A pointer to the CDefinitionCollection being represented.
    /// </summary>
    protected CDefinitionCollection Definitions
		{
			get
			{
				return m_definitions;
			}//end of get

			set
			{
				m_definitions = value;
        UpdateDefinitions();
      }//end of set
		}//end of Definitions

    /// <summary>
    /// Updates the definitions form.
    /// </summary>
    private void UpdateDefinitions()
		{
      if(lsvDefinitions.SelectedItems.Count > 0)
				lsvDefinitions.SelectedItems[0].ToString();
			
			// Rows come from the collection each time, so list edits that were not made to the
			// collection are lost.
			lsvDefinitions.Items.Clear();
			for(int j = 0; j < Definitions.Count; j++)
			{
				ListViewItem item = new ListViewItem(Definitions[j].Name);
				item.SubItems.Add(Definitions[j].Description);
				lsvDefinitions.Items.Add(item);
			}

			// The list sorts ascending, so row indexes need not match collection indexes; matching
			// is by text.
			for(int j = 0; j < lsvDefinitions.Items.Count; j++)
			{
				if(lsvDefinitions.Items[j].Text == SelectedDefinition)
				{
					lsvDefinitions.Items[j].Selected = true;
					return;
				}
			}

			// With no match, the alphabetically first row is chosen; an empty collection leaves
			// nothing selected.
			if(lsvDefinitions.Items.Count > 0)
				lsvDefinitions.Items[0].Selected = true;
		}//end of UpdateDefinitions()


    /// <summary>
    /// Updates the controls.
    /// </summary>
    protected void UpdateControls()
    {
    }//end of UpdateControls()


    private void lsvDefinitions_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string strSelected = "";
      for(int j = 0; j < lsvDefinitions.Items.Count; j++)
      {
        if(lsvDefinitions.Items[j].Selected)
        {
          strSelected = lsvDefinitions.Items[j].Text;
					break;
        }
      }
      // No selected row, or a row with empty text, keeps the previous SelectedDefinition and loads
      // nothing.
      if(strSelected == "")
        return;

      SelectedDefinition = strSelected;
      LoadDefinition(SelectedDefinition);
    }//end of lsvDefinitions_SelectedIndexChanged(object sender, System.EventArgs e)

    /// <summary>
    /// Hook called with each newly selected name; the base form does nothing with it.
    /// </summary>
    protected virtual void LoadDefinition(string strDefinition)
    {
    }
    
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.OK;
      this.Close();
    }//end of btnOK_Click(object sender, System.EventArgs e)

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      this.Close();
    }//end of btnCancel_Click(object sender, System.EventArgs e)

    private void btnDefinitions_Click(object sender, System.EventArgs e)
    {
      ShowDefinitions();
      // The rebuild shows any changes made to the collection inside ShowDefinitions, and restores
      // the prior selection by name if it still exists.
      UpdateDefinitions();
    }//end of btnDefinitions_Click(object sender, System.EventArgs e)

    /// <summary>
    /// Shows the definitions form. This method is to be overriden.
    /// </summary>
    protected virtual void ShowDefinitions()
		{
		}//end of ShowDefinitions()

    /// <summary>
    /// A property set to the definition selected in the list.
    /// </summary>
    public string SelectedDefinition
    {
      get
      {
        return m_strDefinition;
      }//end of get

      set
      {
        m_strDefinition = value;
      }//end of set
    }//end of SelectedDefinition
  }//end of CAvailableDefinitionsForm
}//end of namespace
