namespace QuadaLio
{
    partial class CoefficientForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoefficientForm));
            this.TheCoeffGrid = new ProductionTestControlsLib.CoefficientGrid();
            this.CoefficentSnapShotToolStrip = new System.Windows.Forms.ToolStrip();
            this.SaveButton = new System.Windows.Forms.ToolStripButton();
            this.PrintScreenButton = new System.Windows.Forms.ToolStripButton();
            this.PrintGridButton = new System.Windows.Forms.ToolStripButton();
            this.ThePrintScreenDocument = new System.Drawing.Printing.PrintDocument();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ThePrintDataGridDocument = new System.Drawing.Printing.PrintDocument();
            this.ThePrintDataGridPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.CoefficentSnapShotToolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // TheCoeffGrid
            // 
            this.TheCoeffGrid.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.TheCoeffGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TheCoeffGrid.Location = new System.Drawing.Point(0, 0);
            this.TheCoeffGrid.Name = "TheCoeffGrid";
            this.TheCoeffGrid.Size = new System.Drawing.Size(760, 582);
            this.TheCoeffGrid.TabIndex = 0;
            // 
            // CoefficentSnapShotToolStrip
            // 
            this.CoefficentSnapShotToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.CoefficentSnapShotToolStrip.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.CoefficentSnapShotToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveButton,
            this.PrintGridButton,
            this.PrintScreenButton});
            this.CoefficentSnapShotToolStrip.Location = new System.Drawing.Point(9, 9);
            this.CoefficentSnapShotToolStrip.Name = "CoefficentSnapShotToolStrip";
            this.CoefficentSnapShotToolStrip.Size = new System.Drawing.Size(230, 55);
            this.CoefficentSnapShotToolStrip.TabIndex = 1;
            // 
            // SaveButton
            // 
            this.SaveButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveButton.Image")));
            this.SaveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(115, 52);
            this.SaveButton.Text = "Save to File";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // PrintScreenButton
            // 
            this.PrintScreenButton.Image = ((System.Drawing.Image)(resources.GetObject("PrintScreenButton.Image")));
            this.PrintScreenButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintScreenButton.Name = "PrintScreenButton";
            this.PrintScreenButton.Size = new System.Drawing.Size(117, 52);
            this.PrintScreenButton.Text = "Print Screen";
            this.PrintScreenButton.Visible = false;
            this.PrintScreenButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // PrintGridButton
            // 
            this.PrintGridButton.Image = ((System.Drawing.Image)(resources.GetObject("PrintGridButton.Image")));
            this.PrintGridButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrintGridButton.Name = "PrintGridButton";
            this.PrintGridButton.Size = new System.Drawing.Size(103, 52);
            this.PrintGridButton.Text = "Print Grid";
            this.PrintGridButton.Click += new System.EventHandler(this.PrintGridButton_Click);
            // 
            // ThePrintScreenDocument
            // 
            this.ThePrintScreenDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.ThePrintDocument_OnPrintScreen);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.CoefficentSnapShotToolStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 66);
            this.panel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.TheCoeffGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 66);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(760, 582);
            this.panel2.TabIndex = 3;
            // 
            // ThePrintDataGridDocument
            // 
            this.ThePrintDataGridDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.ThePrintDataGridDocument_PrintPage);
            // 
            // ThePrintDataGridPreviewDialog
            // 
            this.ThePrintDataGridPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.ThePrintDataGridPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.ThePrintDataGridPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.ThePrintDataGridPreviewDialog.Document = this.ThePrintDataGridDocument;
            this.ThePrintDataGridPreviewDialog.Enabled = true;
            this.ThePrintDataGridPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("ThePrintDataGridPreviewDialog.Icon")));
            this.ThePrintDataGridPreviewDialog.Name = "ThePrintDataGridPreviewDialog";
            this.ThePrintDataGridPreviewDialog.Visible = false;
            // 
            // CoefficientForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 648);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "CoefficientForm";
            this.Text = "Coefficient Snapshot";
            this.Load += new System.EventHandler(this.CoefficientForm_Load);
            this.CoefficentSnapShotToolStrip.ResumeLayout(false);
            this.CoefficentSnapShotToolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ProductionTestControlsLib.CoefficientGrid TheCoeffGrid;
        private System.Windows.Forms.ToolStrip CoefficentSnapShotToolStrip;
        private System.Windows.Forms.ToolStripButton SaveButton;
        private System.Windows.Forms.ToolStripButton PrintScreenButton;
        private System.Drawing.Printing.PrintDocument ThePrintScreenDocument;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripButton PrintGridButton;
        private System.Drawing.Printing.PrintDocument ThePrintDataGridDocument;
        private System.Windows.Forms.PrintPreviewDialog ThePrintDataGridPreviewDialog;
    }
}
