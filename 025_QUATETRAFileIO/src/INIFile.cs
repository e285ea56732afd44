/*
 * Reads string values from an INI file through the Win32 GetPrivateProfileString call, using the
 * file path given at construction.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QUATETRA.FileIO
{
    public class INIFile
    {
        #region Dll functions
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);
        #endregion

        private string m_strPath = String.Empty;
        public INIFile(string path) {
            m_strPath = path;
        }

        public string ReadValue(string section, string key, string defaultValue) {
            StringBuilder sb = new StringBuilder(255);
            // The buffer holds 255 characters including the terminating null, so longer values
            // come back cut short; a missing key yields defaultValue.
            GetPrivateProfileString(section, key, defaultValue, sb, 255, m_strPath);
            return sb.ToString();
        }
    }
}
