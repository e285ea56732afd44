/*
 * Edits one dataset definition at a time inside the CDefinitionForm layout: a file-system tree on
 * the left, add, remove and move buttons in the centre, and an ordered list of the dataset's
 * directories on the right. The list box is the working copy. NewDefinition and LoadDefinition
 * fill it from a CDataset, and the buttons change only the list and set Modified. SaveDefinition
 * then writes the list back into Dataset and adds it to DatasetCollection. UpdateControls
 * recomputes which buttons are usable after each tree click or list selection change.
 */
using System;

using System.Runtime;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Drawing = System.Drawing;
using IO = System.IO;
using Shell32;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Datasets
{
	/// <summary>
	/// Summary description for CDatasetDefinitionForm.
	/// </summary>
	public class CDatasetDefinitionForm : CDefinitionForm
	{
		#region Display Components
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.Splitter splLeft;
		private System.Windows.Forms.Panel pnlCenter;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnAddSubdirectories;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnRemoveAll;
		/// <summary>
		/// Working copy of the directories being edited, in order. SelectionMode is MultiExtended,
		/// so several entries can be selected at once.
		/// </summary>
		private System.Windows.Forms.ListBox lstDirectoriesInDataset;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Its SelectedNodes may hold several tree nodes, each carrying a Shell FolderItem in Tag,
		/// which the add handlers read.
		/// </summary>
		private FileSystemTreeView fileSystemTreeView1;
		#endregion

		#region Constructors
		public CDatasetDefinitionForm(Drawing.Icon icon, CDatasetCollection dataSets)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if(icon!=null) this.Icon=icon;

			// A fresh empty CDataset is the definition being edited until another is loaded or
			// created.
			this.Dataset = new CDataset();
			if(dataSets==null)
			{
				MessageBox.Show(this,"Null Reference Passed: CDataSetCollection","CDataSetDefinitionForm",MessageBoxButtons.OK,MessageBoxIcon.Hand);
				this.Close();
			}
			this.DatasetCollection = dataSets;
		}
		#endregion

		#region Dispose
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
		#endregion

		#region Construtor Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.fileSystemTreeView1 = new FileSystemTreeView();
			this.splLeft = new System.Windows.Forms.Splitter();
			this.pnlCenter = new System.Windows.Forms.Panel();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAddSubdirectories = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.lstDirectoriesInDataset = new System.Windows.Forms.ListBox();
			this.pnlDetails.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.pnlCenter.SuspendLayout();
			this.pnlRight.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Name = "grpCommands";
			// 
			// txtDescription
			// 
			this.txtDescription.Name = "txtDescription";
			// 
			// pnlDetails
			// 
			this.pnlDetails.Controls.Add(this.pnlRight);
			this.pnlDetails.Controls.Add(this.pnlCenter);
			this.pnlDetails.Controls.Add(this.splLeft);
			this.pnlDetails.Controls.Add(this.pnlLeft);
			this.pnlDetails.Name = "pnlDetails";
			// 
			// statusBar
			// 
			this.statusBar.Name = "statusBar";
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.fileSystemTreeView1);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(200, 392);
			this.pnlLeft.TabIndex = 0;
			// 
			// fileSystemTreeView1
			// 
			this.fileSystemTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileSystemTreeView1.HideSelection = false;
			this.fileSystemTreeView1.ImageIndex = -1;
			this.fileSystemTreeView1.Location = new System.Drawing.Point(0, 0);
			this.fileSystemTreeView1.Name = "fileSystemTreeView1";
			this.fileSystemTreeView1.SelectedImageIndex = -1;
			this.fileSystemTreeView1.Size = new System.Drawing.Size(200, 392);
			this.fileSystemTreeView1.TabIndex = 0;
			this.fileSystemTreeView1.Click += new System.EventHandler(this.fileSystemTreeView1_Click);
			this.fileSystemTreeView1.DoubleClick += new System.EventHandler(this.fileSystemTreeView1_DoubleClick);
			// 
			// splLeft
			// 
			this.splLeft.Location = new System.Drawing.Point(200, 0);
			this.splLeft.Name = "splLeft";
			this.splLeft.Size = new System.Drawing.Size(8, 392);
			this.splLeft.TabIndex = 1;
			this.splLeft.TabStop = false;
			// 
			// pnlCenter
			// 
			this.pnlCenter.Controls.Add(this.btnMoveDown);
			this.pnlCenter.Controls.Add(this.btnRemoveAll);
			this.pnlCenter.Controls.Add(this.btnMoveUp);
			this.pnlCenter.Controls.Add(this.btnRemove);
			this.pnlCenter.Controls.Add(this.btnAddSubdirectories);
			this.pnlCenter.Controls.Add(this.btnAdd);
			this.pnlCenter.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlCenter.Location = new System.Drawing.Point(208, 0);
			this.pnlCenter.Name = "pnlCenter";
			this.pnlCenter.Size = new System.Drawing.Size(140, 392);
			this.pnlCenter.TabIndex = 2;
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.Font = new System.Drawing.Font("Wingdings", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.btnMoveDown.Location = new System.Drawing.Point(46, 160);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(40, 40);
			this.btnMoveDown.TabIndex = 5;
			this.btnMoveDown.Text = "ê";
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Location = new System.Drawing.Point(0, 84);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(132, 23);
			this.btnRemoveAll.TabIndex = 4;
			this.btnRemoveAll.Text = "<<-- Remove All";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.Font = new System.Drawing.Font("Wingdings", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
			this.btnMoveUp.Location = new System.Drawing.Point(46, 116);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(40, 40);
			this.btnMoveUp.TabIndex = 3;
			this.btnMoveUp.Text = "é";
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(0, 56);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(132, 23);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "<-- Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAddSubdirectories
			// 
			this.btnAddSubdirectories.Location = new System.Drawing.Point(0, 28);
			this.btnAddSubdirectories.Name = "btnAddSubdirectories";
			this.btnAddSubdirectories.Size = new System.Drawing.Size(132, 23);
			this.btnAddSubdirectories.TabIndex = 1;
			this.btnAddSubdirectories.Text = "Add Subdirectories -->>";
			this.btnAddSubdirectories.Click += new System.EventHandler(this.btnAddSubdirectories_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(0, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(132, 23);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Add -->";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.Add(this.lstDirectoriesInDataset);
			this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlRight.Location = new System.Drawing.Point(348, 0);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(268, 392);
			this.pnlRight.TabIndex = 4;
			// 
			// lstDirectoriesInDataset
			// 
			this.lstDirectoriesInDataset.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstDirectoriesInDataset.HorizontalScrollbar = true;
			this.lstDirectoriesInDataset.IntegralHeight = false;
			this.lstDirectoriesInDataset.Location = new System.Drawing.Point(0, 0);
			this.lstDirectoriesInDataset.Name = "lstDirectoriesInDataset";
			this.lstDirectoriesInDataset.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstDirectoriesInDataset.Size = new System.Drawing.Size(268, 392);
			this.lstDirectoriesInDataset.TabIndex = 0;
			this.lstDirectoriesInDataset.SelectedIndexChanged += new System.EventHandler(this.lstDirectoriesInDataset_SelectedIndexChanged);
			// 
			// CDatasetDefinitionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(717, 498);
			this.Name = "CDatasetDefinitionForm";
			this.Text = "DataSet Definitions";
			this.Load += new System.EventHandler(this.CDatasetDefinitionForm_Load);
			this.pnlDetails.ResumeLayout(false);
			this.pnlLeft.ResumeLayout(false);
			this.pnlCenter.ResumeLayout(false);
			this.pnlRight.ResumeLayout(false);

		}
		#endregion

		#region Public Properties
		public CDataset Dataset
		{
			get{return (CDataset)this.Definition;}
			set{this.Definition=value;}
		}

		/// <summary>
		/// Setting the collection also calls the base UpdateDefinitions straight away.
		/// </summary>
		public CDatasetCollection DatasetCollection
		{
			get{return (CDatasetCollection)this.DefinitionCollection;}
			set{this.DefinitionCollection=value; this.UpdateDefinitions();}
		}
		#endregion

		#region Controls
		protected override void UpdateControls()
		{
			try	
			{
				// update the common controls
				base.UpdateControls();

				// update the buttons
				this.btnAdd.Enabled = (this.fileSystemTreeView1.SelectedNodes!=null && this.fileSystemTreeView1.SelectedNodes.Count>0);

				bool bValue=false;
				// Subdirectories can be added only when at least one selected node already has
				// child nodes in the tree. The loop stops at the first such node.
				if(this.fileSystemTreeView1.SelectedNodes!=null)
				{
					for(int x=0;x<this.fileSystemTreeView1.SelectedNodes.Count;x++)
					{
						if(((System.Windows.Forms.TreeNode)this.fileSystemTreeView1.SelectedNodes[x]).Nodes.Count>0)
						{
							bValue=true;
							break;
						}
					}
				}

				this.btnAddSubdirectories.Enabled = bValue;
				this.btnRemove.Enabled = (this.lstDirectoriesInDataset.SelectedItems.Count>0 && this.Dataset!=null);
				this.btnRemoveAll.Enabled = (this.lstDirectoriesInDataset.Items.Count>0 && this.Dataset!=null);
				// Moving needs exactly one selected entry with a neighbour on that side. With
				// three entries, index 0 disables up and index 2 disables down.
				this.btnMoveUp.Enabled = (this.lstDirectoriesInDataset.SelectedIndices.Count==1 && this.lstDirectoriesInDataset.SelectedIndex>0 && this.Dataset!=null);
				this.btnMoveDown.Enabled = (this.lstDirectoriesInDataset.SelectedIndices.Count==1 && this.lstDirectoriesInDataset.SelectedIndex<this.lstDirectoriesInDataset.Items.Count-1 && this.Dataset!=null);
			}
			catch(Exception exc)
			{ 
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}
		#endregion

		#region Definitions
		protected override void NewDefinition()
		{
			this.Dataset = new CDataset();
			this.UpdateDataset();
		}

		protected override void LoadDefinition(string strName)
		{
			// The stored dataset is copied, so edits stay apart from the collection's item until
			// SaveDefinition adds the edited copy.
			this.Dataset = new CDataset(this.DatasetCollection.Find(strName));
			this.UpdateDataset();
		}

		/// <summary>
		/// Refreshes the description box and rebuilds the list from Dataset, dropping whatever the
		/// list held before.
		/// </summary>
		private void UpdateDataset()
		{	
			this.txtDescription.Text = this.Dataset.Description;

			this.lstDirectoriesInDataset.Items.Clear();
			for(int x=0;x<this.Dataset.Directories.Count;x++) this.lstDirectoriesInDataset.Items.Add(this.Dataset.Directories[x].ToString());
		}

		protected override void SaveDefinition(string strName)
		{
			// Name comes from the argument. Directories is cleared and refilled from the list, so
			// removals and reordering are kept.
			this.Dataset.Name = strName;
			this.Dataset.Description = this.txtDescription.Text;

			this.Dataset.Directories.Clear();
			for(int x=0;x<this.lstDirectoriesInDataset.Items.Count;x++)
			{
				this.Dataset.Directories.Add(this.lstDirectoriesInDataset.Items[x]);
			}

			// The form's own Dataset object is the one handed to the collection.
			this.DatasetCollection.Add(this.Dataset);
		}

		#endregion

		#region Event(s)
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try	
			{
				this.lstDirectoriesInDataset.BeginUpdate();
				foreach(System.Windows.Forms.TreeNode node in this.fileSystemTreeView1.SelectedNodes)
				{
					// Only file-system folders are taken. Items that are not folders, not on the
					// file system, or browsable are passed over.
					FolderItem item = (FolderItem)node.Tag;
					if(item.IsFolder && item.IsFileSystem && !item.IsBrowsable)
					{
						// Paths already in the list are skipped, and Modified is set only when
						// something new is added.
						if(!this.lstDirectoriesInDataset.Items.Contains(item.Path))
						{
							this.lstDirectoriesInDataset.Items.Add(item.Path);
							this.Modified=true;
						}
					}
				}
				this.lstDirectoriesInDataset.EndUpdate();
			}
			catch(Exception exc)
			{ 
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}

		private void btnAddSubdirectories_Click(object sender, System.EventArgs e)
		{
			try	
			{
				this.lstDirectoriesInDataset.BeginUpdate();
				foreach(System.Windows.Forms.TreeNode node in this.fileSystemTreeView1.SelectedNodes)
				{
					// Adds the immediate child folders of each selected folder, not the selected
					// folder itself and not deeper levels. It uses the same filter and duplicate
					// check as btnAdd_Click.
					Folder f = (Folder)((FolderItem)node.Tag).GetFolder;
					foreach(FolderItem item in f.Items())
					{
						if(item.IsFolder &&	item.IsFileSystem && !item.IsBrowsable)
						{
							if(!this.lstDirectoriesInDataset.Items.Contains(item.Path))
							{
								this.lstDirectoriesInDataset.Items.Add(item.Path);
								this.Modified=true;
							}
						}
					}
				}
				this.lstDirectoriesInDataset.EndUpdate();
			}
			catch(Exception exc)
			{ 
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// Selected names are copied to an array first, since removing entries while reading
			// SelectedItems would change that collection under the loop.
			string [] strItemNames = new string[this.lstDirectoriesInDataset.SelectedItems.Count];
			for(int x=0;x<this.lstDirectoriesInDataset.SelectedItems.Count;x++) strItemNames[x]=this.lstDirectoriesInDataset.SelectedItems[x].ToString();
			// Remove takes out the first entry equal to each name.
			for(int x=0;x<strItemNames.Length;x++) this.lstDirectoriesInDataset.Items.Remove(strItemNames[x]);
			this.Modified=true;
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			this.lstDirectoriesInDataset.Items.Clear();
			this.Modified=true;
		}

		private void lstDirectoriesInDataset_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.UpdateControls();
		}

		private void dtDirectories_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.UpdateControls();
		}

		private void btnMoveUp_Click(object sender, System.EventArgs e)
		{
			// Swaps the entry with the one above: [A,B,C] with B selected becomes [B,A,C].
			// UpdateControls keeps this from running on index 0.
			int index = this.lstDirectoriesInDataset.SelectedIndex;
			string str = this.lstDirectoriesInDataset.Items[index].ToString();
			this.lstDirectoriesInDataset.Items[index]=this.lstDirectoriesInDataset.Items[index-1];
			this.lstDirectoriesInDataset.Items[index-1]=str;
			// Clearing first means only the moved entry ends up selected, so the move buttons
			// still apply to it.
			this.lstDirectoriesInDataset.ClearSelected();
			this.lstDirectoriesInDataset.SelectedIndex=index-1;
			this.Modified=true;
		}

		private void btnMoveDown_Click(object sender, System.EventArgs e)
		{
			// Mirror of btnMoveUp_Click. UpdateControls keeps it from running on the last entry.
			int index = this.lstDirectoriesInDataset.SelectedIndex;
			string str = this.lstDirectoriesInDataset.Items[index].ToString();
			this.lstDirectoriesInDataset.Items[index]=this.lstDirectoriesInDataset.Items[index+1];
			this.lstDirectoriesInDataset.Items[index+1]=str;
			this.lstDirectoriesInDataset.ClearSelected();
			this.lstDirectoriesInDataset.SelectedIndex=index+1;
			this.Modified=true;
		}
		#endregion

		#region Form
		private void CDatasetDefinitionForm_Load(object sender, System.EventArgs e)
		{
			try	
			{	
				// The tree is filled when the form loads, not in the constructor.
				this.fileSystemTreeView1.InitializeTree();
			}
			catch(Exception exc)
			{
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}
		#endregion

		private void fileSystemTreeView1_DoubleClick(object sender, System.EventArgs e)
		{
			try	
			{
				// Double-clicking the tree does the same as the Add button; the handler does not
				// use its arguments.
				this.btnAdd_Click(null,null);
			}
			catch(Exception exc)
			{ 
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}

		private void fileSystemTreeView1_Click(object sender, System.EventArgs e)
		{
			try	
			{
				this.UpdateControls();
			}
			catch(Exception exc)
			{ 
				MessageBox.Show (this, "Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}
	}
}
