/*
 * Defines the "Create separate CSV report" switch, a Boolean action property that starts on as
 * "1". An exception while setting it up is shown in an error message box instead of escaping the
 * constructor.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.ActionSets.Reports
{
    public class CCreateCSVReportProperty : CActionProperty
    {
        public CCreateCSVReportProperty()
        {
            try
            {
                Name = "Create separate CSV report";
                Type = ActionPropertyType.Bool;
                Value = "1";
            }
            catch ( Exception e )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Engineering.\n\n" +
                    e.Message + "\n" + e.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }
    }
}
