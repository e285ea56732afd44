/*
 * Drives a GPIB voltage source through VoltageSourceBase. SetCalibratorOperational checks the
 * identity with ID? and resets the unit with RST, and SetCalibratorStandby simply resets again.
 * SetDCVoltage sends an APPLY DCV command and then blocks. WriteCommand writes, pauses 500 ms and
 * reads a reply only when the command contains '?'.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public class HP3245ADevice : VoltageSourceBase, IVoltageSource
    {
        public HP3245ADevice(ProductionTestForm Parent)
            : base(eVOLTAGE_SOURCE_MODEL.HP3245A.ToString(), Parent)
        {
            TheGPIBDriver = new NI4882DriverInterface(Parent);
            MyParent = Parent;
        }

        public bool SetCalibratorOperational()
        {
            bool bRet;
            string strResponse;

            bRet = WriteCommand("ID?", out strResponse);
            if (!bRet)
            {
                return bRet;
            }

            // The comparison is exact: CR and LF are stripped from the reply, but any other extra
            // text makes the check fail, and that is reported as unreachable.
            if (strResponse != "HP3245")
            {
                UpdateProgress(string.Format("The {0} voltage source is unreachable, verify the unit is turned on?", Name), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            /* reset to zero state */
            bRet = WriteCommand("RST");
            if (!bRet)
            {
                return bRet;
            }
        
            return true;
        }

        public bool SetCalibratorStandby()
        {          
            return WriteCommand("RST");
        }

        public bool SetDCVoltage(double Voltage, int AddtionalDelay = 1000)
        {
            bool bRet;

            // Invariant formatting keeps a decimal point, so 1.25 becomes "APPLY DCV 1.25". The
            // waits that follow add up to 1000 ms plus AddtionalDelay and run even if the write
            // failed.
            bRet = WriteCommand(string.Format(System.Globalization.CultureInfo.InvariantCulture, "APPLY DCV {0}", Voltage));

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
