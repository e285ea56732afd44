/*
 * Collects FIR filter settings (steady-state RPM, encoder pulses per revolution, attenuation,
 * filter type and cut-off/rejection edges), checks them and plots the resulting magnitude response
 * on a flat button used as a drawing surface. Before showing the form, callers fill the combo
 * boxes through AttenuationList and FilterTypeList and set the string properties. Load parses
 * Attenuation, so an attenuation item is expected to be selected by then. Create Filter validates
 * the inputs, builds a CFIR from the parsed fields, keeps its response in m_filterResponse and
 * repaints, while editing any input resets the response to zeros. OK closes with DialogResult.OK
 * only after validation passes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CFilteredFIRFilterForm.
	/// </summary>
	public class CFilteredFIRFilterForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnCreateFilter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblRPM;
		private System.Windows.Forms.Label lblFilterType;
		private System.Windows.Forms.Label lblAttenuation;
		private System.Windows.Forms.Label lblCutoffFrequency;
		private System.Windows.Forms.Label lblRejectionFrequency;
		private System.Windows.Forms.Label lblRejectionFrequency2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cmbFilterType;
		private System.Windows.Forms.TextBox txtRejectionFrequency;
		private System.Windows.Forms.TextBox txtCutoffFrequency;
		private System.Windows.Forms.TextBox txtRPM;
		private System.Windows.Forms.ComboBox cmbAttenuation;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Number of samples in the response buffer; the paint handler maps each pixel column of
		/// the plot to one index in this range.
		/// </summary>
		private const int c_NbrFreqPoints = 1000;
		private System.Windows.Forms.TextBox txtCDM;
		private System.Windows.Forms.Label lblEncoderResolution;
		private System.Windows.Forms.TextBox txtRejectionFrequency2;
		private System.Windows.Forms.Label lblCutoffFrequency2;
		private System.Windows.Forms.TextBox txtCutoffFrequency2;
		private System.Windows.Forms.Button button1;

		/// <summary>
		/// graph
		/// </summary>
		private double[] m_filterResponse;
		/// <summary>
		/// Depth of the dB axis as a positive number: the plot spans 0 dB at the top down to
		/// -m_MinGain at the bottom, and it is set to attenuation plus 20.
		/// </summary>
		private int m_MinGain;
		/// <summary>
		/// Label for the right end of the frequency axis; 0 until a filter has been created.
		/// </summary>
		private int m_MaxFreq;
		private System.Windows.Forms.CheckBox checkBoxRPM;
		/// <summary>
		/// Read only in Load, so it must be set before the form is shown for the logged-RPM
		/// checkbox to stay enabled.
		/// </summary>
		private bool m_bShowUseLoggedRPM;

		public CFilteredFIRFilterForm()
		{
			m_bShowUseLoggedRPM = false;
			InitializeComponent();
			// The result defaults to Cancel, so closing through Cancel or the window's close box
			// reports Cancel; only a validated OK replaces it.
			DialogResult=DialogResult.Cancel;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCreateFilter = new System.Windows.Forms.Button();
			this.cmbFilterType = new System.Windows.Forms.ComboBox();
			this.lblRPM = new System.Windows.Forms.Label();
			this.lblFilterType = new System.Windows.Forms.Label();
			this.lblAttenuation = new System.Windows.Forms.Label();
			this.lblCutoffFrequency = new System.Windows.Forms.Label();
			this.lblCutoffFrequency2 = new System.Windows.Forms.Label();
			this.lblRejectionFrequency = new System.Windows.Forms.Label();
			this.lblRejectionFrequency2 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.txtCutoffFrequency2 = new System.Windows.Forms.TextBox();
			this.txtRejectionFrequency2 = new System.Windows.Forms.TextBox();
			this.txtRejectionFrequency = new System.Windows.Forms.TextBox();
			this.txtCutoffFrequency = new System.Windows.Forms.TextBox();
			this.txtRPM = new System.Windows.Forms.TextBox();
			this.cmbAttenuation = new System.Windows.Forms.ComboBox();
			this.txtCDM = new System.Windows.Forms.TextBox();
			this.lblEncoderResolution = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.checkBoxRPM = new System.Windows.Forms.CheckBox();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCreateFilter);
			this.grpCommands.Location = new System.Drawing.Point(484, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 388);
			this.grpCommands.TabIndex = 0;
			this.grpCommands.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnCancel.Location = new System.Drawing.Point(8, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnOK.Location = new System.Drawing.Point(8, 332);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCreateFilter
			// 
			this.btnCreateFilter.Location = new System.Drawing.Point(8, 16);
			this.btnCreateFilter.Name = "btnCreateFilter";
			this.btnCreateFilter.TabIndex = 0;
			this.btnCreateFilter.Text = "Create Filter";
			this.btnCreateFilter.Click += new System.EventHandler(this.btnCreateFilter_Click);
			// 
			// cmbFilterType
			// 
			this.cmbFilterType.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.cmbFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFilterType.Location = new System.Drawing.Point(152, 280);
			this.cmbFilterType.Name = "cmbFilterType";
			this.cmbFilterType.Size = new System.Drawing.Size(76, 21);
			this.cmbFilterType.TabIndex = 1;
			this.cmbFilterType.SelectedIndexChanged += new System.EventHandler(this.cmbFilterType_SelectedIndexChanged);
			// 
			// lblRPM
			// 
			this.lblRPM.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.lblRPM.Location = new System.Drawing.Point(4, 228);
			this.lblRPM.Name = "lblRPM";
			this.lblRPM.Size = new System.Drawing.Size(148, 20);
			this.lblRPM.TabIndex = 2;
			this.lblRPM.Text = "Steady State RPM:";
			this.lblRPM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFilterType
			// 
			this.lblFilterType.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.lblFilterType.Location = new System.Drawing.Point(4, 280);
			this.lblFilterType.Name = "lblFilterType";
			this.lblFilterType.Size = new System.Drawing.Size(148, 20);
			this.lblFilterType.TabIndex = 3;
			this.lblFilterType.Text = "Filter Type:";
			this.lblFilterType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAttenuation
			// 
			this.lblAttenuation.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.lblAttenuation.Location = new System.Drawing.Point(240, 252);
			this.lblAttenuation.Name = "lblAttenuation";
			this.lblAttenuation.Size = new System.Drawing.Size(164, 21);
			this.lblAttenuation.TabIndex = 4;
			this.lblAttenuation.Text = "Attenuation (dB):";
			this.lblAttenuation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCutoffFrequency
			// 
			this.lblCutoffFrequency.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.lblCutoffFrequency.Location = new System.Drawing.Point(4, 304);
			this.lblCutoffFrequency.Name = "lblCutoffFrequency";
			this.lblCutoffFrequency.Size = new System.Drawing.Size(148, 20);
			this.lblCutoffFrequency.TabIndex = 5;
			this.lblCutoffFrequency.Text = "Cut-off Frequency (Hz):";
			this.lblCutoffFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCutoffFrequency2
			// 
			this.lblCutoffFrequency2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.lblCutoffFrequency2.Location = new System.Drawing.Point(4, 328);
			this.lblCutoffFrequency2.Name = "lblCutoffFrequency2";
			this.lblCutoffFrequency2.Size = new System.Drawing.Size(148, 20);
			this.lblCutoffFrequency2.TabIndex = 6;
			this.lblCutoffFrequency2.Text = "Cut-off Frequency 2 (Hz):";
			this.lblCutoffFrequency2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRejectionFrequency
			// 
			this.lblRejectionFrequency.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.lblRejectionFrequency.Location = new System.Drawing.Point(240, 280);
			this.lblRejectionFrequency.Name = "lblRejectionFrequency";
			this.lblRejectionFrequency.Size = new System.Drawing.Size(164, 20);
			this.lblRejectionFrequency.TabIndex = 7;
			this.lblRejectionFrequency.Text = "Rejection Frequency (Hz):";
			this.lblRejectionFrequency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRejectionFrequency2
			// 
			this.lblRejectionFrequency2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.lblRejectionFrequency2.Location = new System.Drawing.Point(240, 304);
			this.lblRejectionFrequency2.Name = "lblRejectionFrequency2";
			this.lblRejectionFrequency2.Size = new System.Drawing.Size(164, 20);
			this.lblRejectionFrequency2.TabIndex = 8;
			this.lblRejectionFrequency2.Text = "Rejection Frequency 2 (Hz):";
			this.lblRejectionFrequency2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label8
			// 
			this.label8.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.label8.Location = new System.Drawing.Point(4, 356);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(476, 32);
			this.label8.TabIndex = 9;
			this.label8.Text = "PLEASE NOTE: This FIR filter will only work at the specified steady state RPM and" +
				" encoder resolution";
			this.label8.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txtCutoffFrequency2
			// 
			this.txtCutoffFrequency2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.txtCutoffFrequency2.Location = new System.Drawing.Point(152, 328);
			this.txtCutoffFrequency2.Name = "txtCutoffFrequency2";
			this.txtCutoffFrequency2.Size = new System.Drawing.Size(76, 20);
			this.txtCutoffFrequency2.TabIndex = 13;
			this.txtCutoffFrequency2.Text = "";
			this.txtCutoffFrequency2.Leave += new System.EventHandler(this.txtCutoffFrequency2_Leave);
			// 
			// txtRejectionFrequency2
			// 
			this.txtRejectionFrequency2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.txtRejectionFrequency2.Location = new System.Drawing.Point(404, 304);
			this.txtRejectionFrequency2.Name = "txtRejectionFrequency2";
			this.txtRejectionFrequency2.Size = new System.Drawing.Size(76, 20);
			this.txtRejectionFrequency2.TabIndex = 14;
			this.txtRejectionFrequency2.Text = "";
			this.txtRejectionFrequency2.Leave += new System.EventHandler(this.txtRejectionFrequency2_Leave);
			// 
			// txtRejectionFrequency
			// 
			this.txtRejectionFrequency.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.txtRejectionFrequency.Location = new System.Drawing.Point(404, 280);
			this.txtRejectionFrequency.Name = "txtRejectionFrequency";
			this.txtRejectionFrequency.Size = new System.Drawing.Size(76, 20);
			this.txtRejectionFrequency.TabIndex = 15;
			this.txtRejectionFrequency.Text = "";
			this.txtRejectionFrequency.Leave += new System.EventHandler(this.txtRejectionFrequency_Leave);
			// 
			// txtCutoffFrequency
			// 
			this.txtCutoffFrequency.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.txtCutoffFrequency.Location = new System.Drawing.Point(152, 304);
			this.txtCutoffFrequency.Name = "txtCutoffFrequency";
			this.txtCutoffFrequency.Size = new System.Drawing.Size(76, 20);
			this.txtCutoffFrequency.TabIndex = 16;
			this.txtCutoffFrequency.Text = "";
			this.txtCutoffFrequency.Leave += new System.EventHandler(this.txtCutoffFrequency_Leave);
			// 
			// txtRPM
			// 
			this.txtRPM.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.txtRPM.Location = new System.Drawing.Point(152, 228);
			this.txtRPM.Name = "txtRPM";
			this.txtRPM.Size = new System.Drawing.Size(76, 20);
			this.txtRPM.TabIndex = 18;
			this.txtRPM.Text = "";
			this.txtRPM.Leave += new System.EventHandler(this.txtRPM_Leave);
			// 
			// cmbAttenuation
			// 
			this.cmbAttenuation.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cmbAttenuation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAttenuation.Location = new System.Drawing.Point(404, 252);
			this.cmbAttenuation.Name = "cmbAttenuation";
			this.cmbAttenuation.Size = new System.Drawing.Size(76, 21);
			this.cmbAttenuation.TabIndex = 19;
			this.cmbAttenuation.SelectedIndexChanged += new System.EventHandler(this.cmbAttenuation_SelectedIndexChanged);
			// 
			// txtCDM
			// 
			this.txtCDM.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.txtCDM.Location = new System.Drawing.Point(404, 228);
			this.txtCDM.Name = "txtCDM";
			this.txtCDM.Size = new System.Drawing.Size(76, 20);
			this.txtCDM.TabIndex = 22;
			this.txtCDM.Text = "";
			this.txtCDM.Leave += new System.EventHandler(this.txtCDM_Leave);
			// 
			// lblEncoderResolution
			// 
			this.lblEncoderResolution.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.lblEncoderResolution.Location = new System.Drawing.Point(240, 228);
			this.lblEncoderResolution.Name = "lblEncoderResolution";
			this.lblEncoderResolution.Size = new System.Drawing.Size(164, 20);
			this.lblEncoderResolution.TabIndex = 21;
			this.lblEncoderResolution.Text = "Encoder Pulse Per Revolution::";
			this.lblEncoderResolution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(8, 4);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(468, 216);
			this.button1.TabIndex = 23;
			this.button1.Text = "button1";
			this.button1.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
			// 
			// checkBoxRPM
			// 
			this.checkBoxRPM.Location = new System.Drawing.Point(8, 252);
			this.checkBoxRPM.Name = "checkBoxRPM";
			this.checkBoxRPM.Size = new System.Drawing.Size(228, 24);
			this.checkBoxRPM.TabIndex = 24;
			this.checkBoxRPM.Text = "Use logged RPM when post processing";
			this.checkBoxRPM.CheckedChanged += new System.EventHandler(this.checkBoxRPM_CheckedChanged);
			// 
			// CFilteredFIRFilterForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(580, 393);
			this.Controls.Add(this.checkBoxRPM);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.txtCDM);
			this.Controls.Add(this.txtRPM);
			this.Controls.Add(this.txtCutoffFrequency);
			this.Controls.Add(this.txtRejectionFrequency);
			this.Controls.Add(this.txtRejectionFrequency2);
			this.Controls.Add(this.txtCutoffFrequency2);
			this.Controls.Add(this.lblEncoderResolution);
			this.Controls.Add(this.cmbAttenuation);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.lblRejectionFrequency2);
			this.Controls.Add(this.lblRejectionFrequency);
			this.Controls.Add(this.lblCutoffFrequency2);
			this.Controls.Add(this.lblCutoffFrequency);
			this.Controls.Add(this.lblAttenuation);
			this.Controls.Add(this.lblFilterType);
			this.Controls.Add(this.lblRPM);
			this.Controls.Add(this.cmbFilterType);
			this.Controls.Add(this.grpCommands);
			this.Name = "CFilteredFIRFilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FIR Filter";
			this.Load += new System.EventHandler(this.CFilteredFIRFilterForm_Load);
			this.Activated += new System.EventHandler(this.CFilteredFIRFilterForm_Activated);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region events

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Invalid settings leave the dialog open after ValidateSettings has shown its message.
			if (! ValidateSettings())
				return;
			DialogResult=DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnCreateFilter_Click(object sender, System.EventArgs e)
		{
			if (! ValidateSettings())
				return;
			// Parsing here cannot throw for the fields ValidateSettings has just checked, because
			// it parses the same text in the same way.
			CFIR cfir=new CFIR();
			cfir.CDM=int.Parse(CDM);
			cfir.RPM=int.Parse(RPM);
			cfir.Attenuation=int.Parse(Attenuation);
			cfir.Cutoff=int.Parse(CutoffFrequency);
			// Only Band Pass and Notch use a second edge; the other types pass 0 for both
			// second-edge values.
			bool bTwoEdge=(FilterType=="Band Pass") || (FilterType=="Notch");
			cfir.Cutoff2=bTwoEdge?int.Parse(CutoffFrequency2):0;
			cfir.Rejection=int.Parse(RejectionFrequency);
			cfir.Rejection2=bTwoEdge?int.Parse(RejectionFrequency2):0;		
			cfir.FilterType=FilterType;
			m_filterResponse=cfir.CalculateFIRFreqResp();
			// The plot reaches 20 dB below the requested attenuation so that the stopband floor
			// stays visible.
			m_MinGain=cfir.Attenuation+20;
			m_MaxFreq=(int)(cfir.FMax/2.0);
			// Invalidating the button triggers button1_Paint, which draws the new response.
			button1.Invalidate();
		}

		#endregion

		#region Properties

		public string RPM
		{
			get
			{
				return(txtRPM.Text);
			}
			set
			{
				txtRPM.Text=value;
			}
		}

		/// <summary>
		/// Stored as the string "1" or "0"; the setter checks the box only for exactly "1".
		/// </summary>
		public string UseLoggedRPM
		{
			get
			{
				return (checkBoxRPM.Checked?"1":"0");
			}
			set
			{
				checkBoxRPM.Checked=value=="1"?true:false;
			}
		}

		public string CDM
		{
			get
			{
				return(txtCDM.Text);
			}
			set
			{
				txtCDM.Text=value;
			}
		}

		public string Attenuation
		{
			get
			{
				return(cmbAttenuation.Text);
			}
			set
			{
				cmbAttenuation.SelectedItem=value;
			}
		}

		/// <summary>
		/// Replaces the items with each element's ToString and selects the first item. That
		/// selection fires cmbAttenuation_SelectedIndexChanged, which clears the plotted response.
		/// </summary>
		public ArrayList AttenuationList
		{
			set
			{
				cmbAttenuation.Items.Clear();
				for(int i=0;i<value.Count;++i)
					cmbAttenuation.Items.Add(value[i].ToString());
				if (cmbAttenuation.Items.Count>0)
					cmbAttenuation.SelectedIndex=0;
			}
		}


		public string FilterType
		{
			get
			{
				return(cmbFilterType.Text);
			}
			set
			{
				cmbFilterType.SelectedItem=value;
			}
		}

		/// <summary>
		/// Selecting the first item fires cmbFilterType_SelectedIndexChanged, so the second-edge
		/// boxes are enabled or disabled to match right away.
		/// </summary>
		public ArrayList FilterTypeList
		{
			set
			{
				cmbFilterType.Items.Clear();
				for(int i=0;i<value.Count;++i)
					cmbFilterType.Items.Add(value[i].ToString());
				if(cmbFilterType.Items.Count>0)
					cmbFilterType.SelectedIndex=0;
			}
		}

		public string CutoffFrequency
		{
			get
			{
				return(txtCutoffFrequency.Text);
			}
			set
			{
				txtCutoffFrequency.Text=value;
			}
		}

		public string RejectionFrequency
		{
			get
			{
				return(txtRejectionFrequency.Text);
			}
			set
			{
				txtRejectionFrequency.Text=value;
			}
		}

		public string CutoffFrequency2
		{
			get
			{
				return(txtCutoffFrequency2.Text);
			}
			set
			{
				txtCutoffFrequency2.Text=value;
			}
		}

		public string RejectionFrequency2
		{
			get
			{
				return(txtRejectionFrequency2.Text);
			}
			set
			{
				txtRejectionFrequency2.Text=value;
			}
		}

		public bool ShowUseLoggedRPM
		{
			get
			{
				return m_bShowUseLoggedRPM;
			}
			set
			{
				m_bShowUseLoggedRPM=value;
			}
		}
		#endregion

		#region methods

		private bool ValidateSettings()
		{
			int rpm,cdm,cutoff,rejection,cutoff2,rejection2;
			// msg is set before each parse so that the catch block can name the field that failed.
			string msg="";
			try
			{
				msg="Steady State RPM";
				rpm=int.Parse(RPM);
				msg="Encoder Pulses Per Revolution";
				cdm=int.Parse(CDM);
				msg="Cut-off Frequency";
				cutoff=int.Parse(CutoffFrequency);
				msg="Rejection Frequency";
				rejection=int.Parse(RejectionFrequency);
				cutoff2=0;
				rejection2=0;
				if ((FilterType=="Band Pass") || (FilterType=="Notch"))
				{
					msg="Cut-off Frequency 2";
					cutoff2=int.Parse(CutoffFrequency2);
					msg="Rejection Frequency 2";
					rejection2=int.Parse(RejectionFrequency2);
				}
				else
				{
					// The disabled second edge is saved with the other settings and parsed when
					// the filter runs, so text there that is not an integer is saved as 0.
					if (!int.TryParse(CutoffFrequency2, out cutoff2))
						CutoffFrequency2="0";
					if (!int.TryParse(RejectionFrequency2, out rejection2))
						RejectionFrequency2="0";
				}
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(this,msg+" must be an integer.","Invalid Property",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				return false;
			}
			// baseFreq is the rate whose half the messages call Nyquist. For example, 3000 RPM
			// with 1024 pulses gives 3000/60*1024 = 51200, so maxFreq is 25600.
			int atten=int.Parse(Attenuation);
			double baseFreq=rpm/60.0*cdm;
			int maxFreq=(int)(baseFreq/2.0);

			//Cutoff and Rejection Frequency checks.
			if (cutoff>maxFreq)
			{
				ShowMessage("Cut-off Frequency is too high.");
				return false;
			}
			if (rejection>maxFreq)
			{
				ShowMessage("Rejection Frequency is too high.");
				return false;
			}
			if ((FilterType=="Band Pass") || (FilterType=="Notch"))
			{
				if (cutoff2>maxFreq)
				{
					ShowMessage("Cut-off Frequency 2 is too high.");
					return false;
				}
				if (rejection2>maxFreq)
				{
					ShowMessage("Rejection Frequency 2 is too high.");
					return false;
				}
			}
			// gain is the narrowest transition band as a fraction of baseFreq; the length estimate
			// below divides by it.
			double gain=0.0;
			//500 Hz checks.
			switch (FilterType)
			{
				case "Band Pass":
					if (rejection<500)
					{
						ShowMessage("Rejection Frequency must be at least 500 Hz.");
						return false;
					}
					break;
				case "High Pass":
					if (rejection<500)
					{
						ShowMessage("Rejection Frequency must be at least 500 Hz.");
						return false;
					}
					break;
				case "Low Pass":
					if (cutoff<500)
					{
						ShowMessage("Cut-off Frequency must be at least 500 Hz.");
						return false;
					}
					break;
				case "Notch":
					if (cutoff<500)
					{
						ShowMessage("Cut-off Frequency must be at least 500 Hz.");
						return false;
					}
					break;
				// Rejecting unknown types here means the second switch only ever sees the four
				// names handled in it.
				default:
					ShowMessage("Unrecognized Filter Type");
					return false;
			}

			//Filter type and rejection/cutoff checks.
			switch (FilterType)
			{
				// Band Pass requires rejection < cutoff < cutoff2 < rejection2 < maxFreq, with at
				// least 500 Hz between each neighbour.
				case "Band Pass":
					if ((cutoff-rejection)<500)
					{
						ShowMessage("Cut-off Frequency must be at least 500 Hz greater than Rejection Frequency.");
						return false;
					}
					if ((cutoff2-cutoff)<500)
					{
						ShowMessage("Cut-off Frequency 2 must be at least 500 Hz greater than Cut-off Frequency.");
						return false;
					}
					if ((rejection2-cutoff2)<500)
					{
						ShowMessage("Rejection Frequency 2 must be at least 500 Hz greater than Cutoff Frequency 2.");
						return false;
					}
					if (((int)maxFreq-rejection2)<500)
					{
						ShowMessage("Rejection Frequency 2 must be at least 500 hz less than Nyquist.");
						return false;
					}
					// With two transition bands, the narrower one sets the filter length.
					gain=System.Math.Min((cutoff-rejection)/baseFreq,(rejection2-cutoff2)/baseFreq);
					break;
				case "High Pass":
					if ((cutoff-rejection)<500)
					{
						ShowMessage("Cut-off Frequency must be at least 500 Hz greater than Rejection Frequency.");
						return false;
					}
					if ((int)(maxFreq-cutoff)<500)
					{
						ShowMessage("Cut-off Frequency must bt at least 500 Hz less that Nyquist. ");
						return false;
					}
					gain=((double)(cutoff-rejection))/(double)baseFreq;
					break;
				case "Low Pass":
					if ((rejection-cutoff)<500)
					{
						ShowMessage("Rejection Frequency must be at least 500 Hz greater than Cut-off Frequency.");
						return false;
					}
					if (((int)maxFreq-rejection)<500)
					{
						ShowMessage("Rejection Frequency must be at least 500 Hz less than Nyquist.");
						return false;
					}
					gain=((double)(rejection-cutoff))/(double)(baseFreq);
					break;
				// Notch requires cutoff < rejection < rejection2 < cutoff2 < maxFreq, each at
				// least 500 Hz apart.
				case "Notch":
					if ((rejection-cutoff)<500)
					{
						ShowMessage("Rejection Frequency must be at least 500 Hz greater than Cut-off Frequency.");
						return false;
					}
					if ((rejection2-rejection)<500)
					{
						ShowMessage("Rejection Frequency 2 must be at least 500 Hz greater than Rejection Frequency.");
						return false;
					}
					if ((cutoff2-rejection2)<500)
					{
						ShowMessage("Cut-off Frequency 2 must be at least 500 Hz greater than Rejection Frequency 2.");
						return false;
					}
					if (((int)maxFreq-cutoff2)<500)
					{
						ShowMessage("Cut-off Frequency 2 must be at least 500 Hz less than Nyquist.");
						return false;
					}
					gain=System.Math.Min((rejection-cutoff)/baseFreq,(cutoff2-rejection2)/baseFreq);
					break;
			}

			//length check.
			int fFIRLength=(int)((atten-8)/(14.36*gain));
			// The length estimate is (atten-8)/(14.36*gain). For example, 60 dB with a 1000 Hz
			// band at baseFreq 51200 gives gain 0.01953 and a length of 52/0.2805, about 185,
			// which passes; results above 512 are rejected.
			if (fFIRLength>512)
			{
				ShowMessage("This filter would be too large an order.");
				return false;
			}
			
			return(true);
		}

		private void ShowMessage(string strMessage)
		{
			System.Windows.Forms.MessageBox.Show(this,strMessage,"Invalid Property",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}

		/// <summary>
		/// The second-edge boxes are usable only for Notch and Band Pass; their text stays in place
		/// while they are disabled.
		/// </summary>
		private void UpdateControls()
		{
			txtCutoffFrequency2.Enabled=((FilterType=="Notch") || (FilterType=="Band Pass"));
			txtRejectionFrequency2.Enabled=((FilterType=="Notch") || (FilterType=="Band Pass"));
		}

		/// <summary>
		/// A new type makes the plotted response stale, so it is cleared.
		/// </summary>
		private void cmbFilterType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
			NullFilterResponse();
		}

		/// <summary>
		/// The text is drawn with its top-left corner at (left, top); right and bottom are not
		/// used, and the method returns left.
		/// </summary>
		private int DrawAxisValue(Graphics g,int left,int top,int right,int bottom,string str)
		{
			Point pt=new Point(left,top);
			// Write text (valueString) at pt.
			g.DrawString(str,button1.Font,Brushes.Black,pt);
			return(pt.X); 
		}

		/// <summary>
		/// A fresh all-zero buffer plots as a flat line at the 0 dB top of the chart until Create
		/// Filter runs again.
		/// </summary>
		private void NullFilterResponse()
		{
			m_filterResponse=new double[c_NbrFreqPoints];
			for(int i=0;i<c_NbrFreqPoints;++i)
				m_filterResponse[i]=0.0;
			button1.Invalidate();
		}

		/// <summary>
		/// Sets up the same zeroed buffer and axis depth before the first paint, so button1_Paint
		/// never sees a null buffer.
		/// </summary>
		private void CFilteredFIRFilterForm_Load(object sender, System.EventArgs e)
		{
			m_MinGain=int.Parse(Attenuation)+20;
			m_MaxFreq=0;
			m_filterResponse=new double[c_NbrFreqPoints];
			for(int i=0;i<c_NbrFreqPoints;++i)
				m_filterResponse[i]=0.0;
			if (! ShowUseLoggedRPM)
				checkBoxRPM.Enabled=false;
		}

		private void CFilteredFIRFilterForm_Activated(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Fills the button white, draws the two axes with six ticks on each, writes the four
		/// corner labels and then draws the response as one segment per pixel column.
		/// </summary>
		private void button1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g=e.Graphics;
			Rectangle r=new Rectangle(0,0,button1.Width,button1.Height);
			Font font=button1.Font;
			Pen pen=new Pen(Color.Red,1);
			// Get the metrics about our current font.
			Win32Support.TEXTMETRIC tm = Win32Support.GetTextMetrics( g,font );
			int left=r.Left;
			// yTab, half a text line, leaves room above the axis for the "0 dB" label; xTab, a
			// line plus 5 pixels, leaves room below it for the frequency labels.
			int yTab=tm.tmHeight/2;
			int xTab=tm.tmHeight+5;
			string sMinGain=string.Format("-{0}",m_MinGain);
			string sZero=string.Format("0 dB");
			string sOne=string.Format("0 Hz");
			string sMaxFreq=string.Format("{0}",m_MaxFreq);  
			System.Drawing.SizeF sizemingain,sizezero,sizemaxfreq;
			sizemingain=new System.Drawing.SizeF();
			sizezero=new System.Drawing.SizeF();
			sizemaxfreq=new System.Drawing.SizeF();
			sizemingain=g.MeasureString(sMinGain,font);
			sizezero=g.MeasureString(sZero,font);
			sizemaxfreq=g.MeasureString(sMaxFreq,font);
			// The left margin fits the wider of the two gain labels, plus 5 pixels for the tick
			// marks.
			int leftAxisWidth=(int)System.Math.Max(sizemingain.Width,sizezero.Width)+5;
			// The horizontal axis stops half a label short of the right edge; the max-frequency
			// label is right-aligned to that edge.
			int rightAxisWidth=(int)(sizemaxfreq.Width/2);
			SolidBrush backgroundBrush=new SolidBrush(Color.White);
			g.FillRectangle(backgroundBrush,r.Left,r.Top,r.Width,r.Height);
			int left2=r.Left;
			int right2=r.Right;
			int top2=r.Top;
			int bottom2=r.Bottom;
			Point tempPt1;
			Point tempPt2;
			tempPt1=new Point();
			tempPt2=new Point();
			tempPt1.X=r.Left+leftAxisWidth;
			tempPt1.Y=r.Top+yTab;
			tempPt2=tempPt1;
			tempPt2.Y=r.Bottom-xTab;
			g.DrawLine(pen,tempPt1,tempPt2);
			tempPt1=tempPt2;
			tempPt1.X=r.Right-rightAxisWidth;
			g.DrawLine(new Pen(Color.Red,1),tempPt2,tempPt1);
			int i;
			for(i=0;i<=5;++i)
			{
				tempPt1.X=r.Left+leftAxisWidth-5;
				// Integer division places the 6 ticks at 0/5 through 5/5 of the plot height, so
				// the first and last ticks land at the axis ends.
				tempPt1.Y=r.Top+yTab+((r.Bottom-r.Top+1-yTab-xTab)*i/5);
				tempPt2=tempPt1;
				tempPt2.X+=5;
				g.DrawLine(pen,tempPt1,tempPt2);
			}
			for(i=0;i<=5;++i)
			{
				tempPt1.Y=r.Bottom-xTab;
				tempPt1.X=r.Left+leftAxisWidth+((r.Right-r.Left+1-leftAxisWidth-rightAxisWidth)*i/5);
				tempPt2=tempPt1;
				tempPt2.Y+=5;
				g.DrawLine(pen,tempPt1,tempPt2);
			}	
			left2=r.Left;
			right2=r.Left+leftAxisWidth-5;
			top2=r.Top;
			bottom2=r.Top+tm.tmHeight;
			// Write the upper column of values.
			DrawAxisValue(g,left2,top2,right2,bottom2,sZero);
			bottom2=r.Bottom-5-(tm.tmHeight/2);
			top2=bottom2-tm.tmHeight;
			DrawAxisValue(g,left2,top2,right2,bottom2,sMinGain);
			bottom2=r.Bottom;
			top2=r.Bottom-tm.tmHeight;
			left2=r.Left+leftAxisWidth-(int)(g.MeasureString(sOne,font).Width/2);
			right2=left2+(int)(g.MeasureString(sOne,font).Width);
			DrawAxisValue(g,left2,top2,right2,bottom2,sOne);
			right2=r.Right;
			left2=r.Right-(int)(g.MeasureString(sMaxFreq,font).Width);
			DrawAxisValue(g,left2,top2,right2,bottom2,sMaxFreq);
			int left4=r.Left+leftAxisWidth;
			int right4=r.Right-rightAxisWidth;
			int top4=r.Top+yTab;
			int bottom4=r.Bottom-xTab;
			// yScale is negative pixels per dB, so a value v lands at bottom4 + (v + m_MinGain) *
			// yScale. Here 0 dB maps to about top4 and -m_MinGain maps to bottom4.
			double yScale=((double)(top4-bottom4+1))/(double)(m_MinGain);
			int chartWidth=right4-left4+1;
			Point pt2;
			Point pt3;
			pt2=new Point();
			pt3=new Point();
			pt2.X=left4;
			pt2.Y=0;
			int counter;
			double[] fftBuf=m_filterResponse;
			for(counter=0;counter<chartWidth;++counter)
			{
				// counter < chartWidth keeps the index c_NbrFreqPoints*counter/chartWidth below
				// 1000. Points outside the plot area are then clamped to its top and bottom.
				pt2.Y=(int)(bottom4+((double)fftBuf[c_NbrFreqPoints*counter/chartWidth]+m_MinGain)*yScale);
				if (pt2.Y>bottom4)
					pt2.Y=bottom4;
				if (pt2.Y<top4)
					pt2.Y=top4;
				// The first column only sets the starting point, and every later column draws a
				// segment from the previous point.
				if (counter!=0)
					g.DrawLine(pen,pt3,pt2);	
				pt3=pt2;
				pt2.X=pt2.X+1;
			}
		}

		/// <summary>
		/// Leaving any input box discards the plotted response, since it may no longer match the
		/// inputs; the other Leave handlers below do the same.
		/// </summary>
		private void txtRPM_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void cmbAttenuation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void txtCutoffFrequency_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void txtCutoffFrequency2_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void txtCDM_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void txtRejectionFrequency2_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void txtRejectionFrequency_Leave(object sender, System.EventArgs e)
		{
			NullFilterResponse();
		}

		private void checkBoxRPM_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}
		#endregion

	}
}
