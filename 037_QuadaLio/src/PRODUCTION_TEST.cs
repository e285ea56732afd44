/*
 * Declares the numeric codes used by the production test: commands and sub-commands sent over UDP,
 * ANKAA calibrator commands, flash targets, test and display selectors, and two small structs. One
 * carries a progress report and the other carries ADC sampling arguments. The file holds no
 * behaviour. Where these codes are cast to integers, inserting a member in the middle of an
 * implicitly numbered enum shifts every later value. Several enums mix explicit starting values
 * with implicit increments, which leaves gaps between the groups.
 */
using System.Runtime.CompilerServices;

using NationalInstruments;
using NationalInstruments.NI4882;
using ProductionTestControlsLib;
using MACAddressControlLib;
using IPAddressControlLib;

namespace QuadaLio
{
    /// <summary>
    /// Numbered from 0 upward with no gaps, so ANKAA_CMD_GET_CAL_STATUS is 11; only the first value
    /// is fixed.
    /// </summary>
    public enum eANKAA_COMMANDS
    {
        ANKAA_CMD_HW_CAL_INIT = 0,
        ANKAA_CMD_OUTPUT_PLUS_FULL,
        ANKAA_CMD_OUTPUT_MINUS_FULL,
        ANKAA_CMD_SET_VALUE_PER_CH,
        ANKAA_CMD_SET_MEASURE_DATA,
        ANKAA_CMD_SET_RANGE_DATA,
        ANKAA_CMD_CALC_CAL,
        ANKAA_CMD_CALC_CAL_PER_CH,
        ANKAA_CMD_SET_CAL_DATA,
        ANKAA_CMD_SET_CAL_DATA_PER_CH,
        ANKAA_CMD_CAL_BURN_E2P,
        ANKAA_CMD_GET_CAL_STATUS
    }

    /// <summary>
    /// Starts at 1 rather than 0 and counts up by one per member, so UDP_PRODUCTION_TEST is 52.
    /// Appending a member keeps the existing values, while inserting one renumbers everything after
    /// it.
    /// </summary>
    public enum eSOCKET_COMMANDS
    {
        UDP_CONNECT = 1,
        UDP_DISCONNECT,
        UDP_SET_ENGINE_CONFIGURATION,
        UDP_SET_ENCODER_CONFIGURATION,
        UDP_SET_SIGNALS_CONFIGURATION,
        UDP_SET_CALC_CONFIGURATION,
        UDP_SET_TIMER_CONFIGURATION,
        UDP_SET_DIGITAL_INPUTS_CONFIGURATION,
        UDP_SET_DECIMATION_PATTERN,
        UDP_SET_SAMPLING_CONFIGURATION,
        UDP_SET_USER_DEFINED_ENGINE_CYCLE,
        UDP_SET_TEST_MODE,
        UDP_SET_DAC_OUTPUTS_CONFIGURATION,
        UDP_SET_LOGGING_TRIGGER_SOURCE,
        UDP_SET_ENCODER_LOG_CONFIGURATION,
        UDP_SET_DIGITAL_OUTPUTS_CONFIGURATION,
        UDP_SET_CAPRO_CONFIGURATION,
        UDP_GET_ADC_CONFIGURATION,
        UDP_GET_SYSTEM_CONFIGURATION,
        UDP_ACTION,
        UDP_RESET_SYNC,
        UDP_CREATE_LIST,
        UDP_DESTROY_LIST,
        UDP_REQUEST_LIST_DATA,
        UDP_DIGITAL_OUTPUT_WRITE,
        UDP_SET_BROADCAST,
        UDP_GET_NOTIFY_INFO,
        UDP_RESET_ON,
        UDP_RESET_OFF,
        UDP_INITIALIZE,
        UDP_AUTOTRACK_OFF,
        UDP_CALIBRATE,
        UDP_READ_CALIBRATE,
        UDP_READ_CALIBRATION_STATUS,
        UDP_READ_PODID,
        UDP_READ_PODCOMM,
        UDP_SET_CHARGEAMP_SETUP,
        UDP_READ_CHARGEAMP_SETUP,
        UDP_SET_AUTOTRACK_SETUP,
        UDP_READ_AUTOTRACK_SETUP,
        UDP_UPDATE_FLASH,
        UDP_START_ENCODER_TEST,
        UDP_STOP_ENCODER_TEST,
        UDP_GET_ENCODER_TEST_RESULTS,
        UDP_START_DATA_INTEGRITY_TEST,
        UDP_STOP_DATA_INTEGRITY_TEST,
        UDP_GET_DATA_INTEGRITY_TEST_RESULTS,
        UDP_START_ETHERNET_TRANSFER_TEST,
        UDP_STOP_ETHERNET_TRANSFER_TEST,
        UDP_GET_ETHERNET_TRANSFER_TEST_RESULTS,
        UDP_SET_EXTENCODER_CONFIGURATION,
        UDP_PRODUCTION_TEST
    };

    public enum eBOARD_ACCESS_LEVEL
    {
        /// <summary>
        /// The two access values are bitwise complements within 16 bits: 0xF0F0 XOR 0x0F0F gives
        /// 0xFFFF.
        /// </summary>
        BOARD_ACCESS_ALL = 0xF0F0,
        BOARD_ACCESS_SLAVE_ONLY = 0x0F0F,
    };

    /// <summary>
    /// The values are explicit and sparse (1, 11, 15), so a new target needs its own explicit
    /// number rather than following on from the last one.
    /// </summary>
    public enum eUPDATE_TARGET
    {
        FPGA_CODE = 1,
        MAIN_DSP_CODE = 11,
        ENCODER_DSP_CODE = 15
    }

    /// <summary>
    /// Grouped in numeric blocks: each explicit value starts a group, and the members after it
    /// count up by one.
    /// </summary>
    public enum eSOCKET_PRODUCTION_TEST_SUB_COMMANDS
    {
        BOARD_TEST_READ_FPGA_REG = 1,
        BOARD_TEST_READ_BOARD_SPI_CHAIN = 2,
        BOARD_TEST_WRITE_FRONT_PANEL_SPI_CHAIN = 3,
        BOARD_TEST_DDR2_MEMORY = 4,
        BOARD_TEST_READ_DAC_VALUES = 5,
        BOARD_TEST_WRITE_DAC_VALUES = 6,
        BOARD_TEST_WRITE_ADC_CONFIG_VALUES = 7,
        BOARD_TEST_ETHERNET_START = 8,
        BOARD_TEST_ETHERNET_STOP = 9,
        BOARD_TEST_ADC_CONVERSION = 10,
        BOARD_TEST_ENCODER_PROCESSOR = 11,
        BOARD_TEST_ENCODER_FRONT_END = 12,
        BOARD_TEST_PCI_BUS = 13,
        BOARD_TEST_READ_MAIN_DSP_REVISION = 14,
        BOARD_TEST_READ_ENCODER_DSP_REVISION = 15,
        BOARD_TEST_READ_ADC_VALUES = 16,
        /// <summary>
        /// BOARD_IDENTITY_FLASH follows as 51; likewise BOARD_IDENTITY_EXPANSION_WRITE becomes 61.
        /// </summary>
        BOARD_IDENTITY_READ = 50,
        BOARD_IDENTITY_FLASH,
        BOARD_IDENTITY_EXPANSION_READ = 60,
        BOARD_IDENTITY_EXPANSION_WRITE,
        /// <summary>
        /// This block runs from 100 to 112, ending at GET_THEORETICAL_CALIBRATION_COEFFICENTS. Only
        /// 113 to 119 are free before the block at 120, and C# accepts a duplicate enum value
        /// without error if the block grows past that.
        /// </summary>
        CALIBRATE_READ_DATE_PERF_BY = 100,
        CALIBRATE_PREPARE,
        CALIBRATE_SET_RANGE,
        CALIBRATE_READ_ADC_VALUES,
        CALIBRATE_READ_CALCOEFFS,
        CALIBRATE_WRITE_CALCOEFFS,
        CALIBRATE_APPLY_CALCOEFFS,
        CALIBRATE_WRITE_CALSIGNOFF,
        CALIBRATE_UPDATE_CHANGES,
        CALIBRATE_WRITE_ADC_FRONT_END_CONNECTION_STATE,
        CALIBRATE_READ_ADC_FRONT_END_CONNECTION_STATE,
        GET_ACTIVE_CALIBRATION_COEFFICENTS,
        GET_THEORETICAL_CALIBRATION_COEFFICENTS,
        /// <summary>
        /// This block runs from 120 to 125, ending at CALIBRATE_DI_UPDATE_CHANGES.
        /// </summary>
        CALIBRATE_DI_READ_DATE_PERF_BY = 120,
        CALIBRATE_DI_REGISTER_VALUES,
        CALIBRATE_DI_READ_COMP_VALUES,
        CALIBRATE_DI_WRITE_COMP_VALUES,
        CALIBRATE_DI_WRITE_CALSIGNOFF,
        CALIBRATE_DI_UPDATE_CHANGES,

        CALIBRATE_FALCON_OPTIONS = 150,

        /// <summary>
        /// FLASH_PREPARE_BUFFER_FOR_CODE is 200, and BOARD_REBOOT ends the block at 204.
        /// </summary>
        FLASH_PREPARE_BUFFER_FOR_CODE = 200,
        FLASH_DOWNLOAD_CODE,
        FLASH_CHECK_SUM_VALIDATE_CODE,
        FLASH_WRITE_CODE,
        BOARD_REBOOT
    }

    public enum eLED_FUNCTION
    {
        GREEN = 0,
        RED,
        FIFTY_VOLT
    };

    /// <summary>
    /// State of the tristate buffer that connects one ADC channel to its front end.
    /// </summary>
    public enum eTRISTATE_STATE
    {
        /// <summary>
        /// OUTPUT_DISABLED is 0 and OUTPUT_ENABLED is 1.
        /// </summary>
        OUTPUT_DISABLED = 0,
        OUTPUT_ENABLED
    };

    /// <summary>
    /// Models are numbered by position from 0, so reordering the members changes which number maps
    /// to which model.
    /// </summary>
    public enum eVOLTAGE_SOURCE_MODEL
    {
        HP3245A = 0,
        FLUKE5440BAF,
        ADR6161
    }

    public enum eConnectionType
    {
        CONNECTED_NONE = 0,
        CONNECTED_PHOENIX_AM,
        CONNECTED_FALCON,
    };

    public enum eCAL_RANGE
    {
        /// <summary>
        /// ALL is 0, and every other member carries its own range number as its value, so casting
        /// TEN gives 10.
        /// </summary>
        ALL = 0,
        ONE = 1,
        TWO = 2,
        FIVE = 5,
        TEN =10,
        FIFTY = 50
    }

    public enum eDISPLAY_DATA_AS
    {
        DISPLAY_AS_STRING = 1,
        DISPLAY_AS_HEX,
        DISPLAY_AS_BINARY,
        DISPLAY_AS_FLOAT,
        DISPLAY_AS_INT,
        DISPLAY_AS_SHORT
    }

    public enum eDDR2_MEMORY_TEST
    {
        MEMORY_FILL_TEST = 1,
        MEMORY_ADDRESS_TEST,
        MEMORY_WALKING_TEST,
        MEMORY_BYTE_STROBE_TEST
    };

    public enum eDDR_MEMORY_TEST_RESPONSE
    {
        PROGRESS_UPDATE = 1,
        FAILED_MEMORY,
        TEST_DONE
    };

    /// <summary>
    /// There is no explicit start, so READ_DICSR_POS_EDGE is 0 and ZERO_DICR is 4.
    /// </summary>
    public enum eREAD_REGISTER_COMMAND
    {
        READ_DICSR_POS_EDGE,
        READ_DICSR_NEG_EDGE,
        READ_DIFECR,
        READ_DIRECR,
        ZERO_DICR
    };

    public enum eBACK_GROUND_BOARD_TESTS
    {
        /// <summary>
        /// Each member has its own explicit value from 100 to 104, so reordering the lines keeps
        /// each test's number.
        /// </summary>
        DDR2_MEMORY             = 100,
        FLASH_MAIN_CODE         = 101,
        FLASH_ENCODER_CODE      = 102,
        FLASH_FPGA_CODE         = 103,
        READ_ADC_SAMPLES        = 104
    }

    /// <summary>
    /// Bundles the text fields and highlight level of one progress report. Assigning the struct
    /// copies it, but OptArgs is a reference, so all copies share whatever object it points to.
    /// </summary>
    public struct PRODUCTION_TEST_PROG_STAT
    {
        public string               strProgress;
        public string               strStatus;
        public string               strDiagnostic;
        public string               strVerification;
        public string               strLinearization;
        public e_OUTPUT_HIGHLIGHT_LEVEL  Level;
        public object               OptArgs;
    };

    /// <summary>
    /// Pairs a channel number with a rate, which UpdataRateHz holds as a double.
    /// </summary>
    public struct READ_ADC_SAMPLES_ARGS
    {
        public int          Channel;
        public double       UpdataRateHz;
    };
}
