/*
 * Maps system parameter names to user aliases and lets the user edit them. CCalculationAlias is
 * one name/alias pair read and written as XML attributes. CCalculationAliasCollection holds the
 * pairs, translates in both directions, checks for clashes and restores defaults.
 * CCalculationAliasForm shows one calculation group's parameters in a two-column grid, writes each
 * edit straight into the Alias collection of its CCalculations, and refuses to close while
 * Validate reports a clash.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Collections;
using QUATETRA.FileIO;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
	#region CCalculationAlias

	public class CCalculationAlias: CObject
	{
		#region Local variables

		private string m_strAlias;

		#endregion

		public CCalculationAlias()
		{
			Alias = "";

			XmlName = "Alias";
		}

		public CCalculationAlias(CCalculationAlias alias) : base(alias)
		{
			Alias = alias.Alias;

			XmlName = "Alias";
		}

		public CCalculationAlias(string strName, string strAlias)
		{
			Name = strName;
	
			Alias = strAlias;

			XmlName = "Alias";
		}

		public string Alias
		{
			get{return m_strAlias;}
			set{m_strAlias = value;}
		}
	
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			AddAttribute(doc, node, "Name", Name);
			AddAttribute(doc, node, "Alias", Alias);

			return true;
		}

		/// <summary>
		/// A missing Alias attribute reads as an empty string; any exception, including one from
		/// the base read, yields false instead of propagating.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				if(!base.ReadData(node))return false;

				Alias = GetAttribute(node, "Alias", "");
			}
			catch
			{
				return false;
			}

			return true;
		}
	}

	#endregion

	#region CCalculationAliasCollection

	public class CCalculationAliasCollection: CObjectCollection
	{
		public CCalculationAliasCollection()
		{
			XmlName = "Aliases";
		}
		/// <summary>
		/// Deep copy: each pair is duplicated, so editing an alias in the copy leaves the source
		/// collection unchanged.
		/// </summary>
		public CCalculationAliasCollection(CCalculationAliasCollection collection)
		{
			for(int x = 0; x < collection.Count; x++)
				Add(new CCalculationAlias(collection[x]));

			XmlName = "Aliases";
		}
		new private void Add(CObject obj)
		{
		}
		public void Add(CCalculationAlias alias)
		{
			base.Add(alias);
		}
		public CCalculationAlias Find(string strName)
		{
			return (CCalculationAlias)base.Find(strName);
		}
		public new CCalculationAlias this[int index]
		{
			get{return (CCalculationAlias)base[index];}
		}

		/// <summary>
		/// Falls back to the system name when no pair exists, so parameters without an entry
		/// display under their own name.
		/// </summary>
		public string GetAlias(string strName)
		{
			CCalculationAlias alias = Find(strName);

			if(alias == null)
				return strName;

			return alias.Alias;
		}
		/// <summary>
		/// Linear reverse lookup; the first pair with that alias wins, and "" is returned when none
		/// matches.
		/// </summary>
		public string GetSystemName(string strAlias)
		{
			for(int x = 0; x < Count; x++)
			{
				if(this[x].Alias == strAlias)
				{
					return this[x].Name;
				}
			}

			return "";
		}

		/// <summary>
		/// Each pair is compared only with the pairs after it, for an alias equal to a later system
		/// name or a later alias. Every clash gets its own message box and the scan continues, so
		/// all clashes are reported before false is returned. Example: pairs (A, X) and (B, X) give
		/// one "X alias already exists for B" message.
		/// </summary>
		public bool Validate()
		{
			bool bResult = true;

			for(int x  = 0; x < Count; x++)
			{
				string strName  = this[x].Name;
				string strAlias = this[x].Alias;

				// check existing
				for(int i = x + 1; i < Count; i++)
				{
					if(this[i].Name == strAlias)
					{
						MessageBox.Show("Name already exists", 
							"Invalid " + strName + " Alias", 
							MessageBoxButtons.OK, MessageBoxIcon.Hand);
						bResult = false;
					}
					if(this[i].Alias == strAlias)
					{
						MessageBox.Show(strAlias + " alias already exists for " + 
							this[i].Name, 
							"Invalid " + strName + " Alias", 
							MessageBoxButtons.OK, MessageBoxIcon.Hand);
						bResult = false;
					}
				}
			}

			return bResult;
		}

		/// <summary>
		/// The defaults are restored by making every alias equal to its system name.
		/// </summary>
		public void Reset()
		{
			for(int x = 0; x < Count; x++)
			{
				this[x].Alias = this[x].Name;
			}
		}

		/// <summary>
		/// Child elements are appended to any existing pairs; a child whose Read fails is skipped
		/// rather than ending the load.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				for(int x = 0; x < node.ChildNodes.Count; x++)
				{
					CCalculationAlias alias = new CCalculationAlias();

					if(alias.Read(node.ChildNodes[x]))
					{
						Add(alias);
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
	}

	#endregion

	#region CCalculationAliasForm

	public class CCalculationAliasForm : System.Windows.Forms.Form
	{
		private const int SYSTEM_NAME_COLUMN = 0;
		private const int ALIAS_COLUMN = 1;

		private CCalculations m_calculations;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.Panel pnlCalculationAlias;
		private System.Windows.Forms.Label lblGroup;
		private System.Windows.Forms.ComboBox cmbGroup;
		private FarPoint.Win.Spread.FpSpread fpAlias;
		private FarPoint.Win.Spread.SheetView fpAlias_Sheet1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// A fresh CCalculations is assigned so the group list has a source before the caller
		/// supplies its own.
		/// </summary>
		public CCalculationAliasForm()
		{
			InitializeComponent();

			Calculations = new CCalculations();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnDefault = new System.Windows.Forms.Button();
			this.pnlCalculationAlias = new System.Windows.Forms.Panel();
			this.fpAlias = new FarPoint.Win.Spread.FpSpread();
			this.fpAlias_Sheet1 = new FarPoint.Win.Spread.SheetView();
			this.cmbGroup = new System.Windows.Forms.ComboBox();
			this.lblGroup = new System.Windows.Forms.Label();
			this.grpCommands.SuspendLayout();
			this.pnlCalculationAlias.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fpAlias)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpAlias_Sheet1)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.grpCommands.Controls.Add(this.btnClose);
			this.grpCommands.Controls.Add(this.btnDefault);
			this.grpCommands.Location = new System.Drawing.Point(588, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(88, 468);
			this.grpCommands.TabIndex = 1;
			this.grpCommands.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(8, 440);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(8, 16);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.TabIndex = 2;
			this.btnDefault.Text = "&Restore";
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// pnlCalculationAlias
			// 
			this.pnlCalculationAlias.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.pnlCalculationAlias.Controls.Add(this.fpAlias);
			this.pnlCalculationAlias.Controls.Add(this.cmbGroup);
			this.pnlCalculationAlias.Controls.Add(this.lblGroup);
			this.pnlCalculationAlias.DockPadding.Top = 26;
			this.pnlCalculationAlias.Location = new System.Drawing.Point(4, 4);
			this.pnlCalculationAlias.Name = "pnlCalculationAlias";
			this.pnlCalculationAlias.Size = new System.Drawing.Size(580, 464);
			this.pnlCalculationAlias.TabIndex = 2;
			// 
			// fpAlias
			// 
			this.fpAlias.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fpAlias.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpAlias.Location = new System.Drawing.Point(0, 26);
			this.fpAlias.Name = "fpAlias";
			this.fpAlias.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
																				 this.fpAlias_Sheet1});
			this.fpAlias.Size = new System.Drawing.Size(580, 438);
			this.fpAlias.TabIndex = 3;
			this.fpAlias.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpAlias.Change += new FarPoint.Win.Spread.ChangeEventHandler(this.fpAlias_Change);
			// 
			// fpAlias_Sheet1
			// 
			this.fpAlias_Sheet1.Reset();
			this.fpAlias_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this.fpAlias_Sheet1.ColumnCount = 2;
			this.fpAlias_Sheet1.RowCount = 0;
			this.fpAlias_Sheet1.ActiveSkin = new FarPoint.Win.Spread.SheetSkin("QUATETRADefault", System.Drawing.SystemColors.Control, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.LightGray, FarPoint.Win.Spread.GridLines.Both, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.Empty, System.Drawing.Color.AliceBlue, false, false, false, true, false);
			this.fpAlias_Sheet1.ColumnHeader.Cells.Get(0, 0).Text = "System Name";
			this.fpAlias_Sheet1.ColumnHeader.Cells.Get(0, 1).Text = "User Name";
			this.fpAlias_Sheet1.Columns.Get(0).Label = "System Name";
			this.fpAlias_Sheet1.Columns.Get(0).Width = 280F;
			this.fpAlias_Sheet1.Columns.Get(1).Label = "User Name";
			this.fpAlias_Sheet1.Columns.Get(1).Width = 280F;
			this.fpAlias_Sheet1.RowHeader.Visible = false;
			this.fpAlias_Sheet1.SheetName = "Sheet1";
			this.fpAlias_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.Location = new System.Drawing.Point(156, 0);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(164, 21);
			this.cmbGroup.Sorted = true;
			this.cmbGroup.TabIndex = 2;
			this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged);
			// 
			// lblGroup
			// 
			this.lblGroup.Location = new System.Drawing.Point(0, 0);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(152, 23);
			this.lblGroup.TabIndex = 1;
			this.lblGroup.Text = "Show parameters from group";
			this.lblGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// CCalculationAliasForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(680, 473);
			this.Controls.Add(this.pnlCalculationAlias);
			this.Controls.Add(this.grpCommands);
			this.Name = "CCalculationAliasForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Parameter Names";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CCalculationAliasForm_Closing);
			this.grpCommands.ResumeLayout(false);
			this.pnlCalculationAlias.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.fpAlias)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpAlias_Sheet1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public CCalculations Calculations
		{
			get{return m_calculations;}
			set
			{
				m_calculations = value;

				UpdateCalculationGroups();
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// The previous group is reselected if it still exists, else the first one; setting the
		/// selection raises SelectedIndexChanged, which rebuilds the grid.
		/// </summary>
		private void UpdateCalculationGroups()
		{
			ArrayList groups = Calculations.GetCalculationGroups();

			string strGroup = cmbGroup.Text;

			cmbGroup.Items.Clear();

			for(int x = 0; x < groups.Count; x++)
			{
				cmbGroup.Items.Add(groups[x].ToString());
			}

			if(cmbGroup.Items.Contains(strGroup))
			{
				cmbGroup.SelectedItem = strGroup;
			}
			else if(cmbGroup.Items.Count > 0)
			{
				cmbGroup.SelectedIndex = 0;
			}
		}
		private void cmbGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateAliasList();
		}
		/// <summary>
		/// One row is added per parameter in the selected group; the alias column shows GetAlias,
		/// so parameters without an entry show their system name.
		/// </summary>
		private void UpdateAliasList()
		{
			ArrayList list = new ArrayList();

			list = Calculations.GetCalculations("Parameter", cmbGroup.Text, "All", true);

			fpAlias.ActiveSheet.Rows.Count = 0;

			for(int x = 0; x < list.Count; x++)
			{
				fpAlias.ActiveSheet.Rows.Count++;

				string strName = list[x].ToString();
			
				fpAlias.ActiveSheet.Cells[x, SYSTEM_NAME_COLUMN].Text 
					= strName;
				fpAlias.ActiveSheet.Cells[x, ALIAS_COLUMN].Text 
					= Calculations.Alias.GetAlias(strName);
			}

			// Locking the system name column leaves only aliases editable, and fpAlias_Change
			// relies on that column to find the pair.
			fpAlias.ActiveSheet.Columns[SYSTEM_NAME_COLUMN].Locked = true;
		}

		/// <summary>
		/// The pair is created on the first edit. Validate only warns here and the edit is kept;
		/// the Closing handler keeps the form open until clashes are resolved.
		/// </summary>
		private void fpAlias_Change(object sender, FarPoint.Win.Spread.ChangeEventArgs e)
		{
			try
			{
				string strName = fpAlias.ActiveSheet.Cells[e.Row, SYSTEM_NAME_COLUMN].Text;

				CCalculationAlias calculationAlias = Calculations.Alias.Find(strName);

				if(calculationAlias == null)
				{
					calculationAlias = new CCalculationAlias(strName, "");

					Calculations.Alias.Add(calculationAlias);
				}
			
				calculationAlias.Alias = 
					fpAlias.ActiveSheet.Cells[e.Row, ALIAS_COLUMN].Text;

				Calculations.Alias.Validate();

			}
			catch(Exception ex)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to Example Systems, Inc.\n\n"+ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void btnDefault_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(this, "Are you sure you wish to restore the default settings?", Text,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				Calculations.Alias.Reset();

				UpdateAliasList();
			}
		}
		/// <summary>
		/// Cancelling the close keeps the form open while any clash remains.
		/// </summary>
		private void CCalculationAliasForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!Calculations.Alias.Validate())e.Cancel = true;
		}
	}

	#endregion
}
