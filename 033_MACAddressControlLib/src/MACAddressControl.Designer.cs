using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace MACAddressControlLib
{
    partial class MACAddressControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ProductionTestControlsLib.NumericTextBox Byte6;
        private ProductionTestControlsLib.NumericTextBox Byte5;
        private ProductionTestControlsLib.NumericTextBox Byte4;
        private ProductionTestControlsLib.NumericTextBox Byte3;
        private ProductionTestControlsLib.NumericTextBox Byte2;
        private ProductionTestControlsLib.NumericTextBox Byte1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Byte1 = new ProductionTestControlsLib.NumericTextBox();
            this.Byte4 = new ProductionTestControlsLib.NumericTextBox();
            this.Byte2 = new ProductionTestControlsLib.NumericTextBox();
            this.Byte6 = new ProductionTestControlsLib.NumericTextBox();
            this.Byte5 = new ProductionTestControlsLib.NumericTextBox();
            this.Byte3 = new ProductionTestControlsLib.NumericTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.Location = new System.Drawing.Point(36, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = ":";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label2.Location = new System.Drawing.Point(75, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(12, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = ":";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label3.Location = new System.Drawing.Point(114, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(12, 16);
            this.label3.TabIndex = 8;
            this.label3.Text = ":";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label4.Location = new System.Drawing.Point(153, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(12, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = ":";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label5.Location = new System.Drawing.Point(192, 6);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(12, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = ":";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Byte1
            // 
            this.Byte1.Location = new System.Drawing.Point(3, 4);
            this.Byte1.MaxLength = 2;
            this.Byte1.Name = "Byte1";
            this.Byte1.Size = new System.Drawing.Size(30, 20);
            this.Byte1.TabIndex = 1;
            this.Byte1.Text = "0";
            this.Byte1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte1.Value = ((uint)(0u));
            this.Byte1.Value64 = ((ulong)(0ul));
            this.Byte1.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // Byte4
            // 
            this.Byte4.Location = new System.Drawing.Point(126, 4);
            this.Byte4.MaxLength = 2;
            this.Byte4.Name = "Byte4";
            this.Byte4.Size = new System.Drawing.Size(27, 20);
            this.Byte4.TabIndex = 4;
            this.Byte4.Text = "0";
            this.Byte4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte4.Value = ((uint)(0u));
            this.Byte4.Value64 = ((ulong)(0ul));
            this.Byte4.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // Byte2
            // 
            this.Byte2.Location = new System.Drawing.Point(48, 4);
            this.Byte2.MaxLength = 2;
            this.Byte2.Name = "Byte2";
            this.Byte2.Size = new System.Drawing.Size(27, 20);
            this.Byte2.TabIndex = 2;
            this.Byte2.Text = "0";
            this.Byte2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte2.Value = ((uint)(0u));
            this.Byte2.Value64 = ((ulong)(0ul));
            this.Byte2.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // Byte6
            // 
            this.Byte6.Location = new System.Drawing.Point(204, 4);
            this.Byte6.MaxLength = 2;
            this.Byte6.Name = "Byte6";
            this.Byte6.Size = new System.Drawing.Size(27, 20);
            this.Byte6.TabIndex = 6;
            this.Byte6.Text = "0";
            this.Byte6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte6.Value = ((uint)(0u));
            this.Byte6.Value64 = ((ulong)(0ul));
            this.Byte6.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // Byte5
            // 
            this.Byte5.Location = new System.Drawing.Point(165, 4);
            this.Byte5.MaxLength = 2;
            this.Byte5.Name = "Byte5";
            this.Byte5.Size = new System.Drawing.Size(27, 20);
            this.Byte5.TabIndex = 5;
            this.Byte5.Text = "0";
            this.Byte5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte5.Value = ((uint)(0u));
            this.Byte5.Value64 = ((ulong)(0ul));
            this.Byte5.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // Byte3
            // 
            this.Byte3.Location = new System.Drawing.Point(87, 4);
            this.Byte3.MaxLength = 2;
            this.Byte3.Name = "Byte3";
            this.Byte3.Size = new System.Drawing.Size(27, 20);
            this.Byte3.TabIndex = 3;
            this.Byte3.Text = "0";
            this.Byte3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Byte3.Value = ((uint)(0u));
            this.Byte3.Value64 = ((ulong)(0ul));
            this.Byte3.TextChanged += new System.EventHandler(this.Fields_TextChanged);
            // 
            // MACAddressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.Byte1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Byte4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Byte2);
            this.Controls.Add(this.Byte6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Byte5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Byte3);
            this.Name = "MACAddressControl";
            this.Size = new System.Drawing.Size(234, 27);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion
    }
}
