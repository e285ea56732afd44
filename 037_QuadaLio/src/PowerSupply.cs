/*
 * Dialog that shows 17 fixed power-rail check items in a grid with editable P/F and Notes columns,
 * and loads and saves those two values through power.ini. The constructor builds the designer
 * controls, then SetUpGrid creates the table and replaces the designer's table style, then
 * FillGrid copies stored values into the rows by index. Save & Close writes each row back under
 * the section name at the same index in GridVal. The row order in MakeDataSet and both GridVal
 * arrays must therefore stay aligned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Data;


namespace QuadaLio
{
	public class PowerSupply : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bnSave;
		private System.Windows.Forms.Button bnClose;
		private System.Windows.Forms.DataGrid dataGrid1;
		
		private System.Data.DataView myGridDataView; 
		/// <summary>
		/// Backs the grid through myGridDataView; bnSave_Click reads it directly by row index.
		/// </summary>
		public DataTable tGrid;
		
		public DataColumn cItem;
		public DataColumn cPF;
		public DataColumn cImage;

		private System.Windows.Forms.DataGridTableStyle PowerSupplyStyle;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
		private System.ComponentModel.Container components = null;


		public PowerSupply()
		{
			InitializeComponent();

			// Order matters: FillGrid writes into rows that MakeDataSet creates inside SetUpGrid.
			SetUpGrid();
			FillGrid();
		}

		/// <summary>
		/// Row i takes its values from the power.ini section named GridVal[i]. Key PF goes to
		/// column 1, and key Notes goes to column 2, which is Notes because only Item, P/F and
		/// Notes are added to the table. The loop bound of 17 equals both the array length and the
		/// row count.
		/// </summary>
		public void FillGrid()
		{
			string[] GridVal = new string[] {"6455Core","VCC1.8","FPGAVDD","VCC3.3","VCC1.5","VCC2.5","Vref10_1","Vref10_2","Vref10_3","Vref10_4","Vref10_5","Vref10_6","VCC5atDF","V15p","V15n","Vref+5","Vref-5"};

			string strTemp;
			Ini gFile = new Ini();
			for (int i=0; i<17; i++)
			{
				strTemp = gFile.GetIniFileString("power.ini","" + GridVal[i], "PF", "");
				this.myGridDataView.Table.Rows[i][1] = strTemp;
				strTemp = gFile.GetIniFileString("power.ini","" + GridVal[i], "Notes", "");
				this.myGridDataView.Table.Rows[i][2] = strTemp;
			}

		}

		/// <summary>
		/// Adds a text column style whose header and mapping name are the data column's name, so
		/// the grid binds it by name.
		/// </summary>
		public void SetColumnSize(DataGridTableStyle ts, System.Data.DataColumn dataColumn, int Width)
		{
			DataGridTextBoxColumn TSCol1 = new DataGridTextBoxColumn();
			TSCol1.TextBox.Enabled = true;
			TSCol1.HeaderText = dataColumn.ColumnName;
			TSCol1.MappingName = dataColumn.ColumnName;
			TSCol1.Width = Width;
			ts.GridColumnStyles.Add(TSCol1);
		}



		/// <summary>
		/// Clears any table styles the designer added and adds one mapped to the table's name,
		/// GridTable, so the widths 100, 50 and 350 apply to Item, P/F and Notes.
		/// </summary>
		private void SetUpGrid()
		{
			MakeDataSet();

			this.dataGrid1.DataSource = this.myGridDataView;

			DataGridTableStyle PowerSupplyStyle = new DataGridTableStyle();
			DataTable dataTable = ((DataView)dataGrid1.DataSource).Table;

			//Clear the grids table styles.
			this.dataGrid1.TableStyles.Clear();

			PowerSupplyStyle.MappingName = dataTable.TableName;
			DataColumn dataColumn = dataTable.Columns[0];
		        
			SetColumnSize(PowerSupplyStyle, dataTable.Columns[0], 100);
			SetColumnSize(PowerSupplyStyle, dataTable.Columns[1], 50);
			SetColumnSize(PowerSupplyStyle, dataTable.Columns[2], 350);

			this.dataGrid1.TableStyles.Add(PowerSupplyStyle);

		}

		/// <summary>
		/// The rows' display labels differ from the INI section names in GridVal; only position
		/// links them.
		/// </summary>
		private void MakeDataSet()
		{

			// Create a new DataTable.
			tGrid = new DataTable("GridTable");
			
			// Create new DataColumns by ColumnName.
				cItem = new DataColumn("Item");
				cPF = new DataColumn("P/F");
			cImage = new DataColumn("Image");
				cNotes = new DataColumn("Notes");

			// Add the Columns to the new DataTable.
				tGrid.Columns.Add(cItem);
				tGrid.Columns.Add(cPF);
				tGrid.Columns.Add(cNotes);
			
			DataRow dRow = tGrid.NewRow();
			dRow["Item"]="6455 Core 1.25V +/- 5%";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="VCC1.8";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="FPGAVDD(1.2V)";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="VCC3.3";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="VCC1.5";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="VCC2.5";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 1";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 2";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 3";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 4";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 5";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref10 6";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="VDD5 at CF";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="V15p(13V)";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="V15n(-13V)";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);


			dRow = tGrid.NewRow();
			dRow["Item"]="Vref 5";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);

			dRow = tGrid.NewRow();
			dRow["Item"]="Vref -5";
			dRow["P/F"]="";
			dRow["Notes"]="";
			tGrid.Rows.Add(dRow);




			// Item is read-only and AllowNew is off, so users can edit only P/F and Notes and the
			// row count stays at 17, which the index-based load and save rely on. AcceptChanges
			// marks the initial rows as unchanged.
			tGrid.Columns[0].ReadOnly = true;
			tGrid.AcceptChanges();
			myGridDataView = new DataView(tGrid);

			myGridDataView.AllowNew = false;

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: places the serial-number field, the instruction label, the grid and the
		/// two buttons, and wires their handlers.
		/// </summary>
		private void InitializeComponent()
		{
			bnSave = new System.Windows.Forms.Button();
			bnClose = new System.Windows.Forms.Button();
			dataGrid1 = new System.Windows.Forms.DataGrid();
			PowerSupplyStyle = new System.Windows.Forms.DataGridTableStyle();
			dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
			txtSerialNumber = new System.Windows.Forms.Label();
			tbSerialNumber = new System.Windows.Forms.TextBox();
			txtVerify = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// bnSave
			// 
			bnSave.Location = new System.Drawing.Point(184, 456);
			bnSave.Name = "bnSave";
			bnSave.Size = new System.Drawing.Size(88, 23);
			bnSave.TabIndex = 4;
			bnSave.Text = "Save && Close";
			bnSave.Click += new System.EventHandler(bnSave_Click);
			// 
			// bnClose
			// 
			bnClose.Location = new System.Drawing.Point(336, 456);
			bnClose.Name = "bnClose";
			bnClose.Size = new System.Drawing.Size(96, 23);
			bnClose.TabIndex = 5;
			bnClose.Text = "Close";
			bnClose.Click += new System.EventHandler(bnClose_Click);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(32, 96);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(544, 344);
			this.dataGrid1.TabIndex = 3;
			this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.PowerSupplyStyle});
			this.dataGrid1.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGrid1_Navigate);
			// 
			// PowerSupplyStyle
			// 
			this.PowerSupplyStyle.AllowSorting = false;
			this.PowerSupplyStyle.DataGrid = this.dataGrid1;
			this.PowerSupplyStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dataGridTextBoxColumn1,
            this.dataGridTextBoxColumn2,
            this.dataGridTextBoxColumn3,
            this.dataGridTextBoxColumn4});
			this.PowerSupplyStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.PowerSupplyStyle.MappingName = "";
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.MappingName = "";
			this.dataGridTextBoxColumn1.Width = 150;
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			this.dataGridTextBoxColumn2.MappingName = "";
			this.dataGridTextBoxColumn2.Width = 75;
			// 
			// dataGridTextBoxColumn3
			// 
			this.dataGridTextBoxColumn3.Format = "";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			this.dataGridTextBoxColumn3.MappingName = "";
			this.dataGridTextBoxColumn3.Width = 75;
			// 
			// dataGridTextBoxColumn4
			// 
			this.dataGridTextBoxColumn4.Format = "";
			this.dataGridTextBoxColumn4.FormatInfo = null;
			this.dataGridTextBoxColumn4.MappingName = "";
			this.dataGridTextBoxColumn4.Width = 75;
			// 
			// txtSerialNumber
			// 
			txtSerialNumber.Location = new System.Drawing.Point(32, 24);
			txtSerialNumber.Name = "txtSerialNumber";
			txtSerialNumber.Size = new System.Drawing.Size(144, 23);
			txtSerialNumber.TabIndex = 0;
			txtSerialNumber.Text = "Serial # of Unit Under Test:";
			// 
			// tbSerialNumber
			// 
			tbSerialNumber.Location = new System.Drawing.Point(184, 24);
			tbSerialNumber.Name = "tbSerialNumber";
			tbSerialNumber.Size = new System.Drawing.Size(192, 20);
			tbSerialNumber.TabIndex = 1;
			tbSerialNumber.Text = "";
			// 
			// txtVerify
			// 
			txtVerify.Location = new System.Drawing.Point(32, 72);
			txtVerify.Name = "txtVerify";
			txtVerify.Size = new System.Drawing.Size(352, 23);
			txtVerify.TabIndex = 2;
			txtVerify.Text = "Verify these measurements with probes on the board\'s test points:";
			// 
			// PowerSupply
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 498);
			this.Controls.Add(txtVerify);
			this.Controls.Add(tbSerialNumber);
			this.Controls.Add(txtSerialNumber);
			this.Controls.Add(this.dataGrid1);
			this.Controls.Add(bnClose);
			this.Controls.Add(bnSave);
			this.Name = "PowerSupply";
			this.Text = "PowerSupply";
			this.Load += new System.EventHandler(this.PowerSupply_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
            
		}

		
		private void bnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
			
		}

		/// <summary>
		/// Writes ItemArray[1] as PF and ItemArray[2] as Notes for each of the 17 rows, then
		/// closes. The serial-number text is not written here.
		/// </summary>
		private void bnSave_Click(object sender, System.EventArgs e)
		{

			string strTemp;
			string[] GridVal = new string[] {"6455Core","VCC1.8","FPGAVDD","VCC3.3","VCC1.5","VCC2.5","Vref10_1","Vref10_2","Vref10_3","Vref10_4","Vref10_5","Vref10_6","VCC5atDF","V15p","V15n","Vref+5","Vref-5"};
			Ini gFile = new Ini();
			for (int i=0; i<17; i++)
			{
				strTemp = this.tGrid.Rows[i].ItemArray[1].ToString();
				gFile.SetIniFileString("power.ini","" + GridVal[i],"PF",strTemp);
				strTemp = this.tGrid.Rows[i].ItemArray[2].ToString();
				gFile.SetIniFileString("power.ini", "" + GridVal[i], "Notes", strTemp);
			}
			
			this.Close();
		}

		private void dataGrid1_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		
		}

		private void PowerSupply_Load(object sender, System.EventArgs e)
		{
		
		}

        public System.Windows.Forms.TextBox tbSerialNumber;
        private System.Windows.Forms.Label txtSerialNumber;
        private System.Windows.Forms.Label txtVerify;
        public System.Data.DataColumn cNotes;
    }
}
