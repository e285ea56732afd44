/*
 * Keeps the device connections and the reply parsing shared by all production-test requests. Two
 * device objects are built in the constructor, and the Phoenix one starts as the active device
 * that identity and calibration requests go through. Connecting to either device first disconnects
 * the active one, sets the shared channel count, and then makes the chosen device active.
 * ParseProductionTestResponse checks the header of each reply and stores the board's error code
 * and message in properties. It returns the offset where the payload starts, and the request
 * methods read their data from there. A calibration voltage source is chosen from the
 * configuration, opened on request and released through CloseVoltageSource.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using NationalInstruments;
using NationalInstruments.NI4882;
using ProductionTestControlsLib;

namespace QuadaLio
{
    public partial class ProductionTest
    {
        /// <summary>
        /// The parent form receives every progress report and is handed to each device and
        /// voltage-source object this class creates.
        /// </summary>
        private ProductionTestForm MyParent;
        private ConfigurationSettings TheConfigSettings;

        private PhoenixDevice ThePhoenixDevice;
        private FalconDevice TheFalconDevice;
        /// <summary>
        /// The device that identity and calibration requests are sent through; it starts as the
        /// Phoenix device and only the two connect methods switch it.
        /// </summary>
        private IDeviceInterface TheConnectedDevice;


        /// <summary>
        /// Written by every ParseProductionTestResponse call, so these describe only the most
        /// recent reply.
        /// </summary>
        private UInt32 TheLastParseErrorCode;
        private string TheLastParseErrorMessage;
        /// <summary>
        /// Size of the fixed error-data area in each reply. Messages longer than this are not read,
        /// and the payload offset always skips this many bytes plus two.
        /// </summary>
        private const int ErrorDataBufferMaxLength = 50;
        private const UInt32 NO_EXT_ERROR = 0;

        /// <summary>
        /// Members without an explicit value continue from the one before, so the DDR2 group runs
        /// 100 to 103 and the flash group 200 to 203.
        /// </summary>
        public enum ePRODUCTION_TEST_EXT_ERROR
        {
            NO_EXT_ERROR   =   0,
            EXT_ERROR_UNSUPPORTED_TEST = 1,               
 	        EXT_ERROR_PARAMETER_OUT_OF_RANGE = 2,  
            EXT_ERROR_PARAMETER_EXCEEDS_MEMORY = 3,  
 	        EXT_ERROR_PARAMETER_TOO_SMALL = 4,                       
 	        EXT_ERROR_UNSUPPORTED_REGISTER = 5,          
 	        EXT_ERROR_INVALID_LED_FUNCTION = 6,      
            EXT_ERROR_INVALID_MAC_ADDRESS = 7,       
            EXT_ERROR_VREF_RECORD_FAILED = 8,        
 	        EXT_ERROR_MALLOC_FAILED = 9,                  
    	    EXT_ERROR_DDR2_FILL_TEST_FAILED		= 100, /* DDR2 Tests Specific Errors */
    	    EXT_ERROR_DDR2_ADDRESS_TEST_FAILED,
            EXT_ERROR_DDR2_MEMORY_WALKING_FAILED,
            EXT_ERROR_DDR2_MEMORY_BYTE_STROBE_FAILED,
    	    EXT_ERROR_PREPARE_FLASH_BUFFER_FAILED	= 200, /* Flash Erase Specific Errors */
		    EXT_ERROR_DOWNLOAD_FLASH_CODE_FAILED,		
		    EXT_ERROR_CHECK_SUM_VERIFICATION_FAILED,	
            EXT_ERROR_WRITE_FLASH_CODE_FAILED,
            EXT_ERROR_EXE = 500,                                /* EXE file specific errors */
            EXT_ERROR_CHKSUM  = 501,                            /* CHKSUM file specific errors */
 	        EXT_ERROR_UNDEFINED       = 1000
        }

        #region MeasureSources
        /// <summary>
        /// Five members indexed 0 to 4, the same count as MAX_RANGES.
        /// </summary>
        public enum RANGE_INDEX
        {
            RNG_IDX_ONE = 0,
            RNG_IDX_TWO = 1,
            RNG_IDX_FIVE = 2,
            RNG_IDX_TEN = 3,
            RNG_IDX_FIFTY = 4
        }

        #endregion
        /// <summary>
        /// Both device objects are created here and are not reassigned anywhere else, so later
        /// connects reuse them. The Phoenix device stays active until ConnectToFalconDevice runs.
        /// </summary>
        public ProductionTest(ProductionTestForm Parent, ConfigurationSettings ConfigSettings)
        {
            MyParent = Parent;
            TheConfigSettings = ConfigSettings;
            ThePhoenixDevice = new PhoenixDevice(Parent);
            TheFalconDevice = new FalconDevice(Parent);
            TheConnectedDevice = ThePhoenixDevice;
        }


        public void Close()
        {
            CloseVoltageSource();
            ThePhoenixDevice.Disconnect();
        }
        #region Voltage Sources

        /// <summary>
        /// Opens a fresh voltage source from the stored configuration, closing any previous one
        /// first, and returns the result of Open.
        /// </summary>
        public bool ConnectCalibrationVoltageSource()
        {
            return OpenVoltageSource(MyParent, TheConfigSettings);
        }
        public void DisconnectCalibrationVoltageSource()
        {
            CloseVoltageSource();
        }
        #endregion

        #region Phoenix Device

        /// <summary>
        /// Disconnects whichever device is active before connecting. It makes the Phoenix device
        /// active even when Connect fails, so later requests go to it either way. The static
        /// channel count becomes 12.
        /// </summary>
        public bool ConnectToPhoenixDevice(string Address, int Port, int SendTimeOutMs, int RecieveTimeOutMs, bool bQuiet = false)
        {
            TheConnectedDevice.Disconnect();
            number_of_channels = MAX_CHANNELS;
            bool b = ThePhoenixDevice.Connect(Address, Port, SendTimeOutMs, RecieveTimeOutMs);
            TheConnectedDevice = ThePhoenixDevice;
            return b;
        }

        /// <summary>
        /// Write-only; the value goes straight to the Phoenix device object.
        /// </summary>
        public bool PhoenixDeviceQuiet { 
            set 
            {
                ThePhoenixDevice.Quiet = value;
            } 
        }

        #endregion

        #region Falcon Device
        /// <summary>
        /// Same sequence as ConnectToPhoenixDevice, but sets the channel count to 4 and makes the
        /// Falcon device active.
        /// </summary>
        public bool ConnectToFalconDevice(string Address, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
        {
            TheConnectedDevice.Disconnect();
            number_of_channels = 4;
            bool b = TheFalconDevice.Connect(Address, Port, SendTimeOutMs, RecieveTimeOutMs);
            TheConnectedDevice = TheFalconDevice;
            return b;
        }

        #endregion

        public void DisconnectDevice()
        {
            TheConnectedDevice.Disconnect();
        }

        /// <summary>
        /// Always asks the Phoenix device object, even while the Falcon device is active.
        /// </summary>
        public bool IsPhoenixDeviceConnected
        {
            get
            {
                return ThePhoenixDevice.IsConnected;
            }
        }

        /// <summary>
        /// This and PingPhoenixDevice forward to the Phoenix device object regardless of which
        /// device is active.
        /// </summary>
        public bool FlushARPCache(bool update = true)
        {
            return ThePhoenixDevice.FlushARPCache(update);
        }

        public bool PingPhoenixDevice(string IpAddress)
        {
            return ThePhoenixDevice.Ping(IpAddress);
        }

        /// <summary>
        /// The overloads fill unused text fields with empty strings and pass -1 as the percentage
        /// when none is given.
        /// </summary>
        private void UpdateProgress(string strProgress, string strStatus, int PrecentProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, PrecentProgress, Level, null);
        }

        private void UpdateProgress(string strStatus, int PrecentProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(string.Empty, strStatus, string.Empty, string.Empty, string.Empty, PrecentProgress, Level, null);
        }

        private void UpdateProgress(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, -1, Level, null);
        }

        private void UpdateProgress(string strProgress, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress, string.Empty, string.Empty, string.Empty, string.Empty, -1, Level, null);
        }

        /// <summary>
        /// Read-only to callers; only ParseProductionTestResponse sets it.
        /// </summary>
        public uint LastParseErrorCode
        {
            get { return TheLastParseErrorCode; }
            private set { TheLastParseErrorCode = value; }
        }

        public string LastParseErrorMessage
        {
            get { return TheLastParseErrorMessage; }
            private set { TheLastParseErrorMessage = value; }
        }

        /// <summary>
        ///   Called to parse the standard response buffer on the production command. If an error occurried,
        ///   the return is -1 and the Error flag is true. The Error code is available in the 
        ///   LastParseErrorCode and the Error message is available in the LastParseErrorMessage property. 
        ///   If the Error code is from a user defined source, such as the DSP firmware 
        ///   and the the Error code is non-zero and the error Message is empty, the ethernet hardware
        ///   simply returned the error code and the reponse buffer had nothing to display. All integer values
        ///   are UINT32 and are formated using little endian.
        /// </summary>
        /// <param name="Reply"></param>
        /// <param name="SubCommand"></param>
        /// <param name="Error"></param>
        /// <returns></returns>
        public int ParseProductionTestResponse(byte[] Reply,
            eSOCKET_PRODUCTION_TEST_SUB_COMMANDS SubCommand,
            out bool Error)
        {
            Error = false;
            // Fields are read from byte offset 12, the value of MAX_CHANNELS.
            int Index = MAX_CHANNELS;

            if (BitConverter.ToInt32(Reply, Index) != (int)(eSOCKET_COMMANDS.UDP_PRODUCTION_TEST))
            {
                // Code 0 is stored so that no error code from an earlier reply is left behind when
                // the header itself is wrong.
                LastParseErrorCode = NO_EXT_ERROR;
                LastParseErrorMessage = "Test response command does not match expected value " +
                               eSOCKET_COMMANDS.UDP_PRODUCTION_TEST.ToString();
                Error = true;
                return -1;
            }
            Index += sizeof(Int32);
            if (BitConverter.ToInt32(Reply, Index) != (int)SubCommand)
            {
                LastParseErrorCode = NO_EXT_ERROR;
                LastParseErrorMessage = "Test response sub-command does not match expected value " +
                            SubCommand.ToString();
                Error = true;
                return -1;
            }

            // Header layout from offset 12: command at 12, sub-command at 16, error code at 20,
            // display type at 24, data size at 28, data from 32.
            Index += sizeof(Int32);
            LastParseErrorCode = BitConverter.ToUInt32(Reply, Index);
            Index += sizeof(Int32);
            eDISPLAY_DATA_AS displayAs = (eDISPLAY_DATA_AS)BitConverter.ToUInt32(Reply, Index);
            Index += sizeof(Int32);
            UInt32 DataSize = BitConverter.ToUInt32(Reply, Index);
            Index += sizeof(Int32);

            // Error is set whenever the board reports a non-zero code. The message is read only
            // when 1 to 50 bytes of data come with it, and is left empty otherwise.
            if (LastParseErrorCode != NO_EXT_ERROR && DataSize > 0 && DataSize <= ErrorDataBufferMaxLength)            
            {
                switch(displayAs)
                {
                    // Only string data, or an unrecognised display type through the default
                    // branch, is turned into text; the other display types get a fixed placeholder
                    // message.
                    case eDISPLAY_DATA_AS.DISPLAY_AS_HEX:
                        LastParseErrorMessage = "Unsupported display data as";
                        break;
                    case eDISPLAY_DATA_AS.DISPLAY_AS_BINARY:
                        LastParseErrorMessage = "Unsupported display data as";
                        break;
                    case eDISPLAY_DATA_AS.DISPLAY_AS_INT:
                        LastParseErrorMessage = "Unsupported display data as";
                        break;
                    case eDISPLAY_DATA_AS.DISPLAY_AS_SHORT:
                        LastParseErrorMessage = "Unsupported display data as";
                        break;
                    case eDISPLAY_DATA_AS.DISPLAY_AS_FLOAT:
                        LastParseErrorMessage = "Unsupported display data as";
                        break;
                    case eDISPLAY_DATA_AS.DISPLAY_AS_STRING:
                    default:
                        var BufBuilder = new System.Text.StringBuilder("", ErrorDataBufferMaxLength);
                        var Buf = new char[ErrorDataBufferMaxLength];
                        // Copies exactly DataSize bytes, one char per byte, so the message carries
                        // no trailing padding.
                        Array.Copy(Reply, Index, Buf, 0, DataSize);
                        BufBuilder.Append(Buf, 0, (int)DataSize);
                        LastParseErrorMessage = BufBuilder.ToString();
                        break;
                }
            Error = true;
            }
            else
            {
                LastParseErrorMessage = "";
                // A non-zero code with no data, or with more than 50 bytes, still sets Error but
                // leaves the message empty.
                Error = LastParseErrorCode != NO_EXT_ERROR;
            }

            // Skips the 50-byte data area and two more bytes: 32 + 50 + 2 = 84, the offset every
            // caller reads its payload from.
            Index += ErrorDataBufferMaxLength + sizeof(UInt16);

            return Index;
        }

        #region Voltage Hardware
        /// <summary>
        /// Null whenever no source is open; CloseVoltageSource resets it.
        /// </summary>
        private IVoltageSource InfVoltageSource;
        private bool OpenVoltageSource(ProductionTestForm Parent, ConfigurationSettings ConfigSettings)
        {
            CloseVoltageSource();
            // Any model other than the first two listed gets the third implementation.
            if (ConfigSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.HP3245A)
                InfVoltageSource = new HP3245ADevice(Parent);
            else if (ConfigSettings.VoltageSourceMakeAndModel == eVOLTAGE_SOURCE_MODEL.FLUKE5440BAF)
                InfVoltageSource = new Fluke5440BAFDevice(Parent);
            else InfVoltageSource = new ADR6161Device(Parent);

            // The configured address is cast to a byte, so only its low eight bits reach Open.
            return InfVoltageSource.Open(ConfigSettings.BoardId, (byte)ConfigSettings.VoltageSourceAddress);
        }
        private void CloseVoltageSource()
        {
            // Does nothing when no source is open, so it can be called repeatedly.
            if (InfVoltageSource != null)
            {
                InfVoltageSource.Close();
                InfVoltageSource = null;
            }
        }

        /// <summary>
        /// Accessor function for physically connected voltage source interface
        /// </summary>
        /// <returns></returns>
        public IVoltageSource VoltageSourceInterface
        {
            // Null until a source is opened, and null again after it is closed.
            get { return InfVoltageSource; }
        }

        #endregion
    }
}
