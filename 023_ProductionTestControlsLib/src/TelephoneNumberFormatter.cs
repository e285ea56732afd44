using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ProductionTestControlsLib
{
    /// <summary>
    /// Enumerated types of numeric bases that integer values can be displayed in
    /// </summary>
    public enum NumericBases
    {
        DECIMAL_BASE,
        HEXADECIMAL_BASE
    }

    /// <summary>
    /// Types of calibration targets that can be used with this user control
    /// </summary>
    public enum eCalTarget
    {
        PHOENIX_AM,
        PHOENIX_C3_MAIN,
        PHOENIX_C3_LEIA
    }

    /// <summary>
    /// Enumerated types of grids that can be displayed within this dialog
    /// </summary>
    public enum eGridType
    {
        PHOENIX_AM,
        FALCON_LEIA,
        FALCON_MAIN,
        PHOENIX_DICAL,
        FALCON_DICAL
    }

    /// <summary>
    /// Levels of hightlighting that can be applied to output text messages
    /// </summary>
    public enum e_OUTPUT_HIGHLIGHT_LEVEL
    {
        INFORMATIONAL,
        WARNING,
        ERROR
    }

    public class PhoenixModuleRangeSelectionControl : UserControl
    {
        private Point OneVoltOrigPosition; // Saves original position of the one volt range button for moving it up to replace the all button after the all button has been hidden
        private Point TwoVoltOrigPosition; // Saves original position of the two volt range button for moving it up to replace the one volt range button after the all button has been hidden
        private Point FiveVoltOrigPosition; // Saves original position of the five volt range button for moving it to replace the two volt range button after the all button has been hidden
        private Point TenVoltOrigPosition; // Saves original position of the ten volt range button for moving it up to replace the five volt range button after the all button has been hidden
        private Point FiftyVoltOrigPosition; // Saves original position of the fifty volt range button for moving it up to replace the ten volt range button after the all button has been hidden
        private bool bAllRangeVisible;
        private bool bFiftyVoltRangeVisible;

        private System.ComponentModel.IContainer components = null;
        private RadioButton TenVoltRangeButton;
        private RadioButton FiveVoltRangeButton;
        private RadioButton TwoVoltRangeButton;
        private RadioButton OneVoltRangeButton;
        private RadioButton AllRangesButton;
        private RadioButton FiftyVoltRangeButton;

        /// <summary>
        /// Event that gets raised when one of the range selection radio buttons has been checked
        /// </summary>
        [Category("Property AfterChecked")]
        [Description("Event raised when the value of one of the radio buttons have been changed")]
        public event System.EventHandler AfterChecked = null;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PhoenixModuleRangeSelectionControl()
        {
            // The positions below must be captured after InitializeComponent, since before that
            // the buttons do not exist yet. They become the layout that MoveButtons restores and
            // measures from.
            InitializeComponent();

            OneVoltOrigPosition = this.OneVoltRangeButton.Location;
            TwoVoltOrigPosition = this.TwoVoltRangeButton.Location;
            FiveVoltOrigPosition = this.FiveVoltRangeButton.Location;
            TenVoltOrigPosition = this.TenVoltRangeButton.Location;
            FiftyVoltOrigPosition = this.FiftyVoltRangeButton.Location;

            // The visibility flags start from the designer values, so the getters match the
            // buttons before any setter has run.
            bAllRangeVisible = this.AllRangesButton.Visible;
            bFiftyVoltRangeVisible = this.FiftyVoltRangeButton.Visible;
        }

        /// <summary>
        /// Method to move the rest of the buttons up based on the visibility of the all range button
        /// </summary>
        /// <param name="bAllRangeButtonVisible"></param>
        private void MoveButtons(bool bAllRangeButtonVisible, bool bFiftyVoltRangeButtonVisible)
        {
            // Both the button and the cached flag are set together, so the property getters always
            // report what was last requested through this method.
            AllRangesButton.Visible = bAllRangeVisible = bAllRangeButtonVisible;
            FiftyVoltRangeButton.Visible = bFiftyVoltRangeVisible = bFiftyVoltRangeButtonVisible;

            // Either branch also changes the checked button, so every call resets the selection.
            // This includes calls made only to change fifty volt visibility.
            if (bAllRangeButtonVisible)
            {
                // Move the other buttons down to make room for the "All" button
                OneVoltRangeButton.Location = this.OneVoltOrigPosition;
                TwoVoltRangeButton.Location = this.TwoVoltOrigPosition;
                FiveVoltRangeButton.Location = this.FiveVoltOrigPosition;
                TenVoltRangeButton.Location = this.TenVoltOrigPosition;
                FiftyVoltRangeButton.Location = this.FiftyVoltOrigPosition;

                // Check the all range range button radio button again to trigger events because
                // the OneVoltRangeButton retains the checked status even after it gets moved back down
                AllRangesButton.Checked = true;
            }
            else
            {
                // Move all the rest of the buttons up to fill in the gap where the
                // all range button originally was (since it is invisible now)
                OneVoltRangeButton.Location = new Point(OneVoltRangeButton.Location.X, AllRangesButton.Location.Y);
                // Targets are read from the saved original positions rather than the current ones,
                // so hiding "All" repeatedly leaves the buttons in the same places instead of
                // shifting them further up.
                TwoVoltRangeButton.Location = new Point(TwoVoltRangeButton.Location.X, OneVoltOrigPosition.Y);
                // Worked layout with the designer positions (two columns at X 10 and 87): hiding
                // "All" puts 1 V at (10,7), 2 V at (10,30), 5 V at (10,53), 10 V at (87,7) and 50
                // V at (87,30). Five volt therefore changes column as well as row, so it takes
                // both coordinates from the two volt slot.
                FiveVoltRangeButton.Location = new Point(TwoVoltOrigPosition.X, TwoVoltOrigPosition.Y);
                TenVoltRangeButton.Location = new Point(TenVoltRangeButton.Location.X, FiveVoltOrigPosition.Y);
                FiftyVoltRangeButton.Location = new Point(FiftyVoltRangeButton.Location.X, TenVoltOrigPosition.Y);

                // Check the 1 volt range button as the default since the
                // all range range button is no longer visible
                OneVoltRangeButton.Checked = true;
            }
        }

        /// <summary>
        /// Property to get and set the all range radio button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool AllRangesChecked
        {
            // Setting true unchecks the other buttons in the group. Setting false can leave no
            // range selected.
            get { return AllRangesButton.Checked; }
            set { AllRangesButton.Checked = value; }
        }

        /// <summary>
        /// Property to enable or disable the visibility of the all range radio button
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool ShowAllRangeButton
        {
            get { return bAllRangeVisible; }
            // Passes the current fifty volt flag through so that only the "All" visibility
            // changes. The button layout and the checked button are still reapplied.
            set { MoveButtons(value, bFiftyVoltRangeVisible); }
        }

        /// <summary>
        /// Property to enable or disable the visibility of the fifty volt range radio button
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool ShowFiftyVoltRangeButton
        {
            get { return bFiftyVoltRangeVisible; }
            // Keeps the current "All" visibility. Because MoveButtons runs again, the selection
            // goes back to "All" or 1 V.
            set { MoveButtons(bAllRangeVisible, value); }
        }

        /// <summary>
        /// Property to get and set the 1 Volt Range button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool OneVoltRangeChecked
        {
            get { return OneVoltRangeButton.Checked; }
            set { OneVoltRangeButton.Checked = value; }
        }

        /// <summary>
        /// Property to get and set the 2 Volt Range button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool TwoVoltRangeChecked
        {
            get { return TwoVoltRangeButton.Checked; }
            set { TwoVoltRangeButton.Checked = value; }
        }

        /// <summary>
        /// Property to get and set the 5 Volt Range button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool FiveVoltRangeChecked
        {
            get { return FiveVoltRangeButton.Checked; }
            set { FiveVoltRangeButton.Checked = value; }
        }

        /// <summary>
        /// Property to get and set the 10 Volt Range button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool TenVoltRangeChecked
        {
            get { return TenVoltRangeButton.Checked; }
            set { TenVoltRangeButton.Checked = value; }
        }

        /// <summary>
        /// Property to get and set the 50 Volt Range button checked state
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public bool FiftyVoltRangeChecked
        {
            get { return FiftyVoltRangeButton.Checked; }
            set { FiftyVoltRangeButton.Checked = value; }
        }

        /// <summary>
        /// Write only property to determine whether to enable or disable certain 
        /// radio buttons based on the type of cal target specified
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Browsable(true)]
        public eCalTarget CalTarget
        {
            // There is no getter, so the applied target cannot be read back from this control.
            set
            {
                // Always start with all buttons enabled
                OneVoltRangeButton.Enabled = true;
                TwoVoltRangeButton.Enabled = true;
                FiveVoltRangeButton.Enabled = true;
                TenVoltRangeButton.Enabled = true;
                FiftyVoltRangeButton.Enabled = true;

                // Disable the "wrong" buttons based on the cal target specified
                switch (value)
                {
                    // For this target only the 10 V range stays selectable, apart from "All". A
                    // button that is disabled keeps its checked state, so a caller may also need
                    // to change the selection.
                    case eCalTarget.PHOENIX_C3_MAIN:
                        OneVoltRangeButton.Enabled = false;
                        TwoVoltRangeButton.Enabled = false;
                        FiveVoltRangeButton.Enabled = false;
                        FiftyVoltRangeButton.Enabled = false;
                        break;
                    // This target leaves 1, 5 and 10 V enabled.
                    case eCalTarget.PHOENIX_C3_LEIA:
                        FiftyVoltRangeButton.Enabled = false;
                        TwoVoltRangeButton.Enabled = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Event handler to handle any of the buttons being checked
        /// </summary>
        /// <param name="sender">The button being checked</param>
        /// <param name="e">The empty <see cref="EventArgs"/>.</param>
        private void Buttons_CheckedChanged(object sender, EventArgs e)
        {
            // All these radio buttons sit in one container and form one group, so a single
            // selection change raises CheckedChanged twice: once for the button being unchecked
            // and once for the button being checked. AfterChecked is therefore raised twice, and
            // handlers should read the current state rather than count events.
            if (AfterChecked != null)
            {
                // Notify the application that some button has been checked
                AfterChecked(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed, and only when called from Dispose(). The child
            // buttons are released by base.Dispose through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Location values here define the saved original slots used by MoveButtons, so moving
        /// buttons in the designer changes the collapsed layout as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.TenVoltRangeButton = new System.Windows.Forms.RadioButton();
            this.FiveVoltRangeButton = new System.Windows.Forms.RadioButton();
            this.TwoVoltRangeButton = new System.Windows.Forms.RadioButton();
            this.OneVoltRangeButton = new System.Windows.Forms.RadioButton();
            this.AllRangesButton = new System.Windows.Forms.RadioButton();
            this.FiftyVoltRangeButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // TenVoltRangeButton
            // 
            this.TenVoltRangeButton.AutoSize = true;
            this.TenVoltRangeButton.Location = new System.Drawing.Point(87, 30);
            this.TenVoltRangeButton.Name = "TenVoltRangeButton";
            this.TenVoltRangeButton.Size = new System.Drawing.Size(58, 17);
            this.TenVoltRangeButton.TabIndex = 17;
            this.TenVoltRangeButton.Text = "10 Volt";
            this.TenVoltRangeButton.UseVisualStyleBackColor = true;
            this.TenVoltRangeButton.CheckedChanged += new System.EventHandler(this.Buttons_CheckedChanged);
            // 
            // FiveVoltRangeButton
            // 
            this.FiveVoltRangeButton.AutoSize = true;
            this.FiveVoltRangeButton.Location = new System.Drawing.Point(87, 7);
            this.FiveVoltRangeButton.Name = "FiveVoltRangeButton";
            this.FiveVoltRangeButton.Size = new System.Drawing.Size(52, 17);
            this.FiveVoltRangeButton.TabIndex = 16;
            this.FiveVoltRangeButton.Text = "5 Volt";
            this.FiveVoltRangeButton.UseVisualStyleBackColor = true;
            this.FiveVoltRangeButton.CheckedChanged += new System.EventHandler(this.Buttons_CheckedChanged);
            // 
            // TwoVoltRangeButton
            // 
            this.TwoVoltRangeButton.AutoSize = true;
            this.TwoVoltRangeButton.Location = new System.Drawing.Point(10, 53);
            this.TwoVoltRangeButton.Name = "TwoVoltRangeButton";
            this.TwoVoltRangeButton.Size = new System.Drawing.Size(52, 17);
            this.TwoVoltRangeButton.TabIndex = 15;
            this.TwoVoltRangeButton.Text = "2 Volt";
            this.TwoVoltRangeButton.UseVisualStyleBackColor = true;
            this.TwoVoltRangeButton.CheckedChanged += new System.EventHandler(this.Buttons_CheckedChanged);
            // 
            // OneVoltRangeButton
            // 
            this.OneVoltRangeButton.AutoSize = true;
            this.OneVoltRangeButton.Location = new System.Drawing.Point(10, 30);
            this.OneVoltRangeButton.Name = "OneVoltRangeButton";
            this.OneVoltRangeButton.Size = new System.Drawing.Size(52, 17);
            this.OneVoltRangeButton.TabIndex = 14;
            this.OneVoltRangeButton.Text = "1 Volt";
            this.OneVoltRangeButton.UseVisualStyleBackColor = true;
            this.OneVoltRangeButton.CheckedChanged += new System.EventHandler(this.Buttons_CheckedChanged);
            // 
            // AllRangesButton
            // 
            this.AllRangesButton.AutoSize = true;
            this.AllRangesButton.Checked = true;
            this.AllRangesButton.Location = new System.Drawing.Point(10, 7);
            this.AllRangesButton.Name = "AllRangesButton";
            this.AllRangesButton.Size = new System.Drawing.Size(36, 17);
            this.AllRangesButton.TabIndex = 13;
            this.AllRangesButton.TabStop = true;
            this.AllRangesButton.Text = "All";
            this.AllRangesButton.UseVisualStyleBackColor = true;
            this.AllRangesButton.CheckedChanged += new System.EventHandler(this.Buttons_CheckedChanged);
            // 
            // FiftyVoltRangeButton
            // 
            this.FiftyVoltRangeButton.AutoSize = true;
            this.FiftyVoltRangeButton.Location = new System.Drawing.Point(87, 53);
            this.FiftyVoltRangeButton.Name = "FiftyVoltRangeButton";
            this.FiftyVoltRangeButton.Size = new System.Drawing.Size(58, 17);
            this.FiftyVoltRangeButton.TabIndex = 18;
            this.FiftyVoltRangeButton.Text = "50 Volt";
            this.FiftyVoltRangeButton.UseVisualStyleBackColor = true;
            // 
            // PhoenixModuleRangeSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.FiftyVoltRangeButton);
            this.Controls.Add(this.TenVoltRangeButton);
            this.Controls.Add(this.FiveVoltRangeButton);
            this.Controls.Add(this.TwoVoltRangeButton);
            this.Controls.Add(this.OneVoltRangeButton);
            this.Controls.Add(this.AllRangesButton);
            this.Name = "PhoenixModuleRangeSelectionControl";
            this.Size = new System.Drawing.Size(148, 73);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
