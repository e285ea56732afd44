/*
 * Displays a log or CSV file in the form's output list with highlight levels. Loading the form
 * opens a file dialog and then reads the chosen file line by line. A leading [-], [~] or [*] tag
 * turns a line into an error, warning or informational entry, and every other line is added
 * unchanged as informational. Cancelling the dialog closes the form, and a read failure is shown
 * as an error entry instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.IO;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public partial class ViewLogFileForm : Form
    {
        private ConfigurationSettings TheConfigSettings;
        private string m_strInitDirectory;

        /// <summary>
        /// When strInitDiretory is non-empty, the load handler switches the dialog to CSV mode.
        /// </summary>
        public ViewLogFileForm(ref ConfigurationSettings ConfigSettings, string strInitDiretory = null)
        {
            InitializeComponent();
            this.TheConfigSettings = ConfigSettings;
            m_strInitDirectory = strInitDiretory;                                                       
        }

        private void ViewLogFileForm_Load(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.FileName = TheConfigSettings.LogFileName;
            ofd.DefaultExt = "log";
            ofd.Filter = "LOG files (*.log)|*.log|CSV Files (*.csv)|*.csv";

            // With no directory given, the dialog starts in the configured log folder with the
            // configured log file preselected. With one, it starts there with CSV as the default
            // extension and no preselected name.
            if(string.IsNullOrEmpty(m_strInitDirectory))
            {
                ofd.InitialDirectory = this.TheConfigSettings.LogFileDirectory;
            }
            else
            {
                ofd.InitialDirectory = m_strInitDirectory;
                ofd.DefaultExt = "csv";
                ofd.FileName = "";
            }

            // The dialog accepts a name that does not exist; opening such a file then throws
            // inside the try block and is reported as an error line.
            ofd.CheckFileExists = false;
            CenterToParent();                                                        
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                StreamReader sr;
                string strLine;
                string strLineText;
                e_OUTPUT_HIGHLIGHT_LEVEL level;

                try
                {
                    using (sr = new StreamReader(ofd.FileName))
                    {
                        while ((strLine = sr.ReadLine()) != null)
                        {
                            if (strLine.StartsWith("[-] "))
                            {
                                // TrimStart removes every leading character in the set, not just
                                // the tag, so "[-] [note]" becomes "note]".
                                strLineText = strLine.TrimStart('[', '-', ']', ' ');
                                level = e_OUTPUT_HIGHLIGHT_LEVEL.ERROR;
                            }
                            else if (strLine.StartsWith("[~] "))
                            {
                                strLineText = strLine.TrimStart('[', '~', ']', ' ');
                                level = e_OUTPUT_HIGHLIGHT_LEVEL.WARNING;
                            }
                            else if (strLine.StartsWith("[*] "))
                            {
                                strLineText = strLine.TrimStart('[', '*', ']', ' ');
                                level = e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL;
                            }
                            else
                            {
                                strLineText = strLine;
                                level = e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL;
                            }

                            OutputListBoxControl.AddItem(strLineText, level);
                        }
                    }

                    CenterToParent();
                }
                catch (Exception Ex)
                {
                    OutputListBoxControl.AddItem(string.Format("Execption the file could not be read: {0}", Ex.Message), e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
            }
            else
            {
                // Cancelling closes the viewer, since there is no file to show.
                Close();
            }
        }

        
        private void ExitButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
