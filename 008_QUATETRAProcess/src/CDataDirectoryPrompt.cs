/*
 * A modal prompt that shows a destination path in an editable text box and offers the two
 * DataDirectoryActions, Delete and Overwrite, in a drop-down list. OK closes it with
 * DialogResult.OK, after which the caller reads Destination and Action.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Process
{
	/// <summary>
	/// Asked by CProcessingNode.ProcessDestination when the destination holds files: the user picks
	/// the destination and whether its files are deleted or overwritten, or cancels the folder.
	/// </summary>
	public class CDataDirectoryPrompt : CForm
	{
		#region Private Members *******************************************************
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblDestination;
		private System.Windows.Forms.TextBox txtDestination;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.ComboBox cmbAction;
		private System.Windows.Forms.Button btnOK;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// Constructs the prompt for the given destination; Delete and Overwrite are offered, Delete
		/// first.
		/// </summary>
		/// <param name="strDestination">The destination that is not empty.</param>
		public CDataDirectoryPrompt(string strDestination)
		{
			InitializeComponent();

			// The items are the enum names as text, so Action can parse them back; renaming or
			// translating these strings would make Enum.Parse fail.
			cmbAction.Items.Add(DataDirectoryActions.Delete.ToString());
			cmbAction.Items.Add(DataDirectoryActions.Overwrite.ToString());
			// Selecting Delete here matters: the list is DropDownList, so its text is always one
			// of these items and never empty when Action parses it.
			cmbAction.SelectedIndex = 0;
			Destination = strDestination;
		}
		#endregion

		#region Properties ************************************************************
		/// <summary>
		/// The destination the files are written to.
		/// </summary>
		public string Destination
		{
			get { return txtDestination.Text; }
			// The box is editable, so the user may change the destination before pressing OK.
			set { txtDestination.Text = value; }
		}

		/// <summary>
		/// What is done with the files already in the destination.
		/// </summary>
		public DataDirectoryActions Action
		{
			// For example, the selected item "Overwrite" parses back to
			// DataDirectoryActions.Overwrite.
			get { return (DataDirectoryActions)Enum.Parse(typeof(DataDirectoryActions), cmbAction.Text); }
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblDestination = new System.Windows.Forms.Label();
			this.txtDestination = new System.Windows.Forms.TextBox();
			this.lblAction = new System.Windows.Forms.Label();
			this.cmbAction = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(8, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(312, 20);
			this.lblMessage.Text = "The destination directory is not empty.";
			// 
			// lblDestination
			// 
			this.lblDestination.Location = new System.Drawing.Point(8, 36);
			this.lblDestination.Name = "lblDestination";
			this.lblDestination.Size = new System.Drawing.Size(312, 16);
			this.lblDestination.Text = "Destination:";
			// 
			// txtDestination
			// 
			this.txtDestination.Location = new System.Drawing.Point(8, 54);
			this.txtDestination.Name = "txtDestination";
			this.txtDestination.Size = new System.Drawing.Size(312, 20);
			this.txtDestination.TabIndex = 0;
			// 
			// lblAction
			// 
			this.lblAction.Location = new System.Drawing.Point(8, 86);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(312, 16);
			this.lblAction.Text = "Perform this action on the files in the destination:";
			// 
			// cmbAction
			// 
			this.cmbAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAction.Location = new System.Drawing.Point(8, 104);
			this.cmbAction.Name = "cmbAction";
			this.cmbAction.Size = new System.Drawing.Size(160, 21);
			this.cmbAction.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(8, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 98;
			this.btnOK.Text = "&OK";
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(328, 0);
			this.grpCommands.Size = new System.Drawing.Size(96, 176);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 144);
			this.btnCancel.Text = "&Cancel";
			// 
			// CDataDirectoryPrompt
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(424, 198);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblDestination);
			this.Controls.Add(this.txtDestination);
			this.Controls.Add(this.lblAction);
			this.Controls.Add(this.cmbAction);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "CDataDirectoryPrompt";
			this.Text = "Destination Not Empty";
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
