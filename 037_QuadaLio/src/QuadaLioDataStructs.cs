/*
 * Plain data structs passed between the test code and the board, calibration and flash interfaces;
 * none of them validate or initialise their fields. Several hold arrays or ArrayLists, so copying
 * one of these structs copies the reference and both copies share the same collection. A
 * default-constructed instance has those fields set to null.
 */
using System;
using System.Collections;

namespace QuadaLio
{
    public struct ADC_CONFIG_ARG
    {
        public bool IsVRefConnected;		
        public int VRefSelectionId;		
        public bool ConversionTriggeredFromTimer;		
        public float ConversionRateHz;
        public int FullScaleVoltage;		
    }
    /// <summary>
    /// Fields are stored as given with no range check, so any day, month and year combination can
    /// be carried.
    /// </summary>
    public struct DATE
    {
        public UInt16 Day;
        public UInt16 Month;
        public UInt16 Year;
    }

    /// <summary>
    /// CalibrateThisChannelList is an untyped ArrayList, so its element type is fixed only by the
    /// code that fills and reads it.
    /// </summary>
    public struct CALIBRATE_RUN_ARG
    {
        public eCAL_RANGE CalibrateThisRange;
        public ArrayList CalibrateThisChannelList;
        public Double OutputVoltageVerificationTolerance;
        public bool bReboot;
        public bool bAllowFiftyVoltRangeCalibration;
        public bool bAllowCommitOfCoefficients;
        public bool bStopOnError;
        public bool bStopOnWarning;
        public Double SourceVoltageVerificationTolerance;
        public bool bVerifyOnly;
        public bool bFalconMain;
        public bool bVerifyComponentTolerance;
        public bool bCheckLinearization;
    }

    public struct CALIBRATION_INFO_DATA
    {
        public DATE CalibrationDate;
        /// <summary>
        /// Held as a char array rather than a string, so its length is whatever the producer
        /// allocated.
        /// </summary>
        public char[] CalibratorInitials;
    }
  
    public struct BOARD_TEST_RUN_RESULTS
    {
        public bool bCancelled;
        public bool bError;
    }

    public struct DDR2_MEMORY_TEST_ARG
    {
        public eDDR2_MEMORY_TEST WhichTest;
        public UInt32 StartAddress;
        public UInt32 Length;
    }  

    public struct BOARD_IDENTITY_DATA
    {
        public Byte[] MacAddress;
        public UInt32 SerialNumber;
        public DATE ProductionDate;
        public eBOARD_ACCESS_LEVEL eBoardAccessLevel;
        public UInt32 EngineeringChangeOrder;
        public UInt32 ProductModificationNumber;
        public DATE ProductionModDate;
        public Byte[] MacAddress2;
    }

    public struct BOARD_IDENTITY_EXPANSION_DATA
    {
        public UInt32 BoardType;
        public UInt32 SerialNumber;
        public UInt32 EngineeringChangeOrder;
        public UInt32 ProductModificationNumber;
        public DATE ProductionDate;
        public DATE ProductionModDate;
    }

    public struct BOARD_SPI_CHAIN_DATA
    {
        public UInt16 PCBRevison;
        public UInt16 AssemblyRevision;
        public UInt16 DipSwitchS3;
    }

    public struct FRONT_PANEL_CHANNEL_LED_DATA
    {
        public bool LedOn;
        public eLED_FUNCTION Function;
    }

    /// <summary>
    /// The bool arrays have no fixed length here; their sizes come from whoever fills them.
    /// </summary>
    public struct FRONT_PANEL_SPI_CHAIN_DATA
    {
        public ArrayList ChannelLedDataList;
        public bool[] DualChannelLedStates;
        public bool[] PodPowerLedStates;			
        public bool FiveVoltPowerLedOn;
        public bool ThreeVoltPowerLedOn;
    }

    public struct PHOENIX_REVISION
    {
        public UInt16 Major;
        public UInt16 Minor;
        public UInt16 Development;
        public UInt16 Build;
    }
  
    public struct FLASH_MEMORY_ARGS
    {
        public String FileName;
        public bool bReboot;
    }

    public struct DIGCAL_RUN_ARG
    {
        public bool bReboot;
    }

    /// <summary>
    /// OptionalTestArgs is an object, so the test named by RunThisTest and its caller must agree on
    /// the real type and cast it.
    /// </summary>
    public struct BACK_GROUND_BOARD_TESTS_RUN_ARG
    {
        public eBACK_GROUND_BOARD_TESTS RunThisTest;
        public Object OptionalTestArgs;
    }

    public struct BACK_GROUND_BOARD_TEST_PROGRESS_OPT_ARGS
    {
        public eBACK_GROUND_BOARD_TESTS TheTest;
        public Object Arg;
    }

    public struct BACK_GROUND_BOARD_TEST_RESULTS_ARG
    {
        public eBACK_GROUND_BOARD_TESTS TheTest;
        public bool bError;
    }
}
