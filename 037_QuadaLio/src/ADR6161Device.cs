/*
 * Drives one GPIB voltage source through the shared VoltageSourceBase plumbing.
 * SetCalibratorOperational must run first: it confirms the instrument's identity with an *IDN?
 * query and then turns the output on. After that, SetDCVoltage sends a D<volts>V command and
 * blocks while the output changes. All traffic goes through the WriteCommand override, which
 * writes, pauses 500 ms, and reads a reply only for queries.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public class ADR6161Device : VoltageSourceBase, IVoltageSource
    {
        public ADR6161Device(ProductionTestForm Parent)
            : base(eVOLTAGE_SOURCE_MODEL.ADR6161.ToString(), Parent)
        {
            TheGPIBDriver = new NI4882DriverInterface(Parent);
            MyParent = Parent;
        }

        public bool SetCalibratorOperational()
        {
            bool bRet;
            string strResponse;

            bRet = WriteCommand("*IDN?", out strResponse);
            if (!bRet)
            {
                return bRet;
            }

            // The reply only has to contain the expected maker and model text, so extra fields
            // after it do not matter. A reachable but different instrument is reported the same
            // way as an unreachable one.
            if (!strResponse.Contains("ADVANTEST,R6161"))
            {
                UpdateProgress(string.Format("The {0} voltage source is unreachable, verify the unit is turned on?", Name), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            /* turn its output ON */
            bRet = WriteCommand("OP,E");
            if (!bRet)
            {
                return bRet;
            }

            return true;
        }

        public bool SetCalibratorStandby()
        {
            bool bRet;

            bRet = WriteCommand("SB,H");
            return bRet;
        }

        public bool SetDCVoltage(double Voltage, int AddtionalDelay = 1000)
        {
            bool bRet;

            // The voltage is formatted with the invariant culture, so the decimal separator
            // is always a point.
            bRet = WriteCommand(string.Format(CultureInfo.InvariantCulture, "D{0}V", Voltage));

            // The waits run even when the write failed; with the default AddtionalDelay the call
            // blocks 2000 ms in total.
            Thread.Sleep(1000);
            Thread.Sleep(AddtionalDelay);

            return bRet;
        }

        public override bool WriteCommand(string strCommand, out string strResponse)
        {
            strResponse = string.Empty;

            bool bRet = TheGPIBDriver.Write(ReplaceCommonEscapeSequences(strCommand));
            if (bRet)
            {
                Thread.Sleep(500);

                // A command counts as a query if it contains '?' anywhere, so "*IDN?" is followed
                // by a read and "OP,E" is not.
                if (strCommand.LastIndexOf('?') > -1)
                {
                    bRet = TheGPIBDriver.Read(out strResponse);
                    if (bRet)
                    {
                        strResponse = InsertCommonEscapeSequences(strResponse);
                    }
                }
            }
            return bRet;
        }
    }
}
