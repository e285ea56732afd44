using System;
using System.Windows.Forms;

namespace QUATETRA.Common
{
	/// <summary>
	/// The base form that edits the definitions of a CDefinitionCollection: a name box with the
	/// saved definitions, a description, and New, Save and Delete commands. Derived forms show the
	/// details of the definition in pnlDetails and override NewDefinition, LoadDefinition,
	/// SaveDefinition and UpdateControls.
	/// </summary>
	public class CDefinitionForm : CForm
	{
		#region Private Members *******************************************************
		private CDefinitionCollection	m_definitions;		// The definitions being edited.
		private CDefinition				m_definition;		// The definition shown in the form.
		private bool					m_bModified;		// True when the shown definition has unsaved changes.
		private bool					m_bUpdating;		// True while the name list is being refilled.

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.ComboBox cmbDefinitions;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Protected Members *****************************************************
		/// <summary>
		/// The description of the definition.
		/// </summary>
		protected System.Windows.Forms.TextBox txtDescription;
		/// <summary>
		/// The panel in which a derived form shows the details of the definition.
		/// </summary>
		protected System.Windows.Forms.Panel pnlDetails;
		#endregion

		#region Constructors **********************************************************
		/// <summary>
		/// The default constructor.
		/// </summary>
		public CDefinitionForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Dispose ***************************************************************
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.cmbDefinitions = new System.Windows.Forms.ComboBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.pnlDetails = new System.Windows.Forms.Panel();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			this.ClientSize = new System.Drawing.Size(717, 498);
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnNew);
			this.grpCommands.Controls.Add(this.btnSave);
			this.grpCommands.Controls.Add(this.btnDelete);
			this.grpCommands.Location = new System.Drawing.Point(625, 0);
			this.grpCommands.Size = new System.Drawing.Size(92, 472);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 440);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(4, 8);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(72, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name";
			// 
			// cmbDefinitions
			// 
			this.cmbDefinitions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.cmbDefinitions.Location = new System.Drawing.Point(80, 4);
			this.cmbDefinitions.Name = "cmbDefinitions";
			this.cmbDefinitions.Size = new System.Drawing.Size(540, 21);
			this.cmbDefinitions.Sorted = true;
			this.cmbDefinitions.TabIndex = 1;
			this.cmbDefinitions.SelectedIndexChanged += new System.EventHandler(this.cmbDefinitions_SelectedIndexChanged);
			this.cmbDefinitions.TextChanged += new System.EventHandler(this.cmbDefinitions_TextChanged);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(4, 36);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(72, 16);
			this.lblDescription.TabIndex = 2;
			this.lblDescription.Text = "Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtDescription.Location = new System.Drawing.Point(80, 32);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(540, 40);
			this.txtDescription.TabIndex = 3;
			this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
			// 
			// pnlDetails
			// 
			this.pnlDetails.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlDetails.Location = new System.Drawing.Point(4, 80);
			this.pnlDetails.Name = "pnlDetails";
			this.pnlDetails.Size = new System.Drawing.Size(616, 392);
			this.pnlDetails.TabIndex = 4;
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(8, 16);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(80, 24);
			this.btnNew.TabIndex = 1;
			this.btnNew.Text = "&New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(8, 44);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(80, 24);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(8, 72);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(80, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// CDefinitionForm
			// 
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.cmbDefinitions);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.pnlDetails);
			this.Name = "CDefinitionForm";
			this.Text = "Definitions";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CDefinitionForm_Closing);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties ************************************************************
		/// <summary>
		/// The collection of definitions the form edits.
		/// </summary>
		protected CDefinitionCollection DefinitionCollection
		{
			get { return m_definitions; }
			set { m_definitions = value; }
		}

		/// <summary>
		/// The definition shown in the form.
		/// </summary>
		protected CDefinition Definition
		{
			get { return m_definition; }
			set { m_definition = value; }
		}

		/// <summary>
		/// True when the shown definition has changes that are not saved to the collection.
		/// </summary>
		protected bool Modified
		{
			get { return m_bModified; }
			set { m_bModified = value; }
		}
		#endregion

		#region Overridables **********************************************************
		/// <summary>
		/// Starts a new, empty definition.
		/// </summary>
		protected virtual void NewDefinition()
		{
		}

		/// <summary>
		/// Shows the definition of the given name.
		/// </summary>
		/// <param name="strName">The name of the definition in the collection.</param>
		protected virtual void LoadDefinition(string strName)
		{
		}

		/// <summary>
		/// Adds the shown definition to the collection under the given name.
		/// </summary>
		/// <param name="strName">The name to save the definition under.</param>
		protected virtual void SaveDefinition(string strName)
		{
		}

		/// <summary>
		/// Enables the commands for the state of the form.
		/// </summary>
		protected virtual void UpdateControls()
		{
			try
			{
				string strName			= this.cmbDefinitions.Text.Trim();
				this.btnSave.Enabled	= (strName != "" && this.Definition != null && this.DefinitionCollection != null);
				this.btnDelete.Enabled	= (this.DefinitionCollection != null && this.DefinitionCollection.Exists(strName));
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Methods ***************************************************************
		/// <summary>
		/// Refills the name list from the collection and selects the shown definition's name.
		/// </summary>
		protected void UpdateDefinitions()
		{
			try
			{
				m_bUpdating					= true;
				string strSelected			= (this.Definition != null && this.Definition.Name != null && this.Definition.Name != "") ? this.Definition.Name : this.cmbDefinitions.Text;

				this.cmbDefinitions.Items.Clear();
				for (int j = 0; this.DefinitionCollection != null && j < this.DefinitionCollection.Count; j++)
					this.cmbDefinitions.Items.Add(this.DefinitionCollection[j].Name);

				int iIndex					= this.cmbDefinitions.Items.IndexOf(strSelected);
				if (iIndex >= 0)
					this.cmbDefinitions.SelectedIndex	= iIndex;
				else
					this.cmbDefinitions.Text	= strSelected;
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				m_bUpdating					= false;
			}
			UpdateControls();
		}

		/// <summary>
		/// Asks whether the changes of the shown definition are to be saved, and saves them when
		/// the answer is Yes.
		/// </summary>
		/// <returns>False when the user cancels. Otherwise, true.</returns>
		private bool PromptSave()
		{
			if (!this.Modified || this.DefinitionCollection == null || this.Definition == null)
				return true;

			string strName = (this.Definition.Name != null && this.Definition.Name != "") ? this.Definition.Name : this.cmbDefinitions.Text.Trim();
			DialogResult result = MessageBox.Show(this, "Save the changes to " + (strName == "" ? "the new definition" : strName) + "?",
				this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			if (result == DialogResult.Cancel)
				return false;
			if (result == DialogResult.Yes)
				return Save(strName);

			this.Modified = false;
			return true;
		}

		/// <summary>
		/// Saves the shown definition under the given name, replacing a definition of that name.
		/// </summary>
		/// <param name="strName">The name to save the definition under.</param>
		/// <returns>True if the definition was saved. Otherwise, false.</returns>
		private bool Save(string strName)
		{
			strName = strName.Trim();
			if (strName == "")
			{
				MessageBox.Show(this, "Please enter a name for the definition.", "Invalid Name", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.cmbDefinitions.Focus();
				return false;
			}

			this.DefinitionCollection.Delete(strName);
			SaveDefinition(strName);
			this.Modified = false;
			UpdateDefinitions();
			return true;
		}
		#endregion

		#region Event Handlers ********************************************************
		/// <summary>
		/// Shows the definition that was handed to the form before it opened.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (this.Definition != null && this.DefinitionCollection != null && this.DefinitionCollection.Exists(this.Definition.Name))
			{
				LoadDefinition(this.Definition.Name);
				this.Modified = false;
			}
			UpdateDefinitions();
		}

		private void cmbDefinitions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (m_bUpdating || this.cmbDefinitions.SelectedIndex < 0)
					return;

				string strName = this.cmbDefinitions.SelectedItem.ToString();
				if (this.Definition != null && this.Definition.Name == strName && !this.Modified)
					return;

				if (!PromptSave())
					return;

				LoadDefinition(strName);
				this.Modified = false;
				UpdateDefinitions();
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cmbDefinitions_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating)
				UpdateControls();
		}

		private void txtDescription_TextChanged(object sender, System.EventArgs e)
		{
			if (!m_bUpdating && this.txtDescription.Focused)
				this.Modified = true;
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!PromptSave())
					return;

				NewDefinition();
				this.Modified = false;
				m_bUpdating = true;
				this.cmbDefinitions.SelectedIndex = -1;
				this.cmbDefinitions.Text = "";
				m_bUpdating = false;
				UpdateControls();
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strName = this.cmbDefinitions.Text.Trim();
				// Saving under the name of another saved definition replaces that definition.
				if (this.DefinitionCollection.Exists(strName) && (this.Definition.Name != strName)
					&& MessageBox.Show(this, "A definition with the name " + strName + " already exists.\n\nWould you like to replace it?",
						"Confirm Replace", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				Save(strName);
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strName = this.cmbDefinitions.Text.Trim();
				if (MessageBox.Show(this, "Are you sure you wish to delete " + strName + "?", "Confirm Delete",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				this.DefinitionCollection.Delete(strName);
				NewDefinition();
				this.Modified = false;
				m_bUpdating = true;
				this.cmbDefinitions.Text = "";
				m_bUpdating = false;
				UpdateDefinitions();
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void CDefinitionForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!PromptSave())
				e.Cancel = true;
		}
		#endregion
	}
}
