/*
 * Dialog that lets the user pick one of 64 signal entries (16 cylinders, 8 exhaust manifolds, 32
 * generic, 8 intake manifolds) and edit that entry's start and end angle type and value. The
 * constructor keeps references to the sixteen arrays the caller passes in, and every edit is
 * written straight into those arrays, so the read-only properties return the same arrays with the
 * changes in them. Choosing an entry in the combo box sets the family name and a zero-based index,
 * then SetStartAngle and SetEndAngle copy that slot into the radio buttons and text boxes. The
 * radio and Validating handlers write back into the slot those two fields select, and
 * UpdateControls keeps the enabled state of the inputs in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUATETRA.Calculations.PeakAndRiseRate
{
	public class PeakAndRiseRatePropertiesForm2 : System.Windows.Forms.Form
	{
		#region Start Angle Declarations

		/// <summary>
		/// Zero-based slot in the selected family's arrays, set from the number after the family
		/// name in the combo text, so "Cylinder1" gives 0.
		/// </summary>
		private int m_iIndex;
		/// <summary>
		/// Per-slot start angle kinds, one array per family; each is indexed by m_iIndex and must
		/// be at least as long as the number of combo entries for its family.
		/// </summary>
		private PeakAndRiseRateStartAngleType.Types[] m_cylinderStartAngleTypes;
		private PeakAndRiseRateStartAngleType.Types[] m_exhaustManifoldStartAngleTypes;
		private PeakAndRiseRateStartAngleType.Types[] m_genericTestObjectStartAngleTypes;
		private PeakAndRiseRateStartAngleType.Types[] m_intakeManifoldStartAngleTypes;
		/// <summary>
		/// Per-slot start angle values in whole degrees, kept only after the text box passes the
		/// -360 to 540 check.
		/// </summary>
		private int[] m_aiCylinderStartAngles;
		private int[] m_aiExhaustManifoldStartAngles;
		private int[] m_aiGenericTestObjectStartAngles;
		private int[] m_aiIntakeManifoldStartAngles;

		#endregion

		#region End Angle Declarations

		/// <summary>
		/// Per-slot end angle kinds; only EndOfCycle and Value have a radio button.
		/// </summary>
		private PeakAndRiseRateEndAngleType.Types[] m_cylinderEndAngleTypes;
		private PeakAndRiseRateEndAngleType.Types[] m_exhaustManifoldEndAngleTypes;
		private PeakAndRiseRateEndAngleType.Types[] m_genericTestObjectEndAngleTypes;
		private PeakAndRiseRateEndAngleType.Types[] m_intakeManifoldEndAngleTypes;
		/// <summary>
		/// Per-slot end angle values, checked against the same -360 to 540 range as the start
		/// angles.
		/// </summary>
		private int[] m_aiCylinderEndAngles;
		private int[] m_aiExhaustManifoldEndAngles;
		private int[] m_aiGenericTestObjectEndAngles;
		private int[] m_aiIntakeManifoldEndAngles;

		#endregion

		#region Control Declarations

		private System.Windows.Forms.Label lblSignal;
		/// <summary>
		/// Nothing in InitializeComponent assigns this field, so it stays null and the null test in
		/// Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components;
		private System.Windows.Forms.ComboBox cmbSignal;
		private System.Windows.Forms.GroupBox grpStartAngle;
		private System.Windows.Forms.TextBox txtStartAngle;
		private System.Windows.Forms.GroupBox grpEndAngle;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RadioButton rbnStartAngleTypeIgnition;
		private System.Windows.Forms.RadioButton rbnStartAngleTypeValue;
		private System.Windows.Forms.RadioButton rbnStartAngleTypeStartOfCycle;
		private System.Windows.Forms.TextBox txtEndAngle;
		private System.Windows.Forms.RadioButton rbnEndAngleTypeEndOfCycle;
		private System.Windows.Forms.RadioButton rbnEndAngleTypeValue;
		/// <summary>
		/// Family name of the selected entry; while it is empty, before the first selection, every
		/// handler's if chain matches nothing and no array is written.
		/// </summary>
		private string m_strSignalType = "";

		#endregion

		/// <summary>
		/// The start and end arrays must be sized at least 16, 8, 32 and 8 for cylinder, exhaust
		/// manifold, generic and intake manifold, because the first combo selection made during
		/// construction already indexes them.
		/// </summary>
		public PeakAndRiseRatePropertiesForm2(
			System.Drawing.Icon icon,
			PeakAndRiseRateStartAngleType.Types[] cylinderStartAngleTypes,
			PeakAndRiseRateStartAngleType.Types[] exhaustManifoldStartAngleTypes,
			PeakAndRiseRateStartAngleType.Types[] genericTestObjectStartAngleTypes,
			PeakAndRiseRateStartAngleType.Types[] intakeManifoldStartAngleTypes,
			int[] cylinderStartAngles,
			int[] exhaustManifoldStartAngles,
			int[] genericTestObjectStartAngles,
			int[] intakeManifoldStartAngles,
			PeakAndRiseRateEndAngleType.Types[] cylinderEndAngleTypes,
			PeakAndRiseRateEndAngleType.Types[] exhaustManifoldEndAngleTypes,
			PeakAndRiseRateEndAngleType.Types[] genericTestObjectEndAngleTypes,
			PeakAndRiseRateEndAngleType.Types[] intakeManifoldEndAngleTypes,
			int[] cylinderEndAngles,
			int[] exhaustManifoldEndAngles,
			int[] genericTestObjectEndAngles,
			int[] intakeManifoldEndAngles)
		{
			// Controls have to exist before PopulateSignalTypes fills the combo box.
			InitializeComponent();

			// With a null icon the form keeps its default icon.
			if (icon != null)
			{
				this.Icon = icon;
			}

			// Only references are stored, so edits made in the dialog land in the caller's arrays
			// even if the dialog ends with Cancel.
			m_cylinderStartAngleTypes      = cylinderStartAngleTypes;
			m_exhaustManifoldStartAngleTypes    = exhaustManifoldStartAngleTypes;
			m_genericTestObjectStartAngleTypes     = genericTestObjectStartAngleTypes;
			m_intakeManifoldStartAngleTypes   = intakeManifoldStartAngleTypes;
			m_aiCylinderStartAngles        = cylinderStartAngles;
			m_aiExhaustManifoldStartAngles      = exhaustManifoldStartAngles;
			m_aiGenericTestObjectStartAngles       = genericTestObjectStartAngles;
			m_aiIntakeManifoldStartAngles     = intakeManifoldStartAngles;
			m_cylinderEndAngleTypes        = cylinderEndAngleTypes;
			m_exhaustManifoldEndAngleTypes      = exhaustManifoldEndAngleTypes;
			m_genericTestObjectEndAngleTypes       = genericTestObjectEndAngleTypes;
			m_intakeManifoldEndAngleTypes     = intakeManifoldEndAngleTypes;
			m_aiCylinderEndAngles          = cylinderEndAngles;
			m_aiExhaustManifoldEndAngles        = exhaustManifoldEndAngles;
			m_aiGenericTestObjectEndAngles         = genericTestObjectEndAngles;
			m_aiIntakeManifoldEndAngles       = intakeManifoldEndAngles;

			// Must run after the arrays are stored: selecting the first entry raises
			// SelectedIndexChanged, which reads them at once.
			PopulateSignalTypes();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblSignal = new System.Windows.Forms.Label();
			this.cmbSignal = new System.Windows.Forms.ComboBox();
			this.grpStartAngle = new System.Windows.Forms.GroupBox();
			this.rbnStartAngleTypeIgnition = new System.Windows.Forms.RadioButton();
			this.txtStartAngle = new System.Windows.Forms.TextBox();
			this.rbnStartAngleTypeValue = new System.Windows.Forms.RadioButton();
			this.rbnStartAngleTypeStartOfCycle = new System.Windows.Forms.RadioButton();
			this.grpEndAngle = new System.Windows.Forms.GroupBox();
			this.txtEndAngle = new System.Windows.Forms.TextBox();
			this.rbnEndAngleTypeValue = new System.Windows.Forms.RadioButton();
			this.rbnEndAngleTypeEndOfCycle = new System.Windows.Forms.RadioButton();
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpStartAngle.SuspendLayout();
			this.grpEndAngle.SuspendLayout();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSignal
			// 
			this.lblSignal.Location = new System.Drawing.Point(8, 8);
			this.lblSignal.Name = "lblSignal";
			this.lblSignal.Size = new System.Drawing.Size(52, 23);
			this.lblSignal.TabIndex = 0;
			this.lblSignal.Text = "Signal:";
			this.lblSignal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbSignal
			// 
			this.cmbSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSignal.Location = new System.Drawing.Point(60, 8);
			this.cmbSignal.Name = "cmbSignal";
			this.cmbSignal.Size = new System.Drawing.Size(292, 21);
			this.cmbSignal.TabIndex = 1;
			this.cmbSignal.SelectedIndexChanged += new System.EventHandler(this.cmbSignal_SelectedIndexChanged);
			// 
			// grpStartAngle
			// 
			this.grpStartAngle.Controls.Add(this.rbnStartAngleTypeIgnition);
			this.grpStartAngle.Controls.Add(this.txtStartAngle);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleTypeValue);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleTypeStartOfCycle);
			this.grpStartAngle.Location = new System.Drawing.Point(8, 40);
			this.grpStartAngle.Name = "grpStartAngle";
			this.grpStartAngle.Size = new System.Drawing.Size(340, 100);
			this.grpStartAngle.TabIndex = 2;
			this.grpStartAngle.TabStop = false;
			this.grpStartAngle.Text = "Start Angle";
			// 
			// rbnStartAngleTypeIgnition
			// 
			this.rbnStartAngleTypeIgnition.Location = new System.Drawing.Point(8, 72);
			this.rbnStartAngleTypeIgnition.Name = "rbnStartAngleTypeIgnition";
			this.rbnStartAngleTypeIgnition.Size = new System.Drawing.Size(144, 20);
			this.rbnStartAngleTypeIgnition.TabIndex = 3;
			this.rbnStartAngleTypeIgnition.Text = "Use Ignition Angle";
			this.rbnStartAngleTypeIgnition.CheckedChanged += new System.EventHandler(this.rbnStartAngleTypeIgnition_CheckedChanged);
			// 
			// txtStartAngle
			// 
			this.txtStartAngle.Location = new System.Drawing.Point(152, 48);
			this.txtStartAngle.Name = "txtStartAngle";
			this.txtStartAngle.TabIndex = 2;
			this.txtStartAngle.Text = "";
			this.txtStartAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txtStartAngle_Validating);
			// 
			// rbnStartAngleTypeValue
			// 
			this.rbnStartAngleTypeValue.Location = new System.Drawing.Point(8, 48);
			this.rbnStartAngleTypeValue.Name = "rbnStartAngleTypeValue";
			this.rbnStartAngleTypeValue.Size = new System.Drawing.Size(144, 20);
			this.rbnStartAngleTypeValue.TabIndex = 1;
			this.rbnStartAngleTypeValue.Text = "Use Reference Value";
			this.rbnStartAngleTypeValue.CheckedChanged += new System.EventHandler(this.rbnStartAngleTypeValue_CheckedChanged);
			// 
			// rbnStartAngleTypeStartOfCycle
			// 
			this.rbnStartAngleTypeStartOfCycle.Location = new System.Drawing.Point(8, 24);
			this.rbnStartAngleTypeStartOfCycle.Name = "rbnStartAngleTypeStartOfCycle";
			this.rbnStartAngleTypeStartOfCycle.Size = new System.Drawing.Size(144, 20);
			this.rbnStartAngleTypeStartOfCycle.TabIndex = 0;
			this.rbnStartAngleTypeStartOfCycle.Text = "Use Start Of Cycle";
			this.rbnStartAngleTypeStartOfCycle.CheckedChanged += new System.EventHandler(this.rbnStartAngleTypeStartOfCycle_CheckedChanged);
			// 
			// grpEndAngle
			// 
			this.grpEndAngle.Controls.Add(this.txtEndAngle);
			this.grpEndAngle.Controls.Add(this.rbnEndAngleTypeValue);
			this.grpEndAngle.Controls.Add(this.rbnEndAngleTypeEndOfCycle);
			this.grpEndAngle.Location = new System.Drawing.Point(8, 144);
			this.grpEndAngle.Name = "grpEndAngle";
			this.grpEndAngle.Size = new System.Drawing.Size(340, 80);
			this.grpEndAngle.TabIndex = 3;
			this.grpEndAngle.TabStop = false;
			this.grpEndAngle.Text = "End Angle";
			// 
			// txtEndAngle
			// 
			this.txtEndAngle.Location = new System.Drawing.Point(152, 48);
			this.txtEndAngle.Name = "txtEndAngle";
			this.txtEndAngle.TabIndex = 2;
			this.txtEndAngle.Text = "";
			this.txtEndAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txtEndAngle_Validating);
			// 
			// rbnEndAngleTypeValue
			// 
			this.rbnEndAngleTypeValue.Location = new System.Drawing.Point(8, 48);
			this.rbnEndAngleTypeValue.Name = "rbnEndAngleTypeValue";
			this.rbnEndAngleTypeValue.Size = new System.Drawing.Size(144, 20);
			this.rbnEndAngleTypeValue.TabIndex = 1;
			this.rbnEndAngleTypeValue.Text = "Use Reference Value";
			this.rbnEndAngleTypeValue.CheckedChanged += new System.EventHandler(this.rbnEndAngleTypeValue_CheckedChanged);
			// 
			// rbnEndAngleTypeEndOfCycle
			// 
			this.rbnEndAngleTypeEndOfCycle.Location = new System.Drawing.Point(8, 24);
			this.rbnEndAngleTypeEndOfCycle.Name = "rbnEndAngleTypeEndOfCycle";
			this.rbnEndAngleTypeEndOfCycle.Size = new System.Drawing.Size(144, 20);
			this.rbnEndAngleTypeEndOfCycle.TabIndex = 0;
			this.rbnEndAngleTypeEndOfCycle.Text = "Use End Of Cycle";
			this.rbnEndAngleTypeEndOfCycle.CheckedChanged += new System.EventHandler(this.rbnEndAngleTypeEndOfCycle_CheckedChanged);
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(356, 4);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(92, 220);
			this.grpCommands.TabIndex = 4;
			this.grpCommands.TabStop = false;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(8, 156);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 188);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// PeakAndRiseRatePropertiesForm2
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(456, 234);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.grpEndAngle);
			this.Controls.Add(this.grpStartAngle);
			this.Controls.Add(this.cmbSignal);
			this.Controls.Add(this.lblSignal);
			this.Name = "PeakAndRiseRatePropertiesForm2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Peak And Rise Rate Properties";
			this.grpStartAngle.ResumeLayout(false);
			this.grpEndAngle.ResumeLayout(false);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void PopulateSignalTypes()
		{
			// The current cursor is saved so it can be restored after the list is built.
			Cursor cursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// BeginUpdate holds off redrawing while the 64 items are added; EndUpdate repaints
			// once.
			cmbSignal.BeginUpdate();

			// Items are named family plus a one-based number, such as "Cylinder1" to "Cylinder16";
			// cmbSignal_SelectedIndexChanged parses that number back out.
			for (int i = 0; i < 16; i++)
			{
				cmbSignal.Items.Add(string.Format("{0}{1}", "Cylinder",(i + 1)));
			}

			for (int i = 0; i < 8; i++)
			{
				cmbSignal.Items.Add(string.Format("{0}{1}", "ExhaustManifold",(i + 1)));
			}

			for (int i = 0; i < 32; i++)
			{
				cmbSignal.Items.Add(string.Format("{0}{1}", "Generic",(i + 1)));
			}

			for (int i = 0; i < 8; i++)
			{
				cmbSignal.Items.Add(string.Format("{0}{1}", "IntakeManifold",(i + 1)));
			}

			// Selecting item 0 fires SelectedIndexChanged right here, so Cylinder1's settings are
			// loaded before the dialog is shown.
			if (cmbSignal.Items.Count > 0)
			{
				cmbSignal.SelectedIndex = 0;
			}

			cmbSignal.EndUpdate();
			this.Cursor = cursor;
		}

		/// <summary>
		/// Splits the item text into family and number. Example: "ExhaustManifold3" starts with
		/// "ExhaustManifold", Replace leaves "3", int.Parse gives 3 and the decrement below makes
		/// index 2.
		/// </summary>
		private void cmbSignal_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string signal = cmbSignal.Text;

			// None of the four prefixes starts another, so the order of these tests does not
			// change which branch is taken.
			if (signal.StartsWith("Cylinder"))
			{
				m_strSignalType = "Cylinder";
				m_iIndex = int.Parse(signal.Replace("Cylinder", ""));
			}
			else if (signal.StartsWith("ExhaustManifold"))
			{
				m_strSignalType = "ExhaustManifold";
				m_iIndex = int.Parse(signal.Replace("ExhaustManifold", ""));
			}
			else if (signal.StartsWith("Generic"))
			{
				m_strSignalType = "Generic";
				m_iIndex = int.Parse(signal.Replace("Generic", ""));
			}
			else if (signal.StartsWith("IntakeManifold"))
			{
				m_strSignalType = "IntakeManifold";
				m_iIndex = int.Parse(signal.Replace("IntakeManifold", ""));
			}

			// Turns the one-based number shown in the combo into an array index.
			m_iIndex--;

			// Both loaders run on every selection so the start and end groups always show the same
			// slot.
			SetStartAngle();
			SetEndAngle();
		}

		/// <summary>
		/// Loads the selected slot's start angle kind into the matching radio button and its value
		/// into the text box.
		/// </summary>
		private void SetStartAngle() 
		{
			// These defaults, StartOfCycle and -90, apply only when the family name matches none
			// of the four branches.
			PeakAndRiseRateStartAngleType.Types type = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
			int value = -90;

			if (m_strSignalType == "Cylinder")
			{
				type = m_cylinderStartAngleTypes[m_iIndex];
				value = m_aiCylinderStartAngles[m_iIndex];
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				type = m_exhaustManifoldStartAngleTypes[m_iIndex];
				value = m_aiExhaustManifoldStartAngles[m_iIndex];
			}
			else if (m_strSignalType == "Generic")
			{
				type = m_genericTestObjectStartAngleTypes[m_iIndex];
				value = m_aiGenericTestObjectStartAngles[m_iIndex];
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				type = m_intakeManifoldStartAngleTypes[m_iIndex];
				value = m_aiIntakeManifoldStartAngles[m_iIndex];
			}

			// Setting Checked raises that button's CheckedChanged, whose handler writes the same
			// kind back into the slot it was just read from.
			switch (type) 
			{
				case PeakAndRiseRateStartAngleType.Types.Ignition:
					rbnStartAngleTypeIgnition.Checked = true;
					break;
				case PeakAndRiseRateStartAngleType.Types.StartOfCycle:
					rbnStartAngleTypeStartOfCycle.Checked = true;
					break;
				case PeakAndRiseRateStartAngleType.Types.Value:
					rbnStartAngleTypeValue.Checked = true;
					break;
			}

			// The value is shown even when the kind is not Value; the box is simply disabled by
			// UpdateControls.
			txtStartAngle.Text = value.ToString();

			UpdateControls();
		}

		/// <summary>
		/// Loads the selected slot's end angle kind and value the same way SetStartAngle does for
		/// the start.
		/// </summary>
		private void SetEndAngle() 
		{
			PeakAndRiseRateEndAngleType.Types type = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
			int value = -90;

			if (m_strSignalType == "Cylinder")
			{
				type = m_cylinderEndAngleTypes[m_iIndex];
				value = m_aiCylinderEndAngles[m_iIndex];
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				type = m_exhaustManifoldEndAngleTypes[m_iIndex];
				value = m_aiExhaustManifoldEndAngles[m_iIndex];
			}
			else if (m_strSignalType == "Generic")
			{
				type = m_genericTestObjectEndAngleTypes[m_iIndex];
				value = m_aiGenericTestObjectEndAngles[m_iIndex];
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				type = m_intakeManifoldEndAngleTypes[m_iIndex];
				value = m_aiIntakeManifoldEndAngles[m_iIndex];
			}

			switch (type) 
			{
				case PeakAndRiseRateEndAngleType.Types.EndOfCycle:
					rbnEndAngleTypeEndOfCycle.Checked = true;
					break;
				case PeakAndRiseRateEndAngleType.Types.Value:
					rbnEndAngleTypeValue.Checked = true;
					break;
			}

			txtEndAngle.Text = value.ToString();

			UpdateControls();
		}

		/// <summary>
		/// Each text box is editable only while its Value option is checked, and Ignition can be
		/// chosen only for cylinder entries; for other families the Ignition button is disabled but
		/// still checks if the stored kind is Ignition.
		/// </summary>
		private void UpdateControls()
		{
			txtStartAngle.Enabled = rbnStartAngleTypeValue.Checked;
			txtEndAngle.Enabled = rbnEndAngleTypeValue.Checked;
			rbnStartAngleTypeIgnition.Enabled = (m_strSignalType == "Cylinder");
		}

		/// <summary>
		/// CheckedChanged fires when the button is cleared as well as when it is checked, and the
		/// handler does not test Checked before storing its kind.
		/// </summary>
		private void rbnStartAngleTypeStartOfCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_strSignalType == "Cylinder")
			{
				m_cylinderStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				m_exhaustManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
			}
			else if (m_strSignalType == "Generic")
			{
				m_genericTestObjectStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				m_intakeManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.StartOfCycle;
			}
			
			UpdateControls();
		}

		private void rbnStartAngleTypeValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_strSignalType == "Cylinder")
			{
				m_cylinderStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Value;
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				m_exhaustManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Value;
			}
			else if (m_strSignalType == "Generic")
			{
				m_genericTestObjectStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Value;
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				m_intakeManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Value;
			}

			UpdateControls();
		}

		private void rbnStartAngleTypeIgnition_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_strSignalType == "Cylinder")
			{
				m_cylinderStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Ignition;
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				m_exhaustManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Ignition;
			}
			else if (m_strSignalType == "Generic")
			{
				m_genericTestObjectStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Ignition;
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				m_intakeManifoldStartAngleTypes[m_iIndex] = PeakAndRiseRateStartAngleType.Types.Ignition;
			}
			
			UpdateControls();
		}

		private void rbnEndAngleTypeEndOfCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_strSignalType == "Cylinder")
			{
				m_cylinderEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				m_exhaustManifoldEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
			}
			else if (m_strSignalType == "Generic")
			{
				m_genericTestObjectEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				m_intakeManifoldEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.EndOfCycle;
			}
			
			UpdateControls();
		}

		private void rbnEndAngleTypeValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_strSignalType == "Cylinder")
			{
				m_cylinderEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.Value;
			}
			else if (m_strSignalType == "ExhaustManifold")
			{
				m_exhaustManifoldEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.Value;
			}
			else if (m_strSignalType == "Generic")
			{
				m_genericTestObjectEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.Value;
			}
			else if (m_strSignalType == "IntakeManifold")
			{
				m_intakeManifoldEndAngleTypes[m_iIndex] = PeakAndRiseRateEndAngleType.Types.Value;
			}

			UpdateControls();
		}

		/// <summary>
		/// Runs when focus leaves the start angle box. Text that fails to parse, like "abc", or
		/// lies outside -360 to 540, like "600", lands in the catch, shows the message and sets
		/// Cancel so focus stays in the box and nothing is stored.
		/// </summary>
		private void txtStartAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
				int iValue = int.Parse(txtStartAngle.Text);

				// Both limits are inclusive: -360 and 540 are accepted, -361 and 541 are not.
				if ((iValue < -360) || (iValue > 540))
				{
					// Thrown only so that an out-of-range number reaches the same catch and
					// message as unparsable text.
					throw new System.ArgumentException();
				}

				if (m_strSignalType == "Cylinder")
				{
					m_aiCylinderStartAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "ExhaustManifold")
				{
					m_aiExhaustManifoldStartAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "Generic")
				{
					m_aiGenericTestObjectStartAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "IntakeManifold")
				{
					m_aiIntakeManifoldStartAngles[m_iIndex] = iValue;
				}
			}
			catch
			{
				MessageBox.Show(
					this, 
					"Please Enter an integer between -360 and 540",
					"Invalid Start Angle",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Hand);

				e.Cancel = true;
			}
		}

		/// <summary>
		/// Same parse, range check and write-back as txtStartAngle_Validating, applied to the end
		/// angle arrays.
		/// </summary>
		private void txtEndAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try 
			{
				int iValue = int.Parse(txtEndAngle.Text);

				if ((iValue < -360) || (iValue > 540))
				{
					throw new System.ArgumentException();
				}

				if (m_strSignalType == "Cylinder")
				{
					m_aiCylinderEndAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "ExhaustManifold")
				{
					m_aiExhaustManifoldEndAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "Generic")
				{
					m_aiGenericTestObjectEndAngles[m_iIndex] = iValue;
				}
				else if (m_strSignalType == "IntakeManifold")
				{
					m_aiIntakeManifoldEndAngles[m_iIndex] = iValue;
				}
			}
			catch
			{
				MessageBox.Show(
					this, 
					"Please Enter an integer between -360 and 540",
					"Invalid End Angle",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Hand);

				e.Cancel = true;
			}
		}

		/// <summary>
		/// Also reached through Enter, since btnOK is the AcceptButton; the arrays already hold
		/// every edit, so nothing is copied here.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Escape reaches this through CancelButton; edits already written into the caller's arrays
		/// stay there.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#region Instance Properties

		/// <summary>
		/// Returns the array passed to the constructor, holding any edits made in the dialog.
		/// </summary>
		public PeakAndRiseRateStartAngleType.Types[] cylinderStartAngleTypes
		{ 
			get
			{
				return m_cylinderStartAngleTypes;
			}
		}

		public PeakAndRiseRateStartAngleType.Types[] exhaustManifoldStartAngleTypes
		{
			get
			{
				return m_exhaustManifoldStartAngleTypes;
			}
		}

		public PeakAndRiseRateStartAngleType.Types[] genericTestObjectStartAngleTypes
		{
			get
			{
				return m_genericTestObjectStartAngleTypes;
			}
		}

		public PeakAndRiseRateStartAngleType.Types[] intakeManifoldStartAngleTypes
		{
			get
			{
				return m_intakeManifoldStartAngleTypes;
			}
		}

		/// <summary>
		/// Start values are the ones accepted by txtStartAngle_Validating; rejected text never
		/// reaches this array.
		/// </summary>
		public int[] cylinderStartAngles
		{
			get
			{
				return m_aiCylinderStartAngles;
			}
		}

		public int[] exhaustManifoldStartAngles
		{
			get
			{
				return m_aiExhaustManifoldStartAngles;
			}
		}

		public int[] genericTestObjectStartAngles
		{
			get
			{
				return m_aiGenericTestObjectStartAngles;
			}
		}

		public int[] intakeManifoldStartAngles
		{
			get
			{
				return m_aiIntakeManifoldStartAngles;
			}
		}

		/// <summary>
		/// Returns the end angle kind array passed to the constructor, with the dialog's edits
		/// applied.
		/// </summary>
		public PeakAndRiseRateEndAngleType.Types[] cylinderEndAngleTypes
		{ 
			get
			{
				return m_cylinderEndAngleTypes;
			}
		}

		public PeakAndRiseRateEndAngleType.Types[] exhaustManifoldEndAngleTypes
		{
			get
			{
				return m_exhaustManifoldEndAngleTypes;
			}
		}

		public PeakAndRiseRateEndAngleType.Types[] genericTestObjectEndAngleTypes
		{
			get
			{
				return m_genericTestObjectEndAngleTypes;
			}
		}

		public PeakAndRiseRateEndAngleType.Types[] intakeManifoldEndAngleTypes
		{
			get
			{
				return m_intakeManifoldEndAngleTypes;
			}
		}

		/// <summary>
		/// End values in this array are only those accepted by txtEndAngle_Validating.
		/// </summary>
		public int[] cylinderEndAngles
		{
			get
			{
				return m_aiCylinderEndAngles;
			}
		}

		public int[] exhaustManifoldEndAngles
		{
			get
			{
				return m_aiExhaustManifoldEndAngles;
			}
		}

		public int[] genericTestObjectEndAngles
		{
			get
			{
				return m_aiGenericTestObjectEndAngles;
			}
		}

		public int[] intakeManifoldEndAngles
		{
			get
			{
				return m_aiIntakeManifoldEndAngles;
			}
		}

		#endregion
	}
}
