/*
 * A modal Windows Forms dialog that edits three angle settings: a start angle, an end angle and a
 * zero offset. Each setting is picked with a group of radio buttons, and its "Use Reference Value"
 * choice enables a text box for a fixed number. The public properties push values into the
 * controls when set and read back private fields. The CheckedChanged and Validating handlers
 * rewrite those fields as the user edits. UpdateControls enables each text box only while its mode
 * is Fixed. OK checks the order of the fixed angles before closing, while Cancel closes without
 * any validation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUATETRA.Calculations.HeatRelease
{
	/// <summary>
	/// Summary description for HRMethod2PropertiesForm.
	/// </summary>
	public class HRMethod2PropertiesForm : System.Windows.Forms.Form
	{
		#region Controls
		/// <summary>
		/// The radio buttons in each GroupBox share a parent, so checking one automatically
		/// unchecks the others in the same box and each box acts as one exclusive choice.
		/// </summary>
		private System.Windows.Forms.GroupBox grpStartAngle;
		private System.Windows.Forms.RadioButton rbnStartAngleUseReferenceValue;
		private System.Windows.Forms.RadioButton rbnStartAngleUseReferenceSignal;
		private System.Windows.Forms.RadioButton rbnStartAngleUseCylinder1ReferenceSignal;
		private System.Windows.Forms.TextBox txtFixedStartAngle;
		private System.Windows.Forms.GroupBox grpEndAngle;
		private System.Windows.Forms.RadioButton rbnEndAngleUseCalculatedEndOfCombustion;
		private System.Windows.Forms.RadioButton rbnEndAngleUseReferenceValue;
		private System.Windows.Forms.GroupBox grpZeroOffsetAngle;
		private System.Windows.Forms.RadioButton rbnZeroOffsetAngleUseCalculatedStartOfCombustion;
		private System.Windows.Forms.RadioButton rbnZeroOffsetAngleUseReferenceSignal;
		private System.Windows.Forms.RadioButton rbnZeroOffsetAngleUseReferenceValue;
		private System.Windows.Forms.GroupBox grpCommands;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RadioButton rbnStartAngleUseCalculatedStartOfCombustion;
		private System.Windows.Forms.RadioButton rbnStartAngleUseStartOfCycle;
		private System.Windows.Forms.RadioButton rbnEndAngleUseEndOfCycle;
		private System.Windows.Forms.TextBox txtFixedEndAngle;
		private System.Windows.Forms.TextBox txtFixedZeroOffsetAngle;
		private System.Windows.Forms.RadioButton rbnZeroOffsetAngleDoNotZeroOffset;
		private System.Windows.Forms.RadioButton rbnZeroOffsetAngleUseCylinder1ReferenceSignal;
		/// <summary>
		/// Nothing is ever added to this container, so it stays null and the Dispose check skips
		/// it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion Controls
		#region Generated Constructor/Destructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public HRMethod2PropertiesForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from a finalizer; the base
			// class then disposes the child controls.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion Generated Constructor/Destructor
		#region Properties and their private Store
		/// <summary>
		/// The default is Fixed, so the start text box is enabled when the form loads, even if this
		/// property is never set.
		/// </summary>
		private HRStartAngleProperty.StartAngles m_eStartAngle = HRStartAngleProperty.StartAngles.Fixed;
		/// <summary>
		/// Start Angle Type.
		/// </summary>
		public HRStartAngleProperty.StartAngles StartAngle
		{
			get
			{
				return m_eStartAngle;
			}
			set
			{
				m_eStartAngle = value;
				// Setting Checked on a button raises that button's CheckedChanged, which writes
				// the same value back to m_eStartAngle. Buttons created disabled can still be
				// checked this way.
				switch( m_eStartAngle )
				{
					case HRStartAngleProperty.StartAngles.Calculated:
						rbnStartAngleUseCalculatedStartOfCombustion.Checked = true;
						break;
					case HRStartAngleProperty.StartAngles.Cylinder1Signal:
						rbnStartAngleUseCylinder1ReferenceSignal.Checked = true;
						break;
					case HRStartAngleProperty.StartAngles.Fixed:
						rbnStartAngleUseReferenceValue.Checked = true;
						break;
					case HRStartAngleProperty.StartAngles.Signal:
						rbnStartAngleUseReferenceSignal.Checked = true;
						break;
					case HRStartAngleProperty.StartAngles.StartOfCycle :
						rbnStartAngleUseStartOfCycle.Checked = true;
						break;
				}
				// This call is still needed when the requested button was already checked, because
				// CheckedChanged does not fire then and the text box state would not be refreshed.
				UpdateControls();
			}
		}
		/// <summary>
		/// If FixedStartAngle is never set, this default stays in the field while the text box
		/// shows the empty text from InitializeComponent.
		/// </summary>
		private float m_fFixedStartAngle = -20.0f;
		/// <summary>
		/// Required when StartAngle is Fixed.
		/// </summary>
		public float FixedStartAngle
		{
			get
			{
				return m_fFixedStartAngle;
			}
			set
			{
				m_fFixedStartAngle = value;
				// ToString and the float.Parse in the Validating handler both use the current
				// culture, so a value written here parses back the same way. Setting Text directly
				// does not raise Validating.
				txtFixedStartAngle.Text = value.ToString();
			}
		}
		/// <summary>
		/// Defaults to Fixed, pairing with the default FixedEndAngle of 180, which is above the
		/// default start of -20.
		/// </summary>
		private HREndAngleProperty.EndAngles m_eEndAngle = HREndAngleProperty.EndAngles.Fixed;
		/// <summary>
		/// End Angle Type.
		/// </summary>
		public HREndAngleProperty.EndAngles EndAngle
		{
			get
			{
				return m_eEndAngle;
			}
			set
			{
				m_eEndAngle = value;
				// An enum value with no case here leaves the radio buttons unchanged but is still
				// stored.
				switch ( m_eEndAngle )
				{
					case HREndAngleProperty.EndAngles.Calculated:
						rbnEndAngleUseCalculatedEndOfCombustion.Checked = true;
						break;
					case HREndAngleProperty.EndAngles.EndOfCycle:
						rbnEndAngleUseEndOfCycle.Checked = true;
						break;
					case HREndAngleProperty.EndAngles.Fixed:
						rbnEndAngleUseReferenceValue.Checked = true;
						break;
				}
				UpdateControls();
			}
		}
		private float m_fFixedEndAngle = 180.0f;
		/// <summary>
		/// Required when EndAngle is Fixed.
		/// </summary>
		public float FixedEndAngle
		{
			get
			{
				return m_fFixedEndAngle;
			}
			set
			{
				m_fFixedEndAngle = value;
				txtFixedEndAngle.Text = value.ToString();
			}
		}
		/// <summary>
		/// Defaults to None, so the zero offset text box starts disabled and the zero-offset checks
		/// in ValidateFixedAngles do not apply.
		/// </summary>
		private HRZeroOffsetAngleProperty.ZeroOffsetAngles m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.None;
		/// <summary>
		/// Zero Offset Angle Type.
		/// </summary>
		public HRZeroOffsetAngleProperty.ZeroOffsetAngles ZeroOffsetAngle
		{
			get
			{
				return m_eZeroOffsetAngle;
			}
			set
			{
				m_eZeroOffsetAngle = value;
				switch ( m_eZeroOffsetAngle )
				{
					case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Calculated:
						rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Checked = true;
						break;
					case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Cylinder1Signal:
						rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Checked = true;
						break;
					case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed:
						rbnZeroOffsetAngleUseReferenceValue.Checked = true;
						break;
					case HRZeroOffsetAngleProperty.ZeroOffsetAngles.None:
						rbnZeroOffsetAngleDoNotZeroOffset.Checked = true;
						break;
						
					case HRZeroOffsetAngleProperty.ZeroOffsetAngles.Signal:
						rbnZeroOffsetAngleUseReferenceSignal.Checked = true;
						break;
				}
				UpdateControls();
			}
		}
		/// <summary>
		/// This value is used only when ZeroOffsetAngle is Fixed. ValidateFixedAngles then requires
		/// FixedStartAngle &lt;= it &lt; FixedEndAngle whenever those modes are Fixed too.
		/// </summary>
		private float m_fFixedZeroOffsetAngle = -20.0f;
		/// <summary>
		/// Required when ZeroOffsetAngle is Fixed.
		/// </summary>
		public float FixedZeroOffsetAngle
		{
			get
			{
				return m_fFixedZeroOffsetAngle;
			}
			set
			{
				m_fFixedZeroOffsetAngle = value;
				txtFixedZeroOffsetAngle.Text = value.ToString();
			}
		}
		#endregion Properties and their private Store.

		#region Generated Code
		/// <summary>
		/// Designer layout and event wiring. Several options are created with Enabled = false, so
		/// the user can choose only Reference Value, Start/End Of Cycle or Do Not Zero Offset,
		/// while the properties can still select the others.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpStartAngle = new System.Windows.Forms.GroupBox();
			this.rbnStartAngleUseReferenceValue = new System.Windows.Forms.RadioButton();
			this.rbnStartAngleUseReferenceSignal = new System.Windows.Forms.RadioButton();
			this.rbnStartAngleUseCylinder1ReferenceSignal = new System.Windows.Forms.RadioButton();
			this.rbnStartAngleUseCalculatedStartOfCombustion = new System.Windows.Forms.RadioButton();
			this.rbnStartAngleUseStartOfCycle = new System.Windows.Forms.RadioButton();
			this.txtFixedStartAngle = new System.Windows.Forms.TextBox();
			this.grpEndAngle = new System.Windows.Forms.GroupBox();
			this.txtFixedEndAngle = new System.Windows.Forms.TextBox();
			this.rbnEndAngleUseEndOfCycle = new System.Windows.Forms.RadioButton();
			this.rbnEndAngleUseCalculatedEndOfCombustion = new System.Windows.Forms.RadioButton();
			this.rbnEndAngleUseReferenceValue = new System.Windows.Forms.RadioButton();
			this.grpZeroOffsetAngle = new System.Windows.Forms.GroupBox();
			this.txtFixedZeroOffsetAngle = new System.Windows.Forms.TextBox();
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion = new System.Windows.Forms.RadioButton();
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal = new System.Windows.Forms.RadioButton();
			this.rbnZeroOffsetAngleUseReferenceSignal = new System.Windows.Forms.RadioButton();
			this.rbnZeroOffsetAngleUseReferenceValue = new System.Windows.Forms.RadioButton();
			this.rbnZeroOffsetAngleDoNotZeroOffset = new System.Windows.Forms.RadioButton();
			this.grpCommands = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpStartAngle.SuspendLayout();
			this.grpEndAngle.SuspendLayout();
			this.grpZeroOffsetAngle.SuspendLayout();
			this.grpCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpStartAngle
			// 
			this.grpStartAngle.Controls.Add(this.txtFixedStartAngle);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleUseStartOfCycle);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleUseCalculatedStartOfCombustion);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleUseCylinder1ReferenceSignal);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleUseReferenceSignal);
			this.grpStartAngle.Controls.Add(this.rbnStartAngleUseReferenceValue);
			this.grpStartAngle.Location = new System.Drawing.Point(8, 8);
			this.grpStartAngle.Name = "grpStartAngle";
			this.grpStartAngle.Size = new System.Drawing.Size(272, 168);
			this.grpStartAngle.TabIndex = 0;
			this.grpStartAngle.TabStop = false;
			this.grpStartAngle.Text = "Start Angle";
			// 
			// rbnStartAngleUseReferenceValue
			// 
			this.rbnStartAngleUseReferenceValue.Location = new System.Drawing.Point(12, 20);
			this.rbnStartAngleUseReferenceValue.Name = "rbnStartAngleUseReferenceValue";
			this.rbnStartAngleUseReferenceValue.Size = new System.Drawing.Size(136, 24);
			this.rbnStartAngleUseReferenceValue.TabIndex = 0;
			this.rbnStartAngleUseReferenceValue.Text = "Use Reference Value";
			this.rbnStartAngleUseReferenceValue.CheckedChanged += new System.EventHandler(this.rbnStartAngleUseReferenceValue_CheckedChanged);
			// 
			// rbnStartAngleUseReferenceSignal
			// 
			this.rbnStartAngleUseReferenceSignal.Enabled = false;
			this.rbnStartAngleUseReferenceSignal.Location = new System.Drawing.Point(12, 48);
			this.rbnStartAngleUseReferenceSignal.Name = "rbnStartAngleUseReferenceSignal";
			this.rbnStartAngleUseReferenceSignal.Size = new System.Drawing.Size(180, 24);
			this.rbnStartAngleUseReferenceSignal.TabIndex = 1;
			this.rbnStartAngleUseReferenceSignal.Text = "Use Reference Signal";
			this.rbnStartAngleUseReferenceSignal.CheckedChanged += new System.EventHandler(this.rbnStartAngleUseReferenceSignal_CheckedChanged);
			// 
			// rbnStartAngleUseCylinder1ReferenceSignal
			// 
			this.rbnStartAngleUseCylinder1ReferenceSignal.Enabled = false;
			this.rbnStartAngleUseCylinder1ReferenceSignal.Location = new System.Drawing.Point(12, 76);
			this.rbnStartAngleUseCylinder1ReferenceSignal.Name = "rbnStartAngleUseCylinder1ReferenceSignal";
			this.rbnStartAngleUseCylinder1ReferenceSignal.Size = new System.Drawing.Size(184, 24);
			this.rbnStartAngleUseCylinder1ReferenceSignal.TabIndex = 2;
			this.rbnStartAngleUseCylinder1ReferenceSignal.Text = "Use Cylinder1 Reference Signal";
			this.rbnStartAngleUseCylinder1ReferenceSignal.CheckedChanged += new System.EventHandler(this.rbnStartAngleUseCylinder1ReferenceSignal_CheckedChanged);
			// 
			// rbnStartAngleUseCalculatedStartOfCombustion
			// 
			this.rbnStartAngleUseCalculatedStartOfCombustion.Enabled = false;
			this.rbnStartAngleUseCalculatedStartOfCombustion.Location = new System.Drawing.Point(12, 104);
			this.rbnStartAngleUseCalculatedStartOfCombustion.Name = "rbnStartAngleUseCalculatedStartOfCombustion";
			this.rbnStartAngleUseCalculatedStartOfCombustion.Size = new System.Drawing.Size(204, 24);
			this.rbnStartAngleUseCalculatedStartOfCombustion.TabIndex = 3;
			this.rbnStartAngleUseCalculatedStartOfCombustion.Text = "Use Calculated Start Of Combustion";
			this.rbnStartAngleUseCalculatedStartOfCombustion.CheckedChanged += new System.EventHandler(this.rbnStartAngleUseCalculatedStartOfCombustion_CheckedChanged);
			// 
			// rbnStartAngleUseStartOfCycle
			// 
			this.rbnStartAngleUseStartOfCycle.Location = new System.Drawing.Point(12, 132);
			this.rbnStartAngleUseStartOfCycle.Name = "rbnStartAngleUseStartOfCycle";
			this.rbnStartAngleUseStartOfCycle.Size = new System.Drawing.Size(204, 24);
			this.rbnStartAngleUseStartOfCycle.TabIndex = 4;
			this.rbnStartAngleUseStartOfCycle.Text = "Use Start Of Cycle";
			this.rbnStartAngleUseStartOfCycle.CheckedChanged += new System.EventHandler(this.rbnStartAngleUseStartOfCycle_CheckedChanged);
			// 
			// txtFixedStartAngle
			// 
			this.txtFixedStartAngle.Location = new System.Drawing.Point(152, 20);
			this.txtFixedStartAngle.Name = "txtFixedStartAngle";
			this.txtFixedStartAngle.TabIndex = 5;
			this.txtFixedStartAngle.Text = "";
			this.txtFixedStartAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txtFixedStartAngle_Validating);
			// 
			// grpEndAngle
			// 
			this.grpEndAngle.Controls.Add(this.txtFixedEndAngle);
			this.grpEndAngle.Controls.Add(this.rbnEndAngleUseEndOfCycle);
			this.grpEndAngle.Controls.Add(this.rbnEndAngleUseCalculatedEndOfCombustion);
			this.grpEndAngle.Controls.Add(this.rbnEndAngleUseReferenceValue);
			this.grpEndAngle.Location = new System.Drawing.Point(8, 184);
			this.grpEndAngle.Name = "grpEndAngle";
			this.grpEndAngle.Size = new System.Drawing.Size(272, 108);
			this.grpEndAngle.TabIndex = 1;
			this.grpEndAngle.TabStop = false;
			this.grpEndAngle.Text = "End Angle";
			// 
			// txtFixedEndAngle
			// 
			this.txtFixedEndAngle.Location = new System.Drawing.Point(152, 20);
			this.txtFixedEndAngle.Name = "txtFixedEndAngle";
			this.txtFixedEndAngle.TabIndex = 5;
			this.txtFixedEndAngle.Text = "";
			this.txtFixedEndAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txtFixedEndAngle_Validating);
			// 
			// rbnEndAngleUseEndOfCycle
			// 
			this.rbnEndAngleUseEndOfCycle.Location = new System.Drawing.Point(12, 76);
			this.rbnEndAngleUseEndOfCycle.Name = "rbnEndAngleUseEndOfCycle";
			this.rbnEndAngleUseEndOfCycle.Size = new System.Drawing.Size(204, 24);
			this.rbnEndAngleUseEndOfCycle.TabIndex = 4;
			this.rbnEndAngleUseEndOfCycle.Text = "Use End Of Cycle";
			this.rbnEndAngleUseEndOfCycle.CheckedChanged += new System.EventHandler(this.rbnEndAngleUseEndOfCycle_CheckedChanged);
			// 
			// rbnEndAngleUseCalculatedEndOfCombustion
			// 
			this.rbnEndAngleUseCalculatedEndOfCombustion.Enabled = false;
			this.rbnEndAngleUseCalculatedEndOfCombustion.Location = new System.Drawing.Point(12, 48);
			this.rbnEndAngleUseCalculatedEndOfCombustion.Name = "rbnEndAngleUseCalculatedEndOfCombustion";
			this.rbnEndAngleUseCalculatedEndOfCombustion.Size = new System.Drawing.Size(204, 24);
			this.rbnEndAngleUseCalculatedEndOfCombustion.TabIndex = 3;
			this.rbnEndAngleUseCalculatedEndOfCombustion.Text = "Use Calculated End Of Combustion";
			this.rbnEndAngleUseCalculatedEndOfCombustion.CheckedChanged += new System.EventHandler(this.rbnEndAngleUseCalculatedEndOfCombustion_CheckedChanged);
			// 
			// rbnEndAngleUseReferenceValue
			// 
			this.rbnEndAngleUseReferenceValue.Location = new System.Drawing.Point(12, 20);
			this.rbnEndAngleUseReferenceValue.Name = "rbnEndAngleUseReferenceValue";
			this.rbnEndAngleUseReferenceValue.Size = new System.Drawing.Size(136, 24);
			this.rbnEndAngleUseReferenceValue.TabIndex = 0;
			this.rbnEndAngleUseReferenceValue.Text = "Use Reference Value";
			this.rbnEndAngleUseReferenceValue.CheckedChanged += new System.EventHandler(this.rbnEndAngleUseReferenceValue_CheckedChanged);
			// 
			// grpZeroOffsetAngle
			// 
			this.grpZeroOffsetAngle.Controls.Add(this.rbnZeroOffsetAngleDoNotZeroOffset);
			this.grpZeroOffsetAngle.Controls.Add(this.txtFixedZeroOffsetAngle);
			this.grpZeroOffsetAngle.Controls.Add(this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion);
			this.grpZeroOffsetAngle.Controls.Add(this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal);
			this.grpZeroOffsetAngle.Controls.Add(this.rbnZeroOffsetAngleUseReferenceSignal);
			this.grpZeroOffsetAngle.Controls.Add(this.rbnZeroOffsetAngleUseReferenceValue);
			this.grpZeroOffsetAngle.Location = new System.Drawing.Point(8, 300);
			this.grpZeroOffsetAngle.Name = "grpZeroOffsetAngle";
			this.grpZeroOffsetAngle.Size = new System.Drawing.Size(272, 168);
			this.grpZeroOffsetAngle.TabIndex = 2;
			this.grpZeroOffsetAngle.TabStop = false;
			this.grpZeroOffsetAngle.Text = "Zero Offset";
			// 
			// txtFixedZeroOffsetAngle
			// 
			this.txtFixedZeroOffsetAngle.Location = new System.Drawing.Point(152, 48);
			this.txtFixedZeroOffsetAngle.Name = "txtFixedZeroOffsetAngle";
			this.txtFixedZeroOffsetAngle.TabIndex = 5;
			this.txtFixedZeroOffsetAngle.Text = "";
			this.txtFixedZeroOffsetAngle.Validating += new System.ComponentModel.CancelEventHandler(this.txtFixedZeroOffsetAngle_Validating);
			// 
			// rbnZeroOffsetAngleUseCalculatedStartOfCombustion
			// 
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Enabled = false;
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Location = new System.Drawing.Point(12, 132);
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Name = "rbnZeroOffsetAngleUseCalculatedStartOfCombustion";
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Size = new System.Drawing.Size(204, 24);
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.TabIndex = 3;
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Text = "Use Calculated Start Of Combustion";
			this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion.CheckedChanged += new System.EventHandler(this.rbnZeroOffsetAngleUseCalculatedStartOfCombustion_CheckedChanged);
			// 
			// rbnZeroOffsetAngleUseCylinder1ReferenceSignal
			// 
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Enabled = false;
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Location = new System.Drawing.Point(12, 104);
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Name = "rbnZeroOffsetAngleUseCylinder1ReferenceSignal";
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Size = new System.Drawing.Size(184, 24);
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.TabIndex = 2;
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Text = "Use Cylinder1 Reference Signal";
			this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal.CheckedChanged += new System.EventHandler(this.rbnZeroOffsetAngleUseCylinder1ReferenceSignal_CheckedChanged);
			// 
			// rbnZeroOffsetAngleUseReferenceSignal
			// 
			this.rbnZeroOffsetAngleUseReferenceSignal.Enabled = false;
			this.rbnZeroOffsetAngleUseReferenceSignal.Location = new System.Drawing.Point(12, 76);
			this.rbnZeroOffsetAngleUseReferenceSignal.Name = "rbnZeroOffsetAngleUseReferenceSignal";
			this.rbnZeroOffsetAngleUseReferenceSignal.Size = new System.Drawing.Size(180, 24);
			this.rbnZeroOffsetAngleUseReferenceSignal.TabIndex = 1;
			this.rbnZeroOffsetAngleUseReferenceSignal.Text = "Use Reference Signal";
			this.rbnZeroOffsetAngleUseReferenceSignal.CheckedChanged += new System.EventHandler(this.rbnZeroOffsetAngleUseReferenceSignal_CheckedChanged);
			// 
			// rbnZeroOffsetAngleUseReferenceValue
			// 
			this.rbnZeroOffsetAngleUseReferenceValue.Location = new System.Drawing.Point(12, 48);
			this.rbnZeroOffsetAngleUseReferenceValue.Name = "rbnZeroOffsetAngleUseReferenceValue";
			this.rbnZeroOffsetAngleUseReferenceValue.Size = new System.Drawing.Size(136, 24);
			this.rbnZeroOffsetAngleUseReferenceValue.TabIndex = 0;
			this.rbnZeroOffsetAngleUseReferenceValue.Text = "Use Reference Value";
			this.rbnZeroOffsetAngleUseReferenceValue.CheckedChanged += new System.EventHandler(this.rbnZeroOffsetAngleUseReferenceValue_CheckedChanged);
			// 
			// rbnZeroOffsetAngleDoNotZeroOffset
			// 
			this.rbnZeroOffsetAngleDoNotZeroOffset.Location = new System.Drawing.Point(12, 20);
			this.rbnZeroOffsetAngleDoNotZeroOffset.Name = "rbnZeroOffsetAngleDoNotZeroOffset";
			this.rbnZeroOffsetAngleDoNotZeroOffset.Size = new System.Drawing.Size(140, 24);
			this.rbnZeroOffsetAngleDoNotZeroOffset.TabIndex = 6;
			this.rbnZeroOffsetAngleDoNotZeroOffset.Text = "Do Not Zero Offset";
			this.rbnZeroOffsetAngleDoNotZeroOffset.CheckedChanged += new System.EventHandler(this.rbnZeroOffsetAngleDoNotZeroOffset_CheckedChanged);
			// 
			// grpCommands
			// 
			this.grpCommands.Controls.Add(this.btnOK);
			this.grpCommands.Controls.Add(this.btnCancel);
			this.grpCommands.Location = new System.Drawing.Point(288, 8);
			this.grpCommands.Name = "grpCommands";
			this.grpCommands.Size = new System.Drawing.Size(96, 460);
			this.grpCommands.TabIndex = 3;
			this.grpCommands.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.Location = new System.Drawing.Point(8, 428);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(10, 396);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// HRMethod2PropertiesForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(390, 477);
			this.Controls.Add(this.grpCommands);
			this.Controls.Add(this.grpZeroOffsetAngle);
			this.Controls.Add(this.grpEndAngle);
			this.Controls.Add(this.grpStartAngle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HRMethod2PropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "HR Method2 Properties";
			this.Load += new System.EventHandler(this.HRMethod2PropertiesForm_Load);
			this.grpStartAngle.ResumeLayout(false);
			this.grpEndAngle.ResumeLayout(false);
			this.grpZeroOffsetAngle.ResumeLayout(false);
			this.grpCommands.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Generated Code

		private void HRMethod2PropertiesForm_Load(object sender, System.EventArgs e)
		{
			// Runs once on Load so the text box states match the modes, including the defaults
			// when no property setter ran before the form was shown.
			UpdateControls();
		}
		/// <summary>
		/// Updates the Fixed Angle CIs enabled states.
		/// </summary>
		private void UpdateControls()
		{
			// A disabled text box keeps its text and its backing float, but ValidateFixedAngles
			// ignores that float unless the matching mode is Fixed.
			txtFixedStartAngle.Enabled = ( m_eStartAngle == HRStartAngleProperty.StartAngles.Fixed );
			txtFixedEndAngle.Enabled = ( m_eEndAngle == HREndAngleProperty.EndAngles.Fixed );
			txtFixedZeroOffsetAngle.Enabled = ( m_eZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed );
		}
		#region Validating and CheckedChanged Event Handlers
		#region Fixed Start Angle Type
		/// <summary>
		/// Each handler acts only when its own button becomes checked. The button being unchecked
		/// in the same group also raises CheckedChanged and is ignored by the Checked test.
		/// </summary>
		private void rbnStartAngleUseReferenceValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnStartAngleUseReferenceValue.Checked )
			{
				m_eStartAngle = HRStartAngleProperty.StartAngles.Fixed;
				UpdateControls();
			}
		}
		#endregion Fixed Start Angle Type
		#region Signal Start Angle Type
		private void rbnStartAngleUseReferenceSignal_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnStartAngleUseReferenceSignal.Checked )
			{
				m_eStartAngle = HRStartAngleProperty.StartAngles.Signal;
				UpdateControls();
			}
		}
		#endregion Signal Start Angle Type
		#region Cylinder1Signal Start Angle Type
		private void rbnStartAngleUseCylinder1ReferenceSignal_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnStartAngleUseCylinder1ReferenceSignal.Checked )
			{
				m_eStartAngle = HRStartAngleProperty.StartAngles.Cylinder1Signal;
				UpdateControls();
			}
		}
		#endregion Cylinder1Signal Start Angle Type
		#region Calculated Start Angle Type
		private void rbnStartAngleUseCalculatedStartOfCombustion_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnStartAngleUseCalculatedStartOfCombustion.Checked )
			{
				m_eStartAngle = HRStartAngleProperty.StartAngles.Calculated;
				UpdateControls();
			}
		}
		#endregion Calculated Start Angle Type
		#region Start of Cycle Start Angle Type
		private void rbnStartAngleUseStartOfCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnStartAngleUseStartOfCycle.Checked )
			{
				m_eStartAngle = HRStartAngleProperty.StartAngles.StartOfCycle;
				UpdateControls();
			}
		}
		#endregion Start of Cycle Start Angle Type
		#region Fixed Start Angle
		private void txtFixedStartAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// An empty or non-numeric text makes float.Parse throw, which lands in the catch
				// below.
				float fFixedStartAngle = float.Parse( txtFixedStartAngle.Text );
				// The accepted range is -360 inclusive up to 540 exclusive: -360 and 539.9 pass,
				// while 540 and -360.5 fail.
				if ( fFixedStartAngle < -360.0f || fFixedStartAngle >= 540.0f )
				{
					// Throwing here sends range failures to the same catch as parse failures, so
					// both show one message.
					throw new System.ArgumentException();
				}
				// The field is updated only after both the parse and the range check succeed. On
				// failure it keeps its previous value.
				m_fFixedStartAngle = fFixedStartAngle;
			}
			catch
			{
				MessageBox.Show( "Please enter a number between -360 and 540.", "Invalid Fixed Start Angle",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				// Cancelling keeps focus in the text box until a valid number is entered or a
				// control with CausesValidation false, such as Cancel, is used.
				e.Cancel = true;
			}
		}
		#endregion Fixed Start Angle
		#region Fixed End Angle Type
		private void rbnEndAngleUseReferenceValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnEndAngleUseReferenceValue.Checked )
			{
				m_eEndAngle = HREndAngleProperty.EndAngles.Fixed;
				UpdateControls();
			}
		}
		#endregion Fixed End Angle Type
		#region Calculated End Angle Type
		private void rbnEndAngleUseCalculatedEndOfCombustion_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnEndAngleUseCalculatedEndOfCombustion.Checked )
			{
				m_eEndAngle = HREndAngleProperty.EndAngles.Calculated;
				UpdateControls();
			}
		}
		#endregion Calculated End Angle Type
		#region End of Cycle End Angle Type
		private void rbnEndAngleUseEndOfCycle_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnEndAngleUseEndOfCycle.Checked )
			{
				m_eEndAngle = HREndAngleProperty.EndAngles.EndOfCycle;
				UpdateControls();
			}
		}
		#endregion End of Cycle End Angle Type
		#region Fixed End Angle
		private void txtFixedEndAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float fFixedEndAngle = float.Parse( txtFixedEndAngle.Text );
				// This check uses the same bounds as the start angle; the order between the start
				// and end angles is checked later in ValidateFixedAngles.
				if ( fFixedEndAngle < -360.0f || fFixedEndAngle >= 540.0f )
				{
					throw new System.ArgumentException();
				}
				m_fFixedEndAngle = fFixedEndAngle;
			}
			catch
			{
				MessageBox.Show( "Please enter a number between -360 and 540.", "Invalid Fixed End Angle",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				e.Cancel = true;
			}
		}
		#endregion Fixed End Angle
		#region No Zero Offset Angle Type
		private void rbnZeroOffsetAngleDoNotZeroOffset_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnZeroOffsetAngleDoNotZeroOffset.Checked )
			{
				m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.None;
				UpdateControls();
			}
		}
		#endregion No Zero Offset Angle Type
		#region Fixed Zero Offset Angle Type
		private void rbnZeroOffsetAngleUseReferenceValue_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnZeroOffsetAngleUseReferenceValue.Checked )
			{
				m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed;
				UpdateControls();
			}
		}
		#endregion Fixed Zero Offset Angle Type
		#region Signal Zero Offset Angle Type
		private void rbnZeroOffsetAngleUseReferenceSignal_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnZeroOffsetAngleUseReferenceSignal.Checked )
			{
				m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.Signal;
				UpdateControls();
			}
		}
		#endregion Signal Zero Offset Angle Type
		#region Cylinder1 Zero Offset Angle Type
		private void rbnZeroOffsetAngleUseCylinder1ReferenceSignal_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnZeroOffsetAngleUseCylinder1ReferenceSignal.Checked )
			{
				m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.Cylinder1Signal;
				UpdateControls();
			}
		}
		#endregion Cylinder1 Zero Offset Angle Type
		#region Calculated Zero Offset Angle Type
		private void rbnZeroOffsetAngleUseCalculatedStartOfCombustion_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( rbnZeroOffsetAngleUseCalculatedStartOfCombustion.Checked )
			{
				m_eZeroOffsetAngle = HRZeroOffsetAngleProperty.ZeroOffsetAngles.Calculated;
				UpdateControls();
			}
		}
		#endregion Calculated Zero Offset Angle Type
		#region Fixed Zero Offset Angle
		private void txtFixedZeroOffsetAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				float fFixedZeroOffsetAngle = float.Parse( txtFixedZeroOffsetAngle.Text );
				// Only a lower bound is applied here, so for example -360 and 1000 both pass while
				// -361 fails.
				if ( fFixedZeroOffsetAngle < -360.0f )
				{
					throw new System.ArgumentException();
				}
				m_fFixedZeroOffsetAngle = fFixedZeroOffsetAngle;
			}
			catch
			{
				MessageBox.Show( "Please enter a number between -360 and 540.", "Invalid Fixed Zero Offset Angle",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				e.Cancel = true;
			}
		}
		#endregion Fixed Zero Offset Angle
		#region Command Buttons
		#region OK Button
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// btnOK keeps the default CausesValidation, so the focused text box is validated as
			// focus moves to OK. The cross-field order checks happen here.
			if ( ValidateFixedAngles() )
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		/// <summary>
		/// Checks all FIXED angles to make sure that the required order is
		/// observed.
		/// </summary>
		/// <returns>True when all is well; False when incorrect spec is detected.</returns>
		private bool ValidateFixedAngles()
		{
			// All three checks run even after one fails, so several message boxes can appear. For
			// example, with start 10, end 5 and zero offset 20 all Fixed: 5 <= 10 fails the first
			// check, 20 >= 10 passes the second, and 20 >= 5 fails the third, giving two messages
			// and false.
			bool bSuccess = true;
			// Each rule applies only when both angles involved are in Fixed mode; any other mode
			// skips the comparison.
			if ( StartAngle == HRStartAngleProperty.StartAngles.Fixed &&
				 EndAngle == HREndAngleProperty.EndAngles.Fixed &&
				 FixedEndAngle <= FixedStartAngle )
			{
				MessageBox.Show( this, "Fixed start angle must be less than the fixed end angle.",
					"Invalid Endpoints", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bSuccess = false;
			}
			// Equality is allowed here: a zero offset equal to the start angle passes.
			if ( StartAngle == HRStartAngleProperty.StartAngles.Fixed &&
				 ZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed &&
				 FixedZeroOffsetAngle < FixedStartAngle )
			{
				MessageBox.Show( this, "Fized zero offset angle must be greater than or equal to the fixed start angle.",
					"Invalid Zero Offset Angle", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bSuccess = false;
			}
			// Equality is rejected here: a zero offset equal to the end angle fails.
			if ( EndAngle == HREndAngleProperty.EndAngles.Fixed &&
				 ZeroOffsetAngle == HRZeroOffsetAngleProperty.ZeroOffsetAngles.Fixed &&
				 FixedZeroOffsetAngle >= FixedEndAngle )
			{
				MessageBox.Show( this, "Fixed zero offset angle must be less than the fixed end angle.",
					"Invalid Zero Offset Angle", MessageBoxButtons.OK, MessageBoxIcon.Error );
				bSuccess = false;
			}
			return bSuccess;
		}
		#endregion OK Button
		#region Cancel Button
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The handlers write the backing fields immediately as the user edits, so the
			// properties already hold those edits after Cancel. Only DialogResult distinguishes a
			// cancelled dialog.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion Cancel Button
		#endregion Command Buttons
		#endregion Validating and CheckedChanged Event Handlers
	}
}
