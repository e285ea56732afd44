/*
 * Builds a text report of a CAS configuration and, according to three Boolean action properties,
 * writes it to cas.rpt in the destination directory, shows it in a non-modal window and sends it
 * to the printer. Process first takes the base action's error count and checks the destination
 * through ValidateDestination. It then reads the Create, Print and View properties, resolves and
 * loads the configuration, and generates the report text once for all three outputs. Each problem
 * found adds to the returned error count, so zero means no errors were reported.
 */
using System;
using System.Windows.Forms;
using System.IO;
using QUATETRA.Common;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.Reports;
using QUATETRA.Configuration;

namespace QUATETRA.ActionSets.Reports
{
    /// <summary>
    /// Report action whose switches are Create, Print and View. By the property defaults, only
    /// Create starts on.
    /// </summary>
    public class CCASConfigurationReport : CAction
    {
        public CCASConfigurationReport()
        {
            Name = "CAS Configuration Report";
            AllowMultiple = false;
            Properties.Add( new CCreateReportProperty() );
            Properties.Add( new CPrintReportProperty() );
            Properties.Add( new CViewReportProperty() );
        }

        #region CAction

        /// <summary>
        /// Returns the number of reported errors, starting from the count base.Process returns. An
        /// exception in any step is caught, sent through display with its full text, and counted as
        /// one more error.
        /// </summary>
        public override int Process( string strSource, String strConfiguration, String strCalculationSet, CFilterCollection calculationSets,
            string strDestination, CCalculations calculations, CUnits units, MessageDisplayer2 display, int iIndentLevel )
        {
            int iErrors = 0;

            try
            {
                iErrors = base.Process( strSource, strConfiguration, strCalculationSet, calculationSets,
                    strDestination, calculations, units, display, iIndentLevel );

                // A nonzero result means the destination is empty or does not exist. Every output
                // depends on it, so the action returns at once with the errors counted so far.
                int success = ValidateDestination( strDestination, display, iIndentLevel+1 );
                iErrors += success;

                if ( success > 0 )
                {
                    return iErrors;
                }

                CActionProperty property = null;
                
                // Each switch has a fallback for when its property cannot be found: Create falls
                // back to on, and Print and View fall back to off. A missing property still counts
                // as an error.
                bool bCreateReport = true;
                property = Properties.Find( "Create" );
                if ( property == null )
                {
                    display( "ERROR: \"Create\" property is unavailable. Report will be created.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    // Only "1" or a case-insensitive "true" turns a switch on. Any other text,
                    // such as "yes" or "0", turns it off.
                    bCreateReport = ( property.Value == "1" || property.Value.ToLower() == "true" );
                }

                bool bPrintReport = false;
                property = Properties.Find( "Print" );
                if ( property == null )
                {
                    display( "ERROR: \"Print\" property is unavailable. Report will not print.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    bPrintReport = ( property.Value == "1" || property.Value.ToLower() == "true" );
                }

                bool bViewReport = false;
                property = Properties.Find( "View" );
                if ( property == null )
                {
                    display( "ERROR: \"View\" property is unavailable. Report will not be displayed.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    bViewReport = ( property.Value == "1" || property.Value.ToLower() == "true" );
                }

                // With all three switches off there is nothing to produce, so the configuration is
                // never loaded.
                if ( !bCreateReport && !bPrintReport && !bViewReport )
                {
                    display( "ERROR: No action taken, check the properties.", iIndentLevel+1 );
                    iErrors++;
                    return iErrors;
                }

                CReports reports = new CReports();

                // "Default" is replaced by the first file that GetFiles returns matching
                // *.CASConfiguration.xml in the destination. If there is none, the literal
                // "Default" is passed on to Load.
                if ( strConfiguration == "Default" )
                {
                    DirectoryInfo dir = new DirectoryInfo( strDestination );
                    FileInfo[] files = dir.GetFiles( "*.CASConfiguration.xml" );

                    if ( files.Length > 0 )
                    {
                        strConfiguration = files[0].FullName;
                    }
                }

                CCASConfiguration casConfig = new CCASConfiguration();
                // A false return from Load ends the action with one more error and no output.
                if ( !casConfig.Load( strConfiguration ) )
                {
                    display( "ERROR: Unable to load configuration: " + strConfiguration, iIndentLevel +1 );
                    iErrors++;
                    return iErrors;
                }

                // The report text is built once, before any switch is tested, and is shared by the
                // file, view and print steps below.
                string strReport = CCASConfiguration.GenerateReport( casConfig, strDestination, units );

                if ( bCreateReport == true )
                {
                    // FileMode.Create replaces any existing cas.rpt in the destination.
                    string strFileName = strDestination + "\\cas.rpt";
                    FileStream fs = new FileStream( strFileName, FileMode.Create );
                    StreamWriter sw = new StreamWriter( fs );

                    // StreamWriter doesn't like '\n', '\b', '\t'.
                    for ( int i = 0; i < strReport.Length; i++ )
                    {
                        // Each '\n' becomes the writer's line terminator and each tab becomes four
                        // spaces. Only characters from space up to 'z' are copied, so '\r', other
                        // control characters and characters above 'z' such as '{', '|' or '~' are
                        // dropped. For example, "a\tb\r\n" is written as "a    b" followed by a
                        // line end.
                        if ( strReport[i] == '\n' )
                        {
                            sw.WriteLine();
                        }
                        else if ( strReport[i] == '\t' )
                        {
                            sw.Write( "    " );
                        }
                        else if ( strReport[i] >= '\x20' && strReport[i] <= '\x7a' )
                        {
                            sw.Write( strReport[i] );
                        }
                    }

                    // Closing the writer flushes its buffer to the file before the stream itself
                    // is closed.
                    sw.Close();
                    fs.Close();
                }

                if ( bViewReport )
                {
                    // Show is non-modal, so Process goes on to printing and returns while the
                    // window stays open. ShowInTaskbar lets this ownerless window be found again.
                    CReportForm rrForm = new CReportForm( null, "CAS Configuration Report", strReport, false );
                    rrForm.ShowInTaskbar = true;
                    rrForm.Show();
               }

                if ( bPrintReport == true )
                {
                    reports.PrintReport( "CAS Configuration Report", strReport );
                }

            }
            catch ( Exception e )
            {
                display( "Exception Caught!\n\n" +
                    "Please copy this information and report this incident to Contoso Engineering.\n\n" +
                    e.ToString(), iIndentLevel+1 );
                iErrors++;
            }

            return iErrors;
        }

        #endregion

        #region Other

        /// <summary>
        /// Returns 1 when the destination is an empty string or a directory that does not exist,
        /// reporting the reason through display, and returns 0 otherwise. An exception raised
        /// during the check is shown in an error message box instead of through display.
        /// </summary>
        private int ValidateDestination( string strDestination, MessageDisplayer2 display, int iIndentLevel )
        {
            int iErrors = 0;

            try
            {
                if ( strDestination == "" )
                {
                    display( "ERROR: This action can not be run as a starting or ending action. Processing terminated.", iIndentLevel );
                    iErrors++;
                    return iErrors;
                }

                DirectoryInfo dir = new DirectoryInfo( strDestination );

                if ( !dir.Exists )
                {
                    display( "ERROR: Destination directory: " + strDestination + " does not exist! Verify directory has been processed. Processing terminated.", iIndentLevel );
                    iErrors++;
                    return iErrors;
                }
            }
            catch ( Exception e )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Engineering.\n\n" +
                    e.Message + "\n" + e.StackTrace, "Exception Caught.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            return iErrors;
        }

        #endregion
    }
}
