/*
 * Drives a GPIB voltage calibrator that needs more handshaking than the other sources: every
 * command goes through WriteCommand, which waits one second, exchanges the command, and then polls
 * the error register until it reads zero. SetCalibratorOperational must succeed first: it checks
 * the firmware version, resets the unit, programs and reads back the ±55 V limits, confirms
 * voltage mode, grounds the guard and switches to operate. It records in bVoltageLimitsInPlace
 * whether the limits matched. SetDCVoltage is refused until that flag is true; after sending the
 * level it waits for the operate state and then for the settled bit.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using ProductionTestControlsLib;

namespace QuadaLio
{
    public class Fluke5440BAFDevice : VoltageSourceBase, IVoltageSource
    {
        enum eSerialPollStatus
        {
            REQUEST_FOR_SERVICE = 0,       
            ERROR_CONDITION     = 1,
            OUTPUT_SETTLED      = 2,
            MESSAGE_READY_TO_SEND = 3,
            DOING_STATE_CHANGE  = 4,
            UNDEFINED_STATUS = 5
        }

        enum eMode
        {
            VOLTAGE_MODE            = 0,
            CURRENT_BOOST_MODE      = 1,
            VOLTAGE_BOOST_MODE      = 2
        }

        enum eSense
        {
            INTERNAL_SENSE        = 0,
            EXTERNAL_SENSE          = 1
        }

        enum eOutputState
        {
            OPERATE                 = 0,
            STANDBY                 = 1            
        }

        /// <summary>
        /// Decoded form of the GSPB reply; GetSerialPollStatus fills each flag from one bit of the
        /// integer reply.
        /// </summary>
        struct SERIAL_POLL_STATUS
        {
            public bool bErrorCondition;
            public bool bOutputSettled;
            public bool bMessageReadyToSend;
            public bool bDoingStateChange;
        }

        struct SETUP_STATUS_REPORT
        {
            public eMode Mode;
            public bool bDividerOn;
            public eSense Sense;
            public eOutputState OutputState;
            public bool bInternalGuardShortedLow;
            public bool bRearOutputActive;
        }

        /// <summary>
        /// A GVRS reply below this value makes SetCalibratorOperational stop and report the unit as
        /// unreachable.
        /// </summary>
        private const double ExpectedVersionNumber = 2.0;
        /// <summary>
        /// SetCalibratorOperational programs these limits and then requires GVLM to read them back
        /// with exact double equality.
        /// </summary>
        private const double ExpectedMaxVoltageLimit = 55;
        private const double ExpectedMinVoltageLimit = -55;
        /// <summary>
        /// Starts false and is set only by SetCalibratorOperational after the read-back check;
        /// SetDCVoltage sends nothing while it is false.
        /// </summary>
        private bool bVoltageLimitsInPlace;
        
        public Fluke5440BAFDevice(ProductionTestForm Parent)
            : base(eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF.ToString(), Parent)
        {
            TheGPIBDriver = new NI4882DriverInterface(Parent);
            MyParent = Parent;
            bVoltageLimitsInPlace = false;
        }
        
        /// <summary>
        /// Polls GERR every 10 ms until it reads zero. It returns 0 on success and -1 if the
        /// exchange fails or the budget runs out, so a nonzero error code itself is never passed
        /// out. It uses WriteCommandAndGetResponse because WriteCommand calls this method and going
        /// through it would recurse. The budget counts only the sleeps: 500 ms allows at most 50
        /// polls, however long each exchange takes.
        /// </summary>
        private int WaitForNoError(int TimeOutMs)
        {
            string strResponse;
            int lRet;

            do
            {
                if (WriteCommandAndGetResponse("GERR", out strResponse))
                {   /* wait until the error register returns no errors */
                    // A reply that is not an integer makes Convert.ToInt32 throw, and the
                    // exception leaves this method and WriteCommand.
                    lRet = Convert.ToInt32(strResponse);
                    if (lRet == 0)
                        break;
                }
                else
                {
                    lRet = -1;
                    break;
                }

                Thread.Sleep(10);
                TimeOutMs -= 10;
            }
            while (TimeOutMs > 0);

            if (TimeOutMs <= 0)
                lRet = -1;

            return (lRet);
        }
       

        /// <summary>
        /// Reads GSTS and, while the output is not in operate, sends OPER and checks again,
        /// returning true once operate is reported. A failed GSTS or OPER exchange ends the loop
        /// with false, as does using up TimeOutMs. Each pass goes through WriteCommand and its
        /// one-second wait and error polling, yet only 10 ms is deducted from the budget per pass.
        /// </summary>
        private bool WaitForAndOrToggleToOperate(int TimeOutMs)
        {
            bool bRet;
            SETUP_STATUS_REPORT SetupStatusReport;

            do
            {
                bRet = GetSetupStatusReport(out SetupStatusReport);
                if (bRet)
                {
                    if (SetupStatusReport.OutputState != eOutputState.OPERATE)
                    {
                        bRet = WriteCommand("OPER");
                        if (!bRet)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                        break;
                }

                Thread.Sleep(10);
                TimeOutMs -= 10;
            }
            while (TimeOutMs > 0);

            if (TimeOutMs <= 0)
                bRet = false;

            return (bRet);
        }

        /// <summary>
        /// Polls GSPB for the settled bit until the settled bit is seen or the elapsed time reaches TimeOutMs.
        /// </summary>
        private bool WaitForOutputToSettle(int TimeOutMs)
        {
            bool bRet;
            SERIAL_POLL_STATUS SerialPollStatus;
            // Unlike the other wait loops, this one measures wall-clock time, so the duration of
            // each GSPB exchange counts against the budget.
            DateTime Deadline = DateTime.Now.AddMilliseconds(TimeOutMs);

            do
            {
                bRet = GetSerialPollStatus(out SerialPollStatus);
                if (bRet)
                {
                    if (SerialPollStatus.bOutputSettled)
                        break;
                }
                else
                {
                    break;
                }

                Thread.Sleep(10);
                TimeOutMs = (int)(Deadline - DateTime.Now).TotalMilliseconds;
            }
            while (TimeOutMs > 0);

            if (TimeOutMs <= 0)
                bRet = false;

            return (bRet);
        }

        private bool GetVersion(out double Version)
        {
            string strResponse;
            bool bRet;

            /* initialize version to invalid value, which will be filled in on success */
            Version = 0.0;

            bRet = WriteCommand("GVRS", out strResponse);
            if (bRet)
            {
                /* Convert.ToDouble will through a format exception if the string does not amount to a valid double value,
                 * in which case abort the process */
                Version = Convert.ToDouble(strResponse);                
            }
            
            return bRet;            
        }

        /// <summary>
        /// Bits are tested in a fixed order and the first set bit wins. A code of 6 has bit 0 clear
        /// and bit 1 set, so it yields CURRENT_BOOST_MODE even though bit 2 is also set. A code
        /// with none of the three low bits set throws, and that exception leaves
        /// GetSetupStatusReport.
        /// </summary>
        private eMode ParseMode(Int16 Code)
        {
            eMode mode;

            if ((Code & 0x0001) == 1)
            {   /* voltage mode */
                mode = eMode.VOLTAGE_MODE;
            }
            else if ((Code & 0x0002) == 0x0002)
            {   /* current boost mode */
                mode = eMode.CURRENT_BOOST_MODE;
            }
            else if ((Code & 0x0004) == 0x0004)
            {   /* voltage boost mode */
                mode = eMode.VOLTAGE_BOOST_MODE;
            }
            else
            {
                throw (new Exception("Mode in setup status code invalid"));
            }

            return (mode);
        }

        /// <summary>
        /// On failure the report keeps its default values, so callers must check the return value
        /// before reading it.
        /// </summary>
        private bool GetSetupStatusReport(out SETUP_STATUS_REPORT Report)
        {
            string strResponse;
            bool bRet;

            /* initialize the passed in structure */
            Report = new SETUP_STATUS_REPORT();

            bRet = WriteCommand("GSTS", out strResponse);
            if (bRet)
            {
                // CR and LF were already stripped from the reply, so "49" parses to 0x31: voltage
                // mode, internal sense, operate, divider off. A non-numeric or out-of-range reply
                // makes Convert.ToInt16 throw.
                Int16 parse = Convert.ToInt16(strResponse);

                Report.Mode = ParseMode(parse);

                if ((parse & 0x0008) == 0x0008)
                {
                    Report.bDividerOn = true;
                }
                else
                {
                    Report.bDividerOn = false;
                }

                if ((parse & 0x0010) == 0x0010)
                {
                    Report.Sense = eSense.INTERNAL_SENSE;
                }
                else
                {
                    Report.Sense = eSense.EXTERNAL_SENSE;
                }

                if ((parse & 0x0020) == 0x0020)
                {
                    Report.OutputState = eOutputState.OPERATE;
                }
                else
                {
                    Report.OutputState = eOutputState.STANDBY;
                }

                if ((parse & 0x0040) == 0x0040)
                {
                    Report.bInternalGuardShortedLow = true;
                }
                else
                {
                    Report.bInternalGuardShortedLow = false;
                }

                if ((parse & 0x0040) == 0x0001)
                {
                    Report.bRearOutputActive = true;
                }
                else
                {
                    Report.bRearOutputActive = false;
                }          
            }

            return bRet;
        }

        /// <summary>
        /// The limits are formatted with the current culture and sent in one command string;
        /// SetCalibratorOperational verifies them afterwards through GVLM.
        /// </summary>
        private bool SetVoltageLimits(double MaxLimit, double MinLimit)
        {
            UpdateProgress(string.Format("Setting the Fluke 5440B/AF voltage limits to {0} : {1} volts", MaxLimit, MinLimit), string.Empty, e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            return (WriteCommand(string.Format("SVLM {0}, SVLM {1}", MaxLimit, MinLimit)));
        }

        private bool GetSerialPollStatus(out SERIAL_POLL_STATUS Status)
        {
            string strResponse;
            bool bRet;

            /* initialize the passed in structure */
            Status = new SERIAL_POLL_STATUS();

            bRet = WriteCommand("GSPB", out strResponse);
            if (bRet)
            {
                Int16 parse = Convert.ToInt16(strResponse);

                if ((parse & 0x0004) == 0x0004)
                {
                    Status.bDoingStateChange = true;
                }
                else
                {
                    Status.bDoingStateChange = false;
                }

                if ((parse & 0x0008) == 0x0008)
                {
                    Status.bMessageReadyToSend = true;
                }
                else
                {
                    Status.bMessageReadyToSend = false;
                }

                if ((parse & 0x0010) == 0x0010)
                {
                    Status.bOutputSettled = true;
                }
                else
                {
                    Status.bOutputSettled = false;
                }

                if ((parse & 0x0020)  == 0x0020)
                {
                    Status.bErrorCondition = true;
                }
                else
                {
                    Status.bErrorCondition = false;
                }        
            }

            return bRet;       
        }

        /// <summary>
        /// Both limits stay 0.0 unless the reply splits into exactly two comma-separated fields,
        /// while the method still returns true; zeros then fail the ±55 comparison in
        /// SetCalibratorOperational. A reply of "55, -55" yields 55 and -55.
        /// </summary>
        private bool GetVoltageLimits(out double MaxLimit, out double MinLimit)
        {
            string strResponse;
            bool bRet;

            MaxLimit = MinLimit = 0.0;

            bRet = WriteCommand("GVLM", out strResponse);
            if (bRet)
            {
                /* parse the response with a delimiter ',' */
                string[] ParsedStrings = strResponse.Split(',');
                if (ParsedStrings.Length == 2)
                {
                    MaxLimit = Convert.ToDouble(ParsedStrings[0].Trim());
                    MinLimit = Convert.ToDouble(ParsedStrings[1].Trim());
                }
            }

            return bRet;            
        }

        /// <summary>
        /// Each step returns at its first failure, leaving the instrument in whatever state the
        /// earlier steps set. The limits are confirmed by reading them back after RESET and SVLM,
        /// and OPER is sent only once the mode and the limits have both been checked.
        /// </summary>
        public bool SetCalibratorOperational()
        {
            bool bRet;
            double dRetVal;

            bRet = GetVersion(out dRetVal);
            if (!bRet)
            {
                return bRet;
            }

            // A failed GVRS has already returned above, so reaching here means the unit answered
            // with a lower version; this is still reported as unreachable.
            if (dRetVal < ExpectedVersionNumber)
            {
                UpdateProgress(string.Format("The {0} voltage source is unreachable, verify the unit is turned on?", Name), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            /* reset to zero state */
            bRet = WriteCommand("RESET");
            if (!bRet)
            {
                return bRet;
            }

            bRet = SetVoltageLimits(ExpectedMaxVoltageLimit, ExpectedMinVoltageLimit);
            if (!bRet)
            {
                return bRet;
            }

            /* make sure setup is in voltage mode */
            SETUP_STATUS_REPORT Report;
            bRet = GetSetupStatusReport(out Report);
            if (!bRet)
            {
                return bRet;
            }

            if (Report.Mode != eMode.VOLTAGE_MODE)
            {
                UpdateProgress("Failed to set the Fluke 5440B/AF voltage source into voltage mode", "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            /* make sure that the voltage limits are in place */
            double MaxLimit, MinLimit;
            bRet = GetVoltageLimits(out MaxLimit, out MinLimit);
            if (!bRet)
            {
                return bRet;
            }
            // Both values must match exactly; otherwise the flag is cleared and SetDCVoltage
            // refuses to run.
            if ((MaxLimit != ExpectedMaxVoltageLimit) || (MinLimit != ExpectedMinVoltageLimit))
            {
                bVoltageLimitsInPlace = false;
            }
            else
            {
                bVoltageLimitsInPlace = true;
            }
            if (!bVoltageLimitsInPlace)
            {
                UpdateProgress("Failed to set the Fluke 5440B/AF voltage source voltage limits", "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            /* enable the guard by grounding it */
            bRet = WriteCommand("EGRD");
            if (!bRet)
            {
                return bRet;
            }

            /* set its operational */
            bRet = WriteCommand("OPER");
            if (!bRet)
            {
                return bRet;
            }

            return true;
        }

        /// <summary>
        /// bVoltageLimitsInPlace is left unchanged, so SetDCVoltage can still be called after
        /// standby without running SetCalibratorOperational again.
        /// </summary>
        public bool SetCalibratorStandby()
        {
            bool bRet;

            bRet = WriteCommand("RESET");
            if (!bRet)
            {
                return bRet;
            }

            bRet = WriteCommand("STBY");
            return bRet;
        }
        
        /// <summary>
        /// With the limits confirmed, it sends the level and then waits up to 5000 ms for operate
        /// and up to 5000 ms for the settled bit. The result is that of the last step attempted.
        /// AdditionalDelay is slept whenever the limits are in place, even if an earlier step
        /// failed.
        /// </summary>
        public bool SetDCVoltage(double Voltage, int AdditionalDelay = 1000)
        {
            bool bRet = false;
            if (bVoltageLimitsInPlace)
            {
                // Invariant culture keeps the decimal point, so -2.5 is sent as "SOUT -2.5".
                bRet = WriteCommand(string.Format(System.Globalization.CultureInfo.InvariantCulture, "SOUT {0}", Voltage));
                if (bRet)
                {
                    bRet = WaitForAndOrToggleToOperate(5000);
                    if (bRet)
                    {
                        bRet = WaitForOutputToSettle(5000);
                    }

                }           
                Thread.Sleep(AdditionalDelay);
            }
            else
            {
                UpdateProgress(string.Format("Failed to set the requested DC voltage because the {0} voltage source voltage limits are not in place", Name), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }

            return bRet;
        }

        /// <summary>
        /// The one-second pause comes before every command, queries included, so each status read
        /// such as GSTS takes at least a second. After a successful exchange the error register
        /// must read zero within 500 ms; otherwise the command is reported as failed along with
        /// WaitForNoError's code.
        /// </summary>
        public override bool WriteCommand(string strCommand, out string strResponse)
        {
            strResponse = string.Empty;
            
            Thread.Sleep(1000);
            
            bool bRet = WriteCommandAndGetResponse(strCommand, out strResponse);
            int iRet;

            if (bRet)
            {
                if ((iRet = WaitForNoError(500)) != 0)
                {
                    UpdateProgress(string.Format("The {0} wait for No error failed : error {1} after command {2}", Name, iRet, strCommand), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    bRet = false;
                }
            }

            return bRet;
        }

        private bool WriteCommandAndGetResponse(string strCommand, out string strResponse)
        {
            bool bRet = TheGPIBDriver.Write(ReplaceCommonEscapeSequences(strCommand));
            strResponse = string.Empty;
            
            if (bRet)
            {
                // Only commands beginning with 'G' are treated as queries and followed by a read;
                // GERR, GVRS, GSTS, GSPB and GVLM all qualify. An empty command makes
                // strCommand[0] throw after the write.
                if (strCommand[0] == 'G')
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
