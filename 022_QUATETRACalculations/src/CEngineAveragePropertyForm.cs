/*
 * Implements a modal dialog that shows 16 cylinder include flags in a spreadsheet grid. Column 1
 * holds each label and column 2 holds "1" or "0". The two-argument constructor defaults every flag
 * to true, overlays the caller's values and fills the grid. The OK button reads column 2 back into
 * IncludeCylinder, sets DialogResult to OK and closes the dialog. The caller then reads
 * IncludeCylinder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QUATETRA.Common;


namespace QUATETRA.Calculations
{
	/// <summary>
	/// Summary description for CEngineAveragePropertyForm.
	/// </summary>
	public class CEngineAveragePropertyForm : CForm
	{
		#region	Members

		private bool[]	m_abIncludeCylinder;

		private AxFPSpread.AxvaSpread sprProperties;
		private Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		#endregion


		#region Constructors

		/// <summary>
		/// Leaves IncludeCylinder null and the grid empty; only the two-argument constructor fills
		/// them.
		/// </summary>
		public CEngineAveragePropertyForm()
		{
			InitializeComponent();
		}

		public CEngineAveragePropertyForm(Icon icon, bool[] abIncludeCylinder) : base(icon)
		{
			InitializeComponent();
			// Preset so that closing the dialog any way other than OK reports Cancel to
			// ShowDialog.
			DialogResult = DialogResult.Cancel;
			// initialize the property
			IncludeCylinder = new bool[16];
			for (int nCylinder = 0; nCylinder < IncludeCylinder.Length; nCylinder++)
			{
				IncludeCylinder[nCylinder] = true;
			}

			// Copies only the overlapping length. For example, a 4-element input leaves cylinders
			// 5 through 16 true, and entries past 16 are ignored.
			for (int cylinder = 0; cylinder < abIncludeCylinder.Length && cylinder < IncludeCylinder.Length; cylinder++)
			{
				this.IncludeCylinder[cylinder] = abIncludeCylinder[cylinder];
			}
			// Must follow the array setup, because it reads IncludeCylinder.
			PopulateSpreadsheet();
		}

		#endregion


		#region Destructors

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CEngineAveragePropertyForm));
			this.sprProperties = new AxFPSpread.AxvaSpread();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sprProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(264, 4);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 332);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			this.btnCancel.Location = new System.Drawing.Point(8, 300);
			this.btnCancel.Name = "btnCancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 339);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(360, 22);
			// 
			// sprProperties
			// 
			this.sprProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.sprProperties.Location = new System.Drawing.Point(4, 4);
			this.sprProperties.Name = "sprProperties";
			this.sprProperties.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("sprProperties.OcxState")));
			this.sprProperties.Size = new System.Drawing.Size(256, 332);
			this.sprProperties.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CEngineAveragePropertyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 361);
			this.Controls.Add(this.sprProperties);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CEngineAveragePropertyForm";
			this.Text = "Engine Average Properties";
			this.Controls.SetChildIndex(this.sprProperties, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.grpCommands.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sprProperties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		#region Event handlers

		private void btnOK_Click(object sender, System.EventArgs e)
		{
            try
            {
                // Set before Close so ShowDialog returns OK and the caller knows to read
                // IncludeCylinder.
                this.DialogResult = DialogResult.OK;
                GetSettings();
                Close();
            }
            catch (Exception err)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion


		#region Class functions

		private void GetSettings()
		{
		
            try
            {
                // Grid rows are 1-based, so row 1 maps to array index 0.
                sprProperties.Col = 2;
                for (int cylinder = 0; cylinder < this.IncludeCylinder.Length && cylinder < sprProperties.MaxRows; cylinder++)
                {
                    sprProperties.Row = cylinder + 1;
                    // Any text other than exactly "0" reads as included, so an empty cell gives
                    // true.
                    this.IncludeCylinder[cylinder] = (sprProperties.Text != "0");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion


		#region Properties

		/// <summary>
		/// The setter stores the array reference it is given rather than a copy.
		/// </summary>
		public bool[] IncludeCylinder
		{
			get
			{
				return this.m_abIncludeCylinder;
			}
			set
			{
				this.m_abIncludeCylinder = value;
			}
		}

		#endregion


		#region Private utility functions

		private void PopulateSpreadsheet()
		{
            try
            {
                // Resetting to 0 and then to the array length leaves exactly one row per cylinder.
                sprProperties.MaxRows = 0;
                sprProperties.MaxRows = IncludeCylinder.Length;
                for (int cylinder = 0; cylinder < IncludeCylinder.Length; cylinder++)
                {
                    sprProperties.Row = cylinder + 1;
                    sprProperties.Col = 1;
                    // These labels use the same names that the caller looks up as global
                    // properties.
                    sprProperties.Text = string.Format("Include Cylinder{0}", cylinder + 1);
                    sprProperties.Col = 2;
                    sprProperties.Text = (IncludeCylinder[cylinder] ? "1" : "0");
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Engineering, Inc.\n\n" + err.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		#endregion

	}
}
