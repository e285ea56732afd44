/*
 * Drives a networked device for production-test calibration over TCP. Connect starts the device
 * program with a rexec login, then opens the socket that every send and receive uses; Disconnect
 * closes that socket and stops the program the same way. Each command goes out as a 12-byte header
 * of command, payload length and expected reply length, followed by the payload, and
 * SendCommandAndWaitForReply checks a 12-byte reply header and an optional data block. The
 * calibration helpers pack doubles into payloads and use that path. Errors go to the owning form
 * through UpdateProgress instead of being thrown, so callers only see false, null or zero counts.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;


namespace QuadaLio
{
    public class AnkaaDevice
    {
        /// <summary>
        /// Form that receives every progress and error line reported by the UpdateProgress
        /// overloads.
        /// </summary>
        ProductionTestForm MyParent;
        /// <summary>
        /// Also the value the first byte of every reply header must hold for
        /// SendCommandAndWaitForReply to accept it.
        /// </summary>
        const int NUM_ANALOG_OUTPUTS = 16;


        /// <summary>
        /// Set by ConnectSocket and reused as the remote end point for every ReceiveFrom call, so
        /// receiving before a successful connect fails.
        /// </summary>
        private IPEndPoint PhoenixIpe;
        private Socket TheSocket;
        /// <summary>
        /// Saved at connect so the SendCommand overload with a timeout can restore the socket's
        /// send timeout afterwards.
        /// </summary>
        private int DefaultSendTimeOutMs;
        private int DefaultReceiveTimeOutMs;
        private bool bConnected = false;
        /// <summary>
        /// Remembered at connect so Disconnect can send its rexec command to the same host.
        /// </summary>
        private string strServer;

        /// <summary>
        /// Returns Text.Length+1 bytes with a trailing zero, because each rexec field must be
        /// zero-terminated; "root" becomes 5 bytes.
        /// </summary>
        byte[] StringToByteArray(String Text) 
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] ByteArray = new byte[Text.Length+1];
            Array.Copy(encoding.GetBytes(Text), 0, ByteArray, 0, Text.Length);
            ByteArray[Text.Length] = 0; // null termination
            return ByteArray;
        }

        /// <summary>
        /// Runs Command on Server using the rexec exchange on port 512 and returns false when
        /// anything fails. The failure is logged but not thrown.
        /// </summary>
        private bool Rexec(String Server, String Command)
        {
            bool bRetVal = true;
            string m_Username = "root";
            string m_Password = "<password>";
            Int32 PortNumber = 512;
            TcpClient socket = new TcpClient();
            byte[] ByteArray = null;
            try
            {
                socket.ReceiveTimeout = 1000;
                socket.Connect(System.Net.IPAddress.Parse(Server), PortNumber);
                // The first rexec field is the stderr port. StringToByteArray turns the empty text
                // into a single zero byte. The username, password and command fields follow in
                // that order.
                ByteArray = StringToByteArray("");
                socket.GetStream().Write(ByteArray, 0, ByteArray.Length);
                ByteArray = StringToByteArray(m_Username);
                socket.GetStream().Write(ByteArray, 0, ByteArray.Length);
                ByteArray = StringToByteArray(m_Password);
                socket.GetStream().Write(ByteArray, 0, ByteArray.Length);
                ByteArray = StringToByteArray(Command);
                socket.GetStream().Write(ByteArray, 0, ByteArray.Length);

                // The server replies with one zero byte on success; any other first byte is
                // followed by an error message, which is read and raised so the catch below logs
                // it.
                int ByteValue = socket.GetStream().ReadByte();
                if (ByteValue != 0)
                {
                    ByteArray = new byte[1024];
                    ByteValue = socket.GetStream().Read(ByteArray, 0, 1023);
                    ByteArray[ByteValue] = 0;
                    throw new Exception(BitConverter.ToString(ByteArray));
                }
            }
            catch (System.Exception Error)
            {
                UpdateProgress("Rexec failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                bRetVal = false;
            }
            return bRetVal;
        }

        // Public interfaces

        private Socket ConnectSocket(string Server, int Port,int SendTimeOutMs, int RecieveTimeOutMs)
        {
            // Stays null when parsing, option setting or connecting throws, and Connect treats
            // null as not connected.
            Socket s = null;
            // IPAddress.Parse runs outside the try, so a malformed address throws to the caller
            // instead of being logged.
            IPAddress ipAddr = IPAddress.Parse(Server);
            strServer = Server;
            try
            {
                PhoenixIpe = new IPEndPoint(ipAddr, Port);
                Socket NewSocket = new Socket(PhoenixIpe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                NewSocket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.SendTimeout,SendTimeOutMs);
                NewSocket.SetSocketOption(SocketOptionLevel.Socket,SocketOptionName.ReceiveTimeout,RecieveTimeOutMs);
                NewSocket.Connect(PhoenixIpe);
                DefaultSendTimeOutMs = SendTimeOutMs;
                DefaultReceiveTimeOutMs = RecieveTimeOutMs;
                s = NewSocket;
            }
            catch (System.Exception Error)
            {
                UpdateProgress("Connect failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }
            return s;
        }

        public AnkaaDevice(ProductionTestForm Parent)
        {
            MyParent = Parent;
        }

        public bool Connect(string Server, int Port, int SendTimeOutMs, int RecieveTimeOutMs)
        {
            // Calling Connect again while connected does nothing and returns true.
            if (bConnected == false)
            {
                // The rexec result is ignored. Only the socket outcome decides bConnected.
                Rexec(Server, "/home/and/phoenixrt/ankaa_app");
                TheSocket = ConnectSocket(Server, Port, SendTimeOutMs, RecieveTimeOutMs);
                bConnected = (TheSocket != null);
            }
            return bConnected;
        }

        public void Disconnect()
        {
            try
            {
                // bConnected is cleared only after both the close and the remote pkill ran without
                // an exception.
                if (bConnected == true)
                {
                    TheSocket.Close();
                    Rexec(strServer, "pkill ankaa_app");
                    bConnected = false;
                }
            }
            catch (System.Exception Error)
            {
                UpdateProgress("Socket Close failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }

        }

        public bool IsConnected
        {
            get { return bConnected; }
        }

        private void UpdateProgress(string strProgress, string strStatus, int PercentProgress, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress,strStatus,string.Empty, string.Empty, string.Empty,PercentProgress,Level,null);
        }

        private void UpdateProgress(string strProgress, string strStatus, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            // Passing -1 as the percentage marks the line as having no progress value.
            MyParent.ReportProgressItem(strProgress,strStatus,string.Empty, string.Empty, string.Empty,-1,Level,null);
        }

        private void UpdateProgress(string strProgress, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            MyParent.ReportProgressItem(strProgress,string.Empty, string.Empty, string.Empty, string.Empty,-1,Level,null);
        }

        /// <summary>
        /// Unlike StringToByteArray, this adds no terminating zero.
        /// </summary>
        public static byte[] StrToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        
        /// <summary>
        /// Sends a command, then requires a reply header of exactly 12 bytes whose first byte
        /// equals 16. When RecvLen is above 0, a second receive into RecvData must return exactly
        /// RecvLen bytes. BytesReceived holds the count from the last receive, so the caller can
        /// see it on failure.
        /// </summary>
        public bool SendCommandAndWaitForReply(UInt32 Cmd, byte[] pData, UInt32 DataLen, UInt32 RecvLen,  ref int BytesReceived, ref byte[] RecvData)
        {

            const int ANKAA_LIB_API_HEADER_LEN		= 12; // sizeof(ANKAA_LIB_API_HEADER);
            byte[] Reply = new byte[ANKAA_LIB_API_HEADER_LEN];
	        if (SendCommand(Cmd, pData, DataLen, RecvLen) == false)
		        return false;

	        ReceiveCommandResponse(ref Reply, ref BytesReceived);
	        if (BytesReceived != ANKAA_LIB_API_HEADER_LEN)
			        return false;

	        if (NUM_ANALOG_OUTPUTS != Reply[0])
			        return false;

	        if (RecvLen > 0)
	        {
		        ReceiveCommandResponse(ref RecvData, ref BytesReceived);
		        if (BytesReceived != RecvLen)
			        return false;
	        }

	        return true;
        }
        
                    
        public bool SendCommandAndWaitForReply(UInt32 Cmd, byte[] pData, UInt32 DataLen)
        {
            int BytesReceived = 0;
            // An empty buffer suffices because RecvLen 0 skips the data receive.
            byte[] pRetData = new byte[0];
            return SendCommandAndWaitForReply(Cmd, pData, DataLen, 0, ref BytesReceived, ref pRetData);
        }
        
        
        public bool SendCommandAndWaitForReply(UInt32 Cmd)
        {
            return SendCommandAndWaitForReply(Cmd, null, 0);
        }
        

        public void ReceiveCommandResponse(ref byte [] RcvReply, ref int BytesReceived)
        {
            // Stays 0 when the receive throws, which makes the caller's length check fail.
            BytesReceived = 0;
            try
            {
                EndPoint RemoteEP = (EndPoint)PhoenixIpe;
                BytesReceived = TheSocket.ReceiveFrom(RcvReply, ref RemoteEP);
            }
            catch (System.Exception Error)
            {
                UpdateProgress("Socket ReceiveFrom failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Polls in 400-byte receives until one starts with a nonzero byte or TimeOutMs passes.
        /// Ticks are 100 ns, so dividing by 10000 gives milliseconds; for example, 15,000,000
        /// elapsed ticks give 1500 ms. Each poll can also block for the socket's receive timeout.
        /// The last buffer, possibly all zeros, is returned.
        /// </summary>
        public byte[] ReceiveCommandResponse(int TimeOutMs)
        {
            long StartTicks = DateTime.Now.Ticks;
            long ElapsedTicks;
            byte[] RcvReply;
            do
            {
                RcvReply = ReceiveCommandResponse(false);
                if (RcvReply[0] != 0) // if first value is not 0 assume something was returned
                    break;
                ElapsedTicks = DateTime.Now.Ticks - StartTicks;
            } while ((ElapsedTicks / 10000) < TimeOutMs);

            return RcvReply;
        }


        // Used for some instances where no response is required or needed
        public byte[] ReceiveCommandResponse(bool bAnnoy)
        {
            const int  ERROR_STR_LEN = 400;
            // Each call allocates a zeroed buffer, so a failed or empty receive returns all zeros.
            // The polling overload relies on that.
            byte[] RcvReply = new byte[ERROR_STR_LEN];
            try
            {
                EndPoint RemoteEP = (EndPoint)PhoenixIpe;
                TheSocket.ReceiveFrom(RcvReply, ref RemoteEP);
            }
            catch (System.Exception Error)
            {
                // When bAnnoy is false, failures are silent.
                if (bAnnoy == true)
                    UpdateProgress("Socket ReceiveFrom failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
            }

            return RcvReply;
        }

        public int SendCommandBufferMaxSize
        {
            // Leaves room for the 12-byte command header inside the socket's send buffer.
            get { return TheSocket.SendBufferSize - 12; }
        }

        /// <summary>
        /// Returns true whenever Send does not throw. The outcome written to the out SocketError is
        /// not examined.
        /// </summary>
        public bool SendCommand(UInt32 Cmd, byte[] pData, UInt32 DataLen, UInt32 RecvLen)
        {
            const int ANKAA_LIB_API_HEADER_LEN		= 12; // sizeof(ANKAA_LIB_API_HEADER);
            byte[] Command = new byte[ANKAA_LIB_API_HEADER_LEN + DataLen];



            // write in pieces because of byte ordering
            Array.Copy(BitConverter.GetBytes(Cmd), 0, Command, 0, 4);
            // BitConverter writes in machine byte order, so the header fields go out in the host's
            // order. Bytes 0-3 hold Cmd, 4-7 hold DataLen, 8-11 hold RecvLen, and the payload
            // starts at 12; a 16-byte payload gives a 28-byte message.
            Array.Copy(BitConverter.GetBytes(DataLen), 0, Command, 4, 4);
            Array.Copy(BitConverter.GetBytes(RecvLen), 0, Command, 8, 4);

            if (DataLen > 0)
                Array.Copy(pData, 0, Command, ANKAA_LIB_API_HEADER_LEN, DataLen);
            try
            {
                System.Net.Sockets.SocketError Error;
                TheSocket.Send(Command, 0, Command.Length, SocketFlags.None, out Error);
            }
            catch (System.Exception Error)
            {
                UpdateProgress("Socket SendTo failed: " + Error.Message, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                return false;
            }
            return true;
        }

        public bool SendCommand(UInt32 Cmd, byte[] pData, UInt32 DataLen, UInt32 RecvLen, int TimeOutMs)
        {
            // Overrides the send timeout for this one command only, then restores the value saved
            // at connect. If SendCommand throws past its own catch, the override stays in place.
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, TimeOutMs);
            bool bRetVal = SendCommand(Cmd, pData, DataLen, RecvLen);
            TheSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, DefaultSendTimeOutMs);
            return bRetVal;
        }

        public bool SendCommand(UInt32 Cmd)
        {
            return SendCommand(Cmd, null, 0, 0);
        }

        public bool CalInit()
        {
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_HW_CAL_INIT);
        }

        public bool CalOutputPlusFull()
        {
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_OUTPUT_PLUS_FULL);
        }

        public bool CalOutputMinusFull()
        {
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_OUTPUT_MINUS_FULL);
        }

        public bool CalSetRangeData(double Upper, double Lower)
        {
            // 16 bytes of payload: Upper in bytes 0-7 and Lower in bytes 8-15, each in machine
            // byte order.
            UInt32 DataLen = (UInt32)(2 * sizeof(double));
            byte[] Data = new byte[DataLen];
            Array.Copy(BitConverter.GetBytes(Upper), 0, Data, 0, sizeof(double));
            Array.Copy(BitConverter.GetBytes(Lower), 0, Data, sizeof(double), sizeof(double));
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_SET_RANGE_DATA, Data, DataLen);
        }

        public bool CalSetMeasureData(double[] PlusData, double[] MinusData)
        {
            // Both arrays must hold exactly 16 values, or the method returns false without sending
            // anything.
            if (NUM_ANALOG_OUTPUTS != PlusData.Length)
                return false;

            if (NUM_ANALOG_OUTPUTS != MinusData.Length)
                return false;

	        // All plus values come first, then all minus values, 8 bytes each. For example,
	        // PlusData[3] lands at offset 24 and MinusData[0] at offset 128.
	        UInt32 DataLen = (UInt32) (NUM_ANALOG_OUTPUTS*2*sizeof(double));  //ANKAA_NUM_ANALOG_OUTPUTS = 16  16*2*8 = 256
	        byte[] Data = new byte[DataLen];

	        // copy the plus data and minus data into the buffers
	        int i,j;
	        j=0;
	        for (i=0; i<NUM_ANALOG_OUTPUTS; i++)
	        {
                Array.Copy(BitConverter.GetBytes(PlusData[i]), 0, Data, j, sizeof(double));
                j += sizeof(double);
            }

	        for (i=0; i<NUM_ANALOG_OUTPUTS; i++)
	        {
                Array.Copy(BitConverter.GetBytes(MinusData[i]), 0, Data, j, sizeof(double));
                j += sizeof(double);
	        }


	        return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_SET_MEASURE_DATA, Data, DataLen);
        }

        public bool CalCalc()
        {  
            // Like the other calibration steps, this sends a bare command and succeeds only on a
            // valid 12-byte reply header.
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_CALC_CAL);
        }

        public bool CalSetCalData()
        {
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_SET_CAL_DATA);
        }

        public bool CalBurnE2P()
        {
            return SendCommandAndWaitForReply((UInt32)eANKAA_COMMANDS.ANKAA_CMD_CAL_BURN_E2P);
        }

    }
}
