namespace QuadaLio
{
    partial class BoardAccessKeyGeneratorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoardAccessKeyGeneratorForm));
            this.SerialNumberLabel = new System.Windows.Forms.Label();
            this.BoardAccessKeyGeneratorButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.MainErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.SerialNumber = new ProductionTestControlsLib.NumericTextBox();
            this.SaveKeyToCheckBox = new System.Windows.Forms.CheckBox();
            this.SelectAccessKeyFileButton = new System.Windows.Forms.Button();
            this.AccessKeyFileName = new System.Windows.Forms.TextBox();
            this.AccessKeyResult = new System.Windows.Forms.TextBox();
            this.ExitButton = new System.Windows.Forms.Button();
            this.ResultGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).BeginInit();
            this.ResultGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SerialNumberLabel
            // 
            this.SerialNumberLabel.AutoSize = true;
            this.SerialNumberLabel.Location = new System.Drawing.Point(304, 20);
            this.SerialNumberLabel.Name = "SerialNumberLabel";
            this.SerialNumberLabel.Size = new System.Drawing.Size(100, 13);
            this.SerialNumberLabel.TabIndex = 27;
            this.SerialNumberLabel.Text = "Serial Number (dec)";
            // 
            // BoardAccessKeyGeneratorButton
            // 
            this.BoardAccessKeyGeneratorButton.Enabled = false;
            this.BoardAccessKeyGeneratorButton.Location = new System.Drawing.Point(303, 62);
            this.BoardAccessKeyGeneratorButton.Name = "BoardAccessKeyGeneratorButton";
            this.BoardAccessKeyGeneratorButton.Size = new System.Drawing.Size(100, 23);
            this.BoardAccessKeyGeneratorButton.TabIndex = 48;
            this.BoardAccessKeyGeneratorButton.Text = "Generate Key...";
            this.BoardAccessKeyGeneratorButton.UseVisualStyleBackColor = true;
            this.BoardAccessKeyGeneratorButton.Click += new System.EventHandler(this.BoardAccessKeyGeneratorButton_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(282, 92);
            this.label1.TabIndex = 50;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // MainErrorProvider
            // 
            this.MainErrorProvider.ContainerControl = this;
            // 
            // SerialNumber
            // 
            this.SerialNumber.AllowSignedNumber = false;
            this.SerialNumber.Location = new System.Drawing.Point(303, 36);
            this.SerialNumber.MaxLength = 64576;
            this.SerialNumber.Name = "SerialNumber";
            this.SerialNumber.Size = new System.Drawing.Size(100, 20);
            this.SerialNumber.TabIndex = 0;
            this.SerialNumber.Text = "1";
            this.SerialNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.SerialNumber.Value = ((uint)(1u));
            this.SerialNumber.Value64 = ((ulong)(1ul));
            this.SerialNumber.ValueDouble = 1D;
            this.SerialNumber.TextChanged += new System.EventHandler(this.SerialNumber_TextChanged);
            this.SerialNumber.Validating += new System.ComponentModel.CancelEventHandler(this.SerialNumber_Validating);
            // 
            // SaveKeyToCheckBox
            // 
            this.SaveKeyToCheckBox.AutoSize = true;
            this.SaveKeyToCheckBox.Enabled = false;
            this.SaveKeyToCheckBox.Location = new System.Drawing.Point(15, 121);
            this.SaveKeyToCheckBox.Name = "SaveKeyToCheckBox";
            this.SaveKeyToCheckBox.Size = new System.Drawing.Size(107, 17);
            this.SaveKeyToCheckBox.TabIndex = 53;
            this.SaveKeyToCheckBox.Text = "Save Key To File";
            this.SaveKeyToCheckBox.UseVisualStyleBackColor = true;
            this.SaveKeyToCheckBox.CheckedChanged += new System.EventHandler(this.SaveKeyToCheckBox_CheckedChanged);
            // 
            // SelectAccessKeyFileButton
            // 
            this.SelectAccessKeyFileButton.Enabled = false;
            this.SelectAccessKeyFileButton.Location = new System.Drawing.Point(368, 182);
            this.SelectAccessKeyFileButton.Name = "SelectAccessKeyFileButton";
            this.SelectAccessKeyFileButton.Size = new System.Drawing.Size(36, 23);
            this.SelectAccessKeyFileButton.TabIndex = 55;
            this.SelectAccessKeyFileButton.Text = "...";
            this.SelectAccessKeyFileButton.UseVisualStyleBackColor = true;
            this.SelectAccessKeyFileButton.Click += new System.EventHandler(this.SelectAccessKeyFileButton_Click);
            // 
            // AccessKeyFileName
            // 
            this.AccessKeyFileName.Enabled = false;
            this.AccessKeyFileName.Location = new System.Drawing.Point(15, 185);
            this.AccessKeyFileName.Name = "AccessKeyFileName";
            this.AccessKeyFileName.Size = new System.Drawing.Size(346, 20);
            this.AccessKeyFileName.TabIndex = 54;
            // 
            // AccessKeyResult
            // 
            this.AccessKeyResult.Location = new System.Drawing.Point(6, 19);
            this.AccessKeyResult.Name = "AccessKeyResult";
            this.AccessKeyResult.Size = new System.Drawing.Size(379, 20);
            this.AccessKeyResult.TabIndex = 56;
            this.AccessKeyResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ExitButton
            // 
            this.ExitButton.Location = new System.Drawing.Point(304, 91);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(100, 23);
            this.ExitButton.TabIndex = 57;
            this.ExitButton.Text = "Exit";
            this.ExitButton.UseVisualStyleBackColor = true;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // ResultGroupBox
            // 
            this.ResultGroupBox.Controls.Add(this.AccessKeyResult);
            this.ResultGroupBox.Location = new System.Drawing.Point(15, 211);
            this.ResultGroupBox.Name = "ResultGroupBox";
            this.ResultGroupBox.Size = new System.Drawing.Size(388, 53);
            this.ResultGroupBox.TabIndex = 58;
            this.ResultGroupBox.TabStop = false;
            this.ResultGroupBox.Text = "Result";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 13);
            this.label2.TabIndex = 59;
            this.label2.Text = "All Access Key File Path";
            // 
            // BoardAccessKeyGeneratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 276);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ResultGroupBox);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.SelectAccessKeyFileButton);
            this.Controls.Add(this.AccessKeyFileName);
            this.Controls.Add(this.SaveKeyToCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BoardAccessKeyGeneratorButton);
            this.Controls.Add(this.SerialNumberLabel);
            this.Controls.Add(this.SerialNumber);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "BoardAccessKeyGeneratorForm";
            this.Text = "All Access Key Generator";
            this.Load += new System.EventHandler(this.BoardAccessKeyGeneratorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MainErrorProvider)).EndInit();
            this.ResultGroupBox.ResumeLayout(false);
            this.ResultGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private ProductionTestControlsLib.NumericTextBox SerialNumber;
        private System.Windows.Forms.Label SerialNumberLabel;
        private System.Windows.Forms.Button BoardAccessKeyGeneratorButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider MainErrorProvider;
        private System.Windows.Forms.CheckBox SaveKeyToCheckBox;
        private System.Windows.Forms.Button SelectAccessKeyFileButton;
        private System.Windows.Forms.TextBox AccessKeyFileName;
        private System.Windows.Forms.TextBox AccessKeyResult;
        private System.Windows.Forms.GroupBox ResultGroupBox;
        private System.Windows.Forms.Button ExitButton;
        private System.Windows.Forms.Label label2;
    }
}
