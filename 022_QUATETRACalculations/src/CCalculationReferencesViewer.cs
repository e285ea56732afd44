/*
 * Shows a window with a two-column details list of calculation references, giving each one's name
 * and assembly. The constructor refreshes the given collection, adds one row per entry and sorts
 * the list. After that, clicking any column header switches the sort between descending and
 * ascending. Errors in either step are caught and shown in a message box rather than passed to the
 * caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Calculations
{
	public class CCalculationReferencesViewer : CForm
	{
        private ColumnHeader lsvchCalculation;
        private ColumnHeader lsvchAssembly;
        private ListView lsvReferences;

		private Container components = null;

		/// <summary>
		/// This is the order applied on the next header click, not the current order. The designer
		/// starts the list Ascending, so the first click sorts Descending and stores Ascending for
		/// the click after it.
		/// </summary>
		private System.Windows.Forms.SortOrder m_sortOrder = System.Windows.Forms.SortOrder.Descending;

        public CCalculationReferencesViewer() 
		{
			InitializeComponent();
		}

        public CCalculationReferencesViewer(Icon icon, CCalculationReferenceCollection references) : base(icon)
		{
			try
			{
                InitializeComponent();

                // Refresh runs before the loop reads Count and the entries, so the rows show the
                // collection as it stands after refreshing.
                references.Refresh();

                // BeginUpdate and EndUpdate hold back repainting while the rows are added one at a
                // time.
                lsvReferences.BeginUpdate();
                lsvReferences.Items.Clear();
                for(int i = 0; i < references.Count; i++)
                {
                    ListViewItem item = new ListViewItem(references[i].Name);
                    item.SubItems.Add(references[i].Assembly);
                    lsvReferences.Items.Add(item);
                }
                lsvReferences.EndUpdate();
        
                lsvReferences.Sort();
            }
			catch(Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.lsvReferences = new System.Windows.Forms.ListView();
            this.lsvchCalculation = new System.Windows.Forms.ColumnHeader();
            this.lsvchAssembly = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // grpCommands
            // 
            this.grpCommands.Location = new System.Drawing.Point(464, 0);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(92, 364);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(8, 332);
            this.btnCancel.Name = "btnCancel";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 367);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(556, 22);
            // 
            // lsvReferences
            // 
            this.lsvReferences.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lsvReferences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lsvchCalculation,
            this.lsvchAssembly});
            this.lsvReferences.FullRowSelect = true;
            this.lsvReferences.Location = new System.Drawing.Point(4, 4);
            this.lsvReferences.Name = "lsvReferences";
            this.lsvReferences.Size = new System.Drawing.Size(456, 360);
            this.lsvReferences.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lsvReferences.TabIndex = 2;
            this.lsvReferences.View = System.Windows.Forms.View.Details;
            this.lsvReferences.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lsvReferences_ColumnClick);
            // 
            // lsvchCalculation
            // 
            this.lsvchCalculation.Text = "Name";
            this.lsvchCalculation.Width = 125;
            // 
            // lsvchAssembly
            // 
            this.lsvchAssembly.Text = "Assembly";
            this.lsvchAssembly.Width = 325;
            // 
            // CCalculationReferencesViewer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(556, 389);
            this.Controls.Add(this.lsvReferences);
            this.Name = "CCalculationReferencesViewer";
            this.Text = "Calculation References";
            this.Controls.SetChildIndex(this.lsvReferences, 0);
            this.Controls.SetChildIndex(this.grpCommands, 0);
            this.Controls.SetChildIndex(this.statusBar, 0);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// The clicked column is never read. With no item sorter, a ListView compares item text,
        /// which is the Name column, so any header toggles the order of names.
        /// </summary>
        private void lsvReferences_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
                lsvReferences.Sorting = m_sortOrder;
				if(m_sortOrder == System.Windows.Forms.SortOrder.Ascending) 
				{
					m_sortOrder = System.Windows.Forms.SortOrder.Descending;
				}
				else 
				{
					m_sortOrder = System.Windows.Forms.SortOrder.Ascending;
				}
                lsvReferences.Sort();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	}
}
