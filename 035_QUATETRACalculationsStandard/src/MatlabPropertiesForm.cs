using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Calculations;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Standard
{
    #region CMatlabPropertiesForm

    /// <summary>
    /// This form allows the user to adjust the properties of MatlabProperties instances.
    /// </summary>
    public class CMatlabPropertiesForm : System.Windows.Forms.Form
    {
        #region Data

        /// <summary>
        /// The Matlab settings being edited.
        /// </summary>
        private MatlabProperties m_matlabProperties;

        /// <summary>
        /// The units.
        /// </summary>
        private CUnits m_units;

        #endregion

        #region Windows Controls

        /// <summary>
        /// Label for the class name.
        /// </summary>
        private System.Windows.Forms.Label lblClassName;

        /// <summary>
        /// Label for the function name.
        /// </summary>
        private System.Windows.Forms.Label lblFunctionName;

        /// <summary>
        /// Label for the unit type.
        /// </summary>
        private System.Windows.Forms.Label lblUnitType;

        /// <summary>
        /// Label for the number of outputs.
        /// </summary>
        private System.Windows.Forms.Label lblNumberOfOutputs;

        /// <summary>
        /// Label for the number of inputs.
        /// </summary>
        private System.Windows.Forms.Label lblNumberOfInputs;

        /// <summary>
        /// Label for the input 1.
        /// </summary>
        private System.Windows.Forms.Label lblInput1;

        /// <summary>
        /// Label for the input 2.
        /// </summary>
        private System.Windows.Forms.Label lblInput2;

        /// <summary>
        /// Label for the input 3.
        /// </summary>
        private System.Windows.Forms.Label lblInput3;

        /// <summary>
        /// Label for the input 4.
        /// </summary>
        private System.Windows.Forms.Label lblInput4;

        /// <summary>
        /// Label for the input 5.
        /// </summary>
        private System.Windows.Forms.Label lblInput5;

        /// <summary>
        /// Group box for the command buttons.
        /// </summary>
        private System.Windows.Forms.GroupBox grpCommands;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// The OK button.
        /// </summary>
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// Text field for the class name.
        /// </summary>
        private System.Windows.Forms.TextBox txtClassName;

        /// <summary>
        /// Text field for the function name.
        /// </summary>
        private System.Windows.Forms.TextBox txtFunctionName;

        /// <summary>
        /// Combo box for the unit type.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbUnitType;

        /// <summary>
        /// Numeric field for the number of outputs.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numOutputs;

        /// <summary>
        /// Numeric field for the number of inputs.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numInputs;

        /// <summary>
        /// Combo box for input 1.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInput1;

        /// <summary>
        /// Combo box for input 2.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInput2;

        /// <summary>
        /// Combo box for input 3.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInput3;

        /// <summary>
        /// Combo box for input 4.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInput4;

        /// <summary>
        /// Combo box for input 5.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInput5;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        /// <summary>
        /// Creates the form for the given Matlab settings and units.
        /// </summary>
        public CMatlabPropertiesForm(MatlabProperties matlabProperties, CUnits units)
        {
            InitializeComponent();

            m_matlabProperties = matlabProperties;
            m_units = units;

            txtClassName.Text = m_matlabProperties.ClassName;
            txtFunctionName.Text = m_matlabProperties.FunctionName;
            PopulateUnits();
            // These maxima match the designer values. Value must be set after Maximum: a stored
            // count above 32 outputs or 5 inputs throws when assigned. A stored input count below
            // 1 also throws, because the designer minimum is 1.
            numOutputs.Maximum = 32;
            numOutputs.Value = m_matlabProperties.NumberOfOutputs;
            numInputs.Maximum = 5;
            numInputs.Value = m_matlabProperties.NumberOfInputs;

            // Add the options to each of the fields
            PopulateInput(cmbInput1, m_matlabProperties.Inputs[0]);
            PopulateInput(cmbInput2, m_matlabProperties.Inputs[1]);
            PopulateInput(cmbInput3, m_matlabProperties.Inputs[2]);
            PopulateInput(cmbInput4, m_matlabProperties.Inputs[3]);
            PopulateInput(cmbInput5, m_matlabProperties.Inputs[4]);

            // This runs once at startup, because the designer Value of 1 may not raise
            // ValueChanged when the stored count is also 1.
            UpdateControls();
        }

        private void PopulateInput(ComboBox input, CMatlabCommonAttributes.InputTypes value)
        {
            MatlabPropertiesInputTypeConverter converter = new MatlabPropertiesInputTypeConverter();

            // Add the options to the combo box
            CMatlabCommonAttributes.InputTypes[] enums =
                (CMatlabCommonAttributes.InputTypes[])
                Enum.GetValues(typeof(CMatlabCommonAttributes.InputTypes));

            // For each input value
            for (int i = 0; i < enums.Length; i++)
            {
                // These combo boxes are sorted, so the list order follows the text and not the
                // enum order. Index 0 is therefore the alphabetically first name.
                input.Items.Add(converter.ConvertToString(enums[i]));
            }

            string selectedString = converter.ConvertToString(value);

            // If the input value exists, select it
            if (input.Items.Contains(selectedString))
            {
                input.SelectedItem = selectedString;
            }
            else if (input.Items.Count > 0)
            {
                // Otherwise, select the first one
                input.SelectedIndex = 0;
            }
        }

        private void PopulateUnits()
        {
            // Add the unit types to the combo box
            cmbUnitType.Items.AddRange((string[]) m_units.GetUnitTypes().ToArray(typeof(string)));

            // A unit type that is not in the units list is replaced by the first sorted unit type.
            // On OK, that replacement is written back.
            if (cmbUnitType.Items.Contains(m_matlabProperties.UnitType))
            {
                // Select the unit type
                cmbUnitType.SelectedItem = m_matlabProperties.UnitType;
            }
            else if (cmbUnitType.Items.Count > 0)
            {
                cmbUnitType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void UpdateControls()
        {
            // Slots beyond the input count are only disabled, never cleared. Their selections are
            // still saved on OK.
            lblInput1.Enabled = ( numInputs.Value >= 1 );
            cmbInput1.Enabled = ( numInputs.Value >= 1 );

            lblInput2.Enabled = ( numInputs.Value >= 2 );
            cmbInput2.Enabled = ( numInputs.Value >= 2 );

            lblInput3.Enabled = ( numInputs.Value >= 3 );
            cmbInput3.Enabled = ( numInputs.Value >= 3 );

            lblInput4.Enabled = ( numInputs.Value >= 4 );
            cmbInput4.Enabled = ( numInputs.Value >= 4 );

            lblInput5.Enabled = ( numInputs.Value >= 5 );
            cmbInput5.Enabled = ( numInputs.Value >= 5 );
        }

        #region Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblClassName = new System.Windows.Forms.Label();
            this.lblFunctionName = new System.Windows.Forms.Label();
            this.lblUnitType = new System.Windows.Forms.Label();
            this.lblNumberOfOutputs = new System.Windows.Forms.Label();
            this.lblNumberOfInputs = new System.Windows.Forms.Label();
            this.lblInput1 = new System.Windows.Forms.Label();
            this.lblInput2 = new System.Windows.Forms.Label();
            this.lblInput3 = new System.Windows.Forms.Label();
            this.lblInput4 = new System.Windows.Forms.Label();
            this.lblInput5 = new System.Windows.Forms.Label();
            this.grpCommands = new System.Windows.Forms.GroupBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtClassName = new System.Windows.Forms.TextBox();
            this.txtFunctionName = new System.Windows.Forms.TextBox();
            this.cmbUnitType = new System.Windows.Forms.ComboBox();
            this.numOutputs = new System.Windows.Forms.NumericUpDown();
            this.numInputs = new System.Windows.Forms.NumericUpDown();
            this.cmbInput1 = new System.Windows.Forms.ComboBox();
            this.cmbInput2 = new System.Windows.Forms.ComboBox();
            this.cmbInput3 = new System.Windows.Forms.ComboBox();
            this.cmbInput4 = new System.Windows.Forms.ComboBox();
            this.cmbInput5 = new System.Windows.Forms.ComboBox();
            this.grpCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOutputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInputs)).BeginInit();
            this.SuspendLayout();
            // 
            // lblClassName
            // 
            this.lblClassName.Location = new System.Drawing.Point(8, 8);
            this.lblClassName.Name = "lblClassName";
            this.lblClassName.Size = new System.Drawing.Size(108, 20);
            this.lblClassName.TabIndex = 0;
            this.lblClassName.Text = "Class Name:";
            this.lblClassName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFunctionName
            // 
            this.lblFunctionName.Location = new System.Drawing.Point(8, 36);
            this.lblFunctionName.Name = "lblFunctionName";
            this.lblFunctionName.Size = new System.Drawing.Size(108, 20);
            this.lblFunctionName.TabIndex = 1;
            this.lblFunctionName.Text = "Function Name:";
            this.lblFunctionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnitType
            // 
            this.lblUnitType.Location = new System.Drawing.Point(8, 64);
            this.lblUnitType.Name = "lblUnitType";
            this.lblUnitType.Size = new System.Drawing.Size(108, 21);
            this.lblUnitType.TabIndex = 2;
            this.lblUnitType.Text = "Unit Type:";
            this.lblUnitType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNumberOfOutputs
            // 
            this.lblNumberOfOutputs.Location = new System.Drawing.Point(8, 96);
            this.lblNumberOfOutputs.Name = "lblNumberOfOutputs";
            this.lblNumberOfOutputs.Size = new System.Drawing.Size(108, 20);
            this.lblNumberOfOutputs.TabIndex = 3;
            this.lblNumberOfOutputs.Text = "Number Of Outputs:";
            this.lblNumberOfOutputs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNumberOfInputs
            // 
            this.lblNumberOfInputs.Location = new System.Drawing.Point(8, 124);
            this.lblNumberOfInputs.Name = "lblNumberOfInputs";
            this.lblNumberOfInputs.Size = new System.Drawing.Size(108, 20);
            this.lblNumberOfInputs.TabIndex = 4;
            this.lblNumberOfInputs.Text = "Number Of Inputs:";
            this.lblNumberOfInputs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput1
            // 
            this.lblInput1.Location = new System.Drawing.Point(8, 148);
            this.lblInput1.Name = "lblInput1";
            this.lblInput1.Size = new System.Drawing.Size(108, 21);
            this.lblInput1.TabIndex = 5;
            this.lblInput1.Text = "Input1:";
            this.lblInput1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput2
            // 
            this.lblInput2.Location = new System.Drawing.Point(8, 176);
            this.lblInput2.Name = "lblInput2";
            this.lblInput2.Size = new System.Drawing.Size(108, 21);
            this.lblInput2.TabIndex = 6;
            this.lblInput2.Text = "Input2:";
            this.lblInput2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput3
            // 
            this.lblInput3.Location = new System.Drawing.Point(8, 204);
            this.lblInput3.Name = "lblInput3";
            this.lblInput3.Size = new System.Drawing.Size(108, 21);
            this.lblInput3.TabIndex = 7;
            this.lblInput3.Text = "Input3:";
            this.lblInput3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput4
            // 
            this.lblInput4.Location = new System.Drawing.Point(8, 232);
            this.lblInput4.Name = "lblInput4";
            this.lblInput4.Size = new System.Drawing.Size(108, 21);
            this.lblInput4.TabIndex = 8;
            this.lblInput4.Text = "Input4:";
            this.lblInput4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInput5
            // 
            this.lblInput5.Location = new System.Drawing.Point(8, 260);
            this.lblInput5.Name = "lblInput5";
            this.lblInput5.Size = new System.Drawing.Size(108, 21);
            this.lblInput5.TabIndex = 9;
            this.lblInput5.Text = "Input5:";
            this.lblInput5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpCommands
            // 
            this.grpCommands.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top
                                                                             | System.Windows.Forms.AnchorStyles.Bottom)
                                                                            | System.Windows.Forms.AnchorStyles.Right));
            this.grpCommands.Controls.Add(this.btnOK);
            this.grpCommands.Controls.Add(this.btnCancel);
            this.grpCommands.Location = new System.Drawing.Point(276, 4);
            this.grpCommands.Name = "grpCommands";
            this.grpCommands.Size = new System.Drawing.Size(88, 284);
            this.grpCommands.TabIndex = 10;
            this.grpCommands.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom
                                                                       | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(8, 228);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 20);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom
                                                                           | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(8, 256);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(72, 20);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            // 
            // txtClassName
            // 
            this.txtClassName.Location = new System.Drawing.Point(116, 8);
            this.txtClassName.Name = "txtClassName";
            this.txtClassName.Size = new System.Drawing.Size(156, 20);
            this.txtClassName.TabIndex = 11;
            this.txtClassName.Text = "";
            // 
            // txtFunctionName
            // 
            this.txtFunctionName.Location = new System.Drawing.Point(116, 36);
            this.txtFunctionName.Name = "txtFunctionName";
            this.txtFunctionName.Size = new System.Drawing.Size(156, 20);
            this.txtFunctionName.TabIndex = 12;
            this.txtFunctionName.Text = "";
            // 
            // cmbUnitType
            // 
            this.cmbUnitType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUnitType.Location = new System.Drawing.Point(116, 64);
            this.cmbUnitType.Name = "cmbUnitType";
            this.cmbUnitType.Size = new System.Drawing.Size(156, 21);
            this.cmbUnitType.Sorted = true;
            this.cmbUnitType.TabIndex = 13;
            // 
            // numOutputs
            // 
            this.numOutputs.Location = new System.Drawing.Point(116, 96);
            this.numOutputs.Maximum = new decimal(new int[]
                                                      {
                                                          32,
                                                          0,
                                                          0,
                                                          0
                                                      });
            this.numOutputs.Name = "numOutputs";
            this.numOutputs.Size = new System.Drawing.Size(68, 20);
            this.numOutputs.TabIndex = 14;
            // 
            // numInputs
            // 
            this.numInputs.Location = new System.Drawing.Point(116, 124);
            this.numInputs.Maximum = new decimal(new int[]
                                                     {
                                                         5,
                                                         0,
                                                         0,
                                                         0
                                                     });
            this.numInputs.Minimum = new decimal(new int[]
                                                     {
                                                         1,
                                                         0,
                                                         0,
                                                         0
                                                     });
            this.numInputs.Name = "numInputs";
            this.numInputs.Size = new System.Drawing.Size(68, 20);
            this.numInputs.TabIndex = 15;
            this.numInputs.Value = new decimal(new int[]
                                                   {
                                                       1,
                                                       0,
                                                       0,
                                                       0
                                                   });
            this.numInputs.Validated += new EventHandler(this.numInputs_Validated);
            this.numInputs.ValueChanged += new EventHandler(this.numInputs_ValueChanged);
            // 
            // cmbInput1
            // 
            this.cmbInput1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput1.Location = new System.Drawing.Point(116, 148);
            this.cmbInput1.Name = "cmbInput1";
            this.cmbInput1.Size = new System.Drawing.Size(156, 21);
            this.cmbInput1.Sorted = true;
            this.cmbInput1.TabIndex = 16;
            // 
            // cmbInput2
            // 
            this.cmbInput2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput2.Location = new System.Drawing.Point(116, 176);
            this.cmbInput2.Name = "cmbInput2";
            this.cmbInput2.Size = new System.Drawing.Size(156, 21);
            this.cmbInput2.Sorted = true;
            this.cmbInput2.TabIndex = 17;
            // 
            // cmbInput3
            // 
            this.cmbInput3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput3.Location = new System.Drawing.Point(116, 204);
            this.cmbInput3.Name = "cmbInput3";
            this.cmbInput3.Size = new System.Drawing.Size(156, 21);
            this.cmbInput3.Sorted = true;
            this.cmbInput3.TabIndex = 18;
            // 
            // cmbInput4
            // 
            this.cmbInput4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput4.Location = new System.Drawing.Point(116, 232);
            this.cmbInput4.Name = "cmbInput4";
            this.cmbInput4.Size = new System.Drawing.Size(156, 21);
            this.cmbInput4.Sorted = true;
            this.cmbInput4.TabIndex = 19;
            // 
            // cmbInput5
            // 
            this.cmbInput5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInput5.Location = new System.Drawing.Point(116, 260);
            this.cmbInput5.Name = "cmbInput5";
            this.cmbInput5.Size = new System.Drawing.Size(156, 21);
            this.cmbInput5.Sorted = true;
            this.cmbInput5.TabIndex = 20;
            // 
            // CMatlabPropertiesForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(370, 292);
            this.Controls.Add(this.cmbInput5);
            this.Controls.Add(this.cmbInput4);
            this.Controls.Add(this.cmbInput3);
            this.Controls.Add(this.cmbInput2);
            this.Controls.Add(this.cmbInput1);
            this.Controls.Add(this.numInputs);
            this.Controls.Add(this.numOutputs);
            this.Controls.Add(this.cmbUnitType);
            this.Controls.Add(this.txtFunctionName);
            this.Controls.Add(this.txtClassName);
            this.Controls.Add(this.grpCommands);
            this.Controls.Add(this.lblInput5);
            this.Controls.Add(this.lblInput4);
            this.Controls.Add(this.lblInput3);
            this.Controls.Add(this.lblInput2);
            this.Controls.Add(this.lblInput1);
            this.Controls.Add(this.lblNumberOfInputs);
            this.Controls.Add(this.lblNumberOfOutputs);
            this.Controls.Add(this.lblUnitType);
            this.Controls.Add(this.lblFunctionName);
            this.Controls.Add(this.lblClassName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CMatlabPropertiesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Matlab Properties";
            this.grpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numOutputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInputs)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private void numInputs_ValueChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Validated also refreshes the controls, so a value typed into the box and not yet
        /// committed still updates the enabled slots when focus leaves.
        /// </summary>
        private void numInputs_Validated(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Validate the class name
            if (txtClassName.Text == String.Empty)
            {
                MessageBox.Show(this,
                                "Please enter a class name.",
                                "Invalid Class Name",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            // The class name is written before the function name is checked. If the function name
            // is empty, the object keeps the new class name even though the dialog stays open.
            m_matlabProperties.ClassName = txtClassName.Text;

            // Validate the function name
            if (txtFunctionName.Text == String.Empty)
            {
                MessageBox.Show(this,
                                "Please enter a function name.",
                                "Invalid Function Name",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
            m_matlabProperties.FunctionName = txtFunctionName.Text;

            // Set the unit type
            m_matlabProperties.UnitType = cmbUnitType.Text;

            // Set the number of inputs and outputs
            m_matlabProperties.NumberOfInputs = (int) numInputs.Value;
            m_matlabProperties.NumberOfOutputs = (int) numOutputs.Value;

            // Build the input types
            MatlabPropertiesInputTypeConverter converter = new MatlabPropertiesInputTypeConverter();
            // Disabled slots are converted too. All five entries are always overwritten.
            m_matlabProperties.Inputs[0] = (CMatlabCommonAttributes.InputTypes) converter.ConvertFromString(cmbInput1.Text);
            m_matlabProperties.Inputs[1] = (CMatlabCommonAttributes.InputTypes) converter.ConvertFromString(cmbInput2.Text);
            m_matlabProperties.Inputs[2] = (CMatlabCommonAttributes.InputTypes) converter.ConvertFromString(cmbInput3.Text);
            m_matlabProperties.Inputs[3] = (CMatlabCommonAttributes.InputTypes) converter.ConvertFromString(cmbInput4.Text);
            m_matlabProperties.Inputs[4] = (CMatlabCommonAttributes.InputTypes) converter.ConvertFromString(cmbInput5.Text);

            // Only this path returns OK. Cancel and closing the form leave DialogResult as Cancel,
            // although fields assigned above remain changed.
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    #endregion

    #region CMatlabUnitsProperty

    /// <summary>
    /// This property tells the Matlab units to be used.
    /// </summary>
    public class CMatlabUnitsProperty : CCalculationProperty
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CMatlabUnitsProperty()
        {
            Name = "Units";
            // The default unit type is "PRESSURE", and the property is hidden from display.
            Value = "PRESSURE";
            Type = CalculationPropertyTypes.Choice;
            Display = false;
        }
    }

    #endregion

    #region CPresDeriv

    /// <summary>
    /// Calculates the derivative of the raw pressure over the crank angle.
    /// </summary>
    public class CPresDeriv : CCalculation
    {
        /// <summary>
        /// The raw pressure trace.
        /// </summary>
        private CCalculation m_presTrace;

        /// <summary>
        /// The crank angle data trace.
        /// </summary>
        private CCalculation m_tqca;

        /// <summary>
        /// The time data trace.
        /// </summary>
        private CCalculation m_trtime;

        /// <summary>
        /// The volume trace.
        /// </summary>
        private CCalculation m_vol;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CPresDeriv()
        {
            Name = "Pres Deriv";
            Settings.Type = CalculationTypes.Trace;
            Settings.Group = "Standard";
            Settings.UnitType = "PRESSPERANGLE";

            // With cylinders enabled, the trace lookups are made against the given test object, so
            // each one resolves with that object's alias.
            Settings.EnableCylinder = true;
        }

        /// <summary>
        /// Adds any calculation dependencies this calculation has to the passed in list.
        /// </summary>
        /// <param name="testObj">The test object to use for finding/creating dependencies.</param>
        /// <param name="calcList">A list of calculations to add this calculation to that are currently being processed.</param>
        /// <param name="calculations">The calculations for this file.</param>
        /// <param name="globalProperties">The global properties.</param>
        /// <param name="display">A function to use for displaying status messages.</param>
        /// <param name="iIndentLevel">The indent level of the calculation in the calculations tree.</param>
        /// <returns>How many errors were encountered.</returns>
        public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList,
                                            CCalculations calculations, CCalculationPropertyCollection globalProperties,
                                            MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Let the base add its dependencies
                iErrors += base.AddDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);

                // Make sure the crank angle, time and volume traces are available
                iErrors += AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
                iErrors += AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
            }
            catch (Exception exc)
            {
                // Any exception adds exactly one to the error count, whatever it is. Errors
                // counted by earlier calls are kept.
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Engineering Ltd.\n\n" + exc.ToString() + "\n",
                        iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This function preprocesses the list of test objects prior to processing.
        /// </summary>
        /// <param name="testObj">The test object associated with the current group of data.</param>
        /// <param name="display">A function to use for displaying status messages.</param>
        /// <param name="iIndentLevel">The indent level of the calculation in the calculations tree.</param>
        /// <returns>How many errors were encountered.</returns>
        protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Find the raw pressure trace
                m_presTrace = Parents.Find("RAW", testObj);

                if (m_presTrace == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "RAW",
                            iIndentLevel + 1);
                    iErrors++;

                    // Cancel processing
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // Find the crank angle trace
                m_tqca = Parents.Find("tqca", testObj);

                if (m_tqca == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "tqca",
                            iIndentLevel + 1);
                    iErrors++;

                    // Cancel processing
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // Find the time trace
                m_trtime = Parents.Find("trtime", testObj);

                if (m_trtime == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "trtime",
                            iIndentLevel + 1);
                    iErrors++;

                    // Cancel processing
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // Find the volume trace
                m_vol = Parents.Find("vol", testObj);

                if (m_vol == null)
                {
                    display("*** ERROR *** Unable to find calculation " + testObj.Alias + "vol",
                            iIndentLevel + 1);
                    iErrors++;

                    // Cancel processing
                    CancelProcessing(display, iIndentLevel + 1);
                    return iErrors;
                }

                // If we need to log, set the standard properties
                if (Log)
                {
                    // Logging is switched on only for the angle trace. The pressure, time and
                    // volume traces keep their own setting.
                    m_tqca.Log = true;
                }

                // This calculation doesn't support TDC so we set the size of the data based on the raw
                // pressure trace which could support TDC
                SetDataSize(m_presTrace);
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Engineering Ltd.\n\n" + exc.ToString() + "\n",
                        iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This function performs the calculation of the data.
        /// </summary>
        /// <param name="iCurrentCycle">The current cycle being processed.</param>
        /// <param name="testObject">The test object.</param>
        /// <param name="display">A function to use for displaying status messages.</param>
        /// <param name="iIndentLevel">The indent level of the calculation in the calculations tree.</param>
        /// <returns>How many errors were encountered.</returns>
        protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Calculate pressure derivative for this cycle
                float[] traceP = m_presTrace.Data[iCurrentCycle];
                // Every cycle reads cycle 0 of the angle trace. Only the pressure side is taken
                // per cycle.
                float[] traceTime = m_tqca.Data[0]; // Data has been phase shifted so always use base

                float cp = traceP[0];
                float np;

                float ct = traceTime[0];
                float nt;

                // The loop starts at 1 because each point needs the previous sample. Element 0 of
                // this cycle's output is never written by this loop. A single-sample trace writes
                // nothing at all.
                for (int i = 1; i < traceP.Length; i++)
                {
                    // The previous values are shifted before the current ones are read. Swapping
                    // these two assignments would make every difference zero.
                    np = cp; // Next = last
                    cp = traceP[i]; // Current = this (needed since pressure trace could be null)
                    nt = ct;
                    // The angle trace must be at least as long as the pressure trace. Otherwise
                    // indexing throws, and the exception is counted as one error for this cycle.
                    ct = traceTime[i];

                    // This is a backward difference between sample i and sample i-1. Equal
                    // adjacent angle samples give a zero denominator. Float division does not
                    // throw here: it yields Infinity or NaN, and that value is stored as is.
                    float derivPW = (cp - np) / (ct - nt);
                    // The slope is multiplied by 180/π before it is stored. For example, a
                    // pressure rise of 2 over a crank angle step of 4 gives 0.5, which is stored
                    // as about 28.65.
                    Data[iCurrentCycle][i] = (float) (derivPW * 180f / Math.PI);
                }
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Engineering Ltd.\n\n" + exc.ToString() + "\n",
                        iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// This function postprocesses the list of test objects after processing.
        /// </summary>
        /// <param name="testObj">The test object associated with the current group of data.</param>
        /// <param name="display">A function to use for displaying status messages.</param>
        /// <param name="iIndentLevel">The indent level of the calculation in the calculations tree.</param>
        /// <returns>How many errors were encountered.</returns>
        protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                // Release the raw pressure trace reference
                m_presTrace = null;

                // Release the crank angle trace reference
                m_tqca = null;

                // Release the time trace reference
                m_trtime = null;

                // Release the volume trace reference
                m_vol = null;
            }
            catch (Exception exc)
            {
                display("*** ERROR *** Exception caught!\n\nPlease copy this information and report this incident to Example Engineering Ltd.\n\n" + exc.ToString() + "\n",
                        iIndentLevel);
                iErrors++;
            }

            return iErrors;
        }
    }

    #endregion
}
