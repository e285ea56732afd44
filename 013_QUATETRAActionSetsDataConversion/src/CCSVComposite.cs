/*
 * Merges every .001 file in the destination directory into one CSV file, with one column per file.
 * Process first reads only the headers to split files into a data list and an angle list, track
 * the longest record length and take the first valid test comment and time stamp. It then reads
 * each file in full, converts it to user units and lays its blocks end to end in one float array
 * per column. Data columns come first and angle columns after them, each group sorted by full
 * path, and the name and unit rows follow the same order. Errors are counted and returned, and
 * exceptions are reported through the display delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.Units;
using QUATETRA.FileIO;
using QUATETRA.Wiring;

namespace QUATETRA.ActionSets.DataConversion
{
    /// <summary>
    /// Single-instance action whose only added property is the output file name.
    /// </summary>
    public class CCSVComposite : CAction
    {
        public CCSVComposite()
        {
            Name = "Data Conversion - CSV Composite";
            AllowMultiple = false;

            //- Add file name property.
            Properties.Add(new CFileNameProperty());
        }

        /// <summary>
        /// Returns the error count. A missing file name property costs one error but processing
        /// carries on with Data.csv, while a missing destination directory ends processing.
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

                //- Get hold of the file name property.
                string strFileOut;
                CActionProperty propFileName = Properties.Find("File Name");
                if (propFileName == null)
                {
                    display(string.Format("ERROR: Unable to find file name property. Using default value: Data.csv"),
                            iIndentLevel + 1);

                    iErrors++;

                    strFileOut = "Data.csv";
                }
                else
                {
                    strFileOut = propFileName.Value;
                }

                //- Append slash to destination.
                if (!strDestination.EndsWith("\\"))
                {
                    // The added backslash lets strDestination + strFileOut form a path inside the
                    // directory; for example "C:\out" becomes "C:\out\" and the output
                    // "C:\out\Data.csv".
                    strDestination += "\\";
                }

                //- Validate destination.
                DirectoryInfo dirInfo = new DirectoryInfo(strDestination);
                if (!dirInfo.Exists)
                {
                    display(string.Format("ERROR: Destination directory does not exist."),
                            iIndentLevel + 1);

                    iErrors++;

                    return iErrors;
                }

                //- Get hold of all files with .001 extension.
                FileInfo[] afileInfo = dirInfo.GetFiles("*.001");

                //- Lists of data files and angle files.
                ArrayList alData = new ArrayList();
                ArrayList alAngles = new ArrayList();

                //- Get some header information.
                bool bFirstTestComment = true;
                bool bFirstTimeStamp = true;
                string strTestComment = "";
                string strTimeStamp = "";
                int iMaxLength = 0;

                for (int i = 0; i < afileInfo.Length; i++)
                {
                    CCASDataFile file = new CCASDataFile();


                    // Only the header is read at this stage. A file whose header fails is counted
                    // as an error and left out of both lists, so it gets no column.
                    if (!file.LoadHeader(afileInfo[i].FullName))
                    {
                        display(string.Format("ERROR: Unable to reader file header for {0}",
                                              afileInfo[i].FullName),
                                              iIndentLevel + 1);

                        iErrors++;

                        continue;
                    }

                    //- Filter out angle files, these should be in the scope definition.
                    if (file.ValidBlockSize && (file.BlockSize == 1))
                    {
                        // Reaching here needs a valid block size of exactly 1. A file that also
                        // has a valid record length counts as data; every other file, including
                        // those from the outer else, is treated as an angle file.
                        if (file.ValidRecordLength)
                        {
                            //- Add non angle files to an array list.
                            alData.Add(afileInfo[i].FullName);
                        }
                        else
                        {
                            alAngles.Add(afileInfo[i].FullName);
                        }
                    }
                    else
                    {
                        alAngles.Add(afileInfo[i].FullName);
                    }

                    // iMaxLength sets the number of data rows, taken as the longest valid record
                    // length across both lists; for example lengths 720 and 1440 give 1440 rows.
                    if (file.ValidRecordLength)
                    {
                        if (file.RecordLength > iMaxLength)
                        {
                            iMaxLength = (int)file.RecordLength;
                        }
                    }

                    // Only the first file with a valid test comment supplies the header value and
                    // later ones are ignored; the time stamp below works the same way.
                    if (bFirstTestComment)
                    {
                        if (file.ValidTestComment)
                        {
                            strTestComment = file.TestComment;
                            bFirstTestComment = false;
                        }
                    }

                    if (bFirstTimeStamp)
                    {
                        if (file.ValidTimeStamp)
                        {
                            strTimeStamp = file.TimeStamp;
                            bFirstTimeStamp = false;
                        }
                    }
                }

                //- Sort to get rid of any weirdness if needed.
                alData.Sort();
                // Sorting by full path fixes the column order, whatever order GetFiles returned.
                alAngles.Sort();

                //- Create an array list to hold the unit strings.
                ArrayList alUnits = new ArrayList();
                // Holds one column array per listed file. iIndex fills data columns first and
                // angle columns after, and alUnits is appended in that same order, so names, units
                // and values line up.
                float[][] afData = new float[alData.Count + alAngles.Count][];

                //- Read all data files.
                int iIndex = 0;
                for (int i = 0; i < alData.Count; i++)
                {
                    CCASDataFile file = new CCASDataFile();

                    file.ReadEx(alData[i].ToString());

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
                    alUnits.Add(strUnits);

                    //- Convert to user units.
                    for (int j = 0; j < file.DataBin.Length; j++)
                    {
                        for (int k = 0; k < file.DataBin[j].Length; k++)
                        {
                            // Data columns are always converted from system to user units.
                            file.DataBin[j][k] = (float)units.ConvertSystemToUser((double)file.DataBin[j][k], strUnits);
                        }
                    }

                    //- Now that I have the data.
                    afData[iIndex] = new float[(int)file.RecordLength];

                    //- Pump the data into the complete array of floats.
                    for (int j = 0; j < file.DataBin.Length; j++)
                    {
                        // Block j starts at offset j * BlockSize, so the blocks are laid end to
                        // end; for example with a block size of 360, block 2 starts at index 720.
                        file.DataBin[j].CopyTo(afData[iIndex], j * file.BlockSize);
                    }

                    iIndex++;
                }

                for (int i = 0; i < alAngles.Count; i++)
                {
                    CCASDataFile file = new CCASDataFile();

                    file.ReadEx(alAngles[i].ToString());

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
                    alUnits.Add(strUnits);

                    //- Angle conversion.
                    //- Convert to user units.
                    for (int j = 0; j < file.DataBin.Length; j++)
                    {
                        for (int k = 0; k < file.DataBin[j].Length; k++)
                        {
                            // Angle columns in degrees are kept as stored, and any other unit goes
                            // through the same conversion as data columns.
                            if (strUnits == "deg")
                            {
                                file.DataBin[j][k] = (float)file.DataBin[j][k];
                            }
                            else
                            {
                                file.DataBin[j][k] = (float)units.ConvertSystemToUser((double)file.DataBin[j][k], strUnits);
                            }
                        }
                    }

                    //- Now that I have the data.
                    afData[iIndex] = new float[(int)file.RecordLength];

                    //- Pump the data into the complete array of floats.
                    for (int j = 0; j < file.DataBin.Length; j++)
                    {
                        file.DataBin[j].CopyTo(afData[iIndex], j * file.BlockSize);
                    }

                    iIndex++;
                }

                //- Write array to a .csv file, one column per 001 file.
                FileStream fs = new FileStream(strDestination + strFileOut, FileMode.Create);
                // FileMode.Create above overwrites any earlier output of the same name. Closing sw
                // at the end flushes the buffered text to the file.
                StreamWriter sw = new StreamWriter(fs);

                //- Write out data path.
                sw.WriteLine("Data Path:, " + strDestination);

                //- Write out test label.
                sw.WriteLine("Test Label:");

                //- Write out test comment.
                sw.WriteLine("Test Comment:, " + strTestComment);

                //- Write out timestamp.
                sw.WriteLine("Time Stamp:, " + strTimeStamp);

                //- Write out signal names.
                for (int i = 0; i < alData.Count; i++)
                {
                    //- Get test name from file.
                    strFileOut = alData[i].ToString();
                    // strFileOut is reused here for the column name: the text after the last
                    // backslash with ".001" removed; for example "C:\out\Eng.P1.001" gives
                    // "Eng.P1".
                    strFileOut = strFileOut.Substring(strFileOut.LastIndexOf("\\") + 1);
                    strFileOut = strFileOut.Replace(".001", "");

                    sw.Write(strFileOut);
                    // Every name, the last included, is followed by ", ", so the row ends with a
                    // trailing separator.
                    sw.Write(", ");
                }

                for (int i = 0; i < alAngles.Count; i++)
                {
                    //- Get test name from file.
                    strFileOut = alAngles[i].ToString();
                    strFileOut = strFileOut.Substring(strFileOut.LastIndexOf("\\") + 1);
                    strFileOut = strFileOut.Replace(".001", "");

                    sw.Write(strFileOut);

                    sw.Write(", ");
                }

                sw.WriteLine();

                //- Write out simple keys.
                for (int i = 0; i < alUnits.Count; i++)
                {
                    // alUnits has one entry per column in the same order as the names, which gives
                    // a units row under the signal-name row.
                    sw.Write(alUnits[i].ToString());
                    sw.Write(", ");
                }

                sw.WriteLine();

                //- Write out data for all files to a csv file.
                for (int i = 0; i < iMaxLength; i++)
                {
                    // A column shorter than the current row leaves its cell empty but still writes
                    // the comma, so later columns stay aligned; for example a 720-sample column is
                    // blank from the 721st row on.
                    for (int j = 0; j < afData.Length; j++)
                    {
                        if (i < afData[j].Length)
                        {
                            // Invariant culture keeps a period as the decimal mark, so it never
                            // clashes with the comma separator.
                            sw.Write(afData[j][i].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                        sw.Write(",");
                    }
                    sw.WriteLine();
                }

                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // The full ex.ToString() text goes to display, and the exception counts as one
                // error.
                display(string.Format("Exception Caught!\n\nPlease copy this information and report this incident to Northwind Engineering Group.\n\n{0}\n", ex.ToString()),
                        iIndentLevel);

                iErrors++;
            }

            return iErrors;
        }
    }
}
