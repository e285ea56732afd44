namespace QuadaLio
{
    partial class ViewLogFileForm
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
            this.OutputListBoxControl = new ProductionTestControlsLib.OutputListBoxControl();
            this.SuspendLayout();
            // 
            // OutputListBoxControl
            // 
            this.OutputListBoxControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OutputListBoxControl.Location = new System.Drawing.Point(0, 0);
            this.OutputListBoxControl.Name = "OutputListBoxControl";
            this.OutputListBoxControl.Size = new System.Drawing.Size(430, 366);
            this.OutputListBoxControl.TabIndex = 0;
            // 
            // ViewLogFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 366);
            this.Controls.Add(this.OutputListBoxControl);
            this.Name = "ViewLogFileForm";
            this.Text = "View Log File";
            this.Load += new System.EventHandler(this.ViewLogFileForm_Load);
            this.ResumeLayout(false);
        }

        private ProductionTestControlsLib.OutputListBoxControl OutputListBoxControl;
    }
}
