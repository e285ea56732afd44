using System;
using System.Collections;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Datasets
{
	/// <summary>
	/// Summary description for CDatasetTree.
	/// </summary>
	public class CDatasetTree : QUATETRA.FileIO.CDirectoryTree
	{
		#region Member Varible(s)
		public CDatasetCollection		m_datasets;
		#endregion

		#region Constructors
		public CDatasetTree()
		{
			this.m_datasets=new CDatasetCollection();
		}
		#endregion

		#region Public Accessor(s)
		public CDatasetCollection DatasetCollection
		{
			set	{m_datasets=value;}
			get	{return(m_datasets);}
		}
		#endregion

		protected override void AddDataSets()
		{
			// Add DataSets to the tree
			TreeNode tnDataSets = new TreeNode("DataSets");
			// Image indices 6, 5 and 3 select icons from the base tree's image list, which must
			// contain at least seven images.
			tnDataSets.ImageIndex=6;
			tnDataSets.SelectedImageIndex=6;

			// sort names into a list
			ArrayList names = new ArrayList();
			for(int x=0;x<this.DatasetCollection.Count;x++)
			{
				names.Add(this.DatasetCollection[x].Name);
			}
			// Names are sorted so datasets appear alphabetically; each dataset is then looked up
			// by name again.
			names.Sort();

			// place sorted names into the tree, with their directories
			for(int x=0;x<names.Count;x++)
			{
				TreeNode name = new TreeNode(names[x].ToString());
				name.ImageIndex=5;
				name.SelectedImageIndex=5;

				tnDataSets.Nodes.Add(name);

				// With duplicate names, Find gives the same dataset for every copy of that name,
				// so its directories are repeated under each node.
				CDataset dataset = this.DatasetCollection.Find(names[x].ToString());
				for(int d=0;d<dataset.Directories.Count;d++)
				{
					TreeNode datasetNodeItem = new TreeNode(dataset.Directories[d].ToString());
					datasetNodeItem.ImageIndex=3;
					datasetNodeItem.SelectedImageIndex=3;
					name.Nodes.Add(datasetNodeItem);
				}
			}

			//add the datasets to the tree
			this.Nodes.Add(tnDataSets);
		}
	}
}
