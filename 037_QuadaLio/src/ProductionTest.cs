/*
 * Builds the binary production-test requests for board identity, board tests, analog and digital
 * calibration, and firmware flashing, and reads their replies. Most requests follow one pattern.
 * The method fills a 128-byte command buffer with BitConverter fields and sends it under
 * UDP_PRODUCTION_TEST with a numeric sub-command. It skips parsing when the reply's first byte is
 * zero, and otherwise lets ParseProductionTestResponse check the header and return the payload
 * offset. The payload is then unpacked in the same field order the request side writes. Identity
 * and calibration requests go to whichever device is active, while the board-test reads and writes
 * and the flash stages talk to the Phoenix device directly. Flashing is a staged pipeline in which
 * each stage runs only after the previous one succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Windows.Forms;

namespace QuadaLio
{
    public partial class ProductionTest : IBoardIdentity, IParseResponseError, IBoardTest, ICalibration, IDigitalCalibration, IFlashFile
    {
        /// <summary>
        /// Polling budgets for the flash stages. Checksum validation gives up after 30000 ms of
        /// empty 3000 ms waits, ten polls. The flash write gives up after 90000 ms: 30 polls of
        /// 3000 ms for FPGA code or 15 polls of 6000 ms otherwise.
        /// </summary>
        private const int CHECK_SUM_MAX_DELAY_MS = 30000;
        private const int WRITE_CODE_MAX_DELAY_MS = 90000;
        /// <summary>
        /// Twelve front-end channels. The connection-state table sent to the board has one two-byte
        /// entry per channel, 24 bytes in all.
        /// </summary>
        public const int MAX_CHANNELS = 12;
        /// <summary>
        /// Number of ranges per channel; coefficient replies carry five slopes followed by five
        /// offsets.
        /// </summary>
        public const int MAX_RANGES = 5;
        public const int MAX_PODS = 3;
        /// <summary>
        /// Static, so one value is shared by every ProductionTest instance; the connect methods set
        /// it to 12 for the Phoenix device and 4 for the Falcon device.
        /// </summary>
        public static int number_of_channels;

        /// <summary>
        /// A register's position in this list is the index ReadFPGARegisterValue sends to the
        /// board, found through FPGARegisterListIndex. REVR sits at index 12, so reordering or
        /// inserting names changes which register ReadFPGARevision reads.
        /// </summary>
        public static string[] FPGARegisterList = new[]{
               "ADCCR", 
               "CNVCR", 
               "SRCCR", 
               "CDBCR", 
               "INTCRA", 
               "INTCRB", 
               "PCR", 
               "ADCSR", 
               "INTSR", 
               "ECSR", 
               "TIMRR", 
               "BRDSR", 
               "REVR"
        };
        #region Mainboard Identity

        /// <summary>
        /// Determines whether it has a connection to the device
        /// </summary>
        public bool IsConnected()
        {
            // Probes the active device with a BOARD_IDENTITY_READ request (sub-command 50) and
            // counts any header-valid, error-free reply as connected; the identity payload is not
            // read. A reply whose first byte is zero is never parsed, so l_Error keeps its
            // starting value of true and the result is false. The numeric sub-command sent must
            // equal the enum member given to the parser, because the parser rejects a reply whose
            // sub-command field differs.
            bool r_Connected = false;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST),
                                                                          50, l_Cmd, 0, 100);
            bool l_Error = true;

            if (l_Resp[0] != 0)
            {
                int l_Index = ParseProductionTestResponse(l_Resp,
                                                          eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.
                                                              BOARD_IDENTITY_READ, out l_Error);
            }
            if (!l_Error)
            {
                r_Connected = true;
            }
            else
            {
                r_Connected = false;
            }
            return r_Connected;
        }
        /// <summary>
        /// Writes the main board identity structure to the board and reboots the board
        /// </summary>
        /// <param name="BoardIdentity"></param>
        /// <returns></returns>
        public bool SaveBoardIdentity(BOARD_IDENTITY_DATA BoardIdentity, bool bReboot)
        {
            // Packs the reboot flag and the identity into a 44-byte payload sent as sub-command
            // 51. The reboot flag is at 0 and the serial at 4; production day, month and year are
            // at 8, 10 and 12, and the first MAC at 14. Access level, change order and
            // modification number are at 20, 24 and 28, the modification date at 32 to 37, and the
            // second MAC at 38. From offset 4 on, the order matches what GetBoardIdentity reads
            // back.
            bool r_Sent = false;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;

            bool l_Error = true;
            // Convert.ToUInt32 turns the flag into 1 or 0 so it fills a full four-byte field.
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(bReboot)), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.SerialNumber), 0, l_Cmd, 4, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Day), 0, l_Cmd, 8, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Month), 0, l_Cmd, 10, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Year), 0, l_Cmd, 12, 2);
            // Exactly six bytes are copied from each MAC array; a shorter array makes Array.Copy
            // throw.
            Array.Copy(BoardIdentity.MacAddress, 0, l_Cmd, 14, 6);
            Array.Copy(BitConverter.GetBytes((uint)BoardIdentity.eBoardAccessLevel), 0, l_Cmd, 20, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.EngineeringChangeOrder), 0, l_Cmd, 24, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductModificationNumber), 0, l_Cmd, 28, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Day), 0, l_Cmd, 32, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Month), 0, l_Cmd, 34, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Year), 0, l_Cmd, 36, 2);
            Array.Copy(BoardIdentity.MacAddress2, 0, l_Cmd, 38, 6);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 51, l_Cmd,
                                                                   44, 10000);

            if (l_Resp[0] != 0)
            {
                int l_Index = ParseProductionTestResponse(l_Resp,
                                                          eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_IDENTITY_FLASH,
                                                          out l_Error);
            }
            // Success means only that the board replied with a matching header and a zero error
            // code; on failure the code and any message are in LastParseErrorCode and
            // LastParseErrorMessage.
            if (!l_Error)
            {
                r_Sent = true;
            }
            else
            {
                r_Sent = false;
            }
            return r_Sent;
        }
        public bool GetBoardIdentity(out BOARD_IDENTITY_DATA BoardIdentity)
        {
            // Requests BOARD_IDENTITY_READ with no payload and, on success, unpacks the fields one
            // after another from the offset the parser returns. The MAC arrays are allocated
            // before the request, so the caller gets six-byte arrays even when the read fails; the
            // other fields then stay at their defaults.
            bool l_Recieved;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            BoardIdentity = new BOARD_IDENTITY_DATA();
            BoardIdentity.MacAddress = new byte[6];
            BoardIdentity.MacAddress2 = new byte[6];

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 50);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_IDENTITY_READ,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                // Offsets relative to the payload start: serial 0, production date 4 to 9, first
                // MAC 10 to 15, access level 16, change order 20, modification number 24,
                // modification date 28 to 33, second MAC 34 to 39.
                BoardIdentity.SerialNumber = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.ProductionDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                for (int i = 0; i < 6; i++)
                {
                    // The index advances one byte per MAC entry, and the cast to byte keeps only
                    // the low-order part of each char, so the six entries come from six
                    // consecutive reply positions.
                    BoardIdentity.MacAddress[i] = (byte)BitConverter.ToChar(l_Resp, l_Index++);
                }
                BoardIdentity.eBoardAccessLevel = (eBOARD_ACCESS_LEVEL)BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.EngineeringChangeOrder = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.ProductModificationNumber = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.ProductionModDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);              
                l_Index = l_Index + 2;
                BoardIdentity.ProductionModDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionModDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                for (int i = 0; i < 6; i++)
                {
                    BoardIdentity.MacAddress2[i] = (byte)BitConverter.ToChar(l_Resp, l_Index++);
                }
                l_Recieved = true;
            }
            else
            {
                l_Recieved = false;
            }
            return l_Recieved;
        }
        #endregion
        #region Board Identity Expansion

        public bool SaveBoardExpansionIdentity(UInt32 BoardNum, BOARD_IDENTITY_EXPANSION_DATA BoardIdentity, bool bReboot)
        {
            // Sends sub-command 61 with a 36-byte payload. Board number is at 0 and the reboot
            // flag at 4. Board type, serial, change order and modification number follow at 8, 12,
            // 16 and 20, the production date at 24 to 29 and the modification date at 30 to 35.
            // From offset 8 on, the fields follow the order GetBoardExpansionIdentity reads.
            bool r_Sent = false;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;

            bool l_Error = true;  
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(BoardNum)), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(bReboot)), 0, l_Cmd, 4, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.BoardType), 0, l_Cmd, 8, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.SerialNumber), 0, l_Cmd, 12, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.EngineeringChangeOrder), 0, l_Cmd, 16, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductModificationNumber), 0, l_Cmd, 20, 4);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Day), 0, l_Cmd, 24, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Month), 0, l_Cmd, 26, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionDate.Year), 0, l_Cmd, 28, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Day), 0, l_Cmd, 30, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Month), 0, l_Cmd, 32, 2);
            Array.Copy(BitConverter.GetBytes(BoardIdentity.ProductionModDate.Year), 0, l_Cmd, 34, 2);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 61, l_Cmd,
                                                                   36, 15000);

            if (l_Resp[0] != 0)
            {
                int l_Index = ParseProductionTestResponse(l_Resp,
                                                          eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_IDENTITY_EXPANSION_WRITE,
                                                          out l_Error);
            }
            if (!l_Error)
            {
                r_Sent = true;
            }
            else
            {
                r_Sent = false;
            }
            return r_Sent;
        }
        public bool GetBoardExpansionIdentity(UInt32 BoardType, UInt32 BoardNum,out BOARD_IDENTITY_EXPANSION_DATA BoardIdentity)
        {
            // Sends the board type and number as two four-byte fields with sub-command 60. On
            // success it unpacks four 32-bit fields followed by two three-part dates, 28 payload
            // bytes in all. On failure BoardIdentity keeps its default values.
            bool l_Recieved;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            BoardIdentity = new BOARD_IDENTITY_EXPANSION_DATA();
         
            Array.Copy(BitConverter.GetBytes(BoardType), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(BoardNum), 0, l_Cmd, 4, 4);
            
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 60,l_Cmd, 8);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_IDENTITY_EXPANSION_READ,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                BoardIdentity.BoardType = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.SerialNumber = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.EngineeringChangeOrder = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.ProductModificationNumber = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                BoardIdentity.ProductionDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;             
                BoardIdentity.ProductionModDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionModDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                BoardIdentity.ProductionModDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                l_Recieved = true;
            }
            else
            {
                l_Recieved = false;
            }
            return l_Recieved;
        }
        #endregion
        #region Board Test
        public static int FPGARegisterListIndex(string RegisterName)
        {
            // Linear search using case-sensitive string equality. It returns the zero-based
            // position of the first match, or -1 when the name is absent, so ADCCR gives 0 and
            // adccr gives -1.
            int r_Ret = 0;
            foreach(string sName in FPGARegisterList)
            {
                if(sName.Equals(RegisterName))
                {
                    return r_Ret;
                }
                r_Ret++;
            }
            return -1;
        }
        public bool RunDDR2MemoryTest(eDDR2_MEMORY_TEST WhichTest, uint StartAddress, uint Length)
        {
            // Starts a DDR2 test with a 12-byte request (test type, start address, length) sent
            // without waiting. It then reads replies until one is not a progress update or an
            // error occurs. The result is true only when the last reply was error-free, so a final
            // TEST_DONE or any other non-progress code without an error counts as success.
            bool l_Ret;
            byte[] CommandBuffer = new byte[128];
            byte[] ResponseBuffer;
            bool bErrorFlag = true;
            int Index = 0;
            eDDR_MEMORY_TEST_RESPONSE eResponse = eDDR_MEMORY_TEST_RESPONSE.TEST_DONE;
            float fProgress = 0.0f;

            Array.Copy(BitConverter.GetBytes((uint)WhichTest), 0, CommandBuffer, 0, 4);                 /* Type of test */
            Array.Copy(BitConverter.GetBytes(StartAddress), 0, CommandBuffer, 4, 4);                    /* Start address */
            Array.Copy(BitConverter.GetBytes(Length), 0, CommandBuffer, 8, 4);                          /* Length of memory to test */
            // If the request cannot be sent, bErrorFlag keeps its starting value of true and the
            // method returns false without reading any reply.
            if (ThePhoenixDevice.SendCommand((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 
                     4, CommandBuffer, 12))
            {
                int iMaxWaitForResponse;

                // The wait applies to each reply separately, not to the whole test: 10000 ms when
                // more than 65535 bytes are tested, 2000 ms otherwise.
                if(Length > 65535)
                    iMaxWaitForResponse = 10000;
                else
                    iMaxWaitForResponse = 2000;
                do
                {
                    ResponseBuffer = ThePhoenixDevice.RecieveCommandResponse(iMaxWaitForResponse);
                    // An empty reply sets the error flag, which ends the loop and makes the result
                    // false.
                    if(ResponseBuffer[0] != 0)
                    {
                        Index = ParseProductionTestResponse(ResponseBuffer,
                            eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_DDR2_MEMORY, out bErrorFlag);
                        if(!bErrorFlag)
                        {
                            eResponse = (eDDR_MEMORY_TEST_RESPONSE)BitConverter.ToUInt32(ResponseBuffer, Index);
                            if(eResponse == eDDR_MEMORY_TEST_RESPONSE.PROGRESS_UPDATE)
                            {
                                // The percentage is a float stored after the four-byte response
                                // code and is truncated, so 99.7 is shown as 99.
                                fProgress = BitConverter.ToSingle(ResponseBuffer, Index + 4);
                                UpdateProgress("Running DDR2 memory test", (int)(fProgress), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                            }

                        }
                        else if(Index > 0)
                        {
                            // Reached when the header matched but the board returned a non-zero
                            // error code; the parser still returned the payload offset, whereas a
                            // header mismatch returns -1 and skips this block. For a memory
                            // failure the failing address follows the response code and is printed
                            // in hex.
                            eResponse = (eDDR_MEMORY_TEST_RESPONSE)BitConverter.ToUInt32(ResponseBuffer, Index);
                            if(eResponse == eDDR_MEMORY_TEST_RESPONSE.FAILED_MEMORY)
                            {
                                uint FailedAddress;

                                FailedAddress = BitConverter.ToUInt32(ResponseBuffer, Index + 4);
                                UpdateProgress(string.Format("Failed DDR2 memory test {0} at address: {1:X}",
                                   WhichTest.ToString().ToLower(), FailedAddress), "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                            }
                        }
                    }
                    else 
                        bErrorFlag = true;
                } while (!bErrorFlag && eResponse == eDDR_MEMORY_TEST_RESPONSE.PROGRESS_UPDATE);
            }
            if(!bErrorFlag)
                l_Ret = true;
            else
                l_Ret = false;
            return l_Ret;
        }
        /// <summary>
        /// Reads the given registers value.
        /// </summary>
        /// <param name="RegisterIndex"></param>
        /// <param name="RegisterValue"></param>
        /// <returns></returns>
        public bool ReadFPGARegisterValue(int RegisterIndex,out ulong RegisterValue)
        {
            // Sends the register index as a four-byte field with sub-command 1 and reads an
            // eight-byte value from the payload. On failure RegisterValue is 0.
            bool r_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(RegisterIndex), 0, l_Cmd, 0, 4);
            l_Index = l_Index + 4;
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 1, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {                                                            
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_FPGA_REG,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                RegisterValue = BitConverter.ToUInt64(l_Resp, l_Index);
                r_Read = true;
            }
            else
            {
                RegisterValue = 0; 
                r_Read = false;
            }
            return r_Read;
        }
        public bool ReadFPGARevision(out PHOENIX_REVISION Revision)
        {
            // Reads the REVR register and splits its low 32 bits into four bytes, highest first,
            // as Build, Major, Minor, Development. For example 0x01020304 gives Build 1, Major 2,
            // Minor 3, Development 4. All four are 0 when the read fails.
            bool r_Read;
            Revision = new PHOENIX_REVISION();

            ulong l_Revision;
            r_Read = ReadFPGARegisterValue(FPGARegisterListIndex("REVR"), out l_Revision);
            if (r_Read)
            {
                Revision.Build = (ushort) ((l_Revision >> 24) & 0xff);
                Revision.Major = (ushort) ((l_Revision >> 16) & 0xff);
                Revision.Minor = (ushort) ((l_Revision >> 8) & 0xff);
                Revision.Development = (ushort) ((l_Revision) & 0xff);
            }
            else
            {
                Revision.Build = 0;
                Revision.Major = 0;
                Revision.Minor = 0;
                Revision.Development = 0;
            }

            return r_Read;

        }
        /// <summary>
        /// Collects the board identification information.
        /// </summary>
        /// <param name="SpiChainData"></param>
        /// <returns></returns>
        public bool ReadBoardSPIChain(out BOARD_SPI_CHAIN_DATA SpiChainData)
        {
            // Sub-command 2 returns three four-byte fields, and each is cut to its low 16 bits
            // when stored. On failure SpiChainData keeps its default values.
            bool r_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            SpiChainData = new BOARD_SPI_CHAIN_DATA();

            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 2);

            if (l_Resp[0] != 0)
            {                                                            
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_BOARD_SPI_CHAIN,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                SpiChainData.PCBRevison = (ushort)BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                SpiChainData.AssemblyRevision = (ushort)BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                SpiChainData.DipSwitchS3 = (ushort)BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index = l_Index + 4;
                r_Read = true;
            }
            else
            {
                r_Read = false;
            }

            return r_Read;
        }
        public bool WriteFrontPanelSpiData(FRONT_PANEL_SPI_CHAIN_DATA SpiChainData)
        {
            // Builds a variable-length payload. Each channel LED entry takes four bytes, the on
            // flag then the function at two bytes each. Each dual-channel and each pod power LED
            // state takes two bytes, and the five-volt and three-volt flags come last. With 12
            // channel entries, 6 dual states and 3 pod states the payload would be 48 + 12 + 6 + 4
            // = 70 bytes. All entries together must fit the 128-byte buffer, or Array.Copy throws.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            foreach (FRONT_PANEL_CHANNEL_LED_DATA ledData in SpiChainData.ChannelLedDataList)
            {
                Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(ledData.LedOn)), 0, l_Cmd, l_Index, 2);
                Array.Copy(BitConverter.GetBytes((ushort)ledData.Function), 0, l_Cmd, l_Index + 2, 2);
                l_Index = l_Index + 4;
            }
            foreach (bool bE in SpiChainData.DualChannelLedStates)
            {
                Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(bE)), 0, l_Cmd, l_Index, 2);
                l_Index = l_Index + 2;                
            }
            foreach (bool bE in SpiChainData.PodPowerLedStates)
            {
                Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(bE)), 0, l_Cmd, l_Index, 2);
                l_Index = l_Index + 2;
            }
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(SpiChainData.FiveVoltPowerLedOn)), 0, l_Cmd, l_Index, 2);
            l_Index = l_Index + 2;
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt16(SpiChainData.ThreeVoltPowerLedOn)), 0, l_Cmd, l_Index, 2);
            l_Index = l_Index + 2;



            // Only the bytes actually filled are sent, because l_Index holds the running payload
            // length.
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 3, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {                                                            
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_WRITE_FRONT_PANEL_SPI_CHAIN,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;

        }
        public bool ReadDACValues(int Channel,out ushort Gain,out ushort Offset)
        {
            // Sends the channel as four bytes with sub-command 5. The reply holds gain then offset
            // as 16-bit values, and both outputs are 0 when the read fails.
            bool l_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, 0, 4);
            l_Index = l_Index + 4;
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 5, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_DAC_VALUES,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                Gain = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                Offset = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                l_Read = true;
            }
            else
            {
                Offset = 0;
                Gain = 0;
                l_Read = false;
            }
            return l_Read;
        }
        public bool WriteDACValues(int Channel, ushort Gain, ushort Offset)
        {
            // Eight-byte payload of channel (4), gain (2) and offset (2), sent as sub-command 6;
            // only the reply's error status is checked.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            Array.Copy(BitConverter.GetBytes(Gain), 0, l_Cmd, l_Index, 2);
            l_Index = l_Index + 2;
            Array.Copy(BitConverter.GetBytes(Offset), 0, l_Cmd, l_Index, 2);
            l_Index = l_Index + 2;
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 6, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_WRITE_DAC_VALUES,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }


        public bool WriteADCConfigValues(ADC_CONFIG_ARG AdcConfigData)
        {
            // Five consecutive four-byte fields, 20 bytes in all: vref-connected flag, vref
            // selection, timer-trigger flag, conversion rate and full-scale voltage. The first
            // three pass through Convert.ToUInt32, so each flag becomes 1 or 0. The last two are
            // copied as the first four bytes of their BitConverter form.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(AdcConfigData.IsVRefConnected)), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(AdcConfigData.VRefSelectionId)), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(AdcConfigData.ConversionTriggeredFromTimer)), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            Array.Copy(BitConverter.GetBytes(AdcConfigData.ConversionRateHz), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            Array.Copy(BitConverter.GetBytes(AdcConfigData.FullScaleVoltage), 0, l_Cmd, l_Index, 4);
            l_Index = l_Index + 4;
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 7, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_WRITE_ADC_CONFIG_VALUES,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        /// <summary>
        ///  Reads all ADC samples in an array of doubles
        /// </summary>
        /// <param name="Samples"></param>
        /// <returns></returns>
        public bool ReadBoardADCSamples(ref double[] Samples)
        {
            // The caller sizes Samples. One four-byte float is read per element from consecutive
            // payload positions and widened to double, and the array is left unchanged on failure.
            // If the reply ends before Samples.Length floats, BitConverter throws. This uses
            // sub-command 16 on the Phoenix device, while ReadADCSamples uses 103 on the active
            // device.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 16);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_ADC_VALUES,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                for (int i = 0; i < Samples.GetLength(0); i++)
                {
                    Single temp = BitConverter.ToSingle(l_Resp, l_Index + i * 4);
                    Samples[i] =  temp;
                    
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;           
        }
        public bool ReadMainDspRevision(out PHOENIX_REVISION Revision)
        {
            // Unpacks the 32-bit version highest byte first as Development, Major, Minor, Build,
            // so 0x01020304 gives Development 1, Major 2, Minor 3, Build 4. This differs from the
            // byte order ReadFPGARevision uses.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 14);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_MAIN_DSP_REVISION,
                                                      out l_Error);
            }
            if (!l_Error)
            { 
                UInt32 uVersion = BitConverter.ToUInt32(l_Resp, l_Index);
                Revision.Development = (ushort)(uVersion >> 24 & 0xFF);
                Revision.Major = (ushort)(uVersion >> 16 & 0xFF);
                Revision.Minor =  (ushort)(uVersion >> 8 & 0xFF);
                Revision.Build = (ushort)(uVersion  & 0xFF);
                l_Read = true;
            }
            else
            {
                Revision.Development  = 0;
                Revision.Major = 0;
                Revision.Minor = 0;
                Revision.Build = 0;
                l_Read = false;
            }
            return l_Read;           
        }

        public bool ReadEncoderDspRevision(out PHOENIX_REVISION Revision)
        {
            // Same unpacking as ReadMainDspRevision, requested with sub-command 15.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 15);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.BOARD_TEST_READ_ENCODER_DSP_REVISION,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                UInt32 uVersion = BitConverter.ToUInt32(l_Resp, l_Index);
                Revision.Development = (ushort)(uVersion >> 24 & 0xFF);
                Revision.Major = (ushort)(uVersion >> 16 & 0xFF);
                Revision.Minor = (ushort)(uVersion >> 8 & 0xFF);
                Revision.Build = (ushort)(uVersion & 0xFF);
                l_Read = true;
            }
            else
            {
                Revision.Development = 0;
                Revision.Major = 0;
                Revision.Minor = 0;
                Revision.Build = 0;
                l_Read = false;
            }
            return l_Read;
        }

        /// <summary>
        /// Reboots the Phoenix. Used instead after writing to ethernet hardware
        /// </summary>
        /// <returns></returns>
        public bool RebootPhoenix()
        {
            // Sends sub-command 204 to the active device with no payload and no wait for a reply,
            // so the result only says whether the send succeeded.
            return TheConnectedDevice.SendCommand((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 204);
        }

        #endregion

        #region CalibratePage
        public bool ReadCalibrationInfo(out CALIBRATION_INFO_DATA CalInfo)
        {
            // Sub-command 100 returns a calibration date as three 16-bit fields followed by three
            // one-byte initials, nine bytes in all. CalibratorInitials is allocated with three
            // entries before the request, so callers can index it even after a failure.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            CalInfo = new CALIBRATION_INFO_DATA();
            CalInfo.CalibratorInitials = new char[3];

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST),
                                                              100);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                                                      eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.
                                                          CALIBRATE_READ_DATE_PERF_BY, out l_Error);
            }
            if (!l_Error)
            {
                CalInfo.CalibrationDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                CalInfo.CalibrationDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                CalInfo.CalibrationDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                for (int i = 0; i < 3; i++)
                {
                    CalInfo.CalibratorInitials[i] = (char)(l_Resp[l_Index++]);
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;

        }
        public bool PrepareForCalibration(bool SetTheoreticalCoefficients)
        {
            // Sends the theoretical-coefficients flag as a four-byte 1 or 0 with sub-command 101;
            // only the error status matters, so the returned payload offset is discarded.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(SetTheoreticalCoefficients)), 0, l_Cmd, 0, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 101, l_Cmd, 4);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_PREPARE, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool ReadCalibrationCoefficients(int Channel, int FullScaleVoltage, out float Gain, out float Offset)
        {
            // Asks for the coefficients of one channel and full-scale voltage (eight bytes,
            // sub-command 104). The reply carries gain then offset as floats, and both are 0 on
            // failure.
            bool l_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(FullScaleVoltage), 0, l_Cmd, 4, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 104, l_Cmd, 8);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_READ_CALCOEFFS,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                Gain = BitConverter.ToSingle(l_Resp, l_Index);
                Offset = BitConverter.ToSingle(l_Resp, l_Index + 4);
                l_Read = true;
            }
            else
            {
                Gain = 0;
                Offset = 0;
                l_Read = false;
            }
            return l_Read;

        }
        public bool SetMeasuringRangeAndConnectChannel(int FullScaleVoltage, int Channel)
        {
            // Runs two exchanges in order. It first sets the range with sub-command 102, then,
            // only if that succeeded, writes the front-end connection state so that only Channel
            // is enabled. The table has one two-byte entry per channel for all MAX_CHANNELS, 24
            // bytes, and a Channel outside 0 to 11 leaves every entry disabled. On success the
            // method has slept 500 ms twice, one second in all.
            bool l_Set;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(FullScaleVoltage), 0, l_Cmd, 0, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 102, l_Cmd, 4);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_SET_RANGE, out l_Error);
            }
            if (!l_Error)
            {
                int i = 0;
                int Index = 0;
                
                for(i = 0; i < MAX_CHANNELS; i++)
                {
                    int iTristateState;
                    if(i == Channel)
                        iTristateState = (int)eTRISTATE_STATE.OUTPUT_ENABLED;
                    else
                        iTristateState = (int)eTRISTATE_STATE.OUTPUT_DISABLED;

                    // The table overwrites the start of l_Cmd, including the range value sent
                    // before, and only the first two bytes of each int state are copied.
                    Array.Copy(BitConverter.GetBytes(iTristateState), 0, l_Cmd, Index, 2);
                    Index += 2;
                }
                // kill some time
                System.Threading.Thread.Sleep(500);
                l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 
                                        (int)(eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE), l_Cmd, 24);

                // Reset so that an empty reply to the second request counts as failure instead of
                // carrying over the first request's success.
                l_Error = true;
                if (l_Resp[0] != 0)
                {
                    ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE, out l_Error);
                }
            }
            if (!l_Error)
            {
                // kill more time
                System.Threading.Thread.Sleep(500);
                l_Set = true;
            }
            else
            {
                l_Set = false;
            }
            return l_Set;
        }
        /// <summary>
        ///  Reads all ADC samples in an array of doubles
        /// </summary>
        /// <param name="Samples"></param>
        /// <returns></returns>
        public bool ReadADCSamples(ref double[] Samples)
        {
            // Same unpacking as ReadBoardADCSamples, but sent through the active device with
            // sub-command 103, so it reaches the Falcon device when that one is active.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 103);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_READ_ADC_VALUES,
                                                      out l_Error);
            }
            if (!l_Error)
            {
                for (int i = 0; i < Samples.GetLength(0); i++)
                {
                    Single temp = BitConverter.ToSingle(l_Resp, l_Index + i * 4);
                    Samples[i] =  temp;
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;
        }
        public bool WriteCalibrationCoefficients(int Channel, int FullScaleVoltage, float Gain, float Offset)
        {
            // Sixteen-byte payload of channel, full-scale voltage, gain and offset, four bytes
            // each, sent as sub-command 105; only the reply's error status is checked.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(FullScaleVoltage), 0, l_Cmd, 4, 4);
            Array.Copy(BitConverter.GetBytes(Gain), 0, l_Cmd, 8, 4);
            Array.Copy(BitConverter.GetBytes(Offset), 0, l_Cmd, 12, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 105, l_Cmd, 16, 10000);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_CALCOEFFS, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool ApplyCalibrationCoefficients(int Channel, bool [] Ranges)
        {
            // The payload is the channel followed by one four-byte 1 or 0 per entry of Ranges, so
            // its length is 4 + 4 × Ranges.Length. Five ranges give 24 bytes, and more than 31
            // entries would overflow the 128-byte buffer.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
         
            foreach (bool bE in Ranges)
            {
                Array.Copy(BitConverter.GetBytes(Convert.ToInt32(bE)), 0, l_Cmd, l_Index, 4);
                l_Index += 4;
            }

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 106, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_APPLY_CALCOEFFS, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool WriteCalibrationSignoff(CALIBRATION_INFO_DATA CalInfo)
        {
            // Nine-byte payload in the layout ReadCalibrationInfo reads: day, month and year at 0,
            // 2 and 4, then one byte per initial at 6, 7 and 8. GetBytes on a char yields two
            // bytes and only the first is copied. CalibratorInitials must hold at least three
            // entries.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Day), 0, l_Cmd, 0, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Month), 0, l_Cmd, 2, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Year), 0, l_Cmd, 4, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[0]), 0, l_Cmd, 6, 1);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[1]), 0, l_Cmd, 7, 1);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[2]), 0, l_Cmd, 8, 1);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 107, l_Cmd, 9);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_CALSIGNOFF, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }

        public bool UpdateCalibrationChanges(bool Reboot)
        {
            // Sends sub-command 108 with a four-byte reboot flag and returns true only on an
            // error-free reply.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(Reboot)), 0, l_Cmd, 0, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 108, l_Cmd, 4, 20000);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_UPDATE_CHANGES, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }

        public bool ConnectAllADCChannelsToFrontEnd()
        {
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int i = 0;
            int Index = 0;

            // All MAX_CHANNELS entries are set to enabled, using the same 24-byte table as
            // SetMeasuringRangeAndConnectChannel. This is sent on the currently connected device.
            for (i = 0; i < MAX_CHANNELS; i++)
            {
                int iTristateState;

                iTristateState = (int)(eTRISTATE_STATE.OUTPUT_ENABLED);
                Array.Copy(BitConverter.GetBytes(iTristateState), 0, l_Cmd, Index, 2);
                Index += 2;
            }
            // Sent in one exchange, without the pauses that SetMeasuringRangeAndConnectChannel
            // adds around its table write.
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST),
                                    (int)(eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE), l_Cmd, 24);

            l_Error = true;
            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool DisconnectAllADCChannelsFromFrontEnd()
        {
            // Counterpart of ConnectAllADCChannelsToFrontEnd that sets all 12 entries of the
            // 24-byte table to OUTPUT_DISABLED.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int i = 0;
            int Index = 0;

            for (i = 0; i < MAX_CHANNELS; i++)
            {
                int iTristateState;

                iTristateState = (int)(eTRISTATE_STATE.OUTPUT_DISABLED);
                Array.Copy(BitConverter.GetBytes(iTristateState), 0, l_Cmd, Index, 2);
                Index += 2;
            }
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST),
                                    (int)(eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE), l_Cmd, 24);

            l_Error = true;
            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool GetActiveCalibrationCoefficients(uint Board, int Channel, out float[] SlopeCoeffs, out float[] OffsetCoeffs)
        {
            // Sends Channel at offset 0 and Board at offset 4, the reverse of the parameter order,
            // with sub-command 111. The reply holds MAX_RANGES slopes followed by MAX_RANGES
            // offsets: slope i is at payload + 4i and offset i at payload + 20 + 4i. Both arrays
            // are allocated before the request and stay all zero on failure.
            bool l_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            SlopeCoeffs = new float[MAX_RANGES];
            OffsetCoeffs = new float[MAX_RANGES];

            Array.Copy(BitConverter.GetBytes(Channel), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(Board), 0, l_Cmd, 4, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 111, l_Cmd, 8);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.GET_ACTIVE_CALIBRATION_COEFFICENTS, out l_Error);
            }
            if (!l_Error)
            {
                int Index = l_Index;
                int OffIndex = l_Index + (sizeof(float)*MAX_RANGES);
                for(int i= 0; i < MAX_RANGES; i++)
                {
                    SlopeCoeffs[i] = BitConverter.ToSingle(l_Resp, Index + (i * sizeof(float)));
                    OffsetCoeffs[i] = BitConverter.ToSingle(l_Resp, OffIndex + (i * sizeof(float)));
                    l_Index += sizeof(float);
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;
        }
        public bool GetTheoreticalCalibrationCoefficients(out float[] SlopeCoeffs, out float[] OffsetCoeffs)
        {
            // Same reply layout as GetActiveCalibrationCoefficients, requested with sub-command
            // 112 and no payload.
            bool l_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            SlopeCoeffs = new float[MAX_RANGES];
            OffsetCoeffs = new float[MAX_RANGES];

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 112);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.GET_THEORETICAL_CALIBRATION_COEFFICENTS, out l_Error);
            }
            if (!l_Error)
            {
                int Index = l_Index;
                int OffIndex = l_Index + (sizeof(float) * MAX_RANGES);
                for (int i = 0; i < MAX_RANGES; i++)
                {
                    SlopeCoeffs[i] = BitConverter.ToSingle(l_Resp, Index + (i * sizeof(float)));
                    OffsetCoeffs[i] = BitConverter.ToSingle(l_Resp, OffIndex + (i * sizeof(float)));
                    l_Index += sizeof(float);
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;
        }

        public bool SetFalconOptions(int board)
        {
            // Sends a flag and a zero-based board index with sub-command 150. A board of 0 or less
            // sets the flag to 1 and sends index 0. Otherwise the flag is 0 and the index is board
            // − 1, so board 3 sends index 2.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            bool l_Using_T4_Zero_Value = false;

            if (board <= 0)
            {
                l_Using_T4_Zero_Value = true;
                board = 1;
            }
            
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(l_Using_T4_Zero_Value)), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes(board - 1), 0, l_Cmd, 4, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 150, l_Cmd, 8);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_FALCON_OPTIONS, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }

        #endregion

        #region DigitalCalibration

        public bool WriteDigCalCompValues(int NumberOfInputs, int Index, int[] PosCompValues, int[] NegCompValues)
        {
            // The payload is the input count and Index, followed by NumberOfInputs positive values
            // and then NumberOfInputs negative values, four bytes each, so 8 + 8 × NumberOfInputs
            // bytes. Fifteen inputs fill the 128-byte buffer exactly, while sixteen make
            // Array.Copy throw, as does a value array shorter than NumberOfInputs.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes(NumberOfInputs), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            Array.Copy(BitConverter.GetBytes(Index), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            for(int i = 0; i < NumberOfInputs; i++)
            {
                Array.Copy(BitConverter.GetBytes(PosCompValues[i]), 0, l_Cmd, l_Index, 4);
                l_Index += 4;
            }
            for (int i = 0; i < NumberOfInputs; i++)
            {
                Array.Copy(BitConverter.GetBytes(NegCompValues[i]), 0, l_Cmd, l_Index, 4);
                l_Index += 4;
            }
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 123, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_DI_WRITE_COMP_VALUES, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }
        public bool ReadDigCalCompValues(int Index, ref int[] PosCompValues, ref int[] NegCompValues)
        {
            // Sends Index with sub-command 122. The reply holds a count, then that many positive
            // and that many negative four-byte values, which are written into the caller's arrays
            // in place.
            bool l_Read;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;
            Array.Copy(BitConverter.GetBytes(Index), 0, l_Cmd, 0, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 122, l_Cmd, 4);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_DI_READ_COMP_VALUES, out l_Error);
            }
            if (!l_Error)
            {
                int NumInputs = BitConverter.ToInt32(l_Resp, l_Index);
                l_Index += 4;
                // The count is rejected, returning false with the arrays untouched, when it is
                // negative, larger than either array, or larger than the reply can hold. Each
                // input needs 8 bytes, so with 40 bytes after the count at most 5 inputs are
                // accepted. Entries past an accepted count keep their old values.
                if (NumInputs < 0 || NumInputs > PosCompValues.Length || NumInputs > NegCompValues.Length ||
                    NumInputs > (l_Resp.Length - l_Index) / 8)
                {
                    l_Read = false;
                }
                else
                {
                    for(int i = 0; i < NumInputs; i++)
                    {
                        PosCompValues[i] = BitConverter.ToInt32(l_Resp, l_Index);
                        l_Index += 4;
                    }
                    for (int i = 0; i < NumInputs; i++)
                    {
                        NegCompValues[i] = BitConverter.ToInt32(l_Resp, l_Index);
                        l_Index += 4;
                    }
                    l_Read = true;
                }
            }
            else
            {
                l_Read = false;
            }
            return l_Read;
        }
        public bool ReadDigCalibrationInfo(out CALIBRATION_INFO_DATA CalInfo)
        {
            // Same nine-byte layout as ReadCalibrationInfo, read with sub-command 120.
            bool l_Read;
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            CalInfo = new CALIBRATION_INFO_DATA();
            CalInfo.CalibratorInitials = new char[3];

            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST),
                                                                120);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                                                      eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.
                                                          CALIBRATE_DI_READ_DATE_PERF_BY, out l_Error);
            }
            if (!l_Error)
            {
                CalInfo.CalibrationDate.Day = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                CalInfo.CalibrationDate.Month = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                CalInfo.CalibrationDate.Year = BitConverter.ToUInt16(l_Resp, l_Index);
                l_Index = l_Index + 2;
                for (int i = 0; i < 3; i++)
                {
                    CalInfo.CalibratorInitials[i] = (char)(l_Resp[l_Index++]);
                }
                l_Read = true;
            }
            else
            {
                l_Read = false;
            }
            return l_Read;
        }

        public uint DigCalRegister(eREAD_REGISTER_COMMAND cmd, float ThresholdVoltage, ref uint Counter, ref int[] CompValues)
        {
            // Sends the threshold voltage as a float and the register command as four bytes with
            // sub-command 121. It returns the number of values received, 0 on any failure. The
            // reply holds that count, a counter and then the values.
            uint Ret = 0;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;
            Array.Copy(BitConverter.GetBytes(ThresholdVoltage), 0, l_Cmd, 0, 4);
            Array.Copy(BitConverter.GetBytes((uint)cmd), 0, l_Cmd, 4, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 
                                                                    121, l_Cmd, 8);

            if(l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_DI_REGISTER_VALUES, out l_Error);
            }
            if(!l_Error)
            {
                Ret = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index += 4;
                // Counter is written before the count is checked, so it can change even when the
                // method returns 0.
                Counter = BitConverter.ToUInt32(l_Resp, l_Index);
                l_Index += 4;
                // A count larger than the rest of the reply can hold becomes 0 and no values are
                // copied; with 20 bytes left, any count above 5 becomes 0.
                if (Ret > (uint)((l_Resp.Length - l_Index) / 4))
                    Ret = 0;
                // CompValues grows to the count when too small but never shrinks. A length-4 array
                // with a count of 10 is resized to 10, while a length-20 array keeps 20 entries
                // with only the first 10 updated.
                if(CompValues.Length < Ret)
                    Array.Resize(ref CompValues, (int)Ret);
                for (int i = 0; i < Ret; i++)
                {
                    CompValues[i] = BitConverter.ToInt32(l_Resp, l_Index);
                    l_Index += 4;
                }
            }
            return Ret;
        }
        public bool WriteDigCalibrationSignoff(CALIBRATION_INFO_DATA CalInfo)
        {
            // Same nine-byte sign-off layout as WriteCalibrationSignoff, sent with sub-command
            // 124.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Day), 0, l_Cmd, 0, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Month), 0, l_Cmd, 2, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibrationDate.Year), 0, l_Cmd, 4, 2);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[0]), 0, l_Cmd, 6, 1);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[1]), 0, l_Cmd, 7, 1);
            Array.Copy(BitConverter.GetBytes(CalInfo.CalibratorInitials[2]), 0, l_Cmd, 8, 1);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 124, l_Cmd, 9);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_DI_WRITE_CALSIGNOFF, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;

        }
        public bool UpdateDigCalibrationChanges(bool Reboot)
        {
            // Same as UpdateCalibrationChanges, but with sub-command 125.
            bool l_Sent;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;

            Array.Copy(BitConverter.GetBytes(Convert.ToInt32(Reboot)), 0, l_Cmd, 0, 4);
            l_Resp = TheConnectedDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 125, l_Cmd, 4, 20000);

            if (l_Resp[0] != 0)
            {
                ParseProductionTestResponse(l_Resp,
                    eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.CALIBRATE_DI_UPDATE_CHANGES, out l_Error);
            }
            if (!l_Error)
            {
                l_Sent = true;
            }
            else
            {
                l_Sent = false;
            }
            return l_Sent;
        }


        #endregion

        #region Flash Settings

        private bool CheckMainCompat(Form myForm)
        {
            // Reads the main DSP revision through the parent form's board test interface and
            // compares it with the minimum held by DigitalCalibration. Returns true only when the
            // read succeeds and the revision is not lower; otherwise a message box explains the
            // failure before false is returned.
            bool Ret = false;
            PHOENIX_REVISION Revision = new PHOENIX_REVISION();

            if(MyParent.BoardTestInterface.ReadMainDspRevision(out Revision))
            {
                long iCurrentComp = DigitalCalibration.MinimumCompatiblePhoenixRevison.Major * 16777216L + 
                    DigitalCalibration.MinimumCompatiblePhoenixRevison.Minor * 65536L +
                    DigitalCalibration.MinimumCompatiblePhoenixRevison.Build * 256L + 
                    DigitalCalibration.MinimumCompatiblePhoenixRevison.Development;

                long iTestVersion = (long)Revision.Major * 16777216L +
                    (long)Revision.Minor * 65536L +
                    (long)Revision.Build * 256L +
                    (long)Revision.Development;

                if(iTestVersion >= iCurrentComp)
                    Ret = true;
                else
                {
                    string strMessage;
                    strMessage =
                    string.Format("The Phoenix main firmware revision {0}.{1}.{2}.{3} is not compatible for the minimum required revision {4}.{5}.{6}.{7}. Goodbye.",
                        Revision.Major, Revision.Minor, Revision.Build, Revision.Development,
                        DigitalCalibration.MinimumCompatiblePhoenixRevison.Major, 
                        DigitalCalibration.MinimumCompatiblePhoenixRevison.Minor, 
                        DigitalCalibration.MinimumCompatiblePhoenixRevison.Build, 
                        DigitalCalibration.MinimumCompatiblePhoenixRevison.Development);
                    // Shown with myForm as owner, whereas the read-failure message below has no
                    // owner.
                    MessageBox.Show(myForm, strMessage, "Revision Compatibility", MessageBoxButtons.OK);                    
                }
            }
            else
            {
                MessageBox.Show("Unable to verify main firmware compatibility. Goodbye", "Revision Compatibility", MessageBoxButtons.OK);
            }
            return Ret;
        }

        private bool CheckEncoderCompat(Form myForm)
        {
            // Same packing and comparison as CheckMainCompat, against the minimum encoder
            // revision.
            bool Ret = false;
            PHOENIX_REVISION Revision = new PHOENIX_REVISION();

            if (MyParent.BoardTestInterface.ReadEncoderDspRevision(out Revision))
            {
                long iCurrentComp = DigitalCalibration.MinimumCompatibleEncoderRevison.Major * 16777216L +
                    DigitalCalibration.MinimumCompatibleEncoderRevison.Minor * 65536L +
                    DigitalCalibration.MinimumCompatibleEncoderRevison.Build * 256L +
                    DigitalCalibration.MinimumCompatibleEncoderRevison.Development;

                long iTestVersion = (long)Revision.Major * 16777216L +
                    (long)Revision.Minor * 65536L +
                    (long)Revision.Build * 256L +
                    (long)Revision.Development;

                if (iTestVersion >= iCurrentComp)
                    Ret = true;
                else
                {
                    string strMessage;
                    strMessage =
                    string.Format("The Phoenix encoder firmware revision {0}.{1}.{2}.{3} is not compatible for the minimum required revision {4}.{5}.{6}.{7}. Goodbye.",
                        Revision.Major, Revision.Minor, Revision.Build, Revision.Development,
                        DigitalCalibration.MinimumCompatibleEncoderRevison.Major,
                        DigitalCalibration.MinimumCompatibleEncoderRevison.Minor,
                        DigitalCalibration.MinimumCompatibleEncoderRevison.Build,
                        DigitalCalibration.MinimumCompatibleEncoderRevison.Development);
                    MessageBox.Show(myForm, strMessage, "Revision Compatibility", MessageBoxButtons.OK);
                }
            }
            else
            {
                MessageBox.Show("Unable to verify encoder firmware compatibility. Goodbye", "Revision Compatibility", MessageBoxButtons.OK);
            }
            return Ret;
        }

        private bool CheckFpgaCompat(Form myForm)
        {
            // Same packing and comparison as CheckMainCompat, against the minimum FPGA revision
            // read through ReadFPGARevision.
            bool Ret = false;
            PHOENIX_REVISION Revision = new PHOENIX_REVISION();

            if (MyParent.BoardTestInterface.ReadFPGARevision(out Revision))
            {
                long iCurrentComp = DigitalCalibration.MinimumCompatibleFpgaRevison.Major * 16777216L +
                    DigitalCalibration.MinimumCompatibleFpgaRevison.Minor * 65536L +
                    DigitalCalibration.MinimumCompatibleFpgaRevison.Build * 256L +
                    DigitalCalibration.MinimumCompatibleFpgaRevison.Development;

                long iTestVersion = (long)Revision.Major * 16777216L +
                    (long)Revision.Minor * 65536L +
                    (long)Revision.Build * 256L +
                    (long)Revision.Development;

                if (iTestVersion >= iCurrentComp)
                    Ret = true;
                else
                {
                    string strMessage;
                    strMessage =
                    string.Format("The Phoenix fpga revision {0}.{1}.{2}.{3} is not compatible for the minimum required revision {4}.{5}.{6}.{7}. Goodbye.",
                        Revision.Major, Revision.Minor, Revision.Build, Revision.Development,
                        DigitalCalibration.MinimumCompatibleFpgaRevison.Major,
                        DigitalCalibration.MinimumCompatibleFpgaRevison.Minor,
                        DigitalCalibration.MinimumCompatibleFpgaRevison.Build,
                        DigitalCalibration.MinimumCompatibleFpgaRevison.Development);
                    MessageBox.Show(myForm, strMessage, "Revision Compatibility", MessageBoxButtons.OK);
                }
            }
            else
            {
                MessageBox.Show("Unable to verify fpga compatibility. Goodbye", "Revision Compatibility", MessageBoxButtons.OK);
            }
            return Ret;
        }
        public bool CheckBoardRevisionCompatibility(Form myForm)
        {
            // The && chain checks the FPGA, then the encoder, then the main firmware and stops at
            // the first failure. At most one of the three message boxes appears, and revisions
            // after a failure are not read.
            bool Ret = false;
            if(CheckFpgaCompat(myForm) &&
               CheckEncoderCompat(myForm) &&
               CheckMainCompat(myForm))
            {
                Ret = true;
            }
            return Ret;
        }
        #endregion

        #region FlashFile
        public bool FlashMainHexFile(FLASH_MEMORY_ARGS Args)
        {
            return FlashHexFile(eUPDATE_TARGET.MAIN_DSP_CODE, Args);
        }
        public bool FlashEncoderHexFile(FLASH_MEMORY_ARGS Args)
        {
            return FlashHexFile(eUPDATE_TARGET.ENCODER_DSP_CODE, Args);
        }
        
        public bool FlashFpgaLcaFile(FLASH_MEMORY_ARGS Args)
        {
            return FlashHexFile(eUPDATE_TARGET.FPGA_CODE, Args);
        }

        public bool FlashHexFile(eUPDATE_TARGET Target, FLASH_MEMORY_ARGS Args)
        {
            // Runs the flash pipeline for one target. It reads the file, validates it, extracts
            // the code bytes and their checksum, and tells the board the size and checksum. It
            // then downloads the code in chunks, has the board verify the checksum, and writes to
            // flash with the optional reboot. Each stage runs only if the previous one succeeded,
            // and true is returned only when the final write succeeds. Read and validation
            // failures are reported inside those helpers, and the later stages by the messages
            // here.
            bool Ret = false;

            byte[] FileArray;
            if(ReadHexFile(Args.FileName, out FileArray))
            {
                if(IsFileValid(Target, ref FileArray))
                {
                    byte[] CodeArray;
                    int CheckSum;
                    int TotalSize;
                    ExtractCodeFromFileArray(Target, ref FileArray, out CodeArray, out CheckSum);
                    TotalSize = CodeArray.Length;
                    // TotalSize is the extracted code length, not the file size; for DSP files
                    // that is one byte per hex digit pair.
                    if(PrepareBufferForCode(Target, (uint)TotalSize, (uint)CheckSum))
                    {
                        UpdateProgress(string.Format("Preparing buffer for file download succeeded on {0} at {1}",
                            DateTime.Now.ToLongDateString(), 
                            DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                        if(DownloadCode(Target, ref CodeArray))
                        {
                            UpdateProgress(string.Format("Downloading code succeeded on {0} at {1}",
                                DateTime.Now.ToLongDateString(),
                                DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                            if (CheckSumValidateDownloadedCode(Target))
                            {
                                UpdateProgress(string.Format("Checksum of downloaded code verified on {0} at {1}",
                                    DateTime.Now.ToLongDateString(),
                                    DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                                if (WriteCodeToFlashMemory(Target, Args.bReboot))
                                {
                                    UpdateProgress(string.Format("Writing code to flash memory succeeded on {0} at {1}",
                                        DateTime.Now.ToLongDateString(),
                                        DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                    Ret = true;
                                }
                                else
                                {
                                    UpdateProgress(string.Format("Writing code to flash memory failed on {0} at {1}",
                                        DateTime.Now.ToLongDateString(),
                                        DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                }
                            }
                            else
                            {
                                UpdateProgress(string.Format("Checksum of downloaded code failed on {0} at {1}",
                                    DateTime.Now.ToLongDateString(),
                                    DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                            }
                        }
                        else
                        {
                            UpdateProgress(string.Format("Downloading code failed on {0} at {1}",
                                DateTime.Now.ToLongDateString(),
                                DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);                           
                        }
                    }
                    else
                    {
                        UpdateProgress(string.Format("Preparing buffer for file download failed on {0} at {1}",
                            DateTime.Now.ToLongDateString(),
                            DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    }
                }
            }
            return Ret;
        }

        private bool ReadHexFile(string FileName, out byte[] FileArray)
        {
            // Any exception from File.ReadAllBytes is caught and reported with its full text.
            // FileArray is then null and the result false, which stops FlashHexFile before
            // validation.
            UpdateProgress(string.Format("Reading code file {0} on {1} at {2}",
                FileName, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            bool Ret;
            try
            {
                FileArray = File.ReadAllBytes(FileName);
                Ret = true;
            }
            catch (Exception ex)
            {
                FileArray = null;
                Ret = false;
                UpdateProgress(string.Format("Error reading file on {0} at {1} : file {2} error {3}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString(), FileName, ex.ToString()),
                    "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }
            return Ret;
        }
        private bool IsFileValid(eUPDATE_TARGET Target, ref byte[] FileArray)
        {
            // Any target other than the three handled returns false without a message. A DSP file
            // shorter than six bytes makes the character check throw.
            int Index;
            bool Ret = false;
            char []CheckArray;

            if(Target == eUPDATE_TARGET.MAIN_DSP_CODE)
            {
                // Main DSP files need '$', 'A', 'b' at byte offsets 3 to 5, and encoder files need
                // '$', 'A', '3' at the same offsets.
                CheckArray = new[] { '$', 'A', 'b' };
                UpdateProgress(string.Format("Validating file as an main dsp code file on {0} at {1}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                Ret = true;
                for (Index = 0; Index < CheckArray.Length; Index++)
                {
                    // Compares a char with a byte, so each file byte is compared with the
                    // character's code.
                    if (CheckArray[Index] != FileArray[Index + 3])
                    {
                        Ret = false;
                        break;
                    }
                }
                if (!Ret)
                {
                    UpdateProgress(string.Format("File found to be invalid main dsp code file on {0} at {1}",
                        DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Failed", 
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
            }
            else if(Target == eUPDATE_TARGET.ENCODER_DSP_CODE)
            {
                CheckArray = new[] { '$', 'A', '3' };
                UpdateProgress(string.Format("Validating file as an encoder dsp code file on {0} at {1}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                Ret = true;
                for (Index = 0; Index < CheckArray.Length; Index++)
                {
                    if (CheckArray[Index] != FileArray[Index + 3])
                    {
                        Ret = false;
                        break;
                    }
                }
                if (!Ret)
                {
                    UpdateProgress(string.Format("File found to be invalid encode dsp code file on {0} at {1}",
                        DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Failed",
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
            }
            else if(Target == eUPDATE_TARGET.FPGA_CODE)
            {
                UpdateProgress(string.Format("Validating file as an fpga code file on {0} at {1}",
                    DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                // FPGA files are checked only by length, which must be exactly 2097152 bytes.
                if(FileArray.Length == 2097152)
                {
                    Ret = true;
                }
                else
                {
                    UpdateProgress(string.Format("File found to be invalid fpga code file on {0} at {1}",
                        DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Failed",
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                }
            }

            return Ret;
        }

        private void ExtractCodeFromFileArray(eUPDATE_TARGET Target, ref byte[] FileArray, out byte[] CodeArray, out int CheckSum)
        {
            // Turns a validated file into the code bytes to download and their checksum, the plain
            // int sum of every code byte. DSP files are read as text, hex digit pairs from a fixed
            // start offset. FPGA files are binary, and each byte is bit-reversed. ArrayList
            // collects the bytes before they are copied into CodeArray.
            ArrayList Temp = new ArrayList();
            CheckSum = 0;
            if(Target == eUPDATE_TARGET.MAIN_DSP_CODE || Target == eUPDATE_TARGET.ENCODER_DSP_CODE)
            {
                int Index;

                // Text starts at offset 16 for main DSP files and at offset 14 for encoder files.
                if (Target == eUPDATE_TARGET.MAIN_DSP_CODE)
                    Index = 16;
                else
                    Index = 14;
                // Each pair consumes two bytes. The loop ends at a 0x03 byte or when the index
                // reaches the file end.
                while (Index < FileArray.Length)
                {
                    byte b;
                    // Byte 0x03 ends the data, a space is skipped, and a carriage return skips
                    // itself and the byte after it.
                    if (FileArray[Index] == 0x03)          /* End of text */
                        break;
                    else if (FileArray[Index] == 0x20)     /* Space */
                    {
                        ++Index;
                        continue;
                    }
                    else if (FileArray[Index] == 0x0D)  /* RETURN */
                    {
                        Index += 2;
                        continue;
                    }

                    // Each pair forms one byte, first digit high. Digits 0 to 9 map to 0 to 9, and
                    // any other byte is taken as an uppercase letter counted from 'A' as 10; the
                    // subtraction happens before the shift. For example, '3' and 'F' give 0x30 |
                    // 0x0F = 0x3F, adding 63 to the checksum.
                    if (FileArray[Index] >= '0' && FileArray[Index] <= '9')
                        b = (byte)((FileArray[Index]) - ('0') << 4);
                    else
                        b = (byte)((FileArray[Index]) - ('A') + 10 << 4);

                    if (FileArray[Index + 1] >= '0' && FileArray[Index + 1] <= '9')
                        b |= (byte)((FileArray[Index + 1]) - ('0'));
                    else
                        b |= (byte)((FileArray[Index + 1]) - ('A') + 10);

                    // This sum is what FlashHexFile later passes to PrepareBufferForCode along
                    // with the code length.
                    Temp.Add(b);
                    CheckSum += b;
                    Index += 2;
           
                }
            }
            else if (Target == eUPDATE_TARGET.FPGA_CODE)
            {
                // Reverses the bit order of every byte, so 0x01 becomes 0x80 and 0x03 becomes
                // 0xC0. The int checksum stays in range: 2097152 bytes of at most 255 sum to at
                // most 534773760.
                for(int Index = 0; Index < FileArray.Length; Index++)
                {
                    byte OldData = (FileArray[Index]);
                    byte NewData = 0;
                    for(int Bit = 0; Bit < 8; Bit++)
                    {
                        NewData <<= 1;
                        if ((OldData & 0x01) > 0)
                            NewData |= 0x01;
                        OldData >>= 1;
                    }
                    Temp.Add(NewData);
                    CheckSum += NewData;
                }
            }
            CodeArray = new byte[Temp.Count];
            Temp.CopyTo(CodeArray);

        }
        private bool PrepareBufferForCode(eUPDATE_TARGET Target, uint TotalCodeLength, uint CheckSum)
        {
            // Twelve-byte request with sub-command 200 holding the target, code length and
            // checksum, four bytes each. FlashHexFile downloads nothing unless this succeeds.
            bool Ret;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;

            Array.Copy(BitConverter.GetBytes((uint)Target), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            Array.Copy(BitConverter.GetBytes(TotalCodeLength), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            Array.Copy(BitConverter.GetBytes(CheckSum), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 200, l_Cmd, l_Index);

            if (l_Resp[0] != 0)
            {
                l_Index = ParseProductionTestResponse(l_Resp, eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.FLASH_PREPARE_BUFFER_FOR_CODE, out l_Error);
            }
            if (!l_Error)
            {
                Ret = true;
            }
            else
            {
                Ret = false;
            }
            return Ret;
        }
        private bool DownloadCode(eUPDATE_TARGET Target, ref byte[] Code)
        {
            // Sends the code in chunks of at most 1024 bytes with sub-command 201, each packet
            // holding the target, the chunk size and the chunk itself. It stops at the first
            // failed reply. An empty array still sends one packet with size 0.
            bool Ret;
            // 8192 bytes leaves room for the 8-byte header plus a full 1024-byte chunk.
            byte[] l_Cmd = new byte[8192];
            byte[] l_Resp;
            bool l_Error;
            int l_Index = 0;
            int Index = 0;
            int Next = Code.Length;
            do
            {
                int Size;
                if (Next > 1024)
                    Size = 1024;
                else
                    Size = Next;
                l_Index = 0;
                Array.Copy(BitConverter.GetBytes((uint)Target), 0, l_Cmd, l_Index, 4);
                l_Index += 4;
                Array.Copy(BitConverter.GetBytes((uint)Size), 0, l_Cmd, l_Index, 4);
                l_Index += 4;
                Array.Copy(Code, Index, l_Cmd, l_Index, Size);
                l_Index += Size;
                // Reset on every pass so an empty reply ends the loop as a failure.
                l_Error = true;
                l_Resp = ThePhoenixDevice.SendCommandAndWaitForReply((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 201, l_Cmd, l_Index);
                if (l_Resp[0] != 0)
                {
                    l_Index = ParseProductionTestResponse(l_Resp,
                                                          eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.FLASH_DOWNLOAD_CODE,
                                                          out l_Error);
                }
                Index += Size;
                Next -=  Size;
                // Progress is the cumulative bytes sent over the total, truncated. For 2500 bytes
                // the chunks are 1024, 1024 and 452, reported as 40, 81 and 100 percent.
                double dProgress = (Index/(double)Code.Length)*100.0;
                UpdateProgress("Downloading code", (int)(dProgress), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            } while (!l_Error && Next > 0);

            if (!l_Error)
            {
                Ret = true;
            }
            else
            {
                Ret = false;
            }
            return Ret;            
        }
        private bool CheckSumValidateDownloadedCode(eUPDATE_TARGET Target)
        {
            // Asks the board to verify the downloaded code (sub-command 202) without waiting, then
            // polls for a reply in 3000 ms waits. The first non-empty reply is parsed and ends the
            // loop. If none arrives within CHECK_SUM_MAX_DELAY_MS, after ten empty polls, l_Error
            // is still true and false is returned. A failed send also returns false.
            bool Ret;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;
            int iElapsed = 0;
            int iMaxWaitForResponse = 3000;

            Array.Copy(BitConverter.GetBytes((uint)Target), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            if(ThePhoenixDevice.SendCommand((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 
                 202, l_Cmd, l_Index))
            {
                do
                {
                    l_Resp = ThePhoenixDevice.RecieveCommandResponse(iMaxWaitForResponse);
                    if (l_Resp[0] != 0)
                    {
                        l_Index = ParseProductionTestResponse(l_Resp,
                           eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.FLASH_CHECK_SUM_VALIDATE_CODE, 
                           out l_Error);
                        break;
                    }
                    else
                    {
                        iElapsed += iMaxWaitForResponse;
                        double dProgress = iElapsed / (double)(WRITE_CODE_MAX_DELAY_MS) * 100.0;
                        UpdateProgress("Writing code to flash memory", (int)dProgress, 
                            ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    }
                } while (iElapsed < CHECK_SUM_MAX_DELAY_MS);
            }
            if (!l_Error)
            {
                Ret = true;
            }
            else
            {
                Ret = false;
            }

            return Ret;
        }
        private bool WriteCodeToFlashMemory(eUPDATE_TARGET Target, bool Reboot)
        {
            // Sends the target and a four-byte reboot flag with sub-command 203, then polls for
            // the reply the same way as CheckSumValidateDownloadedCode but with a budget of
            // WRITE_CODE_MAX_DELAY_MS.
            bool Ret;
            byte[] l_Cmd = new byte[128];
            byte[] l_Resp;
            bool l_Error = true;
            int l_Index = 0;
            int iElapsed = 0;
            int iMaxWaitForResponse = 0;

            Array.Copy(BitConverter.GetBytes((uint)Target), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(Reboot)), 0, l_Cmd, l_Index, 4);
            l_Index += 4;
            if (ThePhoenixDevice.SendCommand((int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST), 
                     203, l_Cmd, l_Index))
            {
                // FPGA writes are polled every 3000 ms and DSP writes every 6000 ms. After five
                // empty 6000 ms polls the progress shows 30000 / 90000, that is 33 percent.
                if(Target == eUPDATE_TARGET.FPGA_CODE)
                    iMaxWaitForResponse = 3000;
                else
                    iMaxWaitForResponse = 6000;
                do
                {
                    l_Resp = ThePhoenixDevice.RecieveCommandResponse(iMaxWaitForResponse);
                    if (l_Resp[0] != 0)
                    {
                        l_Index = ParseProductionTestResponse(l_Resp,
                            eSOCKET_PRODUCTION_TEST_SUB_COMMANDS.FLASH_WRITE_CODE, out l_Error);
                    break;
                    }
                    else
                    {
                        iElapsed += iMaxWaitForResponse;
                        double dProgress = iElapsed / (double)(WRITE_CODE_MAX_DELAY_MS) * 100.0;
                        UpdateProgress("Writing code to flash memory", (int)dProgress, 
                            ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    }
                } while (iElapsed < WRITE_CODE_MAX_DELAY_MS);
            }
            // Only a parsed, error-free reply gives true; a send failure or a timeout leaves
            // l_Error true.
            if (!l_Error)
            {
                Ret = true;
            }
            else
            {
                Ret = false;
            }
            return Ret;
        }
        #endregion
    }
}
