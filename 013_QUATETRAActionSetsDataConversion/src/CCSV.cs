/*
 * Exports processed .001 data files to CSV after converting their samples from system units to
 * user units. Process scans every *.001 file in the destination directory. Execute instead walks
 * the calculations of the calcset named by the "CalcSet" property and reads only the files whose
 * names it builds from each calculation's name or alias and the wired signal alias. Both paths
 * choose units the same way and pass ExportToCSV the first block of the file's angle file, or of
 * the file itself when it has no valid angle file. Both show unexpected exceptions in a message
 * box rather than rethrowing them. Process returns an error count, while Execute records problems
 * in LastError.
 */
using System;
using System.Windows.Forms;
using System.IO;

using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.FileIO;
using QUATETRA.Wiring;
using QUATETRA.Configuration;

namespace QUATETRA.ActionSets.DataConversion
{
    /// <summary>
    /// Single-instance action, since AllowMultiple is false. This constructor adds no properties,
    /// yet Execute looks up a "CalcSet" property by name.
    /// </summary>
    public class CCSV : CAction
    {
        public CCSV()
        {
            Name = "Data Conversion - CSV";
            AllowMultiple = false;
        }

        /// <summary>
        /// Returns false only when the chosen units are "deg", the file's Processed field is "RAW"
        /// and it has no valid angle file; in every other case it returns true. User units are
        /// chosen over vertical units whenever the user units name is valid.
        /// </summary>
        public bool ConvertUnits(CCASDataFile file)
        {
            bool bRetVal = true;

            //- Get user units.
            string strUnits;
            if (file.UserUnits.ValidName)
            {
                strUnits = file.UserUnits.Name;
            }
            else
            {
                strUnits = file.VertUnits.Name;
            }

            //- Angle conversion.
            if ((strUnits == "deg") && (file.Processed == "RAW") && !file.ValidAngleFile)
            {
                // Raw degree data without an angle file is left in system units.
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns the running error count, made of base validation errors plus destination errors.
        /// It returns early as soon as the destination check fails or the configuration can't be
        /// loaded. Files that ReadEx rejects are skipped and add no error.
        /// </summary>
        public override int Process(string strSource, string strConfiguration, string strCalculationSet, CFilterCollection calculationSets, string strDestination, CCalculations calculations, CUnits units, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            try
            {
                //- Validate arguments.
                iErrors += base.Process(strSource,
                                        strConfiguration,
                                        strCalculationSet,
                                        calculationSets,
                                        strDestination,
                                        calculations,
                                        units,
                                        display,
                                        iIndentLevel);

                //- Validate destination, used if this action is stand alone.
                int iRetVal = ValidateDestination(strDestination,
                                                  display,
                                                  iIndentLevel + 1);

                iErrors += iRetVal;

                // Stops before the directory scan below, which would throw on an empty or missing
                // destination.
                if (iRetVal > 0)
                {
                    return iErrors;
                }

                //- No calcset was provided, using parameters from config file.
                if (strConfiguration == "Default")
                {
                    // The literal "Default" maps to a configuration file inside the destination.
                    // Because the name is appended directly, the destination must end with a path
                    // separator; for example "C:\run\" gives "C:\run\cas.CASConfiguration.xml".
                    strConfiguration = strDestination + "cas.CASConfiguration.xml";
                }

                //- Attempt to load configuration file.
                CCASConfiguration cfg = new CCASConfiguration();
                // A configuration that fails to load counts as one error and ends processing
                // before any file is exported.
                if (!cfg.Load(strConfiguration))
                {
                    display(string.Format("ERROR: Unable to load configuration: {0}",
                                          strConfiguration),
                                          iIndentLevel + 1);

                    iErrors++;

                    return iErrors;
                }

                //- Process all files in destination directory.
                DirectoryInfo dirInfo = new DirectoryInfo(strDestination);
                // Only files ending in .001 are exported, and each output name drops that
                // extension; for example "a.b.001" is handed to ExportToCSV as "a.b".
                foreach (FileInfo fileInfo in dirInfo.GetFiles("*.001"))
                {
                    CCASDataFile file = new CCASDataFile();

                    // A file that ReadEx rejects is skipped without raising the error count.
                    if (file.ReadEx(fileInfo.FullName))
                    {
                        //- Get user units.
                        string strUnits;
                        if (file.UserUnits.ValidName)
                        {
                            strUnits = file.UserUnits.Name;
                        }
                        else
                        {
                            strUnits = file.VertUnits.Name;
                        }

                        //- If user units is corrupted the only time it matters is if you are expecting angles to convert.
                        bool bConvert = ConvertUnits(file);

                        //- Convert to user units.
                        for (int i = 0; i < file.DataBin.Length; i++)
                        {
                            for (int j = 0; j < file.DataBin[i].Length; j++)
                            {
                                double value = file.DataBin[i][j];

                                if (bConvert)
                                {
                                    value = units.ConvertSystemToUser(value, strUnits);
                                }
                                // The converted double is narrowed back to float because that is
                                // the type DataBin stores.
                                file.DataBin[i][j] = (float)value;
                            }
                        }

                        //- Create angle file.
                        CCASDataFile fileAngle = new CCASDataFile();

                        // AngleFile is read relative to the destination directory, because its
                        // name is appended to strDestination.
                        if (file.ValidAngleFile)
                        {
                            fileAngle.ReadEx(strDestination + file.AngleFile);
                        }

                        //- Export the indicated database file to CSV.
                        string strNameOut = fileInfo.FullName.Replace(".001", "");

                        // A valid angle file supplies the first block passed to ExportToCSV. Its
                        // samples are not unit-converted, unlike those of the file itself.
                        if (file.ValidAngleFile)
                        {
                            file.ExportToCSV(strNameOut, fileAngle.DataBin[0]);
                        }
                        else
                        {
                            file.ExportToCSV(strNameOut, file.DataBin[0]);
                        }
                    }
                }

                //- Since no calcset was specified, we are going to process all indicated database files.                  
                return iErrors;
            }
            catch (Exception ex)
            {
                // The exception is shown in a dialog but not counted, so the method returns only
                // the errors gathered before it.
                MessageBox.Show("Please copy this information and report this incident to Northwind Engineering Group.\n\n" + ex.Message + "\n" + ex.StackTrace
                    , "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return iErrors;
        }

        /// <summary>
        /// Returns 1 when the destination is empty or names a directory that doesn't exist, and 0
        /// otherwise. The message treats an empty destination as the action being placed first or
        /// last.
        /// </summary>
        private int ValidateDestination(string strDestination, MessageDisplayer2 display, int iIndentLevel)
        {
            int iErrors = 0;

            if (strDestination == "")
            {
                display(string.Format("ERROR: This action can not be run as a starting or ending action. Processing terminated."),
                        iIndentLevel);

                iErrors++;

                return iErrors;
            }

            //- Make sure directory exists.
            DirectoryInfo dirInfoOut = new DirectoryInfo(strDestination);
            if (!dirInfoOut.Exists)
            {
                display("ERROR: Destination directory: " + strDestination + " does not exist! Verify directory has been processed. Processing terminated.",
                        iIndentLevel);

                iErrors++;

                return iErrors;
            }

            return iErrors;
        }

        /// <summary>
        /// Unlike Process, this converts every sample without the raw-degree check in ConvertUnits.
        /// It also reads Destination, Filters, Units and CASConfiguration from members instead of
        /// taking them as parameters.
        /// </summary>
        public override bool Execute()
        {
            try
            {
                //- Get hold of the calcset property.
                CActionProperty propCalcSet = Properties.Find("CalcSet");
                if (propCalcSet == null)
                {
                    LastError = "Unable to find property: \"CalcSet\"";
                    return false;
                }

                // An empty CalcSet value means nothing has been chosen to convert.
                if (propCalcSet.Value == "")
                {
                    LastError = "No files Selected to convert.";
                    return false;
                }

                //- Find calcset matching the calcset property.
                CFilter filter = Filters.Find(propCalcSet.Value);
                if (filter == null)
                {
                    LastError = "Unable to load CalcSet: " + propCalcSet.Value;

                    return false;
                }

                //- Process calculations.
                for (int i = 0; i < filter.Calculations.Count; i++)
                {
                    CCalculation calc = filter.Calculations[i];

                    // Each input signal of each calculation maps to at most one file.
                    for (int j = 0; j < calc.InputSignals.Count; j++)
                    {
                        string strSignal = calc.InputSignals[j].ToString();
                        string strType;
                        //- Get signal alias for input.
                        CCalculationAlias aliasTest = CalculationsComponent.Alias.Find(calc.Name);
                        if (aliasTest == null)
                        {
                            strType = calc.Name;
                        }
                        else
                        {
                            //- Save the alias and use it.
                            calc.Alias = aliasTest.Alias;
                            strType = calc.Alias;
                        }

                        // Signals without a wire in the configuration's wiring are skipped. For a
                        // wired signal the file name is type.alias.001; for example type "IMEP"
                        // and wire alias "Cyl1" give Destination + "IMEP.Cyl1.001".
                        CWire wire = CASConfiguration.Wiring.Wires.Find(strSignal);
                        if (wire != null)
                        {
                            strSignal = wire.Alias;

                            CCASDataFile file = new CCASDataFile();
                            // Destination is concatenated directly, so it must end with a
                            // separator. Files that can't be read are skipped without setting
                            // LastError.
                            if (file.ReadEx(Destination + strType + "." + strSignal + ".001"))
                            {
                                //- Get user units.
                                string strUnits;
                                if (file.UserUnits.ValidName)
                                {
                                    strUnits = file.UserUnits.Name;
                                }
                                else
                                {
                                    strUnits = file.VertUnits.Name;
                                }

                                //- Convert to user units.
                                for (int ix = 0; ix < file.DataBin.Length; ix++)
                                {
                                    for (int jx = 0; jx < file.DataBin[ix].Length; jx++)
                                    {
                                        double value = file.DataBin[ix][jx];

                                        // Every sample is converted, including raw degree data
                                        // that Process would leave unchanged.
                                        value = Units.ConvertSystemToUser(value, strUnits);

                                        file.DataBin[ix][jx] = (float)value;
                                    }
                                }

                                //- Create angle file.
                                CCASDataFile fileAngle = new CCASDataFile();

                                if (file.ValidAngleFile)
                                {
                                    fileAngle.ReadEx(Destination + file.AngleFile);
                                }

                                //- Export the indicated database file to CSV.
                                string strNameOut = Destination + strType + "." + strSignal;

                                // Without a valid angle file fileAngle was never read, so the
                                // file's own first block is used instead.
                                file.ExportToCSV(strNameOut
                                                    , file.ValidAngleFile ? fileAngle.DataBin[0] : file.DataBin[0]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only displayed, so execution falls through to the true return
                // below.
                System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Engineering Group.\n\n" + ex.Message + "\n" + ex.StackTrace
                    , "Exception Caught.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // True is returned even when no file was found or converted.
            return true;
        }
    }
}
