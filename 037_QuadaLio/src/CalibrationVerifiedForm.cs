using System;
using System.Windows.Forms;

namespace QuadaLio
{
    public partial class CalibrationVerifiedForm : Form
    {
        /// <summary>
        /// Constructor for a vanilla version of this form.
        /// </summary>
        public CalibrationVerifiedForm()
        {
            // The date label is filled once here, so it shows the day the dialog was created.
            InitializeComponent();
            CalibrationDate.Text = DateTime.Now.ToLongDateString();
            // OK stays disabled until the initials handler sees three characters.
            YesButton.Enabled = false;
            DialogResult = DialogResult.No;
        }

        private void CommitCalCoeffForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            CalibrationDate.Focus();
        }

        private void Initials_TextChanged(object sender, EventArgs e)
        {
            // Since the box holds at most three characters, OK is enabled only at exactly three.
            if (Initials.TextLength > 2) // Only proceed after at least three letters typed in
            {
                YesButton.Enabled = true;
            }
            else
            {
                YesButton.Enabled = false;
            }
        }

        private void YesButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        /// <summary>
        /// Allows caller to retrieve structured calibration information.
        /// </summary>
        public CALIBRATION_INFO_DATA CalibrationInfoData
        {
            get
            {
                // Date fields come from the clock at each read, not from the date label.
                CALIBRATION_INFO_DATA CalDataToPublish = new CALIBRATION_INFO_DATA();
                CalDataToPublish.CalibrationDate.Day = (ushort)DateTime.Now.Day;
                CalDataToPublish.CalibrationDate.Month = (ushort)DateTime.Now.Month;
                CalDataToPublish.CalibrationDate.Year = (ushort)DateTime.Now.Year;
                // Array length equals the typed initials, at most three characters.
                CalDataToPublish.CalibratorInitials = Initials.Text.ToCharArray();
                return CalDataToPublish;
            }
        }

        /// <summary>
        /// Allows caller to retrieve a long date string representing when the calibration
        /// occurred.
        /// </summary>
        public string CalibrationLongDateString
        {
            get { return CalibrationDate.Text; }
        }
        
        /// <summary>
        /// Allows caller to retrieve the calibration initials of the user.
        /// </summary>
        public string CalibratorInitials
        {
            get { return Initials.Text;  }
        }

        private void NoButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }
    }
}
