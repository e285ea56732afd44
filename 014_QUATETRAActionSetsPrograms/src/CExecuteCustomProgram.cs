/*
 * Runs an external program as a configurable action. After the base processing, it reads the
 * executable, parameters and pause properties by name and checks that the executable exists. It
 * then substitutes the source and destination directories into the parameters, starts the process
 * and optionally waits for it. Each problem adds to a running error count that is returned. A bad
 * executable stops processing at once, while a missing parameters or pause property is only
 * counted.
 */
using System;
using QUATETRA.Calculations;
using QUATETRA.Filters;
using QUATETRA.Units;
using System.IO;
using System.Diagnostics;

namespace QUATETRA.ActionSets.Programs
{
    public class CExecuteCustomProgram : CAction
    {
        /// <summary>
        /// Registers the three properties that Process later finds by name, so their names must
        /// match the lookups there.
        /// </summary>
        public CExecuteCustomProgram()
        {
            Name = "Execute Custom Program";
            AllowMultiple = true;

            Properties.Add(new CExecutableProperty());
            Properties.Add(new CCommandLineParametersProperty());
            Properties.Add(new CPauseUntilCompleteProperty());
        }

        public override int Process(string strSource, string strConfiguration, string strCalculationSet, CFilterCollection calculationSets, string strDestination, CCalculations calculations, CUnits units, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;
			// Errors from the shared base processing start the count, and each later check adds
			// one per problem.
			iError += base.Process(strSource, strConfiguration, strCalculationSet, calculationSets, strDestination, calculations, units, display, iIndentLevel);

            string strExecutable = "";
            string strParameters = "";
            CActionProperty oProperty = null;

            //Executable
            oProperty = Properties.Find("Executable");

            if (oProperty == null)
            {
                display("ERROR: \"Executable\" property is unavailable. Processing terminated.", iIndentLevel + 1);
                iError++;

                return iError;
            }
            else
            {
                strExecutable = oProperty.Value;
                
                // An empty value or the default "Browse..." placeholder means no file was chosen.
                if (strExecutable == "" || strExecutable == "Browse...")
                {
                    display("ERROR: \"Executable\" property is not set to a valid file. Processing terminated.", iIndentLevel + 1);
                    iError++;

                    return iError;
                }

                // A relative path resolves against the current working directory.
                FileInfo oFile = new FileInfo(strExecutable);

                if(!oFile.Exists)
                {
                    display("ERROR: \"" + strExecutable + "\" was not found. Processing terminated.", iIndentLevel + 1);
                    iError++;

                    return iError;
                }
            }


            //Command Line Parameters
            oProperty = Properties.Find("Command Line Parameters");

            // A missing parameters property is counted as an error, but the program still runs
            // with an empty argument string.
            if (oProperty == null)
            {
                display("ERROR: \"Command Line Parameters\" property is unavailable. No parameters will be passed.", iIndentLevel + 1);
                iError++;
            }
            else
            {
                // The whole argument string is lowercased here, so the replacements below only
                // need to match the tokens in lowercase.
                strParameters = oProperty.Value.ToLower();
            }

            if (strParameters.ToLower().IndexOf("%procdir%") >= 0)
            {
                // For example, "-in %PROCDIR%" with source C:\Data becomes "-in C:\Data": the
                // paths keep their case, are not quoted, and take this system's separator, since
                // under Mono a backslash would join the path to the argument after it.
                strParameters = strParameters.Replace("%procdir%", strSource.Replace('\\', Path.DirectorySeparatorChar));
            }

            // Same substitution for the destination directory: for example, %DESTDIR% with
            // destination C:\Out becomes C:\Out.
            if (strParameters.ToLower().IndexOf("%destdir%") >= 0)
            {
                strParameters = strParameters.Replace("%destdir%", strDestination.Replace('\\', Path.DirectorySeparatorChar));
            }


            //Pause until complete
            oProperty = Properties.Find(new CPauseUntilCompleteProperty().Name);

            bool bPause = false;

            if (oProperty == null)
            {
                display("ERROR: \"Pause until complete\" property is unavailable. Processing will continue.", iIndentLevel + 1);
                iError++;
            }
            else
            {
                // Accepts "1" or "true" in any case; the default "False" means the action does not
                // wait for the program.
                bPause = ((oProperty.Value == "1") || (oProperty.Value.ToLower() == "true"));
            }


            // Launches the file with the arguments as a single string; the exit code is not
            // inspected.
            System.Diagnostics.Process oProcess = System.Diagnostics.Process.Start(strExecutable, strParameters);

            if (bPause)
            {
                // Blocks until the program exits, so this action returns only after the program
                // has finished.
                oProcess.WaitForExit();
            }

            return iError;
        }

    }
}
