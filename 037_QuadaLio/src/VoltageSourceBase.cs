/*
 * Holds the name, owning form and GPIB driver shared by the voltage-source device classes, and
 * supplies their common open, close, progress and text helpers. The one-argument WriteCommand
 * forwards to the virtual two-argument form, so it reaches each device's override. The base
 * version of that form sends nothing and returns false with an empty reply.
 */
using System;
using System.Windows.Forms;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public class VoltageSourceBase
    {
        protected string MyName;
        protected ProductionTestForm MyParent;
        protected NI4882DriverInterface TheGPIBDriver;
        protected bool bAmIOpened;

        public VoltageSourceBase(string strName, ProductionTestForm Parent)
        {
            MyName = strName;
            TheGPIBDriver = new NI4882DriverInterface(Parent);
            MyParent = Parent;
            bAmIOpened = false;
        }

        public string Name
        {
            get { return MyName; }
        }

        public void UpdateProgress(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, -1, Level, null);
        }

        /// <summary>
        /// Turns the two-character text sequences \n and \r into real line feed and carriage return
        /// characters, so a command string can carry terminators as plain text.
        /// </summary>
        public string ReplaceCommonEscapeSequences(string s)
        {
            return (s.Replace(@"\n", "\n").Replace(@"\r", "\r"));
        }

        /// <summary>
        /// Removes every carriage return and line feed, so a reply ending in CR LF can be compared
        /// directly with an expected string.
        /// </summary>
        public string InsertCommonEscapeSequences(string s)
        {
            return (s.Replace("\n", "").Replace("\r", ""));
        }

        public bool IsDeviceOpened
        {
            set
            {
                bAmIOpened = value;
            }

            get
            {
                return bAmIOpened;
            }
        }
       
        /// <summary>
        /// Sets IsDeviceOpened from the driver's result, so a failed open also clears a flag that
        /// was previously true.
        /// </summary>
        public bool Open(int BoardId, byte PrimaryAddress)
        {
            IsDeviceOpened = TheGPIBDriver.Open(BoardId, PrimaryAddress);
            if (!IsDeviceOpened)
            {
                UpdateProgress(string.Format("The {0} voltage source cannot be opened, verify the NI 4882 Driver is installed!", Name), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }
            return IsDeviceOpened;
        }

        public void Close()
        {
            TheGPIBDriver.Close();
            IsDeviceOpened = false;
        }

        public bool WriteCommand(string strCommand)
        {
            string strResponse;
            return WriteCommand(strCommand, out strResponse);
        }

        public virtual bool WriteCommand(string strCommand, out string strResponse)
        {
            strResponse = string.Empty;
            return false;
        }
    }
}
