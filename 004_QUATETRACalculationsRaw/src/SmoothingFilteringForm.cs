/*
 * Lets the user pick a smoothing/filtering method for each of 16 cylinders and 32 generic test
 * objects, together with a window size and a coefficient factor. The values go into arrays that
 * the caller assigns through the public properties. A combo box selects one object, and its array
 * index is parsed from the item text, so "Cylinder7" becomes index 6. Each control handler writes
 * the control's value into that slot, and cmbTestObject_SelectedIndexChanged copies the slot back
 * into the controls. All six arrays must be assigned before the form loads, because loading
 * selects the first object and reads them. OK closes the form only when VerifySmoothingWindowSizes
 * passes.
 */
namespace QUATETRA.Calculations.Raw {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using QUATETRA.Common;

  using QUATETRA.Calculations;
  using QUATETRA.Calculations.Standard;

  /// <summary>
  /// Provides the User Interface form for the 'Smoothing / Filtering' property.
  /// </summary>
  public class SmoothingFilteringForm : Form {
    #region Construction

    /// <summary>
    /// Initializes an instance of the 'SmoothingFilteringForm' class.
    /// </summary>
    public SmoothingFilteringForm() {
      // Required for Windows Form Designer support

      InitializeComponent();
    }

    #endregion

    #region Disposal

    /// <summary>
    /// Disposes of this instance.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if ( disposing &&  (null != components) ) {
        components.Dispose();
      }

      base.Dispose( disposing );
    }

    #endregion

    #region Properties

		/// <summary>
		/// Cylinders
		/// </summary>
		public CRaw.SmoothingFilteringMethods[] CylinderSmoothingFilteringMethods {
			// Returns the caller's array reference itself, so the handlers change the caller's
			// array in place rather than a copy.
			get{ return m_aeCylinderSmoothingFilteringMethods; }
			set{ m_aeCylinderSmoothingFilteringMethods = value; }
		}

    /// <summary>
    /// Gets/Sets the 'Generic Test Objects' property.
    /// </summary>
    public CRaw.SmoothingFilteringMethods[] GenericTestObjectSmoothingFilteringMethods {
      get{ return m_aeGenericTestObjectSmoothingFilteringMethods; }
      set{ m_aeGenericTestObjectSmoothingFilteringMethods = value; }
    }

    #endregion

    #region Member Variables

    /// <summary>
    /// Cylinders
    /// </summary>
    private CRaw.SmoothingFilteringMethods[] m_aeCylinderSmoothingFilteringMethods;

    /// <summary>
    /// Generic Test Objects
    /// </summary>
    private CRaw.SmoothingFilteringMethods[] m_aeGenericTestObjectSmoothingFilteringMethods;

    /// <summary>
    /// Cylinders
    /// </summary>
    private int[] m_aiCylinderNumberOfCoefficients;

    /// <summary>
    /// Generic Test Objects
    /// </summary>
    private int[] m_aiGenericTestObjectNumberOfCoefficients;

    /// <summary>
    /// Cylinders
    /// </summary>
    private int[] m_aiCylinderSmoothingWindowSizes;

    /// <summary>
    /// Generic Test Objects
    /// </summary>
    private int[] m_aiGenericTestObjectSmoothingWindowSizes;

    /// <summary>
    /// 'Filtered FIR Filter' Property.
    /// </summary>
    private CCalculationProperty m_propFilteredFIRFilterProperty;

    private System.Windows.Forms.RadioButton rbnNone;
    private System.Windows.Forms.RadioButton rbnSmooth;
    private System.Windows.Forms.TextBox txtNumberOfSamples;
    private System.Windows.Forms.Label lblMinimum;
    private System.Windows.Forms.Label lblMaximum;
    private System.Windows.Forms.Label lblTestObject;
    private System.Windows.Forms.ComboBox cmbTestObject;
    private System.Windows.Forms.GroupBox grpCommands;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Label lblNumberOfSamples;
    private System.Windows.Forms.RadioButton rbnFourierSeries;
    private System.Windows.Forms.TrackBar trbNumberOfCoefficients;
    private System.Windows.Forms.Label lblNumberOfCoefficients;
    private System.Windows.Forms.RadioButton rbnFIRFilter;
    private System.Windows.Forms.Button btnFIRFilter;
    private System.Windows.Forms.Label lblFIRFilter;
    private System.Windows.Forms.Label lblSmooth;
    private System.ComponentModel.Container components;
    #endregion

    #region Methods

    /// <summary>
    /// Initializes component.
    /// </summary>
    private void InitializeComponent() {
      this.rbnNone = new System.Windows.Forms.RadioButton();
      this.rbnSmooth = new System.Windows.Forms.RadioButton();
      this.rbnFourierSeries = new System.Windows.Forms.RadioButton();
      this.trbNumberOfCoefficients = new System.Windows.Forms.TrackBar();
      this.txtNumberOfSamples = new System.Windows.Forms.TextBox();
      this.lblNumberOfSamples = new System.Windows.Forms.Label();
      this.lblNumberOfCoefficients = new System.Windows.Forms.Label();
      this.lblMinimum = new System.Windows.Forms.Label();
      this.lblMaximum = new System.Windows.Forms.Label();
      this.lblTestObject = new System.Windows.Forms.Label();
      this.cmbTestObject = new System.Windows.Forms.ComboBox();
      this.grpCommands = new System.Windows.Forms.GroupBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblSmooth = new System.Windows.Forms.Label();
      this.rbnFIRFilter = new System.Windows.Forms.RadioButton();
      this.btnFIRFilter = new System.Windows.Forms.Button();
      this.lblFIRFilter = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.trbNumberOfCoefficients)).BeginInit();
      this.grpCommands.SuspendLayout();
      this.SuspendLayout();
      // 
      // rbnNone
      // 
      this.rbnNone.Checked = true;
      this.rbnNone.Location = new System.Drawing.Point(12, 40);
      this.rbnNone.Name = "rbnNone";
      this.rbnNone.Size = new System.Drawing.Size(104, 16);
      this.rbnNone.TabIndex = 0;
      this.rbnNone.TabStop = true;
      this.rbnNone.Text = "None";
      this.rbnNone.CheckedChanged += new System.EventHandler(this.rbnNone_CheckedChanged);
      // 
      // rbnSmooth
      // 
      this.rbnSmooth.Location = new System.Drawing.Point(12, 72);
      this.rbnSmooth.Name = "rbnSmooth";
      this.rbnSmooth.Size = new System.Drawing.Size(104, 16);
      this.rbnSmooth.TabIndex = 1;
      this.rbnSmooth.Text = "Smooth";
      this.rbnSmooth.CheckedChanged += new System.EventHandler(this.rbnSmooth_CheckedChanged);
      // 
      // rbnFourierSeries
      // 
      this.rbnFourierSeries.Location = new System.Drawing.Point(12, 140);
      this.rbnFourierSeries.Name = "rbnFourierSeries";
      this.rbnFourierSeries.Size = new System.Drawing.Size(104, 16);
      this.rbnFourierSeries.TabIndex = 2;
      this.rbnFourierSeries.Text = "Fourier Series";
      this.rbnFourierSeries.CheckedChanged += new System.EventHandler(this.rbFourierSeries_CheckedChanged);
      // 
      // trbNumberOfCoefficients
      // 
      this.trbNumberOfCoefficients.AutoSize = false;
      this.trbNumberOfCoefficients.Location = new System.Drawing.Point(160, 164);
      this.trbNumberOfCoefficients.Maximum = 100;
      this.trbNumberOfCoefficients.Name = "trbNumberOfCoefficients";
      this.trbNumberOfCoefficients.Size = new System.Drawing.Size(96, 32);
      this.trbNumberOfCoefficients.TabIndex = 3;
      this.trbNumberOfCoefficients.TickFrequency = 10;
      this.trbNumberOfCoefficients.Value = 100;
      this.trbNumberOfCoefficients.ValueChanged += new System.EventHandler(this.trbNumberOfCoefficients_ValueChanged);
      // 
      // txtNumberOfSamples
      // 
      this.txtNumberOfSamples.Location = new System.Drawing.Point(156, 96);
      this.txtNumberOfSamples.Name = "txtNumberOfSamples";
      this.txtNumberOfSamples.TabIndex = 4;
      this.txtNumberOfSamples.Text = "0";
      this.txtNumberOfSamples.Leave += new System.EventHandler(this.txtNumberOfSamples_Leave);
      // 
      // lblNumberOfSamples
      // 
      this.lblNumberOfSamples.Location = new System.Drawing.Point(44, 96);
      this.lblNumberOfSamples.Name = "lblNumberOfSamples";
      this.lblNumberOfSamples.Size = new System.Drawing.Size(112, 20);
      this.lblNumberOfSamples.TabIndex = 5;
      this.lblNumberOfSamples.Text = "Number of Samples:";
      this.lblNumberOfSamples.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblNumberOfCoefficients
      // 
      this.lblNumberOfCoefficients.Location = new System.Drawing.Point(44, 164);
      this.lblNumberOfCoefficients.Name = "lblNumberOfCoefficients";
      this.lblNumberOfCoefficients.Size = new System.Drawing.Size(112, 20);
      this.lblNumberOfCoefficients.TabIndex = 6;
      this.lblNumberOfCoefficients.Text = "Coefficient Factor:";
      this.lblNumberOfCoefficients.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblMinimum
      // 
      this.lblMinimum.Location = new System.Drawing.Point(160, 196);
      this.lblMinimum.Name = "lblMinimum";
      this.lblMinimum.Size = new System.Drawing.Size(24, 16);
      this.lblMinimum.TabIndex = 7;
      this.lblMinimum.Text = "Min";
      // 
      // lblMaximum
      // 
      this.lblMaximum.Location = new System.Drawing.Point(232, 196);
      this.lblMaximum.Name = "lblMaximum";
      this.lblMaximum.Size = new System.Drawing.Size(28, 16);
      this.lblMaximum.TabIndex = 8;
      this.lblMaximum.Text = "Max";
      // 
      // lblTestObject
      // 
      this.lblTestObject.Location = new System.Drawing.Point(12, 8);
      this.lblTestObject.Name = "lblTestObject";
      this.lblTestObject.Size = new System.Drawing.Size(68, 20);
      this.lblTestObject.TabIndex = 9;
      this.lblTestObject.Text = "Test Object:";
      this.lblTestObject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cmbTestObject
      // 
      this.cmbTestObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbTestObject.Location = new System.Drawing.Point(80, 8);
      this.cmbTestObject.Name = "cmbTestObject";
      this.cmbTestObject.Size = new System.Drawing.Size(180, 21);
      this.cmbTestObject.TabIndex = 10;
      this.cmbTestObject.SelectedIndexChanged += new System.EventHandler(this.cmbTestObject_SelectedIndexChanged);
      // 
      // grpCommands
      // 
      this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Right)));
      this.grpCommands.Controls.Add(this.btnOK);
      this.grpCommands.Controls.Add(this.btnCancel);
      this.grpCommands.Location = new System.Drawing.Point(268, 0);
      this.grpCommands.Name = "grpCommands";
      this.grpCommands.Size = new System.Drawing.Size(88, 294);
      this.grpCommands.TabIndex = 11;
      this.grpCommands.TabStop = false;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnOK.Location = new System.Drawing.Point(8, 230);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(72, 23);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnCancel.Location = new System.Drawing.Point(8, 262);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(72, 23);
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // lblSmooth
      // 
      this.lblSmooth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblSmooth.Location = new System.Drawing.Point(44, 116);
      this.lblSmooth.Name = "lblSmooth";
      this.lblSmooth.Size = new System.Drawing.Size(224, 16);
      this.lblSmooth.TabIndex = 12;
      this.lblSmooth.Text = "(Must be an odd integer between 3 and 65.)";
      this.lblSmooth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // rbnFIRFilter
      // 
      this.rbnFIRFilter.Location = new System.Drawing.Point(12, 208);
      this.rbnFIRFilter.Name = "rbnFIRFilter";
      this.rbnFIRFilter.Size = new System.Drawing.Size(104, 16);
      this.rbnFIRFilter.TabIndex = 13;
      this.rbnFIRFilter.Text = "FIR Filter";
      this.rbnFIRFilter.CheckedChanged += new System.EventHandler(this.rbnFIRFilter_CheckedChanged);
      // 
      // btnFIRFilter
      // 
      this.btnFIRFilter.Location = new System.Drawing.Point(64, 232);
      this.btnFIRFilter.Name = "btnFIRFilter";
      this.btnFIRFilter.Size = new System.Drawing.Size(148, 22);
      this.btnFIRFilter.TabIndex = 14;
      this.btnFIRFilter.Text = "Configure FIR Filter...";
      this.btnFIRFilter.Click += new System.EventHandler(this.btnFIRFilter_Click);
      // 
      // lblFIRFilter
      // 
      this.lblFIRFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.lblFIRFilter.Location = new System.Drawing.Point(20, 260);
      this.lblFIRFilter.Name = "lblFIRFilter";
      this.lblFIRFilter.Size = new System.Drawing.Size(244, 32);
      this.lblFIRFilter.TabIndex = 15;
      this.lblFIRFilter.Text = "(One common set of FIR filter settings apply to    all Test Objects that have FIR" +
    " filtering enabled.)";
      this.lblFIRFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SmoothingFilteringForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(360, 295);
      this.Controls.Add(this.lblFIRFilter);
      this.Controls.Add(this.btnFIRFilter);
      this.Controls.Add(this.rbnFIRFilter);
      this.Controls.Add(this.lblSmooth);
      this.Controls.Add(this.grpCommands);
      this.Controls.Add(this.cmbTestObject);
      this.Controls.Add(this.lblTestObject);
      this.Controls.Add(this.lblMaximum);
      this.Controls.Add(this.lblMinimum);
      this.Controls.Add(this.lblNumberOfCoefficients);
      this.Controls.Add(this.lblNumberOfSamples);
      this.Controls.Add(this.txtNumberOfSamples);
      this.Controls.Add(this.rbnNone);
      this.Controls.Add(this.trbNumberOfCoefficients);
      this.Controls.Add(this.rbnFourierSeries);
      this.Controls.Add(this.rbnSmooth);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "SmoothingFilteringForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Smoothing / Filtering";
      this.Load += new System.EventHandler(this.SmoothingFilteringForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this.trbNumberOfCoefficients)).EndInit();
      this.grpCommands.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Stores None for the selected object. The handler does not test rbnNone.Checked, so it also
    /// runs when this button is cleared because another one is checked. Text matching neither
    /// prefix changes nothing, but UpdateControls still runs.
    /// </summary>
    private void rbnNone_CheckedChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        // Strips the prefix and turns the 1-based item number into a 0-based array index, e.g.
        // "Cylinder12" gives 12 - 1 = 11.
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.None;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.None;
      }
      
      UpdateControls();
    }

    /// <summary>
    /// Same pattern as rbnNone_CheckedChanged, storing Smooth for the selected object.
    /// </summary>
    private void rbnSmooth_CheckedChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.Smooth;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.Smooth;
      }

      UpdateControls();
    }

    /// <summary>
    /// Same pattern as rbnNone_CheckedChanged, storing FourierSeries for the selected object.
    /// </summary>
    private void rbFourierSeries_CheckedChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.FourierSeries;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.FourierSeries;
      }

      UpdateControls();
    }

    /// <summary>
    /// Populates Test Objects.
    /// </summary>
    private void PopulateTestObjects() {
      // Cylinders are added first, so combo indices 0-15 are cylinders and 16-47 are generic
      // objects. VerifySmoothingWindowSizes relies on this order when it selects a failing item.
      AddTestObjects( "Cylinder", 16 );
      AddTestObjects( "Generic", 32 );
      
      if ( 0 < cmbTestObject.Items.Count ) {
        // Selecting the first item raises cmbTestObject_SelectedIndexChanged, which reads the
        // arrays, so they must already be assigned at this point.
        cmbTestObject.SelectedIndex = 0;
      }
    }

    private void AddTestObjects( string strName, int count ) {
      for ( int i = 0; i < count; i++ ) {
        // Items are the prefix plus a 1-based number, e.g. "Generic1" to "Generic32". The handlers
        // parse this text back into an index.
        cmbTestObject.Items.Add( string.Format( "{0}{1}", strName, i + 1 ) );
      }
    }

    /// <summary>
    /// Enables only the inputs of the checked method: the window size for Smooth, the coefficient
    /// track bar for Fourier Series, and the configure button for FIR Filter. None leaves all of
    /// them disabled.
    /// </summary>
    private void UpdateControls() {
      lblNumberOfSamples.Enabled                        = rbnSmooth.Checked;
      txtNumberOfSamples.Enabled                        = rbnSmooth.Checked;

      lblSmooth.Enabled                                 = rbnSmooth.Checked;

      lblNumberOfCoefficients.Enabled                   = rbnFourierSeries.Checked;
      trbNumberOfCoefficients.Enabled                   = rbnFourierSeries.Checked;
      lblMinimum.Enabled                                = rbnFourierSeries.Checked;
      lblMaximum.Enabled                                = rbnFourierSeries.Checked;

      btnFIRFilter.Enabled                              = rbnFIRFilter.Checked;
      
      lblFIRFilter.Enabled                              = rbnFIRFilter.Checked;
    }

    private void btnOK_Click(object sender, System.EventArgs e) {
      // The dialog stays open when any Smooth object has an invalid window size. In that case the
      // validator has already selected that object and shown a message.
      if(VerifySmoothingWindowSizes())
		{
			DialogResult = DialogResult.OK;
			Close();
		}
    }

    private void btnCancel_Click(object sender, System.EventArgs e) {
      // Setting DialogResult on a form shown with ShowDialog closes it. The caller then skips
      // writing the arrays back.
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Loads the selected object's stored settings into the controls. Checking a radio button
    /// raises its CheckedChanged handler, which writes the same method back to this object and
    /// refreshes enabled states. Setting the track bar value likewise writes the same count back
    /// through trbNumberOfCoefficients_ValueChanged.
    /// </summary>
    private void cmbTestObject_SelectedIndexChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;
      CRaw.SmoothingFilteringMethods eMethod = CRaw.SmoothingFilteringMethods.None;
      // Fallbacks used for text matching neither prefix: None, a factor of 100 and a window size
      // of 0.
      int iNumberOfCoefficients = 100;
      int iSmoothingWindowSize = 0;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        eMethod = CylinderSmoothingFilteringMethods[i];
        iNumberOfCoefficients = CylinderNumberOfCoefficients[i];
        iSmoothingWindowSize = CylinderSmoothingWindowSizes[i];
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        eMethod = GenericTestObjectSmoothingFilteringMethods[i];
        iNumberOfCoefficients = GenericTestObjectNumberOfCoefficients[i];
        iSmoothingWindowSize = GenericTestObjectSmoothingWindowSizes[i];
      }

      if ( CRaw.SmoothingFilteringMethods.FourierSeries == eMethod ) {
        rbnFourierSeries.Checked = true;
      }
      else if ( CRaw.SmoothingFilteringMethods.Smooth == eMethod ) {
        rbnSmooth.Checked = true;
      }
      else if (CRaw.SmoothingFilteringMethods.FIRFilter == eMethod) {
        rbnFIRFilter.Checked = true;
      }
      else {
        rbnNone.Checked = true;
      }

      // The track bar range is 0 to 100, so TrackBar throws if a stored count lies outside it.
      trbNumberOfCoefficients.Value = iNumberOfCoefficients;

      txtNumberOfSamples.Text       = iSmoothingWindowSize.ToString();
    }

    private void SmoothingFilteringForm_Load(object sender, System.EventArgs e) {
      PopulateTestObjects();

      // Runs after population, so the enabled states match the radio button checked for the first
      // object.
      UpdateControls();
    }

    /// <summary>
    /// Stores the track bar position as the selected object's coefficient count on every change,
    /// including the change made in code when an object is selected.
    /// </summary>
    private void trbNumberOfCoefficients_ValueChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderNumberOfCoefficients[i] = trbNumberOfCoefficients.Value;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectNumberOfCoefficients[i] = trbNumberOfCoefficients.Value;
      }
    }

    /// <summary>
    /// The window size is stored only when the text box loses focus. Text that is not an integer is
    /// saved as 0, which then fails validation if the object uses Smooth.
    /// </summary>
    private void txtNumberOfSamples_Leave(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      int iSmoothingWindowSize;
      if ( !int.TryParse( txtNumberOfSamples.Text, out iSmoothingWindowSize ) ) {
        iSmoothingWindowSize = 0;
      }

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderSmoothingWindowSizes[i] = iSmoothingWindowSize;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectSmoothingWindowSizes[i] = iSmoothingWindowSize;
      }
    }

    #region Properties

    public int[] CylinderNumberOfCoefficients {
      get{ return m_aiCylinderNumberOfCoefficients; }
      set{ m_aiCylinderNumberOfCoefficients = value; }
    }

    public int[] GenericTestObjectNumberOfCoefficients {
      get{ return m_aiGenericTestObjectNumberOfCoefficients; }
      set{ m_aiGenericTestObjectNumberOfCoefficients = value;}
    }

    public int[] CylinderSmoothingWindowSizes {
      get{ return m_aiCylinderSmoothingWindowSizes; }
      set{ m_aiCylinderSmoothingWindowSizes = value; }
    }

    public int[] GenericTestObjectSmoothingWindowSizes {
      get{ return m_aiGenericTestObjectSmoothingWindowSizes; }
      set{ m_aiGenericTestObjectSmoothingWindowSizes = value; }
    }

    #endregion

	  /// <summary>
	  /// Verifies the Smoothing Window Size selected by the user is within range.
	  /// </summary>
	  /// <seealso cref="btnOK_Click"/>
	  private bool VerifySmoothingWindowSizes() {
			// Scans cylinders, then generic objects, for the first object set to Smooth whose
			// window size is not an odd number from 3 to 65. Objects with other methods are not
			// checked. For example, 4 fails the odd test (4 % 2 = 0) and 67 fails the range test.
			bool fVerify = true;

			int i;
			int iIndex = -1;

			bool fValid;
			bool fOdd = true;

			//  Cylinders
			for(  i = 0; i < 16; i++ ) {
				CRaw.SmoothingFilteringMethods eMethod = CylinderSmoothingFilteringMethods[i];
				int iSmoothingWindowSize = CylinderSmoothingWindowSizes[i];

				fValid = (3 <= iSmoothingWindowSize) && (65 >= iSmoothingWindowSize);
				fOdd = 1 == ( iSmoothingWindowSize % 2 );

				if ( CRaw.SmoothingFilteringMethods.Smooth == eMethod ) {
					if( !fValid || !fOdd ) {
						iIndex = i;

						break;
					}
				}
			}

			// Generic objects are scanned only when no cylinder failed, so at most one failure is
			// reported per click.
			if(-1 == iIndex) {
				//  Generic Test Objects
				for(  i = 0; i < 32; i++ ) {
					CRaw.SmoothingFilteringMethods eMethod = GenericTestObjectSmoothingFilteringMethods[i];
					int iSmoothingWindowSize = GenericTestObjectSmoothingWindowSizes[i];

					fValid = (3 <= iSmoothingWindowSize) && (65 >= iSmoothingWindowSize);
					fOdd = 1 == ( iSmoothingWindowSize % 2 );

					if ( CRaw.SmoothingFilteringMethods.Smooth == eMethod ) {
						if( !fValid || !fOdd ) {
							// Adds 16 to turn the generic array index into its combo box index,
							// e.g. Generic3 (i = 2) is item 18.
							iIndex = 16 + i;

							break;
						}
					}
				}
			}

			if( -1 < iIndex ) {
				// Selecting the failing item loads its settings, so the bad value is on screen
				// behind the message.
				cmbTestObject.SelectedIndex = iIndex;

				MessageBox.Show( "Number of Samples must be an odd integer between 3 and 65.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Stop );
				
				fVerify = false;
			}
			
			return fVerify;
		}

    private void rbnFIRFilter_CheckedChanged(object sender, System.EventArgs e) {
      string strTestObject = cmbTestObject.Text;

      if ( strTestObject.StartsWith( "Cylinder" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Cylinder", "" ) ) - 1 );

        CylinderSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.FIRFilter;
      }
      else if ( strTestObject.StartsWith( "Generic" ) ) {
        int i = ( int.Parse( strTestObject.Replace( "Generic", "" ) ) - 1 );

        GenericTestObjectSmoothingFilteringMethods[i] = CRaw.SmoothingFilteringMethods.FIRFilter;
      }

      UpdateControls();
    }

    /// <summary>
    /// Opens the shared FIR filter property's own form, and does nothing if the caller supplied no
    /// such property. This form keeps no copy of those settings, so its OK and Cancel do not apply
    /// to them.
    /// </summary>
    private void btnFIRFilter_Click(object sender, System.EventArgs e) {
      if (null != FilteredFIRFilterProperty) {
        FilteredFIRFilterProperty.ShowForm(this, this.Icon);
      }
    }

		/// <summary>
		/// 'Filtered FIR Filter' Property.
		/// </summary>
		public CCalculationProperty FilteredFIRFilterProperty {
			get{ return m_propFilteredFIRFilterProperty; }
			set{ m_propFilteredFIRFilterProperty = value; }
		}
 }
}
