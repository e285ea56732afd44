namespace ProductionTestControlsLib
{
    partial class PhoenixModuleChannelSelectionControl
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
            this.Channel6CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel5CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel8CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel4CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel9CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel3CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel10CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel11CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel12CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel7CheckBox = new System.Windows.Forms.CheckBox();
            this.AllChannelsCheckBox = new System.Windows.Forms.CheckBox();
            this.Channel2CheckBox = new System.Windows.Forms.CheckBox();
            this.Channel1CheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // Channel6CheckBox
            // 
            this.Channel6CheckBox.AutoSize = true;
            this.Channel6CheckBox.Location = new System.Drawing.Point(3, 144);
            this.Channel6CheckBox.Name = "Channel6CheckBox";
            this.Channel6CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel6CheckBox.TabIndex = 5;
            this.Channel6CheckBox.Text = "Channel 6";
            this.Channel6CheckBox.UseVisualStyleBackColor = true;
            this.Channel6CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel5CheckBox
            // 
            this.Channel5CheckBox.AutoSize = true;
            this.Channel5CheckBox.Location = new System.Drawing.Point(3, 121);
            this.Channel5CheckBox.Name = "Channel5CheckBox";
            this.Channel5CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel5CheckBox.TabIndex = 4;
            this.Channel5CheckBox.Text = "Channel 5";
            this.Channel5CheckBox.UseVisualStyleBackColor = true;
            this.Channel5CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel8CheckBox
            // 
            this.Channel8CheckBox.AutoSize = true;
            this.Channel8CheckBox.Location = new System.Drawing.Point(83, 52);
            this.Channel8CheckBox.Name = "Channel8CheckBox";
            this.Channel8CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel8CheckBox.TabIndex = 7;
            this.Channel8CheckBox.Text = "Channel 8";
            this.Channel8CheckBox.UseVisualStyleBackColor = true;
            this.Channel8CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel4CheckBox
            // 
            this.Channel4CheckBox.AutoSize = true;
            this.Channel4CheckBox.Location = new System.Drawing.Point(3, 98);
            this.Channel4CheckBox.Name = "Channel4CheckBox";
            this.Channel4CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel4CheckBox.TabIndex = 3;
            this.Channel4CheckBox.Text = "Channel 4";
            this.Channel4CheckBox.UseVisualStyleBackColor = true;
            this.Channel4CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel9CheckBox
            // 
            this.Channel9CheckBox.AutoSize = true;
            this.Channel9CheckBox.Location = new System.Drawing.Point(83, 75);
            this.Channel9CheckBox.Name = "Channel9CheckBox";
            this.Channel9CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel9CheckBox.TabIndex = 8;
            this.Channel9CheckBox.Text = "Channel 9";
            this.Channel9CheckBox.UseVisualStyleBackColor = true;
            this.Channel9CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel3CheckBox
            // 
            this.Channel3CheckBox.AutoSize = true;
            this.Channel3CheckBox.Location = new System.Drawing.Point(3, 75);
            this.Channel3CheckBox.Name = "Channel3CheckBox";
            this.Channel3CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel3CheckBox.TabIndex = 2;
            this.Channel3CheckBox.Text = "Channel 3";
            this.Channel3CheckBox.UseVisualStyleBackColor = true;
            this.Channel3CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel10CheckBox
            // 
            this.Channel10CheckBox.AutoSize = true;
            this.Channel10CheckBox.Location = new System.Drawing.Point(83, 98);
            this.Channel10CheckBox.Name = "Channel10CheckBox";
            this.Channel10CheckBox.Size = new System.Drawing.Size(80, 17);
            this.Channel10CheckBox.TabIndex = 9;
            this.Channel10CheckBox.Text = "Channel 10";
            this.Channel10CheckBox.UseVisualStyleBackColor = true;
            this.Channel10CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel11CheckBox
            // 
            this.Channel11CheckBox.AutoSize = true;
            this.Channel11CheckBox.Location = new System.Drawing.Point(83, 121);
            this.Channel11CheckBox.Name = "Channel11CheckBox";
            this.Channel11CheckBox.Size = new System.Drawing.Size(80, 17);
            this.Channel11CheckBox.TabIndex = 10;
            this.Channel11CheckBox.Text = "Channel 11";
            this.Channel11CheckBox.UseVisualStyleBackColor = true;
            this.Channel11CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel12CheckBox
            // 
            this.Channel12CheckBox.AutoSize = true;
            this.Channel12CheckBox.Location = new System.Drawing.Point(83, 144);
            this.Channel12CheckBox.Name = "Channel12CheckBox";
            this.Channel12CheckBox.Size = new System.Drawing.Size(80, 17);
            this.Channel12CheckBox.TabIndex = 11;
            this.Channel12CheckBox.Text = "Channel 12";
            this.Channel12CheckBox.UseVisualStyleBackColor = true;
            this.Channel12CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel7CheckBox
            // 
            this.Channel7CheckBox.AutoSize = true;
            this.Channel7CheckBox.Location = new System.Drawing.Point(83, 27);
            this.Channel7CheckBox.Name = "Channel7CheckBox";
            this.Channel7CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel7CheckBox.TabIndex = 6;
            this.Channel7CheckBox.Text = "Channel 7";
            this.Channel7CheckBox.UseVisualStyleBackColor = true;
            this.Channel7CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // AllChannelsCheckBox
            // 
            this.AllChannelsCheckBox.AutoSize = true;
            this.AllChannelsCheckBox.Location = new System.Drawing.Point(3, 4);
            this.AllChannelsCheckBox.Name = "AllChannelsCheckBox";
            this.AllChannelsCheckBox.Size = new System.Drawing.Size(37, 17);
            this.AllChannelsCheckBox.TabIndex = 12;
            this.AllChannelsCheckBox.Text = "All";
            this.AllChannelsCheckBox.UseVisualStyleBackColor = true;
            this.AllChannelsCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel2CheckBox
            // 
            this.Channel2CheckBox.AutoSize = true;
            this.Channel2CheckBox.Location = new System.Drawing.Point(3, 50);
            this.Channel2CheckBox.Name = "Channel2CheckBox";
            this.Channel2CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel2CheckBox.TabIndex = 1;
            this.Channel2CheckBox.Text = "Channel 2";
            this.Channel2CheckBox.UseVisualStyleBackColor = true;
            this.Channel2CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // Channel1CheckBox
            // 
            this.Channel1CheckBox.AutoSize = true;
            this.Channel1CheckBox.Location = new System.Drawing.Point(3, 27);
            this.Channel1CheckBox.Name = "Channel1CheckBox";
            this.Channel1CheckBox.Size = new System.Drawing.Size(74, 17);
            this.Channel1CheckBox.TabIndex = 0;
            this.Channel1CheckBox.Text = "Channel 1";
            this.Channel1CheckBox.UseVisualStyleBackColor = true;
            this.Channel1CheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
            // 
            // PhoenixModuleChannelSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.Channel1CheckBox);
            this.Controls.Add(this.Channel2CheckBox);
            this.Controls.Add(this.AllChannelsCheckBox);
            this.Controls.Add(this.Channel6CheckBox);
            this.Controls.Add(this.Channel7CheckBox);
            this.Controls.Add(this.Channel5CheckBox);
            this.Controls.Add(this.Channel12CheckBox);
            this.Controls.Add(this.Channel8CheckBox);
            this.Controls.Add(this.Channel11CheckBox);
            this.Controls.Add(this.Channel4CheckBox);
            this.Controls.Add(this.Channel10CheckBox);
            this.Controls.Add(this.Channel9CheckBox);
            this.Controls.Add(this.Channel3CheckBox);
            this.Name = "PhoenixModuleChannelSelectionControl";
            this.Size = new System.Drawing.Size(166, 164);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox Channel6CheckBox;
        private System.Windows.Forms.CheckBox Channel5CheckBox;
        private System.Windows.Forms.CheckBox Channel8CheckBox;
        private System.Windows.Forms.CheckBox Channel4CheckBox;
        private System.Windows.Forms.CheckBox Channel9CheckBox;
        private System.Windows.Forms.CheckBox Channel3CheckBox;
        private System.Windows.Forms.CheckBox Channel10CheckBox;
        private System.Windows.Forms.CheckBox Channel11CheckBox;
        private System.Windows.Forms.CheckBox Channel12CheckBox;
        private System.Windows.Forms.CheckBox Channel7CheckBox;
        private System.Windows.Forms.CheckBox AllChannelsCheckBox;
        private System.Windows.Forms.CheckBox Channel2CheckBox;
        private System.Windows.Forms.CheckBox Channel1CheckBox;
    }
}
