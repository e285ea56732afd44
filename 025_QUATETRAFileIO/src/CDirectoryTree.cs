using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace QUATETRA.FileIO
{
	/// <summary>
	/// Summary description for DirectoryTree.
	/// </summary>
	public class CDirectoryTree : System.Windows.Forms.TreeView
	{
		// Initialized by Controller
		private bool		m_bShowFileSystem;
		private bool		m_bShowDataSets;

		// Initialized by attributes
		private bool		m_bInitializing;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private bool		m_bShowRemoteDrives = false;

		#region DLL IMPORTS
		[DllImport("kernel32.dll")]
		private static extern long GetDriveType(string strDrive);
		#endregion

		public CDirectoryTree()
		{
			// This call is required by the Windows.Forms Designer.
			try
			{
				InitializeComponent();

				// Initialize object
				ShowDataSets	= false;
				ShowFileSystem	= true;
			}
			catch (Exception ex)
			{
				// An error during setup is shown to the user and then swallowed, so the control is
				// still built, possibly without its images.
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CDirectoryTree));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DirectoryTree
            // 
            this.ImageIndex = 0;
            this.ImageList = this.imageList1;
            this.SelectedImageIndex = 0;
            this.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.CDirectoryTree_BeforeExpand);

		}
		#endregion

		#region Attributes
		private bool Initializing
		{
			get{return m_bInitializing;}
			set{m_bInitializing = value;}
		}

		public bool ShowFileSystem
		{
			get{return m_bShowFileSystem;}
			set{m_bShowFileSystem = value;}
		}

		public bool ShowRemoteDrives
		{
			get{return m_bShowRemoteDrives;}
			set{m_bShowRemoteDrives = value;}
		}

		public bool ShowDataSets
		{
			get{return m_bShowDataSets;}
			set{m_bShowDataSets = value;}
		}
		#endregion

		#region Public Functions
		// -------------------------------------------------------------------------------------
		// Function:	UpdateAll
		// Arguments:	
		//				
		// Returns:		void
		// 
		// Description:	1) Updates the tree view with data from DataSets and the local host
		//				file system.
		// -------------------------------------------------------------------------------------
		public void UpdateAll()
		{
			// BeginUpdate and EndUpdate bracket the whole rebuild, so the control draws once at
			// the end instead of once for every node added.
			BeginUpdate();

			// Order is important
			Initializing = true;

			// All nodes are removed first, so each call rebuilds the whole tree from the current
			// drive list.
			Nodes.Clear();
			if( ShowDataSets )
				AddDataSets();

			if( ShowFileSystem )
				AddFileSystem();

			Initializing = false;

			EndUpdate();
		}
		#endregion

		#region Protected Functions
		// -------------------------------------------------------------------------------------
		// Function:	AddDataSets
		// Arguments:	
		//				
		// Returns:		void
		// 
		// Description: 1) This function can be overridden by a derived class to add the DataSets
		//				node in the tree view control.
		// -------------------------------------------------------------------------------------
		protected virtual void AddDataSets()
		{
			// The root text "DataSets" is what the BeforeExpand handler compares against; an
			// override must keep the same text or the handler will treat its nodes as folders.
			Nodes.Add("DataSets");
		}
		#endregion

		#region Private Functions
		// -------------------------------------------------------------------------------------
		// Function:	AddFileSystem
		// Arguments:	
		//				
		// Returns:		void
		// 
		// Description: 1) This function is called to determine all of the logical drives on the
		//				system and add them to the tree view.
		// -------------------------------------------------------------------------------------
		private void AddFileSystem()
		{
			string[]	strDrives = Environment.GetLogicalDrives();
			bool		bInitialize;
			DriveTypes	type;

			// Iterate through all valid drives on the system
			// Remote drives are only shown if ShowRemoteDrives is true

			for(int i = 0; i < strDrives.Length; i++)
			{
				bInitialize = true;
				TreeNode node = new TreeNode( strDrives[i] );

				// DriveInfo.DriveType gives the Win32 GetDriveType codes 0 to 6 that DriveTypes
				// follows, on every platform; any other value falls to the default case and the
				// drive is skipped.
				type = (DriveTypes) new DriveInfo( strDrives[i] ).DriveType;
				// Remote drives are skipped before the switch unless ShowRemoteDrives is set, so
				// the Remote case below is reached only when the flag is on.
				if( type != DriveTypes.Remote || ShowRemoteDrives )
				{
					switch( type )
					{
						case DriveTypes.CDROM:
							node.ImageIndex = 1;
							node.SelectedImageIndex = 1;
							// CD drives have their folders read like other drives; an empty tray
							// raises an IOException that AddFolders ignores.
							bInitialize = true;
							break;

						case DriveTypes.Fixed:
							node.ImageIndex = 0;
							node.SelectedImageIndex = 0;
							break;

						case DriveTypes.Remote:
							node.ImageIndex = 2;
							node.SelectedImageIndex = 2;
							break;

						default:
							// Don't show floppies, unknown, invalid, and ramdrives for now
							continue;
					}

					Nodes.Add( node );
					// Each listed drive gets its first level of folders here; deeper
					// levels are filled in when a node is expanded.
					if( bInitialize )
						AddFolders( node );
				}
			}
		}

		// -------------------------------------------------------------------------------------
		// Function:	AddFolders
		// Arguments:	node - Tree view node to add folders to
		//				
		// Returns:		void
		// 
		// Description:	1) Adds all of the children root folders to the given tree view node
		// -------------------------------------------------------------------------------------
		public void AddFolders( TreeNode node )
		{
			try
			{
				// The children are cleared first, so calling this again on the same node rebuilds
				// the list and adds no duplicates.
				node.Nodes.Clear();
				// FullPath joins node texts with the tree's PathSeparator; drive texts already end
				// in a separator ("C:\", "/"), so the separator doubled after the drive is dropped.
				DirectoryInfo dir = new DirectoryInfo( node.FullPath.Replace( Path.DirectorySeparatorChar + PathSeparator, Path.DirectorySeparatorChar.ToString() ) );
				DirectoryInfo[] dirs = dir.GetDirectories();
				ArrayList	al = new ArrayList();
				
				for( int i = 0; i < dirs.Length; i++ )
				{
					al.Add( dirs[i].Name );
				}
				// Sort the list
				al.Sort();
				for( int i = 0; i < al.Count; i++ )
				{
					TreeNode newNode = new TreeNode( al[i].ToString() );
					newNode.ImageIndex = 3;
					newNode.SelectedImageIndex = 3;
					node.Nodes.Add( newNode );
				}
			}
			catch(System.UnauthorizedAccessException)
			{
			}
			// This occurs with empty CDs and floppies in the drive
			catch(System.IO.IOException)
			{
			}
		}

		// -------------------------------------------------------------------------------------
		// Function:	GetRootNode
		// Arguments:	node - Current node of the tree view being checked if it has a root
		//				
		// Returns:		Root node of the given node
		// 
		// Description:	1) Recursive function to get the root node of any node in the tree
		// -------------------------------------------------------------------------------------
		public TreeNode GetRootNode( TreeNode node )
		{
			// Walks up the parents one level per call, so the depth of recursion equals the depth
			// of the node.
			if( node.Parent != null )
				return GetRootNode( node.Parent );
			else
				return node;
		}
		#endregion

		#region Event Handlers
		// -------------------------------------------------------------------------------------
		// Function:	CDirectoryTree_BeforeExpand
		// Arguments:	
		//				
		// Returns:		void
		// 
		// Description: 1) Handles when all tree nodes are expanded by the user. It ignores 
		//				Dataset nodes.
		// -------------------------------------------------------------------------------------
		private void CDirectoryTree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			Cursor prior = Cursor;
			Cursor = Cursors.WaitCursor;
			// The folder walk is skipped for any node under the "DataSets" root; this depends on
			// AddDataSets using exactly that text for its root node.
			if( GetRootNode( e.Node ).Text != "DataSets" )
			{
				// Before a node opens, each child gets its own subfolders read, so the expand
				// glyph shows on children that have folders. The tree is always kept one level
				// ahead of what the user can see.
				for( int i = 0; i < e.Node.Nodes.Count; i++ )
					AddFolders( e.Node.Nodes[i] );
			}

			Cursor = prior;
		}
		#endregion
	}
}
