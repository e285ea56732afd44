// Stands in for FileSystemTreeView, the multi-select tree of the machine's drives and folders
// built on the Windows shell: each node's Tag is the Shell32.FolderItem of its folder; a click
// selects one node, a Ctrl+click adds a node to or takes it from SelectedNodes.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Shell32;

/// <summary>
/// A tree of the drives and folders of this machine in which several folders can be selected.
/// </summary>
public class FileSystemTreeView : TreeView
{
	#region Member Variable(s)
	private ArrayList m_selectedNodes = new ArrayList();
	private bool m_bMouseDown = false;
	private bool m_bClicked = false;
	#endregion

	#region Public Accessor(s)
	/// <summary>
	/// The selected nodes, in the order they were selected.
	/// </summary>
	public ArrayList SelectedNodes
	{
		get {return m_selectedNodes;}
	}
	#endregion

	#region Public Function(s)
	/// <summary>
	/// Fills the tree with the drives of this machine; their folders are read when they are expanded.
	/// </summary>
	public void InitializeTree()
	{
		BeginUpdate();
		m_selectedNodes.Clear();
		Nodes.Clear();
		foreach(string strDrive in Environment.GetLogicalDrives())
		{
			Nodes.Add(CreateNode(new FolderItem(strDrive)));
		}
		EndUpdate();
	}
	#endregion

	#region Private Function(s)
	/// <summary>
	/// A node for the folder, with an empty child standing for its subfolders until it is expanded.
	/// </summary>
	private TreeNode CreateNode(FolderItem item)
	{
		TreeNode node = new TreeNode(item.Name);
		node.Tag = item;
		try
		{
			if(Directory.GetDirectories(item.Path).Length > 0) node.Nodes.Add(new TreeNode(""));
		}
		catch(UnauthorizedAccessException)
		{
		}
		catch(IOException)
		{
		}
		return node;
	}

	/// <summary>
	/// Shows the node as selected or not; the tree draws its own SelectedNode's text.
	/// </summary>
	private void Highlight(TreeNode node, bool bSelected)
	{
		node.BackColor = bSelected ? SystemColors.Highlight : Color.Empty;
		node.ForeColor = (bSelected && node != SelectedNode) ? SystemColors.HighlightText : Color.Empty;
	}
	#endregion

	#region Event Handler(s)
	protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
	{
		// The empty child is replaced by the folder's subfolders the first time it opens.
		if(e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
		{
			e.Node.Nodes.Clear();
			foreach(FolderItem item in ((Folder)((FolderItem)e.Node.Tag).GetFolder).Items())
			{
				if(item.IsFolder && !item.IsBrowsable) e.Node.Nodes.Add(CreateNode(item));
			}
		}
		base.OnBeforeExpand(e);
	}

	protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
	{
		// Ctrl+click on a selected node takes it out of the selection.
		if((Control.ModifierKeys & Keys.Control) != 0 && m_selectedNodes.Contains(e.Node))
		{
			m_selectedNodes.Remove(e.Node);
			Highlight(e.Node, false);
			e.Cancel = true;
		}
		base.OnBeforeSelect(e);
	}

	protected override void OnAfterSelect(TreeViewEventArgs e)
	{
		if((Control.ModifierKeys & Keys.Control) == 0)
		{
			foreach(TreeNode node in m_selectedNodes) Highlight(node, false);
			m_selectedNodes.Clear();
		}
		if(!m_selectedNodes.Contains(e.Node)) m_selectedNodes.Add(e.Node);
		foreach(TreeNode node in m_selectedNodes) Highlight(node, true);
		base.OnAfterSelect(e);
	}

	// Click is raised once the clicked node is selected, as the Windows tree does; a toolkit
	// that raises it before the mouse-up which selects the node has it held until then.
	protected override void OnMouseDown(MouseEventArgs e)
	{
		m_bMouseDown = true;
		base.OnMouseDown(e);
	}

	protected override void OnClick(EventArgs e)
	{
		if(m_bMouseDown) m_bClicked = true;
		else base.OnClick(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		m_bMouseDown = false;
		base.OnMouseUp(e);
		if(m_bClicked)
		{
			m_bClicked = false;
			base.OnClick(e);
		}
	}
	#endregion
}
