/*
 * Reads and writes single key values in an INI file through the Windows private-profile API,
 * resolving the file name against the process's current working directory rather than the
 * program's folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace QuadaLio
{
    public class Ini
    {
        #region DLL Function Import

        [DllImport("KERNEL32.DLL", EntryPoint= "GetPrivateProfileStringW",CallingConvention= CallingConvention.StdCall, SetLastError=true, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
                                                          string lpDefault, string lpReturnString,
                                                          int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint="WritePrivateProfileStringW",CallingConvention= CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling=true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName,
                                                            string lpString, string lpFilename);
        #endregion

        public Ini()
	    {
	    }

        #region Public Functions

        /// <summary>
        /// Passes a 1024-character buffer to the API and returns its text up to the first NUL
        /// character; defaultValue is used when the section or key is absent.
        /// </summary>
        public string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            string temp = new string(' ', 1024);

            string iniFilePath = Directory.GetCurrentDirectory() + @"\" + iniFile;
            GetPrivateProfileString(category, key, defaultValue, temp, 1024, iniFilePath);
            return temp.Split('\0')[0];
        }

        /// <summary>
        /// Returns the Win32 result: nonzero on success, zero on failure.
        /// </summary>
        public int SetIniFileString(string iniFile, string category, string key, string Value)
        {
            string iniFilePath = Directory.GetCurrentDirectory() + @"\" + iniFile;

            return WritePrivateProfileString(category, key, Value, iniFilePath);
        }
        #endregion
    }
}
