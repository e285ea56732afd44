/*
 * Extends the shared definitions form to show filter definitions. LoadDefinition fills the list
 * with one row for each calculation and input-signal pair of the named filter. ShowDefinitions
 * opens the filter editor and saves the whole collection afterwards. A column click re-sorts the
 * rows. The calculations and units given to the constructor are kept for both paths, and the
 * filter collection is stored as the base class's definitions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Calculations;
using QUATETRA.Units;
using System.Collections.Generic;

namespace QUATETRA.Filters
	{
	public class CAvailableFiltersForm : CAvailableDefinitionsForm
		{
		private CCalculations m_calculations;
		private CUnits m_units;
		private System.Windows.Forms.ColumnHeader lsvchSignal;

		/// <summary>
		/// This is the column last sorted. It starts at 0, and m_sortOrder starts at
		/// SortOrder.None.
		/// </summary>
		private int m_column;
		System.Windows.Forms.SortOrder m_sortOrder;

		private System.ComponentModel.Container components = null;
        /// <summary>
        /// A null argument shows an error and calls Close, but checking goes on. Several messages
        /// can appear, and the valid arguments that follow are still stored.
        /// </summary>
        public CAvailableFiltersForm(Icon icon, CFilterCollection filters,
           CCalculations calculations, CUnits units)
            : base(icon)
        {
            InitializeComponent();
            if (filters != null)
            {
                this.Filters = filters;	
            }
            else
            {
                MessageBox.Show(this, "CFilterCollection: Null reference passed",
                                      "System Error",
                                      MessageBoxButtons.OK, 
                                      MessageBoxIcon.Error);
                this.Close();
            }
            if (calculations != null)
            {
                this.Calculations = calculations;	
            }
            else
            {
                MessageBox.Show(this, "CCalculations: Null reference passed",
                                      "System Error",
                                      MessageBoxButtons.OK, 
                                      MessageBoxIcon.Error);
                this.Close();
            }
            if (units != null)
            {
                this.Units = units;	
            }
            else
            {
                MessageBox.Show(this, "CUnits: Null reference passed",
                                      "System Error",
                                      MessageBoxButtons.OK, 
                                      MessageBoxIcon.Error);
                this.Close();
            }
        }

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
            this.lsvchSignal = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lsvItems
            // 
            this.lsvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lsvchSignal});
            this.lsvItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lsvItems.Visible = true;
            this.lsvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvItems_ColumnClick);
            // 
            // lsvchItem
            // 
            this.lsvchItem.Text = "Calculation";
            this.lsvchItem.Width = 100;
            // 
            // lsvchSignal
            // 
            this.lsvchSignal.Text = "Signal";
            this.lsvchSignal.Width = 100;
            // 
            // CAvailableFiltersForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 473);
            this.Name = "CAvailableFiltersForm";
            this.Text = "Available CalcSets";
            this.ResumeLayout(false);

		}
		#endregion

		public CFilterCollection Filters 
		{
			get 
			{
				// The base class keeps Definitions, and this property views it as a filter
				// collection.
				return (CFilterCollection) Definitions;
			}
			set 
			{
				Definitions = value;
			}
		}
		private CCalculations Calculations
		{
			get { return m_calculations;}
			set { m_calculations = value;}
		}
		private CUnits Units
		{
			get { return m_units;}
			set{ m_units = value;}
		}
		
		protected override void ShowDefinitions()
			{
			CFilterDefinitionForm f = new CFilterDefinitionForm(this.Icon,
				this.Filters, this.Calculations, this.Units);
			// If no filter matches, the editor opens without one assigned.
			CFilter filter = this.Filters.Find(SelectedDefinition);
            if (filter != null)
            {
                f.Filter = filter;
            }
			f.ShowDialog(this);
			// The collection is saved after the dialog closes, whatever the user chose, to a fixed
			// file name joined to the CPPPSystem32Path path.
			this.Filters.Save(new CPPPSystem32Path().Path + "QUATETRA.CalcSets.xml");
			// The selection is set to the name the editor's filter carries after the dialog.
			SelectedDefinition = f.Filter.Name;			
			}

		protected override void LoadDefinition(string strDefinition)
			{
			// An unknown name leaves the list as it was.
			CFilter filter = this.Filters.Find(strDefinition);
            if (filter == null)
            {
                return;
            }
			lsvItems.Items.Clear();
			Cursor = Cursors.WaitCursor;
			lsvItems.BeginUpdate();
			// There is one row for each input signal of each calculation. A calculation with three
			// signals gives three rows, and one with none gives no row.
			for (int i = 0; i < filter.Calculations.Count; i++)
				{
				for (int j = 0; j < filter.Calculations[i].InputSignals.Count; j++)
					{
					string strCalculationName = filter.Calculations[i].Name;
					// The alias is looked up on every inner pass and written back onto the
					// calculation. If there is no alias, the calculation's own name is used.
					CCalculationAlias alias = this.Calculations.Alias.Find(strCalculationName);
					if (alias != null)
					{
						filter.Calculations[i].Alias = alias.Alias;
					}
					else
					{
						filter.Calculations[i].Alias = strCalculationName;
					}
					ListViewItem newItem = new ListViewItem(filter.Calculations[i].Alias);
					newItem.SubItems.Add(filter.Calculations[i].InputSignals[j].Name);
					lsvItems.Items.Add(newItem);
					}
				
				}
			lsvItems.EndUpdate();
			Cursor = Cursors.Default;
			}

		private void lsvItems_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			CFilterCalculationsListViewSorter lvwSorter = new CFilterCalculationsListViewSorter();

			// Clicking the same column flips the direction, and another column starts at
			// ascending. On a first click on column 0, m_sortOrder is None rather than Ascending,
			// so it becomes Ascending. A second click makes it Descending.
			if (e.Column == m_column) 
			{
				if (m_sortOrder == System.Windows.Forms.SortOrder.Ascending) 
				{
					m_sortOrder = System.Windows.Forms.SortOrder.Descending;
				}
				else 
				{
					m_sortOrder = System.Windows.Forms.SortOrder.Ascending;
				}
			}
			else 
			{
					m_sortOrder = System.Windows.Forms.SortOrder.Ascending;
			}

			m_column = e.Column;
			lvwSorter.CurrentColumn = e.Column;
			lvwSorter.Order = m_sortOrder;

			// A new sorter is built on each click and assigned before Sort, so the chosen column
			// and direction take effect.
			lsvItems.ListViewItemSorter = lvwSorter;
			lsvItems.Sort();
		}

	
	}
}
