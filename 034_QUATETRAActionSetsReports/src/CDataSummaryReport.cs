/*
 * Produces the data summary report for a CAS configuration and, according to its action
 * properties, writes it as datasum.rpt, views it, prints it and writes a separate CSV version as
 * datasum.csv, all in the destination directory. Process takes the base action's error count and
 * checks the destination through ValidateDestination. It then reads four output switches and two
 * switches that shape the content, and resolves and loads the configuration. Finally it hands the
 * loaded configuration, the ACAP and lump-sum flags, the calculations and the units to the
 * calculation-side report class. Each problem found adds to the returned error count.
 */
using System;
using System.Windows.Forms;
using System.IO;
using QUATETRA.Configuration;
using QUATETRA.Common;
using QUATETRA.Reports;
using QUATETRA.Units;
using QUATETRA.Filters;
using QUATETRA.Calculations;

namespace QUATETRA.ActionSets.Reports
{
    /// <summary>
    /// Report action with six switches. By the property defaults, Create and CSV output start on,
    /// while Print, View, lump sums and ACAP naming start off.
    /// </summary>
    public class CDataSummaryReport : CAction
    {
        /// <summary>
        /// Registers the properties that Process later looks up by their Name strings. An exception
        /// while adding them is shown in a message box instead of being thrown from the
        /// constructor.
        /// </summary>
        public CDataSummaryReport()
        {
            try
            {
                Name = "Data Summary Report";
                AllowMultiple = false;
                Properties.Add( new CCreateReportProperty() );
                Properties.Add( new CPrintReportProperty() );
                Properties.Add( new CViewReportProperty() );
                Properties.Add( new CUseACAPNamingConventionsProperty() );
                Properties.Add( new CCalculateLumpSumsProperty() );
                Properties.Add( new CCreateCSVReportProperty() );
            }
            catch ( Exception e )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Engineering.\n\n" +
                    e.Message + "\n" + e.StackTrace, "Exception Caught.", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        #region CAction

        /// <summary>
        /// Returns the number of reported errors, starting from the count base.Process returns. An
        /// exception in any step below is shown in an error message box instead of through display.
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
                // below depends on it, so the action returns at once.
                int success = ValidateDestination( strDestination, display, iIndentLevel+1 );
                iErrors += success;

                if ( success > 0 )
                {
                    return iErrors;
                }

                CActionProperty property = null;
                
                // Grab Properties
                bool bCreateReport = true;
                // A missing property counts as an error and is replaced by a fallback: Create
                // falls back to on, and every other switch falls back to off. The lookup keys are
                // the same strings the property classes assign to Name.
                property = Properties.Find( "Create" );
                if ( property == null )
                {
                    display( "ERROR: \"Create\" property is unavailable. Report will be created.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    // Parsing is the reverse of the CAS report: only "0" or a case-insensitive
                    // "false" turns a switch off, and any other text turns it on. So "yes", "2"
                    // and even an empty string all mean on.
                    bCreateReport = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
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
                    bPrintReport = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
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
                    bViewReport = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
                }

                bool bCSVReport = false;
                property = Properties.Find( "Create separate CSV report" );
                if ( property == null )
                {
                    display( "ERROR: \"Create separate CSV report\" property is unavailable. CSV Report will not be generated.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    bCSVReport = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
                }

                // This test covers only the four output switches. Lump sums and ACAP naming change
                // the content, so they are read only once some output has been requested.
                if ( !bCreateReport && !bPrintReport && !bViewReport && !bCSVReport )
                {
                    display( "ERROR: No action taken, check the properties.", iIndentLevel+1 );
                    iErrors++;
                    return iErrors;
                }

                bool bCalcLumpSum = false;
                property = Properties.Find( "Calculate lump sums" );
                if ( property == null )
                {
                    display( "ERROR: \"Calculate lump sums\" property is unavailable. Lump sums will not be calculated.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    bCalcLumpSum = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
                }

                bool bACAP = false;
                // The ACAP and lump-sum flags are passed to both the text builder and the CSV
                // builder, so the two reports follow the same naming and totals.
                property = Properties.Find( "Use ACAP naming conventions" );
                if ( property == null )
                {
                    display( "ERROR: \"Use ACAP naming conventions\" property is unavailable. Standard naming convention will be used.", iIndentLevel+1 );
                    iErrors++;
                }
                else
                {
                    bACAP = ( property.Value == "0" || property.Value.ToLower() == "false" ) ? false : true;
                }

                // Done processing properties, process the action
                QUATETRA.Calculations.CDataSummaryReport calcSumReport = new QUATETRA.Calculations.CDataSummaryReport();

                // "Default" is replaced by the first file GetFiles returns matching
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
                // A failed load ends the action with one more error. The message puts the
                // destination in front of the configuration string.
                if ( !casConfig.Load( strConfiguration ) )
                {
                    display( "ERROR: Unable to load configuration: " + strDestination + "\\" + strConfiguration, iIndentLevel+1 );
                    iErrors++;
                    return iErrors;
                }
                // The text report is built before any output switch is tested, so it is produced
                // even when only the CSV output is on. The file, view and print steps all share
                // this one string.
                string result = calcSumReport.CreateDataSummaryReport( casConfig, strDestination, bACAP, bCalcLumpSum, 
                                                                        calculations, units );

                if ( bCreateReport == true )
                {
                    string strFileName = strDestination + "\\datasum.rpt";
                    // FileMode.Create overwrites any existing datasum.rpt in the destination.
                    FileStream fs = new FileStream( strFileName, FileMode.Create );
                    StreamWriter sw = new StreamWriter( fs );

                    // StreamWriter doesn't like '\n', '\b', '\t'.
                    for ( int i = 0; i < result.Length; i++ )
                    {
                        // Each newline becomes the writer's line terminator and each tab becomes
                        // four spaces. Only characters from space through 'z' are kept, so '\r'
                        // and characters such as '{' or '~' vanish from the file.
                        if ( result[i] == '\n' )
                        {
                            sw.WriteLine();
                        }
                        else if ( result[i] == '\t' )
                        {
                            sw.Write( "    " );
                        }
                        else if ( result[i] >= '\x20' && result[i] <= '\x7a' )
                        {
                            sw.Write( result[i] );
                        }
                    }
                    sw.Close();
                    fs.Close();
                }

                if ( bViewReport == true )
                {
                    // Viewing and then printing both go through the calculation-side report
                    // object, after the text file has been written.
                    calcSumReport.ViewReport( "Data Summary Report", result, false );
                }

                if ( bPrintReport == true )
                {
                    calcSumReport.PrintReport( "Data Summary Report", result );
                }

                if ( bCSVReport == true )
                {
                    // The CSV report is built separately from the text report, with its own call,
                    // and replaces any existing datasum.csv.
                    string strFileName = strDestination + "\\datasum.csv";
                    FileStream fs = new FileStream( strFileName, FileMode.Create );
                    StreamWriter sw = new StreamWriter( fs );

                    string strReport = calcSumReport.CreateCSVDataSummaryReport( casConfig, strDestination, bACAP, bCalcLumpSum, units );
                    // Unlike the text file, there is no branch for tabs here, so they are dropped
                    // along with the other control characters. Only newlines and characters from
                    // space through 'z' reach the file; for example, "a\tb,c" is written as
                    // "ab,c".
                    for ( int i = 0; i < strReport.Length; i++ )
                    {
                        if ( strReport[i] >= '\x20' && strReport[i] <= '\x7a' )
                        {
                            sw.Write( strReport[i] );
                        }
                        else if ( strReport[i] == '\n' )
                        {
                            sw.WriteLine();
                        }
                    }
                    // Closing the writer flushes its buffer before its stream is closed.
                    sw.Close();
                    fs.Close();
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

        #region Other

        /// <summary>
        /// Returns 1 when the destination is an empty string or names a directory that does not
        /// exist, reporting the reason through display, and returns 0 otherwise. An exception
        /// raised during the check is shown in an error message box.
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
