/*
 * Dialog that edits the assembly list of a `CCalculationReferenceCollection` in place, with no
 * working copy. The checked list box mirrors `References.Assemblies` item for item, and the
 * browse, remove, move, check and view handlers depend on list index i matching assembly i. On
 * closing, `References.Refresh()` rebuilds the references from the edited assembly list, so the
 * caller sees every change once the dialog closes. Button enablement is recomputed in
 * `UpdateControls` whenever the selection changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
	public class CCalculationReferencesForm : CForm
	{
		/// <summary>
		/// The caller's collection; every edit made in this form lands on it directly.
		/// </summary>
		private CCalculationReferenceCollection m_references;
		private System.Windows.Forms.CheckedListBox clbAssemblies;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.OpenFileDialog ofdReferences;
		private System.Windows.Forms.Button btnView;
		private System.Windows.Forms.Button btnViewAll;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Designer-only constructor; `References` stays null, so the data-driven methods cannot
		/// run on a form built this way.
		/// </summary>
		public CCalculationReferencesForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public CCalculationReferencesForm(Icon icon, CCalculationReferenceCollection references) : 
			base(icon)
		{
			try
			{
				InitializeComponent();
				if(references == null)
				{
					MessageBox.Show(
						"Null Reference Passed: CCalculationReferenceCollection",
						"CCalculationReferencesForm",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					Close();
				}
				this.References = references;
				// Fills the list before `UpdateControls` reads the selection and item count.
				UpdateAssemblies();
				UpdateControls();
			}
			catch(Exception e)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					e.ToString(), 
					"Exception Caught!", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.clbAssemblies = new System.Windows.Forms.CheckedListBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.ofdReferences = new System.Windows.Forms.OpenFileDialog();
			this.btnView = new System.Windows.Forms.Button();
			this.btnViewAll = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnViewAll);
			this.grpCommands.Controls.Add(this.btnView);
			this.grpCommands.Controls.Add(this.btnMoveDown);
			this.grpCommands.Controls.Add(this.btnMoveUp);
			this.grpCommands.Controls.Add(this.btnRemove);
			this.grpCommands.Controls.Add(this.btnBrowse);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Controls.SetChildIndex(this.btnBrowse, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnRemove, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnMoveUp, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnMoveDown, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnView, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnViewAll, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Name = "btnCancel";
			//
			// statusBar
			//
			this.statusBar.Name = "statusBar";
			// 
			// clbAssemblies
			// 
			this.clbAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.clbAssemblies.HorizontalScrollbar = true;
			this.clbAssemblies.IntegralHeight = false;
			this.clbAssemblies.Location = new System.Drawing.Point(4, 4);
			this.clbAssemblies.Name = "clbAssemblies";
			this.clbAssemblies.Size = new System.Drawing.Size(324, 384);
			this.clbAssemblies.TabIndex = 2;
			this.clbAssemblies.SelectedIndexChanged += new System.EventHandler(this.clbAssemblies_SelectedIndexChanged);
			this.clbAssemblies.ItemCheck +=new ItemCheckEventHandler(clbAssemblies_ItemCheck);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(8, 16);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(80, 24);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(8, 44);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 24);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Location = new System.Drawing.Point(8, 72);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(80, 24);
			this.btnMoveUp.TabIndex = 3;
			this.btnMoveUp.Text = "Move &Up";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Location = new System.Drawing.Point(8, 100);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(80, 24);
			this.btnMoveDown.TabIndex = 4;
			this.btnMoveDown.Text = "Move &Down";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// ofdReferences
			// 
			this.ofdReferences.DefaultExt = "dll";
			this.ofdReferences.Filter = "Dynamic Link Libraries (*.dll)|*.dll|All Files (*.*)|*.*";
			this.ofdReferences.Multiselect = true;
			this.ofdReferences.RestoreDirectory = true;
			this.ofdReferences.Title = "Browse";
			// 
			// btnView
			// 
			this.btnView.Location = new System.Drawing.Point(8, 128);
			this.btnView.Name = "btnView";
			this.btnView.Size = new System.Drawing.Size(80, 24);
			this.btnView.TabIndex = 5;
			this.btnView.Text = "&View";
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			// 
			// btnViewAll
			// 
			this.btnViewAll.Location = new System.Drawing.Point(8, 156);
			this.btnViewAll.Name = "btnViewAll";
			this.btnViewAll.Size = new System.Drawing.Size(80, 24);
			this.btnViewAll.TabIndex = 6;
			this.btnViewAll.Text = "View &All";
			this.btnViewAll.Click += new System.EventHandler(this.btnViewAll_Click);
			// 
			// CCalculationReferencesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(424, 413);
			this.Controls.Add(this.clbAssemblies);
			this.Name = "CCalculationReferencesForm";
			this.Text = "Calculation References";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CCalculationReferencesForm_Closing);
			this.Controls.SetChildIndex(this.clbAssemblies, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		private CCalculationReferenceCollection References
		{
			get{return m_references;}
			set{m_references = value;}
		}

		#endregion


		/// <summary>
		/// Clears the list box and re-adds each assembly name with its Checked state, in list
		/// order, so list index i matches `Assemblies[i]`. Clearing also drops the selection, which
		/// is why the move handlers set `SelectedIndex` again afterwards.
		/// </summary>
		private void UpdateAssemblies()
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				this.clbAssemblies.BeginUpdate();
				this.clbAssemblies.Items.Clear();
				for(int i = 0; i < this.References.Assemblies.Count; i++)
				{
					this.clbAssemblies.Items.Add(this.References.Assemblies[i].Name, this.References.Assemblies[i].Checked);
				}
				this.clbAssemblies.EndUpdate();
			}
			catch(Exception e)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					e.ToString(), 
					"Exception Caught!", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Adds each chosen file not already in the assembly list to both the list and the list box
		/// at the same position, keeping indices aligned. The last added file becomes selected.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult returnValue = this.ofdReferences.ShowDialog(this);
				if(returnValue == DialogResult.OK)
				{
					for(int i = 0; i < this.ofdReferences.FileNames.Length; i++)
					{
						if(!this.References.Assemblies.Exists(this.ofdReferences.FileNames[i]))
						{
							this.References.Assemblies.Add(new CCalculationAssembly(this.ofdReferences.FileNames[i], true, true));
							this.clbAssemblies.Items.Add(this.ofdReferences.FileNames[i], true);
							this.clbAssemblies.SelectedIndex = this.clbAssemblies.Items.Count - 1;
						}
					}
					UpdateControls();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Removal targets the selected index in both lists; a non-removable assembly is refused
		/// before either list changes.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.clbAssemblies.SelectedItem == null)
				{
					return;
				}
				int iNewIndex = this.clbAssemblies.SelectedIndex;
				CCalculationAssembly removable = this.References.Assemblies.Find(this.clbAssemblies.SelectedItem.ToString());
				if(removable != null)
				{
					if(!removable.Removable)
					{
						MessageBox.Show(this, "This assembly cannot be removed.", "Unable To Remove Assembly", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					this.References.Assemblies.Delete(iNewIndex);
				}
				this.clbAssemblies.Items.RemoveAt(iNewIndex);
				// Moves the selection to the previous item only when the removed item was last.
				// Example: with 3 items, removing index 2 leaves 2 items, so index 1 is selected;
				// removing the only item gives -1 and no selection.
				while(iNewIndex >= this.clbAssemblies.Items.Count && iNewIndex >= 0)
				{
					iNewIndex--;
				}
				if(iNewIndex >= 0)
				{
					this.clbAssemblies.SelectedIndex = iNewIndex;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Swaps the selected assembly with the one above it, rebuilds the list box, then reselects
		/// the moved item. Index 0 or no selection (-1) does nothing.
		/// </summary>
		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iSelected = this.clbAssemblies.SelectedIndex;
				if(iSelected <= 0)
				{
					return;
				}
				CCalculationAssembly swapper = this.References.Assemblies[iSelected];
				this.References.Assemblies[iSelected] = this.References.Assemblies[iSelected - 1];
				this.References.Assemblies[iSelected - 1] = swapper;
				UpdateAssemblies();
				this.clbAssemblies.SelectedIndex = iSelected - 1;
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			try
			{
				int iSelected = this.clbAssemblies.SelectedIndex;
				// No selection, or the last item selected, leaves the order unchanged.
				if(iSelected < 0 || iSelected >= this.clbAssemblies.Items.Count - 1)
				{
					return;
				}
				CCalculationAssembly swapper = this.References.Assemblies[iSelected];
				this.References.Assemblies[iSelected] = this.References.Assemblies[iSelected + 1];
				this.References.Assemblies[iSelected + 1] = swapper;
				UpdateAssemblies();
				this.clbAssemblies.SelectedIndex = iSelected + 1;
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Remove requires a selected assembly that is removable; View requires a selection; View
		/// All requires at least one item.
		/// </summary>
		private void UpdateControls()
		{
			try
			{
				CCalculationAssembly selected = null;
				if(this.clbAssemblies.SelectedItem != null)
				{
					selected = this.References.Assemblies.Find(this.clbAssemblies.SelectedItem.ToString());
				}

				this.btnRemove.Enabled = (selected != null && selected.Removable);
				this.btnMoveUp.Enabled = this.clbAssemblies.SelectedIndex > 0;
				this.btnMoveDown.Enabled = this.clbAssemblies.SelectedIndex < this.clbAssemblies.Items.Count - 1;
				this.btnView.Enabled = (selected != null);
				this.btnViewAll.Enabled = this.clbAssemblies.Items.Count > 0;
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Programmatic `SelectedIndex` changes in the other handlers also land here, which is how
		/// their button states get refreshed.
		/// </summary>
		private void clbAssemblies_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Runs however the dialog is closed, so edits are never discarded and the references are
		/// rebuilt from the edited assembly list.
		/// </summary>
		private void CCalculationReferencesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.References.Refresh();
		}

		private void btnView_Click(object sender, EventArgs e)
		{
			try
			{
				CCalculationAssembly selected = null;
				if(this.clbAssemblies.SelectedItem != null)
				{
					selected = this.References.Assemblies.Find(this.clbAssemblies.SelectedItem.ToString());
				}
				// A clone is used so that forcing Checked to true for the viewer does not change
				// the entry in the edited list.
				selected = (CCalculationAssembly) selected.Clone();
				selected.Checked = true;
				CCalculationReferenceCollection referencesToView = new CCalculationReferenceCollection();
				referencesToView.Assemblies.Add(selected);
				CCalculationReferencesViewer calcRefViewer = new CCalculationReferencesViewer(this.Icon, referencesToView);
				calcRefViewer.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		private void btnViewAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Passes the live collection, so the viewer sees every assembly currently in the
				// list.
				CCalculationReferencesViewer calcRefViewer = new CCalculationReferencesViewer(this.Icon, this.References);
				calcRefViewer.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Raised before the new check state applies. For a non-removable assembly, unchecking is
		/// reverted by resetting `NewValue`; for a removable one, the new state is written to
		/// Checked. `e.Index` is used directly as the assembly index, relying on the two lists
		/// being aligned.
		/// </summary>
		private void clbAssemblies_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			try
			{
				CCalculationAssembly assembly = this.References.Assemblies[e.Index];
				if(!assembly.Removable && e.NewValue != CheckState.Checked)
				{
					MessageBox.Show(this, "This assembly cannot be removed.", "Unable To Remove Assembly", MessageBoxButtons.OK, MessageBoxIcon.Error);
					e.NewValue = CheckState.Checked;
				}
				else if(assembly.Removable)
				{
					assembly.Checked = (e.NewValue == CheckState.Checked);
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					exception.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}
	}
}
