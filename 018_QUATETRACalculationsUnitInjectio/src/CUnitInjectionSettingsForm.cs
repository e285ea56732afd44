/*
 * Edits five unit-injection settings that arrive and leave as strings. The constructor turns the
 * two boolean strings into the checkbox and radio buttons, copies the three numeric strings into
 * text boxes, then calls UpdateControls; each later checkbox or radio change calls it again to
 * enable the right controls. Validating handlers reject text that Single.Parse cannot read. On OK,
 * GetSettings parses all three boxes again and copies the text into private fields, which the
 * read-only properties expose after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations.UnitInjection
{
	//==========================================================================
	public class CUnitInjectionSettingsForm : CForm
	{
		//----------------------------------------------------------------------
		#region Private Variables

		private string m_strUseNeedleLift;
		/// <summary>
		/// Holds rbnTangentMethod.Checked as Boolean.ToString gives it, "True" or "False", and is
		/// assigned only in GetSettings.
		/// </summary>
		private string m_strUseTangent;
		/// <summary>
		/// Keeps the box text exactly as typed once Single.Parse accepts it. For example, " 5" is
		/// stored with its space, because Single.Parse allows leading whitespace.
		/// </summary>
		private string m_strThreshold1;
		private string m_strThreshold2;
		private string m_strSoundVelocity;

		#endregion Private Variables
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Windows Controls

		private System.Windows.Forms.CheckBox chkUseNeedleLift;
		private System.Windows.Forms.RadioButton rbnTangentMethod;
		private System.Windows.Forms.RadioButton rbnThresholdMethod;
		private System.Windows.Forms.Label lblInjection1Threshold;
		private System.Windows.Forms.Label lblInjection2Threshold;
		private System.Windows.Forms.TextBox txtInjection1Threshold;
		private System.Windows.Forms.TextBox txtInjection2Threshold;
		private System.Windows.Forms.Label lblInjection1Percent;
		private System.Windows.Forms.Label lblInjection2Percent;
		private System.Windows.Forms.Label lblSoundVelocityOfFuel;
		private System.Windows.Forms.TextBox txtSoundVelocityOfFuel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblMPerS;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion Windows Controls
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Constructor

		public CUnitInjectionSettingsForm(Icon icon, string strUseNeedleLift, string strUseTangent, string strThreshold1, string strThreshold2, string strSoundVelocity) : base(icon)
		{
			// If Boolean.Parse throws here, the remaining steps are skipped after the message, so
			// the text boxes stay empty.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// Boolean.Parse reads "True" or "False" without regard to case, which matches what
				// GetSettings writes. A null string throws ArgumentNullException, and other text
				// throws FormatException.
				chkUseNeedleLift.Checked = Boolean.Parse(strUseNeedleLift);
				// Exactly one radio button ends up checked, and false selects the threshold
				// method.
				if (Boolean.Parse(strUseTangent))
				{
					rbnTangentMethod.Checked = true;
				}
				else
				{
					rbnThresholdMethod.Checked = true;
				}
				txtInjection1Threshold.Text = strThreshold1;
				txtInjection2Threshold.Text = strThreshold2;
				txtSoundVelocityOfFuel.Text = strSoundVelocity;

				// Setting Checked raises CheckedChanged only when the value changes. With needle
				// lift false, the checkbox keeps its default and raises no event, so this explicit
				// call is what sets the initial enabled states.
				UpdateControls();
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion Constructor
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#endregion Cleanup
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.chkUseNeedleLift = new System.Windows.Forms.CheckBox();
			this.rbnTangentMethod = new System.Windows.Forms.RadioButton();
			this.rbnThresholdMethod = new System.Windows.Forms.RadioButton();
			this.lblInjection1Threshold = new System.Windows.Forms.Label();
			this.lblInjection2Threshold = new System.Windows.Forms.Label();
			this.txtInjection1Threshold = new System.Windows.Forms.TextBox();
			this.txtInjection2Threshold = new System.Windows.Forms.TextBox();
			this.lblInjection1Percent = new System.Windows.Forms.Label();
			this.lblInjection2Percent = new System.Windows.Forms.Label();
			this.lblSoundVelocityOfFuel = new System.Windows.Forms.Label();
			this.txtSoundVelocityOfFuel = new System.Windows.Forms.TextBox();
			this.lblMPerS = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Location = new System.Drawing.Point(256, 0);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 188);
			this.grpCommands.Controls.SetChildIndex(this.btnOK, 0);
			this.grpCommands.Controls.SetChildIndex(this.btnCancel, 0);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(8, 156);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "&Cancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 191);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(348, 22);
			// 
			// chkUseNeedleLift
			// 
			this.chkUseNeedleLift.Location = new System.Drawing.Point(4, 4);
			this.chkUseNeedleLift.Name = "chkUseNeedleLift";
			this.chkUseNeedleLift.TabIndex = 2;
			this.chkUseNeedleLift.Text = "Use Needle Lift";
			this.chkUseNeedleLift.CheckedChanged += new System.EventHandler(this.chkUseNeedleLift_CheckedChanged);
			// 
			// rbnTangentMethod
			// 
			this.rbnTangentMethod.Location = new System.Drawing.Point(40, 32);
			this.rbnTangentMethod.Name = "rbnTangentMethod";
			this.rbnTangentMethod.Size = new System.Drawing.Size(116, 24);
			this.rbnTangentMethod.TabIndex = 3;
			this.rbnTangentMethod.Text = "Tangent Method";
			this.rbnTangentMethod.CheckedChanged += new System.EventHandler(this.rbnTangentMethod_CheckedChanged);
			// 
			// rbnThresholdMethod
			// 
			this.rbnThresholdMethod.Location = new System.Drawing.Point(40, 60);
			this.rbnThresholdMethod.Name = "rbnThresholdMethod";
			this.rbnThresholdMethod.Size = new System.Drawing.Size(116, 24);
			this.rbnThresholdMethod.TabIndex = 4;
			this.rbnThresholdMethod.Text = "Threshold Method";
			this.rbnThresholdMethod.CheckedChanged += new System.EventHandler(this.rbnThresholdMethod_CheckedChanged);
			// 
			// lblInjection1Threshold
			// 
			this.lblInjection1Threshold.Location = new System.Drawing.Point(72, 92);
			this.lblInjection1Threshold.Name = "lblInjection1Threshold";
			this.lblInjection1Threshold.Size = new System.Drawing.Size(112, 20);
			this.lblInjection1Threshold.TabIndex = 5;
			this.lblInjection1Threshold.Text = "Injection 1 Threshold:";
			this.lblInjection1Threshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInjection2Threshold
			// 
			this.lblInjection2Threshold.Location = new System.Drawing.Point(72, 116);
			this.lblInjection2Threshold.Name = "lblInjection2Threshold";
			this.lblInjection2Threshold.Size = new System.Drawing.Size(112, 20);
			this.lblInjection2Threshold.TabIndex = 6;
			this.lblInjection2Threshold.Text = "Injection 2 Threshold:";
			this.lblInjection2Threshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtInjection1Threshold
			// 
			this.txtInjection1Threshold.Location = new System.Drawing.Point(184, 92);
			this.txtInjection1Threshold.Name = "txtInjection1Threshold";
			this.txtInjection1Threshold.Size = new System.Drawing.Size(36, 20);
			this.txtInjection1Threshold.TabIndex = 7;
			this.txtInjection1Threshold.Text = "";
			this.txtInjection1Threshold.Validating += new System.ComponentModel.CancelEventHandler(this.txtInjection1Threshold_Validating);
			// 
			// txtInjection2Threshold
			// 
			this.txtInjection2Threshold.Location = new System.Drawing.Point(184, 116);
			this.txtInjection2Threshold.Name = "txtInjection2Threshold";
			this.txtInjection2Threshold.Size = new System.Drawing.Size(36, 20);
			this.txtInjection2Threshold.TabIndex = 8;
			this.txtInjection2Threshold.Text = "";
			this.txtInjection2Threshold.Validating += new System.ComponentModel.CancelEventHandler(this.txtInjection2Threshold_Validating);
			// 
			// lblInjection1Percent
			// 
			this.lblInjection1Percent.Location = new System.Drawing.Point(224, 92);
			this.lblInjection1Percent.Name = "lblInjection1Percent";
			this.lblInjection1Percent.Size = new System.Drawing.Size(16, 20);
			this.lblInjection1Percent.TabIndex = 9;
			this.lblInjection1Percent.Text = "%";
			this.lblInjection1Percent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblInjection2Percent
			// 
			this.lblInjection2Percent.Location = new System.Drawing.Point(224, 116);
			this.lblInjection2Percent.Name = "lblInjection2Percent";
			this.lblInjection2Percent.Size = new System.Drawing.Size(16, 20);
			this.lblInjection2Percent.TabIndex = 10;
			this.lblInjection2Percent.Text = "%";
			this.lblInjection2Percent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSoundVelocityOfFuel
			// 
			this.lblSoundVelocityOfFuel.Location = new System.Drawing.Point(8, 160);
			this.lblSoundVelocityOfFuel.Name = "lblSoundVelocityOfFuel";
			this.lblSoundVelocityOfFuel.Size = new System.Drawing.Size(124, 20);
			this.lblSoundVelocityOfFuel.TabIndex = 11;
			this.lblSoundVelocityOfFuel.Text = "Sound Velocity Of Fuel:";
			this.lblSoundVelocityOfFuel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSoundVelocityOfFuel
			// 
			this.txtSoundVelocityOfFuel.Location = new System.Drawing.Point(132, 160);
			this.txtSoundVelocityOfFuel.Name = "txtSoundVelocityOfFuel";
			this.txtSoundVelocityOfFuel.Size = new System.Drawing.Size(88, 20);
			this.txtSoundVelocityOfFuel.TabIndex = 12;
			this.txtSoundVelocityOfFuel.Text = "";
			this.txtSoundVelocityOfFuel.Validating += new System.ComponentModel.CancelEventHandler(this.txtSoundVelocityOfFuel_Validating);
			// 
			// lblMPerS
			// 
			this.lblMPerS.Location = new System.Drawing.Point(220, 160);
			this.lblMPerS.Name = "lblMPerS";
			this.lblMPerS.Size = new System.Drawing.Size(24, 20);
			this.lblMPerS.TabIndex = 2;
			this.lblMPerS.Text = "m/s";
			this.lblMPerS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 128);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// CUnitInjectionSettingsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(348, 213);
			this.Controls.Add(this.lblMPerS);
			this.Controls.Add(this.txtSoundVelocityOfFuel);
			this.Controls.Add(this.lblSoundVelocityOfFuel);
			this.Controls.Add(this.lblInjection2Percent);
			this.Controls.Add(this.lblInjection1Percent);
			this.Controls.Add(this.txtInjection2Threshold);
			this.Controls.Add(this.txtInjection1Threshold);
			this.Controls.Add(this.lblInjection2Threshold);
			this.Controls.Add(this.lblInjection1Threshold);
			this.Controls.Add(this.rbnThresholdMethod);
			this.Controls.Add(this.rbnTangentMethod);
			this.Controls.Add(this.chkUseNeedleLift);
			this.Name = "CUnitInjectionSettingsForm";
			this.Text = "Unit Injection Settings";
			this.Controls.SetChildIndex(this.chkUseNeedleLift, 0);
			this.Controls.SetChildIndex(this.rbnTangentMethod, 0);
			this.Controls.SetChildIndex(this.grpCommands, 0);
			this.Controls.SetChildIndex(this.statusBar, 0);
			this.Controls.SetChildIndex(this.rbnThresholdMethod, 0);
			this.Controls.SetChildIndex(this.lblInjection1Threshold, 0);
			this.Controls.SetChildIndex(this.lblInjection2Threshold, 0);
			this.Controls.SetChildIndex(this.txtInjection1Threshold, 0);
			this.Controls.SetChildIndex(this.txtInjection2Threshold, 0);
			this.Controls.SetChildIndex(this.lblInjection1Percent, 0);
			this.Controls.SetChildIndex(this.lblInjection2Percent, 0);
			this.Controls.SetChildIndex(this.lblSoundVelocityOfFuel, 0);
			this.Controls.SetChildIndex(this.txtSoundVelocityOfFuel, 0);
			this.Controls.SetChildIndex(this.lblMPerS, 0);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Windows Events

		private void chkUseNeedleLift_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Needle lift on enables the method choice, and the threshold rows are enabled only when
		/// the threshold method is picked. Needle lift off enables only the sound velocity row. For
		/// example, needle lift checked with tangent selected disables both the threshold rows and
		/// the sound velocity row.
		/// </summary>
		private void UpdateControls()
		{
			try
			{
				rbnTangentMethod.Enabled = chkUseNeedleLift.Checked;
				rbnThresholdMethod.Enabled = chkUseNeedleLift.Checked;
				lblInjection1Threshold.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				txtInjection1Threshold.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				lblInjection1Percent.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				lblInjection2Threshold.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				txtInjection2Threshold.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				lblInjection2Percent.Enabled = chkUseNeedleLift.Checked && rbnThresholdMethod.Checked;
				lblSoundVelocityOfFuel.Enabled = !chkUseNeedleLift.Checked;
				txtSoundVelocityOfFuel.Enabled = !chkUseNeedleLift.Checked;
				lblMPerS.Enabled = !chkUseNeedleLift.Checked;
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Switching the method raises CheckedChanged on both radio buttons, so UpdateControls runs
		/// twice. The second run sees the final state.
		/// </summary>
		private void rbnTangentMethod_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void rbnThresholdMethod_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				UpdateControls();
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void txtInjection1Threshold_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// The parsed value is discarded, since this only checks that the text parses under
				// the current culture. Validating fires only when a box loses focus, and a
				// disabled box cannot take focus, so a disabled box is never checked here.
				Single.Parse(txtInjection1Threshold.Text);
			}
			catch
			{
				MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Cancelling validation keeps focus in the box until its text parses.
				e.Cancel = true;
			}
		}

		private void txtInjection2Threshold_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Single.Parse(txtInjection2Threshold.Text);
			}
			catch
			{
				MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		private void txtSoundVelocityOfFuel_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				Single.Parse(txtSoundVelocityOfFuel.Text);
			}
			catch
			{
				MessageBox.Show(this, "Please enter a number.", "Invalid Sound Velocity Of Fuel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Setting DialogResult to OK before Close makes ShowDialog return OK, which the caller
		/// requires before it writes anything back.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// On false the dialog stays open, and the fields keep whatever GetSettings had
				// already assigned.
				if (GetSettings())
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incidnet to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion Windows Events
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Methods

		private bool GetSettings()
		{
			// All three boxes are parsed whatever their enabled state, so an empty disabled box
			// makes Single.Parse throw and blocks OK. The two boolean fields are assigned first,
			// before any parse can fail. For example, "12.5" is stored, while "abc" shows the
			// message and returns false.
			try
			{
				m_strUseNeedleLift = chkUseNeedleLift.Checked.ToString();
				m_strUseTangent = rbnTangentMethod.Checked.ToString();
				try
				{
					Single.Parse(txtInjection1Threshold.Text);
					m_strThreshold1 = txtInjection1Threshold.Text;
				}
				catch
				{
					MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				try
				{
					Single.Parse(txtInjection2Threshold.Text);
					m_strThreshold2 = txtInjection2Threshold.Text;
				}
				catch
				{
					MessageBox.Show(this, "Please enter a number between 0 and 100.", "Invalid Threshold", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
				try
				{
					Single.Parse(txtSoundVelocityOfFuel.Text);
					m_strSoundVelocity = txtSoundVelocityOfFuel.Text;
				}
				catch
				{
					MessageBox.Show(this, "Please enter a number.", "Invalid Sound Velocity Of Fuel", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(this, "Please copy this information and report this incident to QUATETRA.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			return true;
		}

		#endregion Methods
		//----------------------------------------------------------------------

		//----------------------------------------------------------------------
		#region Getters and Setters

		public string UseNeedleLift
		{
			// Returns null until GetSettings has run, and "True" or "False" after a successful OK.
			get
			{
				return m_strUseNeedleLift;
			}
		}
		
		public string UseTangent
		{
			get
			{
				return m_strUseTangent;
			}
		}
		
		/// <summary>
		/// Null until GetSettings reaches this field; after that it holds the raw box text, not a
		/// normalized number.
		/// </summary>
		public string Threshold1
		{
			get
			{
				return m_strThreshold1;
			}
		}
		
		public string Threshold2
		{
			get
			{
				return m_strThreshold2;
			}
		}
		
		public string SoundVelocity
		{
			get
			{
				return m_strSoundVelocity;
			}
		}

		#endregion Getters and Setters
		//----------------------------------------------------------------------
	}
}
