/*
 * The constructor stores the caller's CUnits and fills the list view, with each row's Tag holding
 * its CUnitConversion. Add, Edit and Delete change Units.Conversions, call Units.Refresh, then
 * rebuild every row through SetConversions, which reselects a row by name and calls
 * UpdateControls. UpdateControls sets the Edit and Delete buttons and the status text from the
 * selected row, on every selection change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Units
{
	/// <summary>
	/// Lists the unit conversions of a CUnits and lets the user add, edit and delete them through
	/// CUnitConversionForm. The CUnits passed in is changed in place; the caller saves it.
	/// Only user defined conversions may be edited or deleted, since the system ones are put back
	/// by CUnits.LoadDefaults on every load.
	/// </summary>
	public class CUnitsForm : CForm
	{
		#region Data Members
		/// <summary>
		/// The caller's own CUnits; every edit goes straight into its Conversions collection.
		/// </summary>
		private CUnits m_units;
		private System.Windows.Forms.ListView lsvConversions;
		private System.Windows.Forms.ColumnHeader lsvchUserUnit;
		private System.Windows.Forms.ColumnHeader lsvchScale;
		private System.Windows.Forms.ColumnHeader lsvchOffset;
		private System.Windows.Forms.ColumnHeader lsvchUnitType;
		private System.Windows.Forms.ColumnHeader lsvchSIUnit;
		private System.Windows.Forms.ColumnHeader lsvchComments;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnDelete;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		public CUnitsForm( Icon icon, CUnits units )
			: base( icon )
		{
			try
			{
				InitializeComponent();

				// With null units, SetConversions is never called, so nothing reads the null Units
				// and the list stays empty.
				if( units == null )
				{
					MessageBox.Show( this, "Null Reference Passed: CUnits", "CUnitsForm", MessageBoxButtons.OK, MessageBoxIcon.Error );
					this.Close();
				}
				else
				{
					// Units must be set before SetConversions reads Units.Conversions.
					this.Units = units;
					SetConversions();
				}
			}
			catch( Exception e )
			{
				// An exception here is reported, and the form is left as far as it got.
				MessageBox.Show( this, "Please copy this information and report this incident to Northwind Instruments.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		#endregion

		#region Disposal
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
		#endregion

		#region Windows Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lsvConversions = new System.Windows.Forms.ListView();
			this.lsvchUserUnit = new System.Windows.Forms.ColumnHeader();
			this.lsvchScale = new System.Windows.Forms.ColumnHeader();
			this.lsvchOffset = new System.Windows.Forms.ColumnHeader();
			this.lsvchUnitType = new System.Windows.Forms.ColumnHeader();
			this.lsvchSIUnit = new System.Windows.Forms.ColumnHeader();
			this.lsvchComments = new System.Windows.Forms.ColumnHeader();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnDelete);
			this.grpCommands.Controls.Add(this.btnEdit);
			this.grpCommands.Controls.Add(this.btnAdd);
			this.grpCommands.Location = new System.Drawing.Point(508, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 376);
			this.grpCommands.Controls.SetChildIndex(this.btnAdd, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnEdit, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnDelete, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 344);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 378);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(600, 22);
			// 
			// lsvConversions
			// 
			this.lsvConversions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lsvConversions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.lsvchUserUnit,
				this.lsvchScale,
				this.lsvchOffset,
				this.lsvchUnitType,
				this.lsvchSIUnit,
				this.lsvchComments});
			this.lsvConversions.FullRowSelect = true;
			this.lsvConversions.HideSelection = false;
			this.lsvConversions.Location = new System.Drawing.Point(4, 6);
			this.lsvConversions.MultiSelect = false;
			this.lsvConversions.Name = "lsvConversions";
			this.lsvConversions.Size = new System.Drawing.Size(500, 368);
			this.lsvConversions.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lsvConversions.TabIndex = 0;
			this.lsvConversions.View = System.Windows.Forms.View.Details;
			this.lsvConversions.DoubleClick += new System.EventHandler(this.btnEdit_Click);
			this.lsvConversions.SelectedIndexChanged += new System.EventHandler(this.lsvConversions_SelectedIndexChanged);
			// 
			// lsvchUserUnit
			// 
			this.lsvchUserUnit.Text = "User Unit";
			this.lsvchUserUnit.Width = 70;
			// 
			// lsvchScale
			// 
			this.lsvchScale.Text = "Scale";
			this.lsvchScale.Width = 80;
			// 
			// lsvchOffset
			// 
			this.lsvchOffset.Text = "Offset";
			this.lsvchOffset.Width = 60;
			// 
			// lsvchUnitType
			// 
			this.lsvchUnitType.Text = "Unit Type";
			this.lsvchUnitType.Width = 100;
			// 
			// lsvchSIUnit
			// 
			this.lsvchSIUnit.Text = "SI Unit";
			this.lsvchSIUnit.Width = 55;
			// 
			// lsvchComments
			// 
			this.lsvchComments.Text = "Comments";
			this.lsvchComments.Width = 130;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(8, 16);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(8, 44);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(80, 23);
			this.btnEdit.TabIndex = 2;
			this.btnEdit.Text = "&Edit...";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(8, 72);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(80, 23);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// CUnitsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Controls.Add(this.lsvConversions);
			this.Name = "CUnitsForm";
			this.Text = "Unit Conversions";
			this.Controls.SetChildIndex(this.lsvConversions, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		private CUnits Units
		{
			get { return m_units; }
			set { m_units = value; }
		}

		/// <summary>
		/// The conversion of the selected row, or null when no row is selected.
		/// </summary>
		private CUnitConversion SelectedConversion
		{
			// The Tag holds the CUnitConversion set in SetConversions. MultiSelect is off, so
			// index 0 is the only selected row.
			get { return lsvConversions.SelectedItems.Count > 0 ? (CUnitConversion)lsvConversions.SelectedItems[0].Tag : null; }
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Fills the list with one row per conversion and keeps the row of the given name selected.
		/// </summary>
		private void SetConversions( string strSelect = null )
		{
			// The rows are rebuilt each time so they stay in step with Units.Conversions.
			// Ascending sorting orders them by the name column, so row order need not match
			// collection order.
			lsvConversions.Items.Clear();
			for( int index = 0; index < Units.Conversions.Count; index++ )
			{
				CUnitConversion uc = Units.Conversions[index];
				ListViewItem item = new ListViewItem( new string[] { uc.Name, uc.Scale.ToString(), uc.Offset.ToString(), uc.UnitType, uc.SIUnit, uc.Comment } );
				item.Tag = uc;
				lsvConversions.Items.Add( item );
				// A strSelect of null, or a name that is not found, leaves no row selected.
				item.Selected = uc.Name == strSelect;
			}
			if( lsvConversions.SelectedItems.Count > 0 )
				lsvConversions.SelectedItems[0].EnsureVisible();
			// The status text is also set when no row is selected and so no selection event fires.
			UpdateControls();
		}

		/// <summary>
		/// Edit and Delete serve only a selected, user defined conversion.
		/// </summary>
		private void UpdateControls()
		{
			CUnitConversion uc = SelectedConversion;
			// With a system row selected, both buttons are off and the status explains why. With
			// nothing selected, both are off and the status shows the count, such as "12 unit
			// conversions".
			btnEdit.Enabled = btnDelete.Enabled = uc != null && uc.UserDefined;
			statusBar.Text = uc == null || uc.UserDefined ? string.Format( "{0} unit conversions", Units.Conversions.Count ) : "System conversion: it cannot be edited or deleted";
		}
		#endregion

		#region User Interface Handlers
		private void lsvConversions_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			UpdateControls();
		}

		private void btnAdd_Click( object sender, System.EventArgs e )
		{
			try
			{
				// The result is read back from form.UnitConversion, not from the object passed in.
				CUnitConversionForm form = new CUnitConversionForm( Icon, new CUnitConversion(), Units, false );
				if( form.ShowDialog( this ) != DialogResult.OK )
					return;

				// Conversions are found by name, so a second one of the same name could never be
				// reached.
				if( Units.Conversions.Exists( form.UnitConversion.Name ) )
				{
					MessageBox.Show( this, string.Format( "A unit conversion named \"{0}\" already exists.", form.UnitConversion.Name ), "Add Unit Conversion", MessageBoxButtons.OK, MessageBoxIcon.Information );
					return;
				}
				Units.Conversions.Add( form.UnitConversion );
				// A new unit type gets its display unit here.
				Units.Refresh();
				// The new row is found by name and selected.
				SetConversions( form.UnitConversion.Name );
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Northwind Instruments.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void btnEdit_Click( object sender, System.EventArgs e )
		{
			try
			{
				CUnitConversion uc = SelectedConversion;
				// Double-click also comes here, so double-clicking a system row or an empty area
				// does nothing.
				if( uc == null || !uc.UserDefined )
					return;

				CUnitConversionForm form = new CUnitConversionForm( Icon, uc, Units, true );
				if( form.ShowDialog( this ) != DialogResult.OK )
					return;

				// The form hands back its edited copy under the same name; it takes the old one's
				// place.
				Units.Conversions.Delete( uc.Name );
				// Delete runs before Add, so the collection never holds two entries of one name at
				// once.
				Units.Conversions.Add( form.UnitConversion );
				Units.Refresh();
				SetConversions( uc.Name );
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Northwind Instruments.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		private void btnDelete_Click( object sender, System.EventArgs e )
		{
			try
			{
				CUnitConversion uc = SelectedConversion;
				if( uc == null || !uc.UserDefined )
					return;

				// Only Yes deletes; No leaves the collection and list untouched.
				if( MessageBox.Show( this, string.Format( "Are you sure you wish to delete the unit conversion \"{0}\"?", uc.Name ), "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
				{
					Units.Conversions.Delete( uc.Name );
					// A unit type left with no conversion loses its display unit.
					Units.Refresh();
					// No name is passed, so no row is selected afterwards and Edit and Delete turn
					// off.
					SetConversions();
				}
			}
			catch( Exception ex )
			{
				MessageBox.Show( this, "Please copy this information and report this incident to Northwind Instruments.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		#endregion
	}
}
