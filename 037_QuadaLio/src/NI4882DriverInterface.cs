/*
 * Wraps one NationalInstruments.NI4882 Device for a single instrument and reports every failure as
 * an error line on the owning ProductionTestForm instead of throwing. Open builds and clears the
 * device. Write, Read and WaitForRemote then work on it, returning false when it is null or a call
 * throws. Close and Dispose release it once, guarded by bIsDisposed, while the finalizer runs the
 * same path without touching the device.
 */
using System;
using NationalInstruments.NI4882;
using ProductionTestControlsLib;

namespace QuadaLio
{
    public class NI4882DriverInterface : IDisposable
    {
        #region Private Variables

        private Device TheNI4882Driver;

        private bool bIsDisposed;

        private ProductionTestForm MyParent;
        #endregion

        #region Public Functions

        public NI4882DriverInterface(ProductionTestForm Parent)
        { 
            MyParent = Parent;
        }

        /// <summary>
        /// The three overloads forward to ReportProgressItem with empty strings for unused fields;
        /// the two shorter ones pass -1 as the percentage.
        /// </summary>
        private void UpdateProgress(string strProgress, string strStatus, int PercentProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, PercentProgress, Level, null);
        }

        private void UpdateProgress(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, (-1), Level, null);
        }

        private void UpdateProgress(string strProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, string.Empty, string.Empty, string.Empty, string.Empty, (-1), Level, null);
        }

        /// <summary>
        /// Secondary address 0 is used, and Clear sends a device clear right after creation. Any
        /// exception is logged and turns into false, with the field reset to null so later calls do
        /// nothing.
        /// </summary>
        public bool Open(int BoardId, byte PrimaryAddress)
        {  
            try
            {
                TheNI4882Driver = new Device(BoardId, PrimaryAddress, 0);
                TheNI4882Driver.Clear();
            }
            catch (Exception Ex)
            {
                UpdateProgress("NI4882 open failed: " + Ex.Message, e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                TheNI4882Driver = null;
            }

            if (TheNI4882Driver == null)
            {
                return false;
            }
            return true;
        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Blocks until the device reports the Remote status or the driver times out; a timeout
        /// arrives as an exception and yields false.
        /// </summary>
        public bool WaitForRemote()
        {
            bool bDeviceSRQ = false;

            if (TheNI4882Driver != null)
            {
                try
                {
                    //Wait till the device is in remote state or until timeout error.
                    TheNI4882Driver.Wait(GpibStatusFlags.Remote);
                    bDeviceSRQ = true;
                }
                catch (Exception Ex)
                {
                    UpdateProgress("NI4882 wait for remote failed: " + Ex.Message, e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    bDeviceSRQ = false;
                }
            }
            return bDeviceSRQ;
        }

        public bool Write(string strCommand)
        {
            bool AllOkay = false;

            if (TheNI4882Driver != null)
            {
                try
                {
                    //Write command to device.
                    TheNI4882Driver.Write(strCommand);
                    AllOkay = true;
                }
                catch (Exception Ex)
                {
                    UpdateProgress("NI4882 write failed: " + Ex.Message, e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    AllOkay = false;
                }
            }
            return AllOkay; 
        }

        /// <summary>
        /// Sets line feed as the end-of-string character so ReadString stops at the first newline.
        /// On failure or with no device, strResponse is empty and the result is false.
        /// </summary>
        public bool Read(out string strResponse)
        {
            if (TheNI4882Driver != null)
            {
                try
                {
                    //Read response from device.
                    TheNI4882Driver.EndOfStringCharacter = 0x0A;
                    TheNI4882Driver.TerminateReadOnEndOfString = true;
                    strResponse = TheNI4882Driver.ReadString();
                    return true;
                }
                catch (Exception Ex)
                {
                    UpdateProgress("NI4882 read failed: " + Ex.Message, e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
            }
            strResponse = string.Empty;
            return false;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  //Calls to suppress finalization for this object.
        }

        /// <summary>
        /// With disposing false, as from the finalizer, only the flag is set and the managed device
        /// is left alone. Errors while disposing the device are shown in a message box rather than
        /// thrown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.bIsDisposed)
            {
                if (disposing)
                {
                    if (TheNI4882Driver != null)
                    {
                        try
                        {
                            TheNI4882Driver.Dispose();
                        }
                        catch (Exception Ex)
                        {
                            System.Windows.Forms.MessageBox.Show(Ex.Message, "NI4882Device");
                        }
                    }
                }
                this.bIsDisposed = true;
            }
        }

        ~NI4882DriverInterface()
        {
            Dispose(false);
        }
        #endregion
    }
}
