/*
 * Shows a dialog for adding or editing one unit conversion: a user unit name, scale, offset, unit
 * type, SI unit and comment. The constructor clones the given conversion, fills the unit-type list
 * from the CUnits catalogue, and copies the clone's values into the controls. Edits are read back
 * into the clone only when OK is pressed. If every field passes validation, the clone replaces the
 * UnitConversion property and the dialog closes with DialogResult.OK, so the form never writes to
 * the object passed in.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Units
{
	public class CUnitConversionForm : CForm
	{
		#region Data Members
		/// <summary>
		/// Working clone that validation writes into; it becomes UnitConversion only after a
		/// successful OK.
		/// </summary>
		private CUnitConversion m_unitConversionCopy;
		private CUnitConversion m_unitConversion;
		private CUnits m_units;
		private System.Windows.Forms.Label lblUserUnit;
		private System.Windows.Forms.Label lblComments;
		private System.Windows.Forms.Label lblUnitType;
		private System.Windows.Forms.Label lblSiUnit;
		private System.Windows.Forms.Label lblOffset;
		private System.Windows.Forms.Label lblScale;
		private System.Windows.Forms.TextBox txtUserUnit;
		private System.Windows.Forms.TextBox txtComments;
		private System.Windows.Forms.TextBox txtSIUnit;
		private System.Windows.Forms.TextBox txtOffset;
		private System.Windows.Forms.TextBox txtScale;
		private System.Windows.Forms.ComboBox cmbUnitType;
		private System.Windows.Forms.Button btnOK;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// bEditMode chooses the title and locks the user unit name. Units must be assigned before
		/// SetUnitConversion runs, because setting the combo text there raises
		/// cmbUnitType_TextChanged, which reads Units.
		/// </summary>
		public CUnitConversionForm( Icon icon, CUnitConversion uc, CUnits units, bool bEditMode )
			: base( icon )
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				//We need a UnitConversion to display, so if one is not provided then close this form
				if( uc == null )
				{
					MessageBox.Show( this, "Null Reference Passed: CUnitConversion", "CUnitConversionForm", MessageBoxButtons.OK, MessageBoxIcon.Error );
					this.Close();
				}

				UnitConversion      = uc;
				// Edits go to the clone, so a cancelled dialog leaves the caller's object as it
				// was.
				UnitConversionCopy  = (CUnitConversion)uc.Clone();

				if( units == null )
				{
					MessageBox.Show( this, "Null Reference Passed: CUnits", "CUnitConversionForm", MessageBoxButtons.OK, MessageBoxIcon.Error );
					this.Close();
				}
				this.Units = units;
				// The combo holds each type's ToString text and is sorted, so the displayed order
				// need not match the order of this list.
				ArrayList unitTypes = this.Units.GetUnitTypes();
				cmbUnitType.Items.Clear();
				for( int index = 0; index < unitTypes.Count; index++ )
					cmbUnitType.Items.Add( unitTypes[index].ToString() );

				SetUnitConversion();
                this.Text = string.Format("{0} Unit Conversion", bEditMode ? "Edit" : "Add");

				// Don't allow the User's Unit to get edited.
				txtUserUnit.ReadOnly = bEditMode;

			}
			catch( Exception e )
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Instruments.\n\n" + e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error );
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
			this.lblUserUnit = new System.Windows.Forms.Label();
			this.lblComments = new System.Windows.Forms.Label();
			this.lblUnitType = new System.Windows.Forms.Label();
			this.lblSiUnit = new System.Windows.Forms.Label();
			this.lblOffset = new System.Windows.Forms.Label();
			this.lblScale = new System.Windows.Forms.Label();
			this.txtUserUnit = new System.Windows.Forms.TextBox();
			this.txtComments = new System.Windows.Forms.TextBox();
			this.txtSIUnit = new System.Windows.Forms.TextBox();
			this.txtOffset = new System.Windows.Forms.TextBox();
			this.txtScale = new System.Windows.Forms.TextBox();
			this.cmbUnitType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(208, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 176);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 144);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 179);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(300, 22);
			// 
			// lblUserUnit
			// 
			this.lblUserUnit.Location = new System.Drawing.Point(4, 8);
			this.lblUserUnit.Name = "lblUserUnit";
			this.lblUserUnit.Size = new System.Drawing.Size(64, 20);
			this.lblUserUnit.TabIndex = 2;
			this.lblUserUnit.Text = "User Unit:";
			this.lblUserUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblComments
			// 
			this.lblComments.Location = new System.Drawing.Point(4, 148);
			this.lblComments.Name = "lblComments";
			this.lblComments.Size = new System.Drawing.Size(64, 20);
			this.lblComments.TabIndex = 3;
			this.lblComments.Text = "Comments:";
			this.lblComments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUnitType
			// 
			this.lblUnitType.Location = new System.Drawing.Point(4, 92);
			this.lblUnitType.Name = "lblUnitType";
			this.lblUnitType.Size = new System.Drawing.Size(64, 20);
			this.lblUnitType.TabIndex = 4;
			this.lblUnitType.Text = "Unit Type:";
			this.lblUnitType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSiUnit
			// 
			this.lblSiUnit.Location = new System.Drawing.Point(4, 120);
			this.lblSiUnit.Name = "lblSiUnit";
			this.lblSiUnit.Size = new System.Drawing.Size(64, 20);
			this.lblSiUnit.TabIndex = 5;
			this.lblSiUnit.Text = "SI Unit:";
			this.lblSiUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblOffset
			// 
			this.lblOffset.Location = new System.Drawing.Point(4, 64);
			this.lblOffset.Name = "lblOffset";
			this.lblOffset.Size = new System.Drawing.Size(64, 20);
			this.lblOffset.TabIndex = 6;
			this.lblOffset.Text = "Offset:";
			this.lblOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblScale
			// 
			this.lblScale.Location = new System.Drawing.Point(4, 36);
			this.lblScale.Name = "lblScale";
			this.lblScale.Size = new System.Drawing.Size(64, 20);
			this.lblScale.TabIndex = 7;
			this.lblScale.Text = "Scale:";
			this.lblScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUserUnit
			// 
			this.txtUserUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtUserUnit.Location = new System.Drawing.Point(68, 8);
			this.txtUserUnit.Name = "txtUserUnit";
			this.txtUserUnit.Size = new System.Drawing.Size(136, 20);
			this.txtUserUnit.TabIndex = 8;
			this.txtUserUnit.Text = "";
			// 
			// txtComments
			// 
			this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtComments.Location = new System.Drawing.Point(68, 148);
			this.txtComments.Name = "txtComments";
			this.txtComments.Size = new System.Drawing.Size(136, 20);
			this.txtComments.TabIndex = 9;
			this.txtComments.Text = "";
			// 
			// txtSIUnit
			// 
			this.txtSIUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtSIUnit.Location = new System.Drawing.Point(68, 120);
			this.txtSIUnit.Name = "txtSIUnit";
			this.txtSIUnit.Size = new System.Drawing.Size(136, 20);
			this.txtSIUnit.TabIndex = 10;
			this.txtSIUnit.Text = "";
			// 
			// txtOffset
			// 
			this.txtOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtOffset.Location = new System.Drawing.Point(68, 64);
			this.txtOffset.Name = "txtOffset";
			this.txtOffset.Size = new System.Drawing.Size(136, 20);
			this.txtOffset.TabIndex = 11;
			this.txtOffset.Text = "";
			// 
			// txtScale
			// 
			this.txtScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtScale.Location = new System.Drawing.Point(68, 36);
			this.txtScale.Name = "txtScale";
			this.txtScale.Size = new System.Drawing.Size(136, 20);
			this.txtScale.TabIndex = 12;
			this.txtScale.Text = "";
			// 
			// cmbUnitType
			// 
			this.cmbUnitType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbUnitType.IntegralHeight = false;
			this.cmbUnitType.Location = new System.Drawing.Point(68, 92);
			this.cmbUnitType.Name = "cmbUnitType";
			this.cmbUnitType.Size = new System.Drawing.Size(136, 21);
			this.cmbUnitType.Sorted = true;
			this.cmbUnitType.TabIndex = 13;
			this.cmbUnitType.TextChanged += new System.EventHandler(this.cmbUnitType_TextChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 116);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CUnitConversionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(300, 201);
			this.Controls.Add(this.cmbUnitType);
			this.Controls.Add(this.txtScale);
			this.Controls.Add(this.txtOffset);
			this.Controls.Add(this.txtSIUnit);
			this.Controls.Add(this.txtComments);
			this.Controls.Add(this.txtUserUnit);
			this.Controls.Add(this.lblScale);
			this.Controls.Add(this.lblOffset);
			this.Controls.Add(this.lblSiUnit);
			this.Controls.Add(this.lblUnitType);
			this.Controls.Add(this.lblComments);
			this.Controls.Add(this.lblUserUnit);
			this.Name = "CUnitConversionForm";
			this.Text = "CUnitConversionForm";
			this.Controls.SetChildIndex(this.lblUserUnit, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.Controls.SetChildIndex(this.lblComments, 0);
			this.Controls.SetChildIndex(this.lblUnitType, 0);
			this.Controls.SetChildIndex(this.lblSiUnit, 0);
			this.Controls.SetChildIndex(this.lblOffset, 0);
			this.Controls.SetChildIndex(this.lblScale, 0);
			this.Controls.SetChildIndex(this.txtUserUnit, 0);
			this.Controls.SetChildIndex(this.txtComments, 0);
			this.Controls.SetChildIndex(this.txtSIUnit, 0);
			this.Controls.SetChildIndex(this.txtOffset, 0);
			this.Controls.SetChildIndex(this.txtScale, 0);
			this.Controls.SetChildIndex(this.cmbUnitType, 0);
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

		public CUnitConversion UnitConversion
		{
			get { return m_unitConversion; }
			set { m_unitConversion = value; }
		}
		private CUnitConversion UnitConversionCopy
		{
			get { return m_unitConversionCopy; }
			set { m_unitConversionCopy = value; }
		}
		#endregion

		#region Internal Methods
		private void SetUnitConversion()
		{
			try
			{
				txtUserUnit.Text		= UnitConversionCopy.Name;
				// Scale and offset are shown with double.ToString, which uses the current culture,
				// the same culture double.Parse uses when reading them back.
				txtScale.Text			= UnitConversionCopy.Scale.ToString();
				txtOffset.Text			= UnitConversionCopy.Offset.ToString();
				txtSIUnit.Text			= UnitConversionCopy.SIUnit;
				cmbUnitType.Text		= UnitConversionCopy.UnitType;
				txtComments.Text		= UnitConversionCopy.Comment;
			}
			catch(Exception e)
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Instruments.\n\n" + e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error );
			}
		}

		private void cmbUnitType_TextChanged( object sender, System.EventArgs e )
		{
			// Text is uppercased to match the form in which GetUnitConversion stores UnitType.
			// Typing an existing type fills in the SI unit of that type's first conversion and
			// locks the box. A new type name unlocks the box for free entry.
			string unitType = cmbUnitType.Text.ToUpper();
			if( this.Units.GetUnitTypes().Contains( unitType ) )
			{
				txtSIUnit.Enabled = false;											// Prevent the user from changing the SIUnit
				CUnitConversionCollection conversions = this.Units.GetUnitType( unitType );
				// An empty group leaves the earlier SI unit text in place, but the box stays
				// locked.
				if( conversions.Count > 0 )
					txtSIUnit.Text = conversions[0].SIUnit;
			}
			else
                txtSIUnit.Enabled = true;											// Allow the user to change the SIUnit
		}
		#endregion

		#region User Interface Handlers
		private void btnOK_Click( object sender, System.EventArgs e )
		{
			try
			{
				if( GetUnitConversion() == true )
				{
					// Only the UnitConversion reference is replaced; callers get the edited values
					// through this property.
					this.UnitConversion = UnitConversionCopy;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			catch( Exception ex )
			{
				MessageBox.Show(
					this,
					"Please copy this information and report this incident to Northwind Instruments.\n\n" + ex.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Checks every field in turn rather than stopping at the first error, so one click can
		/// show several message boxes; any failure returns false and keeps the dialog open. Fields
		/// are written into the clone as they are read, even when another field fails, but
		/// btnOK_Click publishes the clone only when this returns true.
		/// </summary>
		private bool GetUnitConversion()
		{
			bool retval = true;

            try
            {
                UnitConversionCopy.Name = txtUserUnit.Text;
                if (UnitConversionCopy.Name == "")
                {
                    MessageBox.Show(this, "User Name is a required field.", "Invalid User Name", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retval = false;
                }

                try
                {
                    // double.Parse follows the current culture. Text such as "abc" or an empty box
                    // throws and is reported as an invalid scale, and Scale keeps its previous
                    // value.
                    UnitConversionCopy.Scale = double.Parse(txtScale.Text);
                }
                catch
                {
                    MessageBox.Show(this, string.Format("Scale must be a value between {0} and {1}", double.MinValue, double.MaxValue), "Invalid Scale", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retval = false;
                }

                try
                {
                    UnitConversionCopy.Offset = double.Parse(txtOffset.Text);
                }
                catch
                {
                    MessageBox.Show(this, string.Format("Offset must be a value between {0} and {1}", double.MinValue, double.MaxValue), "Invalid Offset", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retval = false;
                }

                // Unit type is stored uppercase, e.g. "length" becomes "LENGTH".
                UnitConversionCopy.UnitType = cmbUnitType.Text.ToUpper();
                if (UnitConversionCopy.UnitType == "")
                {
                    MessageBox.Show(this, "Unit Type is a required field.", "Invalid Unit Type", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retval = false;
                }
			
                // A disabled SI box still supplies its text, so an SI unit locked in from the
                // chosen type is saved.
                UnitConversionCopy.SIUnit = txtSIUnit.Text;
                if (UnitConversionCopy.SIUnit == "")
                {
                    MessageBox.Show(this, "SI Unit is a required field.", "Invalid SI Unit", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    retval = false;
                }
			
                UnitConversionCopy.Comment = txtComments.Text;
            }
            catch (Exception e)
            {
                MessageBox.Show(this, "Please copy this information and report this incident to Northwind Instruments.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            return retval;
		}
		#endregion
	}
}
