namespace ProductionTestControlsLib
{
    partial class OutputListBoxControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputListBoxControl));
            this.OutputListBox = new System.Windows.Forms.ListBox();
            this.OutputListBoxContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OutputBoxImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // OutputListBox
            // 
            this.OutputListBox.ContextMenuStrip = this.OutputListBoxContextMenuStrip;
            this.OutputListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OutputListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.OutputListBox.FormattingEnabled = true;
            this.OutputListBox.HorizontalScrollbar = true;
            this.OutputListBox.Location = new System.Drawing.Point(0, 0);
            this.OutputListBox.Name = "OutputListBox";
            this.OutputListBox.Size = new System.Drawing.Size(300, 161);
            this.OutputListBox.TabIndex = 0;
            this.OutputListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OutputListBox_DrawItem);
            // 
            // OutputListBoxContextMenuStrip
            // 
            this.OutputListBoxContextMenuStrip.Name = "OutputListBoxContextMenuStrip";
            this.OutputListBoxContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            this.OutputListBoxContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OutputListBoxContextMenuStrip_ItemClicked);
            this.OutputListBoxContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OutputListBoxContextMenuStrip_Opening);
            // 
            // OutputBoxImageList
            // 
            this.OutputBoxImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("OutputBoxImageList.ImageStream")));
            this.OutputBoxImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.OutputBoxImageList.Images.SetKeyName(0, "arrow down");
            this.OutputBoxImageList.Images.SetKeyName(1, "arrow up");
            this.OutputBoxImageList.Images.SetKeyName(2, "cross");
            // 
            // OutputListBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OutputListBox);
            this.Name = "OutputListBoxControl";
            this.Size = new System.Drawing.Size(300, 161);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox OutputListBox;
        private System.Windows.Forms.ContextMenuStrip OutputListBoxContextMenuStrip;
        private System.Windows.Forms.ImageList OutputBoxImageList;
    }
}
