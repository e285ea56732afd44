namespace QuadaLio
{
    partial class IdentityForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SerialNumber = new ProductionTestControlsLib.NumericTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.EngineeringChangeOrder = new ProductionTestControlsLib.NumericTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ProductModificationNumber = new ProductionTestControlsLib.NumericTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ProductionDate = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.ProductionModDate = new System.Windows.Forms.DateTimePicker();
            this.RebootCheckBox = new System.Windows.Forms.CheckBox();
            this.SaveButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "Serial Number";
            // 
            // SerialNumber
            // 
            this.SerialNumber.Location = new System.Drawing.Point(180, 10);
            this.SerialNumber.Name = "SerialNumber";
            this.SerialNumber.Size = new System.Drawing.Size(170, 22);
            this.SerialNumber.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(170, 22);
            this.label2.TabIndex = 2;
            this.label2.Text = "Engineering Change Order";
            // 
            // EngineeringChangeOrder
            // 
            this.EngineeringChangeOrder.Location = new System.Drawing.Point(180, 40);
            this.EngineeringChangeOrder.Name = "EngineeringChangeOrder";
            this.EngineeringChangeOrder.Size = new System.Drawing.Size(170, 22);
            this.EngineeringChangeOrder.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(170, 22);
            this.label3.TabIndex = 4;
            this.label3.Text = "Product Modification Number";
            // 
            // ProductModificationNumber
            // 
            this.ProductModificationNumber.Location = new System.Drawing.Point(180, 70);
            this.ProductModificationNumber.Name = "ProductModificationNumber";
            this.ProductModificationNumber.Size = new System.Drawing.Size(170, 22);
            this.ProductModificationNumber.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(170, 22);
            this.label4.TabIndex = 6;
            this.label4.Text = "Production Date";
            // 
            // ProductionDate
            // 
            this.ProductionDate.Location = new System.Drawing.Point(180, 100);
            this.ProductionDate.Name = "ProductionDate";
            this.ProductionDate.Size = new System.Drawing.Size(170, 22);
            this.ProductionDate.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 130);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(170, 22);
            this.label5.TabIndex = 8;
            this.label5.Text = "Modification Date";
            // 
            // ProductionModDate
            // 
            this.ProductionModDate.Location = new System.Drawing.Point(180, 130);
            this.ProductionModDate.Name = "ProductionModDate";
            this.ProductionModDate.Size = new System.Drawing.Size(170, 22);
            this.ProductionModDate.TabIndex = 9;
            // 
            // RebootCheckBox
            // 
            this.RebootCheckBox.Location = new System.Drawing.Point(10, 160);
            this.RebootCheckBox.Name = "RebootCheckBox";
            this.RebootCheckBox.Size = new System.Drawing.Size(170, 22);
            this.RebootCheckBox.TabIndex = 10;
            this.RebootCheckBox.Text = "Reboot after save";
            // 
            // SaveButton
            // 
            this.SaveButton.Location = new System.Drawing.Point(180, 200);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(75, 23);
            this.SaveButton.TabIndex = 11;
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.CloseButton.Location = new System.Drawing.Point(270, 200);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 12;
            this.CloseButton.Text = "Close";
            // 
            // IdentityForm
            // 
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(360, 235);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SerialNumber);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.EngineeringChangeOrder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ProductModificationNumber);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ProductionDate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ProductionModDate);
            this.Controls.Add(this.RebootCheckBox);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "IdentityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "C3-VI Board Identity";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private ProductionTestControlsLib.NumericTextBox SerialNumber;
        private System.Windows.Forms.Label label2;
        private ProductionTestControlsLib.NumericTextBox EngineeringChangeOrder;
        private System.Windows.Forms.Label label3;
        private ProductionTestControlsLib.NumericTextBox ProductModificationNumber;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker ProductionDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker ProductionModDate;
        private System.Windows.Forms.CheckBox RebootCheckBox;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
