/*
 * Dialog for choosing the burn share, either as a preset of 10, 50 or 90 percent or as a custom
 * text value. The constructor checks the button matching the Location default. BurnLocation keeps
 * the text, the enum and the buttons in step. On OK, OnClosing validates a custom entry and stores
 * the result in BurnLocation for the caller to read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Burn
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506")]
    public partial class CCAPropertiesForm : Form
    {
        #region Variables

        /// <summary>
        /// The burn shares offered as presets; each preset's number is its percentage, so the
        /// default location "10" parses to BIN10.
        /// </summary>
        private enum BurnLocations { NONE = 0, BIN10 = 10, BIN50 = 50, BIN90 = 90, CUSTOM = -1 }

        /// <summary>
        /// The burn share in percent, starting at the Location property's default.
        /// </summary>
        private string m_strBurnLocation = new CCALocationProperty().Value;
        /// <summary>
        /// The preset matching m_strBurnLocation: CUSTOM for other numbers, NONE when the text is
        /// not a number.
        /// </summary>
        private BurnLocations m_eBurnLocation = BurnLocations.NONE;

        #endregion

        #region Properties

        public string BurnLocation
        {
            get { return m_strBurnLocation; }
            // Matching is on the exact text, so "10" checks the 10 percent button but "10.0" goes
            // to custom. Setting this property also changes which button is checked.
            set
            {
                m_strBurnLocation = value;
                double dValue;
                if (double.TryParse(m_strBurnLocation, out dValue))
                {
                    switch (m_strBurnLocation)
                    {
                        case "10":
                            m_eBurnLocation = BurnLocations.BIN10;
                            radio10.Checked = true;
                            break;
                        case "50":
                            m_eBurnLocation = BurnLocations.BIN50;
                            radio50.Checked = true;
                            break;
                        case "90":
                            m_eBurnLocation = BurnLocations.BIN90;
                            radio90.Checked = true;
                            break;
                        default:
                            radioCustom.Checked = true;
                            txtCustom.Text = m_strBurnLocation;
                            m_eBurnLocation = BurnLocations.CUSTOM;
                            break;
                    }
                }
                else
                {
                    // A non-number checks custom but leaves the text box unchanged.
                    radioCustom.Checked = true;
                    m_eBurnLocation = BurnLocations.NONE;
                }

            }
        }

        #endregion

        #region Constructors

        public CCAPropertiesForm()
        {
            InitializeComponent();
            // Enum.TryParse accepts the numeric text and maps it to the member with that value. A
            // number with no member still parses and falls to the default case below.
            if (Enum.TryParse(m_strBurnLocation, out m_eBurnLocation) == false)
                m_eBurnLocation = BurnLocations.NONE;

            switch (m_eBurnLocation)
            {
                case BurnLocations.BIN10:
                    radio10.Checked = true;
                    break;
                case BurnLocations.BIN50:
                    radio50.Checked = true;
                    break;
                case BurnLocations.BIN90:
                    radio90.Checked = true;
                    break;
                default:
                    radioCustom.Checked = true;
                    txtCustom.Text = m_strBurnLocation;
                    break;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only an OK result is checked; the presets store their value directly.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                if (radio10.Checked == true)
                    BurnLocation = "10";
                else if (radio50.Checked == true)
                    BurnLocation = "50";
                else if (radio90.Checked == true)
                    BurnLocation = "90";
                else
                {
                    // Cancel is set first, so each failed check below keeps the dialog open. It is
                    // cleared only after a valid custom value is stored, and 0 and 100 are both
                    // accepted.
                    e.Cancel = true;

                    if (txtCustom.Text.Length <= 0)
                    {
                        MessageBox.Show("Please enter a value greater than 0.0 and less than 100.0.", "No Value Set", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    double dValue;
                    if (double.TryParse(txtCustom.Text, out dValue) == false
                        || dValue < 0.0 || dValue > 100.0)
                    {
                        MessageBox.Show("Value set must be between 0.0 and 100.0", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    BurnLocation = txtCustom.Text;
                    e.Cancel = false;
                }
            }

            base.OnClosing(e);
        }

        #endregion
    }

}
