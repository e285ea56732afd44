/*
 * Declares the contracts the test application uses for each area of work: a low-level command
 * channel, board identity, board tests, analogue and digital calibration, flash programming and
 * GPIB voltage sources. Apart from the channel and voltage-source contracts, each inherits
 * IParseResponseError, so after a call returns false the caller can read the code and message of
 * the last parse failure. Methods report success as a bool and return data through out or ref
 * parameters.
 */
using System;
using System.Windows.Forms;

using ProductionTestControlsLib;

namespace QuadaLio
{
    /// <summary>
    /// Internal, so it is visible only within this assembly. Commands are addressed by a numeric
    /// command and subcommand pair. The overloads differ only in whether a payload, a timeout or a
    /// received byte count is supplied.
    /// </summary>
    internal interface IDeviceInterface
    {
        int SendCommandBufferMaxSize { get;  }
        bool IsConnected { get; }	
	    bool Connect(String Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs);
	    void Disconnect();

        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, out int BytesReceived);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, int TimeOutMs);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, String strData, int iDataLen);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen);
        byte[] SendCommandAndWaitForReply(int Cmd, int SubCmd, byte[] pData, int DataLen, out int BytesReceived);

        /// <summary>
        /// Takes the buffer by ref, so the implementation may fill or replace the caller's array,
        /// and reports the byte count separately.
        /// </summary>
        void RecieveCommandResponse(ref byte[] RcvReply, out int BytesReceived);
        byte[] RecieveCommandResponse(int TimeOutMs);
        byte[] RecieveCommandResponse(bool bAnnoy);

        bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen);
        bool SendCommand(int Cmd, int SubCmd, byte[] pData, int DataLen, int TimeOutMs);
        bool SendCommand(int Cmd, int SubCmd);
    }
    /// <summary>
    /// Exposes the code and message of the most recent parse failure, for reading after a method of
    /// a derived interface returns false.
    /// </summary>
    public interface IParseResponseError
    {
        UInt32 LastParseErrorCode { get; }
        String LastParseErrorMessage { get;}
    }
  
    public interface ICalibration : IParseResponseError
    {
        bool ReadCalibrationInfo(out CALIBRATION_INFO_DATA CalInfo);
        bool PrepareForCalibration(bool SetTheoreticalCoefficients);
        bool ReadCalibrationCoefficients(int Channel, int FullScaleVoltage, out float Gain, out  float Offset);
        bool SetMeasuringRangeAndConnectChannel(int FullScaleVoltage, int Channel);
        /// <summary>
        /// Samples is passed by ref, so an implementation may fill the caller's array or replace it
        /// with a new one.
        /// </summary>
        bool ReadADCSamples(ref Double[] Samples);
        bool WriteCalibrationCoefficients(int Channel, int FullScaleVoltage, float Gain, float Offset);
        bool ApplyCalibrationCoefficients(int Channel, bool[] Ranges);

        bool WriteCalibrationSignoff(CALIBRATION_INFO_DATA CalInfo);
        bool UpdateCalibrationChanges(bool Reboot);
        bool ConnectAllADCChannelsToFrontEnd();
        bool DisconnectAllADCChannelsFromFrontEnd();
        bool GetActiveCalibrationCoefficients(UInt32 BoardNum, int Channel, out float[] SlopeCoeffs, out float[] OffsetCoeffs);
        bool GetTheoreticalCalibrationCoefficients(out float[] SlopeCoeffs, out float[] OffsetCoeffs);
    }  
    
    public interface IBoardIdentity : IParseResponseError
    {
        bool IsConnected();

        bool GetBoardIdentity(out   BOARD_IDENTITY_DATA BoardIdentity);
        bool SaveBoardIdentity(    BOARD_IDENTITY_DATA BoardIdentity, bool bReboot);
        bool GetBoardExpansionIdentity(UInt32 BoardType, UInt32 BoardNum, out BOARD_IDENTITY_EXPANSION_DATA BoardIdentity);
        bool SaveBoardExpansionIdentity(UInt32 BoardNum, BOARD_IDENTITY_EXPANSION_DATA BoardIdentity, bool bReboot);
    }
   
    public interface IBoardTest : IParseResponseError
    {
        bool RunDDR2MemoryTest(eDDR2_MEMORY_TEST WhichTest, UInt32 StartAddress, UInt32 Length);
        bool ReadFPGARegisterValue(int RegisterIndex, out UInt64 RegisterValue);
        bool ReadFPGARevision(out PHOENIX_REVISION Revision);
        bool ReadBoardSPIChain(out   BOARD_SPI_CHAIN_DATA SpiChainData);
        bool WriteFrontPanelSpiData(FRONT_PANEL_SPI_CHAIN_DATA SpiChainData);
        bool ReadDACValues(int Channel, out UInt16 Gain, out UInt16 Offset);
        bool WriteDACValues(int Channel, UInt16 Gain, UInt16 Offset);		
        bool WriteADCConfigValues(ADC_CONFIG_ARG AdcConfigData);
        bool ReadBoardADCSamples(ref Double[] Samples);
        bool ReadMainDspRevision(out PHOENIX_REVISION Revision);
        bool ReadEncoderDspRevision(out PHOENIX_REVISION Revision);
        bool RebootPhoenix();
    }

    public interface IDigitalCalibration : IParseResponseError
    {
        bool CheckBoardRevisionCompatibility(System.Windows.Forms.Form myForm);
        bool WriteDigCalCompValues(int NumberOfInputs, int Index, int[] PosCompValues, int[] NegCompValues);
        bool ReadDigCalCompValues(int index, ref int[] PosCompValues, ref int[] NegCompValues);
        bool ReadDigCalibrationInfo(out CALIBRATION_INFO_DATA CalInfo);
        /// <summary>
        /// Unlike the other members, this returns a raw UInt32 rather than a bool, and it updates
        /// Counter and CompValues through ref.
        /// </summary>
        UInt32 DigCalRegister(eREAD_REGISTER_COMMAND cmd, float ThresholdVoltage, ref UInt32 Counter, ref int[] CompValues);
        bool WriteDigCalibrationSignoff(CALIBRATION_INFO_DATA CalInfo);
        bool UpdateDigCalibrationChanges(bool Reboot);
    }
  
    public interface IFlashFile : IParseResponseError
    {
        bool FlashMainHexFile(FLASH_MEMORY_ARGS Args);
        bool FlashEncoderHexFile(FLASH_MEMORY_ARGS Args);
        bool FlashFpgaLcaFile(FLASH_MEMORY_ARGS Args);
    }

    /// <summary>
    /// ADR6161Device, Fluke5440BAFDevice and HP3245ADevice implement it. They inherit Open, Close,
    /// Name and the one-argument WriteCommand from VoltageSourceBase and supply the rest
    /// themselves.
    /// </summary>
    public interface IVoltageSource
    {
        bool Open(int BoardId, byte PrimaryAddress);
        string Name { get;}
        void Close();
        bool SetCalibratorOperational();
        bool SetCalibratorStandby();
        /// <summary>
        /// When the call goes through this interface, the default of 1000 ms comes from this
        /// declaration. A named argument must use the name AdditionalDelay, whatever the
        /// implementing class calls its parameter.
        /// </summary>
        bool SetDCVoltage(double Voltage, int AdditionalDelay=1000);
        bool WriteCommand(string strCommand, out string strResponse);
        bool WriteCommand(string strCommand);
    }
}
